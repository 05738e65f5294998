using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

namespace GameTests
{
    public class ShopInventoryTests
    {
        readonly ITestOutputHelper output;
        public ShopInventoryTests(ITestOutputHelper output) { this.output = output; }

        static GameRun DayStarted()
        {
            var run = new GameRun();
            run.Call("ScWndMainMenu.StartNewGame");
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "RoomYourRoom"
                && !ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading), 60f));
            run.Wait(1f);
            return run;
        }

        [Fact]
        public void Scratch()
        {
            var run = DayStarted();
            try { run.Call("ScInventoryManager.AddItemToInventory", "item_003", "5", "Found", "true"); }
            catch (Exception e) { output.WriteLine(e.ToString()); }
        }
    }
}
