using System;
using UnityEngine;

/// <summary>
/// Default values set in the constructor apply only when the object is built in code, not when
/// Unity deserializes an existing asset.
/// </summary>
[Serializable]
public class Staff
{
    /// <summary>
    /// Arguments map to days, hours, minutes and seconds, so the default negotiation lasts 2
    /// minutes 20 seconds.
    /// </summary>
    public FormatTime negotiationTime = new FormatTime(0, 0, 2, 20);
    public AdditionInfo addiInfo = AdditionInfo.No;
    public Sprite av;
    public StaffType type;
    public string name;
    public Country country;
    public Star star;
    public StaffBonusType bonusType;
    public float bonus;
    public int contractDuration;
    public int salaryPercentPerMatch;
    public int hireMoney;
    public int goldReduceNegotiating; // to decrease negotiation time
    public int requireRank; // to be tennis trainging
    public int requireLvl;
    public string additionalInfo; // this can't be modified in game. I use it to bind a profile photo.
    public Sprite icon;
    public Sprite bonusIcon;
    public Sprite countryIcon;

    public Staff()
    {
        name = "ABC";
        country = Country.Botswana;
        star = Star.One;
        contractDuration = 12;
        salaryPercentPerMatch = 2;
        hireMoney = 120;
    }
}
