/*
 * Defines the serializable records passed around for clubs and players. Member wraps a SimpleInfo
 * with a role, and ClubTotalWinDetail keeps a per-member ttW list together with its sum. Statistic
 * and the remaining classes only hold fields. ClubTotalWinDetail keeps totalWinning equal to the
 * sum of its members' info.ttW by recomputing it after each UpdateTTW. SimpleInfo is also what
 * Club reads for MMR, remains and tennisLevel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Member
{
    public SimpleInfo info;
    public RoleClub role;

    /// <summary>
    /// info is always allocated, so callers can write member.info fields straight away.
    /// </summary>
    public Member()
    {
        info = new SimpleInfo();
    }
}

[Serializable]
public class ClubTotalWinDetail
{
    public int totalWinning;
    public List<Member> members;
    public ClubTotalWinDetail()
    {
        totalWinning = 0;
        members = new List<Member>();
    }

    /// <summary>
    /// Resets the total and sums ttW over all members; an empty list gives 0.
    /// </summary>
    public void ReCalculate()
    {
        totalWinning = 0;
        foreach (var p in members)
        {
            totalWinning += p.info.ttW;
        }
    }

    /// <summary>
    /// The scan does not stop at the first hit, so with duplicate gameIDs the last one is updated.
    /// With no match, a new Member is built from EventController.instance.GetMySimpleInfo() with
    /// its ttW set to the argument. Either way the total is recomputed; for example, entries 4 and
    /// 6 with the 6 updated to 9 give 13.
    /// </summary>
    public void UpdateTTW(string gameID, int ttW)
    {
        Member exist = null;
        foreach (Member p in members)
        {
            if (p.info.gameID == gameID) exist = p;             
        }
        if (exist == null)
        {
            exist = new Member();
            exist.info = EventController.instance.GetMySimpleInfo();
            exist.info.ttW = ttW;
            members.Add(exist);
        }
        else
        {
            exist.info.ttW = ttW;
        }
        ReCalculate();
    }
}

[Serializable]
public class ClubTotalWinning
{
    public int totalWinning;
    public string name;
    public string id;
}

[Serializable]
public class PlayerWinning
{
    public string name;
    public int country;
    public string encodedAvt;
    public string id;
    public int totalWining;    
}

[Serializable]
public class SimpleInfo
{
    public string name;
    public string encodedAvt;
    public string gameID;
    public int tennisLevel;
    public int MMR;
    public int country;
    public string clubN;
    public bool v;
    public bool ic;
    public int avc;
    /// <summary>
    /// Club.Recalculate counts a member's MMR only when this is zero or below.
    /// </summary>
    public int remains;
    /// <summary>
    /// Summed into totalWinning by ClubTotalWinDetail.ReCalculate.
    /// </summary>
    public int ttW;
}

[Serializable]
public class Statistic
{
    /// <summary>
    /// Overall match counters; the tt, win and lose groups below repeat them for each court
    /// surface.
    /// </summary>
    public int totalMatch;
    public int win;
    public int lose;

    public int ttClay;
    public int winClay;
    public int loseClay;

    public int ttIndoor;
    public int winIndoor;
    public int loseIndoor;

    public int ttGrass;
    public int winGrass;
    public int loseGrass;

    public int ttHard;
    public int winHard;
    public int loseHard;

    public int firstServePercent; // %
    public int ace;
    public int firstServeWonPercent; // %
    public int secondServeWonPercent; // %
    public int winners;
    public int unforcedError;

    public int fastestServe; //km/h
    public int avgFirstServeSpeed; // km/h
    public int avgSecondServeSpeed; // km.h
    public int doubleFault;    
    public int breakingPointSaved; // %
    public int breakingPointConverted; // %

    public int returnGameWon; // %??
    public int firstServeReturnPointWon; // % toal
    public int secondServeReturnPointWon; // %total

    public int firstServe;
    public int totalServePoint;
    public int totalFirstServeWon;
    public int totalSecondServeWon;

    public int breakingPointFaced;
    public int totalServicedGamePlayed;
    public int totalServiceGameWon;

    public int totalReturnPoint;
    public int breakingPointOpportunities;
    public int totalReturnGame;
    public int returnPointWon;

    public int longestRally; 
}

[Serializable]
public class StatisticMatchFact
{
    private int firstServePercent;
    private int pointWonFirstServePercent;
    private int pointWonSecondServePercent;
    private int acePerMatch;
    private int doubleFaultPerMatch;
    private int unforcedErrorsPermatch;
    private int winnersPerMatch; // = winners/match
    private int fastestServeSpeed; // = speed of the fastest serve
    private int averageFirstServeSpeed;
    private int averageSecondServeSpeed;
}
