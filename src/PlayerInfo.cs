/*
 * PlayerInfo is the per-player record converted to UTF-8 JSON bytes and back with Unity's
 * JsonUtility, which writes its public serializable fields, including the arrays and lists. Reward
 * is a separate holder for a reward type, an amount and an index, and it carries no serialization
 * attribute.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerInfo
{
    public string name;
    public string nickName;
    public float tennisLevel;
    public int expLevel;
    public int country;
    public int FTFRank;
    public int MMR;
    public int money;
    /// <summary>
    /// PlayersOnline stores this value in its pos array and finds players by it.
    /// </summary>
    public int id;
    public int numDeskCard;
    public int ag;
    public int st;
    public int hd;
    public int remains;
    public int globalRank;
    public string encodedAvt;
    public int team;
    public string active;
    /// <summary>
    /// During tournaments, PlayersOnline.Push starts an AI position loop for players with this flag
    /// set.
    /// </summary>
    public bool isAI;
    public int bonus;
    public string gameId;
    public string nrDatabase;
    public int ttw;
    public int wttw; //week total win
    public int ws; // whole season wins.
    public int bws; // best whole season wins ever.
    public int mss; // max single streak ever
    public bool joinedClub;
    public string nameClub;
    public string clubID;
    public RoleClub role;
    public string timeJoined;
    public int avatarClub;
    public bool disConnected;
    public int[] desk; //store identify of card.
    public int[] powerItems;
    public int[] cups;
    public List<Vector5int> rankWeeks;
    public List<Vector3TrophiesInfo> trophiesMatches;
    public int celeRms;
    public TournamentIcon lastedWin; 

    public PlayerInfo()
    {
        // Every new instance starts with the name AI and a fixed encoded avatar string before any
        // other field is filled.
        name = "AI";

        var tmpAvatar = new AvatarInfo();
        encodedAvt = "0 -- 0 1 2 2 2 2 1 1 2 2 1 1 1 1 1 2 1 0 1 0 2 1 2 0 1 0 2 0 1";
    }

    /// <summary>
    /// obj must be a PlayerInfo, otherwise the cast throws InvalidCastException.
    /// </summary>
    public static byte[] ObjectToByteArray(System.Object obj)
    {
        string str = JsonUtility.ToJson((PlayerInfo)obj);
        return System.Text.Encoding.UTF8.GetBytes(str);
    }

    public static PlayerInfo ByteArrayToObject(byte[] arrBytes)
    {
        return JsonUtility.FromJson<PlayerInfo>(System.Text.Encoding.UTF8.GetString(arrBytes));
    }
}

public class Reward
{
    public RewardType type;
    public int amount;
    public int index;
    public Reward(RewardType t, int am, int ind)
    {
        type = t;
        amount = am;
        index = ind;
    }
}
