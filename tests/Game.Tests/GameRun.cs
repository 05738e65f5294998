using System;
using System.IO;
using GameHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    // A run of the game from the host's start, with its own save folder.
    public class GameRun
    {
        public readonly Game game;
        public readonly string dataDir;

        public GameRun(bool toMainMenu = true, string dataDir = null)
        {
            // The folder is set before the game is made and booted, so this run never starts on
            // the last run's folder.
            this.dataDir = UseDataFolder(dataDir);
            game = new Game();
            game.Boot();
            if (toMainMenu) Assert.True(game.WaitUntil(game.MainMenuReady, 60f), "the main menu did not open");
        }


        // Points the game's data folder at this one (a new one if none): the last run's game ends first, so that what its
        // objects save as they go is written to its own folder.
        public static string UseDataFolder(string dataDir = null)
        {
            // A new folder per call, named by a dash-free GUID, keeps runs from reading each
            // other's saves.
            dataDir ??= Path.Combine(Path.GetTempPath(), "lkg-tests", Guid.NewGuid().ToString("N"));
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            return dataDir;
        }

        public T Get<T>() where T : class => (T)Game.Find(typeof(T));
        public object Call(string method, params string[] args) => game.Call(method, args);
        public void Wait(float seconds) => game.Wait(seconds);
    }
}
