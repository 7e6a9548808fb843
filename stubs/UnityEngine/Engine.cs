// Stand-in for the Unity engine: the host's side. The host (the example, or a test) registers the
// scene builders, loads a scene and runs frames; this class keeps the objects, messages,
// coroutines, delayed destroys and scene loads that Unity's player loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Plays the role of Unity's player loop for a host that registers scene builders, loads a
    /// scene and steps frames. LoadScene destroys root scene objects that are neither prefabs nor
    /// kept on load, then runs the builder with `building` set so that no Awake or OnEnable fires
    /// mid-build, and then activates the new roots. Frame runs these steps in order: pending
    /// Starts, Physics.Step, Update, coroutines not waiting for end of frame, animation events
    /// queued on earlier frames, LateUpdate, end-of-frame coroutines, due destroys, Input.EndFrame,
    /// and finally a scene requested through RequestScene. Messages are resolved by reflection and
    /// cached per type and name. Clone copies an object tree and remaps references that point
    /// inside it to the copies.
    /// </summary>
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly List<(GameObject target, string message, int frame)> animationEvents = new List<(GameObject, string, int)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static bool building;

        internal static int frameCount;
        internal static double time;

        /// <summary>The scene that was loaded last.</summary>
        public static string ActiveScene { get; private set; }

        /// <summary>Registers the code that builds a scene, as Unity's scene file would.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Loads a scene now (the host's first scene); scripts use SceneManager.LoadScene.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
                throw new ArgumentException("Scene '" + name + "' is not registered");
            foreach (var go in new List<GameObject>(objects))
                if (go.transform.parent == null && !go.isPrefab && !go.keepOnLoad) DestroyNow(go);
            ActiveScene = name;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (var go in new List<GameObject>(objects))
                if (go.transform.parent == null && go.InScene && go.activeInHierarchy) Activate(go);
        }

        internal static void RequestScene(string name)
        {
            if (!scenes.ContainsKey(name)) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            else pendingScene = name;
        }

        /// <summary>A new prefab asset: it and its children live outside the scene until instantiated.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.isPrefab = true;
            return go;
        }

        /// <summary>Makes the animator send message to its GameObject on the next frame when the bool
        /// parameter name is set to value, or (value null) the trigger name is set or state name played.</summary>
        public static void AnimationEvent(Animator animator, string name, bool? value, string message)
        {
            animator.events.Add(new Animator.Event { name = name, value = value, message = message });
        }

        internal static void QueueAnimationEvent(GameObject target, string message)
        {
            animationEvents.Add((target, message, frameCount));
        }

        /// <summary>Runs one frame of 1/60 s, scaled by Time.timeScale.</summary>
        public static void Frame()
        {
            frameCount++;
            // Each frame advances exactly 1/60 s times timeScale, however much real time passed,
            // unlike Unity, whose deltaTime measures the real length of the frame.
            Time.deltaTime = Time.timeScale / 60f;
            time += Time.deltaTime;

            foreach (var mb in Behaviours())
            {
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            Physics.Step();
            // Only behaviours started above run Update and LateUpdate this frame, so one list serves both.
            List<MonoBehaviour> started = Behaviours().FindAll(mb => mb.started);
            foreach (var mb in started)
                if (Runs(mb)) Call(mb, "Update");
            ResumeCoroutines(false);
            foreach (var e in animationEvents.ToArray())
            {
                if (e.frame >= frameCount) continue;
                animationEvents.Remove(e);
                if (e.target && e.target.activeInHierarchy) SendMessage(e.target, e.message, null);
            }
            foreach (var mb in started)
                if (Runs(mb)) Call(mb, "LateUpdate");
            ResumeCoroutines(true);
            foreach (var d in destroys.ToArray())
            {
                if (d.Value > time) continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
            Input.EndFrame();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        /// <summary>Destroys every object, prefabs included, and clears the engine's state (for tests).</summary>
        public static void Reset()
        {
            foreach (var go in new List<GameObject>(objects))
                if (go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            animationEvents.Clear();
            Physics.contacts.Clear();
            pendingScene = null;
            ActiveScene = null;
            frameCount = 0;
            time = 0;
            Time.timeScale = 1;
            Input.Reset();
            PlayerPrefs.Reload();
            Advertisements.Advertisement.Reset();
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awakened && mb.enabled && mb.gameObject.InScene && mb.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
                if (go.InScene)
                    foreach (var c in go.components)
                        if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        /// <summary>The scene's active objects, in the order they were made.</summary>
        public static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (var go in objects.ToArray())
                if (go.InScene && go.activeInHierarchy) yield return go;
        }

        /// <summary>A scene object by name, active or not.</summary>
        public static GameObject FindAny(string name)
        {
            foreach (var go in objects)
                if (go.InScene && go.name == name) return go;
            return null;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static GameObject Find(string name)
        {
            foreach (var go in ActiveObjects())
                if (go.name == name) return go;
            return null;
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
                }
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        static bool Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void SendMessage(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) received |= Call(mb, name, arg);
            if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Collide(GameObject go, string name, object arg)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awakened && !mb.destroyed) Call(mb, name, arg);
        }

        // ---- activation ----

        static void Wake(MonoBehaviour mb)
        {
            mb.awakened = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            // Children parented during these Awakes were woken when they were made.
            var children = new List<Transform>(go.transform.children);
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (!mb.awakened) Wake(mb);
                    else if (mb.enabled) Call(mb, "OnEnable");
                }
            }
            foreach (Transform child in children) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go, bool root)
        {
            if (!root && !go.activeSelf) return;
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awakened && !mb.destroyed)
                {
                    if (mb.enabled) Call(mb, "OnDisable");
                    StopCoroutines(mb);
                }
            }
            foreach (Transform child in go.transform) Deactivate(child.gameObject, false);
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (building || !go.InScene) return;
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Activate(go);
            else if (wasActive && !now) Deactivate(go, true);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !building && c.gameObject.InScene && c.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.awakened && !building && b.gameObject.InScene && b.gameObject.activeInHierarchy)
                Call(mb, b.enabled ? "OnEnable" : "OnDisable");
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null) return;
            destroys.Add(new KeyValuePair<Object, double>(obj, time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.InScene && go.activeInHierarchy && !building) Deactivate(go, true);
                DestroyTree(go);
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.awakened)
                {
                    if (mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                    StopCoroutines(mb);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awakened && !mb.destroyed)
                {
                    Call(mb, "OnDestroy");
                    StopCoroutines(mb);
                }
            }
            foreach (Transform child in go.transform) DestroyTree(child.gameObject);
            foreach (var c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)owner) co.done = true;
            coroutines.RemoveAll(co => co.done);
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    break;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = y;
                co.yieldFrame = frameCount;
                if (y is WaitForSeconds w) co.resumeAt = time + w.seconds;
                return;
            }
            coroutines.Remove(co);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                bool ready;
                if (endOfFrame) ready = co.wait is WaitForEndOfFrame;
                else if (co.wait is WaitForSeconds) ready = co.yieldFrame < frameCount && time >= co.resumeAt - 1e-6;
                else if (co.wait is Coroutine inner) ready = inner.done;
                else ready = !(co.wait is WaitForEndOfFrame) && co.yieldFrame < frameCount;
                if (ready) Step(co);
            }
        }

        // ---- instantiate ----

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            if (parent != null)
            {
                root.transform.parentValue = parent;
                parent.children.Add(root.transform);
            }
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            if (!building && root.InScene && root.activeInHierarchy) Activate(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.activeSelfValue = source.activeSelfValue;
            map[source] = go;
            foreach (var c in source.components)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                if (c is Transform) go.components[0] = copy;
                else go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentValue = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Engine).Assembly; }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                var flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | (engine ? BindingFlags.NonPublic : 0);
                foreach (var f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || (t == typeof(Transform) && (f.Name == "children" || f.Name == "parentValue"))) continue;
                    // For user script types only public fields are copied, unlike Unity's
                    // Instantiate, which also copies private fields marked [SerializeField].
                    if (!engine && !Serialized(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
            if (from is Renderer r) ((Renderer)to).CopyMaterials(r);
        }

        static bool Serialized(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            // Any struct counts as serialized here, while Unity only serializes custom structs
            // marked [Serializable].
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }

        /// <summary>As Unity's serializer leaves them: null public arrays, Lists and strings become empty.</summary>
        internal static void ApplySerializedDefaults(Component c)
        {
            // Only public fields get defaults here, unlike Unity, whose serializer also fills
            // private fields marked [SerializeField].
            for (Type t = c.GetType(); t != null && !IsEngineType(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
                {
                    if (f.IsInitOnly || f.GetValue(c) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int yieldFrame;
        internal double resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
