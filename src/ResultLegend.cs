/*
 * Serializable result record with index, level, text fields and integer array rw.
 */
using System;
[Serializable]
public class ResultLegend {
    public int index;
    public int lvl;
    public string perfomace;
    public string yourDamage;
    public string topPlayer1;
    public string topPlayer2;
    public string topPlayer3;
    public int[] rw;
}
