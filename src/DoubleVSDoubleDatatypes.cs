/*
 * Holds plain integer records marked Serializable so JsonUtility can convert them. The empty
 * constructors leave every field at zero.
 */
using UnityEngine;

[System.Serializable]
public class Vector2Int
{
    public int x;
    public int y;

    public Vector2Int()
    {

    }

    public Vector2Int(int xm, int ym)
    {
        x = xm;
        y = ym;
    }

    /// <summary>
    /// Scales both parts, so (2,3)*4 gives (8,12).
    /// </summary>
    public static Vector2Int operator *(Vector2Int v, int d)
    {
        return new Vector2Int(v.x * d, v.y * d);
    }
}

[System.Serializable]
public class Vector5int
{
    public int season;
    public int week;
    public int rankllTour;
    public int trophies;
    public int rankGlobal;

    public Vector5int()
    {

    }

    /// <summary>
    /// Arguments fill season, week, rankllTour, trophies and rankGlobal in that order.
    /// </summary>
    public Vector5int(int xm, int ym, int zm, int tm, int um)
    {
        season = xm;
        week = ym;
        rankllTour = zm;
        trophies = tm;
        rankGlobal = um;
    }
}


[System.Serializable]
public class Vector3TrophiesInfo
{
    public int x;
    public int y;
    /// <summary>
    /// Private and without SerializeField, so JsonUtility leaves it out. Only the constructor sets
    /// it.
    /// </summary>
    string timeCreated;

    public Vector3TrophiesInfo()
    {

    }

    public Vector3TrophiesInfo(int xm, int ym, string zm)
    {
        x = xm;
        y = ym;
        timeCreated = zm;
    }
}
