/*
 * Holds the data exchanged for online matches and tournament brackets, and each class converts to
 * UTF-8 JSON bytes and back with Unity's JsonUtility. TournamentOnlineObject.Init sizes the
 * bracket from MultiplayerManager's totalRoundOnlineTournament, R. The team and position arrays
 * get 2^R + 1 entries and the match list gets 2^R - 1. OnlineMatchesStatus then labels every match
 * with its round and slot. Init must run after MultiplayerManager.instance exists, because the
 * parameterless constructors leave these arrays null.
 */
using System.Collections.Generic;
using UnityEngine;

    [System.Serializable]
    public class ResultMatchMultiplayer
    {
        public MatchResult ms;
        public bool isWin;
        public int currentMoney;
        public int bonusMoney;
        public int currentMMR;
        public int bonusMMR;
        public Country countryOpponent;
        public string nameOpponent;
        public int numbersCelabratingGames;
        /// <summary>
        /// The match result is copied shallowly, with its winner; round info is dropped.
        /// </summary>
        public ResultMatchMultiplayer(MatchResult ms_, bool iW, int currM, int bonusMoney_, int currMMR, int bonMMR, Country countryOp, string na, int nrCelabrating_)
        {
            ms = new MatchResult(ms_);
            // The MatchResult copy constructor does not copy isP1Win, so without this line a P1
            // win would arrive as false.
            ms.isP1Win = ms_.isP1Win;
            isWin = iW;
            currentMoney = currM;
            bonusMoney = bonusMoney_;
            currentMMR = currMMR;
            bonusMMR = bonMMR;
            countryOpponent = countryOp;
            nameOpponent = na;
            numbersCelabratingGames = nrCelabrating_;
        }
    }

    [System.Serializable]
    public class MultiplayerMatchOnTournamentData
    {
        public int posI;
        public int posJ;
        public PlayerInfo p1;
        public PlayerInfo p2;
        public PlayerInfo p3;
        public PlayerInfo p4;
        public MatchResult ms;        
        public MatchStatus matchStatus = MatchStatus.NotStart;

        /// <summary>
        /// Only p1, p2 and ms are created here; p3 and p4 stay null.
        /// </summary>
        public MultiplayerMatchOnTournamentData()
        {
            p1 = new PlayerInfo();
            p2 = new PlayerInfo();
            ms = new MatchResult();
        }

        /// <summary>
        /// obj must be a MultiplayerMatchOnTournamentData, otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        public static byte[] ObjectToByteArray(System.Object obj)
        {
            string str = JsonUtility.ToJson((MultiplayerMatchOnTournamentData)obj);
            return System.Text.Encoding.UTF8.GetBytes(str);
        }

        public static MultiplayerMatchOnTournamentData ByteArrayToObject(byte[] arrBytes)
        {
            return JsonUtility.FromJson<MultiplayerMatchOnTournamentData>(System.Text.Encoding.UTF8.GetString(arrBytes));
        }
    }

[System.Serializable]
public class TournamentOnlineObject
{
    public bool isTournamentStarted;
    public TeamsInfoInTournament teamsTournamentInfo;
    public OnlineTournamentTeamsPosition teamsPosition;
    public OnlineMatchesStatus onlineMatchesStatus;

    public TournamentOnlineObject()
    {

    }

    public void Init()
    {
        // For example, with R = 3, 1 << 3 = 8, giving 9 team slots, 7 matches and 9 positions;
        // TeamsInfoInTournament leaves team slot 0 null.
        teamsTournamentInfo = new TeamsInfoInTournament((1<<MultiplayerManager.instance.totalRoundOnlineTournament)+1);
        onlineMatchesStatus = new OnlineMatchesStatus((1 << MultiplayerManager.instance.totalRoundOnlineTournament) - 1);
        teamsPosition = new OnlineTournamentTeamsPosition((1 << MultiplayerManager.instance.totalRoundOnlineTournament)+1);
    }

    public static byte[] ObjectToByteArray(System.Object obj)
    {
        string str = JsonUtility.ToJson((TournamentOnlineObject)obj);
        return System.Text.Encoding.UTF8.GetBytes(str);
    }

    public static TournamentOnlineObject ByteArrayToObject(byte[] arrBytes)
    {
        return JsonUtility.FromJson<TournamentOnlineObject>(System.Text.Encoding.UTF8.GetString(arrBytes));
    }

}

[System.Serializable]
public class OnlineMatchesStatus
{
    public MultiplayerMatchOnTournamentData[] listMatches;

    public OnlineMatchesStatus()
    {        
    }

    /// <summary>
    /// i must be at least 2^R - 1 for the labelling loop below to stay in range.
    /// </summary>
    public OnlineMatchesStatus(int i)
    {
        listMatches = new MultiplayerMatchOnTournamentData[i];
        for(int k = 0;k<i;k++)
        {
            listMatches[k] = new MultiplayerMatchOnTournamentData();
            listMatches[k].ms = new MatchResult();
        }
        // cn counts bracket slots across rounds. Round k has 2^(R-k) slots, because subtraction
        // binds tighter than <<, and each even slot j starts a match at index cn / 2. Each round
        // begins at an even cn, so cn / 2 is exact. With R = 2, round 0 slots 0 to 3 give match 0
        // at (0,0) and match 1 at (0,2), and round 1 slots 4 and 5 give match 2 at (1,0).
        int cn = 0;
        for(int k =0;k<MultiplayerManager.instance.totalRoundOnlineTournament;k++)
        {
            for(int j=0;j<(1<< MultiplayerManager.instance.totalRoundOnlineTournament - k);j++)
            {
                if ((j & 1) == 0)
                {
                    listMatches[cn / 2].posI = k;
                    listMatches[cn / 2].posJ = j;
                    listMatches[cn / 2].matchStatus = MatchStatus.NotReached;
                }
                cn++;
            }
        }
    }    
}

[System.Serializable]
public class TeamsInfoInTournament
{
    public Team[] teams;

    public TeamsInfoInTournament()
    {                
    }

    /// <summary>
    /// Slot 0 is left null, so indexes start at 1; n = 9 gives teams 1 to 8.
    /// </summary>
    public TeamsInfoInTournament(int n)
    {
        teams = new Team[n];        
        for(int i =1;i<teams.Length;i++)
        {
            teams[i] = new Team();            
        }
    }    
}

[System.Serializable]
public class Team
{
    /// <summary>
    /// Kept equal to ids.Count by every constructor and by Push.
    /// </summary>
    public int num;
    public List<int> ids;
    public Team()
    {
        num = 0;
        ids = new List<int>();
    }

    public Team(int id)
    {
        num = 1;
        ids = new List<int>();
        ids.Add(id);
    }

    public Team(int id1, int id2)
    {
        num = 2;
        ids = new List<int>();
        ids.Add(id1);
        ids.Add(id2);
    }

    public void Push(int id)
    {
        num++;
        ids.Add(id);
    }
}

[System.Serializable]
public class OnlineTournamentTeamsPosition
{
    public Pair[] tournamentTeamsPosition;

    /// <summary>
    /// Every entry starts with x and y at -1; this class has no parameterless constructor.
    /// </summary>
    public OnlineTournamentTeamsPosition(int i)
    {
        tournamentTeamsPosition = new Pair[i];
        for (int j = 0; j < i; j++)
        {
            tournamentTeamsPosition[j] = new Pair();
            tournamentTeamsPosition[j].x = -1;
            tournamentTeamsPosition[j].y = -1;
        }
    }
}
