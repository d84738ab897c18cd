/*
 * Tests the club features by driving a fresh TestGame through named button presses and then
 * checking the player's gameData and the records in the Firebase database the game writes to.
 * Other players' clubs are seeded through Rival, which writes the same records a creating game
 * writes, so searching, joining and listeners have real data to act on. Reads block on the async
 * call, so a value written before a read is seen by it. Timed waits give database listeners and
 * callbacks a chance to run before the asserts, and each test finishes by calling NoErrors on the
 * game.
 */
using System;
using System.Linq;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ClubTests
{
    /// <summary>
    /// Every helper reads and writes through the reference GameManager hands out, so the tests and
    /// the game share one database.
    /// </summary>
    static DatabaseReference Db { get { return GameManager.instance.getDBRmessage(); } }

    /// <summary>
    /// Blocking on Result makes the read synchronous; a path with nothing stored yields a null
    /// Value, which the tests use to assert that nothing was written.
    /// </summary>
    static object Read(string path) { return Db.Child(path).GetValueAsync().Result.Value; }

    /// <summary>
    /// A club's data is kept as one JSON string under clubID/&lt;id&gt;/data, so it is cast to
    /// string and parsed with JsonUtility.
    /// </summary>
    static Club Stored(string id) { return JsonUtility.FromJson<Club>((string)Read("clubID/" + id + "/data")); }

    static TestGame Begin()
    {
        // Every test starts from a new game with the tutorial skipped.
        var game = new TestGame();
        game.Press("TutorialController.SkipTutorial");
        return game;
    }

    /// <summary>Another player's club, written as that player's game writes it on creation (CreateClubCR).</summary>
    static Club Rival(string id, string name, ClubType type = ClubType.Open, int score = 0, int trophies = 0, Country region = Country.France)
    {
        // The leader fields and the single member share the gameID "rival-"+id, so the leader is
        // the club's only member; the avatar is encoded from the local player's avatar just to
        // give the member a valid encodedAvt.
        var club = new Club { id = id, name = name, clubType = type, score = score, requiredTrophies = trophies, region = region,
            leader = "Rival", leaderGameID = "rival-" + id, maximumMember = 10, describe = "" };
        club.AddMember(new Member { info = new SimpleInfo { gameID = "rival-" + id, name = "Rival",
            encodedAvt = GameManager.instance.EncodeAvatar(GameManager.instance.gameData.avatar) }, role = RoleClub.Leader });
        // Runs after the leader is added, so it works on the full member list.
        club.Recalculate();
        GameManager.instance.SaveClubInfo(club);
        // A created club also has a legend coach record, saved here at level 1 with full energy
        // and the creation time as UTC file time.
        GameManager.instance.SaveLegendTennisCoachInfo(new LegendTennisCoach { clubID = id, currentLevel = 1, score = 200, ratting = 50, maxRating = 50,
            energy = 350, maxEnergy = 350, timeCreated = DateTime.UtcNow.ToFileTimeUtc().ToString() });
        // Winnings start at 0, so a join can be seen raising the total to the joiner's weekly
        // winnings and a leave dropping it back.
        Db.Child("ClubTotalWinning").Child(id).Child("winning").SetValueAsync(0);
        return club;
    }

    static void Create(TestGame game, string name)
    {
        // Opens the clubs screen, opens the create/edit panel in mode 0, types the name and
        // confirms, then waits three seconds for the writes and their callbacks.
        game.Press("EventController.ClubsClick");
        game.Press("EventController2.CreateEditClub", 0);
        game.Press("EventController.clubName_CreateClubTxt:InputField.Type", name);
        game.Press("EventController.CreateClub");
        game.Wait(3);
    }

    static void Join(TestGame game, string id)
    {
        // Opens the club's info panel, waits a second for it to load, then joins and waits for the
        // join's writes.
        game.Press("GameManager.ShowClubInfo", id);
        game.Wait(1);
        game.Press("GameManager.JoinClub");
        game.Wait(3);
    }

    static string[] Listed(GameObject content)
    {
        // Reads the club id of each ListClub row in child order, so an assert checks both which
        // clubs are listed and their order.
        return Enumerable.Range(0, content.transform.childCount).Select(i => content.transform.GetChild(i).GetComponent<ListClub>().club.id).ToArray();
    }

    [Fact]
    public void ACreatedClubTakesItsGoldAndStandsInTheDatabase()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        int gold = data.gold;
        Create(game, "Lions");

        // Creating a club costs 50 gold.
        Assert.Equal(gold - 50, data.gold);
        Assert.True(data.joinedClubs);
        Assert.Equal(RoleClub.Leader, data.role);
        // The club is found through the id the game put into gameData, and its leader is its only
        // member.
        var club = Stored(data.club.id);
        Assert.Equal("Lions", club.name);
        Assert.Equal(data.gameID, club.members.Single().info.gameID);
        // The search index keeps its own copy of the name, apart from the club data.
        Assert.Equal("Lions", Read("clubSearchID/" + club.id + "/name"));
        Assert.NotNull(Read("clubID/" + club.id + "/legendcoach"));
        game.NoErrors();
    }

    [Fact]
    public void AClubWithoutANameOrWithTooLittleGoldIsNotCreated()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        int gold = data.gold;
        // With an empty name nothing is charged and no club is joined.
        Create(game, "");
        Assert.Equal(gold, data.gold);
        Assert.False(data.joinedClubs);

        // 40 gold is below the 50 gold the create costs.
        data.gold = 40;
        Create(game, "Lions");
        Assert.Equal(40, data.gold);
        Assert.False(data.joinedClubs);
        // The whole clubSearchID node reads as null, so neither attempt wrote a search entry.
        Assert.Null(Read("clubSearchID"));
        game.NoErrors();
    }

    [Fact]
    public void ASearchByPartOfItsNameFindsTheClub()
    {
        var game = Begin();
        Rival("c1", "Lions");
        Rival("c2", "Tigers");
        game.Press("EventController.ClubsClick");
        // "Lio" is part of "Lions" but not of "Tigers", so only c1 is listed.
        game.Press("EventController.searchingClubIP:InputField.Type", "Lio");
        game.Press("EventController.SearchingClub");
        Assert.Equal(new[] { "c1" }, Listed(EventController.instance.contentSearchingClubs));
        game.NoErrors();
    }

    [Fact]
    public void BrowsingListsTheThirtyHighestScoredClubs()
    {
        var game = Begin();
        // Creates 31 clubs, c0 to c30, scored 0 to 3000; a list of 30 must leave one out, and
        // leaving out c0, the lowest at score 0, shows the list holds the thirty highest.
        for (int i = 0; i <= 30; i++) Rival("c" + i, "Club" + i, score: i * 100);
        game.Press("EventController.ClubsClick");
        var listed = Listed(EventController.instance.contentSearchingClubs);
        Assert.Equal(30, listed.Length);
        Assert.DoesNotContain("c0", listed);
        game.NoErrors();
    }

    [Fact]
    public void TheAdvancedFiltersNarrowTheSearchAndAnyLocationMatchesEveryRegion()
    {
        var game = Begin();
        Rival("c1", "Lions", trophies: 0, region: Country.France);
        Rival("c2", "Lynx", trophies: 1000, region: Country.Spain);
        game.Press("EventController.ClubsClick");
        // One step up in required trophies leaves only c2, whose 1000 required trophies are the
        // higher of the two clubs.
        game.Press("GameManager.NextTrophiesRequired");
        game.Press("EventController.SearchingClub");
        Assert.Equal(new[] { "c2" }, Listed(EventController.instance.contentSearchingClubs));

        // Stepping back lifts the trophy filter, so the location alone decides the next search.
        game.Press("GameManager.PreviousTrophiesRequired");
        game.Press("GameManager.ChooseLocationSearch");
        // The location button at the index equal to France's Country value is pressed, which keeps
        // c1 and drops the Spanish c2.
        game.Press("EventController2.chooseLocaltionPanel/0/0/0/0/" + (int)Country.France + ":ChooseLocation.Press");
        game.Press("EventController.SearchingClub");
        Assert.Equal(new[] { "c1" }, Listed(EventController.instance.contentSearchingClubs));

        game.Press("GameManager.ChooseLocationSearch");
        // The button at index 0 is the "Any" choice: both regions are listed and the panel's label
        // reads "Any".
        game.Press("EventController2.chooseLocaltionPanel/0/0/0/0/0:ChooseLocation.Press");
        game.Press("EventController.SearchingClub");
        Assert.Equal(2, Listed(EventController.instance.contentSearchingClubs).Length);
        Assert.Equal("Any", GameManager.instance.advancedSeach1Panel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
        game.NoErrors();
    }

    [Fact]
    public void JoiningAndLeavingMoveThePlayerAndTheMemberList()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        // The weekly winnings of 300 are what the club's ClubTotalWinning must gain on joining and
        // lose on leaving.
        data.weeklyTotalWinning = 300;
        Rival("c1", "Lions");
        game.Press("EventController.ClubsClick");
        // Opens the info of the first club in the browse list.
        game.Press("EventController.contentSearchingClubs/0:ListClub.ShowClubInfo");
        game.Wait(1);
        // Child 3 of the info panel is the join button, shown for an open club.
        Assert.True(GameManager.instance.clubInfoPanel.transform.GetChild(0).GetChild(3).gameObject.activeSelf);
        game.Press("GameManager.JoinClub");
        game.Wait(3);

        Assert.True(data.joinedClubs);
        Assert.Equal(RoleClub.Member, data.role);
        // The leader stays first and the joiner is appended after it.
        Assert.Equal(new[] { "rival-c1", data.gameID }, Stored("c1").members.Select(m => m.info.gameID));
        // Firebase returns whole numbers as long, hence the 2L.
        Assert.Equal(2L, Read("clubSearchID/c1/numMembers"));
        Assert.Equal(300L, Read("ClubTotalWinning/c1/winning"));
        // Joining sets all seven club reward flags.
        Assert.True(data.gotClubGlobalRewarded && data.gotClubLocalRewarded && data.gotClubAmericaRewared && data.gotClubAsiaRewarded
            && data.gotClubEuropeRewarded && data.gotClubOceanaRewarded && data.gotClubAfricaRewarded);

        // Leaving takes two presses, first on EventController2 and then on EventController.
        game.Press("EventController2.LeaveClubPress");
        game.Press("EventController.LeaveClub");
        game.Wait(1);
        Assert.False(data.joinedClubs);
        Assert.Equal(new[] { "rival-c1" }, Stored("c1").members.Select(m => m.info.gameID));
        Assert.Equal(1L, Read("clubSearchID/c1/numMembers"));
        // The leaver's 300 is taken back off the club's total, leaving 0.
        Assert.Equal(0L, Read("ClubTotalWinning/c1/winning"));
        game.NoErrors();
    }

    [Fact]
    public void AClubLeftNoLongerReachesThePlayerInTheNextClub()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        var old = Rival("c1", "Lions");
        Rival("c2", "Tigers");
        // The player joins c1, leaves it and then joins c2, so c1 is the club left.
        Join(game, "c1");
        game.Press("EventController.LeaveClub");
        Join(game, "c2");

        // Changes c1's record and posts a war message into its messagesClubWar; neither may reach
        // the player now in c2.
        old.describe = "changed";
        GameManager.instance.SaveClubInfo(old);
        var war = new Message();
        war.MessageNormal("from the old club");
        Db.Child("clubID").Child("c1").Child("messagesClubWar").Child("k1").UpdateChildrenAsync(new System.Collections.Generic.Dictionary<string, object> {
            ["data"] = JsonUtility.ToJson(war), ["type"] = "0", ["time"] = "1" });
        game.Wait(1);
        Assert.True(data.joinedClubs);
        Assert.Equal("c2", data.club.id);
        // kikPanel stays hidden after the change to c1.
        Assert.False(EventController2.instance.kikPanel.activeSelf);
        var content = EventController.instance.contentClubMessage.transform;
        // Rows whose msg is null are passed over by the null-conditional access.
        Assert.DoesNotContain(Enumerable.Range(0, content.childCount), i => content.GetChild(i).GetComponent<MessageInfo>().msg?.message == war.message);
        game.NoErrors();
    }

    [Fact]
    public void AnInviteOnlyClubShowsItsJoinButtonOnlyWithAnInvite()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        Rival("c1", "Lions", ClubType.InviteOnly);
        // The same child 3 join button as in the joining test.
        var join = GameManager.instance.clubInfoPanel.transform.GetChild(0).GetChild(3).gameObject;
        game.Press("GameManager.ShowClubInfo", "c1");
        game.Wait(1);
        // With no invite the join button of an invite-only club stays hidden.
        Assert.False(join.activeSelf);
        game.Press("GameManager.CloseClubInfo");

        var invite = new PrivateMessage { type = CompanyMessasgeType.Invite, clubID = "c1", from = "Rival", keyMsg = "k1",
            timeCreated = DateTime.UtcNow.ToFileTimeUtc().ToString() };
        // The invite is stored as JSON under PrivateMessage/<gameID>/<key>, where the game's
        // listener picks it up.
        Db.Child("PrivateMessage").Child(data.gameID).Child("k1").SetValueAsync(JsonUtility.ToJson(invite));
        game.Wait(1);
        // Opens the first private message and visits the club from it, after which the join button
        // is shown.
        game.Press("GameManager.messageComanyPanel/0:ListPrivateMessage.ViewMsg");
        game.Press("EventController2.VisitTheClub");
        game.Wait(1);
        Assert.True(join.activeSelf);
        game.NoErrors();
    }

    [Fact]
    public void ARoleTheLeaderSetsReachesTheMember()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        Rival("c1", "Lions");
        Join(game, "c1");
        var club = Stored("c1");
        // The leader's change is written as the leader's game would, by saving the club with this
        // member's role set to Elder; a second later the game has copied that role into gameData.
        club.members.Single(m => m.info.gameID == data.gameID).role = RoleClub.Elder;
        GameManager.instance.SaveClubInfo(club);
        game.Wait(1);
        Assert.Equal(RoleClub.Elder, data.role);
        game.NoErrors();
    }

    [Fact]
    public void SavedSettingsKeepTheMemberLimit()
    {
        var game = Begin();
        Create(game, "Lions");
        string id = GameManager.instance.gameData.club.id;
        // Mode 1 opens the panel for editing the club created just before.
        game.Press("EventController2.CreateEditClub", 1);
        // One step on the type selector moves the club from open to invite-only.
        game.Press("EventController.NextTypeCreateClub");
        game.Press("EventController.SaveSettingClub");
        var club = Stored(id);
        Assert.Equal(ClubType.InviteOnly, club.clubType);
        // The member limit is still 10 after the settings are saved.
        Assert.Equal(10, club.maximumMember);
        game.NoErrors();
    }

    [Fact]
    public void DonatingUpgradeMaterialsSpendsMaterialsNotCraftItems()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        Create(game, "Lions");
        data.materialAmount[3] = 5;
        // Materials and craft items get different counts at the same index, so the asserts show
        // which of the two a donation draws on.
        data.craftAmount[3] = 7;
        int cash = data.cash;
        game.Press("GameManager.DonateItem", 13);
        // Three AddDonate presses donate three units: materials drop from 5 to 2 and the club's
        // count reaches 1003.
        for (int i = 0; i < 3; i++) game.Press("EventController2.AddDonate");
        game.Press("EventController2.Donate");
        Assert.Equal(2, data.materialAmount[3]);
        Assert.Equal(1003, data.club.As[13]);

        game.Press("GameManager.DonateItem", 13);
        // The asserts below fix this donation at five units: the amount keeps the earlier 3 and
        // two presses add 2, more than the 2 materials left.
        game.Press("EventController2.AddDonate");
        game.Press("EventController2.AddDonate");
        game.Press("EventController2.Donate");
        // With too few materials the insufficient-donate panel opens instead of donating.
        Assert.True(EventController2.instance.insuffiientDonate.activeSelf);
        // Buying the missing units costs 3 × costPerItem: materials fall to 0, craft items stay at
        // 7 and the club's count goes from 1003 to 1008.
        game.Press("EventController2.DonateWithBuyMore");
        Assert.Equal(cash - 3 * GameManager.instance.costPerItem, data.cash);
        Assert.Equal(0, data.materialAmount[3]);
        Assert.Equal(7, data.craftAmount[3]);
        Assert.Equal(1008, Stored(data.club.id).As[13]);
        game.NoErrors();
    }

    [Fact]
    public void TheClubStadiumPreviewShowsTheBonusTheUpgradeAdds()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        Create(game, "Lions");
        game.Press("GameManager.ClubStadiumPress");
        var card = EventController2.instance.clubStadiumPanel.transform.GetChild(0).GetChild(2).GetComponent<Accessories>();
        // The first level of the stadium card raises troBon.
        Assert.Equal(TypeIncrease.troBon, card.accessoryLvl[0].typeIncrease);
        game.Press("EventController2.clubStadiumPanel/0/2:Accessories.Press");
        var stats = EventController2.instance.clubStadiumStatPanel2.transform;
        // Stat row 5 shows a before => after change and row 6 shows none.
        Assert.Contains("=>", stats.GetChild(5).GetComponent<Text>().text);
        Assert.DoesNotContain("=>", stats.GetChild(6).GetComponent<Text>().text);

        game.Press("GameManager.CraftStadium");
        game.Press("GameManager.CompleteTransaction2");
        // After crafting and completing the purchase, the club's stored B.c equals the speed of
        // the card's first level.
        Assert.Equal(card.accessoryLvl[0].speed, Stored(data.club.id).B.c);
        game.NoErrors();
    }

    [Fact]
    public void TheTopFiveAverageReadsTheMembersDisplayRecords()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        Create(game, "Lions");
        string id = data.club.id;
        // The player's own record is written under clubID/<id>/member/<gameID> and carries the
        // club's name.
        GameManager.instance.UpdateHighScore();
        Assert.Equal("Lions", JsonUtility.FromJson<InfoDisplayPlayers>((string)Read("clubID/" + id + "/member/" + data.gameID)).clubName);

        // The other members' records, as their games' UpdateHighScore writes them.
        for (int i = 1; i <= 5; i++)
            Db.Child("clubID").Child(id).Child("member").Child("m" + i).SetValueAsync(JsonUtility.ToJson(new InfoDisplayPlayers { gid = "m" + i, rating = 1000 * i }));
        // Averages the five records: (1000 + 2000 + 3000 + 4000 + 5000) / 5 = 3000.
        GameManager.instance.GetAverage5OfClub();
        game.Wait(1);
        Assert.Equal((1000 + 2000 + 3000 + 4000 + 5000) / 5, GameManager.instance.tmpAverageBest5);
        game.NoErrors();
    }

    [Fact]
    public void LegendCoachLootIsCreditedEvenAfterTheLastRewardWasShownAgain()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        Create(game, "Lions");
        int mmr = data.mmr;
        // The loot arrives as a LegendCoachBonus JSON string under Bonus/<gameID>, written here
        // twice.
        var bonus = JsonUtility.ToJson(new LegendCoachBonus { R = 100, Tie = 1 });
        for (int round = 0; round < 2; round++)
        {
            int crafts = data.craftAmount.Sum();
            Db.Child("Bonus").Child(data.gameID).SetValueAsync(bonus);
            game.Wait(1);
            // The delivery credits the reward's craft items once, and the press that shows the
            // result again must not credit them a second time.
            Assert.Equal(crafts + data.resultLegend.rw.Sum(), data.craftAmount.Sum());
            game.Press("EventController2.ResultLegendPress");
            Assert.Equal(crafts + data.resultLegend.rw.Sum(), data.craftAmount.Sum());
        }
        // Each delivery with R = 100 adds 100 MMR, so two deliveries add 200.
        Assert.Equal(mmr + 200, data.mmr);
        game.NoErrors();
    }

    [Fact]
    public void TheLegendCoachRanksEachMemberOnceByTheirSummedDamage()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        Create(game, "Lions");
        var coach = data.legendCoach;
        string avatar = GameManager.instance.EncodeAvatar(data.avatar);
        // Member "a" is listed twice, with damage 30 and 20, which sums to 50 and puts A above B's
        // 40; C dealt no damage.
        coach.members.Add(new MemberDamage { gameID = "a", n = "A", eA = avatar, damage = 30 });
        coach.members.Add(new MemberDamage { gameID = "b", n = "B", eA = avatar, damage = 40 });
        coach.members.Add(new MemberDamage { gameID = "a", n = "A", eA = avatar, damage = 20, energy = 5 });
        coach.members.Add(new MemberDamage { gameID = "c", n = "C", eA = avatar, energy = 50 });
        GameManager.instance.SaveLegendTennisCoachInfo(coach);
        game.Wait(1);
        var top = EventController2.instance.topTrainerSmallPanel.transform.GetChild(0);
        // The top row ranks A first, with "5" in both of its other text fields.
        Assert.Equal(("[1] A", "5", "5"), (top.GetChild(0).GetComponent<Text>().text, top.GetChild(2).GetComponent<Text>().text, top.GetChild(1).GetComponent<Text>().text));

        // Writes one bonus per ranked member under Bonus/<gameID>: ranks 1, 2 and 3 get R = 100,
        // 50 and 25, so the reward halves with each rank.
        GameManager.instance.BonusLegendCoachString();
        game.Wait(6);
        Func<string, LegendCoachBonus> bonus = id => JsonUtility.FromJson<LegendCoachBonus>((string)Read("Bonus/" + id));
        Assert.Equal((100, 1), (bonus("a").R, bonus("a").Tie));
        Assert.Equal((50, 2), (bonus("b").R, bonus("b").Tie));
        Assert.Equal((25, 3), (bonus("c").R, bonus("c").Tie));
        game.NoErrors();
    }

    [Fact]
    public void ALegendCoachRequestSpendsATrainingPass()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        Create(game, "Lions");
        // A new player holds the full number of training passes.
        Assert.Equal(GameManager.instance.maxTrainingPass, data.trainingPass);
        GameManager.instance.PostLegendCoachRequestToClubs();
        Assert.Equal(GameManager.instance.maxTrainingPass - 1, data.trainingPass);
        // The pass's use time is stored as UTC file time and must be within a minute of now.
        Assert.InRange((DateTime.UtcNow - DateTime.FromFileTimeUtc(data.timeUseTrainingPass)).TotalSeconds, 0, 60);
        // The request is written under DataMatchClub/<club>/<key>, with the key the game keeps in
        // tmpMsgMatch.
        Assert.NotNull(Read("DataMatchClub/" + data.club.id + "/" + GameManager.instance.tmpMsgMatch.keyMsg));
        game.NoErrors();
    }
}
