// Stand-in for Unity's engine (UnityEngine): the object model. Object, GameObject, Component, Behaviour and
// MonoBehaviour, behaving as Unity does for what the game relies on: destroyed objects compare equal to null,
// components live on game objects, life-cycle messages are sent by name (see StandIn/Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model: destroyed objects compare equal to null, and game objects own
    /// their components, which pass name, tag and messages on to their owner. Destroying,
    /// instantiating, finding objects, enabling and coroutines all go through Engine.
    /// </summary>
    public class Object
    {
        static int nextId;
        internal bool destroyed;
        internal readonly int instanceId = ++nextId;
        string objectName = "";

        public string name
        {
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        internal virtual string GetObjectName() { return objectName; }
        internal virtual void SetObjectName(string value) { objectName = value; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            var o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        /// <summary>
        /// The allowDestroyingAssets argument is ignored here, so an asset is destroyed either way.
        /// Unity refuses to destroy an asset unless this argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            Engine.DestroyNow(obj);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Instantiate(original, null, true, Tuple.Create(position, rotation));
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type) { return Engine.FindObjectsOfType(type, false).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjectsOfType(typeof(T), false).Cast<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isBlank;
        internal bool isAsset;
        internal int sceneHandle;
        internal bool registered;
        readonly RectTransform rectTransform;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            rectTransform = new RectTransform();
            rectTransform.gameObject = this;
            components.Add(rectTransform);
            if (!asset) Engine.Register(this);
        }

        public Transform transform { get { return rectTransform; } }

        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return tagValue; }
            set { tagValue = value ?? "Untagged"; }
        }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                if (isAsset || destroyed) return false;
                for (Transform t = rectTransform; t != null; t = t.parentTransform)
                    if (!t.gameObject.activeSelfValue) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool before = activeInHierarchy;
            activeSelfValue = value;
            bool after = activeInHierarchy;
            if (before != after) Engine.HierarchyActiveChanged(this, after);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType, false); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // On a blank object a missing component is made on demand by Engine.GrowComponent.
            // Unity returns null instead.
            if (isBlank && !destroyed) return Engine.GrowComponent(this, type);
            return null;
        }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Engine.Descendants(this, includeInactive).OfType<T>().ToArray(); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        /// <summary>
        /// The options argument is ignored here. In Unity, RequireReceiver reports an error when no
        /// component has the method.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed) Engine.SendByName(mb, methodName, value);
        }

        /// <summary>
        /// An unknown tag just yields an empty array here. Unity throws a UnityException for a tag
        /// that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.AllGameObjects().Where(g => g.tagValue == tag && g.activeInHierarchy).ToArray(); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform { get { return owner?.transform; } }

        internal override string GetObjectName() { return owner != null ? owner.name : base.GetObjectName(); }

        internal override void SetObjectName(string value)
        {
            if (owner != null) owner.name = value; else base.SetObjectName(value);
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }

        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledValue && owner != null && owner.activeInHierarchy && !destroyed; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly LifeState life = new LifeState();

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Engine.CallByName(this, methodName, value) as IEnumerator;
            if (routine == null) return null;
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
    }
}
