// Stand-in for Unity's engine (UnityEngine): the blank scene. The game's scenes and prefabs are not written; blank
// objects stand for them. A scene component's inspector fields that Unity would fill from the scene and that are
// still null get blank objects; a blank object grows children, components and a parent on demand. Objects that the game
// creates with new GameObject()/AddComponent are not blank and behave exactly as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    public static partial class Engine
    {
        static List<Component> buildQueue;
        static readonly Assembly stubAssembly = typeof(GameObject).Assembly;

        /// <summary>Starts building a scene: components added from now on wait for their Awake until EndBuild.</summary>
        public static void BeginBuild() { buildQueue = new List<Component>(); }

        /// <summary>Fills the blank inspector fields of the components added since BeginBuild (and of those that this adds).</summary>
        public static void FillPending()
        {
            var queue = buildQueue;
            for (int i = 0; i < queue.Count; i++) FillBlankFields(queue[i]);
        }

        /// <summary>Ends the build: fills what is left, then every Awake (and OnEnable) of the scene, in order.</summary>
        public static void EndBuild()
        {
            FillPending();
            var queue = buildQueue;
            buildQueue = null;
            foreach (var c in queue)
                if (!c.destroyed && c.gameObject.activeInHierarchy) Awaken(c);
        }

        /// <summary>A blank object: it stands for an object of the unwritten scene and grows on demand.</summary>
        public static GameObject NewBlank(string name)
        {
            var go = new GameObject(name) { isBlank = true };
            return go;
        }

        internal static Transform GrowChildren(Transform t, int index)
        {
            Transform last = null;
            while (t.children.Count <= index)
            {
                var child = new GameObject(t.name + "/" + t.children.Count) { isBlank = true };
                child.sceneHandle = t.gameObject.sceneHandle;
                Reparent(child.transform, t, -1);
                last = child.transform;
            }
            return last ?? t.children[index];
        }

        /// <summary>A blank object at the root of its scene stands in the unwritten scene under some parent.</summary>
        internal static void GrowParent(Transform t)
        {
            var parent = new GameObject(t.name + "/..") { isBlank = true };
            parent.sceneHandle = t.gameObject.sceneHandle;
            Reparent(t, parent.transform, -1);
        }

        internal static Component GrowComponent(GameObject go, Type type)
        {
            if (type.IsInterface || type.IsAbstract)
            {
                var concrete = ConcreteFor(type);
                if (concrete == null) return null;
                type = concrete;
            }
            if (!typeof(Component).IsAssignableFrom(type)) return null;
            return AddComponent(go, type, true);
        }

        static readonly Dictionary<Type, Type> concreteTypes = new Dictionary<Type, Type>
        {
            { typeof(Graphic), typeof(Image) },
            { typeof(MaskableGraphic), typeof(Image) },
            { typeof(Selectable), typeof(Button) },
            { typeof(Collider), typeof(BoxCollider) },
            { typeof(Renderer), typeof(MeshRenderer) },
            { typeof(RuntimeAnimatorController), typeof(AnimatorController) },
            { typeof(TMPro.TMP_Text), typeof(TMPro.TextMeshProUGUI) },
        };

        internal static Type ConcreteFor(Type type)
        {
            return concreteTypes.TryGetValue(type, out var t) ? t : null;
        }

        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly) return false;
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (f.IsDefined(typeof(CompilerGeneratedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(IsSerializedField));
            return list;
        }

        static bool IsGameType(Type t) { return t.Assembly != stubAssembly && !t.Assembly.FullName.StartsWith("System", StringComparison.Ordinal); }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                   && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && t.Namespace != "System" && !typeof(IDictionary).IsAssignableFrom(t);
        }

        /// <summary>Gives each still-null inspector field of the component a blank object, as the scene would hold one.</summary>
        internal static void FillBlankFields(Component comp)
        {
            if (comp is Transform) return;
            foreach (var f in SerializedFields(comp.GetType()))
                FillField(comp, f, comp, 0);
        }

        static void FillField(object target, FieldInfo f, Component owner, int depth)
        {
            var ft = f.FieldType;
            object current;
            try { current = f.GetValue(target); }
            catch { return; }
            if (current is Object uo && uo == null && !ReferenceEquals(uo, null)) current = null;
            if (current != null)
            {
                if (depth >= 6 || current is Object) return;
                if (IsSerializableClass(ft)) FillObject(current, owner, depth + 1);
                else if (current is IList list && !(current is Array a && a.Rank > 1))
                    foreach (var item in list)
                        if (item != null && IsSerializableClass(item.GetType())) FillObject(item, owner, depth + 1);
                return;
            }
            var value = BlankValue(ft, f.Name, owner, depth);
            if (value != null) f.SetValue(target, value);
        }

        static void FillObject(object obj, Component owner, int depth)
        {
            foreach (var f in SerializedFields(obj.GetType())) FillField(obj, f, owner, depth);
        }

        internal static object BlankValue(Type ft, string fieldName, Component owner, int depth)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (ft == typeof(GameObject))
            {
                var go = NewBlank(fieldName);
                go.sceneHandle = owner.gameObject.sceneHandle;
                return go;
            }
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (typeof(Transform).IsAssignableFrom(ft))
                {
                    var go = NewBlank(fieldName);
                    go.sceneHandle = owner.gameObject.sceneHandle;
                    return go.transform;
                }
                var type = ft.IsAbstract ? ConcreteFor(ft) : ft;
                if (type == null) return null;
                // A field of one of the game's own component types mostly refers to an object picked at run time
                // (a dragged card, a pressed panel); the scene leaves those empty, and scene data sets the others.
                if (IsGameType(type)) return null;
                var holder = NewBlank(fieldName);
                holder.sceneHandle = owner.gameObject.sceneHandle;
                return holder.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(ft))
            {
                var type = ft.IsAbstract ? ConcreteFor(ft) : ft;
                if (type == null) return null;
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = fieldName;
                return asset;
            }
            if (IsSerializableClass(ft) && depth < 6)
            {
                var obj = NewInstance(ft);
                if (obj != null) FillObject(obj, owner, depth + 1);
                return obj;
            }
            return null;
        }

        internal static object NewInstance(Type t)
        {
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t); }
            catch { return RuntimeHelpers.GetUninitializedObject(t); }
        }
    }
}
