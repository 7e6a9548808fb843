/*
 * Provides the builders that the scene code uses to put objects together from code alone. Object
 * creates and places a GameObject. Add attaches a component and runs a setup callback on it before
 * returning, so fields are filled while the builder still holds the object. The UI, Text, Button
 * and Panel helpers stack RectTransforms and UI components on Object. Projectile, Weapon, Ship,
 * Ships and UserInformation chain these helpers into gameplay objects. Ships makes one Bullet Gun
 * that two ships share, while Ship calls Pilot and Effect inside its setup, so each ship gets its
 * own pilot and explosion.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Small helpers the scene builders share, and the prefabs that several scenes use (the ships
    /// and the UserInformation object). Prefabs are plain GameObjects and components; there is no
    /// art, so what would be a model or a picture is a blank renderer or image.
    /// </summary>
    public static class Build
    {
        public static GameObject Object(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            // The object is created at the root first; it is moved under parent only when one is
            // given.
            var go = new GameObject(name);
            // With a null parent the object stays at the root, so the localPosition set below is
            // also its world position.
            if (parent != null)
                go.transform.SetParent(parent, false);
            // Setting the position after parenting makes x, y and z relative to the parent;
            // worldPositionStays false above keeps the parent's transform from being folded in.
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// The setup callback runs synchronously on the new component before it is returned, so a
        /// lambda can read loop variables and locals with their current values. A null setup only
        /// adds the component.
        /// </summary>
        public static T Add<T>(this GameObject go, Action<T> setup = null) where T : Component
        {
            T c = go.AddComponent<T>();
            if (setup != null)
                setup(c);
            return c;
        }

        public static GameObject Child(this GameObject parent, string name, float x = 0, float y = 0, float z = 0)
        {
            // Positions the child relative to parent, for example a ProjectileSpawn at z 1.6 ahead
            // of the ship's centre.
            return Object(name, parent.transform, x, y, z);
        }

        /// <summary>A UI object: a RectTransform of the given size under parent.</summary>
        public static RectTransform UI(string name, Transform parent, float width = 100, float height = 100)
        {
            var go = Object(name, parent);
            // The RectTransform goes onto a plain GameObject, so every UI helper below starts from
            // this one path.
            var rect = go.AddComponent<RectTransform>();
            rect.sizeDelta = new Vector2(width, height);
            return rect;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            // Every label uses a fixed 200x50 rect, whatever its text.
            var label = UI(name, parent, 200, 50).gameObject.AddComponent<Text>();
            label.text = text;
            return label;
        }

        public static Button Button(string name, Transform parent)
        {
            // Buttons are 200x80, and the Image is added before the Button so the button has a
            // graphic on the same object.
            var rect = UI(name, parent, 200, 80);
            rect.gameObject.AddComponent<Image>();
            return rect.gameObject.AddComponent<Button>();
        }

        /// <summary>A UI object with an Animator, for panels shown by a "Visible" bool or a played state.</summary>
        public static RectTransform Panel(string name, Transform parent)
        {
            var rect = UI(name, parent);
            // Only the Animator is added; panels get no graphic unless a caller adds one, as the
            // BackgroundWash Image does.
            rect.gameObject.AddComponent<Animator>();
            return rect;
        }

        public static GameObject Camera(float x = 0, float y = 0, float z = 0)
        {
            var go = Object("Main Camera", null, x, y, z);
            // The "MainCamera" tag is what Unity's Camera.main looks up.
            go.tag = "MainCamera";
            go.AddComponent<Camera>();
            return go;
        }

        public static AudioSource Audio(this GameObject go, string clip = null)
        {
            var source = go.AddComponent<AudioSource>();
            // A clip is attached only when a name is given; Audio() with no argument leaves an
            // empty source for later playback.
            if (clip != null)
                source.clip = new AudioClip(clip, 0.5f);
            return source;
        }

        public static ParticleSystem Effect(string name, float duration = 1f)
        {
            // The particle system is added to the object that Engine.Prefab returns for name, and
            // only its main duration is set.
            var ps = Engine.Prefab(name).AddComponent<ParticleSystem>();
            var main = ps.main;
            main.duration = duration;
            return ps;
        }

        /// <summary>A blank model: a child with a renderer of the given size.</summary>
        public static MeshRenderer Model(this GameObject go, float width, float height, float length)
        {
            // The scale goes on a "Model" child rather than on go itself, so go's colliders and
            // any children placed later keep unit scale.
            var model = go.Child("Model");
            model.transform.localScale = new Vector3(width, height, length);
            return model.AddComponent<MeshRenderer>();
        }

        public static BoxCollider Box(this GameObject go, float width, float height, float length, bool trigger = false)
        {
            var box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(width, height, length);
            box.isTrigger = trigger;
            return box;
        }

        /// <summary>A pooled shot: flies forward and deals damage on contact.</summary>
        public static PooledObject Projectile(string name, float speed, int damage, DamageSources source)
        {
            // A 0.3 cube trigger, so shots detect contact without a solid collision.
            var go = Engine.Prefab(name);
            go.Box(0.3f, 0.3f, 0.3f, true);
            // The DamageSources passed here is what a Health's IgnoreSources is compared against;
            // player shots are built with DamageSources.Player.
            go.Add<Damage>(d => { d.BaseAmount = damage; d.SourceName = source; });
            go.Add<Projectile>(p => p.speed = speed);
            go.Model(0.2f, 0.2f, 0.4f);
            // The caller gets the PooledObject, which is what the ObjectPool prefab lists hold.
            return go.AddComponent<PooledObject>();
        }

        public static T Weapon<T>(string name, int price, string projectile, float cooldown) where T : Weapon
        {
            var go = Engine.Prefab(name);
            // The shot sound is named after the weapon, for example "Bullet Gun Shot".
            go.Audio(name + " Shot");
            return go.Add<T>(w =>
            {
                w.Name = name;
                w.Price = price;
                w.projectile = projectile;
                w.baseCooldown = cooldown;
                // The weapon's visible model is a "Gun" child carrying a bare MeshRenderer.
                w.model = go.Child("Gun");
                w.model.AddComponent<MeshRenderer>();
            });
        }

        static CharacterAnimationController Pilot()
        {
            var go = Engine.Prefab("Pilot");
            go.AddComponent<Animator>();
            // Each call makes a new Pilot object, so no two ships share a character.
            return go.Add<CharacterAnimationController>(c => c.fireclip = new AnimationClip(0.5f));
        }

        static Ship Ship(string name, int cost, ShipAvailability availability, Weapon weapon, ShipStats baseStats, int hitpoints, float width)
        {
            var go = Engine.Prefab(name);
            go.tag = "Ship";
            // Ship health ignores DamageSources.Player, the source the player's Bullet projectiles
            // carry.
            go.Add<Health>(h => { h.BaseHitpoints = hitpoints; h.IgnoreSources = new[] { DamageSources.Player }; });
            go.Box(width, 1, 2);
            // The hull renderer is kept, because both Ship.renderer and ShipColorChanger receive
            // this same instance.
            var hull = go.Model(width, 0.5f, 2);
            var ship = go.Add<Ship>(s =>
            {
                s.Name = name;
                s.Cost = cost;
                s.availability = availability;
                s.weaponDefault = weapon;
                s.characterDefault = Pilot();
                s.baseStats = baseStats;
                // Every ship gets the same maximum stats, (3, 5, 3, 3).
                s.maxStats = new ShipStats(3, 5, 3, 3);
                s.onDeathEffect = Effect("Ship Explosion", 1.5f);
                s.DeathSFX = new AudioClip("Ship Death", 1f);
                // At z 1.6 the spawn point sits ahead of the 2-long box, whose front face is at z
                // 1.
                s.projectileSpawn = go.Child("ProjectileSpawn", 0, 0, 1.6f).transform;
                s.characterSpawn = go.Child("CharacterSpawn", 0, 0.5f, 0).transform;
                s.Engine = go.Child("Engine", 0, 0, -1).AddComponent<ParticleSystem>();
                // The engine particle system is the only entry in particleEffects.
                s.particleEffects = new[] { s.Engine };
                s.anim = go.AddComponent<Animator>();
                s.renderer = hull;
            });
            go.Add<ShipColorChanger>(c => c.renderers = new Renderer[] { hull });
            return ship;
        }

        /// <summary>
        /// The ship prefabs, "Row Boat" first (every profile has it), the others for sale.
        /// </summary>
        public static Ship[] Ships()
        {
            // This one Bullet Gun is shared by Row Boat and Canoe; Tugboat and Gunboat each build
            // their own weapon inline.
            var bullet = Weapon<BulletGun>("Bullet Gun", 0, "Bullet", 0.3f);
            return new[]
            {
                Ship("Row Boat", 0, ShipAvailability.Available, bullet, new ShipStats(0, 0, 1, 1), 3, 1f),
                Ship("Canoe", 20, ShipAvailability.CanPurchase, bullet, new ShipStats(1, 0, 2, 1), 1, 0.8f),
                Ship("Tugboat", 40, ShipAvailability.CanPurchase, Weapon<LaserGun>("Laser Gun", 15, "Bullet", 0.5f), new ShipStats(1, 1, 1, 2), 2, 1.4f),
                Ship("Gunboat", 60, ShipAvailability.OnlyPurchase, Weapon<BeamGun>("Beam Gun", 25, "Bullet", 0.15f), new ShipStats(2, 1, 1, 1), 2, 1.2f),
            };
        }

        /// <summary>The "UserInformation" object: the profile's manager and the unlock library.</summary>
        public static UnlockLibrary UserInformation(Ship[] ships)
        {
            var go = Object("UserInformation");
            // giftDelay and rewardAdDelay are set to the same 60 and 30 as the manager's minute
            // fields below.
            go.Add<UserInformation>(u => { u.giftDelay = 60; u.rewardAdDelay = 30; });
            var manager = go.Add<UserManager>(m => { m.giftDelayMinutes = 60; m.rewardAdDelayMinutes = 30; });
            // The UnlockLibrary is returned, and callers reach UserManager through GetComponent
            // because all three components sit on the same object.
            return go.Add<UnlockLibrary>(l => { l.ShipPrefabs = ships; l.userManager = manager; });
        }
    }
}
