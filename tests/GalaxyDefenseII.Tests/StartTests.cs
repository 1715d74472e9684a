using UnityEngine;
using Xunit;

namespace GalaxyDefenseII.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void BothLoadersOpenTheMenu()
        {
            new GameObject("first").AddComponent<LoadExtendFile>();
            Assert.Equal("menu", Application.loadedLevelName);
            Assert.NotNull(GameObject.Find("menu"));

            Load("mission");
            new GameObject("first").AddComponent<global::LoadExtendFile>();
            Assert.Equal("menu", Application.loadedLevelName);
        }
    }
}
