using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The scenes, built in code the way Unity's scene files would build them.
    /// </summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            Add("Splash", Splash);
            Add("Space", Space);
            Add("ShipSelect", ShipSelect);
            Add("Unlocker", Unlocker);
            Add("Minigame", Minigame);
            Add("ItemViewer", ItemViewer);
        }

        static void Add(string name, Action build)
        {
            Engine.RegisterScene(name, () =>
            {
                Console.WriteLine("== Scene " + name);
                build();
            });
        }
    }
}
