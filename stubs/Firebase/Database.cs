// Stand-in for the Firebase Realtime Database (Firebase.Database): the client API the game calls. Every URL maps to
// the root of the one in-process database (StandIn/Server in Server.cs). Writes apply at once and return completed
// tasks, and reads return completed tasks, so a ContinueWith runs on the caller's scheduler (the main loop).
// Queries: OrderByChild, StartAt/EndAt (string), LimitToFirst/LimitToLast; a query's children come in ascending
// query order (by child value: null, false, true, numbers, strings, objects; ties by key; unordered, by key).
// ValueChanged listeners fire on the main loop; -= detaches from an equal query, even one built again from scratch.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Firebase.Database.StandIn;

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
            add { Server.Attach(this, value); }
            remove { Server.Detach(this, value); }
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            return Task.FromResult(Server.Read(spec));
        }

        public Query OrderByChild(string path)
        {
            if (spec.OrderPath != null)
                throw new InvalidOperationException("Firebase Database: a query can be ordered only once.");
            var s = spec.Copy();
            s.OrderPath = Tree.ParsePath(path, false);
            return new Query(s);
        }

        public Query StartAt(string value)
        {
            if (spec.HasStart) throw new InvalidOperationException("Firebase Database: the start of the query was already set.");
            var s = spec.Copy();
            s.HasStart = true;
            s.Start = value;
            return new Query(s);
        }

        public Query EndAt(string value)
        {
            if (spec.HasEnd) throw new InvalidOperationException("Firebase Database: the end of the query was already set.");
            var s = spec.Copy();
            s.HasEnd = true;
            s.End = value;
            return new Query(s);
        }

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

        QuerySpec Limited(int limit)
        {
            if (limit <= 0) throw new ArgumentException("Firebase Database: a limit must be a positive integer, not " + limit + ".");
            if (spec.First > 0 || spec.Last > 0)
                throw new InvalidOperationException("Firebase Database: a query can be limited only once.");
            return spec.Copy();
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

        /// <summary>Never null: an absent child gives an empty snapshot.</summary>
        public DataSnapshot Child(string path)
        {
            var p = Tree.ParsePath(path, false);
            return new DataSnapshot(Tree.Append(this.path, p), Tree.Get(node, p), null);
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
}
