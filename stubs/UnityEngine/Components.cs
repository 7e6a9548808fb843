// Stand-in for the Unity engine: the animator, camera, renderers, particles, audio, canvas and
// asset types. Nothing is drawn or heard: what would be a picture or a sound is kept as state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal class Event
        {
            public string name;
            public bool? value;
            public string message;
        }

        internal List<Event> events = new List<Event>();
        // Readonly, so a clone starts from the controller's defaults rather than this one's values.
        internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        internal readonly HashSet<string> triggers = new HashSet<string>();
        internal string state = "";

        void Fire(string name, bool? value)
        {
            foreach (var e in events)
                if (e.name == name && e.value == value) Engine.QueueAnimationEvent(gameObject, e.message);
        }

        /// <summary>A clip's events fire when the value changes, as a transition would start it.</summary>
        public void SetBool(string name, bool value)
        {
            bool changed = GetBool(name) != value;
            parameters[name] = value;
            if (changed) Fire(name, value);
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out var v) && v is bool b && b;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            // Triggers stay in the set for good here, while in Unity a trigger is reset once a
            // transition consumes it.
            triggers.Add(name);
            Fire(name, null);
        }

        public void Play(string stateName)
        {
            state = stateName;
            Fire(stateName, null);
        }

        /// <summary>
        /// Switches to the state at once and ignores the transition duration, unlike Unity, which
        /// blends between the two states over that time.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            Play(stateName);
        }

        /// <summary>The state last played, the parameters and the triggers set, for the host to show.</summary>
        public override string ToString()
        {
            var parts = new List<string>();
            foreach (var p in parameters) parts.Add(p.Key + "=" + p.Value);
            foreach (var t in triggers) parts.Add(t + "!");
            return "state '" + state + "' " + string.Join(", ", parts);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state) { this.state = state; }

        public bool IsName(string name) { return state == name; }
    }

    public class AnimationClip : Object
    {
        public float length { get; }

        public AnimationClip(float length = 1f) { this.length = length; }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>World units from the centre to the top of the screen (a plain orthographic view).</summary>
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.ActiveObjects())
                {
                    var cam = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        /// <summary>
        /// Always projects as an orthographic camera from orthographicSize, unlike Unity, which
        /// uses the camera's own projection and is perspective by default.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float pixelsPerUnit = Screen.height / (2 * orthographicSize);
            return new Vector3(Screen.width / 2f + p.x * pixelsPerUnit, Screen.height / 2f + p.y * pixelsPerUnit, p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
    }

    public sealed class Material : Object
    {
        public Color color = Color.white;

        public Material() { }

        internal Material(Material source) { color = source.color; name = source.name; }
    }

    public class Renderer : Component
    {
        internal Material[] sharedMaterials = { new Material() };
        bool instanced;

        /// <summary>As in Unity, reading material or materials gives this renderer its own copies.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    instanced = true;
                    for (int i = 0; i < sharedMaterials.Length; i++) sharedMaterials[i] = new Material(sharedMaterials[i]);
                }
                return sharedMaterials;
            }
        }

        public Material material { get { return materials[0]; } set { materials[0] = value; } }

        /// <summary>
        /// A box at the position, sized by the transform's scale, stands in for the mesh, unlike
        /// Unity, which gives the world-space bounds of the actual mesh.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        internal void CopyMaterials(Renderer source)
        {
            sharedMaterials = (Material[])source.sharedMaterials.Clone();
            instanced = false;
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class ParticleSystem : Component
    {
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public float duration { get { return system.duration; } set { system.duration = value; } }
        }

        float duration = 1f;

        internal bool isPlaying;

        public MainModule main { get { return new MainModule(this); } }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;

        /// <summary>The clip last started; nothing is heard.</summary>
        internal AudioClip lastPlayed;

        public void Play() { lastPlayed = clip; }

        public void PlayOneShot(AudioClip oneShot) { lastPlayed = oneShot; }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public sealed class Sprite : Object { }

    public sealed class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }

    public static class LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        /// <summary>Built-in layers keep Unity's numbers; the project's own layers follow from 8.</summary>
        public static int NameToLayer(string layerName)
        {
            int index = layers.IndexOf(layerName);
            if (index >= 0) return index;
            // An unknown name is added as a new layer and its number returned, unlike Unity, which
            // returns -1 for a layer that is not defined.
            layers.Add(layerName);
            return layers.Count - 1;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class RangeAttribute : System.Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class ContextMenu : System.Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
