/*
 * Serializable record of status, level, rating, energy and score values with their maxima, plus a
 * MemberDamage list that the constructor starts empty rather than null.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class LegendTennisCoach {
    public string timeCreated;
    public int sts;
    public string timeDefeat;
    public int indx;
    public int currentLevel;
    public string clubID;
    public int ratting;
    public int maxRating;
    public int energy;
    public int maxEnergy;
    public int score;
    public int maxScore;
    public string legendI;
    public List<MemberDamage> members;
    public LegendTennisCoach() {
        this.members = new List<MemberDamage>();
    }
}
