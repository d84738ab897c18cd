/*
 * Sets up Photon networking for this scene and holds a handful of RPC exchanges between clients.
 * Awake stores the singleton and registers three custom types so they can travel as RPC
 * parameters. Connect starts the connection. OnConnectedToMaster then joins a random room,
 * OnPhotonRandomJoinFailed creates one instead, and OnJoinedRoom spawns the networked match-data
 * prefab and records a player number. Each Send method calls RPC on this object's PhotonView, and
 * the matching [PunRPC] method runs on the chosen targets. Update refreshes the status labels
 * every frame and, on the master client, broadcasts the view IDs of spawned match-data objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
#region Photon
using Photon;
using ExitGames.Client.Photon;
using UnityEngine.UI;
#endregion
[System.Serializable]
public class PhotonManager : Photon.MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so it refers to the last PhotonManager that woke.
    /// </summary>
    public static PhotonManager instance;
    public Text text;
    public Text PhotonViewId;
    public Text numB; 
    public Text[] numbersTxt; 
    public int[] numbersInt;
    public GameObject matchData;
    public int id;
    public void Awake () {
        PhotonManager.instance = this;
        #region Serializable class
        // Type codes 1, 2 and 3 must be distinct and identical on every client, or the receiver
        // cannot rebuild the object from its bytes.
        PhotonPeer.RegisterType (typeof (ScoreSet), 1, ScoreSet.ObjectToByteArray, ScoreSet.ByteArrayToObject);
        #endregion
        PhotonPeer. RegisterType (typeof (MatchResult), 2, MatchResult.ObjectToByteArray, MatchResult.ByteArrayToObject);
        PhotonPeer. RegisterType (typeof (MultiplayerMatchOnTournamentData), 3, MultiplayerMatchOnTournamentData.ObjectToByteArray, MultiplayerMatchOnTournamentData.ByteArrayToObject);
    }
    
    public void OnConnectedToServer () {

    }
    #region PhotonCallback

    #region UseLess
    public void JoinFromClient () {

    }
    public void SendMatchToClient () {
        // Random.Range with int bounds excludes the maximum, so each score here is 0 to 9.
        MatchResult matchResult = new MatchResult (new ScoreSet (UnityEngine.Random.Range (0, 10), UnityEngine.Random.Range (0, 10)), new ScoreSet (UnityEngine.Random.Range (0, 10), UnityEngine.Random.Range (0, 10)), null);
        // Each call flips isTournamentStarted.
        GetComponent<TournamentOnlineController>().onlineObject.isTournamentStarted = !GetComponent<TournamentOnlineController>().onlineObject.isTournamentStarted;
        ScoreSet score = new ScoreSet (4, 6);
        new MultiplayerMatchOnTournamentData().ms = matchResult;
        // The array length is random, from 0 to 99. Each slot gets a new instance before the whole
        // array is sent to all clients, the sender included, which relies on type code 3 being
        // registered.
        TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches=
            new MultiplayerMatchOnTournamentData[UnityEngine.Random.Range(0,100)];
        for (int i = 0; i < TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches.Length; i++) {
            TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[i] = new MultiplayerMatchOnTournamentData();
        }
        GetComponent<PhotonView>().RPC("RpcSendText", PhotonTargets.All, new object[] { TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches });
    }
    [PunRPC]
    public void RpcSendText (MultiplayerMatchOnTournamentData[] tmp) {
        bool bl = PhotonNetwork.isMasterClient;
    }

    #region A
    public void SendTextMaster () {
        // The fixed string "123" goes only to the master client.
        GetComponent<PhotonView>().RPC("RpcSendTextMaster", PhotonTargets.MasterClient, "123");
    }
    #endregion
    [PunRPC]
    public void RpcSendTextMaster (string tmp) {
        
    }

    #region SendInt
    /// <summary>
    /// Init refills numbersInt before sending, so each call broadcasts seven fresh values from 0 to
    /// 999, and every receiver shows them through RpcInts.
    /// </summary>
    public void SendInt () {
        Init ();
        GetComponent<PhotonView>().RPC("RpcInts", PhotonTargets.All, numbersInt);
    }
    void Init () {
        numbersInt = new int[7];
        for (int i = 0; i < numbersInt.Length; i++) {
            numbersInt[i] = UnityEngine.Random.Range (0, 1000);
        }
    }
    [PunRPC]
    public void RpcInts (int[] tmp) {
        Show (tmp);
    }
    void Random () {

    }
    /// <summary>
    /// Writes only as many labels as both arrays cover. Seven ints and five labels fill five
    /// labels, while three ints and five labels leave the last two labels unchanged.
    /// </summary>
    void Show (int[] ints) {
        for (int i = 0; i < numbersTxt.Length; i++) {
            if (i < ints.Length) {
                numbersTxt[i].text = ints[i].ToString ();
            }
        }
    }
    #endregion
    #endregion

    public void Disconnect () {

        PhotonNetwork.Disconnect();
    }

    #region Control Callback
    /// <summary>
    /// Joins a random room as soon as the master server is reached, with no lobby step.
    /// </summary>
    public virtual void OnConnectedToMaster () {
        PhotonNetwork.JoinRandomRoom();
    }
    public virtual void OnJoinedLobby () {

    }
    void OnReceivedRoomListUpdate () {

    }
    /// <summary>
    /// With no room to join, this client creates "CasualTennisRoom" for up to four players and
    /// becomes its master client.
    /// </summary>
    public virtual void OnPhotonRandomJoinFailed () {
        PhotonNetwork.CreateRoom("CasualTennisRoom", new RoomOptions () {
            MaxPlayers = 4
        }, null);
    }
    void OnCreatedRoom () {

    }
    public virtual void OnFailedToConnectToPhoton (DisconnectCause cause) {

    }
    public void OnJoinedRoom () {
        // PhotonNetwork.Instantiate loads the prefab by name from a Resources folder, so matchData
        // must be a prefab stored there.
        PhotonNetwork.Instantiate (matchData.name, Vector3.zero, Quaternion.identity, 0);
        // The player count at the moment of joining, so the third player to join an otherwise
        // unchanged room gets 3.
        id = PhotonNetwork.room.playerCount;
        bool bl = PhotonNetwork.isMasterClient;
    }
    void OnDisconnectedFromPhoton () {

    }
    void OnLeftRoom () {

    }
    #endregion

    #region Connext Lobby
    public void Connect () {
        if (PhotonNetwork.connected == false) {
            // The game version is "1." plus the scene's build index. For example, index 2 gives
            // "1.2", and only clients with the same version are matched.
            PhotonNetwork.ConnectUsingSettings("1." + SceneManagerHelper.ActiveSceneBuildIndex);
        }
    }
    /// <summary>
    /// Objects named "MatchData(Clone)" are the instantiated copies of the MatchData prefab. Their
    /// view IDs are wrapped in TestJson because JsonUtility needs an object, not a bare list, at
    /// the root.
    /// </summary>
    void SendListViewID () {
        TestJson jsonObject = new TestJson();
        GameObject[] obs = UnityEngine.Object.FindObjectsOfType<GameObject>();
        foreach (GameObject ob in obs) {
            if (ob.name == "MatchData(Clone)") {
                jsonObject.op.Add(ob.GetComponent<PhotonView>().viewID);
            }
        }
        string json = JsonUtility.ToJson(jsonObject);
        GetComponent<PhotonView>().RPC("SendViewID", PhotonTargets.All, json);
    }
    [PunRPC]
    public void SendViewID (string json) {
        TestJson jsonObject = JsonUtility.FromJson<TestJson>(json);
        foreach (int a in jsonObject.op) {
            Debug.Log(a);
        }
    }
    void Update () {
        // From 30 seconds after startup, the master client runs this on every frame.
        if (PhotonNetwork.isMasterClient && Time.time > 30) {
            SendListViewID();
        }
        if (PhotonNetwork.connected == false) {
            text.text = "not connected";
        } else {
            text.text = "connected";
        }
        text.text = GetComponent<PhotonView>().viewID.ToString();
        PhotonViewId.text = "View Id: " + GetComponent<PhotonView>().viewID + ", Owner Id: " + GetComponent<PhotonView>().ownerId + ", Is mine: " + GetComponent<PhotonView>().isMine + " name: " + GetComponent<PhotonView>().name + "owner: " + GetComponent<PhotonView>().owner + " ";
    }
    #endregion
    #endregion
}
[System.Serializable]
public class TestJson {
    /// <summary>
    /// Wrapper that lets JsonUtility serialize the list of view IDs.
    /// </summary>
    public List<int> op = new List<int>();
}
