/*
 * Season builds 22 WeekResult entries at indexes 1 to 22, leaves index 0 null, and locks some
 * weeks in early seasons. GetNextWeekOf walks forward to the next unlocked week and returns 23
 * when none is left.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WeekResult
{
    // 1->22
    public int nr;
    public bool locked;
    public int lockedBySeason;
    public string result;
    public int pointVariation;
    public bool isFinished;
    public Tournament tournament;
    public List<MatchResult> matches;
    public TournamentIcon iconTournament;
    public bool isPlaying;
    public bool isWin;
    public int toRound;
    public int season;    
    public int previousRank;
    public int newRank;
    public int previousPoint;
    public int newPoint;
    public int pointAward;
    public int previousPointAward;

    public WeekResult(int i)
    {
        nr = i;
        pointAward = 0;
        matches = new List<MatchResult>();
    }

    public WeekResult(int i, bool starting)
    {
        nr = i;
        pointAward = 0;
        isPlaying = true;
        matches = new List<MatchResult>();
    }

    public WeekResult(int i, int ss)
    {
        // Locks depend on the season ss. Weeks 3 and 9 stay locked through season 3, weeks 2, 7,
        // 15 and 16 through season 2, and weeks 6, 10, 13 and 19 in season 1. lockedBySeason holds
        // the first season in which the week opens.
        nr = i;
        pointAward = 0;
        if (i == 3 || i == 9)
        {
            if (ss <= 3)
            {
                locked = true;
                lockedBySeason = 4;                
            }
        }
        else
            if (i == 2 || i == 7 || i == 15 || i == 16)
        {
            if (ss <= 2)
            {
                locked = true;
                lockedBySeason = 3;                
            }
        }
        else
            if (i == 19 || i == 13 || i == 10 || i == 6)
        {
            if (ss <= 1)
            {
                locked = true;
                lockedBySeason = 2;
            }
        }
        
        matches = new List<MatchResult>();
    }

    /// <summary>
    /// Leaves every field at its default, including matches as null.
    /// </summary>
    public WeekResult(bool k)
    {

    }
}

[System.Serializable]
public class Season
{
    public int nr;
    public WeekResult[] weeks;

    public Season(int nr_)
    {
        nr = nr_;
        weeks = new WeekResult[23];
        for (int i = 1; i <= 22; i++)
        {
            weeks[i] = new WeekResult(i, nr);
        }
    }

    /// <summary>
    /// In season 1, GetNextWeekOf(1) skips locked weeks 2 and 3 and returns 4.
    /// </summary>
    public int GetNextWeekOf(int ko)
    {
        for(int i=ko+1;i<=22;i++)
        {
            if (weeks[i].locked == false) return i;
        }
        return 23;
    }
}
