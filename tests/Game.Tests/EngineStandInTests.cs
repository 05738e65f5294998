using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

namespace GameTests
{
    // What Unity does by itself, done by the engine stand-in (stubs/) on the first day in RoomYourRoom: a body moves
    // by its velocity, a press counts in the frame of its callbacks (a trigger met by a body that walks up to it and leaves:
    // SocialTests.TheRegisterOpensOnlyWhileItsOwnerIsAtIt).
    public class EngineStandInTests
    {
        [Fact]
        public void ALaserShotTravelsByItsVelocity()
        {
            var run = Day.Start();
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(Day.Asset<ScItemData>(run, "item_79"), 1, TrackAction.Found, true));
            run.Call("ScPlayerEquippedManager.EquipSlot", "0");
            // The clip's event is called directly, so no input or animation is involved.
            run.Call("ScPlayerAnimReceiver.FireLaser", "Right"); // the laser clip's event
            // Single: this shot must be the only projectile in the game.
            Transform shot = Object.FindObjectsOfType<ScProjectile>().Single().transform;
            (float x, float time) = (shot.position.x, Time.time);
            run.Wait(0.5f);
            // Three decimal places. Over 0.5 s at speed 8 the shot moves 4 units right.
            Assert.Equal(x + 8f * (Time.time - time), shot.position.x, 3); // projectileSpeed 8, to the right
        }

        [Fact]
        public void AClickPressedOnAHoveredSlotCountsInItsCallback()
        {
            var run = Day.Start();
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(Day.Asset<ScItemData>(run, "item_004"), 3, TrackAction.Found));
            run.game.Execute("press HotKeys/BtnInventory");
            run.Wait(1f);
            // "null" is passed as the event data argument.
            run.Call("ScWndInventorySlot[ScWndInventorySlotFirstTen0].OnPointerEnter", "null"); // the pointer over the first slot
            run.game.Execute("press UI/Click");
            // The check runs before any release, so the pick-up must happen on the press.
            Assert.Equal("item_004", ScMouse.Instance.ItemOnMouse.ItemID()); // picked up in the press's own callback
        }
    }
}
