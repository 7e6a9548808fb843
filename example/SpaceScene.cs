/*
 * Builds the Splash and Space scenes and the objects only Space uses. Space creates the user
 * objects, one ObjectPool of shots, treasure and enemies, the player and its follow camera, the
 * level controller with its segments and shop, and the whole UI, then hands the main references to
 * a GameManager built last. Several links are two-way and are set in two steps: the purchase menu
 * and the shop, and the pedestals and the shop. Names matter between pieces, because items,
 * fragments and projectiles refer to pooled prefabs by name, and those names must match the pool
 * entries registered here. Every Add setup runs immediately, so locals captured in the lambdas
 * hold their current values.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The title screen: a tap starts the fade, whose end loads Space.</summary>
        static void Splash()
        {
            // The camera stays at the origin, since Splash has nothing positioned in the world.
            Build.Camera();
            var splash = Build.Object("Splash");
            var fader = splash.AddComponent<Animator>();
            // ChangeScene is tied to the fader's "Fading" true state, the same pattern Enemy uses
            // for "Alive" false.
            Engine.AnimationEvent(fader, "Fading", true, "ChangeScene");
            splash.Add<Splash>(s => s.fader = fader);
            // The label is a child of the Splash object.
            Build.Text("TapToStart", splash.transform, "Tap to start");
        }

        /// <summary>The game: the player's ship on the scrolling level, the shop and the UI.</summary>
        static void Space()
        {
            var ships = Build.Ships();
            var library = Build.UserInformation(ships);
            // UserInformation puts the manager and the library on one object, so the manager is
            // found from the library.
            var userManager = library.GetComponent<UserManager>();

            // Pool names are what other pieces look up: "Bullet" and "EnemyBullet" match the
            // weapons' and EnemyAI's projectile names, "Treasure-Large" matches the ItemDrop
            // entry, and the three Asteroid-Small names match Asteroid-Large's fragments.
            Build.Object("ObjectPool").Add<ObjectPool>(p => p.prefabs = new[]
            {
                OneShotAudio(),
                Build.Projectile("Bullet", 20, 1, DamageSources.Player),
                Build.Projectile("EnemyBullet", 8, 1, DamageSources.Enemy),
                Coin("Treasure-Small", 5),
                Coin("Treasure-Large", 20),
                Enemy("Enemy", 10, 2, MovementType.Straight, 1f, true, "RecordEnemyKill"),
                Enemy("EnemyElite", 25, 5, MovementType.Strafe3, 1f, true, "RecordEnemyKill"),
                Enemy("Crocodile", 15, 2, MovementType.ChasePlayer, 1f, false, "RecordEnemyKill"),
                Enemy("Asteroid-Large", 5, 4, MovementType.Straight, 0.5f, false, "RecordDebrisKill", "Asteroid-Small1", "Asteroid-Small2", "Asteroid-Small3"),
                Enemy("Asteroid-Small1", 2, 1, MovementType.Straight, 0.5f, false, "RecordDebrisKill"),
                Enemy("Asteroid-Small2", 2, 1, MovementType.BasicZigZag, 0.5f, false, "RecordDebrisKill"),
                Enemy("Asteroid-Small3", 2, 1, MovementType.Straight, 1f, false, "RecordDebrisKill"),
                Indestructible("IndestructibleL1", 1.6f),
                Indestructible("IndestructibleS1", 0.8f),
            });

            var playerObject = Build.Object("Player");
            var player = playerObject.Add<Player>();
            // These movement values are the same ones the Minigame's ship controller uses.
            playerObject.Add<PlayerController>(c =>
            {
                c.maxVelocity = 6;
                c.accelleration = 30;
                c.smallTurnThreshold = 96;
                c.noTurnThreshold = 10;
            });

            // The camera starts just behind the origin and is given the player's transform to
            // follow.
            var camera = Build.Camera(0, 0, -1);
            camera.Add<CameraFollow>(f => f.target = playerObject.transform);
            // The high score effect point rides with the camera, 1 up and 4 ahead of it.
            var highScoreEffectLocation = camera.Child("HighScoreEffectLocation", 0, 1, 4).transform;

            // Shots and objects that leave the play area go back to the pool.
            Build.Object("BoundaryBehind", null, 0, 0, -6).Box(20, 6, 1, true).gameObject.Add<DisableOnExitBoundaries>();
            // The play area runs from z -6 to z 70. Both walls are triggers 20 wide and 6 tall,
            // built with the same helper chain as the one behind.
            Build.Object("BoundaryAhead", null, 0, 0, 70).Box(20, 6, 1, true).gameObject.Add<DisableOnExitBoundaries>();

            // This canvas takes the current screen size, unlike the fixed 1080x1920 canvas of the
            // other scenes.
            var ui = Build.UI("Canvas", null, Screen.width, Screen.height);
            ui.gameObject.AddComponent<Canvas>();

            // The menu exists before the shop so Shop can hand it to every pedestal; its own shop
            // field is filled in once the shop is returned.
            var purchaseMenu = Build.Panel("PurchaseMenu", ui).gameObject.Add<PurchaseMenu>();
            var shop = Shop(purchaseMenu);
            purchaseMenu.Name = Build.Text("PurchaseItemName", purchaseMenu.transform);
            purchaseMenu.Price = Build.Text("PurchaseItemPrice", purchaseMenu.transform);
            purchaseMenu.shop = shop;
            // Buy and Close have no handler attached here; they are reached through the send
            // command.
            Build.Button("Buy", purchaseMenu.transform);
            Build.Button("Close", purchaseMenu.transform);

            // The level controller sits at z 40, the same depth as the Shop object.
            var levelController = Build.Object("LevelController", null, 0, 0, 40).Add<LevelController>(l =>
            {
                // LevelData.txt is read from the application's base directory when the scene is
                // built, and File.ReadAllText throws if it is not there.
                l.LevelDataFile = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "LevelData.txt")));
                l.WorldContainer = Build.Object("World").transform;
                l.LevelSegmentPrefabs = new[] { Segment("Segment-Water"), Segment("Segment-Reef") };
                l.Spawners = new Transform[6];
                for (int i = 0; i < 6; i++)
                {
                    // Six lanes one unit apart, at x -2.5, -1.5, -0.5, 0.5, 1.5 and 2.5.
                    l.Spawners[i] = l.gameObject.Child("Spawner" + i, -2.5f + i, 0, 0).transform;
                    // Turning 180 degrees about y makes each spawner face -z, toward the player,
                    // the same way the level Velocity below moves.
                    l.Spawners[i].rotation = Quaternion.Euler(0, 180, 0);
                }
                // Four intervals, each with an index, a colour and a value that rises from 1 to 2.
                l.LevelIntervals = new[]
                {
                    new LevelInterval(0, Color.white, 1f),
                    new LevelInterval(1, Color.green, 1f),
                    new LevelInterval(2, Color.yellow, 1.5f),
                    new LevelInterval(3, Color.red, 2f),
                };
                l.ShopSegmentPrefab = Segment("Segment-Shop");
                l.StartingSegmentPrefab = Segment("Segment-Start");
                // Only the tutorial segment carries waypoints; the other segments are plain 8x60
                // floors.
                l.TutorialSegment = TutorialSegment();
                l.shop = shop;
                // The world moves toward -z at 5 units per second.
                l.Velocity = new Vector3(0, 0, -5);
                l.LevelTime = 20;
                l.Rate = 1;
            });

            var music = Build.Object("MusicPlayer");
            music.Audio("Main Theme");
            // The source starts with the main theme clip, and the MusicPlayer holds both the main
            // and shop clips.
            music.Add<MusicPlayer>(m => { m.mainMusic = new AudioClip("Main Theme", 120); m.shopMusic = new AudioClip("Shop Theme", 60); });

            var navButtons = Build.UI("NavButtons", ui).gameObject.Add<NavButtonController>(n =>
            {
                // The five nav buttons are children of the NavButtons rect, and send reaches them
                // by these names.
                n.Change = Build.Button("Change", n.transform);
                n.Settings = Build.Button("Settings", n.transform);
                n.Play = Build.Button("Play", n.transform);
                n.Share = Build.Button("Share", n.transform);
                n.Unlock = Build.Button("Unlock", n.transform);
            });
            navButtons.gameObject.Add<SoundEffect>(s =>
            {
                // The button sound gets its own AudioSource on the same object as the nav buttons.
                s.audioSource = s.gameObject.Audio();
                s.buttonPress = new AudioClip("Button Press", 0.2f);
            });

            var uiManager = ui.gameObject.Add<UIManager>(m =>
            {
                m.navButtonController = navButtons;
                // HighScore is the only counter built with animateIncrease false.
                m.HighScore = Counter("HighScore", ui, false);
                m.Score = Counter("Score", ui, true);
                m.Currency = Counter("Currency", ui, true);
                // The "Metal" counter is the CarryOverCurrency counter, so its objects are named
                // "MetalCounter", "Metal", "MetalChanges" and "MetalChange".
                m.CarryOverCurrency = Counter("Metal", ui, true);
                // BackgroundWash is the only panel given an Image here; the other panels get only
                // an Animator.
                m.backgroundWash = Build.Panel("BackgroundWash", ui).gameObject.AddComponent<Image>();
                m.title = Build.Panel("Title", ui);
                m.buyNewShipsWindow = Build.UI("BuyNewShipsWindow", ui);
                m.optionalAdWindow = Build.UI("OptionalAdWindow", ui);
                m.gameLogo = Build.UI("GameLogo", ui);
                m.ControlImages = Build.Panel("ControlImages", ui);
            });
            // The metal counter's icon: SpriteToggle starts it on Crystal; send MetalIcon SwitchTo Coin.
            var metalIcon = Build.UI("MetalIcon", uiManager.CarryOverCurrency.transform, 60, 60).gameObject;
            metalIcon.AddComponent<Image>();
            // names and sprites are parallel arrays, two entries each, so "Crystal" pairs with the
            // first sprite and "Coin" with the second.
            metalIcon.Add<SpriteToggle>(t => { t.names = new[] { "Crystal", "Coin" }; t.sprites = new[] { new Sprite(), new Sprite() }; });
            ui.gameObject.Add<PlayerInfo>(p =>
            {
                // PlayerInfo writes to the same counter instances that UIManager holds, not to
                // copies.
                p.Score = uiManager.Score;
                p.HighScore = uiManager.HighScore;
                p.CarryOverCurrency = uiManager.CarryOverCurrency;
            });

            var launchCharge = Build.Panel("LaunchCharge", ui).gameObject.Add<LaunchCharge>(c =>
            {
                c.scaleDirection = ScaleDirection.Verticle;
                // The bar that is scaled is a 60x400 child, and ScaleDirection.Verticle is passed
                // as the enum spells it.
                c.scaledImage = Build.UI("ChargeBar", c.transform, 60, 400);
            });

            var multiplier = Build.UI("MultiplierUI", ui).gameObject.Add<MultiplierUI>(m =>
            {
                m.Multiplierx2 = Build.Panel("Multiplierx2", m.transform);
                m.Multiplierx3 = Build.Panel("Multiplierx3", m.transform);
                // Each multiplier has a panel, a pulsing outline button and a text counter, all
                // children of MultiplierUI.
                m.Multiplierx2Button = MultiplierButton("Multiplierx2Button", m.transform);
                m.Multiplierx3Button = MultiplierButton("Multiplierx3Button", m.transform);
                m.Multiplierx2Counter = Build.Text("Multiplierx2Counter", m.transform);
                m.Multiplierx3Counter = Build.Text("Multiplierx3Counter", m.transform);
            });

            var shareImage = Build.Panel("ShareImageCanvas", ui).gameObject.Add<ShareImageCanvas>(s => s.caption = Build.Text("ShareCaption", s.transform));

            var debugText = Build.Text("DebugText", ui);
            // The DebugText component shares its object with the Text built just before it.
            debugText.gameObject.AddComponent<DebugText>();
            var simpleAds = Build.Object("SimpleAds").Add<SimpleAds>();

            var gifter = Build.Panel("Gifter", ui).gameObject.Add<Gifter>(g =>
            {
                ((RectTransform)g.transform).sizeDelta = new Vector2(800, 600);
                g.text = Build.Text("GiftText", g.transform);
                // The gift coin comes from UIPrefab rather than living under the canvas, and it
                // gets its own Image.
                g.Coin = UIPrefab("GiftCoin");
                g.Coin.gameObject.AddComponent<Image>();
                g.canvas = ui.GetComponent<Canvas>();
                g.CoinsDropAudioSource = g.gameObject.Audio("Coins Drop");
            });
            // The UIManager link is set after Add, outside the setup.
            gifter.uimanager = uiManager;

            var messageManager = Build.UI("MessageManager", ui).gameObject.Add<MessageManager>(m =>
            {
                // The high score banner gets no button, while the gift and ad banners get
                // "GiftButton" and "AdButton" inside their button containers.
                m.highScoreBanner = Banner("HighScoreBanner", m.transform, null);
                m.giftBanner = Banner("GiftBanner", m.transform, "GiftButton");
                m.adBanner = Banner("AdBanner", m.transform, "AdButton");
                // The gifter and ads are built before this, so the message manager can take them
                // here.
                m.gifter = gifter;
                m.simpleAds = simpleAds;
                m.userManager = userManager;
            });

            Build.Panel("StatViewer", ui).gameObject.Add<StatViewer>(v =>
            {
                // Six labels, one per stat, each a child of the viewer.
                v.NumberOfPlays = Build.Text("NumberOfPlays", v.transform);
                v.GoldStored = Build.Text("GoldStored", v.transform);
                v.DebrisDestroyed = Build.Text("DebrisDestroyed", v.transform);
                v.EnemiesDefeated = Build.Text("EnemiesDefeated", v.transform);
                v.GiftsAvailable = Build.Text("GiftsAvailable", v.transform);
                v.MinigamesPlayed = Build.Text("MinigamesPlayed", v.transform);
            });
            var mute = Build.UI("Mute", ui).gameObject;
            // The Toggle goes on the Mute object itself, and the Mute component holds a reference
            // to it.
            mute.Add<Mute>(m => m.toggle = mute.AddComponent<Toggle>());

            Build.Panel("ShipStatsViewer", ui).gameObject.Add<ShipStatsViewer>(v =>
            {
                v.weaponName = Build.Text("WeaponName", v.transform);
                // The four meters share one layout: a current bar, a projected bar and five nodes.
                v.damageMeter = StatsDisplay("DamageMeter", v.transform);
                v.fireRateMeter = StatsDisplay("FireRateMeter", v.transform);
                v.turretsMeter = StatsDisplay("TurretsMeter", v.transform);
                v.speedMeter = StatsDisplay("SpeedMeter", v.transform);
            });

            var pointSpawner = Build.UI("PointUISpawner", ui).gameObject;
            // The spawner has its own nested Canvas under the main one.
            pointSpawner.AddComponent<Canvas>();
            // Score and money popups come from separate points prefabs.
            pointSpawner.Add<PointUISpawner>(s => { s.newpointsPrefab = PointsPrefab("ScorePoints"); s.newmoneyPrefab = PointsPrefab("MoneyPoints"); });

            // MinigameButton loads the "Minigame" scene; MoreGames gets an OpenURL with no fields
            // set.
            Build.Button("MinigameButton", ui).gameObject.Add<GoToScene>(g => g.SceneName = "Minigame");
            Build.Button("MoreGames", ui).gameObject.AddComponent<OpenURL>();

            var instructions = Build.Text("Instructions", ui, "Hold left or right of the ship to steer");

            // The GameManager is built last, so every reference it takes already exists.
            Build.Object("GameManager").Add<GameManager>(g =>
            {
                g.LevelController = levelController;
                g.player = player;
                g.uiManager = uiManager;
                g.launchCharge = launchCharge;
                g.shareImageCanvas = shareImage;
                g.messageManager = messageManager;
                g.navButtons = navButtons;
                g.multiplier = multiplier;
                g.InstructionsUI = instructions.gameObject;
                // The high score effect lasts 2, and HSEffectLocation is the camera child made
                // above.
                g.HighscoreEffect = Build.Effect("HighScoreEffect", 2f);
                g.HSEffectLocation = highScoreEffectLocation;
            });
        }

        /// <summary>A coupon button, shown by its "Visible" bool, whose outline pulses between two colours.</summary>
        static Button MultiplierButton(string name, Transform parent)
        {
            // A plain 200x80 button, plus an Animator for its "Visible" bool.
            var button = Build.Button(name, parent);
            button.gameObject.AddComponent<Animator>();
            // OutlineAnimation needs the Outline on the same object, so the Outline is added
            // first.
            button.gameObject.AddComponent<Outline>();
            // The two colours are yellow and white, and speed is 1.
            button.gameObject.Add<OutlineAnimation>(o => { o.color1 = Color.yellow; o.color2 = Color.white; o.speed = 1f; });
            return button;
        }

        static PooledObject OneShotAudio()
        {
            var go = Engine.Prefab("OneShotAudio");
            // The AudioSource goes on before OneShotAudio, so the two share one object and one
            // source.
            go.Audio();
            go.AddComponent<OneShotAudio>();
            return go.AddComponent<PooledObject>();
        }

        static PooledObject Coin(string name, int value)
        {
            var go = Engine.Prefab(name);
            // A solid 0.6 box, not a trigger, around a flat 0.5x0.1x0.5 model.
            go.Box(0.6f, 0.6f, 0.6f);
            go.Model(0.5f, 0.1f, 0.5f);
            // ScoreValue is 5 for small treasure and 20 for large.
            go.Add<Collectible>(c => { c.ScoreValue = value; c.PickupSFX = new AudioClip("Coin", 0.3f); });
            return go.AddComponent<PooledObject>();
        }

        /// <summary>
        /// An enemy or asteroid: it moves on its own, its body hurts the ship, it dies to shots and
        /// leaves a corpse whose "Alive" false clip records the kill and then disables it.
        /// </summary>
        static PooledObject Enemy(string name, int score, int hitpoints, MovementType movement, float speed, bool shoots, string killRecord, params string[] fragments)
        {
            var go = Engine.Prefab(name);
            go.Box(0.8f, 1, 0.8f);
            // With gravity off, the Rigidbody does not pull the enemy down.
            go.Add<Rigidbody>(r => r.useGravity = false);
            go.Add<Health>(h =>
            {
                h.BaseHitpoints = hitpoints;
                // Player shots are the one source listed here that this Health does not ignore, so
                // enemy bullets and Environment damage, such as an Indestructible's, pass it by.
                h.IgnoreSources = new[] { DamageSources.Enemy, DamageSources.Environment };
                h.HitSFX = new AudioClip(name + " Hit", 0.2f);
                h.DeathSFX = new AudioClip(name + " Death", 0.5f);
            });
            // Touching an enemy deals 1 with source Enemy; ship Health ignores only Player, so the
            // ship takes this damage.
            go.Add<Damage>(d => { d.BaseAmount = 1; d.SourceName = DamageSources.Enemy; });
            go.Model(0.8f, 1, 0.8f);
            var anim = go.AddComponent<Animator>();
            Engine.AnimationEvent(anim, "Alive", false, killRecord);
            // Two events are tied to "Alive" false, registered in this order: first the kill
            // record, then DisableGameObject.
            Engine.AnimationEvent(anim, "Alive", false, "DisableGameObject");
            go.AddComponent<StatTracker>();
            go.Add<MovementAI>(m => { m.movementType = movement; m.speed = speed; m.zThreshold = 5; });
            // Each enemy has a 30 chance entry for "Treasure-Large", the name of a pooled prefab.
            var dropper = go.Add<ItemDrop>(d => d.pool = new[] { new Drop { item = "Treasure-Large", chance = 30 } });
            go.Add<Enemy>(e =>
            {
                e.Name = name;
                e.ScoreValue = score;
                e.DamageFlashColor = Color.red;
                e.fragmentNames = fragments;
                // Enemies with fragments get 2, so Asteroid-Large gets 2 and every other enemy
                // gets 0.
                e.numberOfFragments = fragments.Length > 0 ? 2 : 0;
                e.OnDestroyParticles = Build.Effect(name + " Explosion", 1f);
                e.itemDropper = dropper;
                // Every enemy built here leaves a corpse.
                e.LeavesCorpse = true;
            });
            if (shoots)
            {
                // The shot sound is added only for shooters, for example "Enemy Shot".
                go.Audio(name + " Shot");
                go.Add<EnemyAI>(ai =>
                {
                    ai.projectileName = "EnemyBullet";
                    // Shots start 1 unit ahead of the enemy's centre.
                    ai.weaponPosition = go.Child("WeaponPosition", 0, 0, 1).transform;
                    // The cooldown is 2 with a variation of 0.5.
                    ai.weaponCooldown = 2;
                    ai.weaponCooldownVariation = 0.5f;
                    ai.enemyAnim = anim;
                    ai.attackingClip = new AnimationClip(0.5f);
                });
                // SpawnProjectile is tied to the "Attack" state with no bool value, unlike the
                // "Alive" events above.
                Engine.AnimationEvent(anim, "Attack", null, "SpawnProjectile");
            }
            return go.AddComponent<PooledObject>();
        }

        static PooledObject Indestructible(string name, float width)
        {
            var go = Engine.Prefab(name);
            // The box and model share the width, for example 1.6 for L1 and 0.8 for S1.
            go.Box(width, 1, 1);
            go.Model(width, 1, 1);
            // It has no Health, so nothing built here damages it. Its 100 Environment damage is
            // ignored by enemy Health but not by ship Health, which ignores only Player.
            go.Add<Damage>(d => { d.BaseAmount = 100; d.SourceName = DamageSources.Environment; });
            return go.AddComponent<PooledObject>();
        }

        static GameObject Segment(string name)
        {
            var go = Engine.Prefab(name);
            go.AddComponent<LevelSegment>();
            // Every segment is an 8 wide, 60 long flat floor.
            go.Model(8, 0.1f, 60);
            return go;
        }

        /// <summary>The first stretch for a new player: waypoints the ship sails through; the last ends the tutorial.</summary>
        static GameObject TutorialSegment()
        {
            var go = Segment("Segment-Tutorial");
            for (int i = 1; i <= 3; i++)
            {
                // The waypoints sit at z 10, 20 and 30 along the segment.
                var waypoint = go.Child("Waypoint" + i, 0, 0, 10 * i);
                // Each trigger is 12 wide, wider than the 8-wide segment, so the ship passes
                // through it in any lane.
                waypoint.Box(12, 4, 1, true);
                // The sign is offset 3 to the side and 1 up from its waypoint.
                var sign = waypoint.Child("InfoSign" + i, 3, 1, 0);
                sign.AddComponent<Animator>();
                waypoint.Add<TutorialWaypoint>(w =>
                {
                    w.MoveLevel = true;
                    // The setup runs inside Add at once, so i here is this pass's value; only
                    // Waypoint3 ends the tutorial.
                    w.EndTutorial = i == 3;
                    w.InfoSign = sign;
                });
            }
            return go;
        }

        static Shop Shop(PurchaseMenu purchaseMenu)
        {
            // The shop sits at z 40, where the level controller is.
            var go = Build.Object("Shop", null, 0, 0, 40);
            go.Box(12, 4, 2, true);
            var anim = go.AddComponent<Animator>();
            // ShowItems is tied to "InPlay" true, and DisableGameObject to "InPlay" false.
            Engine.AnimationEvent(anim, "InPlay", true, "ShowItems");
            Engine.AnimationEvent(anim, "InPlay", false, "DisableGameObject");
            var shopKeeper = go.Child("ShopKeeper", 0, 1, 3).AddComponent<Animator>();

            // Row i is the item list for pedestal i: upgrades first, then weapons, then the score
            // boost.
            Item[][] items =
            {
                new Item[] { Upgrade("Damage Up", 10, new ShipStats(1, 0, 0, 0)), Upgrade("Rapid Fire", 10, new ShipStats(0, 1, 0, 0)), Upgrade("Extra Turret", 20, new ShipStats(0, 0, 0, 1)) },
                new Item[] { Build.Weapon<LaserGun>("Laser Gun", 15, "Bullet", 0.5f), Build.Weapon<BeamGun>("Beam Gun", 25, "Bullet", 0.15f) },
                new Item[] { ScoreBoost("Score Boost", 15, 20f, 1) },
            };
            var pedestals = new ShopPedestal[3];
            for (int i = 0; i < 3; i++)
            {
                // The pedestals sit at x -2.5, 0 and 2.5, 2 units into the shop.
                var p = go.Child("Pedestal" + (i + 1), -2.5f + 2.5f * i, 0, 2);
                p.AddComponent<Animator>();
                // index keeps this pass's value for the setup to read.
                int index = i;
                pedestals[i] = p.Add<ShopPedestal>(s =>
                {
                    s.Name = Build.Text("Pedestal" + (index + 1) + "Name", p.transform);
                    s.Price = Build.Text("Pedestal" + (index + 1) + "Price", p.transform);
                    s.spawnLocation = p.Child("SpawnLocation", 0, 0.5f, 0).transform;
                    s.purchaseMenu = purchaseMenu;
                    s.PossibleItems = items[index];
                    // The camera target is 1 up and 3 in front of the pedestal.
                    s.cameraTarget = p.Child("CameraTarget", 0, 1, -3).transform;
                });
            }

            // The chest bank is at x 4.5, the same x as the bank sign.
            var chest = go.Child("ChestBank", 4.5f, 0, 2);
            chest.AddComponent<Animator>();
            chest.Box(1, 1, 1);
            chest.AddComponent<StatTracker>();
            // The ChestBank's scoreCost is 10.
            var chestBank = chest.Add<ChestBank>(c => c.scoreCost = 10);

            var shop = go.Add<Shop>(s =>
            {
                s.RerollCost = 5;
                s.ShopPedestals = pedestals;
                s.shopKeeper = shopKeeper;
                s.purchaseMenu = purchaseMenu;
                s.cameraPosition = go.Child("ShopCamera", 0, 1, -4).transform;
                // The thresholds are 5 for inventory, 10 for the bank and 0 for the exit.
                s.inventorySign = Sign("InventorySign", go, -4.5f, 5);
                s.bankSign = Sign("BankSign", go, 4.5f, 10);
                s.exitSign = Sign("ExitSign", go, 0, 0);
                s.chestBank = chestBank;
            });
            // The pedestals are linked back once the shop exists, closing the two-way reference.
            foreach (var p in pedestals)
                p.shop = shop;
            return shop;
        }

        static SignChangeOnMoneyChange Sign(string name, GameObject shop, float x, int minMoney)
        {
            // Each sign is 1 up and 4 deep from the shop, at the x it is given.
            var go = shop.Child(name, x, 1, 4);
            go.AddComponent<Animator>();
            go.Box(1, 1, 0.2f);
            return go.Add<SignChangeOnMoneyChange>(s => { s.MinMoney = minMoney; s.spinSFX = new AudioClip("Sign Spin", 0.3f); });
        }

        static WeaponUpgrade Upgrade(string name, int price, ShipStats stats)
        {
            var go = Engine.Prefab(name);
            go.Model(0.5f, 0.5f, 0.5f);
            // The price and stat bonus go into one WeaponUpgrade; for example "Extra Turret" costs
            // 20 and adds (0, 0, 0, 1).
            return go.Add<WeaponUpgrade>(u => { u.Name = name; u.Price = price; u.shipStats = stats; });
        }

        static TemporaryScoreMultiplier ScoreBoost(string name, int price, float duration, int multiplier)
        {
            var go = Engine.Prefab(name);
            go.Model(0.5f, 0.5f, 0.5f);
            // Name, price, duration and multiplier are copied straight into the component.
            return go.Add<TemporaryScoreMultiplier>(t => { t.Name = name; t.Price = price; t.duration = duration; t.multiplier = multiplier; });
        }

        /// <summary>A HUD counter: its label, and the box that floats each change.</summary>
        static UIPointCouter Counter(string name, RectTransform parent, bool animateIncrease)
        {
            // For example, Counter("Score") gives a "ScoreCounter" panel holding a "Score" label
            // starting at "0".
            var rect = Build.Panel(name + "Counter", parent);
            return rect.gameObject.Add<UIPointCouter>(c =>
            {
                c.Container = rect;
                c.Label = Build.Text(name, rect, "0");
                // The Animator is the one Panel put on the container.
                c.Anim = rect.GetComponent<Animator>();
                c.animateIncrease = animateIncrease;
                // The popup box comes from UIPrefab rather than living under the canvas, and
                // ScoreChangeTextContainer is where it goes.
                c.ScoreChangeTextContainer = Build.UI(name + "Changes", rect);
                var box = UIPrefab(name + "Change");
                box.gameObject.AddComponent<Text>();
                // The CanvasGroup sits with the box's Text, and the box's opaqueDuration of 0.5 is
                // shorter than its duration of 1.
                box.gameObject.AddComponent<CanvasGroup>();
                c.scoreChangeText = box.gameObject.Add<ScoreChangeTextBox>(b =>
                {
                    b.AddScoreColor = Color.green;
                    b.SubtractScoreColor = Color.red;
                    b.duration = 1f;
                    b.opaqueDuration = 0.5f;
                });
            });
        }

        static RectTransform UIPrefab(string name)
        {
            var rect = Engine.Prefab(name).AddComponent<RectTransform>();
            // UI prefabs are 60x60.
            rect.sizeDelta = new Vector2(60, 60);
            return rect;
        }

        /// <summary>A points popup; its clip ends after a second, which Explosion stands for here.</summary>
        static NewPoints PointsPrefab(string name)
        {
            var rect = UIPrefab(name);
            rect.gameObject.AddComponent<Text>();
            // An Explosion with duration 1 is attached to the popup as well, as in the Minigame's
            // points notification.
            rect.gameObject.Add<Explosion>(e => e.duration = 1f);
            return rect.gameObject.AddComponent<NewPoints>();
        }

        static Banner Banner(string name, Transform parent, string buttonName)
        {
            var rect = Build.Panel(name, parent);
            return rect.gameObject.Add<Banner>(b =>
            {
                b.title = Build.Text(name + "Title", rect);
                b.secondaryText = Build.Text(name + "Text", rect);
                b.buttonContainer = Build.UI(name + "Buttons", rect);
                // A button is added only when a name is given, so the high score banner's
                // container stays empty.
                if (buttonName != null)
                    Build.Button(buttonName, b.buttonContainer);
            });
        }

        static ShipStatsDisplay StatsDisplay(string name, Transform parent)
        {
            var rect = Build.UI(name, parent);
            return rect.gameObject.Add<ShipStatsDisplay>(d =>
            {
                d.Current = Build.UI(name + "Current", rect).gameObject.AddComponent<Image>();
                d.Projected = Build.UI(name + "Projected", rect).gameObject.AddComponent<Image>();
                // Each meter has five nodes, named for example "DamageMeterNode0" to
                // "DamageMeterNode4", each 20x20.
                d.nodes = new Image[5];
                for (int i = 0; i < d.nodes.Length; i++)
                    d.nodes[i] = Build.UI(name + "Node" + i, rect, 20, 20).gameObject.AddComponent<Image>();
            });
        }
    }
}
