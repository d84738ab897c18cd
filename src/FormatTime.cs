/*
 * Holds four integers that the constructor assigns in order, without validation or normalization.
 */
using System;
using UnityEngine;

[Serializable]
public class FormatTime
{
    public int d, h, m, s;

    public FormatTime(int a, int b, int c, int o)
    {
        d = a;
        h = b;
        m = c;
        s = o;
    }
}
