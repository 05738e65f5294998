using System.Collections.Generic;
using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    // Combat from the player's own input: the laser fired where the player stands, the enemies' attacks and objects broken
    // by shots. The layout is in src/Data/Scenes/combat.json and
    // src/Data/Assets/combat.json.
    public class CombatTests
    {
        /// <summary>
        /// Every hit check in this class compares two readings of this stat, so healing between
        /// readings would hide a hit.
        /// </summary>
        static float Health() => ScPlayerStats.Instance.GetStatValue(PlayerStat.Health);

        /// <summary>
        /// The item is looked up by asset name, and Single fails if no asset or more than one has
        /// that name. The item is then equipped from slot 0, so the inventory must have been empty
        /// for the item to land there.
        /// </summary>
        static void Equip(GameRun run, string item)
        {
            ScItemData laser = run.game.data.All<ScItemData>().Single(i => i.name == item);
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(laser, 1, TrackAction.Found, true));
            run.Call("ScPlayerEquippedManager.EquipSlot", "0");
        }

        /// <summary>
        /// The aim is set first, with a 0.2 s pause so it lands before the press. The press is held
        /// for only 0.1 s, so it fires a plain shot and not a charged one. `at` may be an object
        /// name or screen coordinates such as "960,900".
        /// </summary>
        static void Fire(GameRun run, string at)
        {
            run.game.Execute("mouse " + at);
            run.Wait(0.2f);
            run.game.Execute("press Player/PrimaryAction");
            run.Wait(0.1f);
            run.game.Execute("release Player/PrimaryAction");
        }

        /// <summary>
        /// Objects in any other loaded scene are left out, so counts stay local to PlanetUtopia02.
        /// </summary>
        static List<T> InLevel<T>() where T : Component => Object.FindObjectsOfType<T>().Where(c => c.gameObject.scene.name == "PlanetUtopia02").ToList();

        // dropped loot: lying in the level, or taken up by the player as it walks by
        static int Loot(GameRun run, string item) => InLevel<ScItemPickup>().Count(p => p.name == item)
            + ScInventoryManager.Instance.AmountOfAnItemInInv(run.game.data.All<ScItemData>().Single(i => i.name == item), false, null);

        [Fact]
        public void LaserShotStartsAtThePlayerAndTheEnemyKeepsShootingPastItsPool()
        {
            var run = ExplorationTests.OnExploreLevel();
            Equip(run, "item_79");
            Transform player = ScGameManager.Instance.GetPlayerController().transform;
            WorldJobsTests.Walk(run, "0,1", 1f); // up, away from the origin
            // The player must stand well away from the origin, or a shot spawned at the origin
            // would also pass the distance check below.
            Assert.True(player.position.y > 3f);

            Fire(run, "Enemy");
            // Player shots are told apart from the enemy's by type, because both are ScProjectile.
            Assert.True(run.game.WaitUntil(() => Object.FindObjectsOfType<ScProjectile>().Any(p => !(p is ScEnemyProjectile) && p.gameObject.scene.name == "PlanetUtopia01"), 1f));
            // Single also fails if the one press fired two shots.
            ScProjectile shot = Object.FindObjectsOfType<ScProjectile>().Single(p => !(p is ScEnemyProjectile) && p.gameObject.scene.name == "PlanetUtopia01");
            // The 1.5 tolerance allows for the shot's spawn offset and the frames it has already
            // travelled.
            Assert.True(Vector3.Distance(shot.transform.position, player.position) < 1.5f, "the shot started at " + shot.transform.position + ", the player stands at " + player.position);
            run.Wait(3f);
            // Unity's == reports a destroyed object as null, so this checks destruction even
            // though the reference is still held.
            Assert.True(shot == null); // its impact clip's end removed it

            // back down beside the enemy, within its attack radius, clear of the shuttle's door zone (walked into, it opens the away-ship
            // window): each of its shots (a pool of three) comes back to be fired again
            WorldJobsTests.Walk(run, "1,0", 0.4f);
            WorldJobsTests.Walk(run, "0,-1", 1f);
            float before = Health();
            // The enemy's shot takes 10 health (see ExplorationTests), so a loss of 50 needs at
            // least five hits. That is more than its pool of three, so only reused shots can pass.
            Assert.True(run.game.WaitUntil(() => Health() <= before - 50f, 30f), "health " + Health());
            // The player is still on the level: neither the shuttle door nor passing out has
            // changed the scene.
            Assert.Equal(SceneManager.GetActiveScene().name, "PlanetUtopia01");
        }

        // Utopia's last level (PlanetUtopia02): the enemy guide places a Crag Brute (melee) far from the shuttle, whose death
        // spawns a Needle Dart, a Whirl Spinner and a Spore Bomb; grass grows above the shuttle and a boulder lies left of it
        [Fact]
        public void EachEnemyKindIsFoughtOnThePlanetAndGrassAndABoulderAreShotApart()
        {
            var run = ExplorationTests.OnExploreLevel();
            run.Call("ScDoorHiddenAdvance[AdvancePlanet].InteractPrimary");
            // Both the scene name and the end of loading are required before anything in the new
            // level is used.
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "PlanetUtopia02" && !ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading), 30f));
            Assert.True(run.game.WaitUntil(() => ScUIManager.Instance.currentWnd != null, 10f)); // the new beacon's text
            // At most six clicks, since the first click may only finish the typing. The loop stops
            // as soon as no window is open.
            for (int i = 0; i < 6 && ScUIManager.Instance.currentWnd != null; i++) { run.Call("ScBtnSelectAnywhere.ClickAction"); run.Wait(1f); }
            Equip(run, "item_79");
            // The save is held so that shot counts and kills can be read at the end.
            var tracker = ScTrackerManager.Instance.GetTrackerSave();

            // grass and a boulder broken by shots: each drops its loot and is taken off the map
            Fire(run, "960,900"); // up
            // Loot counts drops on the ground and in the inventory, so a drop the player has
            // already walked over still counts.
            Assert.True(run.game.WaitUntil(() => Loot(run, "item_003") > 0, 3f));
            run.Wait(1f); // the laser's action ends
            Fire(run, "Boulder(Clone)"); // left
            // Zero shootable objects left means the boulder is gone as well as the grass.
            Assert.True(run.game.WaitUntil(() => InLevel<ScEnvironObjBhvrShoot>().Count == 0, 3f));
            // This is the baseline for item_004. The enemies' drops must add three to it at the
            // end.
            int loot = Loot(run, "item_004");
            Assert.True(loot > 0);
            // The two objects shot apart: the grass and the boulder.
            Assert.Equal(2, tracker.GetMapObjShotCount());

            // every hit the player takes, by its amount (each kind hits for its own: brute 5, dart 7, spinner 9, bomb 20)
            var hits = new List<float>();
            // The last reading Watch compared against. Every drop from it counts as one hit.
            float health = Health();
            // Watch is called on every poll of WaitUntil. It records each fall in health as one
            // hit, so two hits landing between polls would be stored as one summed value. A rise
            // only moves the baseline.
            bool Watch(System.Func<bool> done)
            {
                if (Health() < health) hits.Add(health - Health());
                health = Health();
                return done();
            }
            // The condition is never true, so this always polls for the full time. It keeps
            // recording hits while shots are in flight.
            void Hold(float seconds) => run.game.WaitUntil(() => Watch(() => false), seconds);
            // Only the brute is on the level at first. The other three come from its death.
            Assert.Single(InLevel<ScEnemyBhvr>());
            WorldJobsTests.Walk(run, "1,0", 0.5f); // within the brute's sight: it comes and swings at the player
            // Contains compares floats exactly, which holds while damage amounts are whole
            // numbers.
            Assert.True(run.game.WaitUntil(() => Watch(() => hits.Contains(5f)), 10f), string.Join(",", hits));
            Transform player = ScGameManager.Instance.GetPlayerController().transform;
            // The x position before walking into the brute. The walk back below stops at it.
            float stand = player.position.x;
            run.game.Execute("press Player/Movement 1,0"); // into the brute: touching it hurts
            Assert.True(run.game.WaitUntil(() => Watch(() => hits.Contains(1f)), 3f), string.Join(",", hits));
            run.game.Execute("press Player/Movement -1,0"); // and back
            // The result is not asserted: a blocked walk back just ends after 3 s.
            run.game.WaitUntil(() => Watch(() => player.position.x <= stand), 3f);
            run.game.Execute("release Player/Movement");
            // At most four shots, 0.6 s apart. The loop stops early once the brute is gone, and
            // Hold keeps recording hits meanwhile.
            for (int i = 0; i < 4 && InLevel<ScEnemyBhvr>().Any(e => e.name == "Brute(Clone)"); i++) { Fire(run, "Brute(Clone)"); Hold(0.6f); }
            Assert.True(run.game.WaitUntil(() => Watch(() => InLevel<ScEnemyBhvr>().Count == 3), 3f)); // its death spawned the other three
            // The names are sorted ordinally, which gives this order.
            Assert.Equal(new[] { "Bomb(Clone)", "Dart(Clone)", "Spinner(Clone)" }, InLevel<ScEnemyBhvr>().Select(e => e.name).OrderBy(n => n));

            // they come at the player: the bomb blows itself up beside the player, the dart dashes in, the spinner spins in
            Assert.True(run.game.WaitUntil(() => Watch(() => hits.Contains(7f) && hits.Contains(9f) && hits.Contains(20f)), 15f), string.Join(",", hits));
            // The bomb is gone after blowing itself up, so only the dart and the spinner are left
            // to shoot.
            Assert.DoesNotContain(InLevel<ScEnemyBhvr>(), e => e.name == "Bomb(Clone)");
            // Each shot aims at whichever enemy is first in the list, up to twelve shots in all.
            for (int i = 0; i < 12 && InLevel<ScEnemyBhvr>().Count > 0; i++) { Fire(run, InLevel<ScEnemyBhvr>()[0].name); Hold(0.6f); }
            Assert.True(run.game.WaitUntil(() => InLevel<ScEnemyBhvr>().Count == 0, 3f));
            // A private dictionary of kills by enemy id. An id that was never counted throws
            // KeyNotFoundException in the next line.
            var killed = (Dictionary<string, int>)Game.Member(tracker, "enemiesDict");
            // Each id must be counted exactly once; a 2 would mean a death was tracked twice.
            Assert.All(new[] { "enemy_1401", "enemy_1402", "enemy_1403", "enemy_1404" }, id => Assert.Equal(1, killed[id]));
            Assert.True(run.game.WaitUntil(() => Loot(run, "item_004") >= loot + 3, 3f)); // the dart's, the spinner's and the bomb's (its blast's end)
        }
    }
}
