using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>A screen-space canvas, 1080x1920, for a scene's UI.</summary>
        static RectTransform MakeCanvas()
        {
            var canvas = Build.UI("Canvas", null, 1080, 1920);
            canvas.gameObject.AddComponent<Canvas>();
            return canvas;
        }

        /// <summary>A text that plays its clips through an Animator (points, knock and end texts).</summary>
        static Text AnimatedText(string name, Transform parent, string text = "")
        {
            var label = Build.Text(name, parent, text);
            label.gameObject.AddComponent<Animator>();
            return label;
        }

        /// <summary>A child object carrying one sound.</summary>
        static AudioSource Sound(string name, Transform parent, string clip)
        {
            return Build.Object(name, parent).Audio(clip);
        }

        /// <summary>
        /// The hangar: ships in a row 4 units apart, the camera panned by a drag (1/192 turns
        /// pixels into world units, so the row follows the finger) and snapped to the nearest.
        /// Buttons are wired to ShipSelector: send ShipSelector SelectShip / PurchaseShip.
        /// </summary>
        static void ShipSelect()
        {
            Build.UserInformation(Build.Ships());
            Build.Camera();

            var selectionPrefab = Engine.Prefab("ShipSelection");
            var spawn = selectionPrefab.Child("SpawnLocation");
            var selectionTemplate = selectionPrefab.Add<ShipSelection>(s => s.SpawnLocation = spawn.transform);

            var canvas = MakeCanvas();
            var name = Build.Text("ShipName", canvas, "");
            var select = Build.Button("SelectButton", canvas);
            Build.Text("SelectLabel", select.transform, "Select");
            var purchase = Build.Button("PurchaseButton", canvas);
            var price = Build.Text("PurchaseAmount", purchase.transform, "");
            var locked = Build.Button("LockedButton", canvas);
            Build.Text("LockedLabel", locked.transform, "Locked");
            var selector = Build.Object("ShipSelector");
            var next = Sound("NextSFX", selector.transform, "Swipe Next");
            var previous = Sound("PreviousSFX", selector.transform, "Swipe Previous");
            selector.Add<ShipSelector>(s =>
            {
                s.selectionPrefab = selectionTemplate;
                s.xSpacing = 4f;
                s.dragDampener = 1f / 192f;
                s.cameraXOffset = 0f;
                s.ShipNameLabel = name;
                s.SelectButton = select;
                s.PurchaseButton = purchase;
                s.LockedButton = locked;
                s.PurchaseAmountText = price;
                s.NextSFX = next;
                s.PreviousSFX = previous;
            });
        }

        /// <summary>
        /// The dock: each click knocks; the fifth with enough metal opens it (the "Open" clip
        /// sends PlayDoorOpenSFX), the next unboxes a ship or a coupon at the spawn point.
        /// Back: send BackButton ChangeScene.
        /// </summary>
        static void Unlocker()
        {
            var library = Build.UserInformation(Build.Ships());
            Build.Camera(0, 1, -10);

            var x2 = Coupon("Score x2 Coupon");
            var x3 = Coupon("Score x3 Coupon");

            var canvas = MakeCanvas();
            var metal = Build.Text("CarryOverCurrency", canvas, "");
            var outOfOrder = Build.UI("OutOfOrderWindow", canvas, 800, 600);
            Build.Text("OutOfOrderText", outOfOrder, "Out of order: not enough metal");
            // Its close button: send OutOfOrderWindow DestroyMe.
            outOfOrder.gameObject.AddComponent<DestroyHelper>();
            var knock = AnimatedText("KnockText", canvas);
            var message = Build.Panel("UnlockMessage", canvas);
            var title = Build.Text("Title", message);
            var reward = Build.Text("Reward", message);
            var unlockMessage = message.gameObject.Add<UnlockMessage>(u => { u.Title = title; u.Reward = reward; });
            var back = Build.Button("BackButton", canvas);
            back.gameObject.Add<GoToScene>(g => g.SceneName = "Space");

            var dock = Build.Object("ShipUnlocker");
            dock.Model(4, 3, 4);
            var animator = dock.Add<Animator>();
            Engine.AnimationEvent(animator, "Open", null, "PlayDoorOpenSFX");
            var spawn = dock.Child("ShipSpawnLocation", 0, 0, 0);
            var knockSFX = Sound("KnockSFX", dock.transform, "Knock");
            var unlockSFX = Sound("UnlockSFX", dock.transform, "Unlock");
            var doorSFX = Sound("DoorOpenSFX", dock.transform, "Door Open");
            dock.Add<ShipUnlocker>(u =>
            {
                u.CostToPlay = 100;
                u.chanceForShip = 0.3f;
                u.chanceFor3x = 0.2f;
                u.Scorex2Coupon = x2;
                u.Scorex3Coupon = x3;
                u.CarryOverCurrencyLabel = metal;
                u.OutOfOrderWindow = outOfOrder;
                u.unlockLibrary = library;
                u.dockAnimator = animator;
                u.smokeEffect = Build.Effect("Smoke", 1f);
                u.shipSpawnLocation = spawn.transform;
                u.unlockMessage = unlockMessage;
                u.knockText = knock;
                u.knockSFX = knockSFX;
                u.unlockSFX = unlockSFX;
                u.openDoorSFX = doorSFX;
            });
        }

        /// <summary>An unboxed score coupon: it spins in place.</summary>
        static GameObject Coupon(string name)
        {
            var go = Engine.Prefab(name);
            go.Model(1, 0.1f, 0.6f);
            go.Add<AutoRotate>(r => r.speed = new Vector3(0, 90, 0));
            return go;
        }

        /// <summary>A falling pickup or bomb: Rigidbody (gravity), a solid box and Health.</summary>
        static MinigameObject FallingObject(string name, int value, bool bomb, float size)
        {
            var go = Engine.Prefab(name);
            go.AddComponent<Rigidbody>();
            go.Box(size, size, size);
            go.Model(size, size, size);
            // Coins ignore the ship's shots (which fire all the time) so they can be collected;
            // bombs are shot down. The boundary's Environment damage ends either.
            go.Add<Health>(h =>
            {
                h.BaseHitpoints = 1;
                h.Hitpoints = 1;
                if (!bomb) h.IgnoreSources = new[] { DamageSources.Player };
            });
            return go.Add<MinigameObject>(m =>
            {
                m.Value = value;
                m.isBomb = bomb;
                m.collectSFX = new AudioClip(bomb ? "Bomb Hit" : "Coin", 0.3f);
                if (bomb)
                {
                    m.bombEffect = Build.Effect("Bomb Effect", 1f);
                    var explosion = Engine.Prefab("Explosion");
                    explosion.Model(2, 2, 2);
                    explosion.Add<Explosion>(e => e.duration = 1f);
                    m.explosion = explosion;
                }
            });
        }

        /// <summary>
        /// Objects drop from the Minigame (y 9) onto the ship (y -7), which turns toward the
        /// pointer and fires upward. The camera shows 20 units of height (orthographicSize 10), so
        /// the spawn offsets of -5 to 4 are on screen. Exit: send Minigame ExitMinigame.
        /// </summary>
        static void Minigame()
        {
            var ships = Build.Ships();
            Build.UserInformation(ships);
            var camera = Build.Camera(0, 0, -10);
            camera.GetComponent<Camera>().orthographicSize = 10;

            var bullet = Build.Projectile("Bullet", 15f, 1, DamageSources.Player);
            Build.Object("ObjectPool").Add<ObjectPool>(p => p.prefabs = new[] { OneShotAudio(), bullet });

            var canvas = MakeCanvas();
            var prep = Build.Text("PrepLabel", canvas);
            var game = Build.Text("GameLabel", canvas);
            var results = Build.Text("ResultsLabel", canvas);
            var coinLabel = Build.Text("CoinLabel", canvas, "0");
            var instruction1 = Build.Panel("Instruction1", canvas);
            Build.Text("Instruction1Text", instruction1, "Collect the gold");
            var instruction2 = Build.Panel("Instruction2", canvas);
            Build.Text("Instruction2Text", instruction2, "Shoot the bombs");
            var endgame = AnimatedText("EndgameText", canvas);
            var exit = Build.Button("ExitButton", canvas);
            Build.Text("ExitLabel", exit.transform, "Exit");

            var sprayerRect = Build.UI("MoneySprayer", canvas, 800, 1200);
            var coinDrop = sprayerRect.gameObject.Audio("Coins Drop");
            var coinImage = UIPrefab("Coin");
            coinImage.gameObject.AddComponent<Image>();
            var sprayer = sprayerRect.gameObject.Add<MoneySprayer>(m => { m.Coin = coinImage; m.CoinsDropAudioSource = coinDrop; });

            var points = UIPrefab("PointsNotification");
            var pointsText = points.gameObject.AddComponent<Text>();
            points.gameObject.AddComponent<Animator>();
            // The notification's clip ends after a second, which Explosion stands for here.
            points.gameObject.Add<Explosion>(e => e.duration = 1f);

            // The Row Boat, pointed up (its forward, where it shoots, becomes +y) and without a
            // Rigidbody, so it does not fall; its own box is the collector's.
            var ship = Object.Instantiate(ships[0].gameObject, new Vector3(0, -7, 0), Quaternion.Euler(-90, 0, 0));
            ship.name = "Ship";
            var controller = ship.Add<MinigameController>(c =>
            {
                c.maxVelocity = 6f;
                c.accelleration = 30f;
                c.smallTurnThreshold = 96f;
                c.noTurnThreshold = 10f;
            });
            var collectSource = ship.Audio();
            ship.Add<MinigameCollector>(c =>
            {
                c.label = coinLabel;
                c.collectionAudio = collectSource;
                c.canvas = canvas;
                c.pointsNotification = pointsText;
            });

            // Below the ship: kills (so removes) whatever falls past. Above the screen: shots
            // that miss go back to the pool.
            var bottom = Build.Object("Boundary", null, 0, -10.5f, 0);
            bottom.Box(40, 1, 10, true);
            bottom.Add<Damage>(d => { d.BaseAmount = 1000; d.SourceName = DamageSources.Environment; });
            var top = Build.Object("TopBoundary", null, 0, 11, 0);
            top.Box(40, 1, 10, true);
            top.AddComponent<DisableOnExitBoundaries>();

            var minigame = Build.Object("Minigame", null, 0, 9, 0);
            minigame.Add<Minigame>(m =>
            {
                m.prepTime = 3f;
                m.gameTime = 20f;
                m.spawnTime = 0.75f;
                m.prepLabel = prep;
                m.gameLabel = game;
                m.resultsLabel = results;
                m.controller = controller;
                m.moneySprayer = sprayer;
                m.Instruction1 = instruction1.GetComponent<Animator>();
                m.Instruction2 = instruction2.GetComponent<Animator>();
                m.endgameText = endgame;
                m.ExitButton = exit;
                m.ObjectPrebs = new[]
                {
                    FallingObject("Coin Small", 1, false, 0.6f),
                    FallingObject("Coin Large", 5, false, 0.8f),
                    FallingObject("Bomb", -10, true, 0.8f),
                };
            });
        }

        /// <summary>
        /// The ships in a row under "Container"; a drag scrolls it (pixels / 20) and the ship
        /// nearest the right of the origin is shown at double size.
        /// </summary>
        static void ItemViewer()
        {
            var ships = Build.Ships();
            var library = Build.UserInformation(ships);
            Build.Camera(0, 0, -10);

            var container = Build.Object("Container");
            var items = new GameObject[ships.Length];
            for (int i = 0; i < ships.Length; i++)
                items[i] = ships[i].gameObject;
            Build.Object("ItemViewer").Add<ItemViewer>(v =>
            {
                v.saleItemsPrefabs = items;
                v.container = container.transform;
                v.unlockLibrary = library;
                v.rotateSpeed = 30f;
                v.margin = 0.5f;
            });
        }
    }
}
