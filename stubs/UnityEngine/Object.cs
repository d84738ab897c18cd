// Stand-in for Unity's engine (UnityEngine): the object model. Object, GameObject, Component, Behaviour and
// MonoBehaviour, behaving as Unity does for what the game relies on: destroyed objects compare equal to null,
// components live on game objects, life-cycle messages are sent by name (see StandIn/Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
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

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return instanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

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

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) Engine.MoveToDontDestroy(go);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null, false, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Engine.Instantiate(original, parent, worldPositionStays, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Instantiate(original, null, true, Tuple.Create(position, rotation));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Engine.Instantiate(original, parent, true, Tuple.Create(position, rotation));
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Instantiate(original, null, true, Tuple.Create(position, rotation));
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type) { return Engine.FindObjectsOfType(type, false).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjectsOfType(typeof(T), false).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjectsOfType(type, false).ToArray(); }
    }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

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

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }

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

        public int layer { get; set; }

        public string tag
        {
            get { return tagValue; }
            set { tagValue = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag) { return tagValue == tag; }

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

        public bool isStatic { get; set; }

        public Scene scene { get { return new Scene(Engine.RootOf(this).sceneHandle); } }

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
            if (isBlank && !destroyed) return Engine.GrowComponent(this, type);
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var c in Engine.Descendants(this, includeInactive))
                if (c is T t) return t;
            if (isBlank) return GetComponent<T>();
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Engine.Descendants(this, includeInactive).OfType<T>().ToArray(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
                foreach (var c in t.gameObject.components)
                    if (!c.destroyed && c is T found) return found;
            return default(T);
        }

        public T[] GetComponentsInParent<T>()
        {
            var list = new List<T>();
            for (Transform t = transform; t != null; t = t.parentTransform)
                list.AddRange(t.gameObject.components.Where(c => !c.destroyed).OfType<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed) Engine.SendByName(mb, methodName, value);
        }

        public void BroadcastMessage(string methodName, object parameter = null)
        {
            foreach (var c in Engine.Descendants(this, false).ToArray())
                if (c is MonoBehaviour mb) Engine.SendByName(mb, methodName, parameter);
        }

        public static GameObject Find(string name) { return Engine.AllGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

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

        public bool CompareTag(string tag) { return owner.CompareTag(tag); }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }

        public bool TryGetComponent<T>(out T component) { return owner.TryGetComponent(out component); }

        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

        public T[] GetComponentsInParent<T>() { return owner.GetComponentsInParent<T>(); }

        public void SendMessage(string methodName) { owner.SendMessage(methodName); }

        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }

        public void BroadcastMessage(string methodName, object parameter = null) { owner.BroadcastMessage(methodName, parameter); }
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

        public bool useGUILayout { get; set; }

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Engine.CallByName(this, methodName, value) as IEnumerator;
            if (routine == null) return null;
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.root == routine); }

        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }

        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke() { Engine.CancelInvokes(this, null); }

        public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }

        public bool IsInvoking() { return Engine.IsInvoking(this, null); }

        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }
}
