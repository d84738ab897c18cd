/*
 * Serializable chat message. The constructor starts with an empty avatar and text and stamps
 * timeCreated with the current UTC file time as a decimal string. MessageNormal then fills the
 * sender's details from GameManager's game data and sets the type to NormalText.
 */
using System;
using UnityEngine;
[Serializable]
public class Message {
    public SelfMessageType messageType;
    public string n;
    public string cl;
    public int co;
    public string encodedAvatar;
    public string gameID;
    public string keyMsg;
    public string message;
    public string systemID;
    public int rating;
    public string timeCreated;
    public Message() {
        this.encodedAvatar = "";
        this.message = "";
        this.timeCreated = DateTime.UtcNow.ToFileTimeUtc().ToString();
    }

    public void MessageNormal(string message_) {
        this.encodedAvatar = GameManager.instance.EncodeAvatar(GameManager.instance.gameData.avatar);
        this.message = message_;
        this.n = GameManager.instance.gameData.myNickName;
        this.co = (int)GameManager.instance.gameData.myCountry;
        // cl stays an empty string, not null, for a player without a club.
        if (GameManager.instance.gameData.joinedClubs) {
            this.cl = GameManager.instance.gameData.club.name;
        } else {
            this.cl = "";
        }
        this.gameID = GameManager.instance.gameData.gameID;
        this.messageType = SelfMessageType.NormalText;
        // The tennis level is truncated, so 12.9 becomes 12.
        this.rating = (int)GameManager.instance.gameData.myTennisLevel;
    }
}
