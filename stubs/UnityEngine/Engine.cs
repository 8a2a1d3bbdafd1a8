// A stand-in for the Unity engine: the player loop that the host drives. Scenes are registered as
// builders; a scene's objects wake only after it is built; each frame runs Start, Update, the
// coroutines, then the destroys and a pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<Object> DestroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, bool), Action<MonoBehaviour, object>> Methods = new Dictionary<(Type, string, bool), Action<MonoBehaviour, object>>();
        static List<GameObject> _building;
        static string _pendingScene;

        /// <summary>The frame now running, counted from 0.</summary>
        public static int FrameCount { get; private set; }

        /// <summary>Registers the builder that creates a scene's objects and sets their fields.</summary>
        public static void RegisterScene(string name, Action build) { Scenes[name] = build; }

        /// <summary>Marks a built hierarchy as a prefab: an asset that only its clones bring to life.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            foreach (GameObject go in Hierarchy(root))
            {
                _building?.Remove(go);
                Objects.Remove(go);
                go._live = false;
            }
            return root;
        }

        /// <summary>Every live object, in the order that it was created.</summary>
        public static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in Objects.ToArray())
                if (!go._destroyed) yield return go;
        }

        /// <summary>Destroys every object at once, with no messages, so that a new run starts clean.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects)
            {
                foreach (Component c in go.Components) c._destroyed = true;
                go._destroyed = true;
            }
            Objects.Clear();
            Coroutines.Clear();
            DestroyQueue.Clear();
            _building = null;
            _pendingScene = null;
            FrameCount = 0;
            Time.timeScale = 1f;
            Time.time = 0f;
            AudioListener.volume = 1f;
            Input.Clear();
            Application.HasQuit = false;
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour m in Running())
                if (!m._started && m._onEnabled && !m._destroyed && m._enabled && m.gameObject.activeInHierarchy)
                {
                    m._started = true;
                    Call(m, "Start", null);
                }
            foreach (MonoBehaviour m in Running())
                if (m._started && m._onEnabled && !m._destroyed && m._enabled && m.gameObject.activeInHierarchy)
                {
                    if (m._update == null) m._update = Find(m.GetType(), "Update", false) ?? ((b, v) => { });
                    Invoke(m._update, m, null);
                }
            foreach (Coroutine co in Coroutines.ToArray())
                if (!co.Done && co.Frame < FrameCount && (co.Waiting == null || co.Waiting.Done)) Step(co);
            FlushDestroys();
            if (_pendingScene != null)
            {
                string scene = _pendingScene;
                _pendingScene = null;
                Load(scene);
                FlushDestroys();
            }
            Input.EndFrame();
            FrameCount++;
        }

        static List<MonoBehaviour> Running()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in Objects.ToArray())
                if (!go._destroyed && go.activeInHierarchy)
                    foreach (Component c in go.Components)
                        if (c is MonoBehaviour m) list.Add(m);
            return list;
        }

        internal static void RequestLoad(string name)
        {
            if (!Scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            _pendingScene = name;
        }

        static void Load(string name)
        {
            foreach (GameObject go in LiveObjects())
                if (go.transform.parent == null && !go._keepOnLoad) DestroyNow(go);
            _building = new List<GameObject>();
            Scenes[name]();
            List<GameObject> built = _building;
            _building = null;
            foreach (GameObject go in built) go._live = true;
            Objects.AddRange(built);
            foreach (GameObject go in built)
                if (!go._destroyed && go.activeInHierarchy) Wake(go, false);
        }

        internal static void Created(GameObject go)
        {
            if (_building != null) _building.Add(go);
            else
            {
                go._live = true;
                Objects.Add(go);
            }
        }

        internal static void Track(List<GameObject> clones) { Objects.AddRange(clones); }

        /// <summary>
        /// A tag that no live, active object carries gives null here, unlike Unity, which throws
        /// when the tag is not defined.
        /// </summary>
        internal static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in LiveObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        static IEnumerable<GameObject> Hierarchy(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.Children.ToArray())
                foreach (GameObject go in Hierarchy(child.gameObject)) yield return go;
        }

        internal static void Wake(GameObject root, bool children)
        {
            foreach (GameObject go in children ? Hierarchy(root) : new[] { root })
            {
                if (!go.activeInHierarchy || go._destroyed) continue;
                foreach (Component c in go.Components.ToArray())
                    if (c is MonoBehaviour m) WakeComponent(m);
            }
        }

        internal static void WakeComponent(Component c)
        {
            if (!(c is MonoBehaviour m) || m._destroyed) return;
            if (!m._awake)
            {
                m._awake = true;
                Call(m, "Awake", null);
            }
            if (m._enabled && !m._onEnabled && !m._destroyed && m.gameObject.activeInHierarchy)
            {
                m._onEnabled = true;
                Call(m, "OnEnable", null);
            }
        }

        internal static void Sleep(GameObject root)
        {
            foreach (GameObject go in Hierarchy(root))
                foreach (Component c in go.Components.ToArray())
                    if (c is MonoBehaviour m)
                    {
                        StopCoroutines(m, null, null);
                        Disable(m);
                    }
        }

        internal static void Disable(MonoBehaviour m)
        {
            if (!m._onEnabled) return;
            m._onEnabled = false;
            Call(m, "OnDisable", null);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!DestroyQueue.Contains(obj)) DestroyQueue.Add(obj);
        }

        static void FlushDestroys()
        {
            while (DestroyQueue.Count > 0)
            {
                Object obj = DestroyQueue[0];
                DestroyQueue.RemoveAt(0);
                if (!obj._destroyed) DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject root)
            {
                var all = new List<GameObject>(Hierarchy(root));
                foreach (GameObject go in all)
                    foreach (Component c in go.Components.ToArray())
                        if (c is MonoBehaviour m) Disable(m);
                foreach (GameObject go in all)
                    foreach (Component c in go.Components.ToArray())
                        if (c is MonoBehaviour m && m._awake && !m._destroyed) Call(m, "OnDestroy", null);
                foreach (GameObject go in all)
                {
                    foreach (Component c in go.Components) Kill(c);
                    go._destroyed = true;
                    Objects.Remove(go);
                }
                root.transform.parent?.Children.Remove(root.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour m)
                {
                    Disable(m);
                    if (m._awake) Call(m, "OnDestroy", null);
                }
                Kill(c);
                c.gameObject.Components.Remove(c);
            }
            else obj._destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour m) StopCoroutines(m, null, null);
            c._destroyed = true;
        }

        internal static void Call(MonoBehaviour m, string method, object value)
        {
            Action<MonoBehaviour, object> call = Find(m.GetType(), method, value != null);
            if (call != null) Invoke(call, m, value);
        }

        static void Invoke(Action<MonoBehaviour, object> call, MonoBehaviour m, object value)
        {
            try
            {
                call(m, value);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>The first method of that name from the most derived class up, compiled once.</summary>
        static Action<MonoBehaviour, object> Find(Type type, string name, bool withValue)
        {
            if (Methods.TryGetValue((type, name, withValue), out Action<MonoBehaviour, object> found)) return found;
            MethodInfo info = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && info == null; t = t.BaseType)
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name && candidate.GetParameters().Length <= (withValue ? 1 : 0))
                    {
                        info = candidate;
                        break;
                    }
            if (info != null)
            {
                var target = Expression.Parameter(typeof(MonoBehaviour));
                var value = Expression.Parameter(typeof(object));
                ParameterInfo[] parameters = info.GetParameters();
                Expression body = Expression.Call(Expression.Convert(target, type), info,
                    parameters.Length == 0 ? new Expression[0] : new Expression[] { Expression.Convert(value, parameters[0].ParameterType) });
                found = Expression.Lambda<Action<MonoBehaviour, object>>(body, target, value).Compile();
            }
            return Methods[(type, name, withValue)] = found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine) { Frame = FrameCount };
            Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.Frame = FrameCount;
            while (co.Routines.Count > 0)
            {
                IEnumerator top = co.Routines.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    co.Routines.Clear();
                }
                if (co.Done) return;
                if (!more)
                {
                    if (co.Routines.Count > 0) co.Routines.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.Routines.Push(nested);
                    continue;
                }
                // A value that is neither an IEnumerator nor a Coroutine only waits for the next
                // frame here, so a yielded WaitForSeconds resumes one frame later, where Unity
                // waits the given time.
                co.Waiting = top.Current as Coroutine;
                return;
            }
            co.Done = true;
            Coroutines.Remove(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine)
        {
            foreach (Coroutine co in Coroutines.ToArray())
                if (co.Owner == (object)owner && (routine == null && coroutine == null || co.Routine == routine || co == coroutine))
                {
                    co.Done = true;
                    Coroutines.Remove(co);
                }
        }
    }
}
