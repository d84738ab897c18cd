// Stand-in for the Firebase Realtime Database server (Firebase.Database): one in-process database that every URL
// names. It holds the JSON tree (Tree.cs), answers reads and queries, applies writes at once and writes the whole
// tree through to persistentDataPath/firebase-database.json. When that file does not exist yet it starts from the
// server's own content, Firebase/database.json beside the program. It reloads when persistentDataPath changes, and
// Server.Reset() makes it load again (for the host and tests).
// ValueChanged listeners get the current value when attached and then every change of their (query) result, never
// a write that leaves it as it was; their handlers run on the main loop
// (UnityEngine.StandIn.Engine.MainScheduler), never inside += or a write call, and an exception in one is reported
// (Engine.Report) while the others still run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.StandIn;

namespace Firebase.Database.StandIn
{
    public static class Server
    {
        public const string FileName = "firebase-database.json";

        static readonly object gate = new object();
        static readonly List<Listener> listeners = new List<Listener>();
        static readonly System.Random random = new System.Random();
        static object root;
        static bool loaded;
        static string loadedDir;

        /// <summary>The server's own content, used while DataFile does not exist: Firebase/database.json in the output.</summary>
        public static string SeedFile { get { return Path.Combine(AppContext.BaseDirectory, "Firebase", "database.json"); } }

        /// <summary>Forgets the tree and every listener; the next call loads DataFile (or the seed) again.</summary>
        public static void Reset()
        {
            lock (gate)
            {
                foreach (var l in listeners) l.Attached = false;
                listeners.Clear();
                root = null;
                loaded = false;
                loadedDir = null;
            }
        }

        // ---------- loading and saving ----------

        static void Load()
        {
            var dir = Application.persistentDataPath;
            if (loaded && dir == loadedDir) return;
            bool reload = loaded;
            var file = Path.Combine(dir, FileName);
            var source = File.Exists(file) ? file : File.Exists(SeedFile) ? SeedFile : null;
            object tree = null;
            if (source != null)
            {
                try
                {
                    var json = File.ReadAllText(source);
                    tree = string.IsNullOrWhiteSpace(json) ? null : Tree.Parse(json);
                }
                catch (Exception e) when (e is JsonException || e is ArgumentException)
                {
                    throw new InvalidDataException("Firebase Database stand-in: can't read " + source + ": " + e.Message, e);
                }
            }
            root = tree;
            loaded = true;
            loadedDir = dir;
            // Another folder is another database: listeners see its values as a change.
            if (reload) Notify(new List<string[]> { Tree.RootPath });
        }

        static void Save()
        {
            Directory.CreateDirectory(loadedDir);
            File.WriteAllText(Path.Combine(loadedDir, FileName), root == null ? "{}" : Tree.Serialize(root, Formatting.Indented));
        }

        // ---------- reads and writes ----------

        internal static DataSnapshot Read(QuerySpec spec)
        {
            lock (gate)
            {
                Load();
                return Evaluate(spec).ToSnapshot(spec.Path);
            }
        }

        /// <summary>Applies the writes (absolute paths, tree values) in order, as one change.</summary>
        internal static void Write(IList<KeyValuePair<string[], object>> writes)
        {
            lock (gate)
            {
                Load();
                var changed = new List<string[]>();
                var tree = root;
                foreach (var w in writes)
                {
                    if (Tree.Same(Tree.Get(tree, w.Key), w.Value)) continue;
                    tree = Tree.Set(tree, w.Key, 0, w.Value);
                    changed.Add(w.Key);
                }
                if (changed.Count == 0) return;
                root = tree;
                Save();
                Notify(changed);
            }
        }

        const string PushChars = "-0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";
        static long lastPushTime = -1;
        static readonly int[] lastPushRandom = new int[12];

        /// <summary>A push key: 20 characters, 8 for the time in milliseconds and 12 random ones; each key sorts after the last.</summary>
        internal static string NextPushKey()
        {
            lock (gate)
            {
                long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                if (now > lastPushTime)
                {
                    for (int i = 0; i < 12; i++) lastPushRandom[i] = random.Next(64);
                }
                else
                {
                    // Same millisecond (or the clock went back): keep the time, count the random part up by one.
                    now = lastPushTime;
                    int i = 11;
                    while (i >= 0 && lastPushRandom[i] == 63) lastPushRandom[i--] = 0;
                    if (i >= 0) lastPushRandom[i]++;
                    else now++;
                }
                lastPushTime = now;
                var key = new char[20];
                for (int i = 7; i >= 0; i--)
                {
                    key[i] = PushChars[(int)(now % 64)];
                    now /= 64;
                }
                for (int i = 0; i < 12; i++) key[8 + i] = PushChars[lastPushRandom[i]];
                return new string(key);
            }
        }

        // ---------- queries ----------

        static Result Evaluate(QuerySpec spec)
        {
            var node = Tree.Get(root, spec.Path);
            if (!spec.IsQuery) return new Result(node, null);
            var obj = node as Node;
            if (obj == null) return new Result(null, new string[0]);

            var items = obj.ToList();
            if (spec.OrderPath != null)
            {
                items.Sort((a, b) =>
                {
                    int c = Tree.CompareValues(Tree.Get(a.Value, spec.OrderPath), Tree.Get(b.Value, spec.OrderPath));
                    return c != 0 ? c : Tree.CompareKeys(a.Key, b.Key);
                });
            }
            if (spec.HasStart) items = items.Where(kv => CompareToBound(spec, kv, spec.Start) >= 0).ToList();
            if (spec.HasEnd) items = items.Where(kv => CompareToBound(spec, kv, spec.End) <= 0).ToList();
            if (spec.First > 0 && items.Count > spec.First) items = items.Take(spec.First).ToList();
            if (spec.Last > 0 && items.Count > spec.Last) items = items.Skip(items.Count - spec.Last).ToList();

            if (items.Count == 0) return new Result(null, new string[0]);
            var result = new Node();
            foreach (var kv in items) result.Add(kv.Key, kv.Value);
            return new Result(result, items.Select(kv => kv.Key).ToArray());
        }

        static int CompareToBound(QuerySpec spec, KeyValuePair<string, object> item, string bound)
        {
            // With no OrderBy the bound is compared with the key.
            if (spec.OrderPath == null) return Tree.CompareKeys(item.Key, bound ?? "");
            return Tree.CompareValues(Tree.Get(item.Value, spec.OrderPath), bound);
        }

        // ---------- listeners ----------

        internal static void Attach(Query sender, EventHandler<ValueChangedEventArgs> handler)
        {
            if (handler == null) return;
            lock (gate)
            {
                Load();
                var l = new Listener { Spec = sender.spec, Sender = sender, Handler = handler, Attached = true };
                l.Last = Evaluate(l.Spec);
                listeners.Add(l);
                Post(l, l.Last);
            }
        }

        /// <summary>Detaches the handler from the last listener of an equal query (same path and parameters).</summary>
        internal static void Detach(Query sender, EventHandler<ValueChangedEventArgs> handler)
        {
            if (handler == null) return;
            lock (gate)
            {
                for (int i = listeners.Count - 1; i >= 0; i--)
                {
                    var l = listeners[i];
                    if (l.Spec.Equals(sender.spec) && l.Handler.Equals(handler))
                    {
                        l.Attached = false;
                        listeners.RemoveAt(i);
                        return;
                    }
                }
            }
        }

        static void Notify(List<string[]> changed)
        {
            foreach (var l in listeners.ToArray())
            {
                if (!changed.Any(p => Tree.Related(p, l.Spec.Path))) continue;
                var before = l.Last;
                l.Last = Evaluate(l.Spec);
                if (!before.SameAs(l.Last)) Post(l, l.Last);
            }
        }

        /// <summary>Runs the handler on the main loop before the next frame, if it is still attached then.</summary>
        static void Post(Listener l, Result result)
        {
            var args = new ValueChangedEventArgs(result.ToSnapshot(l.Spec.Path), null);
            Task.Factory.StartNew(() =>
            {
                if (!l.Attached) return;
                foreach (EventHandler<ValueChangedEventArgs> h in l.Handler.GetInvocationList())
                {
                    try { h(l.Sender, args); }
                    catch (Exception e) { Engine.Report(e); }
                }
            }, CancellationToken.None, TaskCreationOptions.None, Engine.MainScheduler);
        }
    }

    /// <summary>A location and its query parameters; equal specs name the same query (for -=).</summary>
    internal sealed class QuerySpec
    {
        public string[] Path;
        public string[] OrderPath; // OrderByChild's path; null when unordered
        public bool HasStart, HasEnd;
        public string Start, End;
        public int First, Last;

        public QuerySpec(string[] path) { Path = path; }

        public bool IsQuery { get { return OrderPath != null || HasStart || HasEnd || First > 0 || Last > 0; } }

        public QuerySpec Copy() { return (QuerySpec)MemberwiseClone(); }

        public bool Equals(QuerySpec other)
        {
            return other != null && Path.SequenceEqual(other.Path)
                   && (OrderPath == null ? other.OrderPath == null : other.OrderPath != null && OrderPath.SequenceEqual(other.OrderPath))
                   && HasStart == other.HasStart && HasEnd == other.HasEnd && Start == other.Start && End == other.End
                   && First == other.First && Last == other.Last;
        }
    }

    /// <summary>What a query gives: the node (for a query, only the children it keeps) and, for a query, their order.</summary>
    internal sealed class Result
    {
        public readonly object Node;
        public readonly string[] Order;

        public Result(object node, string[] order)
        {
            Node = node;
            Order = order;
        }

        public IEnumerable<string> Keys
        {
            get
            {
                if (Order != null) return Order;
                var obj = Node as Node;
                return obj != null ? (IEnumerable<string>)obj.Keys : new string[0];
            }
        }

        public bool SameAs(Result other)
        {
            return Tree.Same(Node, other.Node) && Keys.SequenceEqual(other.Keys);
        }

        public DataSnapshot ToSnapshot(string[] path) { return new DataSnapshot(path, Node, Order); }
    }

    internal sealed class Listener
    {
        public QuerySpec Spec;
        public Query Sender;
        public EventHandler<ValueChangedEventArgs> Handler;
        public Result Last;
        public volatile bool Attached;
    }
}
