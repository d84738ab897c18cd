/*
 * Pairs two integers with a TournamentType; PlayerInfo and WeekResult both hold one.
 */
using System;
using UnityEngine;

[Serializable]
public class TournamentIcon
{
    public int i, j;
    public TournamentType type;
    public TournamentIcon(int a, int b, TournamentType t)
    {
        i = a;
        j = b;
        type = t;
    }
}
