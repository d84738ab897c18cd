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

    /// <summary>This player is the master of every room it is in.</summary>
    public bool IsMasterClient { get { return local && PhotonNetwork.isMasterClient; } }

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

    public string Name { get { return nameField; } }

    public int PlayerCount { get { return playerCountField; } }

    public int playerCount { get { return playerCountField; } }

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
        playerCountField = 1;
    }

    public int MaxPlayers
    {
        get { return maxPlayersField; }
        set { maxPlayersField = (byte)value; }
    }

    public bool IsOpen
    {
        get { return openField; }
        set { openField = value; }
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

/// <summary>A lobby (PUN's lobby type is left out: the game declares LobbyType itself and no caller sets it).</summary>
public class TypedLobby { }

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
