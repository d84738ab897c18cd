/*
 * Serializable item card whose constructor builds the next level from another card: level rises by
 * one, bonusRating doubles, and amount1 4 becomes 20 with goldCost 100.
 */
using System;
[Serializable]
public class PowerItemCard {
    public NamePowerItem name;
    public Star level;
    public int bonusRating;
    public int amount1;
    public int goldCost;
    public bool ableToCraft = true;

    public PowerItemCard(PowerItemCard tmp) {
        this.name = tmp.name;
        this.level = (Star)((int)tmp.level + 1);
        this.bonusRating = tmp.bonusRating * 2;
        this.amount1 = tmp.amount1 * 5;
        this.goldCost = this.amount1 * 5;
    }
}
