/*
 * Declares a public Required integer and a private int array named ties.
 */
using UnityEngine;

public class TiesOfTournament
{
    public int Required;
    private int[] ties;

    public TiesOfTournament()
    {

    }
}
