/*
 * Drives the profile screens through TestGame presses and checks both the saved game data and the
 * texts the scene then shows. FillLicence opens the licence popup and fills every choice on it,
 * and RowOfRank reads the ranking list once it is open. Steps that read or write the cloud
 * database are followed by waits, because those results arrive some time after the press.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProfileTests
{
    /// <summary>
    /// Read through GameManager.instance on every use, so after a restart it gives the new game's
    /// data and not the old game's.
    /// </summary>
    static GameData Data { get { return GameManager.instance.gameData; } }

    /// <summary>
    /// The scene's links that scene data cannot state: the ranking list is one object under two
    /// names, and the licence's name texts are its input fields' text components.
    /// </summary>
    static void FillLicence(TestGame game, string first, string last)
    {
        // Each name field is emptied before it is typed into, child 0 taking the first name and
        // child 1 the last. The three presses after them choose a hand, a style and a genre by
        // index.
        game.Press("EventController.PopupGetLicences");
        var panel = EventController.instance.getLicencesPanel.transform;
        panel.GetChild(0).GetChild(0).GetComponent<InputField>().text = "";
        panel.GetChild(0).GetChild(0).GetComponent<InputField>().Type(first);
        panel.GetChild(1).GetChild(0).GetComponent<InputField>().text = "";
        panel.GetChild(1).GetChild(0).GetComponent<InputField>().Type(last);
        game.Press("EventController.MainHandPress", 0);
        game.Press("EventController.PlayingStylePress", 1);
        game.Press("EventController.GenrePress", 0);
    }

    static string RowOfRank(int rank)
    {
        // The search starts at child 1. In a row, child 5 holds the rank as text and child 2 the
        // shown name, so rank 3 matches the row whose child 5 reads "3". Null means no row has
        // that rank.
        var content = EventController2.instance.contentllTour.transform;
        for (int i = 1; i < content.childCount; i++)
            if (content.GetChild(i).GetChild(5).GetComponent<Text>().text == rank.ToString())
                return content.GetChild(i).GetChild(2).GetComponent<Text>().text;
        return null;
    }

    [Fact]
    public void ALicenceRenamesThePlayerInTheDataTheRankingAndTheCloudProfile()
    {
        var game = new TestGame();
        int free = Data.remainFreeUpdateLicense;
        FillLicence(game, "roger", "federer");
        game.Press("EventController.GetMyLicence");
        // The names are typed in lower case and stored capitalised. The ranking entry at myRank -
        // 1 (ranks count from 1) must be the very same name object.
        Assert.Equal("Roger", Data.myName.firstName);
        Assert.Equal("Federer", Data.myName.lastName);
        Assert.Same(Data.myName, Data.players[Data.myRank - 1].name);
        Assert.Equal(free - 1, Data.remainFreeUpdateLicense);
        game.Press("EventController2.WorldTourRankPress");
        game.Wait(0.5f);
        Assert.Equal("Roger Federer", RowOfRank(Data.myRank));

        // Using the player's own game ID makes the info panel load this player's cloud profile.
        // The 1.5 s wait lets the reply arrive before its label, an initial and the last name, is
        // read.
        GameManager.instance.tmpINFOPlayer = new SimpleInfo { gameID = Data.gameID };
        game.Press("GameManager.ShowInfoPlayer");
        game.Wait(1.5f);
        var profile = GameManager.instance.infoPlayer.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0);
        Assert.Equal("R. Federer", profile.GetChild(2).GetChild(2).GetComponent<Text>().text);
        game.NoErrors();
    }

    [Fact]
    public void ARefusedLicenceTakesNeitherAFreeChangeNorGold()
    {
        var game = new TestGame();
        string first = Data.myName.firstName;
        Data.gold = 400;
        // The two-letter first name is refused on the free path, and again on the gold path once
        // no free change is left. Neither the counter nor the gold moves.
        FillLicence(game, "ro", "federer");
        game.Press("EventController.GetMyLicence");
        Data.remainFreeUpdateLicense = 0;
        game.Press("EventController.GetMyLicenseByGold");
        Assert.Equal(first, Data.myName.firstName);
        Assert.Equal(0, Data.remainFreeUpdateLicense);
        Assert.Equal(400, Data.gold);

        // A valid name paid with gold costs 150, so 400 falls to 250.
        FillLicence(game, "roger", "federer");
        game.Press("EventController.GetMyLicenseByGold");
        Assert.Equal("Roger", Data.myName.firstName);
        Assert.Equal(250, Data.gold);
        game.NoErrors();
    }

    [Fact]
    public void ChangeNameKeepsThePlayerFoundByNameAndRefusesAnEmptyName()
    {
        var game = new TestGame();
        Data.gold = 300;
        // With the field still empty the change is refused and the 300 gold stays. The typed name
        // then costs 200, leaving 100.
        game.Press("EventController.ChangeName");
        Assert.Equal(300, Data.gold);
        EventController.instance.nameInpTxt.Type("Rafa");
        game.Press("EventController.ChangeName");
        Assert.Equal(100, Data.gold);
        Assert.Same(Data.myName, Data.players[Data.myRank - 1].name);
        Assert.Equal("R. Rafa", EventController.instance.myNameTxt.text);
        int rank = Data.myRank;
        GameManager.instance.SortingPlayers();
        Assert.Equal(rank, Data.myRank);
        game.NoErrors();
    }

    [Fact]
    public void AnAvatarUnlockedCosts100GoldAndIsKeptAfterARestart()
    {
        var game = new TestGame();
        game.Press("EventController3.ActiveQuitPanel");
        game.Press("EventController3.DeactiveQuitPanel");
        // With 150 gold, icon 5 unlocks for 100, leaving 50. Icon 6 is then refused, stays locked
        // and brings up the out-of-currency panel.
        Data.gold = 150;
        game.Press("EventController3.ActiveAvatarPanel");
        game.Press("EventController3.contentAvatar/5:AvatarIcon.Unlock");
        game.Press("EventController3.contentAvatar/6:AvatarIcon.Unlock");
        Assert.Equal(50, Data.gold);
        Assert.False(Data.unlockedAvatar[6]);
        Assert.True(EventController3.instance.outOfCurrency.activeSelf);
        game.Press("EventController3.DeactiveAvatarPanel");

        // After the restart the unlocked icon is also the chosen avatar, and child 3 of its icon
        // in the panel must be hidden.
        game = game.Restart();
        Assert.Equal(50, Data.gold);
        Assert.True(Data.unlockedAvatar[5]);
        Assert.Equal(5, Data.avatar.h);
        game.Press("EventController3.ActiveAvatarPanel");
        Assert.False(EventController3.instance.contentAvatar.transform.GetChild(5).GetChild(3).gameObject.activeSelf);
        game.NoErrors();
    }

    [Fact]
    public void TheRankGraphPlotsASeasonsWeeksInOrder()
    {
        var game = new TestGame();
        // The entries are appended with their second values 3 and then 2. The asserts fix which of
        // the graph's children, 2 or 3, carries rank 800 and which carries 900.
        Data.rankWeeks.Add(new Vector5int(1, 3, 800, 0, -1));
        Data.rankWeeks.Add(new Vector5int(1, 2, 900, 0, -1));
        game.Press("GameManager.ShowGraphRank");
        var content = GameManager.instance.graphRanking.GetComponent<GenerateGraphRanking>().content.transform;
        Assert.Equal(800, content.GetChild(2).GetChild(1).GetComponent<RankPoint>().rank);
        Assert.Equal(900, content.GetChild(3).GetChild(1).GetComponent<RankPoint>().rank);
        game.NoErrors();
    }

    [Fact]
    public void TappingAnotherHumanInAMatchShowsTheirProfileAndClubToAViewerWithoutAClub()
    {
        var game = new TestGame();
        var other = GameManager.instance.GetMyPlayerInfo();
        other.gameId = "other-player";
        other.name = "Otherone";
        other.id = 7;
        other.joinedClub = true;
        other.clubID = "club-1";
        other.nameClub = "Their Club";
        other.timeJoined = DateTime.UtcNow.ToFileTimeUtc().ToString();
        var db = GameManager.instance.getDBRmessage();
        // The other player is written under both the gameID and Active keys and placed in slot 2
        // of a three-slot online list. pos[2] holds his id 7, the value that ViewInfoPlayer is
        // pressed with.
        db.Child("gameID").Child(other.gameId).SetValueAsync(JsonUtility.ToJson(other));
        db.Child("Active").Child(other.gameId).SetValueAsync(DateTime.UtcNow.ToFileTimeUtc().ToString());
        var online = new PlayersOnline { available = new bool[3], playersInfos = new PlayerInfo[3], pos = new int[3] };
        online.playersInfos[2] = other;
        online.pos[2] = other.id;
        MultiplayerManager.instance.playersOnlineObject = online;
        game.Wait(0.1f);

        game.Press("GameManager.ViewInfoPlayer", other.id);
        game.Wait(1.5f);
        var profile = GameManager.instance.infoPlayer.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0);
        Assert.Equal("Otherone", profile.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("Their Club", EventController2.instance.clubInfoInInfoPanel.transform.GetChild(1).GetComponent<Text>().text);
        game.NoErrors();
    }

    [Fact]
    public void BackFromTheArenaStatisticsClosesThatPanel()
    {
        var game = new TestGame();
        game.Press("EventController2.UpdateCareerStatistics");
        game.Press("EventController2.DeactiveCareerStatisticsPanel");
        game.Press("EventController2.UpdateAreneStatistics");
        // The key is held for a single frame and then released, so the Escape press is seen once.
        Input.KeysDown.Add(KeyCode.Escape);
        game.Wait(0);
        Input.KeysDown.Clear();
        Assert.False(EventController2.instance.rankedStatisticsPanel.activeSelf);
        game.NoErrors();
    }
}
