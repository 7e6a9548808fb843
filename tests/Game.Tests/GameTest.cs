using System;
using System.IO;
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
    }
}
