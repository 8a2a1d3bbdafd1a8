// A stand-in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour, with the
// message methods (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) called by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _live;
        internal bool _keepOnLoad;
        Transform _transform;

        /// <summary>
        /// Any string is accepted here, including one that names no tag, whereas Unity throws when
        /// a tag that is not defined in its tag manager is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, true) { }

        internal GameObject(string name, bool rect, bool track)
        {
            this.name = name;
            _transform = rect ? new RectTransform() : new Transform();
            Attach(_transform);
            if (track) Engine.Created(this);
        }

        public Transform transform { get { return _transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (!_live || _destroyed) return;
            if (!was && activeInHierarchy) Engine.Wake(this, true);
            else if (was && !activeInHierarchy) Engine.Sleep(this);
        }

        internal Component Attach(Component c)
        {
            c._gameObject = this;
            Components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(T) == typeof(RectTransform) && !(_transform is RectTransform))
            {
                var rect = new RectTransform();
                rect.TakeOver(_transform);
                Components[Components.IndexOf(_transform)] = rect;
                rect._gameObject = this;
                _transform = rect;
                return (T)(Component)rect;
            }
            var c = (T)Attach((Component)Activator.CreateInstance(typeof(T), true));
            if (_live && activeInHierarchy) Engine.WakeComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in Components)
                if (c is T t && !c._destroyed) return t;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in Components)
                if (c is T t && !c._destroyed) found.Add(t);
            foreach (Transform child in _transform.Children) child.gameObject.Collect(found);
        }

        public bool CompareTag(string value) { return tag == value; }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in Components.ToArray())
                if (c is MonoBehaviour m && !m._destroyed) Engine.Call(m, methodName, value);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.FindWithTag(tag);
        }
    }

    public class Component : Object
    {
        [NotCopied] internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }

        public Transform transform { get { return _gameObject.transform; } }

        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }

        public bool CompareTag(string value) { return _gameObject.CompareTag(value); }

        public void SendMessage(string methodName, object value = null) { _gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        [NotCopied] internal bool _awake;
        [NotCopied] internal bool _onEnabled;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (value == _enabled) return;
                _enabled = value;
                if (!(this is MonoBehaviour m) || _gameObject == null || !_gameObject._live || !_gameObject.activeInHierarchy) return;
                if (value) Engine.WakeComponent(m);
                else Engine.Disable(m);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && _gameObject.activeInHierarchy; } }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> Routines = new Stack<IEnumerator>();
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal Coroutine Waiting;
        internal int Frame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            Routines.Push(routine);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NotCopied] internal bool _started;
        [NotCopied] internal Action<MonoBehaviour, object> _update;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine, null); }

        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, null, routine); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this, null, null); }
    }
}
