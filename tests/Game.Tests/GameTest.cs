using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from an empty engine and a fresh PlayerPrefs file, loads the example's
    /// scenes and drives them with the example's own commands, as a user would.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
            Engine.Reset();
            UnityEngine.Random.InitState(7);
            UserData.Load();
            Scenes.Register();
        }

        public void Dispose()
        {
            Engine.Reset();
            File.Delete(prefs);
        }

        protected static void Run(params string[] commands)
        {
            foreach (string command in commands)
                Program.Execute(command);
        }

        protected static T Find<T>(string name)
        {
            GameObject go = GameObject.Find(name);
            Assert.True(go != null, "no active object " + name);
            return go.GetComponent<T>();
        }

        protected static string TextOf(string name)
        {
            return Find<Text>(name).text;
        }

        protected static IEnumerable<GameObject> Active(string namePrefix)
        {
            return Engine.ActiveObjects().Where(go => go.name.StartsWith(namePrefix)).ToList();
        }

        /// <summary>The active objects of the level (LevelController's world container) that carry T.</summary>
        protected static T[] InWorld<T>()
        {
            Transform world = LevelController.levelController.WorldContainer;
            return Engine.ActiveObjects().Where(go => go.transform.parent == world).Select(go => go.GetComponent<T>()).Where(c => c != null).ToArray();
        }

        /// <summary>Loads Space and plays its opening until the launch meter takes input.</summary>
        protected static void StartSpace()
        {
            Engine.LoadScene("Space");
            Run("frames 200");
        }

        protected static void Swipe(int pixels)
        {
            Run("mouse 540 400", "down", "frames 2", "mouse 540 " + (400 + pixels), "frames 2", "up", "frames 1");
        }

        /// <summary>Launches with a swipe of 45% of the screen and waits until the player is in play.</summary>
        protected static void Launch()
        {
            Swipe(870);
            Run("frames 70");
            Assert.Equal(PlayerState.Active, Player.player.playerState);
        }

        /// <summary>Runs frames until the condition holds, at most max frames.</summary>
        protected static void RunUntil(Func<bool> condition, int max = 3000)
        {
            for (int i = 0; i < max && !condition(); i++)
                Engine.Frame();
            Assert.True(condition(), "condition not reached in " + max + " frames");
        }

        /// <summary>Places a pooled object in the level, ahead of the player by dz.</summary>
        protected static PooledObject Place(string name, float dz, float dx = 0)
        {
            Vector3 at = Player.player.transform.position + new Vector3(dx, 0, dz);
            PooledObject obj = LevelController.levelController.AddObjectToWorld(name, at, Quaternion.Euler(0, 180, 0));
            var enemy = obj.GetComponent<Enemy>();
            if (enemy != null)
                enemy.Initialize(new LevelInterval(1, Color.white, 1f));
            return obj;
        }

        protected static UserData SavedProfile()
        {
            UserData.Load();
            return UserData.current;
        }
    }
}
