/*
 * Club holds a club's profile, its member list and its score totals, and ClubInfoSimple is a flat
 * snapshot of a few of those fields. The combined score is derived from the members, not stored on
 * its own. Recalculate rebuilds numMember, scoreTeam and score from the members, and Leave calls
 * it. AddMember and UpdateScoreMember do not call it, so callers must run Recalculate afterwards
 * for the totals to match the list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


[Serializable]
public class Club
{
    public string id;
    public string name;
    public int avatar;
    public int w; // wins
    public int tm; // total match
    public ClubType clubType;
    public int requiredTrophies;
    public int numMember;
    public int score;
    public int scoreTeam;
    public int scoreTitan;
    public int scoreWar;
    public Country region;
    public string leader;
    public string leaderGameID;
    public string describe;
    public int numbers; // club icon.
    public int maximumMember;
    public string keyClub;
    public List<Member> members;

    public int lW;
    public int t;
    public int lI;
    public int a, b, c, d, e, f, g;
    public int at, bt, ct, dt, et, ft, gt;

    [Serializable]
    public class BoostClub
    {
        public int a, b, c, d, e;
    }
    public BoostClub B;

    public int[] Ls;
    public int[] As;

    /// <summary>
    /// Sets up an empty members list and a new B, fills Ls with ten zeros and As with twenty
    /// entries of 1000, so a new club never has null collections.
    /// </summary>
    public Club()
    {
        members = new List<Member>();
        B = new BoostClub();
        B.c = 0;
        Ls = new int[10];
        As = new int[20];
        for (int i = 0; i < 10; i++)
        {
            Ls[i] = 0;
        }
        for (int i = 0; i < 20; i++)
        {
            As[i] = 1000;
        }
    }

    /// <summary>
    /// Reorders members in place by descending tennisLevel, sums the first five levels and
    /// integer-divides by 5; for levels 9, 8, 7, 6, 5, 4 that is 35 / 5 = 7.
    /// </summary>
    public int Get5BestAverage()
    {
        int ts = 0;
        members.Sort(delegate (Member x, Member y)
        {
            return y.info.tennisLevel.CompareTo(x.info.tennisLevel);
        });
        int cn = 0;
        foreach (Member p in members)
        {
            if (cn == 5) break;
            ts += p.info.tennisLevel;
            cn++;
        }
        return ts / 5;
    }

    /// <summary>
    /// Rebuilds the list without every member whose gameID matches, so duplicates are all removed
    /// and an unknown ID leaves the list unchanged; the totals are then refreshed.
    /// </summary>
    public void Leave(string gameID)
    {
        List<Member> tmp = new List<Member>();
        foreach (Member p in members)
        {
            if (p.info.gameID != gameID) tmp.Add(p);
        }
        members = tmp;
        Recalculate();
    }

    /// <summary>
    /// Only members with remains at or below zero add their MMR to scoreTeam. For example, MMR 100
    /// with remains 0 and MMR 200 with remains 3 give scoreTeam 100. score then adds scoreTitan and
    /// scoreWar.
    /// </summary>
    public void Recalculate()
    {
        int t = 0;
        numMember = members.Count;
        foreach (Member p in members)
        {
            if(p.info.remains <= 0)
            t += p.info.MMR;        
        }
        scoreTeam = t;
        score = scoreTeam + scoreTitan + scoreWar;
    }

    /// <summary>
    /// Changes MMR on every member with this ID but leaves scoreTeam and score unchanged until
    /// Recalculate runs.
    /// </summary>
    public void UpdateScoreMember(string id, int score)
    {
        foreach (Member p in members)
        {
            if(p.info.gameID == id)
            {
                p.info.MMR = score;
            }
        }
    }

    /// <summary>
    /// The leader name is matched against info.gameID, while members are matched against id. Each
    /// matching member gets the info object itself assigned by reference.
    /// </summary>
    public void UpdateInfoMembers(string id, SimpleInfo info)
    {
        if(leaderGameID == info.gameID)
        {
            leader = info.name;
        }
        foreach (Member p in members)
        {
            if (p.info.gameID == id)
            {
                p.info = info;
            }
        }
    }

    public void AddMember(Member tmp)
    {
        members.Add(tmp);
    }
}

[System.Serializable]
public class ClubInfoSimple
{
    public int av;
    public int av2;
    public string name;
    public string id;
    public int score;
    public string leader;
    public int ttW;

    /// <summary>
    /// ttW comes from GameManager's global game data rather than from the club, so
    /// GameManager.instance must exist; av2 is left at zero.
    /// </summary>
    public ClubInfoSimple(Club tmp)
    {
        name = tmp.name;
        av = tmp.avatar;
        id = tmp.id;
        score = tmp.score;
        leader = tmp.leader;
        ttW = GameManager.instance.gameData.clubTotalWinningValue;
    }

    public ClubInfoSimple()
    {

    }
}
