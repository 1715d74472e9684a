using System;
using System.IO;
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

        [Fact]
        public void PlayPicksTheMissionBuildsAndPlaysItToTheEnd()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Program.Main(new[] { "5", "1", "5" });
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("level menu\nlevel mission\nlevel gamePlay\nwave 1/6: lives 20, coins 40", output.ToString().Replace("\r", ""));
            Assert.Matches("(won|lost) mission 5", output.ToString());
        }
    }
}
