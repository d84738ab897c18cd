/*
 * Serializable record of the current set and total time, a Set for each of five sets, and paired
 * P1 and P2 Statistic values for each set and for the whole match.
 */
using System;
[Serializable]
public class MatchFact {
    public int currentSet;
    public float totalTime;
    public Set set1PBP;
    public Set set2PBP;
    public Set set3PBP;
    public Set set4PBP;
    public Set set5PBP;
    public Statistic s1StatsP1;
    public Statistic s1StatsP2;
    public Statistic s2StatsP1;
    public Statistic s2StatsP2;
    public Statistic s3StatsP1;
    public Statistic s3StatsP2;
    public Statistic s4StatsP1;
    public Statistic s4StatsP2;
    public Statistic s5StatsP1;
    public Statistic s5StatsP2;
    public Statistic matchStatsP1;
    public Statistic matchStatP2;
}
