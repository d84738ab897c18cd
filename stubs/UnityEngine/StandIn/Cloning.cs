// Stand-in for Unity's engine (UnityEngine): Instantiate. The whole hierarchy and its components are cloned, their
// serialized fields copied; references that point inside the original are remapped to the clone; listeners added
// at run time are not copied. The clone is named "X(Clone)" and, with a parent, becomes its last child.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static partial class Engine
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Tuple<Vector3, Quaternion> placement)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                // A non-GameObject, non-Component original, such as a ScriptableObject, is copied
                // through every instance field below Object that is not readonly or marked
                // NonSerialized, private non-serialized ones included, whereas Unity's Instantiate
                // copies only the serialized data of such an object.
                var copy = (Object)NewInstance(original.GetType());
                CopyFields(original, copy, new Dictionary<Object, Object>(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pending = buildQueue;
            buildQueue = new List<Component>();
            GameObject clone;
            try
            {
                clone = CloneTree(sourceGo, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map, !IsGameType(src.GetType()));
                    else if (pair.Key is Transform st) CopyTransform(st, (Transform)pair.Value);
            }
            finally
            {
                var created = buildQueue;
                buildQueue = pending;
                if (pending != null) pending.AddRange(created);
            }
            clone.name = sourceGo.name + "(Clone)";
            if (parent != null)
            {
                var local = clone.transform.localPosition;
                var localRot = clone.transform.localRotation;
                Reparent(clone.transform, parent, -1);
                clone.sceneHandle = parent.gameObject.sceneHandle;
                if (placement != null)
                {
                    clone.transform.position = placement.Item1;
                    clone.transform.rotation = placement.Item2;
                }
                else if (worldPositionStays)
                {
                    clone.transform.position = parent.TransformPoint(local);
                }
            }
            else if (placement != null)
            {
                clone.transform.position = placement.Item1;
                clone.transform.rotation = placement.Item2;
            }
            if (buildQueue == null && clone.activeInHierarchy)
                foreach (var c in Descendants(clone, false).ToArray()) Awaken(c);
            Object result = original is GameObject ? (Object)clone : map[original];
            return result;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name) { isBlank = src.isBlank };
            dst.sceneHandle = SceneManager.CurrentTargetScene();
            dst.tag = src.tag;
            dst.activeSelfValue = src.activeSelfValue;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = dst;
                dst.components.Add(nc);
                if (nc is MonoBehaviour mb) behaviours.Add(mb);
                if (nc is Behaviour nb) nb.enabledValue = ((Behaviour)c).enabledValue;
                map[c] = nc;
            }
            foreach (var child in src.transform.children.ToArray())
            {
                if (child.destroyed) continue;
                var cc = CloneTree(child.gameObject, map);
                Reparent(cc.transform, dst.transform, -1);
            }
            return dst;
        }

        static void CopyTransform(Transform src, Transform dst)
        {
            dst.localPosition = src.localPosition;
            dst.localRotation = src.localRotation;
            dst.localScale = src.localScale;
            if (src is RectTransform s && dst is RectTransform d)
            {
                d.anchorMin = s.anchorMin;
                d.anchorMax = s.anchorMax;
                d.pivot = s.pivot;
                d.sizeDelta = s.sizeDelta;
            }
        }

        static IEnumerable<FieldInfo> CopiedFields(Type type, bool allFields)
        {
            if (!allFields) return SerializedFields(type);
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)));
            return list;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool allFields)
        {
            foreach (var f in CopiedFields(src.GetType(), allFields))
            {
                if (!allFields && !IsCopyable(f.FieldType)) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, allFields));
            }
        }

        static bool IsCopyable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsCopyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsCopyable(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine";
            return IsSerializableClass(t);
        }

        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, bool allFields)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var mapped) ? mapped : uo;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), t.GetElementType(), map, allFields), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) list.Add(CopyValue(item, t.GetGenericArguments()[0], map, allFields));
                return list;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
            {
                var copy = NewInstance(t);
                CopyFields(v, copy, map, allFields && t.Assembly == stubAssembly);
                return copy;
            }
            return allFields ? v : null;
        }
    }
}
