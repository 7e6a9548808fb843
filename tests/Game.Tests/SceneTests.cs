/*
 * Plays the Splash and Space scenes as a user would: pointer swipes and taps, scene messages sent
 * by name and frames run, then checks of the player, the HUD text and the saved profile. Most
 * Space tests call StartSpace and Launch so that the player is active, then Place objects ahead of
 * the ship and wait for the outcome with RunUntil. Where a run has to last, the ship's hitpoints
 * are raised so it survives. The last test compares every public UserData field after a save and a
 * reload.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Game.Tests
{
    /// <summary>The jobs of the Splash and Space scenes, one short test each.</summary>
    public class SpaceTests : GameTest
    {
        [Fact]
        public void SplashTapLoadsSpace()
        {
            Engine.LoadScene("Splash");
            // Five frames alone do not leave the Splash.
            Run("frames 5");
            Assert.Equal("Splash", Engine.ActiveScene);

            // A tap sets the animator's Fading flag at once, and the scene switches one frame
            // later.
            Run("down", "frames 1", "up");
            Assert.True(Find<Animator>("Splash").GetBool("Fading"));
            Run("frames 1");
            Assert.Equal("Space", Engine.ActiveScene);
        }

        [Fact]
        public void SwipeOfFortyPercentLaunchesAndShorterDoesNot()
        {
            StartSpace();
            // A 700-pixel swipe is too short: after 120 frames the player is still stopped and no
            // instructions show. A 780-pixel swipe shows the instructions, and the player is
            // active 70 frames later.
            Swipe(700);
            Run("frames 120");
            Assert.Equal(PlayerState.Stop, Player.player.playerState);
            Assert.Null(GameObject.Find("Instructions"));

            Swipe(780);
            Assert.NotNull(GameObject.Find("Instructions"));
            Run("frames 70");
            Assert.Equal(PlayerState.Active, Player.player.playerState);

            // A horizontal meter starts empty and fills along its width.
            RectTransform bar = Build.UI("Bar", null, 300, 40);
            // The bar stays inactive while the meter is added and its fields are set, then it is
            // switched on. Once it is active, its width is 0 and its height is still 40.
            bar.gameObject.SetActive(false);
            var meter = bar.gameObject.Add<LaunchCharge>(c => { c.scaleDirection = ScaleDirection.Horizontal; c.scaledImage = bar; });
            bar.gameObject.SetActive(true);
            Assert.Equal(new Vector2(0, 40), bar.sizeDelta);
            // Half fills half the width: 0.5 × 300 = 150.
            meter.SetPercentSize(0.5f);
            Assert.Equal(new Vector2(150, 40), bar.sizeDelta);
        }

        [Fact]
        public void ScoreCouponSpendsOneAndMultipliesGains()
        {
            // The profile holds one coupon. Applyx2 spends it before the run, and the small
            // treasure, worth 5 without it, then scores 10.
            UserData.current.ScoreX2 = 1;
            UserData.current.Save();
            StartSpace();

            Run("send MultiplierUI Applyx2");
            Assert.Equal(0, UserData.current.ScoreX2);
            Assert.Equal("0", TextOf("Multiplierx2Counter"));
            Launch();
            Place("Treasure-Small", 2);
            RunUntil(() => Player.player.Score > 0, 120);
            Assert.Equal(10, Player.player.Score);
        }

        /// <summary>
        /// The grid letter for each prefab the level places. Asteroid-Small variants are read as
        /// 'o' by the loop below instead.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, char> Letters = new System.Collections.Generic.Dictionary<string, char>
        {
            { "Treasure-Small", 'm' }, { "Crocodile", 'c' }, { "Enemy", 'e' }, { "EnemyElite", 'E' },
            { "Asteroid-Large", 'O' }, { "IndestructibleL1", 'I' }, { "IndestructibleS1", 'i' },
        };

        [Fact]
        public void RowsSpawnFromTheLevelDataAndSegmentsKeepComing()
        {
            StartSpace();
            Launch();
            // 1000 hitpoints keep collisions from ending the run while the test waits.
            Player.player.ship.GetComponent<Health>().Hitpoints = 1000;
            RunUntil(() => InWorld<PooledObject>().Any(), 200);

            // The first row with objects, read back lane by lane, is row 1 of a Tier0 grid.
            char[] row = "------".ToCharArray();
            foreach (var obj in InWorld<PooledObject>())
            {
                // Lanes are one unit apart, from x = −2.5 to 2.5: x = −2.5 gives lane 0, x = 0.5
                // gives lane 3 and x = 2.5 gives lane 5.
                int lane = Mathf.RoundToInt(obj.transform.position.x + 2.5f);
                string prefab = obj.name.Replace("(Clone)", "");
                row[lane] = prefab.StartsWith("Asteroid-Small") ? 'o' : Letters[prefab];
            }
            // Tier0 is the text before the first %. Its grids follow each &, and the text before
            // the first & is skipped. With line breaks removed, each grid is a run of
            // six-character rows, so Substring(6, 6) is its second row.
            string tier0 = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "LevelData.txt")).Split('%')[0];
            var grids = tier0.Split('&').Skip(1).Select(g => g.Replace("\r\n", ""));
            Assert.Contains(new string(row), grids.Select(g => g.Substring(6, 6)));

            // After 1200 more frames at least three segments are in the world and one lies beyond
            // z = 40, so new segments keep coming ahead.
            Run("frames 1200");
            var segments = InWorld<LevelSegment>();
            Assert.True(segments.Length >= 3);
            Assert.Contains(segments, s => s.transform.position.z > 40);
        }

        [Fact]
        public void ShipFollowsThePointerAndItsShotsHit()
        {
            StartSpace();
            Launch();
            // Holding the pointer at x = 100 for 30 frames moves the ship left past −1. Holding it
            // at x = 1000 moves the ship more than one unit to the right of that point.
            Run("mouse 100 960", "down", "frames 30", "up", "frames 30");
            float x = Player.player.transform.position.x;
            Assert.True(x < -1f, "ship at " + x);
            Run("mouse 1000 960", "down", "frames 30", "up", "frames 30");
            Assert.True(Player.player.transform.position.x > x + 1f);

            // The ship has been firing all along: some bullet has passed z = 2.
            Assert.Contains(Active("Bullet(Clone)"), b => b.transform.position.z > 2);
            var asteroid = Place("Asteroid-Small1", 6);
            // A small asteroid 6 units ahead dies to those shots and scores 2.
            RunUntil(() => !asteroid.GetComponent<Health>().Alive, 60);
            Assert.Equal(2, Player.player.Score);
        }

        [Fact]
        public void EnemiesMoveAttackAndDieForScoreFragmentsAndStats()
        {
            StartSpace();
            Launch();
            Player.player.playerState = PlayerState.Stop;
            var enemy = Place("Enemy", 10, 2);
            float z = enemy.transform.position.z;
            RunUntil(() => Active("EnemyBullet").Any(), 200);
            Assert.True(enemy.transform.position.z < z - 2, "the enemy came on with the level and its own speed");

            // The first 1-point hit turns the enemy's renderer red. The second kills it for 10
            // points and a +10 label. Two frames later the enemy is inactive and the stat counts
            // it.
            Damage(enemy, 1);
            Assert.Equal(Color.red, enemy.GetComponentInChildren<Renderer>().material.color);
            Damage(enemy, 1);
            Assert.Equal(10, Player.player.Score);
            Assert.Equal("+10", TextOf("ScorePoints(Clone)"));
            Run("frames 2");
            Assert.False(enemy.gameObject.activeSelf);
            Assert.Equal(1, UserData.current.EnemiesDestroyedStat);

            // Four damage breaks the large asteroid into two small ones, and the debris stat rises
            // within two frames.
            var asteroid = Place("Asteroid-Large", 10);
            Damage(asteroid, 4);
            Assert.Equal(2, Active("Asteroid-Small").Count());
            Run("frames 2");
            Assert.Equal(1, UserData.current.DebrisDestroyedStat);
        }

        static void Damage(PooledObject target, int amount)
        {
            // Applies the damage straight to the target's Health, with no collision involved.
            var source = new GameObject("Shot").AddComponent<Damage>();
            source.BaseAmount = amount;
            target.GetComponent<Health>().Damage(source);
        }

        [Fact]
        public void CollectedCoinAddsItsValueOnTheHud()
        {
            StartSpace();
            Launch();
            // A small treasure two units ahead is worth 5. The score, the HUD label and a +5
            // floater all show it, and the coin is removed.
            Place("Treasure-Small", 2);
            RunUntil(() => Player.player.Score > 0, 120);
            Assert.Equal(5, Player.player.Score);
            Assert.Equal("5", TextOf("Score"));
            Assert.Equal("+5", TextOf("MoneyPoints(Clone)"));
            Assert.Empty(Active("Treasure-Small"));
        }

        [Fact]
        public void ShopArrivesSellsRerollsBanksAndLets()
        {
            StartSpace();
            Launch();
            Player.player.ship.GetComponent<Health>().Hitpoints = 1000;
            // The shop has arrived once its third pedestal shows a name.
            RunUntil(() => GameObject.Find("Pedestal3Name") != null && TextOf("Pedestal3Name") != "");
            Assert.Equal(PlayerState.Shopping, Player.player.playerState);

            Player.player.Score = 0;
            // With no score, buying pedestal 1's item fails, and the score and stats stay as they
            // were.
            Run("send Pedestal1 OnPointerClick", "send PurchaseMenu Purchase", "frames 1");
            Assert.Equal(0, Player.player.Score);
            Assert.Equal(new ShipStats(0, 0, 1, 1), Player.player.ship.Stats);

            Player.player.Score = 100;
            // activeShopPedestal is the pedestal clicked above. Its price is read before buying
            // again with 100.
            int price = ShopPedestal.activeShopPedestal.item.Price;
            Run("send PurchaseMenu Purchase", "frames 1");
            Assert.Equal(100 - price, Player.player.Score);
            Assert.NotEqual(new ShipStats(0, 0, 1, 1), Player.player.ship.Stats);

            // A reroll costs 5, and banking takes 10 score for 1 metal: 100 − price − 5 − 10 = 85
            // − price.
            Run("send Shop ReRollPedestals", "frames 1");
            Assert.Equal(95 - price, Player.player.Score);
            Run("send ChestBank StoreMoney", "frames 1");
            Assert.Equal(85 - price, Player.player.Score);
            Assert.Equal(1, SavedProfile().CarryOverCurrency);

            // ExitShop returns the player to play and removes the shop within two frames.
            Run("send LevelController ExitShop", "frames 2");
            Assert.Equal(PlayerState.Active, Player.player.playerState);
            Assert.Null(GameObject.Find("Shop"));
        }

        [Fact]
        public void DeathSavesTheRunAndThePostGameLeadsToANewRun()
        {
            StartSpace();
            Launch();
            // The ship has 30 score when it hits an indestructible block two units ahead. The
            // death saves 30 as the high score and counts one play.
            Player.player.Score = 30;
            Place("IndestructibleL1", 2);
            Run("frames 60");
            Assert.False(Player.player.Alive);
            Assert.Equal(30, SavedProfile().HighScore);
            Assert.Equal(1, UserData.current.NumberOfPlays);
            Assert.Equal("I beat my high score! " + Environment.NewLine + "30", TextOf("ShareCaption"));
            // The Play button appears only after the screenshot is hidden and 60 frames pass,
            // along with the new-high-score banner.
            Assert.Null(GameObject.Find("Play"));

            Run("send GameManager HideScreenShot", "frames 60");
            Assert.Equal("New High Score!", TextOf("HighScoreBannerTitle"));
            Assert.NotNull(GameObject.Find("Play"));

            // A new game shows the saved high score and starts at 0. The 200 frames run the
            // opening again before Launch.
            Run("send GameManager StartNewGame", "frames 2");
            Assert.Equal("30", TextOf("HighScore"));
            Assert.Equal(0, Player.player.Score);
            Run("frames 200");
            Launch();
            Place("IndestructibleL1", 2);
            Run("frames 60");
            // A second death at 0 sets no high score, so the caption is plain and Play shows
            // without the screenshot being hidden. The saved play count is now 2.
            Assert.Equal("Score " + Environment.NewLine + "0", TextOf("ShareCaption"));
            Assert.NotNull(GameObject.Find("Play"));
            Assert.Equal(2, SavedProfile().NumberOfPlays);

            Run("send GameManager GotoSlotMachine", "frames 1");
            Assert.Equal("Unlocker", Engine.ActiveScene);
        }

        [Fact]
        public void TutorialPlaysUntilItsLastWaypoint()
        {
            // With the tutorial not done, the launch swipe does not make the player active, and
            // Waypoint3 is present.
            UserData.current.TutorialComplete = false;
            UserData.current.Save();
            StartSpace();
            Swipe(870);
            Run("frames 70");
            Assert.NotEqual(PlayerState.Active, Player.player.playerState);
            Assert.NotNull(GameObject.Find("Waypoint3"));

            // Within 900 frames the tutorial completes and is saved, the player becomes active and
            // Waypoint3 is gone.
            RunUntil(() => UserData.current.TutorialComplete, 900);
            Assert.True(SavedProfile().TutorialComplete);
            Assert.Equal(PlayerState.Active, Player.player.playerState);
            Assert.Null(GameObject.Find("Waypoint3"));
        }

        [Fact]
        public void MetalGiftAddsItsCoinsAndFreeGiftAddsAPlay()
        {
            StartSpace();
            // 150 frames let the gift finish. It grants either 20 or 30 metal, which is saved and
            // named in GiftText.
            Run("send Gifter CreateGiftOfMetal", "frames 150");
            int metal = SavedProfile().CarryOverCurrency;
            Assert.Contains(metal, new[] { 20, 30 });
            Assert.Equal("You received " + metal + " metal!", TextOf("GiftText"));

            Run("send Gifter CreateFreeGift");
            Assert.Equal(1, UserData.current.MinigamePlays);
        }

        [Fact]
        public void RewardedAdRewardsOnlyAFinishedAd()
        {
            StartSpace();
            // By default the ad is not ready: DebugText says so and nothing is granted.
            // SetUpForTest then makes it ready with a chosen result. Only Finished grants a
            // minigame play and moves NextAd at least 29 minutes ahead.
            Run("send MessageManager ShowRewardedAd");
            Assert.StartsWith("Not Ready", TextOf("DebugText"));
            Assert.Equal(0, UserData.current.MinigamePlays);

            Advertisement.SetUpForTest(true, ShowResult.Skipped);
            Run("send MessageManager ShowRewardedAd");
            Assert.Equal(0, UserData.current.MinigamePlays);

            Advertisement.SetUpForTest(true, ShowResult.Finished);
            Run("send MessageManager ShowRewardedAd");
            Assert.Equal(1, UserData.current.MinigamePlays);
            Assert.True(SavedProfile().NextAd > DateTime.Now.AddMinutes(29));
        }

        [Fact]
        public void MuteStatsAndResetOfSavedData()
        {
            UserData.current.NumberOfPlays = 4;
            UserData.current.CarryOverCurrency = 50;
            UserData.current.Save();
            StartSpace();

            // SetMute true is saved and sets the listener volume to zero.
            Run("send Mute SetMute true");
            Assert.True(SavedProfile().Muted);
            Assert.Equal(0f, AudioListener.volume);

            Run("send StatViewer FillStats");
            Assert.Equal("4", TextOf("NumberOfPlays"));
            Assert.True(Find<Animator>("StatViewer").GetBool("Visible"));

            // The reset clears the saved metal and the mute flag.
            Run("send UserInformation ResetSavedData");
            Assert.Equal(0, SavedProfile().CarryOverCurrency);
            Assert.False(UserData.current.Muted);
        }

        [Fact]
        public void CouponOutlinesPulseButtonsSoundAndTheMetalIconSwitches()
        {
            StartSpace();
            var outline = Find<UnityEngine.UI.Outline>("Multiplierx2Button");
            // The outline's colour changes within one frame.
            Color before = outline.effectColor;
            Run("frames 1");
            Assert.NotEqual(before, outline.effectColor);

            Run("send NavButtons PlayButtonPressSFX");
            Assert.Equal("Button Press", Find<AudioSource>("NavButtons").lastPlayed.name);

            var icon = Find<UnityEngine.UI.Image>("MetalIcon");
            // The SpriteToggle on the same object swaps the Image's sprite from entry 0 to entry 1
            // on SwitchTo Coin.
            var toggle = Find<SpriteToggle>("MetalIcon");
            Assert.Same(toggle.sprites[0], icon.sprite);
            Run("send MetalIcon SwitchTo Coin");
            Assert.Same(toggle.sprites[1], icon.sprite);
        }

        [Fact]
        public void ProfileSavesAndLoadsEveryField()
        {
            UserData fresh = UserData.current;
            // A fresh profile starts with the Row Boat suggested and unlocked, and with the
            // tutorial marked done.
            Assert.Equal("Row Boat", fresh.SuggestedShip);
            Assert.True(fresh.TutorialComplete);
            Assert.Equal(new[] { "Row Boat" }, fresh.Unlocks);

            // Each field gets a value other than its fresh default, so a field that fails to
            // round-trip would show.
            var when = new DateTime(2030, 1, 2, 3, 4, 5);
            fresh.SuggestedShip = "Canoe";
            fresh.HighScore = 1;
            fresh.CarryOverCurrency = 2;
            fresh.NumberOfPlays = 3;
            fresh.TimePlaying = 4.5f;
            fresh.NextAd = when;
            fresh.NextGift = when.AddDays(1);
            fresh.TutorialComplete = false;
            fresh.Unlocks.Add("Canoe");
            fresh.ScoreX2 = 5;
            fresh.ScoreX3 = 6;
            fresh.Muted = true;
            fresh.MinigamePlays = 7;
            fresh.GoldStoredStat = 8;
            fresh.DebrisDestroyedStat = 9;
            fresh.EnemiesDestroyedStat = 10;
            fresh.MinigamesPlayedStat = 11;
            fresh.Save();

            UserData loaded = SavedProfile();
            // The loaded profile is a new instance, so the equality below comes from the prefs
            // file and not from a shared reference. GetFields also picks up public fields added
            // later, but such a field is only tested if it is set above.
            Assert.NotSame(fresh, loaded);
            foreach (var field in typeof(UserData).GetFields())
                Assert.Equal(field.GetValue(fresh), field.GetValue(loaded));
        }
    }
}
