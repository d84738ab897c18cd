// Stand-in for Photon PUN classic (the PhotonView side): the PhotonView component, Photon.MonoBehaviour (its
// photonView), the [PunRPC] attribute, PhotonTargets, PhotonMessageInfo and PhotonStream. This machine has one
// player, who owns every view. An RPC to targets that include this player runs the view's [PunRPC] method at
// once (see PhotonNetwork.RPC); OnPhotonSerializeView is not called, as PUN does not call it while a player is
// alone in the room, so no PhotonStream is made.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonView : MonoBehaviour
{
    [SerializeField] int viewIdField;
    public byte group;

    /// <summary>Set on views made by PhotonNetwork.Instantiate (0 for the scene's views).</summary>
    public int instantiationId { get; internal set; }

    public object[] instantiationData { get; internal set; }

    public int viewID
    {
        get { return viewIdField; }
        set { viewIdField = value; }
    }

    /// <summary>This machine has one player: every view is this player's.</summary>
    public bool isMine { get { return true; } }

    public int ownerId { get { return PhotonNetwork.player.ID; } }

    public PhotonPlayer owner { get { return PhotonNetwork.player; } }

    public bool isSceneView { get { return viewIdField > 0 && viewIdField < PhotonNetwork.MaxViewIds; } }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.RPC(this, methodName, target, parameters);
    }

    // A scene's view has its id from the editor; here it gets the next free scene id when it wakes.
    void Awake()
    {
        if (viewIdField == 0) viewIdField = PhotonNetwork.AllocateSceneViewID();
    }

    public override string ToString()
    {
        return string.Format("View ({0}){1} on {2}{3}", viewID, isMine ? " mine" : "", gameObject != null ? gameObject.name : "null", isSceneView ? " (scene)" : "");
    }
}

public struct PhotonMessageInfo
{
    readonly double time;
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;

    public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
    {
        sender = player;
        time = timestamp;
        photonView = view;
    }

    public double timestamp { get { return time; } }

    public override string ToString() { return string.Format("[PhotonMessageInfo: Sender='{0}' Senttime={1}]", sender, timestamp); }
}

/// <summary>The values of one OnPhotonSerializeView: written in order by the owner, read in the same order by the
/// others. A writing stream keeps each value as the receiver would read it (see Protocol.Transfer).</summary>
public class PhotonStream
{
    readonly bool write;
    readonly List<object> data;
    int next;

    public bool isWriting { get { return write; } }

    public void SendNext(object obj)
    {
        if (!write)
        {
            PhotonNetwork.Fail("You cannot write to a PhotonStream that you are reading from.");
            return;
        }
        data.Add(Protocol.Transfer(obj));
    }

    public object ReceiveNext()
    {
        if (write)
        {
            PhotonNetwork.Fail("You cannot read from a PhotonStream that you are writing to.");
            return null;
        }
        if (next >= data.Count) throw new IndexOutOfRangeException("PhotonStream: read past the end (" + data.Count + " values were sent).");
        return data[next++];
    }
}

namespace Photon
{
    /// <summary>PUN's base class for the game's networked components: a MonoBehaviour with its photonView.</summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}
