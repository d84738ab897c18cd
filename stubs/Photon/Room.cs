// Stand-in for Photon PUN classic (players and rooms): PhotonPlayer, RoomInfo/Room, RoomOptions, TypedLobby,
// DisconnectCause, SceneManagerHelper, and the namespaces Photon.Pun and Photon.Realtime that the game names in a
// using but does not use. This machine has one player (ID 1), master of the only room it can be in: its own.
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;

public class PhotonPlayer
{
    readonly int actorId;
    readonly bool local;
    string nickName = "";

    public PhotonPlayer(bool isLocal, int actorID, string name)
    {
        local = isLocal;
        actorId = actorID;
        nickName = name ?? "";
    }

    public int ID { get { return actorId; } }

    public string NickName
    {
        get { return nickName; }
        set { nickName = value ?? ""; }
    }

    public string name
    {
        get { return NickName; }
        set { NickName = value; }
    }

    public bool IsLocal { get { return local; } }

    /// <summary>This player is the master of every room it is in.</summary>
    public bool IsMasterClient { get { return local && PhotonNetwork.isMasterClient; } }

    public static PhotonPlayer Find(int ID)
    {
        var me = PhotonNetwork.player;
        return me.ID == ID ? me : null;
    }

    public override string ToString()
    {
        return string.Format("#{0:00} '{1}'{2}", ID, NickName, IsMasterClient ? "(master)" : "");
    }
}

public class RoomInfo
{
    protected string nameField;
    protected byte maxPlayersField;
    protected int playerCountField;
    protected bool openField = true;
    protected bool visibleField = true;
    protected readonly Hashtable customPropertiesField = new Hashtable();

    public string Name { get { return nameField; } }

    public string name { get { return nameField; } }

    public int PlayerCount { get { return playerCountField; } }

    public int playerCount { get { return playerCountField; } }

    /// <summary>0 means no limit.</summary>
    public byte MaxPlayers { get { return maxPlayersField; } }

    public bool IsOpen { get { return openField; } }

    public bool IsVisible { get { return visibleField; } }

    public Hashtable CustomProperties { get { return customPropertiesField; } }

    public override string ToString()
    {
        return string.Format("Room: '{0}' {1},{2} {3}/{4} players.", nameField, visibleField ? "visible" : "hidden", openField ? "open" : "closed", playerCountField, maxPlayersField);
    }
}

/// <summary>The room this player is in (PhotonNetwork.room).</summary>
public class Room : RoomInfo
{
    internal Room(string roomName, RoomOptions options)
    {
        nameField = roomName;
        maxPlayersField = options.MaxPlayers;
        openField = options.IsOpen;
        visibleField = options.IsVisible;
        if (options.CustomRoomProperties != null)
            foreach (var pair in options.CustomRoomProperties) customPropertiesField[pair.Key] = pair.Value;
        playerCountField = 1;
    }

    public new int MaxPlayers
    {
        get { return maxPlayersField; }
        set { maxPlayersField = (byte)value; }
    }

    public int maxPlayers
    {
        get { return MaxPlayers; }
        set { MaxPlayers = value; }
    }

    public new bool IsOpen
    {
        get { return openField; }
        set { openField = value; }
    }

    public new bool IsVisible
    {
        get { return visibleField; }
        set { visibleField = value; }
    }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public bool IsVisible = true;
    public bool IsOpen = true;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby = new string[0];
}

/// <summary>A lobby by name (PUN's lobby type is left out: the game declares LobbyType itself and no caller sets it).</summary>
public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();

    public string Name = "";

    public TypedLobby() { }

    public TypedLobby(string name) { Name = name ?? ""; }

    public bool IsDefault { get { return string.IsNullOrEmpty(Name); } }
}

public enum DisconnectCause
{
    ExceptionOnConnect,
    SecurityExceptionOnConnect,
    DisconnectByClientTimeout,
    DisconnectByServerTimeout,
    DisconnectByServerLogic,
    DisconnectByServerUserLimit,
    InvalidAuthentication,
    MaxCcuReached,
    InvalidRegion,
    Exception,
}

public class SceneManagerHelper
{
    public static int ActiveSceneBuildIndex { get { return SceneManager.GetActiveScene().buildIndex; } }
}

namespace Photon.Pun
{
    // The game has "using Photon.Pun;" (a PUN 2 name) and uses none of its types.
    internal static class NamespacePlaceholder { }
}

namespace Photon.Realtime
{
    // The game has "using Photon.Realtime;" (a PUN 2 name) and uses none of its types.
    internal static class NamespacePlaceholder { }
}
