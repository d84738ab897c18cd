/*
 * Keeps a serializable roster of slots, where m holds members and fi holds each slot's state: 0
 * empty, 1 set by Push with a member, 2 set by Fill. The constructor copies the club id, name, ct
 * and tl from GameManager when it exists and makes five empty slots; LegendMatch replaces them
 * with ten. Push and Fill both recompute sum right after changing a slot. The loops run over
 * m.Length but also index fi, so the two arrays must keep the same length.
 */
using System;
[Serializable]
public class ClubWarInfo {
    public int av;
    public string id;
    public string n;
    public int ct;
    public int tl;
    public int avr5;
    public SimpleInfo[] m;
    public int[] fi;
    public int sum;
    public int team;

    /// <summary>
    /// True only when no slot is still 0; with zero slots it returns true.
    /// </summary>
    public bool isReady() {
        for (int i = 0; i < this.m.Length; i++) {
            if (this.fi[i] == 0) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Example: states 1, 2, 2, 0, 0 with levels 30, 40 and 50 in the first three slots give 90
    /// here, 1 from Count and 120 in sum after Calculate.
    /// </summary>
    public int TotalRattingNotByMember() {
        int total = 0;
        for (int i = 0; i < this.m.Length; i++) {
            if (this.fi[i] == 2) {
                total += this.m[i].tennisLevel;
            }
        }
        return total;
    }
    public int Count() {
        int total = 0;
        for (int i = 0; i < this.m.Length; i++) {
            if (this.fi[i] == 1) {
                total++;
            }
        }
        return total;
    }
    public void Calculate() {
        this.sum = 0;
        for (int i = 0; i < this.m.Length; i++) {
            if (this.fi[i] == 1 || this.fi[i] == 2) {
                this.sum += this.m[i].tennisLevel;
            }
        }
    }
    public ClubWarInfo() {
        // Without a club, id and n stay null while ct and tl are still copied.
        if (GameManager.instance != null && GameManager.instance.gameData != null) {
            if (GameManager.instance.gameData.joinedClubs) {
                this.id = GameManager.instance.gameData.club.id;
            }
            this.ct = GameManager.instance.gameData.clubCountry;
            this.tl = GameManager.instance.gameData.clubTL;
            if (GameManager.instance.gameData.joinedClubs) {
                this.n = GameManager.instance.gameData.club.name;
            }
        }
        this.m = new SimpleInfo[5];
        this.fi = new int[5];
        this.sum = 0;

        for (int i = 0; i < 5; i++) {
            this.fi[i] = 0;
        }
    }

    public void LegendMatch() {
        if (GameManager.instance != null && GameManager.instance.gameData != null) {
            this.id = GameManager.instance.gameData.club.id;
            this.ct = GameManager.instance.gameData.clubCountry;
            this.tl = GameManager.instance.gameData.clubTL;
            this.n = GameManager.instance.gameData.club.name;
        }
        this.m = new SimpleInfo[10];
        this.fi = new int[10];
        this.sum = 0;

        for (int i = 0; i < 10; i++) {
            this.fi[i] = 0;
        }
    }
    /// <summary>
    /// i must be below the slot count, 5 or 10, or the array access throws.
    /// </summary>
    public void Push(int i, SimpleInfo t) {
        this.m[i] = t;
        this.fi[i] = 1;
        Calculate();
    }
    public void Fill(int i) {
        this.fi[i] = 2;
        Calculate();
    }
}
