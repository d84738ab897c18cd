// Stand-in for the Firebase Realtime Database (Firebase.Database): the client API the game calls. Every URL maps to
// the root of the one in-process database (StandIn/Server in Server.cs). Writes apply at once and return completed
// tasks, and reads return completed tasks, so a ContinueWith runs on the caller's scheduler (the main loop).
// Queries: OrderByChild/Key/Value, StartAt, EndAt, EqualTo, LimitToFirst/LimitToLast; a query's children come in
// ascending query order (by child value: null, false, true, numbers, strings, objects; ties by key). Listeners
// (ValueChanged, ChildAdded/Changed/Removed) fire on the main loop; -= detaches from an equal query, even one built
// again from scratch.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Firebase.Database.StandIn;
using Newtonsoft.Json;

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        static readonly FirebaseDatabase defaultInstance = new FirebaseDatabase();

        FirebaseDatabase() { }

        public static FirebaseDatabase DefaultInstance { get { return defaultInstance; } }

        public DatabaseReference RootReference { get { return new DatabaseReference(Tree.RootPath); } }

        /// <summary>The URL's path under the one root, whatever its host.</summary>
        public DatabaseReference GetReferenceFromUrl(string url)
        {
            var uri = new Uri(url, UriKind.Absolute);
            return new DatabaseReference(Tree.ParsePath(Uri.UnescapeDataString(uri.AbsolutePath), true));
        }
    }

    public class Query
    {
        internal readonly QuerySpec spec;

        internal Query(QuerySpec spec) { this.spec = spec; }

        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add { Server.Attach(this, EventKind.Value, value); }
            remove { Server.Detach(this, EventKind.Value, value); }
        }

        public event EventHandler<ChildChangedEventArgs> ChildAdded
        {
            add { Server.Attach(this, EventKind.ChildAdded, value); }
            remove { Server.Detach(this, EventKind.ChildAdded, value); }
        }

        public event EventHandler<ChildChangedEventArgs> ChildChanged
        {
            add { Server.Attach(this, EventKind.ChildChanged, value); }
            remove { Server.Detach(this, EventKind.ChildChanged, value); }
        }

        public event EventHandler<ChildChangedEventArgs> ChildRemoved
        {
            add { Server.Attach(this, EventKind.ChildRemoved, value); }
            remove { Server.Detach(this, EventKind.ChildRemoved, value); }
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            return Task.FromResult(Server.Read(spec));
        }

        public Query OrderByChild(string path)
        {
            var s = Ordered();
            s.Order = OrderBy.Child;
            s.OrderPath = Tree.ParsePath(path, false);
            return Checked(s);
        }

        public Query OrderByKey()
        {
            var s = Ordered();
            s.Order = OrderBy.Key;
            return Checked(s);
        }

        public Query OrderByValue()
        {
            var s = Ordered();
            s.Order = OrderBy.Value;
            return Checked(s);
        }

        public Query StartAt(string value) { return WithStart(value); }
        public Query StartAt(double value) { return WithStart(Tree.Number(value)); }
        public Query StartAt(bool value) { return WithStart(value); }
        public Query EndAt(string value) { return WithEnd(value); }
        public Query EndAt(double value) { return WithEnd(Tree.Number(value)); }
        public Query EndAt(bool value) { return WithEnd(value); }
        public Query EqualTo(string value) { return WithEqual(value); }
        public Query EqualTo(double value) { return WithEqual(Tree.Number(value)); }
        public Query EqualTo(bool value) { return WithEqual(value); }

        public Query LimitToFirst(int limit)
        {
            var s = Limited(limit);
            s.First = limit;
            return new Query(s);
        }

        public Query LimitToLast(int limit)
        {
            var s = Limited(limit);
            s.Last = limit;
            return new Query(s);
        }

        /// <summary>Equal when the path and every query parameter are equal.</summary>
        public override bool Equals(object obj)
        {
            var other = obj as Query;
            return other != null && spec.Equals(other.spec);
        }

        public override int GetHashCode() { return spec.GetHashCode(); }

        QuerySpec Ordered()
        {
            if (spec.Order != OrderBy.None)
                throw new InvalidOperationException("Firebase Database: a query can be ordered only once.");
            return spec.Copy();
        }

        QuerySpec Limited(int limit)
        {
            if (limit <= 0) throw new ArgumentException("Firebase Database: a limit must be a positive integer, not " + limit + ".");
            if (spec.First > 0 || spec.Last > 0)
                throw new InvalidOperationException("Firebase Database: a query can be limited only once.");
            return spec.Copy();
        }

        Query WithStart(object bound)
        {
            if (spec.HasStart) throw new InvalidOperationException("Firebase Database: the start of the query was already set.");
            var s = spec.Copy();
            s.HasStart = true;
            s.Start = bound;
            return Checked(s);
        }

        Query WithEnd(object bound)
        {
            if (spec.HasEnd) throw new InvalidOperationException("Firebase Database: the end of the query was already set.");
            var s = spec.Copy();
            s.HasEnd = true;
            s.End = bound;
            return Checked(s);
        }

        Query WithEqual(object bound)
        {
            if (spec.HasStart || spec.HasEnd)
                throw new InvalidOperationException("Firebase Database: EqualTo can't follow StartAt or EndAt.");
            var s = spec.Copy();
            s.HasStart = s.HasEnd = true;
            s.Start = s.End = bound;
            return Checked(s);
        }

        static Query Checked(QuerySpec s)
        {
            if (s.Order == OrderBy.Key && ((s.HasStart && !(s.Start is string)) || (s.HasEnd && !(s.End is string))))
                throw new ArgumentException("Firebase Database: ordered by key, StartAt/EndAt/EqualTo take a string.");
            return new Query(s);
        }
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(string[] path) : base(new QuerySpec(path)) { }

        /// <summary>The last key of the path; null for the root.</summary>
        public string Key { get { return spec.Path.Length == 0 ? null : spec.Path[spec.Path.Length - 1]; } }

        public DatabaseReference Child(string pathString)
        {
            return new DatabaseReference(Tree.Append(spec.Path, Tree.ParsePath(pathString, false)));
        }

        /// <summary>A child with a new push key (time ordered); nothing is written.</summary>
        public DatabaseReference Push()
        {
            return new DatabaseReference(Tree.Append(spec.Path, new[] { Server.NextPushKey() }));
        }

        /// <summary>Values: null, string, numbers, bool, dictionaries and lists of them.</summary>
        public Task SetValueAsync(object value)
        {
            var node = Tree.FromClr(value);
            Server.Write(new[] { new KeyValuePair<string[], object>(spec.Path, node) });
            return Task.CompletedTask;
        }

        public Task SetRawJsonValueAsync(string jsonValue)
        {
            if (jsonValue == null) throw new ArgumentNullException("jsonValue");
            var node = Tree.Parse(jsonValue);
            Server.Write(new[] { new KeyValuePair<string[], object>(spec.Path, node) });
            return Task.CompletedTask;
        }

        /// <summary>Sets each value at its path under this reference ("a", "a/b" or "/a/b"), all as one change.</summary>
        public Task UpdateChildrenAsync(IDictionary<string, object> update)
        {
            if (update == null) throw new ArgumentNullException("update");
            var writes = new List<KeyValuePair<string[], object>>();
            foreach (var kv in update)
                writes.Add(new KeyValuePair<string[], object>(Tree.Append(spec.Path, Tree.ParsePath(kv.Key, false)), Tree.FromClr(kv.Value)));
            for (int i = 0; i < writes.Count; i++)
                for (int j = 0; j < writes.Count; j++)
                    if (i != j && writes[i].Key.Length <= writes[j].Key.Length && Tree.Related(writes[i].Key, writes[j].Key))
                        throw new ArgumentException("Firebase Database: UpdateChildrenAsync path \"" + Tree.Join(writes[i].Key) +
                                                    "\" contains path \"" + Tree.Join(writes[j].Key) + "\".");
            Server.Write(writes);
            return Task.CompletedTask;
        }

        public Task RemoveValueAsync()
        {
            Server.Write(new[] { new KeyValuePair<string[], object>(spec.Path, null) });
            return Task.CompletedTask;
        }

        public override string ToString() { return "/" + Tree.Join(spec.Path); }
    }

    public sealed class DataSnapshot
    {
        readonly string[] path;
        readonly object node;
        readonly string[] order;

        internal DataSnapshot(string[] path, object node, string[] order)
        {
            this.path = path;
            this.node = node;
            this.order = order;
        }

        /// <summary>The last key of the path; null for the root.</summary>
        public string Key { get { return path.Length == 0 ? null : path[path.Length - 1]; } }

        /// <summary>null when absent; string, long, double, bool; objects (and lists) as Dictionary&lt;string, object&gt;.</summary>
        public object Value { get { return Tree.ToClr(node, order); } }

        public bool Exists { get { return node != null; } }

        public bool HasChildren { get { return node is Node; } }

        public long ChildrenCount { get { var obj = node as Node; return obj == null ? 0 : obj.Count; } }

        /// <summary>In query order for a query's snapshot, otherwise in key order.</summary>
        public IEnumerable<DataSnapshot> Children
        {
            get
            {
                var obj = node as Node;
                if (obj == null) return Enumerable.Empty<DataSnapshot>();
                return (order ?? (IEnumerable<string>)obj.Keys)
                    .Select(key => new DataSnapshot(Tree.Append(path, new[] { key }), obj[key], null)).ToArray();
            }
        }

        public DatabaseReference Reference { get { return new DatabaseReference(path); } }

        /// <summary>Never null: an absent child gives an empty snapshot.</summary>
        public DataSnapshot Child(string path)
        {
            var p = Tree.ParsePath(path, false);
            return new DataSnapshot(Tree.Append(this.path, p), Tree.Get(node, p), null);
        }

        public bool HasChild(string path) { return Tree.Get(node, Tree.ParsePath(path, false)) != null; }

        /// <summary>The value as JSON; null when absent.</summary>
        public string GetRawJsonValue() { return node == null ? null : Tree.Serialize(node, order, Formatting.None); }

        public override string ToString()
        {
            return "DataSnapshot { key = " + (Key ?? "null") + ", value = " + (GetRawJsonValue() ?? "null") + " }";
        }
    }

    public sealed class DatabaseError
    {
        internal DatabaseError(string message) { Message = message; }

        public string Message { get; private set; }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(DataSnapshot snapshot, DatabaseError error)
        {
            Snapshot = snapshot;
            DatabaseError = error;
        }

        public DataSnapshot Snapshot { get; private set; }
        public DatabaseError DatabaseError { get; private set; }
    }

    public class ChildChangedEventArgs : EventArgs
    {
        public ChildChangedEventArgs(DataSnapshot snapshot, DatabaseError error, string previousChildName)
        {
            Snapshot = snapshot;
            DatabaseError = error;
            PreviousChildName = previousChildName;
        }

        public DataSnapshot Snapshot { get; private set; }
        public DatabaseError DatabaseError { get; private set; }
        public string PreviousChildName { get; private set; }
    }
}
