/*
 * GameTT stores one game's two scores and whether P1 won, and MatchTT counts game winners to
 * decide the match. Equal scores or equal counts go to P2.
 */
using UnityEngine;

[System.Serializable]
public class GameTT
{
    public bool isP1Win;
    public int p1, p2;

    public GameTT(int a, int b)
    {
        p1 = a;
        p2 = b;
        if (a > b) isP1Win = true; else isP1Win = false;
    }

    public void Switch()
    {
        int tmp = p2;
        p2 = p1;
        p1 = tmp;
        isP1Win = !isP1Win;
    }
}        

[System.Serializable]
public class MatchTT
{
    public bool isP1Win;
    public GameTT[] g;

    public MatchTT(GameTT[] tmp)
    {
        int cn1, cn2;
        cn1 = cn2 = 0;
        // The array is new, but it holds the same GameTT objects, so Switch on one of them also
        // changes the caller's array.
        g = new GameTT[tmp.Length];
        for (int i = 0; i < tmp.Length; i++)
        {
            g[i] = tmp[i];
            if (g[i].isP1Win) cn1++; else cn2++;
        }
        if (cn1 > cn2) isP1Win = true; else isP1Win = false;
    }
}    
