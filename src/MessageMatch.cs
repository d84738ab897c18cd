/*
 * Serializable match message that carries two ClubWarInfo rosters, two clubs, four player slots
 * and a result next to the sender fields. The constructor creates an empty result, zeroes t1 and
 * t2, stamps timeCreated with the current UTC file time as a string and builds c with five empty
 * slots; c2 and the other fields stay unset. MessageNormal fills the sender fields the same way
 * Message does.
 */
using System;
using UnityEngine;
[Serializable]
public class MessageMatch {
    public SelfMessageType messageType;
    public string n;
    public string cl;
    public int co;
    public string encodedAvatar;
    public string gameID;
    public string keyMsg;
    public string message;
    public int numberPlayer;
    public int sC;
    public int pA;
    public int rating;
    public string timeCreated;
    public int sts;
    public MatchResult ms;
    public ClubWarInfo c;
    public ClubWarInfo c2;
    public Club club1;
    public Club club2;
    public int t1;
    public int t2;
    public SimpleInfo p1;
    public SimpleInfo p2;
    public SimpleInfo p3;
    public SimpleInfo p4;
    public string roomName;
    public bool join;
    public int team;
    public MessageMatch() {
        this.encodedAvatar = "";
        this.message = "";
        this.ms = new MatchResult();
        this.t1 = 0;
        this.t2 = 0;
        this.timeCreated = DateTime.UtcNow.ToFileTimeUtc().ToString();

        // ClubWarInfo reads GameManager.instance when it exists, so c takes the club identity at
        // the moment of construction.
        this.c = new ClubWarInfo();

    }

    public void MessageNormal(string message_) {
        this.encodedAvatar = GameManager.instance.EncodeAvatar(GameManager.instance.gameData.avatar);
        this.message = message_;
        this.n = GameManager.instance.gameData.myNickName;
        this.co = (int)GameManager.instance.gameData.myCountry;
        if (GameManager.instance.gameData.joinedClubs) {
            this.cl = GameManager.instance.gameData.club.name;
        } else {
            this.cl = "";
        }
        this.gameID = GameManager.instance.gameData.gameID;
        this.messageType = SelfMessageType.NormalText;
        this.rating = (int)GameManager.instance.gameData.myTennisLevel;
    }
}
