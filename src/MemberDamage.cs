/*
 * Serializable record of four strings plus damage and energy integers.
 */
using System;
[Serializable]
public class MemberDamage {
    public string gameID;
    public string eA;
    public string n;
    public int damage;
    public int energy;
    public string t;
}
