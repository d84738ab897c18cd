/*
 * Exercises chat rooms, blocking, club chat, company messages and the leaderboards against the
 * root of the Firebase Realtime Database. Post and Record write other players' data straight into
 * the database in the shape the game's own writes use. The tests then press the game's handlers
 * and count the active rows under the UI content objects. The paths used are Chat/language/room,
 * clubID/id with messages and totalMsg, highscoreU, ThisWeekUContinent/region and LastWeekU.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChatTests
{
    static GameData Data { get { return GameManager.instance.gameData; } }
    static DatabaseReference Db { get { return FirebaseDatabase.DefaultInstance.RootReference; } }
    /// <summary>
    /// The empty-string prefix turns each value into its text form for the key.
    /// </summary>
    static DatabaseReference Room { get { return Db.Child("Chat").Child("" + Data.languageChat).Child("" + Data.roomChat); } }

    /// <summary>Another player's text message, written as their SendMessage writes it; returns its key.</summary>
    static string Post(DatabaseReference messages, string gameID, string text)
    {
        // Push gives a new unique key, used both as the child name and as the message's keyMsg.
        string key = messages.Push().Key;
        var m = new Message { n = gameID, gameID = gameID, message = text, keyMsg = key, cl = "", encodedAvatar = GameManager.instance.EncodeAvatar(Data.avatar) };
        // Both paths go in one multi-path update, so readers see a message's data and its type
        // together.
        messages.UpdateChildrenAsync(new Dictionary<string, object> { ["/" + key + "/data"] = JsonUtility.ToJson(m), ["/" + key + "/type"] = "0" });
        return key;
    }

    /// <summary>A player's score or winnings record, as their game's UpdateHighScore/UpdateWinning leaves it (both
    /// fields in one update).</summary>
    static void Record(DatabaseReference board, string field, string gameID, int value)
    {
        // The field "score" builds a SimpleInfo carrying the value as MMR; any other field builds
        // a PlayerWinning carrying it as totalWining.
        string data = field == "score"
            ? JsonUtility.ToJson(new SimpleInfo { gameID = gameID, name = gameID, MMR = value, encodedAvt = GameManager.instance.EncodeAvatar(Data.avatar) })
            : JsonUtility.ToJson(new PlayerWinning { id = gameID, name = gameID, totalWining = value, encodedAvt = GameManager.instance.EncodeAvatar(Data.avatar) });
        // The number is also stored in its own field beside the JSON under data, both written in a
        // single update.
        board.Child(gameID).UpdateChildrenAsync(new Dictionary<string, object> { [field] = value, ["data"] = data });
    }

    /// <summary>
    /// Inactive children are skipped, so hidden rows under the content never count.
    /// </summary>
    static IEnumerable<T> Rows<T>(GameObject content) where T : Component
    {
        return Enumerable.Range(0, content.transform.childCount).Select(i => content.transform.GetChild(i))
            .Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<T>());
    }

    static int Shown(GameObject content, string text)
    {
        // Rows without a message are ignored; each active row whose message text matches counts
        // once.
        return Rows<MessageInfo>(content).Count(m => m.msg != null && m.msg.message == text);
    }

    static TestGame Start()
    {
        // Three seconds of game time let the work the game starts at launch run before the test
        // acts.
        var game = new TestGame();
        game.Wait(3);
        return game;
    }

    [Fact]
    public void AChatMessageSentShowsInTheRoomOnceAlsoAfterARefresh()
    {
        var game = Start();
        var content = EventController.instance.contentInternationalMessage;
        game.Press("EventController.ChatPress");
        EventController.instance.chatIP.Type("hello");
        game.Press("GameManager.SendMessage");
        Post(Room, "Nadal", "hi there");
        game.Wait(1);
        // Closing and reopening the chat lists the room again, and each message must still appear
        // exactly once.
        game.Press("GameManager.CloseChat");
        game.Press("EventController.ChatPress");
        Assert.Equal(1, Shown(content, "hello"));
        Assert.Equal(1, Shown(content, "hi there"));

        // Sending empty text must write nothing, so the room still holds only the two messages.
        EventController.instance.chatIP.text = "";
        game.Press("GameManager.SendMessage");
        game.Wait(1);
        Assert.Equal(2, Room.GetValueAsync().Result.ChildrenCount);
        game.NoErrors();
    }

    [Fact]
    public void AFullRoomLosesItsOldestMessageWhenItIsListed()
    {
        var game = Start();
        string oldest = Post(Room, "Nadal", "m0");
        // The room is filled to 100 messages, m0 to m99, and the key of the first is kept.
        for (int i = 1; i < 100; i++) Post(Room, "Nadal", "m" + i);
        game.Wait(1);
        // Moving to room 1 and back to room 0 lists the room again; that listing must delete only
        // the oldest message, leaving 99.
        game.Press("EventController2.ChooseRoomPress");
        game.Press("EventController2.ChooseRoom", 1);
        game.Press("EventController2.ConfirmChangeRoomChat");
        game.Press("EventController2.ChooseRoom", 0);
        game.Press("EventController2.ConfirmChangeRoomChat");
        game.Wait(1);
        Assert.Equal(99, Room.GetValueAsync().Result.ChildrenCount);
        Assert.False(Room.Child(oldest).GetValueAsync().Result.Exists);
        game.NoErrors();
    }

    [Fact]
    public void ABlockedPlayersMessagesHideAndComeBackWhenUnblocked()
    {
        var game = Start();
        var content = EventController.instance.contentInternationalMessage;
        game.Press("EventController.ChatPress");
        Post(Room, "Nadal", "spam");
        game.Wait(1);
        // The profile shown is set directly; its gameID is what blocking keys on, while the list
        // shows the name.
        GameManager.instance.tmpINFOPlayer = new SimpleInfo { gameID = "Nadal", name = "Rafa" };
        // OnPointerDown on the profile's child 1 with position "0,0" opens the profile panel.
        game.Press("GameManager.viewProfile/1:OnTapDownUI.OnPointerDown", "0,0");
        game.Press("GameManager.BloPlayer");
        Assert.Equal(0, Shown(content, "spam"));

        game.Press("GameManager.settingChat/1:OnTapDownUI.OnPointerDown", "0,0");
        // The first row of the block list sits five levels deep under listBlockPlayer; its first
        // child holds the name.
        var row = GameManager.instance.listBlockPlayer.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0);
        Assert.Equal("Rafa", row.GetChild(0).GetComponent<Text>().text);
        game.Press("GameManager.listBlockPlayer/0/0/0/0/0:BloPl.Press");
        game.Press("GameManager.UnblockPlayer");
        // Unblocking empties the block list and shows the hidden message again, once.
        Assert.Empty(Data.bloPlayers);
        Assert.Equal(1, Shown(content, "spam"));
        game.NoErrors();
    }

    [Fact]
    public void AClubMessageShowsAfterTheCounterWasLeftFromAnotherClub()
    {
        var game = Start();
        game.Press("EventController.InitCreateClub");
        EventController.instance.clubName_CreateClubTxt.Type("Aces");
        game.Press("EventController.CreateClub");
        // Five seconds let the club creation finish before joinedClubs is read.
        game.Wait(5);
        Assert.True(Data.joinedClubs);
        // Synced with the club the player was kicked from, which leaves the counter as it was.
        Data.currentTotalMsg = 40;
        var club = Db.Child("clubID").Child(Data.club.id);
        // The counter is stored as text: it is read and parsed here, then written back one higher,
        // as a sender in the club would.
        int count = int.Parse(club.Child("totalMsg").GetValueAsync().Result.Value.ToString());
        string key = Post(club.Child("messages"), "Nadal", "welcome");
        club.Child("totalMsg").SetValueAsync((count + 1).ToString());
        game.Press("EventController.ChatPress");
        game.Press("EventController.ChatToClub");
        game.Wait(1);
        Assert.Equal(1, Shown(EventController.instance.contentClubMessage, "welcome"));
        // Opening the club chat takes the club's counter, replacing the stale 40.
        Assert.Equal(count + 1, Data.currentTotalMsg);
        game.NoErrors();
    }

    [Fact]
    public void ACompanyGiftClaimedAddsItsGoldOnceAndIsMarkedClaimed()
    {
        var game = Start();
        int gold = Data.gold;
        GameManager.instance.titleMSGC.text = "Gift";
        GameManager.instance.amountGift2IP.text = "50";
        game.Press("GameManager.ChangeType", (int)CompanyMessasgeType.InfoAndGift);
        // The gift is sent through the game's own company-message handler, with the InfoAndGift
        // type and 50 gold.
        game.Press("GameManager.SendPrivateMessage");
        game.Wait(1);
        var gift = Data.privateMessages.Single(m => m.title == "Gift");
        var rows = Rows<ListPrivateMessage>(GameManager.instance.messageComanyPanel).ToList();
        // The row is found by the very message object held in privateMessages, and is then pressed
        // through its sibling index.
        int i = rows.FindIndex(r => r.msgCompany == gift);
        game.Press("GameManager.messageComanyPanel/" + rows[i].transform.GetSiblingIndex() + ":ListPrivateMessage.ViewMsg");
        game.Press("EventController2.Claim");
        Assert.Equal(gold + 50, Data.gold);
        // Claiming pays the 50 gold and marks the message with isDelete.
        Assert.True(gift.isDelete);

        // The next company message lists the inbox again: the gift is neither back nor paid again.
        GameManager.instance.titleMSGC.text = "News";
        GameManager.instance.amountGift2IP.text = "";
        game.Press("GameManager.ChangeType", (int)CompanyMessasgeType.Info);
        game.Press("GameManager.SendPrivateMessage");
        game.Wait(1);
        // Listing again keeps one copy of the gift by key and shows no row for it.
        Assert.Single(Data.privateMessages, m => m.keyMsg == gift.keyMsg);
        Assert.DoesNotContain(Rows<ListPrivateMessage>(GameManager.instance.messageComanyPanel), r => r.msgCompany == gift);
        Assert.Equal(gold + 50, Data.gold);
        game.NoErrors();
    }

    [Fact]
    public void TheUploadedScoreShowsThePlayersRowInTheLeaderboard()
    {
        var game = Start();
        Record(Db.Child("highscoreU"), "score", "Nadal", 1500);
        // The player's 1000 sits between 1500 and 500, so the uploaded score must rank second.
        Record(Db.Child("highscoreU"), "score", "Murray", 500);
        Data.mmr = 1000;
        game.Press("GameManager.UpdateHighScore");
        game.Press("GameManager.WorldRankingPress");
        game.Wait(1);
        var mine = Rows<SimplePlayerInfo>(GameManager.instance.contentMeGlobal).Single(r => r.simpleInfo.gameID == Data.gameID);
        Assert.Equal(2, mine.nr);
        Assert.Equal("x 1000", mine.transform.GetChild(6).GetChild(0).GetComponent<Text>().text);
        Assert.Equal("Your Global Rank: 2", GameManager.instance.rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
        game.NoErrors();
    }

    [Fact]
    public void TheOceaniaLeagueRanksThePlayerByTheWinningsRecords()
    {
        var game = Start();
        // An Australian player is ranked on the Oceania board, where one rival with 900 is above
        // the player's 500.
        Data.myCountry = Country.Australia;
        Record(Db.Child("ThisWeekUContinent").Child("Oceania"), "winning", "Kyrgios", 900);
        game.Press("GameManager.AddTotalWinning", 500);
        game.Press("GameManager.LeaguePress");
        game.Press("GameManager.SwitchShowRankLeague", 5);
        game.Wait(1);
        Assert.Equal("Your Rank In Ocenia and Australia: 2", EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
        game.NoErrors();
    }

    [Fact]
    public void AnAmericanLeagueChangeLeavesAnotherRegionsBoardAsItIs()
    {
        var game = Start();
        Data.myCountry = Country.France;
        game.Press("GameManager.AddTotalWinning", 500);
        var america = Db.Child("ThisWeekUContinent").Child("America");
        // The player's 500 goes to France's board, while Fritz's record is written to the American
        // board.
        Record(america, "winning", "Fritz", 700);
        game.Press("GameManager.LeaguePress");
        game.Press("GameManager.SwitchShowRankLeague", 2);
        game.Wait(1);
        game.Press("GameManager.SwitchShowRankLeague", 4);
        game.Wait(1);
        // A change to the American board after another tab is chosen must leave the list shown
        // with the player's row only.
        Record(america, "winning", "Fritz", 800);
        game.Wait(1);
        Assert.Equal(new[] { Data.gameID }, Rows<SimplePlayerInfo>(EventController2.instance.contentMeGlobalLeague).Select(r => r.playerWinning.id));
        game.NoErrors();
    }

    [Fact]
    public void LastWeeksPrizeIsPaidToRank50AndNotToAPlayerLeftOutOfTheBoard()
    {
        var game = Start();
        int cash = Data.cash;
        var lastWeek = Db.Child("LastWeekU");
        // Forty-nine records from 1001 to 1049 sit above the player's 10, which places the player
        // 50th.
        for (int i = 1; i <= 49; i++) Record(lastWeek, "winning", "p" + i, 1000 + i);
        Record(lastWeek, "winning", Data.gameID, 10);
        game.Press("GameManager.LastWeekLeaguePress");
        game.Wait(1);
        // The prize for 50th place is 5000 cash, paid on opening last week's league;
        // gotGlobalRewarded records that payment.
        Assert.Equal(cash + 5000, Data.cash);
        Assert.True(Data.gotGlobalRewarded);
        game.Press("EventController2.ClaimPrizeLeague");
        game.Press("GameManager.DeactiveLeagueLastWeek");

        // A week later the player has no record in last week's board; the league rolls over.
        lastWeek.Child(Data.gameID).RemoveValueAsync();
        // CreateLeague clears gotGlobalRewarded for the new week.
        game.Press("GameManager.CreateLeague");
        game.Wait(1);
        Assert.False(Data.gotGlobalRewarded);
        game.Press("GameManager.LastWeekLeaguePress");
        game.Wait(1);
        // With no record on last week's board, opening it pays nothing and the reward panel stays
        // closed.
        Assert.Equal(cash + 5000, Data.cash);
        Assert.False(EventController2.instance.leagueRewardPanel.activeSelf);
        game.NoErrors();
    }
}
