/*
 * Serializable holder for two integers, R and Tie, with no behaviour.
 */
using System;
[Serializable]
public class LegendCoachBonus {
    public int R;
    public int Tie;
}
