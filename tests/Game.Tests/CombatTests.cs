using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    // Job 37 from the player's own input: the laser fired where the player stands, the enemies' attacks (issue 23 point 5,
    // issue 26 point 6) and objects broken by shots (issue 26 point 7). The layout is in src/Data/Scenes/combat.json and
    // src/Data/Assets/combat.json.
    public class CombatTests
    {
        static float Health() => ScPlayerStats.Instance.GetStatValue(PlayerStat.Health);

        static void Walk(GameRun run, string direction, float seconds)
        {
            run.game.Execute("press Player/Movement " + direction);
            run.Wait(seconds);
            run.game.Execute("release Player/Movement");
        }

        static void Equip(GameRun run, string item)
        {
            ScItemData laser = run.game.data.All<ScItemData>().Single(i => i.name == item);
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(laser, 1, TrackAction.Found, true));
            run.Call("ScPlayerEquippedManager.EquipSlot", "0");
        }

        [Fact]
        public void LaserShotStartsAtThePlayerAndTheEnemyKeepsShootingPastItsPool()
        {
            var run = ExplorationTests.OnExploreLevel();
            Equip(run, "item_79");
            Transform player = ScGameManager.Instance.GetPlayerController().transform;
            Walk(run, "0,1", 1f); // up, away from the origin
            Assert.True(player.position.y > 3f);

            run.game.Execute("mouse Enemy");
            run.Wait(0.2f);
            run.game.Execute("press Player/PrimaryAction");
            run.Wait(0.1f);
            run.game.Execute("release Player/PrimaryAction");
            Assert.True(run.game.WaitUntil(() => Object.FindObjectsOfType<ScProjectile>().Any(p => !(p is ScEnemyProjectile) && p.gameObject.scene.name == "PlanetUtopia01"), 1f));
            ScProjectile shot = Object.FindObjectsOfType<ScProjectile>().Single(p => !(p is ScEnemyProjectile) && p.gameObject.scene.name == "PlanetUtopia01");
            Assert.True(Vector3.Distance(shot.transform.position, player.position) < 1.5f, "the shot started at " + shot.transform.position + ", the player stands at " + player.position);
            run.Wait(3f);
            Assert.True(shot == null); // its impact clip's end removed it

            // back down beside the enemy, within its attack radius: each of its shots (a pool of three) comes back to be fired again
            Walk(run, "0,-1", 1f);
            Walk(run, "1,0", 0.3f);
            float before = Health();
            Assert.True(run.game.WaitUntil(() => Health() <= before - 50f, 30f), "health " + Health());
            Assert.Equal(SceneManager.GetActiveScene().name, "PlanetUtopia01");
        }
    }
}
