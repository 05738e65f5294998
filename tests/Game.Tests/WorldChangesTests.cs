using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

namespace GameTests
{
    // From src/Data/Scenes/world.json and src/Data/Assets/world.json: Orin (npc_3) is unlocked when Utopia's
    // center starts (ScNPCUnlock); quest_002's activation turns on Utopia's special objects (a scrap heap, a fake chest that
    // springs the pirates' cinematic, a lookout that queues it); a supply crate is pre-spawned into the first day's room;
    // married, the spouse walks the day's key waypoints around the room's furniture, found again when a machine is built; the master bedroom shows its build.
    public class WorldChangesTests
    {
        /// <summary>
        /// Searches all transforms by name, then keeps only those active in the hierarchy. An
        /// object that exists but is hidden counts as not shown.
        /// </summary>
        static bool Shown(string name) => Object.FindObjectsOfType<Transform>().Any(t => t.name == name && t.gameObject.activeInHierarchy);

        [Fact]
        public void UtopiaUnlocksItsGuideAndTheScrapQuestsSpecialObjectsAppearSpringAndQueueThePirates()
        {
            var run = SocialTests.InCrewQuarters(7f);
            // Orin must still be locked before Utopia's center is entered.
            Assert.False(SocialTests.Save("npc_3").IsUnlocked());
            ScGameManager.Instance.GetQuestManager().AddQuest(SocialTests.Asset<ScQuestData>(run, "quest_002"));
            SocialTests.Npc("Vera").InteractPrimary(); // she gives the scrap quest
            SocialTests.Click(run);

            run.Call("ScSceneManager.SetNewScene", "LocationUtopiaCenter", "AwayShip");
            Assert.True(run.game.WaitUntil(() => Day.In("LocationUtopiaCenter"), 30f));
            Assert.True(SocialTests.Save("npc_3").IsUnlocked());
            Assert.NotNull(SocialTests.Npc("Orin"));
            // All three of Utopia's special objects must be on once quest_002 is active.
            Assert.True(Shown("ScrapHeap") && Shown("FakeChest") && Shown("PirateLookout"));

            WorldJobsTests.Click(run, "FakeChest");
            Assert.Equal("The chest is empty. Someone is coming down the hill!", Day.Text());
            Day.Click(run);
            // The chest's message leads into the pirates' cinematic scene, and the game comes back
            // to the location when it ends.
            Assert.True(run.game.WaitUntil(() => Day.In("Cine_PirateStickUp"), 10f));
            Assert.True(run.game.WaitUntil(() => Day.In("LocationUtopiaCenter"), 30f));

            // After the cinematic has played, the lookout queues it again rather than playing it.
            // The lookout then leaves the location's active special objects, so it fires only
            // once.
            WorldJobsTests.Walk(run, "0,1", 0.6f); // up onto the pirates' lookout
            Assert.True(ScGameManager.Instance.GetCinematicManager().IsCineAlreadyInList("Cine_PirateStickUp"));
            Assert.DoesNotContain("specialObj_lookout", ScGameManager.Instance.GetMapManager().GetSpecialObjSave("LocationUtopiaCenter").GetActiveObjs());
        }

        [Fact]
        public void TheMarriedSpouseWalksTheDaysKeyWaypointsAroundTheFurnitureAndTheBedroomShowsItsBuild()
        {
            var run = Day.Start();
            // Tile (5,1), indexed [x][y], holds the supply crate that the spouse's path must go
            // round.
            Assert.Equal("mapobj_1205", ScGameManager.Instance.GetMapManager().GetMapSave("RoomYourRoom").GetAllTiles()[5][1].GetEnvironObjData().saveID);
            Assert.True(Shown("BedroomSealed") && !Shown("BedroomConstruction") && !Shown("MasterBedroom"));

            // bought at the upgrade register (the fourth upgrade it lists)
            ScUpgradeManager upgrades = ScGameManager.Instance.GetUpgradeManager();
            // Credits added so the bedroom upgrade can be afforded.
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, 500);
            UpgradeWindowTests.OpenRegister(run);
            // Index 3 is the fourth box in the register's listing order.
            run.Call("ScWndUpgradeBox[3].ClickAction");
            run.Call("ScWndUpgradeTabDetail.PurchaseExpansion");
            Assert.True(upgrades.GetUpgradeSave(SocialTests.Asset<ScUpgradeData>(run, "masterBedroomUpgrade")).InConstruction());
            Assert.True(run.game.WaitUntil(() => Day.Window() is ScWndText, 5f));
            Day.Click(run);
            Assert.True(run.game.WaitUntil(() => Day.Window() == null, 5f));
            // The effect of an accepted proposal is applied directly, and the wedding scene that
            // follows makes the player married.
            ScPlayerStats.Instance.GetEngaged(SocialTests.Save("npc_1").npcData); // what an accepted proposal does
            ScGameManager.Instance.GetSceneManager().SetNewScene("Cine_Wedding", "Cine"); // as on its day
            Assert.True(run.game.WaitUntil(() => Day.In("Cine_Wedding"), 10f));
            Assert.True(run.game.WaitUntil(() => Day.In("RoomYourRoom"), 30f));
            Assert.True(ScPlayerStats.Instance.IsPlayerMarried());
            Assert.True(Shown("BedroomConstruction"));

            // Sunday: bed, kitchen, shelf, bed; from the bed to the kitchen around the supply crate at (5,1)
            ScWalkPath home = SocialTests.Asset<ScWalkDayData>(run, "walkDay_spouse").GetWalkPathByIndex(0);
            // Path() reads the waypoints again on each call, so it sees a route found anew after
            // building. Only the first four are compared.
            Vector2[] Path() => home.GetAllWaypoints().Take(4).Select(w => (Vector2)w.GetCoord()).ToArray();
            // From the bed at (1.5,1.5) east to x 4.5, up one row, then east to the kitchen at
            // (5.5,2.5). This keeps off the crate's cell (5,1).
            Assert.Equal(new[] { new Vector2(1.5f, 1.5f), new Vector2(4.5f, 1.5f), new Vector2(4.5f, 2.5f), new Vector2(5.5f, 2.5f) }, Path());
            ScNPCController vera = SocialTests.Npc("Vera");
            // She starts the day at the bed.
            Assert.Equal(new Vector2(1.5f, 1.5f), (Vector2)vera.transform.position);

            // a machine built on her way at (3,1): the way is found again around it
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(SocialTests.Asset<ScItemData>(run, "item_1205"), 1, TrackAction.Found, true));
            Day.Press(run, "Player/Btn1");
            WorldJobsTests.Click(run, "3.5,1.5");
            // With (3,1) taken, the turn up comes at x 2.5, one cell before the machine. The end
            // point stays the same.
            Assert.Equal(new[] { new Vector2(1.5f, 1.5f), new Vector2(2.5f, 1.5f), new Vector2(2.5f, 2.5f), new Vector2(5.5f, 2.5f) }, Path());
            run.Call("ScTime.SetClock", "475");
            // Twenty seconds of play for her to walk the new route.
            run.Wait(20f);
            Assert.Equal(new Vector2(5.5f, 2.5f), (Vector2)vera.transform.position); // at the kitchen by 8:00

            // Advancing one day finishes the bedroom build. The room is then reloaded, so its
            // sealed and finished objects swap.
            SocialTests.Run(upgrades.AdvanceDayUpgrades(1));
            run.Call("ScSceneManager.SetNewScene", "RoomYourRoom", "Offscreen");
            Assert.True(run.game.WaitUntil(() => Day.In("RoomYourRoom"), 30f));
            Assert.True(Shown("MasterBedroom") && !Shown("BedroomSealed"));
        }
    }
}
