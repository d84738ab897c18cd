/*
 * Serializable record pairing a name with a money amount and two integer percentages.
 */
using UnityEngine;

[System.Serializable]
public class AvatarInfo2
{
    public string name;
    public int moneyToChange;
    public int percentMatchRevenueIncrease;
    public int percentNegotiatingTimeReduct;
}
