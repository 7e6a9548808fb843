using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static void ShipSelect() { }

        static void Unlocker() { }

        static void Minigame() { }

        static void ItemViewer() { }
    }
}
