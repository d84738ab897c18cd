/*
 * ScoreSet holds one set's game counts for both sides, optional tiebreak points and whether P1
 * won. MatchResult bundles five of these with a set count, the winner and optional tournament
 * round data. Switch and InvertResult turn a result into the other player's view. ScoreSet is
 * written with BinaryFormatter and limited on reading by a binder, while MatchResult goes through
 * Unity's JsonUtility as UTF-8 JSON.
 */
using System;
using UnityEngine;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

[System.Serializable]
public class ScoreSet
{

    public bool p1Win;
    public bool tiebreak;
    public int s1, s2;
    public int t1, t2;
    /// <summary>
    /// P1 wins only with strictly more games, so 6-4 gives true and an equal score gives false.
    /// </summary>
    public ScoreSet(int aa, int bb)
    {
        tiebreak = false;
        s1 = aa;
        s2 = bb;
        p1Win = s1 > s2;
    }

    /// <summary>
    /// Resolves only the exact ScoreSet full name and ignores assemblyName; any other type name it
    /// is asked for throws SerializationException.
    /// </summary>
    private sealed class ScoreSetBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(ScoreSet).FullName) return typeof(ScoreSet);
            throw new SerializationException("Unexpected type: " + typeName);
        }
    }

    public static byte[] ObjectToByteArray(System.Object obj)
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (var ms = new MemoryStream())
        {
            bf.Serialize(ms, obj);
            return ms.ToArray();
        }
    }

    /// <summary>
    /// The bytes are written into the stream and the stream is rewound, because Deserialize reads
    /// from the current position; callers still cast the result to ScoreSet.
    /// </summary>
    public static System.Object ByteArrayToObject(byte[] arrBytes)
    {
        using (var memStream = new MemoryStream())
        {
            var binForm = new BinaryFormatter();
            binForm.Binder = new ScoreSetBinder();
            memStream.Write(arrBytes, 0, arrBytes.Length);
            memStream.Seek(0, SeekOrigin.Begin);
            var obj = binForm.Deserialize(memStream);
            return obj;
        }
    }

    /// <summary>
    /// The tiebreak points do not affect the winner, which s1 and s2 alone decide; 7-6 with a 5-7
    /// tiebreak is still a P1 win.
    /// </summary>
    public ScoreSet(int aa, int bb, int cc, int dd)
    {
        tiebreak = true;
        s1 = aa;
        s2 = bb;
        t1 = cc;
        t2 = dd;
        p1Win = s1 > s2;
    }

    public ScoreSet(ScoreSet s)
    {
        p1Win = s.p1Win;
        tiebreak = s.tiebreak;
        s1 = s.s1;
        s2 = s.s2;
        t1 = s.t1;
        t2 = s.t2;
    }

    /// <summary>
    /// Swaps both the game counts and the tiebreak counts and flips p1Win, so calling it twice
    /// restores the set.
    /// </summary>
    public void Switch()
    {
        int tmp = s2;
        s2 = s1;
        s1 = tmp;

        tmp = t2;
        t2 = t1;
        t1 = tmp;

        p1Win = !p1Win;
    }
}

[System.Serializable]
public class MatchResult
{
    public bool isP1Win;

    public int numberOfSets;
    public ScoreSet s1;
    public ScoreSet s2;
    public ScoreSet s3;
    public ScoreSet s4;
    public ScoreSet s5;

    public Player oponent;
    public int round;
    public int totalround;

    /// <summary>
    /// All five sets start as 0-0 and numberOfSets stays 0, so InvertResult can run on a new
    /// result.
    /// </summary>
    public MatchResult()
    {
        s1 = new ScoreSet(0, 0);
        s2 = new ScoreSet(0, 0);
        s3 = new ScoreSet(0, 0);
        s4 = new ScoreSet(0, 0);
        s5 = new ScoreSet(0, 0);
    }

    /// <summary>
    /// Flips the winner and every set, including the unused 0-0 sets beyond numberOfSets.
    /// </summary>
    public void InvertResult()
    {
        isP1Win = !isP1Win;
        s1.Switch();
        s2.Switch();
        s3.Switch();
        s4.Switch();
        s5.Switch();    
    }

    public static byte[] ObjectToByteArray(System.Object obj)
    {
        string str = JsonUtility.ToJson((MatchResult)obj);
        return System.Text.Encoding.UTF8.GetBytes(str);
    }

    public static MatchResult ByteArrayToObject(byte[] arrBytes)
    {
        return JsonUtility.FromJson<MatchResult>(System.Text.Encoding.UTF8.GetString(arrBytes));
    }

    public MatchResult(ScoreSet a, ScoreSet b, Player t = null)
    {
        numberOfSets = 2;
        s1 = a;
        s2 = b;
        s3 = new ScoreSet(0, 0);
        s4 = new ScoreSet(0, 0);
        s5 = new ScoreSet(0, 0);
        if (s1.s1 > s1.s2)
        {
            isP1Win = true;
        }
        else
        {
            isP1Win = false;
        }

        // Without an opponent, GameManager is not touched; with one, GameManager.instance and its
        // tournament data must exist.
        if (t == null) return;

        if (t != null)
        {
            oponent = t;
            round = GameManager.instance.gameData.currentRoundTournament;
            totalround = GameManager.instance.gameData.tournament.totalRound;                        
        }
    }

    /// <summary>
    /// Majority of three: two or more set wins give P1 the match.
    /// </summary>
    public MatchResult(ScoreSet a, ScoreSet b, ScoreSet c, Player t = null)
    {
        numberOfSets = 3;
        s1 = a;
        s2 = b;
        s3 = c;
        s4 = new ScoreSet(0, 0);
        s5 = new ScoreSet(0, 0);

        int tmp = 0;
        if (s1.p1Win) tmp++;
        if (s2.p1Win) tmp++;
        if (s3.p1Win) tmp++;
        if (tmp > 1) isP1Win = true; else isP1Win = false;

        if (t == null) return;

        oponent = t;
        round = GameManager.instance.gameData.currentRoundTournament;
        totalround = GameManager.instance.gameData.tournament.totalRound;     
    }

    public MatchResult(ScoreSet a, ScoreSet b, ScoreSet c, ScoreSet d, Player t = null)
    {
        // P1 needs three of the four sets, so a 2-2 split gives false.
        numberOfSets = 4;
        s1 = a;
        s2 = b;
        s3 = c;
        s4 = d;
        s5 = new ScoreSet(0, 0);

        int tmp = 0;
        if (s1.p1Win) tmp++;
        if (s2.p1Win) tmp++;
        if (s3.p1Win) tmp++;
        if (s4.p1Win) tmp++;
        if (tmp > 2) isP1Win = true; else isP1Win = false;

        if (t == null) return;

        oponent = t;
        round = GameManager.instance.gameData.currentRoundTournament;
        totalround = GameManager.instance.gameData.tournament.totalRound;
    }

    public MatchResult(ScoreSet a, ScoreSet b, ScoreSet c, ScoreSet d, ScoreSet e, Player t = null)
    {
        // Three set wins out of five are needed; for example, wins in sets 1, 3 and 5 give true.
        numberOfSets = 5;
        s1 = a;
        s2 = b;
        s3 = c;
        s4 = d;
        s5 = e;

        int tmp = 0;
        if (s1.p1Win) tmp++;
        if (s2.p1Win) tmp++;
        if (s3.p1Win) tmp++;
        if (s4.p1Win) tmp++;
        if (s5.p1Win) tmp++;
        if (tmp > 2) isP1Win = true; else isP1Win = false;

        if (t == null) return;

        oponent = t;
        round = GameManager.instance.gameData.currentRoundTournament;
        totalround = GameManager.instance.gameData.tournament.totalRound;
    }

    public MatchResult(MatchResult m)
    {
        // The ScoreSet objects are shared with m, so InvertResult on the copy also switches m's
        // sets, and isP1Win is left false.
        numberOfSets = m.numberOfSets;        
        s1 = m.s1;
        s2 = m.s2;
        s3 = m.s3;
        s4 = m.s4;
        s5 = m.s5;
        oponent = m.oponent;
    }

}                                
