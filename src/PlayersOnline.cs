/*
 * Tracks player slots 1 to n in three parallel arrays: availability flags, PlayerInfo records and
 * player IDs. Init must be called before any other method, and slot 0 is never searched.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayersOnline
{
    public bool[] available;
    public PlayerInfo[] playersInfos;
    public int[] pos;

    public PlayersOnline()
    {        
    }

    /// <summary>
    /// Only occupied slots are checked; the method returns 0 when none holds the ID, which no real
    /// slot uses.
    /// </summary>
    public int PositionOfPlayerWithID(int id)
    {
        for(int i = 1;i<pos.Length;i++)
        {
            if(!available[i]&&pos[i]==id)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns -1 when every slot from 1 to n is taken.
    /// </summary>
    public int GetSmallestAvailablePosition()
    {
        for (int i = 1; i < pos.Length; i++)
        {
            if (available[i])
            {
                return i;
            }
        }
        return -1;
    }

    public void Push(PlayerInfo p)
    {
        Debug.Log("push " + p.name);
        int pos = GetSmallestAvailablePosition();
        // A full table drops the player without any error.
        if (pos == -1) return;
        playersInfos[pos] = p;
        available[pos] = false;
        this.pos[pos] = p.id;

        if (MultiplayerManager.instance.is2vs2)
        {
            // (pos + 1) / 2 maps slots 1 and 2 to pair 1 and slots 3 and 4 to pair 2, and that
            // pair is marked not established.
            DoubleVSDoubleController.instance.doubleOnlineObject.pairs[(pos + 1) / 2].status = PairStatus.notEstablished;
        }
        if (p.isAI)
        {
            if (MultiplayerManager.instance.isTournament || MultiplayerManager.instance.isTournament2vs2)
                MultiplayerManager.instance.StartLoopChangePosAI(p.id);    
        }
    }

    //0-n: n+1 players
    public void Init(int n)
    {
        available = new bool[n + 1];
        for(int i = 0;i< available.Length;i++)
        {
            available[i] = true;
        }
        playersInfos = new PlayerInfo[n+1];
        for(int i =0;i<playersInfos.Length;i++)
        {
            playersInfos[i] = new PlayerInfo();
        }
        pos = new int[n + 1];
    }
}
