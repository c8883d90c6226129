// Stand-in for the Unity engine's player loop: messages by name, frames, coroutines, destroys at the end
// of a frame, scene swaps, prefabs and Instantiate, inspector defaults. No rendering, physics or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const float DeltaTime = 1f / 60f;

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> s_destroys = new List<KeyValuePair<Object, double>>();
        private static readonly List<AsyncOperation> s_loads = new List<AsyncOperation>();
        internal static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();
        internal static int s_frame;
        internal static int s_building;
        internal static int s_makingPrefab;
        internal static string s_activeScene = string.Empty;
        private static string s_pendingScene;
        private static AsyncOperation s_pendingOperation;
        private static List<GameObject> s_built;

        internal static double Now { get { return s_frame * (double)DeltaTime; } }

        internal static IEnumerable<GameObject> SceneObjects() { return s_objects.Where(g => g.InScene).ToArray(); }

        internal static void Register(GameObject go)
        {
            if (s_makingPrefab > 0) go.m_isPrefab = true;
            s_objects.Add(go);
            if (s_built != null) s_built.Add(go);
        }

        // Messages

        private static MethodInfo[] Methods(Type type, string name)
        {
            if (!s_methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract));
                }
                s_methods[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        // Calls the method of that name, the most derived first; returns what it returns.
        internal static object Call(Component target, string name, object value = null)
        {
            MethodInfo[] methods = Methods(target.GetType(), name);
            if (methods.Length == 0) return null;
            MethodInfo method = (value != null ? methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) : null)
                ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (method == null) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
                return null;
            }
        }

        // A message: a method that returns an IEnumerator runs as a coroutine, as Unity does.
        internal static void Send(Component target, string name, object value = null)
        {
            object result = Call(target, name, value);
            if (result is IEnumerator routine && target is MonoBehaviour mb && target) StartCoroutine(mb, routine, null);
        }

        private static void Wake(Component c)
        {
            if (!c || !c.gameObject.activeInHierarchy) return;
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                Send(c, "Awake");
            }
            if (c && c is Behaviour b && b.enabled && !c.m_enableSent && c.gameObject.activeInHierarchy)
            {
                c.m_enableSent = true;
                Send(c, "OnEnable");
            }
        }

        private static void Disable(Component c)
        {
            if (!c.m_enableSent) return;
            c.m_enableSent = false;
            Send(c, "OnDisable");
        }

        private static bool Live(GameObject go) { return s_building == 0 && go.InScene; }

        internal static void OnComponentAdded(Component c)
        {
            if (Live(c.gameObject)) Wake(c);
        }

        internal static List<GameObject> ActiveSubtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            Subtree(go, list);
            return list.Where(g => g.activeInHierarchy).ToList();
        }

        private static void Subtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.m_children.ToArray()) Subtree(child.gameObject, list);
        }

        internal static void OnActivated(GameObject go)
        {
            if (!Live(go)) return;
            foreach (GameObject g in ActiveSubtree(go))
                foreach (Component c in g.m_components.ToArray()) Wake(c);
        }

        internal static void OnDeactivated(List<GameObject> before)
        {
            if (before == null) return;
            foreach (GameObject g in before)
            {
                if (g.activeInHierarchy || !Live(g)) continue;
                foreach (Component c in g.m_components.ToArray())
                {
                    Disable(c);
                    if (c is MonoBehaviour mb) StopCoroutines(mb, null);
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!Live(b.gameObject) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else Disable(b);
        }

        // Scenes and prefabs made by the host: every Awake and OnEnable waits until all is set.

        internal static void Build(Action build)
        {
            List<GameObject> built = new List<GameObject>();
            List<GameObject> outer = s_built;
            s_built = built;
            s_building++;
            try { build(); }
            finally { s_building--; s_built = outer; }
            outer?.AddRange(built);
            if (s_building == 0) WakeAll(built);
        }

        private static void WakeAll(List<GameObject> objects)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.InScene) continue;
                foreach (Component c in g.m_components.ToArray()) Wake(c);
            }
        }

        internal static GameObject MakePrefab(Func<GameObject> build)
        {
            s_makingPrefab++;
            try { return build(); }
            finally { s_makingPrefab--; }
        }

        // Frames

        internal static void Frame()
        {
            // Each frame advances time by a fixed 1/60 s, since Now is the frame count times
            // DeltaTime, and no FixedUpdate or physics messages are sent. In Unity, frame time
            // varies and FixedUpdate runs on its own fixed step.
            s_frame++;
            Input.NextFrame();
            List<Behaviour> behaviours = LiveBehaviours();
            foreach (Behaviour b in behaviours)
            {
                if (b && !b.m_started && b.m_awoken && b.isActiveAndEnabled)
                {
                    b.m_started = true;
                    Send(b, "Start");
                }
            }
            ForEachRunning(behaviours, "Update");
            RunCoroutines();
            ForEachRunning(behaviours, "LateUpdate");
            GUI.s_labels.Clear();
            // OnGUI is sent once per frame here, whereas Unity sends it at least twice a frame,
            // for layout and repaint, and again for input events.
            ForEachRunning(behaviours, "OnGUI");
            RunDestroys();
            RunLoads();
        }

        private static List<Behaviour> LiveBehaviours()
        {
            return s_objects.Where(g => g.InScene && g.activeInHierarchy).SelectMany(g => g.m_components).OfType<Behaviour>().ToList();
        }

        private static void ForEachRunning(List<Behaviour> behaviours, string message)
        {
            foreach (Behaviour b in behaviours)
            {
                if (b && b.m_started && b.isActiveAndEnabled) Send(b, message);
            }
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, name);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in s_coroutines)
            {
                if (ReferenceEquals(co.m_owner, owner) && (name == null || co.m_name == name)) co.m_done = true;
            }
        }

        private static bool Ready(Coroutine co)
        {
            object wait = co.m_wait;
            if (wait is WaitForSeconds w) return Now >= co.m_waitStart + w.m_seconds - 1e-4;
            if (wait is Coroutine c) return c.m_done;
            if (wait is AsyncOperation op) return op.isDone;
            // Any other yielded value waits one frame, as null does, whereas in Unity
            // WaitForEndOfFrame resumes later in the same frame.
            return s_frame > co.m_frame;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (!co.m_owner) { co.m_done = true; continue; }
                if (Ready(co)) Step(co);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        private static void Step(Coroutine co)
        {
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                    co.m_done = true;
                    return;
                }
                if (co.m_done) return;
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) co.m_done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.m_stack.Push(nested);
                    continue;
                }
                co.m_wait = current;
                co.m_waitStart = Now;
                co.m_frame = s_frame;
                return;
            }
        }

        // Destroys and scene swaps at the end of a frame

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroys.Add(new KeyValuePair<Object, double>(obj, Now + delay));
        }

        private static void RunDestroys()
        {
            foreach (KeyValuePair<Object, double> d in s_destroys.ToArray())
            {
                if (d.Value > Now + 1e-4) continue;
                s_destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                Subtree(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_components.ToArray()) DestroyComponent(c);
                foreach (GameObject g in tree)
                {
                    g.m_destroyed = true;
                    s_objects.Remove(g);
                }
                go.transform.m_parent?.m_children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
            }
            else obj.m_destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            if (Live(c.gameObject)) Disable(c);
            if (c is MonoBehaviour mb) StopCoroutines(mb, null);
            if (c.m_awoken && c.gameObject.InScene) Send(c, "OnDestroy");
            c.m_destroyed = true;
            if (!(c is Transform)) c.gameObject.m_components.Remove(c);
        }

        internal static void LoadScene(string name, AsyncOperation operation)
        {
            if (!s_scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            if (operation == null)
            {
                s_pendingScene = name;
                return;
            }
            operation.m_scene = name;
            s_loads.Add(operation);
        }

        private static void RunLoads()
        {
            foreach (AsyncOperation op in s_loads.ToArray())
            {
                op.m_frames++;
                // Progress reads 0.3, 0.6 and 0.9 after the first three frames, the swap happens
                // at the end of the third frame at the earliest, and progress reads 1 once the
                // scene is built. In Unity the pace depends on the real load.
                op.progress = Math.Min(0.9f, op.m_frames * 0.3f);
                if (op.m_frames >= 3 && s_pendingScene == null)
                {
                    s_loads.Remove(op);
                    s_pendingScene = op.m_scene;
                    s_pendingOperation = op;
                }
            }
            if (s_pendingScene == null) return;
            string name = s_pendingScene;
            AsyncOperation done = s_pendingOperation;
            s_pendingScene = null;
            s_pendingOperation = null;
            foreach (GameObject g in s_objects.Where(o => o.InScene && o.transform.m_parent == null && !o.m_dontDestroy).ToArray())
                DestroyNow(g);
            s_activeScene = name;
            Build(s_scenes[name]);
            if (done != null)
            {
                done.progress = 1f;
                done.isDone = true;
            }
        }

        // Instantiate: copies an object and its children, references inside the copy remapped into it.

        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy;
            s_building++;
            try
            {
                copy = Copy(source, map, pairs);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
                if (parent != null) copy.transform.SetParent(parent, false);
            }
            finally { s_building--; }
            if (s_building == 0)
            {
                List<GameObject> tree = new List<GameObject>();
                Subtree(copy, tree);
                WakeAll(tree);
            }
            return original is GameObject ? copy : map[original];
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(source.name);
            go.m_isPrefab = false;
            go.tag = source.tag;
            go.layer = source.layer;
            go.m_activeSelf = source.m_activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.m_components)
            {
                if (c is Transform || !c) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_gameObject = go;
                go.m_components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in source.transform.m_children.ToArray())
            {
                GameObject childCopy = Copy(child.gameObject, map, pairs);
                childCopy.transform.m_parent = go.transform;
                go.transform.m_children.Add(childCopy.transform);
            }
            return go;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).m_enabled = fb.m_enabled;
            bool standIn = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(engineType || f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is UnityEventBase e) return e.Copy();
            if (value is Array a)
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) n.Add(Remap(item, map));
                return n;
            }
            // Any other reference, such as an instance of a plain serializable class, is shared
            // between the original and the copy, whereas Unity's Instantiate gives the copy its
            // own instance.
            return value;
        }

        // Inspector defaults: null public fields get what Unity's serializer gives them.

        internal static void FillInspectorDefaults(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // A null field whose type is some other serializable class stays null here,
                // whereas Unity's serializer creates an instance for it.
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(c) != null) continue;
                Type ft = f.FieldType;
                if (ft == typeof(string)) f.SetValue(c, string.Empty);
                else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                else if (typeof(UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract) f.SetValue(c, Activator.CreateInstance(ft));
            }
        }

        internal static void Reset()
        {
            foreach (GameObject g in s_objects)
            {
                g.m_destroyed = true;
                foreach (Component c in g.m_components) c.m_destroyed = true;
            }
            s_objects.Clear();
            s_coroutines.Clear();
            s_destroys.Clear();
            s_loads.Clear();
            s_scenes.Clear();
            s_frame = 0;
            s_building = 0;
            s_makingPrefab = 0;
            s_activeScene = string.Empty;
            s_pendingScene = null;
            s_pendingOperation = null;
            s_built = null;
            GUI.s_labels.Clear();
            Input.Reset();
            PlayerPrefs.DeleteAll();
        }
    }
}
