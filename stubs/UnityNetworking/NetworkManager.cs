// Stand-in for Unity's legacy networking, UNet (UnityEngine.Networking, UnityEngine.Networking.Match): the
// NetworkManager family, so that a NetworkManager subclass compiles and runs as a plain component. There is no
// networking: nothing connects, no match is made, no message arrives, so none of the On... callbacks is ever called
// and StopHost has nothing to stop.
using System;
using System.Collections.Generic;
using UnityEngine.Networking.Match;

namespace UnityEngine.Networking.Match
{
    public class MatchInfo { }
}

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NetworkSettingsAttribute : Attribute
    {
        public int channel;
        public float sendInterval;
    }

    public class ConnectionConfig
    {
        public bool IsAcksLong { get; set; }
        public ushort MaxSentMessageQueueSize { get; set; }
        public ushort MaxCombinedReliableMessageCount { get; set; }
    }

    public class NetworkMessage { }

    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    public class NetworkConnection
    {
        readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();

        /// <summary>Keeps the handler for that message id (no message ever arrives).</summary>
        public void RegisterHandler(short msgType, NetworkMessageDelegate handler) { handlers[msgType] = handler; }
    }

    public class NetworkClient { }

    public class NetworkManager : MonoBehaviour
    {
        ConnectionConfig config;

        public static NetworkManager singleton;

        public bool customConfig { get; set; }

        public ConnectionConfig connectionConfig
        {
            get { return config ?? (config = new ConnectionConfig()); }
        }

        public void StopHost() { }

        public virtual void OnStartClient(NetworkClient client) { }
        public virtual void OnStopClient() { }
        public virtual void OnStopHost() { }
        public virtual void OnStopServer() { }
        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId) { }
        public virtual void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo) { }
        public virtual void OnDropConnection(bool success, string extendedInfo) { }
        public virtual void OnSetMatchAttributes(bool success, string extendedInfo) { }
    }
}
