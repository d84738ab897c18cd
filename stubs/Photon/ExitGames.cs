// Stand-in for the Photon client library under PUN (ExitGames.Client.Photon): the Hashtable that PUN passes
// around, PhotonPeer.RegisterType for the game's custom types, and the wire format's rules. Nothing goes over a
// network here, but every value that PUN would send (RPC arguments, instantiation data, stream values) passes
// through Protocol.Transfer, which gives what the receiver would get: the same primitive or string, copied
// arrays, Hashtables and Dictionaries, an enum as its underlying number, a registered custom type serialized and
// deserialized (so the receiver holds a copy), and an error for any other type, as the real serializer throws.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public delegate byte[] SerializeMethod(object customObject);

    public delegate object DeserializeMethod(byte[] serializedCustomObject);

    /// <summary>Photon's Hashtable: a dictionary whose indexer reads null for a missing key.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }

        public Hashtable(int capacity) : base(capacity) { }

        public new object this[object key]
        {
            get { return TryGetValue(key, out var value) ? value : null; }
            set { base[key] = value; }
        }

        public override string ToString()
        {
            return "{" + string.Join(", ", this.Select(p => p.Key + "=" + p.Value)) + "}";
        }
    }

    public class PhotonPeer
    {
        /// <summary>Registers a custom type for the wire; false when the type or the code is taken already.</summary>
        public static bool RegisterType(Type customType, byte code, SerializeMethod serializeMethod, DeserializeMethod constructor)
        {
            return Protocol.Register(customType, code, serializeMethod, constructor);
        }
    }

    internal static class Protocol
    {
        sealed class CustomType
        {
            public byte code;
            public SerializeMethod serialize;
            public DeserializeMethod deserialize;
        }

        static readonly Dictionary<Type, CustomType> customTypes = new Dictionary<Type, CustomType>();

        // The codes of the types that PUN registers for itself (Vector2, Vector3, Quaternion, PhotonPlayer).
        static readonly byte[] reservedCodes = { (byte)'W', (byte)'V', (byte)'Q', (byte)'P' };

        static readonly Type[] plainTypes =
        {
            typeof(byte), typeof(bool), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double),
            typeof(string), typeof(Vector2), typeof(Vector3), typeof(Quaternion),
        };

        internal static void Reset()
        {
            lock (customTypes) customTypes.Clear();
        }

        internal static bool Register(Type type, byte code, SerializeMethod serialize, DeserializeMethod deserialize)
        {
            if (type == null || serialize == null || deserialize == null) return false;
            lock (customTypes)
            {
                if (customTypes.ContainsKey(type) || reservedCodes.Contains(code) || customTypes.Values.Any(c => c.code == code)) return false;
                if (plainTypes.Contains(type) || type == typeof(PhotonPlayer)) return false;
                customTypes[type] = new CustomType { code = code, serialize = serialize, deserialize = deserialize };
                return true;
            }
        }

        static CustomType Custom(Type type)
        {
            lock (customTypes) return customTypes.TryGetValue(type, out var c) ? c : null;
        }

        /// <summary>The value as the receiving side reads it after Photon serialized and deserialized it.</summary>
        internal static object Transfer(object value)
        {
            if (value == null) return null;
            var type = value.GetType();
            var custom = Custom(type);
            if (custom != null) return custom.deserialize(custom.serialize(value));
            if (plainTypes.Contains(type) || value is PhotonPlayer) return value;
            if (type.IsEnum)
            {
                var underlying = Enum.GetUnderlyingType(type);
                if (!plainTypes.Contains(underlying)) throw CannotSerialize(type);
                return Convert.ChangeType(value, underlying);
            }
            if (value is Hashtable table)
            {
                var copy = new Hashtable(table.Count);
                foreach (var pair in table) copy[Transfer(pair.Key)] = Transfer(pair.Value);
                return copy;
            }
            if (type.IsArray) return TransferArray((Array)value, type);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var source = (System.Collections.IDictionary)value;
                var copy = (System.Collections.IDictionary)Activator.CreateInstance(type);
                foreach (System.Collections.DictionaryEntry entry in source) copy[TransferKeepingType(entry.Key)] = TransferKeepingType(entry.Value);
                return copy;
            }
            throw CannotSerialize(type);
        }

        static Array TransferArray(Array array, Type type)
        {
            if (type.GetArrayRank() != 1) throw CannotSerialize(type);
            var element = type.GetElementType();
            if (!CanSerialize(element)) throw CannotSerialize(type);
            var target = element.IsEnum ? Enum.GetUnderlyingType(element) : element;
            bool custom = Custom(element) != null;
            var copy = Array.CreateInstance(target, array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                var item = array.GetValue(i);
                if (item == null && custom)
                    throw new NotSupportedException("Photon cannot serialize a null entry of a " + type.Name + " (each entry of a custom-type array goes through its registered serializer).");
                copy.SetValue(Transfer(item), i);
            }
            return copy;
        }

        // Dictionary<K,V> entries travel as their declared types (an enum key stays an enum so it fits the copy).
        static object TransferKeepingType(object value)
        {
            if (value == null || !value.GetType().IsEnum) return Transfer(value);
            Transfer(value);
            return value;
        }

        static bool CanSerialize(Type type)
        {
            if (type == typeof(object) || plainTypes.Contains(type) || type == typeof(PhotonPlayer) || type == typeof(Hashtable)) return true;
            if (Custom(type) != null) return true;
            if (type.IsEnum) return plainTypes.Contains(Enum.GetUnderlyingType(type));
            if (type.IsArray) return type.GetArrayRank() == 1 && CanSerialize(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return true;
            return false;
        }

        static Exception CannotSerialize(Type type)
        {
            return new NotSupportedException("Photon cannot serialize a " + type.FullName
                + ": only byte, bool, short, int, long, float, double, string, Vector2/3, Quaternion, PhotonPlayer, arrays,"
                + " Hashtable, Dictionary and types registered with PhotonPeer.RegisterType go over the network.");
        }

        internal static string Describe(object[] values)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                if (i > 0) sb.Append(", ");
                sb.Append(values[i] == null ? "null" : values[i].GetType().Name);
            }
            return sb.ToString();
        }
    }
}
