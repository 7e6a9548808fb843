/*
 * Exercises single components directly: Health, Weapon, ItemDrop, ScoreKeeper, the shop pedestals,
 * Banner and the point counter, plus the fallback for an unknown ship. Some tests build a bare
 * GameObject and call the component's methods. Others start the Space scene first, so the pools,
 * the shop and the UI exist.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules the jobs rest on, on paths the scene tests do not take.</summary>
    public class RuleTests : GameTest
    {
        static Damage Source(int amount, DamageSources source)
        {
            // A bare object that holds only a Damage component, enough to pass to Health.Damage.
            var damage = new GameObject("Shot").AddComponent<Damage>();
            damage.BaseAmount = amount;
            damage.SourceName = source;
            return damage;
        }

        [Fact]
        public void HealthIgnoresItsSourcesAndDiesOnce()
        {
            var health = new GameObject("Target").AddComponent<Health>();
            health.BaseHitpoints = 2;
            health.IgnoreSources = new[] { DamageSources.Enemy };
            // Reset(1.5f) scales the 2 base hitpoints to 3, as the assertion after the ignored hit
            // shows.
            health.Reset(1.5f);
            int deaths = 0, hits = 0;
            health.OnDeath += d => deaths++;
            health.OnHit += d => hits++;

            // The 5-point Enemy hit is ignored in full. Three 2-point Player hits on 3 hitpoints
            // cross zero on the second one, so OnDeath fires once and not again on the third hit.
            // Over the three hits OnHit fires twice.
            health.Damage(Source(5, DamageSources.Enemy));
            Assert.Equal(3, health.Hitpoints);
            health.Damage(Source(2, DamageSources.Player));
            health.Damage(Source(2, DamageSources.Player));
            health.Damage(Source(2, DamageSources.Player));
            Assert.Equal(1, deaths);
            Assert.Equal(2, hits);
            Assert.False(health.Alive);
        }

        [Fact]
        public void WeaponSpreadsItsTurretsAndWaitsItsCooldown()
        {
            StartSpace();
            Weapon weapon = Player.player.ship.weapon;
            var stats = new ShipStats(0, 5, 0, 3);
            // One call fires three bullets, 0.2 apart around the weapon's x, compared with a
            // tolerance of 1e-4.
            weapon.Fire(stats, DamageSources.Player);
            var shots = Active("Bullet(Clone)").Select(b => b.transform.position.x - weapon.transform.position.x).OrderBy(x => x).ToArray();
            Assert.Equal(new[] { -0.2f, 0f, 0.2f }, shots, new FloatComparer());

            // With these stats the cooldown lasts more than 8 frames and at most 10.
            Assert.False(weapon.ReadyToFire);
            Run("frames 8");
            Assert.False(weapon.ReadyToFire);
            Run("frames 2");
            Assert.True(weapon.ReadyToFire);

            // The other two guns count their cooldown down too, so they keep firing.
            foreach (Item gun in LevelController.levelController.shop.ShopPedestals[1].PossibleItems)
            {
                // The weapon is re-read after each load, because LoadWeapon replaces the ship's
                // weapon. Thirty frames are enough for every gun to be ready again.
                Player.player.ship.LoadWeapon((Weapon)gun);
                weapon = Player.player.ship.weapon;
                weapon.Fire(stats, DamageSources.Player);
                Assert.False(weapon.ReadyToFire);
                Run("frames 30");
                Assert.True(weapon.ReadyToFire, gun.Name);
            }
        }

        /// <summary>
        /// Tolerant equality for the bullet offsets. GetHashCode returns 0 for every value, so
        /// values within 1e-4 of each other are never split by their hashes, and Equals alone
        /// decides.
        /// </summary>
        class FloatComparer : System.Collections.Generic.IEqualityComparer<float>
        {
            public bool Equals(float a, float b) { return Mathf.Abs(a - b) < 1e-4f; }
            public int GetHashCode(float f) { return 0; }
        }

        [Fact]
        public void ItemDropTakesTheFirstSuccessAndSkipsNull()
        {
            StartSpace();
            var dropper = new GameObject("Dropper").AddComponent<ItemDrop>();
            // Here the 0-chance entry never drops and the 100-chance entry always does, so each of
            // the 3 drops passes over the large treasure and takes the small one.
            dropper.pool = new[] { new Drop { item = "Treasure-Large", chance = 0 }, new Drop { item = "Treasure-Small", chance = 100 } };
            dropper.Drop(3, new LevelInterval());
            Assert.Equal(3, Active("Treasure-Small").Count());
            Assert.Empty(Active("Treasure-Large"));

            // With only a 0-chance entry no drop succeeds, and five drops place nothing.
            dropper.pool = new[] { new Drop { item = "Treasure-Large", chance = 0 } };
            dropper.Drop(5, new LevelInterval());
            Assert.Empty(Active("Treasure-Large"));
        }

        [Fact]
        public void ScoreKeeperMultipliesOnlyGains()
        {
            var keeper = new GameObject("Keeper").AddComponent<ScoreKeeper>();
            // Gaining 10 at ×3 adds 30. The loss of 10 is taken without the multiplier, leaving
            // 20.
            keeper.ScoreMultiplier = 3;
            keeper.AddScore(10);
            keeper.AddScore(-10);
            Assert.Equal(20, keeper.Score);
        }

        [Fact]
        public void UnknownSuggestedShipFallsBackToRowBoat()
        {
            // An unknown name, saved before Space loads, still gives the Row Boat.
            UserData.current.SuggestedShip = "Ghost Ship";
            UserData.current.Save();
            StartSpace();
            Assert.Equal("Row Boat", Player.player.ship.Name);
        }

        [Fact]
        public void PedestalsLeaveOutMaxedStatsAndTheEquippedWeapon()
        {
            StartSpace();
            Ship ship = Player.player.ship;
            // These stats and the first weapon leave one choice per pedestal. Spawn rebuilds the
            // shop with them, and all ten reloads land on Rapid Fire and Beam Gun.
            ship.AddModification(new ShipStats(3, 0, 0, 2));
            ship.LoadWeapon(LevelController.levelController.shop.ShopPedestals[1].PossibleItems[0] as Weapon);
            LevelController.levelController.shop.Spawn();
            var upgrades = LevelController.levelController.shop.ShopPedestals[0];
            var weapons = LevelController.levelController.shop.ShopPedestals[1];
            for (int i = 0; i < 10; i++)
            {
                upgrades.LoadItem(true);
                weapons.LoadItem(true);
                Assert.Equal("Rapid Fire", upgrades.item.Name);
                Assert.Equal("Beam Gun", weapons.item.Name);
            }
        }

        [Fact]
        public void BannerShowsOncePerConfigure()
        {
            StartSpace();
            var banner = Find<Banner>("GiftBanner");
            // Show returns false before Configure. After it, Show returns true once and then false
            // again.
            Assert.False(banner.Show());
            banner.Configure("Gift", false, true);
            Assert.True(banner.Show());
            Assert.False(banner.Show());
        }

        [Fact]
        public void CounterFloatsTheChangeFromItsLastAmount()
        {
            StartSpace();
            var counter = Find<UIPointCouter>("ScoreCounter");
            // Set with false shows 40 without floating a change. Later changes are measured from
            // 40: 55 − 40 = 15, and 60 − 40 = 20 rather than 60 − 55 = 5.
            counter.Set(40, false);
            Assert.Empty(Active("ScoreChange(Clone)"));
            counter.Set(55);
            Assert.Equal("55", TextOf("Score"));
            Assert.Equal("+15", TextOf("ScoreChange(Clone)"));
            counter.Set(60);
            Assert.Equal("+20", TextOf("ScoreChange(Clone)"));
            // After 70 frames the floating labels are gone.
            Run("frames 70");
            Assert.Empty(Active("ScoreChange(Clone)"));
        }
    }
}
