/*
 * Tracks a two-player team by player ids x and y. Its status moves from notEstablished to
 * notMatched once both members have accepted.
 */
using UnityEngine;

[System.Serializable]
public class Pair
{
    public int x;
    public int y;
    public bool acceptX;
    public bool acceptY;
    public int pairToMatchWith;
    public int previousPairToMatchWith;

    public PairStatus status;

    /// <summary>
    /// Both accept flags start true, so the first Accept call sets the status to notMatched,
    /// whatever id it is given.
    /// </summary>
    public Pair()
    {
        status = PairStatus.notEstablished;
        acceptX = true;
        acceptY = true;
        previousPairToMatchWith = 0;
    }

    public void Accept(int id)
    {
        if (x == id)
        {
            acceptX = true;
        }
            
        if (y == id)
        {
            acceptY = true;
        }
            

        if (acceptX && acceptY)
        {
            status = PairStatus.notMatched;
        }
    }

    /// <summary>
    /// The accept flags stay false here, and the status is set straight to notMatched.
    /// </summary>
    public Pair(int xm, int ym)
    {
        x = xm;
        y = ym;
        status = PairStatus.notMatched;
    }
}
