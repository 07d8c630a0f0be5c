// The stand-in engine's runtime, in place of Unity's player loop: the start registers scenes and
// assets here and steps frames; the Unity API stand-ins reach it for messages, coroutines,
// cloning, destroying, triggers, agents, scene switches and quitting. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    /// <summary>
    /// Runs scenes in place of Unity's player loop, one frame per Step call at a fixed 1/30 s, so
    /// the order of messages is the same on every run. Each Step sends Start to newly enabled
    /// behaviours, then Update, then resumes coroutines, walks agents, checks triggers, destroys
    /// what is due and finishes a pending scene switch. Scene builders registered with AddScene
    /// fill a fresh active SceneData, and a switch always unloads the previous scene first.
    /// </summary>
    public static class Engine
    {
        public const float FrameLength = 1f / 30f;

        internal class SceneData
        {
            public int buildIndex = -1;
            public readonly List<GameObject> objects = new List<GameObject>();
            public readonly List<Behaviour> behaviours = new List<Behaviour>();
        }

        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly SceneData assets = new SceneData();
        internal static SceneData active = new SceneData();
        static bool buildingAssets, buildingScene;
        internal static readonly Dictionary<string, List<Object>> resources = new Dictionary<string, List<Object>>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static HashSet<long> touching = new HashSet<long>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static AsyncOperation loading;
        static string prefsFile;

        /// <summary>
        /// New objects join the assets while BuildAssets runs, else the active scene.
        /// </summary>
        internal static SceneData Target { get { return buildingAssets ? assets : active; } }

        public static string PrefsFile
        {
            get { return prefsFile; }
            set
            {
                prefsFile = value;
                PlayerPrefs.Forget();
            }
        }

        public static bool Quitting { get; private set; }

        public static void AddScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        /// <summary>
        /// Objects made by build are assets: never awakened, updated or found, kept across loads.
        /// </summary>
        public static void BuildAssets(Action build)
        {
            buildingAssets = true;
            try
            {
                build();
            }
            finally
            {
                buildingAssets = false;
            }
        }

        public static void AddResource(string folder, Object asset)
        {
            if (!resources.ContainsKey(folder))
            {
                resources[folder] = new List<Object>();
            }
            resources[folder].Add(asset);
        }

        internal static int IndexOf(string sceneName)
        {
            foreach (var pair in scenes)
            {
                if (pair.Value.Key == sceneName)
                {
                    return pair.Key;
                }
            }
            throw new ArgumentException("Scene '" + sceneName + "' is not registered");
        }

        /// <summary>
        /// Starts afresh on the given PlayerPrefs file: full time scale, no quit, the scene loaded.
        /// </summary>
        public static void Boot(string playerPrefsFile, int sceneBuildIndex)
        {
            Unload();
            Quitting = false;
            Time.timeScale = 1f;
            PrefsFile = playerPrefsFile;
            Switch(sceneBuildIndex);
        }

        /// <summary>
        /// Destroys every object of the active scene: OnDisable, then OnDestroy.
        /// </summary>
        public static void Unload()
        {
            Teardown(active.behaviours.ToArray());
            foreach (var go in active.objects)
            {
                go.destroyed = true;
            }
            coroutines.Clear();
            doomed.Clear();
            touching.Clear();
            loading = null;
            active = new SceneData();
        }

        static void Switch(int index)
        {
            Unload();
            active = new SceneData { buildIndex = index };
            buildingScene = true;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                buildingScene = false;
            }
            EnableActive(active.behaviours.ToArray());
        }

        /// <summary>
        /// GetKeyDown is true in a first frame, GetKeyUp in a second.
        /// </summary>
        public static void Press(KeyCode key)
        {
            Input.down = key;
            Step();
            Input.down = KeyCode.None;
            Input.up = key;
            Step();
            Input.up = KeyCode.None;
        }

        /// <summary>
        /// One frame: Start for new behaviours, Update, coroutines, agents, triggers, due destroys
        /// and a pending scene switch.
        /// </summary>
        public static void Step()
        {
            Time.deltaTime = FrameLength * Time.timeScale;
            Time.time += Time.deltaTime;
            // Unlike Unity, real time does not follow the wall clock: it grows by exactly
            // FrameLength each Step and ignores timeScale. At timeScale 0.5, time gains 1/60 s per
            // Step while realtimeSinceStartup gains 1/30 s.
            Time.realtimeSinceStartup += FrameLength;

            for (int i = 0; i < active.behaviours.Count; i++)
            {
                var b = active.behaviours[i];
                if (b.enabledSent && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (var b in active.behaviours.ToArray())
            {
                if (b.enabledSent && b.started)
                {
                    Send(b, "Update");
                }
            }
            foreach (var co in coroutines.ToArray())
            {
                // Here Resume only calls MoveNext once a Step and reads no yielded value, where
                // Unity holds a coroutine until what it yields, such as WaitForSeconds, is done.
                if (co.running && !Resume(co))
                {
                    co.running = false;
                }
            }
            coroutines.RemoveAll(co => !co.running);
            foreach (var b in active.behaviours.ToArray())
            {
                var agent = b as NavMeshAgent;
                if (agent != null && agent.destination.HasValue && agent.isActiveAndEnabled)
                {
                    agent.Walk();
                }
            }
            Triggers();

            var due = doomed.FindAll(pair => pair.Value <= Time.time);
            doomed.RemoveAll(pair => pair.Value <= Time.time);
            foreach (var pair in due)
            {
                DestroyNow(pair.Key);
            }

            // A switch finishes after a fixed count of Steps, not after real loading. From
            // progress 0 it reads 0.3, 0.6, then 0.9 (capped), and the fourth Step sets 1 and
            // switches. Unity's progress follows the actual load and stays at 0.9 only while
            // activation is held back.
            if (loading != null)
            {
                if (loading.progress < 0.9f)
                {
                    loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
                }
                else
                {
                    var op = loading;
                    op.progress = 1f;
                    Switch(op.sceneIndex);
                }
            }
        }

        internal static bool Resume(Coroutine co)
        {
            try
            {
                return co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log("error: " + e);
                return false;
            }
        }

        /// <summary>
        /// Calls the message method of the behaviour's class, whatever its access; an exception is
        /// logged, as Unity does, and the game goes on.
        /// </summary>
        internal static void Send(Behaviour b, string message, object arg = null)
        {
            MethodInfo m;
            string key = b.GetType().FullName + "." + message;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(Behaviour); t = t.BaseType)
                {
                    m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }
                methods[key] = m;
            }
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log("error: " + e.InnerException);
            }
        }

        static bool Live(GameObject go)
        {
            return go.scene == active && !buildingScene && !go.destroyed;
        }

        static void Enable(Behaviour b)
        {
            if (!b.awakened)
            {
                b.awakened = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.enabledSent && !b.IsDestroyed && b.gameObject.activeInHierarchy)
            {
                b.enabledSent = true;
                Send(b, "OnEnable");
            }
        }

        static void Disable(Behaviour b)
        {
            if (b.enabledSent)
            {
                b.enabledSent = false;
                Send(b, "OnDisable");
            }
            foreach (var co in coroutines)
            {
                if (co.owner == (object)b)
                {
                    co.running = false;
                }
            }
        }

        /// <summary>
        /// Awake and OnEnable for those whose object is active in the hierarchy.
        /// </summary>
        static void EnableActive(IEnumerable<Behaviour> behaviours)
        {
            foreach (var b in behaviours)
            {
                if (b.gameObject.activeInHierarchy)
                {
                    Enable(b);
                }
            }
        }

        /// <summary>
        /// OnDisable for all, then OnDestroy for those that were awakened.
        /// </summary>
        static void Teardown(IList<Behaviour> all)
        {
            foreach (var b in all)
            {
                Disable(b);
            }
            foreach (var b in all)
            {
                if (b.awakened)
                {
                    Send(b, "OnDestroy");
                }
            }
        }

        static List<Behaviour> BehavioursIn(GameObject go, List<Behaviour> found = null)
        {
            found = found ?? new List<Behaviour>();
            foreach (var c in go.components)
            {
                if (c is Behaviour)
                {
                    found.Add((Behaviour)c);
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                BehavioursIn(child.gameObject, found);
            }
            return found;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            bool was = go.activeInHierarchy;
            go.active = value;
            if (!Live(go) || was == go.activeInHierarchy)
            {
                return;
            }
            if (value)
            {
                EnableActive(BehavioursIn(go));
            }
            else
            {
                BehavioursIn(go).ForEach(Disable);
            }
        }

        /// <summary>
        /// Adds the component without messages; a RectTransform replaces the Transform of a UI
        /// object that has no children yet.
        /// </summary>
        static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            if (c is Transform)
            {
                var old = go.transform;
                var t = (Transform)c;
                t.localPosition = old.localPosition;
                t.localRotation = old.localRotation;
                t.localScale = old.localScale;
                t.parentTransform = old.parentTransform;
                if (t.parentTransform != null)
                {
                    t.parentTransform.children[t.parentTransform.children.IndexOf(old)] = t;
                }
                go.components[0] = t;
                return t;
            }
            go.components.Add(c);
            if (c is Behaviour)
            {
                go.scene.behaviours.Add((Behaviour)c);
            }
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            var c = Attach(go, type);
            if (c is Behaviour && Live(go) && go.activeInHierarchy)
            {
                Enable((Behaviour)c);
            }
            return c;
        }

        /// <summary>
        /// Copies the object, its children and their components. Fields are copied as Unity would
        /// serialize them; references inside the original's hierarchy point to the copy's.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            if (Live(copy) && copy.activeInHierarchy)
            {
                EnableActive(BehavioursIn(copy));
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag, active = source.active };
            map[source] = go;
            foreach (var c in source.components)
            {
                map[c] = c is Transform && !(c is RectTransform) ? go.transform : Attach(go, c.GetType());
            }
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            foreach (var child in source.transform.children)
            {
                CopyTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(Engine).Assembly;
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    bool serialized = standIn || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    bool dictionary = f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>);
                    if (serialized && !dictionary && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
            if (from is Behaviour)
            {
                ((Behaviour)to).enabled = ((Behaviour)from).enabled;
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object)
            {
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            if (value is Array)
            {
                var copy = (Array)((Array)value).Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in (IList)value)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj != null)
            {
                doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.IsDestroyed)
            {
                return;
            }
            var go = obj as GameObject;
            var all = go != null ? BehavioursIn(go) : new List<Behaviour>();
            if (go == null && obj is Behaviour)
            {
                all.Add((Behaviour)obj);
            }
            Teardown(all);
            foreach (var b in all)
            {
                b.gameObject.scene.behaviours.Remove(b);
            }
            if (go == null)
            {
                var c = (Component)obj;
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
                go.transform.parentTransform = null;
            }
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            go.scene.objects.Remove(go);
            foreach (var child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static List<Collider> LiveColliders()
        {
            return new List<Collider>(Object.FindObjectsOfType<Collider>()).FindAll(c => c.enabled);
        }

        /// <summary>
        /// When two colliders begin to touch and one is a trigger, OnTriggerEnter goes to each
        /// side's object and to the object of the Rigidbody it belongs to.
        /// </summary>
        static void Triggers()
        {
            var cols = LiveColliders();
            var now = new HashSet<long>();
            var begun = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // Contact comes from Collider.Touches with the other side's position and
                    // WorldRadius, not from Unity's physics. No Rigidbody is needed on either
                    // side, where Unity sends trigger messages only if one side has one. Only
                    // OnTriggerEnter is ever sent, never OnTriggerStay or OnTriggerExit.
                    if ((a.isTrigger || b.isTrigger) && a.Touches(b.transform.position, b.WorldRadius))
                    {
                        long key = (long)Math.Min(a.id, b.id) << 32 | (long)Math.Max(a.id, b.id);
                        now.Add(key);
                        if (!touching.Contains(key))
                        {
                            begun.Add(new KeyValuePair<Collider, Collider>(a, b));
                        }
                    }
                }
            }
            touching = now;
            foreach (var pair in begun)
            {
                Notify(pair.Key, pair.Value);
                Notify(pair.Value, pair.Key);
            }
        }

        static void Notify(Collider col, Collider other)
        {
            if (!col.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy)
            {
                return;
            }
            var body = col.RigidbodyObject;
            var targets = new List<Component>(col.gameObject.components);
            if (body != null && body != col.gameObject)
            {
                targets.AddRange(body.components);
            }
            foreach (var c in targets)
            {
                if (c is Behaviour)
                {
                    Send((Behaviour)c, "OnTriggerEnter", other);
                }
            }
        }

        /// <summary>
        /// OnApplicationQuit to every behaviour, then PlayerPrefs are written; the start ends.
        /// </summary>
        internal static void Quit()
        {
            if (Quitting)
            {
                return;
            }
            Quitting = true;
            foreach (var b in active.behaviours.ToArray())
            {
                if (b.awakened)
                {
                    Send(b, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
        }
    }
}
