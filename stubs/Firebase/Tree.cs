// Stand-in for the Firebase Realtime Database (Firebase.Database): the JSON tree that the in-process server keeps.
// A value is null (absent), a string, a long, a double, a bool or a Node (an object: children by key in Firebase's
// key order). Numbers are stored as Firebase stores JSON numbers: a whole number as long, any other as double. Lists
// are stored as objects with keys "0", "1", ...; empty objects and null children are not stored. Nodes are never
// changed once built: a write copies the path from the root down (Set), so a snapshot can keep its node as it was.
// Also here: Firebase's orderings (keys, and child values for OrderByChild) and JSON in and out (Newtonsoft.Json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database.StandIn
{
    /// <summary>An object in the tree, children in Firebase's key order. Not changed once built.</summary>
    internal sealed class Node : SortedDictionary<string, object>
    {
        public Node() : base(Tree.KeyOrder) { }
        public Node(Node other) : base(other, Tree.KeyOrder) { }
    }

    internal static class Tree
    {
        public static readonly IComparer<string> KeyOrder = Comparer<string>.Create(CompareKeys);
        public static readonly string[] RootPath = new string[0];

        // ---------- paths and keys ----------

        /// <summary>Splits "a/b/c" (leading, trailing and doubled slashes ignored) and checks every key.</summary>
        public static string[] ParsePath(string path, bool allowEmpty)
        {
            if (path == null) throw new ArgumentNullException("path");
            var parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 && !allowEmpty)
                throw new ArgumentException("Firebase Database: the path \"" + path + "\" names no child.");
            foreach (var p in parts) CheckKey(p, path);
            return parts;
        }

        /// <summary>Firebase keys can't hold '.', '#', '$', '[', ']', '/' or control characters.</summary>
        public static void CheckKey(string key, string context)
        {
            if (string.IsNullOrEmpty(key))
                throw new ArgumentException("Firebase Database: empty key in \"" + context + "\".");
            foreach (char c in key)
                if (c == '.' || c == '#' || c == '$' || c == '[' || c == ']' || c == '/' || c < 32 || c == 127)
                    throw new ArgumentException("Firebase Database: invalid key \"" + key + "\" in \"" + context +
                                                "\" (keys can't contain '.', '#', '$', '[', ']', '/' or control characters).");
        }

        public static string[] Append(string[] path, string[] more)
        {
            var result = new string[path.Length + more.Length];
            path.CopyTo(result, 0);
            more.CopyTo(result, path.Length);
            return result;
        }

        public static string Join(string[] path) { return string.Join("/", path); }

        /// <summary>True when one path is the other or lies under it.</summary>
        public static bool Related(string[] a, string[] b)
        {
            int n = Math.Min(a.Length, b.Length);
            for (int i = 0; i < n; i++)
                if (a[i] != b[i]) return false;
            return true;
        }

        // ---------- reading and writing ----------

        public static object Get(object node, string[] path)
        {
            foreach (var key in path)
            {
                var obj = node as Node;
                if (obj == null || !obj.TryGetValue(key, out node)) return null;
            }
            return node;
        }

        /// <summary>A new tree with value at path (null removes it); the nodes along the path are copied, the rest shared.</summary>
        public static object Set(object node, string[] path, int depth, object value)
        {
            if (depth == path.Length) return value;
            var obj = node as Node;
            object child = null;
            if (obj != null) obj.TryGetValue(path[depth], out child);
            var newChild = Set(child, path, depth + 1, value);
            var copy = obj != null ? new Node(obj) : new Node();
            if (newChild == null) copy.Remove(path[depth]);
            else copy[path[depth]] = newChild;
            return copy.Count == 0 ? null : copy;
        }

        // ---------- values in ----------

        /// <summary>A value the game passes to SetValueAsync/UpdateChildrenAsync, as a tree value.</summary>
        public static object FromClr(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return s;
                case bool b: return b;
                case char c: return c.ToString();
                case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _: case long _:
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case ulong u: return u <= long.MaxValue ? (object)(long)u : Number(u);
                case float f: return Number(f);
                case double d: return Number(d);
                case decimal m: return Number((double)m);
                case JToken token: return FromToken(token);
                case IDictionary dict:
                {
                    var node = new Node();
                    foreach (DictionaryEntry e in dict)
                    {
                        var key = Convert.ToString(e.Key, CultureInfo.InvariantCulture);
                        CheckKey(key, key);
                        var v = FromClr(e.Value);
                        if (v != null) node[key] = v;
                    }
                    return node.Count == 0 ? null : node;
                }
                case IEnumerable list:
                {
                    var node = new Node();
                    int i = 0;
                    foreach (var item in list)
                    {
                        var v = FromClr(item);
                        if (v != null) node[i.ToString(CultureInfo.InvariantCulture)] = v;
                        i++;
                    }
                    return node.Count == 0 ? null : node;
                }
            }
            throw new ArgumentException("Firebase Database: can't store a value of type " + value.GetType().FullName +
                                        " (use string, number, bool, null, a dictionary or a list).");
        }

        /// <summary>A JSON number as Firebase keeps it: whole numbers as long, others as double.</summary>
        public static object Number(double d)
        {
            if (double.IsNaN(d) || double.IsInfinity(d))
                throw new ArgumentException("Firebase Database: can't store " + d.ToString(CultureInfo.InvariantCulture) + ".");
            if (d == Math.Floor(d) && d >= -9.2e18 && d <= 9.2e18) return (long)d;
            return d;
        }

        public static object FromToken(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                case JTokenType.Object:
                {
                    var node = new Node();
                    foreach (var p in (JObject)token)
                    {
                        CheckKey(p.Key, p.Key);
                        var v = FromToken(p.Value);
                        if (v != null) node[p.Key] = v;
                    }
                    return node.Count == 0 ? null : node;
                }
                case JTokenType.Array:
                {
                    var node = new Node();
                    int i = 0;
                    foreach (var item in (JArray)token)
                    {
                        var v = FromToken(item);
                        if (v != null) node[i.ToString(CultureInfo.InvariantCulture)] = v;
                        i++;
                    }
                    return node.Count == 0 ? null : node;
                }
                case JTokenType.Integer:
                {
                    var raw = ((JValue)token).Value;
                    if (raw is BigInteger big) return Number((double)big);
                    return Convert.ToInt64(raw, CultureInfo.InvariantCulture);
                }
                case JTokenType.Float:
                    return Number(Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture));
                case JTokenType.Boolean:
                    return (bool)((JValue)token).Value;
                case JTokenType.String:
                    return (string)((JValue)token).Value;
                default:
                    return Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>Parses JSON text (strings that look like dates stay strings; // comments are skipped).</summary>
        public static object Parse(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                var token = JToken.ReadFrom(reader, new JsonLoadSettings { CommentHandling = CommentHandling.Ignore });
                if (reader.Read() && reader.TokenType != JsonToken.Comment)
                    throw new JsonReaderException("Firebase Database: more than one JSON value.");
                return FromToken(token);
            }
        }

        // ---------- values out ----------

        /// <summary>What DataSnapshot.Value gives: objects as Dictionary&lt;string, object&gt; (a fresh copy), leaves as they are.</summary>
        public static object ToClr(object node, IEnumerable<string> order)
        {
            var obj = node as Node;
            if (obj == null) return node;
            var dict = new Dictionary<string, object>();
            foreach (var key in order ?? obj.Keys) dict[key] = ToClr(obj[key], null);
            return dict;
        }

        public static string Serialize(object node, Formatting formatting)
        {
            var text = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = new JsonTextWriter(text) { Formatting = formatting })
                Write(writer, node);
            return text.ToString();
        }

        static void Write(JsonWriter writer, object node)
        {
            switch (node)
            {
                case null: writer.WriteNull(); break;
                case string s: writer.WriteValue(s); break;
                case long l: writer.WriteValue(l); break;
                case double d: writer.WriteValue(d); break;
                case bool b: writer.WriteValue(b); break;
                case Node obj:
                    writer.WriteStartObject();
                    foreach (var kv in obj)
                    {
                        writer.WritePropertyName(kv.Key);
                        Write(writer, kv.Value);
                    }
                    writer.WriteEndObject();
                    break;
            }
        }

        // ---------- comparing ----------

        public static bool Same(object a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a == null || b == null) return false;
            if (a is Node na)
            {
                var nb = b as Node;
                if (nb == null || na.Count != nb.Count) return false;
                foreach (var kv in na)
                    if (!nb.TryGetValue(kv.Key, out var other) || !Same(kv.Value, other)) return false;
                return true;
            }
            return a.Equals(b);
        }

        /// <summary>Firebase's key order: keys that are 32-bit integers first, by value; then the others as strings.</summary>
        public static int CompareKeys(string a, string b)
        {
            bool ai = IntKey(a, out int av), bi = IntKey(b, out int bv);
            if (ai && bi) return av.CompareTo(bv);
            if (ai) return -1;
            if (bi) return 1;
            return string.CompareOrdinal(a, b);
        }

        static bool IntKey(string key, out int value)
        {
            return int.TryParse(key, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value)
                   && value.ToString(CultureInfo.InvariantCulture) == key;
        }

        /// <summary>Firebase's value order: null, false, true, numbers, strings, objects.</summary>
        public static int CompareValues(object a, object b)
        {
            int ra = Rank(a), rb = Rank(b);
            if (ra != rb) return ra.CompareTo(rb);
            switch (ra)
            {
                case 3:
                    if (a is long la && b is long lb) return la.CompareTo(lb);
                    return Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
                case 4:
                    return string.CompareOrdinal((string)a, (string)b);
                default:
                    return 0;
            }
        }

        static int Rank(object v)
        {
            switch (v)
            {
                case null: return 0;
                case bool b: return b ? 2 : 1;
                case long _: case double _: return 3;
                case string _: return 4;
                default: return 5;
            }
        }
    }
}
