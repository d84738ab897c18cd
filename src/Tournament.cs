/*
 * A serializable tournament record of name, location, type, surface, round count and match format,
 * each set from the constructor argument in the same position.
 */
using UnityEngine;

[System.Serializable]
public class Tournament
{
    public string name;
    public string city;
    public string country;
    public TournamentType type;
    public Surface surface;
    public int totalRound;
    public MatchFormat matchFormat;

    public Tournament(string na_, string ci_, string co_, TournamentType t_, Surface s_, int total_, MatchFormat formatMatch_)
    {
        name = na_;
        city = ci_;
        country = co_;
        type = t_;
        surface = s_;
        totalRound = total_;
        matchFormat = formatMatch_;
    }
}
