/*
 * Drives the ShipSelect, Unlocker, Minigame and ItemViewer scenes with pointer commands and scene
 * messages, then checks their labels, the camera and the saved profile. The hangar tests share
 * Drag, which swipes across the middle of the screen and waits for the camera to settle on a ship
 * slot; slots are four units apart by default. Profile values are set and saved before a scene
 * loads, and SavedProfile reloads the prefs file to show what the scene wrote. Each test relies on
 * the fresh engine, the fresh prefs file and the fixed random seed that GameTest sets up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The jobs of the ShipSelect, Unlocker, Minigame and ItemViewer scenes, then their rules.</summary>
    public class OtherSceneTests : GameTest
    {
        /// <summary>Drags the pointer from x = from to x = to across the middle of the screen, releases and lets a snap finish.</summary>
        static void Drag(int from, int to)
        {
            // The sign of to − from picks the direction. Drag(1000, 300) is −700 pixels and moves
            // the camera right to the next ship. Drag(100, 1060) is +960 pixels and moves it left.
            // The 30 frames after release give the snap time to land on a slot.
            Run("mouse " + from + " 960", "down", "frames 2", "mouse " + to + " 960", "frames 2", "up", "frames 30");
        }

        /// <summary>
        /// The hangar position is read from the main camera's x: 0 at the first ship, then 4 per
        /// ship in the default layout (4, 8, 12).
        /// </summary>
        static float CameraX { get { return Camera.main.transform.position.x; } }

        static void Click()
        {
            // A press and release at the same point one frame apart, used as a single knock in the
            // Unlocker tests.
            Run("mouse 540 960", "down", "frames 1", "up", "frames 1");
        }

        [Fact]
        public void HangarDragSnapsToTheNearestShipAndShowsALockedOnesPrice()
        {
            Engine.LoadScene("ShipSelect");
            // Two frames let the scene start before the first ship's name is read.
            Run("frames 2");
            Assert.Equal("Row Boat", TextOf("ShipName"));

            // 700 pixels is 3.65 units, past half of the 4 between ships: on to the Canoe.
            Drag(1000, 300);
            Assert.Equal(4f, CameraX);
            // A locked ship hides its name behind ????, shows its price and offers no select
            // button.
            Assert.Equal("????", TextOf("ShipName"));
            Assert.Equal("20", TextOf("PurchaseAmount"));
            Assert.Null(GameObject.Find("SelectButton"));
        }

        [Fact]
        public void HangarSelectLoadsSpaceWithThatShip()
        {
            // The ship is unlocked before the scene loads. Two drags reach the Tugboat, the third
            // ship at x = 8, and it shows its real name.
            UserData.current.UnlockShip("Tugboat");
            Engine.LoadScene("ShipSelect");
            Run("frames 2");
            Drag(1000, 300);
            Drag(1000, 300);
            Assert.Equal("Tugboat", TextOf("ShipName"));

            // The frame after the message lets the requested scene change happen before
            // ActiveScene is read. Space then starts with the ship that was chosen.
            Run("send ShipSelector SelectShip", "frames 1");
            Assert.Equal("Space", Engine.ActiveScene);
            Assert.Equal("Tugboat", Player.player.ship.Name);
        }

        [Fact]
        public void HangarPurchaseUnlocksWithEnoughMetalOnly()
        {
            // 50 metal is written to the prefs file too, so the profile on disk and the one in
            // memory start alike.
            UserData.current.CarryOverCurrency = 50;
            UserData.current.Save();
            Engine.LoadScene("ShipSelect");
            Run("frames 2");
            Drag(1000, 300);
            // The Canoe costs 20, the price shown in the first test, so the purchase succeeds: 50
            // − 20 leaves 30, its name replaces ????, a select button appears and the unlock is
            // saved.
            Run("send ShipSelector PurchaseShip");
            Assert.Equal("Canoe", TextOf("ShipName"));
            Assert.NotNull(GameObject.Find("SelectButton"));
            Assert.Contains("Canoe", SavedProfile().Unlocks);
            Assert.Equal(30, UserData.current.CarryOverCurrency);

            // A second drag reaches the Tugboat at x = 8. The 30 metal left does not buy it, so
            // its name stays hidden, the purchase button stays, nothing is saved and the metal is
            // unchanged.
            Drag(1000, 300);
            Run("send ShipSelector PurchaseShip");
            Assert.Equal("????", TextOf("ShipName"));
            Assert.NotNull(GameObject.Find("PurchaseButton"));
            Assert.DoesNotContain("Tugboat", SavedProfile().Unlocks);
            Assert.Equal(30, UserData.current.CarryOverCurrency);
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(2, false)]
        public void DockOpensOnTheFifthKnockAndUnboxesAShipOrACoupon(int seed, bool ship)
        {
            // At 150 metal the out-of-order window stays away. At 99 it appears, as the next test
            // shows.
            UserData.current.CarryOverCurrency = 150;
            UserData.current.Save();
            Engine.LoadScene("Unlocker");
            Run("frames 1");
            Assert.Null(GameObject.Find("OutOfOrderWindow"));
            // The first four knocks take no metal. The fifth takes 100, leaving 50.
            for (int i = 0; i < 4; i++)
                Click();
            Assert.Equal(150, SavedProfile().CarryOverCurrency);
            Click();
            Assert.Equal(50, SavedProfile().CarryOverCurrency);

            // Reseeding right before the opening click fixes the reward: seed 1 gives a ship and
            // seed 2 a coupon, per the InlineData.
            UnityEngine.Random.InitState(seed);
            Click();
            UserData saved = SavedProfile();
            string reward = TextOf("Reward");
            Assert.Equal(ship ? "New Boat Unlocked!" : "Score Multiplier Added!", TextOf("Title"));
            // A ship reward is added to Unlocks after Row Boat and becomes the suggested ship. A
            // coupon leaves both alone and adds one ScoreX2.
            Assert.Equal(ship ? new[] { "Row Boat", reward } : new[] { "Row Boat" }, saved.Unlocks);
            Assert.Equal(ship ? reward : "Row Boat", saved.SuggestedShip);
            Assert.Equal(ship ? 0 : 1, saved.ScoreX2);
            Assert.NotEmpty(Active(ship ? reward + "(Clone)" : "Score x2 Coupon(Clone)"));
            if (!ship)
            {
                // The unboxed coupon turns: its rotation changes from one frame to the next.
                Transform coupon = Active("Score x2 Coupon(Clone)").First().transform;
                float turned = coupon.rotation.y;
                Run("frames 1");
                Assert.NotEqual(turned, coupon.rotation.y);
            }
        }

        [Fact]
        public void DockStaysShutWithTooLittleMetal()
        {
            // 99 is one short of the 100 an opening costs, so the out-of-order window shows.
            UserData.current.CarryOverCurrency = 99;
            UserData.current.Save();
            Engine.LoadScene("Unlocker");
            Run("frames 1");
            Assert.NotNull(GameObject.Find("OutOfOrderWindow"));
            // Six knocks, more than the five that open the dock when there is enough metal.
            // KnockText is checked for its -1 entry, while Title stays empty and no metal is
            // taken.
            for (int i = 0; i < 6; i++)
                Click();
            Assert.Contains("-1</size>", TextOf("KnockText"));
            Assert.Equal("", TextOf("Title"));
            Assert.Equal(99, SavedProfile().CarryOverCurrency);

            Run("send OutOfOrderWindow DestroyMe", "frames 1");
            Assert.Null(GameObject.Find("OutOfOrderWindow"));
        }

        static MinigameObject[] Falling()
        {
            // Every active object that carries a MinigameObject, coins and bombs alike. It is
            // rebuilt on each call, so objects no longer active drop out.
            return Engine.ActiveObjects().Select(go => go.GetComponent<MinigameObject>()).Where(o => o != null).ToArray();
        }

        [Fact]
        public void MinigameCountsDownCollectsAndSavesTheGold()
        {
            UserData.current.CarryOverCurrency = 10;
            UserData.current.MinigamePlays = 1;
            UserData.current.Save();
            Engine.LoadScene("Minigame");
            Run("frames 1");
            Assert.Equal("3", TextOf("PrepLabel"));
            // The countdown shows 3 on the first frame and 2 sixty frames later. RunUntil then
            // allows 200 more frames for the label to clear.
            Run("frames 60");
            Assert.Equal("2", TextOf("PrepLabel"));
            RunUntil(() => TextOf("PrepLabel") == "", 200);

            // Objects start falling within 60 frames of the countdown ending. The first one must
            // drop more than 0.1 units in 10 frames.
            RunUntil(() => Falling().Any(), 60);
            MinigameObject first = Falling()[0];
            float y = first.transform.position.y;
            Run("frames 10");
            Assert.True(first.transform.position.y < y - 0.1f, "the object falls");

            // Chase the lowest coin with the pointer until the time is up and the field is clear.
            RunUntil(() =>
            {
                // Each frame the pointer is pressed at the screen x of the lowest coin that is not
                // a bomb, on the fixed screen row y = 300. The loop ends once the ExitButton
                // appears.
                var coin = Falling().Where(o => !o.isBomb).OrderBy(o => o.transform.position.y).FirstOrDefault();
                if (coin != null)
                    Run("mouse " + (int)Camera.main.WorldToScreenPoint(coin.transform.position).x + " 300", "down");
                return GameObject.Find("ExitButton") != null;
            }, 3000);
            // One coin is worth 5, as the bomb test shows, so more than 5 gold means at least two
            // coins were caught. The total is added to the saved metal (10 + gold), the one stored
            // play is spent and the play stat counts one game.
            int gold = int.Parse(TextOf("CoinLabel"));
            Assert.True(gold > 5, "the gold of more than one coin: " + gold);
            Assert.Equal("You collected <color=yellow>" + gold + " gold</color>!", TextOf("EndgameText"));
            UserData saved = SavedProfile();
            Assert.Equal(10 + gold, saved.CarryOverCurrency);
            Assert.Equal(0, saved.MinigamePlays);
            Assert.Equal(1, saved.MinigamesPlayedStat);

            Run("send Minigame ExitMinigame", "frames 1");
            Assert.Equal("Space", Engine.ActiveScene);
        }

        [Fact]
        public void ItemViewerDragFocusesTheNextShipAtDoubleScale()
        {
            GameObject selected = null;
            // OnNewSelection is static, so the handler outlives the scene. Calling ClearEvents in
            // finally keeps it from firing into later tests.
            ItemViewer.OnNewSelection += item => selected = item;
            try
            {
                Engine.LoadScene("ItemViewer");
                // Two frames after the scene starts, the first ship is selected, centred at x = 0
                // to three decimals.
                Run("mouse 800 960", "frames 2");
                Assert.Equal("Row Boat", selected.GetComponent<Ship>().Name);
                Assert.Equal(0f, selected.transform.position.x, 3);

                // A 40-pixel drag to the left moves the focus to another ship. That ship becomes
                // the viewer's selection at scale 2, while every Row Boat clone is at scale 1.
                Run("down", "frames 1", "mouse 760 960", "frames 1", "up", "frames 1");
                Assert.NotEqual("Row Boat", selected.GetComponent<Ship>().Name);
                Assert.Same(selected, Find<ItemViewer>("ItemViewer").GetSelected());
                Assert.Equal(Vector3.one * 2, selected.transform.localScale);
                Assert.All(Active("Row Boat(Clone)"), go => Assert.Equal(Vector3.one, go.transform.localScale));
            }
            finally
            {
                ItemViewer.ClearEvents();
            }
        }

        [Fact]
        public void HangarSnapRoundsDownAndClampsToTheFirstAndLastShip()
        {
            Engine.LoadScene("ShipSelect");
            Run("frames 2");
            // 960 pixels right is 5 units left of the first ship: clamped back to it.
            Drag(100, 1060);
            Assert.Equal(0f, CameraX);
            Assert.Equal("Row Boat", TextOf("ShipName"));

            // 900 pixels left is 4.69 units: rounded down to the second ship.
            Drag(1000, 100);
            Assert.Equal(4f, CameraX);
            // Two more drags step to 8 and then 12, the last ship.
            Drag(1000, 100);
            Drag(1000, 100);
            Assert.Equal(12f, CameraX);
            // Past the last ship (16.7 would round to 16): clamped to it.
            Drag(1000, 100);
            Assert.Equal(12f, CameraX);
            // The last ship's price is 60.
            Assert.Equal("60", TextOf("PurchaseAmount"));

            // With a spacing of 2.2 a 250 pixel drag snaps a hair below the second slot: still the second ship.
            Engine.LoadScene("ShipSelect");
            // xSpacing is changed before the first frame runs, so the selector lays out and snaps
            // with 2.2 from the start. The camera is compared to three decimals because 2.2 is not
            // exact as a float.
            Find<ShipSelector>("ShipSelector").xSpacing = 2.2f;
            Run("frames 2");
            Drag(1000, 750);
            Assert.Equal(2.2f, CameraX, 3);
            // 20 is the second ship's price, which confirms that the snap chose slot 1 and not
            // slot 0.
            Assert.Equal("20", TextOf("PurchaseAmount"));
        }

        [Fact]
        public void CollectedBombWithFewerCoinsLeavesZero()
        {
            Engine.LoadScene("Minigame");
            Run("frames 1");
            var minigame = Find<Minigame>("Minigame");
            // Each object is spawned 1.5 units above the ship, so it reaches the ship without any
            // pointer input. Index 1 of ObjectPrebs is the 5-gold coin and index 2 the bomb.
            Vector3 above = GameObject.Find("Ship").transform.position + Vector3.up * 1.5f;
            Object.Instantiate(minigame.ObjectPrebs[1], above, Quaternion.identity);
            RunUntil(() => TextOf("CoinLabel") == "5", 60);
            Object.Instantiate(minigame.ObjectPrebs[2], above, Quaternion.identity);
            // The bomb's notification reads -10 while only 5 gold is held. The label stops at 0
            // instead of going to −5.
            RunUntil(() => Active("PointsNotification(Clone)").Any(p => p.GetComponent<UnityEngine.UI.Text>().text == "-10"), 60);
            Assert.Equal("0", TextOf("CoinLabel"));
        }
    }
}
