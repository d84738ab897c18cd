/*
 * Serializable pair of integers, leagueID and totalWin, with no behaviour.
 */
using System;

[Serializable]
public class VerySimpleClubTotalWin {
    public int leagueID;
    public int totalWin;
}
