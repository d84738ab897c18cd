/*
 * Handles leaving a club, posting chat and system messages, saving player profiles, and
 * subscribing to leaderboards, all through the Firebase Realtime Database. Most calls get their
 * reference from getDBRmessage; profile saves and reads use getDatabaseReferenceWithName instead.
 * Each message gets a key from Push, is turned into JSON with JsonUtility, and is written with its
 * type code in one UpdateChildrenAsync call; club chat also writes totalMsg there. Leaderboard Add
 * methods attach ValueChanged handlers to queries capped at 100 entries. Continent handlers store
 * each snapshot on EventController2 and redraw only when a view selector holds their value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase;
using Firebase.Database;
using Firebase.Unity.Editor;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public partial class GameManager : MonoBehaviour
{
    public void LeaveClub()
    {
        // In the editor, the default app's database URL is set before any reference is taken from
        // it, the same step getDBRmessage performs.
        if (Application.isEditor)
        {
            FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://realtime-db.example/");
        }
        FirebaseDatabase.DefaultInstance.GetReferenceFromUrl("https://realtime-db.example/");

        // Runs first, while gameData still holds the player's club membership and winnings.
        SubTotalWinningWhenLeaveClub();

        // Posted before club.Leave runs, so gameData.club.id still points at the club being left.
        // The message and the incremented totalMsg are written into that club's node.
        SendSystemMessage(ColorText(codeVersion, instance.gameData.myNickName) + " has left the clan.");

        instance.gameData.club.Leave(instance.gameData.gameID);

        // Writes the club object after Leave has changed it, so the stored club reflects the
        // departure.
        SaveClubInfo(instance.gameData.club);

        // Both chat counters return to zero, so a club joined later starts counting messages
        // afresh.
        instance.gameData.initNrChatClub = 0;
        instance.gameData.currentTotalMsg = 0;

        // DestroyImmediate removes the child at once, so childCount falls on each pass and the
        // loop ends. Unity's deferred Destroy would leave childCount unchanged within this frame
        // and the loop would never finish.
        while (EventController.instance.contentClubMessage.transform.childCount > 0)
        {
            DestroyImmediate(EventController.instance.contentClubMessage.transform.GetChild(0).gameObject);
        }

        instance.gameData.clubTotalWinningValue = -1;

        // These flags are cleared before the subscription, UI and save calls below, so each of
        // those calls sees the player as outside any club.
        instance.gameData.joinedClubs = false;
        instance.gameData.isInChatClub = false;

        instance.ListLastedMessage(interLastest);

        // Both club panels are hidden here. ClubsClick then runs with joinedClubs already false.
        EventController.instance.inClubPanel.gameObject.SetActive(false);
        EventController.instance.notInClubPanel.gameObject.SetActive(false);

        SubHandleClubDataChange();
        SubHandleClubWarMessage();

        EventController.instance.ClubsClick();

        EventController2.instance.leaveClub.gameObject.SetActive(false);

        // Runs after every field above has been reset, so the cloud save and the local save both
        // record the state after leaving.
        SaveOnCloud(true);
        SaveGameData();
    }

    // *********************************    FIREBASE    *********************************
    public DatabaseReference getDatabaseReferenceWithName(string s, bool isFacebook)
    {
        if (isFacebook)
        {
            return FirebaseDatabase.DefaultInstance.GetReferenceFromUrl("https://realtime-db.example/");
        }
        else
        {
            if (s[0] == 'A')
            {
                return FirebaseDatabase.DefaultInstance.GetReferenceFromUrl("https://realtime-db.example/");
            }
        }

        return null;
    }

    /// <summary>
    /// The shared reference for chat, club, leaderboard and most profile calls. In the editor, it
    /// sets the default app's URL before every lookup.
    /// </summary>
    public DatabaseReference getDBRmessage()
    {
        if (Application.isEditor)
        {
            FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://realtime-db.example/");
        }

        return FirebaseDatabase.DefaultInstance.GetReferenceFromUrl("https://realtime-db.example/");
    }

    /// <summary>
    /// Stores the whole PlayerInfo as a single JSON string under gameID/&lt;gameId&gt;, not as a
    /// tree of fields. Readers must therefore parse the node's value.
    /// </summary>
    public void SaveAnyPlayerInfoOnCloud(PlayerInfo p)
    {
        DatabaseReference dbRmessage;
        dbRmessage = getDBRmessage();
        dbRmessage.Child("gameID").Child(p.gameId).SetValueAsync(JsonUtility.ToJson(p));
    }

    /// <summary>
    /// Only runs when isUseFacebook is false; with it true, nothing is written. The gameId both
    /// chooses the reference, through its first character, and names the child node.
    /// </summary>
    public void SaveMyPlayerInfoOnCloud(PlayerInfo p, bool isUseFacebook, bool activeNow)
    {
        if (isUseFacebook == false)
        {
            string key = p.gameId;

            DatabaseReference dbRmessage = getDatabaseReferenceWithName(key, false);

            // active holds either the literal "Now" or a UTC timestamp. The timestamp comes from
            // ToFileTimeUtc, a count of 100-nanosecond ticks in Windows file-time format, written
            // as a decimal string.
            if (activeNow)
            {
                p.active = "Now";
            }
            else
            {
                p.active = DateTime.UtcNow.ToFileTimeUtc().ToString();
            }

            // SetValueAsync replaces the whole node with the JSON string, so fields missing from p
            // do not survive from an earlier save.
            dbRmessage.Child("gameID").Child(key).SetValueAsync(JsonUtility.ToJson(p));
        }
    }

    public void GetAPlayerInfoOnCloudWithFacebookID(string s)
    {
        // The read runs as a background continuation. Only a completed, non-faulted task reaches
        // the snapshot handling.
        getDatabaseReferenceWithName(s, true).Child("facebookID").Child(s).GetValueAsync().ContinueWith(task =>
        {
            if (!task.IsFaulted && task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                int i = 0;
                foreach (var childSnapshot in snapshot.Children)
                {
                    i = i + 1;
                    IDictionary gameData = (IDictionary)childSnapshot.Value;
                }
            }
        });
    }

    public void GetAPlayerInfoOnCloudWithGameID(string s)
    {
        // Reads gameID/<s> from the reference that getDatabaseReferenceWithName chooses for s. The
        // continuation runs after the read finishes, so tmpPlayerInfo is set some time after this
        // method has returned.
        getDatabaseReferenceWithName(s, false).Child("gameID").Child(s).GetValueAsync().ContinueWith(task =>
        {
            if (!task.IsFaulted && task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                int i = 0;
                foreach (DataSnapshot childSnapshot in snapshot.Children)
                {
                    i = i + 1;
                    IDictionary gameData = (IDictionary)childSnapshot.Value;
                }
                // SaveMyPlayerInfoOnCloud stores the profile as one JSON string, a node without
                // children, so it is read back from the value, as ShowInfoPlayer does. An absent
                // node is passed over, as the loop above passes over it.
                if (snapshot.Value != null)
                    tmpPlayerInfo = JsonUtility.FromJson<PlayerInfo>(snapshot.Value.ToString());
            }
        });
    }

    /// <summary>
    /// Like SendSystemMessage, but written to the club's messagesClubWar list. The update paths are
    /// relative to that list, and no totalMsg counter is written.
    /// </summary>
    public void SendSystemMessageToClubWars(string s, string systemID)
    {
        Message message = new Message();
        message.MessageNormal(s);
        message.messageType = SelfMessageType.System;
        message.systemID = systemID;

        var dbRmessage = getDBRmessage();

        // Push().Key creates a unique, time-ordered key on the client without writing anything.
        // The node appears only when UpdateChildrenAsync below writes it.
        string key = dbRmessage.Child("clubID").Child(gameData.club.id).Child("messagesClubWar").Push().Key;
        message.keyMsg = key;

        //timeStamp Current
        message.timeCreated = DateTime.UtcNow.ToFileTimeUtc().ToString();

        Dictionary<string, System.Object> childUpdates = new Dictionary<string, System.Object>();
        // data holds the message's JSON and type holds the numeric MessageType as a string. A
        // reader needs both children under the same key.
        childUpdates["/" + key + "/data"] = JsonUtility.ToJson(message);
        childUpdates["/" + key + "/type"] = ((int)MessageType.ClubMessage).ToString();

        dbRmessage.Child("clubID").Child(gameData.club.id).Child("messagesClubWar").UpdateChildrenAsync(childUpdates);
    }

    /// <summary>
    /// Posts a system message to the club's chat with an empty systemID. The call updates from the
    /// club node, so the message and the counter are written in one multi-path update.
    /// </summary>
    public void SendSystemMessage(string s)
    {
        Message message = new Message();
        message.MessageNormal(s);
        message.messageType = SelfMessageType.System;
        message.systemID = "";

        var dbRmessage = getDBRmessage();

        string key = dbRmessage.Child("clubID").Child(gameData.club.id).Child("messages").Push().Key;
        message.keyMsg = key;

        //timeStamp Current
        message.timeCreated = DateTime.UtcNow.ToFileTimeUtc().ToString();

        Dictionary<string, System.Object> childUpdates = new Dictionary<string, System.Object>();
        childUpdates["/messages/" + key + "/data"] = JsonUtility.ToJson(message);
        childUpdates["/messages/" + key + "/type"] = ((int)MessageType.ClubMessage).ToString();
        // The counter is computed from the local currentTotalMsg, not read from the server. If
        // currentTotalMsg is 41, "42" is written, whatever value the server currently holds.
        childUpdates["/" + "totalMsg"] = (instance.gameData.currentTotalMsg + 1).ToString();

        dbRmessage.Child("clubID").Child(gameData.club.id).UpdateChildrenAsync(childUpdates);
    }

    /// <summary>
    /// Same as the one-argument overload, except the caller supplies systemID.
    /// </summary>
    public void SendSystemMessage(string s, string systemID)
    {
        Message message = new Message();
        message.MessageNormal(s);
        message.messageType = SelfMessageType.System;
        message.systemID = systemID;

        var dbRmessage = getDBRmessage();

        string key = dbRmessage.Child("clubID").Child(gameData.club.id).Child("messages").Push().Key;
        message.keyMsg = key;

        //timeStamp Current
        message.timeCreated = DateTime.UtcNow.ToFileTimeUtc().ToString();

        Dictionary<string, System.Object> childUpdates = new Dictionary<string, System.Object>();
        childUpdates["/messages/" + key + "/data"] = JsonUtility.ToJson(message);
        childUpdates["/messages/" + key + "/type"] = ((int)MessageType.ClubMessage).ToString();
        childUpdates["/" + "totalMsg"] = (instance.gameData.currentTotalMsg + 1).ToString();

        dbRmessage.Child("clubID").Child(gameData.club.id).UpdateChildrenAsync(childUpdates);
    }

    /// <summary>
    /// Sends the text in chatIP to one of two places. If the player is not in club chat, it goes to
    /// the world room Chat/&lt;languageChat&gt;/&lt;roomChat&gt;. If the player is in club chat, it
    /// goes to the club's messages list and totalMsg is updated too.
    /// </summary>
    public void SendMessage()
    {
        if (!gameData.isInChatClub)
        {
            // The empty-text check applies only to the world-chat branch. The club branch sends
            // whatever the field holds.
            if (EventController.instance.chatIP.text == "")
            {
                return;
            }

            var dbRmessage = getDBRmessage();

            Message message = new Message();
            message.MessageNormal(EventController.instance.chatIP.text);

            string key;
            // The language and room values are turned into text by concatenating them with "" to
            // build the path segments.
            key = dbRmessage.Child("Chat").Child("" + gameData.languageChat).Child("" + gameData.roomChat).Push().Key;
            message.keyMsg = key;

            Dictionary<string, System.Object> childUpdates = new Dictionary<string, System.Object>();
            childUpdates["/" + key + "/data"] = JsonUtility.ToJson(message);
            childUpdates["/" + key + "/type"] = ((int)MessageType.ChatMessage).ToString();

            dbRmessage.Child("Chat").Child("" + gameData.languageChat).Child("" + gameData.roomChat).UpdateChildrenAsync(childUpdates);
        }
        else
        {
            var dbRmessage = getDBRmessage();

            Message message = new Message();
            message.MessageNormal(EventController.instance.chatIP.text);

            string key;
            key = dbRmessage.Child("clubID").Child(gameData.club.id).Child("messages").Push().Key;
            message.keyMsg = key;

            Dictionary<string, System.Object> childUpdates = new Dictionary<string, System.Object>();
            childUpdates["/messages/" + key + "/data"] = JsonUtility.ToJson(message);
            // Marked with ChatMessage as its type, which separates player chat from the
            // ClubMessage entries written by the system-message methods.
            childUpdates["/messages/" + key + "/type"] = ((int)MessageType.ChatMessage).ToString();
            childUpdates["/" + "totalMsg"] = (instance.gameData.currentTotalMsg + 1).ToString();

            dbRmessage.Child("clubID").Child(gameData.club.id).UpdateChildrenAsync(childUpdates);
        }
    }


    //Load Clubs Kings
    public void AddHandleRankTeamGlobal()
    {
        // (5 - 1) * 20 + 20 evaluates to 100, so every leaderboard query in this file keeps the
        // 100 highest entries by the ordering child. Firebase returns them in ascending order,
        // lowest first.
        getDBRmessage().Child("highscoreT").OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamGlobalValueChanged;
    }

    public void AddHandleRankTeamGlobalLeague()
    {
        // League boards order by "winning", while the all-time highscore boards order by "score".
        getDBRmessage().Child("ThisWeekT").OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamGlobalValueChangedLeague;
    }

    public void AddHandleRankTeamGlobalLeagueLastWeek()
    {
        getDBRmessage().Child("LastWeekT").OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamGlobalValueChangedLeagueLastWeek;
    }

    /// <summary>
    /// Builds the same path, ordering and limit as AddHandleRankTeamGlobal before removing the
    /// handler.
    /// </summary>
    public void SubHandleRankTeamGlobal()
    {
        getDBRmessage().Child("highscoreT").OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged -= HandleRankTeamGlobalValueChanged;
    }

    //LoadClubLocal
    public void AddHandleRankTeamLocal()
    {
        var dbRmessage = getDBRmessage();

        // The reference is fetched first, which still sets the editor URL. Without a club there is
        // no region, so no listener is attached.
        if (!gameData.joinedClubs)
        {
            return;
        }

        // The region path segment comes from gameData.club.region.
        dbRmessage.Child("highscoreTCountry").Child("" + gameData.club.region).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamLocalValueChanged;
    }

    //LoadClubLocal
    public void AddHandleRankTeamLocalLeague()
    {
        var dbRmessage = getDBRmessage();

        if (!gameData.joinedClubs)
        {
            return;
        }

        dbRmessage.Child("ThisWeekTCountry").Child("" + gameData.club.region).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamLocalValueChangedLeague;
    }

    //LoadClubLocal
    public void AddHandleRankTeamLocalLeagueLastWeek()
    {
        var dbRmessage = getDBRmessage();

        if (!gameData.joinedClubs)
        {
            return;
        }

        dbRmessage.Child("LastWeekTCountry").Child("" + gameData.club.region).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamLocalValueChangedLeagueLastWeek;
    }

    /// <summary>
    /// The same joinedClubs check guards the removal. It removes from the same highscoreTCountry
    /// query, built from the current club region.
    /// </summary>
    public void SubHandleRankTeamLocal()
    {
        var dbRmessage = getDBRmessage();

        if (!gameData.joinedClubs)
        {
            return;
        }

        dbRmessage.Child("highscoreTCountry").Child("" + gameData.club.region).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged -= HandleRankTeamLocalValueChanged;
    }

    /// <summary>
    /// Continent boards have a fixed path, Continent.America turned into a string, so they need no
    /// club or country data from gameData.
    /// </summary>
    public void AddHandleRankClubAmerica()
    {
        getDBRmessage().Child("highscoreTContinent").Child("" + Continent.America).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamAmericaValueChanged;
    }

    public void AddHandleRankClubAmericaLeague()
    {
        getDBRmessage().Child("ThisWeekTContinent").Child("" + Continent.America).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamAmericaValueChangedLeague;
    }

    public void AddHandleRankClubAmericaLeagueLastWeek()
    {
        getDBRmessage().Child("LastWeekTContinent").Child("" + Continent.America).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamAmericaValueChangedLeagueLastWeek;
    }

    public void SubHandleRankClubAmerica()
    {
        getDBRmessage().Child("highscoreTContinent").Child("" + Continent.America).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged -= HandleRankTeamAmericaValueChanged;
    }

    public void AddHandleRankClubAsia()
    {
        getDBRmessage().Child("highscoreTContinent").Child("" + Continent.Asia).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamAsiaValueChanged;
    }

    public void AddHandleRankClubAsiaLeague()
    {
        getDBRmessage().Child("ThisWeekTContinent").Child("" + Continent.Asia).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamAsiaValueChangedLeague;
    }

    public void AddHandleRankClubAsiaLeagueLastWeek()
    {
        getDBRmessage().Child("LastWeekTContinent").Child("" + Continent.Asia).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamAsiaValueChangedLeagueLastWeek;
    }

    public void SubHandleRankClubAsia()
    {
        getDBRmessage().Child("highscoreTContinent").Child("" + Continent.Asia).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged -= HandleRankTeamAsiaValueChanged;
    }

    public void AddHandleRankClubAfrica()
    {
        getDBRmessage().Child("highscoreTContinent").Child("" + Continent.Africa).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamAfricaValueChanged;
    }

    public void AddHandleRankClubAfricaLeague()
    {
        getDBRmessage().Child("ThisWeekTContinent").Child("" + Continent.Africa).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamAfricaValueChangedLeague;
    }

    public void AddHandleRankClubAfricaLeagueLastWeek()
    {
        getDBRmessage().Child("LastWeekTContinent").Child("" + Continent.Africa).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamAfricaValueChangedLeagueLastWeek;
    }

    public void SubHandleRankClubAfrica()
    {
        getDBRmessage().Child("highscoreTContinent").Child("" + Continent.Africa).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged -= HandleRankTeamAfricaValueChanged;
    }

    public void AddHandleRankClubOceania()
    {
        getDBRmessage().Child("highscoreTContinent").Child("" + Continent.Oceania).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamOceaniaValueChanged;
    }

    public void AddHandleRankClubOceaniaLeague()
    {
        getDBRmessage().Child("ThisWeekTContinent").Child("" + Continent.Oceania).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamOceaniaValueChangedLeague;
    }

    public void AddHandleRankClubOceaniaLeagueLastWeek()
    {
        getDBRmessage().Child("LastWeekTContinent").Child("" + Continent.Oceania).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamOceaniaValueChangedLeagueLastWeek;
    }

    public void SubHandleRankClubOceania()
    {
        getDBRmessage().Child("highscoreTContinent").Child("" + Continent.Oceania).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged -= HandleRankTeamOceaniaValueChanged;
    }

    public void AddHandleRankClubEurope()
    {
        getDBRmessage().Child("highscoreTContinent").Child("" + Continent.Europe).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamEuropeValueChanged;
    }

    public void AddHandleRankClubEuropeLeague()
    {
        getDBRmessage().Child("ThisWeekTContinent").Child("" + Continent.Europe).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamEuropeValueChangedLeague;
    }

    public void AddHandleRankClubEuropeLeagueLastWeek()
    {
        getDBRmessage().Child("LastWeekTContinent").Child("" + Continent.Europe).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankTeamEuropeValueChangedLeagueLastWeek;
    }

    public void SubHandleRankClubEurope()
    {
        getDBRmessage().Child("highscoreTContinent").Child("" + Continent.Europe).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged -= HandleRankTeamEuropeValueChanged;
    }

    //Load Current Players
    public void AddHandleRankUserGlobal()
    {
        getDBRmessage().Child("highscoreU").OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankGlobalValueChanged;
    }

    public void SubHandleRankUserGlobal()
    {
        getDBRmessage().Child("highscoreU").OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged -= HandleRankGlobalValueChanged;
    }

    public void AddHandleRankUserLocal()
    {
        // User country boards use gameData.myCountry, not the club region. They therefore need no
        // club membership and have no joinedClubs check.
        getDBRmessage().Child("highscoreUCountry").Child("" + gameData.myCountry).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankCountryValueChanged;
    }

    public void AddHandleUserLocalLeague()
    {
        getDBRmessage().Child("ThisWeekUCountry").Child("" + gameData.myCountry).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleUserLeagueCountryValueChanged;
    }

    public void AddHandleUserLocalLeagueLastWeek()
    {
        getDBRmessage().Child("LastWeekUCountry").Child("" + gameData.myCountry).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleUserLeagueCountryValueChangedLastWeek;
    }

    public void SubHandleRankUserLocal()
    {
        getDBRmessage().Child("highscoreUCountry").Child("" + gameData.myCountry).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged -= HandleRankCountryValueChanged;
    }

    public void AddHandleRankUserAmerica()
    {
        getDBRmessage().Child("highscoreUContinent").Child("" + Continent.America).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankAmericaValueChanged;
    }

    public void AddHandleRankUserAmericaLeague()
    {
        getDBRmessage().Child("ThisWeekUContinent").Child("" + Continent.America).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankAmericaValueChangedLeague;
    }

    public void AddHandleRankUserAmericaLeagueLastWeek()
    {
        getDBRmessage().Child("LastWeekUContinent").Child("" + Continent.America).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankAmericaValueChangedLeagueLastWeek;
    }

    public void SubHandleRankUserAmerica()
    {
        getDBRmessage().Child("highscoreUContinent").Child("" + Continent.America).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged -= HandleRankAmericaValueChanged;
    }

    public void AddHandleRankUserAsia()
    {
        getDBRmessage().Child("highscoreUContinent").Child("" + Continent.Asia).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankAsiaValueChanged;
    }

    public void AddHandleRankUserAsiaLeague()
    {
        getDBRmessage().Child("ThisWeekUContinent").Child("" + Continent.Asia).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankAsiaValueChangedLeague;
    }

    public void AddHandleRankUserAsiaLeagueLastWeek()
    {
        getDBRmessage().Child("LastWeekUContinent").Child("" + Continent.Asia).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankAsiaValueChangedLeagueLastWeek;
    }

    public void SubHandleRankUserAsia()
    {
        getDBRmessage().Child("highscoreUContinent").Child("" + Continent.Asia).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged -= HandleRankAsiaValueChanged;
    }

    public void AddHandleRankUserEurope()
    {
        getDBRmessage().Child("highscoreUContinent").Child("" + Continent.Europe).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankEuropeValueChanged;
    }

    public void AddHandleRankUserEuropeLeague()
    {
        getDBRmessage().Child("ThisWeekUContinent").Child("" + Continent.Europe).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankEuropeValueChangedLeague;
    }

    public void AddHandleRankUserEuropeLeagueLastWeek()
    {
        getDBRmessage().Child("LastWeekUContinent").Child("" + Continent.Europe).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankEuropeValueChangedLeagueLastWeek;
    }

    public void SubHandleRankUserEurope()
    {
        getDBRmessage().Child("highscoreUContinent").Child("" + Continent.Europe).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged -= HandleRankEuropeValueChanged;
    }

    public void AddHandleRankUserOceana()
    {
        getDBRmessage().Child("highscoreUContinent").Child("" + Continent.Oceania).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankOceaniaValueChanged;
    }

    public void AddHandleRankUserOceanaLeague()
    {
        getDBRmessage().Child("ThisWeekUContinent").Child("" + Continent.Oceania).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankOceaniaValueChangedLeague;
    }

    public void AddHandleRankUserOceanaLeagueLastWeek()
    {
        getDBRmessage().Child("LastWeekUContinent").Child("" + Continent.Oceania).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankOceaniaValueChangedLeagueLastWeek;
    }

    public void SubHandleRankUserOceana()
    {
        getDBRmessage().Child("highscoreUContinent").Child("" + Continent.Oceania).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged -= HandleRankOceaniaValueChanged;
    }

    public void AddHandleRankUserAfrica()
    {
        getDBRmessage().Child("highscoreUContinent").Child("" + Continent.Africa).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankAfricaValueChanged;
    }

    public void AddHandleRankUserAfricaLeague()
    {
        getDBRmessage().Child("ThisWeekUContinent").Child("" + Continent.Africa).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankAfricaValueChangedLeague;
    }

    public void AddHandleRankUserAfricaLeagueLastWeek()
    {
        getDBRmessage().Child("LastWeekUContinent").Child("" + Continent.Africa).OrderByChild("winning").LimitToLast((5 - 1) * 20 + 20).ValueChanged += HandleRankAfricaValueChangedLeagueLastWeek;
    }

    public void SubHandleRankUserAfrica()
    {
        getDBRmessage().Child("highscoreUContinent").Child("" + Continent.Africa).OrderByChild("score").LimitToLast((5 - 1) * 20 + 20).ValueChanged -= HandleRankAfricaValueChanged;
    }

    /// <summary>
    /// Redraws the global user board each time the query's data changes. An event carrying a
    /// DatabaseError is dropped and leaves the current display as it was.
    /// </summary>
    public void HandleRankGlobalValueChanged(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }

        UpdateRankTrophies(contentMeGlobal, args.Snapshot);
    }

    public void HandleRankAmericaValueChanged(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }

        // The snapshot is stored whichever view is shown. The list is redrawn now only when
        // showWhich is 2.
        EventController2.instance.worldAmerica = args.Snapshot;

        if (showWhich == 2)
        {
            UpdateRankTrophies(contentMeGlobal, args.Snapshot);
        }
    }


    /// <summary>
    /// Can also be called directly with null args. In that case UpdateRankLeaguePlayer receives a
    /// null snapshot and the method stops before the error check.
    /// </summary>
    public void HandleRankAmericaValueChangedLeague(object sender, ValueChangedEventArgs args)
    {
        if (args == null)
        {
            UpdateRankLeaguePlayer(EventController2.instance.contentMeGlobalLeague, null);
            return;
        }

        if (args.DatabaseError != null)
        {
            return;
        }

        // The same snapshot is stored in both meAmericaDS and llAmerica.
        EventController2.instance.meAmericaDS = args.Snapshot;

        EventController2.instance.llAmerica = args.Snapshot;

        if (showWhichLeague == 2)
        {
            UpdateRankLeaguePlayer(EventController2.instance.contentMeGlobalLeague, args.Snapshot);
        }
    }

    public void HandleRankAmericaValueChangedLeagueLastWeek(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }

        // Stored in lllwAmerica; drawn now only when showWhichLeagueLastWeek is 2.
        EventController2.instance.lllwAmerica = args.Snapshot;

        if (showWhichLeagueLastWeek == 2)
        {
            UpdateRankLeaguePlayerLastWeek(EventController2.instance.contentMeGlobalLeagueLastWeek, args.Snapshot);
        }

        // This handler also writes meAmericaDS, as the league handler does. meAmericaDS holds the
        // snapshot from whichever of the two handlers fired last.
        EventController2.instance.meAmericaDS = args.Snapshot;
    }

    public void HandleRankAfricaValueChanged(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }

        // The Africa snapshot is stored in worldAfrica. The list is drawn now only when showWhich
        // is 6.
        EventController2.instance.worldAfrica = args.Snapshot;

        if (showWhich == 6)
        {
            UpdateRankTrophies(contentMeGlobal, args.Snapshot);
        }
    }
}
//*********************************    END FIREBASE    *********************************
