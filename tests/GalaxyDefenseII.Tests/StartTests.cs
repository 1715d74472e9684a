/*
 * Starts the game in its two ways. The loader component must switch to the menu level, and
 * Program.Main's console output is captured and checked for the level sequence, the first wave
 * line and how the mission ended.
 */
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
            // global:: names the loader declared outside any namespace, while the unqualified name
            // above is looked up through the enclosing namespaces first, so the two lines can
            // reach different classes.
            new GameObject("first").AddComponent<global::LoadExtendFile>();
            Assert.Equal("menu", Application.loadedLevelName);
        }

        [Theory]
        [InlineData("5 1 5", "wave 1/6: lives 20, coins 40", "(won|lost) mission 5")]
        [InlineData("1 5 5 5 5 5 5", "wave 1/5: lives 20, coins 0", "won mission 1: [1-3] stars")]
        public void PlayPicksTheMissionBuildsAndPlaysItToTheEnd(string args, string firstWave, string end)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Program.Main(args.Split(' '));
            }
            finally
            {
                Console.SetOut(console);
            }
            // Removing \r lets the \n-joined text match whatever line ending the console wrote.
            Assert.Contains("level menu\nlevel mission\nlevel gamePlay\n" + firstWave, output.ToString().Replace("\r", ""));
            Assert.Matches(end, output.ToString());
        }
    }
}
