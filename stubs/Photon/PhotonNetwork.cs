// Stand-in for Photon PUN classic (PhotonNetwork): the game's server, which is not rebuilt. This machine has one
// player: connecting succeeds, JoinRandomRoom finds no room, CreateRoom makes this player master of a local room,
// JoinRoom finds no other room, LeaveRoom and Disconnect end the room. PUN's callbacks (OnConnectedToMaster,
// OnPhotonRandomJoinFailed, OnCreatedRoom, OnJoinedRoom, OnLeftRoom, ...) are sent by name, as PUN does, to every
// component of the scene's active objects that has a method of that name (any access) taking no arguments or the
// callback's arguments; they are posted to the main loop and so arrive after the call returns, before the next
// frame. An RPC to targets that include this player runs at once (see RPC below). Instantiate clones the named
// Resources prefab with fresh view ids; leaving the room destroys what it instantiated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.StandIn;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Protocol = ExitGames.Client.Photon.Protocol;

public static class PhotonNetwork
{
    public const int MaxViewIds = 1000;

    enum Stage { Disconnected, Connecting, OnMaster, Joining, InRoom, Leaving, Returning, Disconnecting }

    static Stage stage;
    static bool offline;
    static Room currentRoom;
    static PhotonPlayer localPlayer = new PhotonPlayer(true, 1, "");
    static int epoch;
    static int lastSubId;
    static int lastSceneViewId;
    static readonly HashSet<int> manuallyAllocated = new HashSet<int>();
    static readonly Dictionary<(Type, string, int), MethodInfo> callbackCache = new Dictionary<(Type, string, int), MethodInfo>();
    static readonly Dictionary<(Type, string), MethodInfo[]> rpcCache = new Dictionary<(Type, string), MethodInfo[]>();

    public static bool autoJoinLobby;

    /// <summary>Forgets the connection, the room, the view ids and the registered custom types: a fresh start.</summary>
    public static void ResetStandIn()
    {
        epoch++;
        stage = Stage.Disconnected;
        offline = false;
        currentRoom = null;
        localPlayer = new PhotonPlayer(true, 1, "");
        lastSubId = 0;
        lastSceneViewId = 0;
        manuallyAllocated.Clear();
        autoJoinLobby = false;
        Protocol.Reset();
    }

    // ---------- state ----------

    public static bool connected
    {
        get { return stage != Stage.Disconnected && stage != Stage.Connecting; }
    }

    public static bool inRoom { get { return stage == Stage.InRoom; } }

    public static bool isMasterClient { get { return currentRoom != null; } }

    public static PhotonPlayer player { get { return localPlayer; } }

    public static Room room { get { return currentRoom; } }

    public static bool offlineMode
    {
        get { return offline; }
        set
        {
            if (value == offline) return;
            if (value && stage != Stage.Disconnected)
            {
                Fail("Can't start offline mode while connected.");
                return;
            }
            if (value)
            {
                offline = true;
                stage = Stage.OnMaster;
                Post(null, () => Send("OnConnectedToMaster"));
            }
            else
            {
                CleanUpRoom();
                offline = false;
                stage = Stage.Disconnected;
            }
        }
    }

    /// <summary>Seconds of the (one machine's) server clock.</summary>
    public static double time { get { return Time.unscaledTime; } }

    // ---------- connection and matchmaking ----------

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (offline)
        {
            Debug.LogWarning("ConnectUsingSettings() disabled the offline mode.");
            offlineMode = false;
        }
        if (stage != Stage.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while disconnected. Current state: " + stage);
            return false;
        }
        stage = Stage.Connecting;
        Post(Stage.Connecting, ArriveOnMaster);
        return true;
    }

    // After connecting and after leaving a room PUN is back on the master server: OnConnectedToMaster, or, when
    // it joins the lobby by itself, OnJoinedLobby (and the room list) instead.
    static void ArriveOnMaster()
    {
        stage = Stage.OnMaster;
        if (autoJoinLobby && !offline)
        {
            Send("OnJoinedLobby");
            Send("OnReceivedRoomListUpdate");
        }
        else Send("OnConnectedToMaster");
    }

    public static void Disconnect()
    {
        if (stage == Stage.Disconnected)
        {
            Debug.LogWarning("Can't execute Disconnect() while not connected. Nothing changed.");
            return;
        }
        offline = false;
        stage = Stage.Disconnecting;
        Post(Stage.Disconnecting, () =>
        {
            bool wasInRoom = currentRoom != null;
            CleanUpRoom();
            stage = Stage.Disconnected;
            if (wasInRoom) Send("OnLeftRoom");
            Send("OnDisconnectedFromPhoton");
        });
    }

    public static bool JoinRandomRoom() { return JoinRandomRoom(null, 0); }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (!ReadyForMatchmaking("JoinRandomRoom")) return false;
        stage = Stage.Joining;
        if (offline) Post(Stage.Joining, () => EnterRoom("offline room", new RoomOptions(), false));
        else Post(Stage.Joining, () =>
        {
            stage = Stage.OnMaster;
            Send("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" });
        });
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!ReadyForMatchmaking("CreateRoom")) return false;
        string name = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
        var options = roomOptions ?? new RoomOptions();
        stage = Stage.Joining;
        Post(Stage.Joining, () => EnterRoom(name, options, true));
        return true;
    }

    /// <summary>No room exists but the one this player is in, and a client in a room cannot join another: joining
    /// by name fails (online) or enters an offline room of that name (offline mode).</summary>
    public static bool JoinRoom(string roomName)
    {
        if (!ReadyForMatchmaking("JoinRoom")) return false;
        if (string.IsNullOrEmpty(roomName))
        {
            Fail("JoinRoom failed. A room name is required.");
            return false;
        }
        stage = Stage.Joining;
        if (offline) Post(Stage.Joining, () => EnterRoom(roomName, new RoomOptions(), false));
        else Post(Stage.Joining, () =>
        {
            stage = Stage.OnMaster;
            Send("OnPhotonJoinRoomFailed", (object)new object[] { (short)32758, "Game does not exist" });
        });
        return true;
    }

    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (stage != Stage.InRoom)
        {
            Debug.LogWarning("PhotonNetwork.LeaveRoom(): not in a room (state " + stage + "), nothing to leave.");
            return false;
        }
        stage = Stage.Leaving;
        Post(Stage.Leaving, () =>
        {
            CleanUpRoom();
            if (offline)
            {
                stage = Stage.OnMaster;
                Send("OnLeftRoom");
                return;
            }
            stage = Stage.Returning;
            Send("OnLeftRoom");
            Post(Stage.Returning, ArriveOnMaster);
        });
        return true;
    }

    static bool ReadyForMatchmaking(string operation)
    {
        if (stage == Stage.OnMaster) return true;
        if (stage == Stage.InRoom)
            Fail(operation + " failed. The client is in a room; leave it first (matchmaking works on the master server only).");
        else
            Fail(operation + " failed. The client is not on the master server or not yet ready (state " + stage + "). Wait for OnConnectedToMaster or OnJoinedLobby.");
        return false;
    }

    static void EnterRoom(string name, RoomOptions options, bool created)
    {
        currentRoom = new Room(name, options);
        stage = Stage.InRoom;
        if (created) Send("OnCreatedRoom");
        Send("OnJoinedRoom");
    }

    // Leaving a room destroys the objects that PhotonNetwork.Instantiate made in it, as PUN's automatic clean-up does.
    static void CleanUpRoom()
    {
        manuallyAllocated.Clear();
        if (currentRoom == null) return;
        currentRoom = null;
        var made = LiveViews().Where(v => v.instantiationId > 0).Select(v => v.gameObject).Distinct().ToList();
        foreach (var go in made)
            if (!made.Any(other => other != go && go.transform.IsChildOf(other.transform))) UnityEngine.Object.Destroy(go);
    }

    // ---------- objects ----------

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        return Instantiate(prefabName, position, rotation, group, null);
    }

    /// <summary>Clones the Resources prefab of that name; each of its PhotonViews gets a fresh view id owned by this
    /// player (set before the clone's Awake, as PUN does). Outside a room it is an error and returns null.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (!connected || currentRoom == null)
        {
            Fail("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current state: " + stage);
            return null;
        }
        var prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Fail("Failed to Instantiate prefab: " + prefabName + ". It is not in Resources.");
            return null;
        }
        var sent = data == null ? null : data.Select(Protocol.Transfer).ToArray();
        var views = prefab.GetComponentsInChildren<PhotonView>(true);
        if (views.Length == 0) views = new[] { prefab.AddComponent<PhotonView>() };
        var ids = views.Select(v => AllocateIn(localPlayer.ID, ref lastSubId)).ToArray();
        var before = views.Select(v => (v.viewID, v.instantiationId, v.instantiationData, v.group)).ToArray();
        for (int i = 0; i < views.Length; i++)
        {
            views[i].viewID = ids[i];
            views[i].instantiationId = ids[0];
            views[i].instantiationData = sent;
            views[i].group = group;
        }
        try
        {
            return UnityEngine.Object.Instantiate(prefab, position, rotation);
        }
        finally
        {
            for (int i = 0; i < views.Length; i++)
            {
                views[i].viewID = before[i].viewID;
                views[i].instantiationId = before[i].instantiationId;
                views[i].instantiationData = before[i].instantiationData;
                views[i].group = before[i].group;
            }
        }
    }

    /// <summary>Destroys (at the end of the frame) an object made by PhotonNetwork.Instantiate; outside a room any
    /// object with a PhotonView is destroyed locally.</summary>
    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null)
        {
            Fail("Failed to network-remove a GameObject: it is null.");
            return;
        }
        var views = targetGo.GetComponentsInChildren<PhotonView>(true);
        if (views.Length == 0)
        {
            Fail("Failed to network-remove GameObject " + targetGo.name + ": it has no PhotonView.");
            return;
        }
        if (currentRoom != null && views[0].instantiationId < 1)
        {
            Fail("Failed to network-remove GameObject " + targetGo.name + ": it was not made by PhotonNetwork.Instantiate (view " + views[0].viewID + ").");
            return;
        }
        UnityEngine.Object.Destroy(targetGo);
    }

    internal static int AllocateSceneViewID() { return AllocateIn(0, ref lastSceneViewId); }

    static int AllocateIn(int owner, ref int last)
    {
        var used = new HashSet<int>(LiveViews().Select(v => v.viewID));
        for (int i = 1; i <= MaxViewIds; i++)
        {
            int sub = (last + i) % MaxViewIds;
            int id = owner * MaxViewIds + sub;
            if (sub == 0 || used.Contains(id) || manuallyAllocated.Contains(id)) continue;
            last = sub;
            return id;
        }
        throw new InvalidOperationException("AllocateViewID() failed: all view ids of player " + owner + " are in use.");
    }

    static IEnumerable<PhotonView> LiveViews()
    {
        return Engine.FindObjectsOfType(typeof(PhotonView), true).Cast<PhotonView>().ToArray();
    }

    // ---------- RPCs ----------

    /// <summary>Sends an RPC: its arguments go through the wire format (an unsupported type throws, as PUN's
    /// serializer does), and for targets that include this player (All..., MasterClient) the view's [PunRPC] method
    /// runs at once with the arguments as received. Others reach nobody: no other player is online.</summary>
    internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
    {
        if (view == null)
        {
            Fail("RPC \"" + methodName + "\" failed: the PhotonView is destroyed.");
            return;
        }
        if (!connected)
        {
            Fail("RPC \"" + methodName + "\" not sent: not connected to Photon (connect first, or use the offline mode).");
            return;
        }
        if (currentRoom == null)
        {
            Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" is dropped.");
            return;
        }
        if (view.viewID < 1)
        {
            Fail("RPC \"" + methodName + "\" failed: illegal view ID " + view.viewID + " on " + view.gameObject.name + ".");
            return;
        }
        var received = (parameters ?? new object[0]).Select(Protocol.Transfer).ToArray();
        bool local = target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered
                     && (target != PhotonTargets.MasterClient || isMasterClient);
        if (local) ExecuteRpc(view, methodName, received);
    }

    static void ExecuteRpc(PhotonView view, string methodName, object[] args)
    {
        var info = new PhotonMessageInfo(localPlayer, time, view);
        int receivers = 0;
        bool named = false;
        foreach (var mb in view.gameObject.GetComponents<MonoBehaviour>())
        {
            if (mb == null) continue;
            foreach (var m in RpcMethods(mb.GetType(), methodName))
            {
                named = true;
                var call = BindRpc(m, args, info);
                if (call == null) continue;
                receivers++;
                object[] values;
                try { values = call(); }
                catch (Exception e)
                {
                    Engine.Report(e);
                    continue;
                }
                Engine.Deliver(mb, m, values);
            }
        }
        if (receivers == 0)
            Fail(named
                ? string.Format("PhotonView with ID {0} has no [PunRPC] method \"{1}\" that takes {2} argument(s): {3}", view.viewID, methodName, args.Length, Protocol.Describe(args))
                : string.Format("PhotonView with ID {0} has no method \"{1}\" marked with [PunRPC]. Args: {2}", view.viewID, methodName, Protocol.Describe(args)));
        else if (receivers > 1)
            Fail(string.Format("PhotonView with ID {0} has {1} [PunRPC] methods \"{2}\" that take {3} argument(s): {4}. Should be just one.", view.viewID, receivers, methodName, args.Length, Protocol.Describe(args)));
    }

    // The [PunRPC] methods of that name, any access, the most derived of each override chain.
    static MethodInfo[] RpcMethods(Type type, string name)
    {
        lock (rpcCache)
        {
            if (rpcCache.TryGetValue((type, name), out var cached)) return cached;
            var found = new List<MethodInfo>();
            var seen = new HashSet<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || !m.IsDefined(typeof(PunRPC), true)) continue;
                    if (seen.Add(m.GetBaseDefinition())) found.Add(m);
                }
            return rpcCache[(type, name)] = found.ToArray();
        }
    }

    // How PUN matches a received RPC to a method: the same number of parameters with fitting types (an enum
    // parameter takes its underlying number), or one more that is the PhotonMessageInfo, or a single array
    // parameter that takes all the arguments. Null when the method does not fit.
    static Func<object[]> BindRpc(MethodInfo m, object[] args, PhotonMessageInfo info)
    {
        var ps = m.GetParameters();
        if (ps.Length == args.Length)
        {
            if (Fits(ps, args)) return () => ToParameters(ps, args);
        }
        else if (ps.Length - 1 == args.Length)
        {
            if (Fits(ps, args) && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo))
                return () => ToParameters(ps, args).Concat(new object[] { info }).ToArray();
        }
        else if (ps.Length == 1 && ps[0].ParameterType.IsArray)
        {
            var element = ps[0].ParameterType.GetElementType();
            return () =>
            {
                var array = Array.CreateInstance(element, args.Length);
                for (int i = 0; i < args.Length; i++) array.SetValue(args[i], i);
                return new object[] { array };
            };
        }
        return null;
    }

    static bool Fits(ParameterInfo[] ps, object[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            var pt = ps[i].ParameterType;
            var a = args[i];
            if (a == null || pt.IsInstanceOfType(a)) continue;
            if (pt.IsEnum && Enum.GetUnderlyingType(pt) == a.GetType()) continue;
            return false;
        }
        return true;
    }

    static object[] ToParameters(ParameterInfo[] ps, object[] args)
    {
        var call = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
            call[i] = args[i] != null && ps[i].ParameterType.IsEnum && !ps[i].ParameterType.IsInstanceOfType(args[i])
                ? Enum.ToObject(ps[i].ParameterType, args[i])
                : args[i];
        return call;
    }

    // ---------- callbacks ----------

    /// <summary>A PUN error (Unity's console shows it as an error): reported as the engine reports exceptions.</summary>
    internal static void Fail(string message)
    {
        Engine.Report(new InvalidOperationException("PUN: " + message));
    }

    // Runs the step on the main loop after the current call, unless the client moved on (another operation, a
    // disconnect or a reset) before it ran.
    static void Post(Stage? expected, Action step)
    {
        int at = epoch;
        Task.Factory.StartNew(() =>
        {
            if (at != epoch || (expected != null && stage != expected)) return;
            step();
        }, CancellationToken.None, TaskCreationOptions.None, Engine.MainScheduler);
    }

    /// <summary>Sends a PUN callback by name to every component of the scene's active objects, as PUN does.</summary>
    static void Send(string name, params object[] args)
    {
        foreach (var go in Engine.AllGameObjects())
        {
            if (go == null || !go.activeInHierarchy) continue;
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb == null || !mb.life.awoken || !go.activeInHierarchy) continue;
                var m = CallbackMethod(mb.GetType(), name, args.Length);
                if (m == null) continue;
                Engine.Deliver(mb, m, m.GetParameters().Length == 0 ? null : args);
            }
        }
    }

    // The most derived method of that name taking the callback's arguments, or else none.
    static MethodInfo CallbackMethod(Type type, string name, int argCount)
    {
        lock (callbackCache)
        {
            if (callbackCache.TryGetValue((type, name, argCount), out var cached)) return cached;
            MethodInfo found = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                var named = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name).ToArray();
                found = named.FirstOrDefault(m => m.GetParameters().Length == argCount) ?? named.FirstOrDefault(m => m.GetParameters().Length == 0);
            }
            return callbackCache[(type, name, argCount)] = found;
        }
    }
}
