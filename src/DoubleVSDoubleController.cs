/*
 * Runs 2vs2 team matchmaking on the Photon master client and shares the result with every client.
 * Update calls MatchPair about once every 60 frames. MatchPair pairs up neighbouring occupied
 * player slots into teams, then matches two waiting teams when at least one member is human. Each
 * match starts a coroutine that sends a start RPC for each of the four players.
 * OnPhotonSerializeView sends the whole pair table as JSON, and receivers replace their copy with
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds nine pairs, but the controller's loops only touch indices 1 to 8, so pairs[0] is never
/// read or written there.
/// </summary>
[System.Serializable]
public class DoubleOnline {
    public Pair[] pairs;

    public DoubleOnline()
    {
        pairs = new Pair[9];
        for (int i = 0; i < pairs.Length; i++) pairs[i] = new Pair();
    }
}

public class DoubleVSDoubleController : Photon.MonoBehaviour
{
    public static DoubleVSDoubleController instance;

    public void Awake()
    {
        instance = this;
    }

    public DoubleOnline doubleOnlineObject;

    public void Init() {
        doubleOnlineObject = new DoubleOnline();
    }

    /// <summary>
    /// Returns the first pair from index 1 up that is established and contains the id. If no pair
    /// holds it, the result is 1.
    /// </summary>
    public int PairOfMineId (int id)
    {
        for (int i = 1; i < doubleOnlineObject.pairs.Length; i++)
        {
            if (doubleOnlineObject.pairs[i].status != PairStatus.notEstablished && (doubleOnlineObject.pairs[i].x == id || doubleOnlineObject.pairs[i].y == id))
            {
                return i;
            }
        }
        return 1;
    }

    void Start()
    {

    }

    public void MatchPair()
    {
        PlayersOnline pOL = MultiplayerManager.instance.playersOnlineObject;

        // Slot i belongs to pair (i+1)/2, so slots 1 and 2 go to pair 1 and slot 5 goes to pair 3.
        // A pair with a free slot is reset to notEstablished.
        for (int i = 1; i < pOL.available.Length; i++)
        {
            if (pOL.available[i])
            {
                doubleOnlineObject.pairs[(i + 1) / 2].status = PairStatus.notEstablished;
            }
        }

        // Pair i covers slots 2i-1 and 2i, so pair 3 covers slots 5 and 6. It is rebuilt from
        // those slots' pos values only when both slots are occupied. The new Pair starts as
        // notMatched with pairToMatchWith set to 0.
        for (int i = 1; i < 9; i++)
        {
            if (doubleOnlineObject.pairs[i].status == PairStatus.notEstablished){
                if (!pOL.available[(i-1)*2+1] && !pOL.available[(i-1)*2+2])
                {
                    doubleOnlineObject.pairs[i] = new Pair(pOL.pos[(i-1)*2+1], pOL.pos[(i-1)*2+2]);
                }
            }
            
        }

        // Both statuses are checked again on each pass, so a pair matched earlier in the loop is
        // skipped afterwards. For example, once pairs 2 and 5 match at i=2, j=5, the later pass at
        // i=5 finds them Matched.
        for (int i = 1; i < 9; i++)
        {
            for (int j = 1; j < 9; j++)
            {
                if (i != j && doubleOnlineObject.pairs[i].status == PairStatus.notMatched && doubleOnlineObject.pairs[j].status == PairStatus.notMatched)
                {
                    // Two teams are matched only when one of them has a human player.
                    if (!MultiplayerManager.instance.playersOnlineObject.playersInfos[MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(doubleOnlineObject.pairs[i].x)].isAI
                        || !MultiplayerManager.instance.playersOnlineObject.playersInfos[MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(doubleOnlineObject.pairs[i].y)].isAI
                        || !MultiplayerManager.instance.playersOnlineObject.playersInfos[MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(doubleOnlineObject.pairs[j].x)].isAI
                        || !MultiplayerManager.instance.playersOnlineObject.playersInfos[MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(doubleOnlineObject.pairs[j].y)].isAI)
                    {
                        doubleOnlineObject.pairs[i].status = PairStatus.Matched;
                        doubleOnlineObject.pairs[j].status = PairStatus.Matched;
                        doubleOnlineObject.pairs[i].pairToMatchWith = j;
                        doubleOnlineObject.pairs[j].pairToMatchWith = i;

                        StartCoroutine(StartMatch2vs2CR(i,j));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits one second, then sends Start2vs2Match to all clients once for each of the four player
    /// ids.
    /// </summary>
    IEnumerator StartMatch2vs2CR(int i, int j)
    {
        yield return new WaitForSeconds(1);
        MultiplayerManager.instance.GetComponent<PhotonView>().RPC("Start2vs2Match", PhotonTargets.All, doubleOnlineObject.pairs[i].x);
        MultiplayerManager.instance.GetComponent<PhotonView>().RPC("Start2vs2Match", PhotonTargets.All, doubleOnlineObject.pairs[i].y);
        MultiplayerManager.instance.GetComponent<PhotonView>().RPC("Start2vs2Match", PhotonTargets.All, doubleOnlineObject.pairs[j].x);
        MultiplayerManager.instance.GetComponent<PhotonView>().RPC("Start2vs2Match", PhotonTargets.All, doubleOnlineObject.pairs[j].y);
    }

    private void Update()
    {
        if (!MultiplayerManager.instance.is2vs2) return;
        if (!PhotonNetwork.isMasterClient) return;        
        // Runs on frames 1, 61, 121 and so on.
        if (Time.frameCount % 60 == 1)
        {
            MatchPair();
        }
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (!MultiplayerManager.instance.is2vs2) return;
        if (stream.isWriting)
        {            
            stream.SendNext(JsonUtility.ToJson(doubleOnlineObject));
        }
        else
        {
            // The received table replaces the local object outright.
            doubleOnlineObject = JsonUtility.FromJson<DoubleOnline>((string)stream.ReceiveNext());
        }
    }
}
