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
            this.dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "lkg-tests", Guid.NewGuid().ToString("N"));
            // the last run's game ends first, so that what its objects save as they go is written to its own folder
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", this.dataDir);
            game = new Game();
            game.Boot();
            if (toMainMenu) Assert.True(game.WaitUntil(game.MainMenuReady, 60f), "the main menu did not open");
        }


        public T Get<T>() where T : class => (T)Game.Find(typeof(T));
        public object Call(string method, params string[] args) => game.Call(method, args);
        public void Wait(float seconds) => game.Wait(seconds);
    }
}
