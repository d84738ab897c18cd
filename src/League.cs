/*
 * Serializable record of a creation time string, timeLeague and index.
 */
using System;

[Serializable]
public class League {
    public string timeCreated;
    public int timeLeague = 518400;
    public int index;

}
