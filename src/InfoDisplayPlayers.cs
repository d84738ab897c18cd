using System;

/// <summary>
/// A club member's display data, stored as JSON under clubID/&lt;club&gt;/member/&lt;gameID&gt;.
/// </summary>
[Serializable]
public class InfoDisplayPlayers
{
    public string encodedAvt;
    public int mmr;
    public int rating;
    public string clubName;
    public string gid;
}
