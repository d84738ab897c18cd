/*
 * Tests the multiplayer modes through TestGame: ranked 1vs1 and 2vs2 against AI players, the
 * four-player online tournament, and friendly, club-war and legend coach matches started from the
 * club chat. PlayUntil advances the game a thirtieth of a second per step and keeps holding every
 * AI player at tennisLevel 1, so the local player wins and the tests can assert winnings, MMR and
 * result records. The chat tests first create a club, then post or find a card in the club chat,
 * press its buttons and read the match record back from DataMatchClub. UI is found by child-index
 * paths into the panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTests
{
    /// <summary>
    /// Path prefix of the ranked buttons; the appended index picks the button, and 0 is the one
    /// whose fee is 500.
    /// </summary>
    const string Ranked = "EventController2.vs11Panel/0/0/0/0/";

    static TestGame Begin()
    {
        var game = new TestGame();
        game.Press("TutorialController.SkipTutorial");
        // Every test here except the club chat ones starts on the ranked panel.
        game.Press("EventController.RankedPanelPress");
        return game;
    }

    /// <summary>
    /// True at either end of a match, won or lost.
    /// </summary>
    static bool Over { get { return GameManager.instance.gameState == GameState.Win || GameManager.instance.gameState == GameState.Lose; } }

    /// <summary>Runs the game frame by frame until done holds; the AI players of the room play at rating 1, so
    /// this player wins.</summary>
    static void PlayUntil(TestGame game, Func<bool> done, int seconds = 300)
    {
        // Runs up to seconds × 30 steps of 1/30 s, so the default of 300 s allows 9000 steps; done
        // is checked before each step.
        for (int frame = 0; frame < seconds * 30 && !done(); frame++)
        {
            game.Wait(1 / 30f);
            // Once every 30 steps, about one game second, every AI present is set back to level 1,
            // which also catches AI players created since the last pass.
            if (frame % 30 == 0)
                foreach (var ai in UnityEngine.Object.FindObjectsOfType<MatchData>().Where(m => m.isAI)) ai.tennisLevel = 1;
        }
        // On failure the message gives the game state and the errors the game logged.
        Assert.True(done(), "not done after " + seconds + " s, state " + GameManager.instance.gameState + "\n" + string.Join("\n", game.Errors));
    }

    /// <summary>
    /// The first row of the multiplayer history list.
    /// </summary>
    static Transform HistoryRow { get { return EventController.instance.multiplayerPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0); } }

    [Fact]
    public void ARanked1vs1AgainstTheAITakesTheFeePlaysToItsEndAndMovesMmrAndCash()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        game.Press("EventController.ShowHistoryMultiplayer");
        // Before any match the history row is hidden.
        Assert.False(HistoryRow.gameObject.activeSelf);
        int cash = data.cash;

        game.Press(Ranked + "0:MultiplayerButton.Press");
        Assert.True(MultiplayerManager.instance.is1vs1);
        PlayUntil(game, () => GameManager.instance.gameState == GameState.WarmUp);
        // The 500 fee is taken by the time the warm-up starts.
        Assert.Equal(cash - 500, data.cash);
        var opponent = MultiplayerManager.instance.p2;
        Assert.True(opponent.isAI);
        // Waiting for the room to be left as well as for the end lets the result be recorded
        // before the asserts.
        PlayUntil(game, () => Over && !PhotonNetwork.inRoom);

        Assert.Equal(GameState.Win, GameManager.instance.gameState);
        // A win pays 1000, so cash ends 500 above the start: −500 + 1000.
        Assert.Equal(cash - 500 + 1000, data.cash);
        var row = Assert.Single(data.multiplayerMatches);
        Assert.True(row.isWin && row.ms.isP1Win);
        Assert.Equal(opponent.name, row.nameOpponent);
        Assert.True(row.bonusMMR > 0);
        // The new MMR is the MMR before the match plus the row's bonus.
        Assert.Equal(row.currentMMR + row.bonusMMR, data.mmr);
        Assert.True(HistoryRow.gameObject.activeSelf);
        // The history row shows the bonus as "(+bonus)".
        Assert.Equal("(+" + row.bonusMMR + ")", HistoryRow.GetChild(2).GetChild(0).GetChild(2).GetComponent<Text>().text);
        game.NoErrors();
    }

    [Fact]
    public void TheAIOpponentsProfileShowsItsNameAgeAndTheDeckItPlays()
    {
        var game = Begin();
        game.Press(Ranked + "0:MultiplayerButton.Press");
        PlayUntil(game, () => GameManager.instance.gameState == GameState.Playing);
        var ai = UnityEngine.Object.FindObjectsOfType<MatchData>().Single(m => m.isAI);
        // The AI's drawn cards are copied before the profile opens, so the asserts compare against
        // what the AI plays.
        var drawn = ai.aiSetCard.ToList();
        // Pressing the first avatar of team 2 opens the AI's profile.
        game.Press("GameManager.team2Avatars/0/0/0:Button.onClick");

        var profile = GameManager.instance.infoPlayer.transform.GetChild(0).GetChild(0).GetChild(0);
        var player = MultiplayerManager.instance.p2;
        Assert.Equal(player.name, profile.GetChild(0).GetChild(1).GetComponent<Text>().text);
        // The age is two digits from 10 to 99 followed by " yo".
        Assert.Matches("^[1-9][0-9] yo$", profile.GetChild(0).GetChild(2).GetChild(12).GetComponent<Text>().text);
        // Children 7 to 12 are the six card slots; the active ones, in order, must show the AI's
        // drawn cards.
        var shown = Enumerable.Range(7, 6).Select(i => profile.GetChild(1).GetChild(i))
            .Where(card => card.gameObject.activeSelf).Select(card => card.GetChild(5).GetComponent<TacticCard>().index);
        Assert.Equal(drawn, shown);
        game.NoErrors();
    }

    [Fact]
    public void ARankedMatchWithTooLittleCashForTheFeeOpensTheShopAndStartsNothing()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        int cash = data.cash;
        // The fee of button 1 is more than the player's cash.
        game.Press(Ranked + "1:MultiplayerButton.Press");
        game.Wait(10);
        Assert.True(EventController.instance.shopPanel.activeSelf);
        Assert.False(MultiplayerManager.instance.is1vs1);
        // No Photon connection is opened and the state stays Menu, with the cash untouched.
        Assert.False(PhotonNetwork.connected);
        Assert.Equal(GameState.Menu, GameManager.instance.gameState);
        Assert.Equal(cash, data.cash);
        game.NoErrors();
    }

    [Fact]
    public void ThePvpRefreshCosts200GoldSetsMmrTo2500AndTheNextRankedMatchCountsACelebrationGameInstead()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        // 250 gold minus the 200 gold refresh leaves 50.
        data.gold = 250;
        game.Press("EventController2.RefreshPvp");
        game.Press("EventController2.RefreshNow");
        Assert.Equal(50, data.gold);
        Assert.Equal(2500, data.mmr);
        Assert.Equal(10, data.celebratingGamesRemaining);

        game.Press(Ranked + "0:MultiplayerButton.Press");
        PlayUntil(game, () => Over && !PhotonNetwork.inRoom);
        // MMR stays at 2500 and one of the ten celebration games is used up.
        Assert.Equal(2500, data.mmr);
        Assert.Equal(9, data.celebratingGamesRemaining);
        // The row tells a celebration game (played with 10 remaining) and shows no MMR change.
        Assert.Equal(10, data.multiplayerMatches.Last.Value.numbersCelabratingGames);
        game.NoErrors();
    }

    [Fact]
    public void A2vs2MatchHasAnAIPartnerAndRecordsAnOpponentNotThePartner()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        int cash = data.cash;
        game.Press("EventController2.vs22Panel/0/0/0/0/0:MultiplayerButton.Press");
        PlayUntil(game, () => GameManager.instance.gameState == GameState.WarmUp);
        var m = MultiplayerManager.instance;
        // p2 is the partner on team 1 with the player, and p3 an opponent on team 2; all three are
        // AI.
        PlayerInfo partner = m.p2, opponent = m.p3;
        Assert.True(partner.isAI && opponent.isAI && m.p4.isAI);
        Assert.Equal(1, partner.team);
        Assert.Equal(2, opponent.team);
        PlayUntil(game, () => Over && !PhotonNetwork.inRoom);

        // The match ends with cash 500 above the start.
        Assert.Equal(cash + 500, data.cash);
        var row = Assert.Single(data.multiplayerMatches);
        // The recorded opponent is p3, not the partner p2.
        Assert.Equal(opponent.name, row.nameOpponent);
        game.NoErrors();
    }

    [Fact]
    public void TwoAITeamsOf2vs2AreNeverMatchedWithEachOther()
    {
        var game = Begin();
        var m = MultiplayerManager.instance;
        // Sets up 2vs2 matchmaking by hand: a queue of 16 holding four AI players, ids 1001 to
        // 1004, with no human among them.
        m.is2vs2 = true;
        DoubleVSDoubleController.instance.Init();
        m.playersOnlineObject = new PlayersOnline();
        m.playersOnlineObject.Init(16);
        for (int k = 1; k <= 4; k++) m.playersOnlineObject.Push(new PlayerInfo { id = 1000 + k, isAI = true });
        DoubleVSDoubleController.instance.MatchPair();
        var pairs = DoubleVSDoubleController.instance.doubleOnlineObject.pairs;
        // Pairs 1 and 2 stay notMatched, so the two AI teams are not put against each other.
        Assert.Equal(PairStatus.notMatched, pairs[1].status);
        Assert.Equal(PairStatus.notMatched, pairs[2].status);
        m.is2vs2 = false;
    }

    static Transform[] Boxes
    {
        get
        {
            // Rows of the bracket under the rounds panel; only those with more than 10 children
            // are match boxes, and box 2 is the final.
            var content = EventController.instance.onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0);
            return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i)).Where(c => c.childCount > 10).ToArray();
        }
    }

    [Fact]
    public void AnOnlineTournamentFillsWithAIRunsItsBracketToTheFinalAndPaysTheWinner()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        int cash = data.cash;
        // Entering costs 1200 / 12 = 100, and the winner is paid 1200.
        game.Press("EventController2.tournamentSinglePanel/0/0/0/0/0:MultiplayerButton.Press");
        var matches = new Func<MultiplayerMatchOnTournamentData[]>(() => TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches);
        PlayUntil(game, () => TournamentOnlineController.instance.onlineObject.isTournamentStarted);
        // Four players take part: the local player and three AI.
        Assert.Equal(4, MultiplayerManager.instance.playersOnlineObject.playersInfos.Count(p => p.id != 0));
        Assert.Equal(3, MultiplayerManager.instance.playersOnlineObject.playersInfos.Count(p => p.isAI));

        // One semi-final is over: its winner waits in the final, in one slot of it.
        PlayUntil(game, () => matches().Count(x => x.matchStatus == MatchStatus.Finished) == 1);
        // After one semi-final the final, match 2, has not started.
        Assert.Equal(MatchStatus.NotStart, matches()[2].matchStatus);
        EventController.instance.UpdateScoreboardOnlineTournamentPanel();
        var final = Boxes[2];
        // Exactly one of the final's two slots, children 5 and 7, is shown, holding the waiting
        // semi-final winner.
        Assert.NotEqual(final.GetChild(5).gameObject.activeSelf, final.GetChild(7).gameObject.activeSelf);

        PlayUntil(game, () => matches()[2].matchStatus == MatchStatus.Finished && !PhotonNetwork.inRoom);
        Assert.All(matches(), x => Assert.Equal(MatchStatus.Finished, x.matchStatus));
        // The local player is p1 of the final and won it.
        Assert.Equal(MultiplayerManager.instance.id, matches()[2].p1.id);
        Assert.True(matches()[2].ms.isP1Win);
        // Cash ends 1100 above the start: −100 fee + 1200 prize.
        Assert.Equal(cash - 1200 / 12 + 1200, data.cash);
        Assert.Contains("WIN", EventController.instance.onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(0).GetChild(5).GetComponent<Text>().text);
        game.NoErrors();
    }

    // ---------- matches from the club chat ----------

    static Transform Chat { get { return EventController.instance.contentClubMessage.transform; } }

    static TestGame BeginInClub()
    {
        var game = new TestGame();
        game.Press("TutorialController.SkipTutorial");
        // The name field is set directly instead of typed before the club is created, and the join
        // is checked before the test goes on.
        EventController.instance.clubName_CreateClubTxt.text = "Club";
        game.Press("EventController.CreateClub");
        game.Wait(3);
        Assert.True(GameManager.instance.gameData.joinedClubs);
        return game;
    }

    static string Card(SelfMessageType type)
    {
        // Returns the press path of the first chat row whose type matches, and throws if no such
        // card is shown.
        for (int i = 0; i < Chat.childCount; i++)
            if (Chat.GetChild(i).GetComponent<MessageInfo>().type == type) return "EventController.contentClubMessage/" + i;
        throw new Exception("no " + type + " card in the club chat");
    }

    /// <summary>
    /// Parses the row index back out of the path Card returns.
    /// </summary>
    static MessageInfo CardInfo(SelfMessageType type) { return Chat.GetChild(int.Parse(Card(type).Split('/').Last())).GetComponent<MessageInfo>(); }

    /// <summary>
    /// The default Firebase instance's root, reached without going through GameManager.
    /// </summary>
    static DatabaseReference Database { get { return FirebaseDatabase.DefaultInstance.RootReference; } }

    static MessageMatch Stored(string key)
    {
        // Blocks on the read of DataMatchClub/<club>/<key>, where the card is stored as a JSON
        // string.
        var task = Database.Child("DataMatchClub").Child(GameManager.instance.gameData.club.id).Child(key).GetValueAsync();
        return JsonUtility.FromJson<MessageMatch>(task.Result.Value.ToString());
    }

    /// <summary>Writes a club-war card of the club as PostClubsWarsRequestToClubs writes it (at 0 or 12 h UTC).</summary>
    static MessageMatch PostClubWar(SimpleInfo creator, string gameID)
    {
        var club = GameManager.instance.gameData.club.id;
        var mm = new MessageMatch();
        mm.MessageNormal("");
        mm.messageType = SelfMessageType.ClubsWar;
        mm.c = new ClubWarInfo();
        // The creator takes slot 0.
        mm.c.Push(0, creator);
        mm.gameID = gameID;
        // One pushed key names both records: the full card goes to DataMatchClub, and only its
        // time and type go to messagesClubWar.
        mm.keyMsg = Database.Child("clubID").Child(club).Child("messagesClubWar").Push().Key;
        Database.Child("DataMatchClub").Child(club).Child(mm.keyMsg).SetValueAsync(JsonUtility.ToJson(mm));
        var res = new Dictionary<string, object>();
        res["/" + mm.keyMsg + "/time"] = mm.timeCreated;
        // The type is stored as the enum's number written as a string.
        res["/" + mm.keyMsg + "/type"] = ((int)SelfMessageType.ClubsWar).ToString();
        Database.Child("clubID").Child(club).Child("messagesClubWar").UpdateChildrenAsync(res);
        return mm;
    }

    /// <summary>
    /// A second club member who exists only as this info; it reuses the local player's encoded
    /// avatar.
    /// </summary>
    static SimpleInfo OtherMember { get { return new SimpleInfo { name = "Other", gameID = "other-member", tennisLevel = 200, MMR = 100, encodedAvt = EventController.instance.GetMySimpleInfo().encodedAvt }; } }

    [Fact]
    public void AFriendlyRequestAcceptedByAnotherMemberIsPlayedAndItsResultWrittenIntoTheClubsMessage()
    {
        var game = BeginInClub();
        game.Press("GameManager.PostFriendlyMatchRequestToClubs");
        game.Press("EventController.ChatToClub");
        game.Wait(2);
        // The key of the posted request links the chat card to its record in DataMatchClub.
        var key = CardInfo(SelfMessageType.FriendlyMatchRequest).msgMatch.keyMsg;

        // The other member's Accept, as their game writes it.
        var accepted = Stored(key);
        // sts 1 marks the request as accepted, with the other member as p2.
        accepted.sts = 1;
        accepted.p2 = OtherMember;
        GameManager.instance.tmpMsgMatch = accepted;
        // The accepted match is handed over through tmpMsgMatch and written back, after which the
        // card shows sts 1.
        GameManager.instance.UpdateMatchResult();
        game.Wait(2);
        Assert.Equal(1, CardInfo(SelfMessageType.FriendlyMatchRequest).msgMatch.sts);

        // Entering the accepted request starts a friendly 1vs1 against the member who accepted it.
        game.Press(Card(SelfMessageType.FriendlyMatchRequest) + ":MessageInfo.EnterFriendlyMatch");
        Assert.True(MultiplayerManager.instance.isFriendly1vs1);
        PlayUntil(game, () => GameManager.instance.gameState == GameState.WarmUp);
        Assert.Equal("Other", MultiplayerManager.instance.p2.name);
        PlayUntil(game, () => GameManager.instance.gameState == GameState.Playing);
        var opponent = EventController2.instance.vsPanel.transform.GetChild(1).GetChild(0);
        Assert.True(opponent.gameObject.activeSelf);
        Assert.Equal("Other", opponent.GetChild(0).GetChild(2).GetComponent<Text>().text);
        PlayUntil(game, () => Over && !PhotonNetwork.inRoom);

        var result = Stored(key);
        // sts 2 marks the match as finished, and the result says p1 won.
        Assert.Equal(2, result.sts);
        Assert.True(result.ms.isP1Win);
        // Both club match flags are cleared once the match has ended.
        Assert.False(GameManager.instance.isLookingForMatchInClub || GameManager.instance.iCreatedMatchFriendly);
        game.NoErrors();
    }

    [Fact]
    public void JoiningAnotherMembersClubWarTakesTheSlotOfItsFive()
    {
        var game = BeginInClub();
        PostClubWar(OtherMember, "other-member");
        game.Press("EventController.ChatToClub");
        game.Wait(2);
        // Joining takes slot 2: fi[2] becomes 1 and m[2] becomes the player.
        game.Press(Card(SelfMessageType.ClubsWar) + ":MessageInfo.Join", 2);
        var c = CardInfo(SelfMessageType.ClubsWar).msgMatch.c;
        Assert.Equal(1, c.fi[2]);
        Assert.Equal(GameManager.instance.gameData.gameID, c.m[2].gameID);
        game.NoErrors();
    }

    [Fact]
    public void AClubWarFilledByTheClubIsPlayedAgainstAnotherClubAndItsResultShown()
    {
        var game = BeginInClub();
        var data = GameManager.instance.gameData;
        var mm = PostClubWar(EventController.instance.GetMySimpleInfo(), data.gameID);
        // Marks the local player as the card's creator before the slots are filled.
        GameManager.instance.tmpMsgMatch = mm;
        GameManager.instance.iCreatedMatchFriendly = true;
        game.Press("EventController.ChatToClub");
        game.Wait(2);
        // Filling slots 1 to 4 completes the five with the creator in slot 0, which starts a team
        // match.
        for (int p = 1; p < 5; p++) game.Press(Card(SelfMessageType.ClubsWar) + ":MessageInfo.Fill", p);
        Assert.True(MultiplayerManager.instance.isTeamMatch);
        PlayUntil(game, () => Over && !PhotonNetwork.inRoom);

        var result = Stored(mm.keyMsg);
        Assert.Equal(2, result.sts);
        // The stored result lists the five opposing members in c2 and gives pA = 1000, which is
        // also added to the club's scoreWar.
        Assert.Equal(5, result.c2.Count());
        Assert.True(result.ms.isP1Win);
        Assert.Equal(1000, result.pA);
        Assert.Equal(1000, data.club.scoreWar);
        // Loads the stored result into panelMatchInfo, which shows "Win".
        GameManager.instance.GetMessageResult(mm.keyMsg);
        game.Wait(1);
        var shown = GameManager.instance.panelMatchInfo.transform.GetChild(2);
        Assert.Contains("Win", shown.GetChild(2).GetChild(2).GetChild(0).GetComponent<Text>().text);
        game.NoErrors();
    }

    [Fact]
    public void TheLegendCoachIsPlayedByTheClubAndKeepsTheEnergyAndRatingItEndedWith()
    {
        var game = BeginInClub();
        var data = GameManager.instance.gameData;
        game.Press("GameManager.PostLegendCoachRequestToClubs");
        game.Press("EventController.ChatToClub");
        game.Wait(2);
        var key = CardInfo(SelfMessageType.LegendCoach).msgMatch.keyMsg;
        // Filling slots 1 to 9 completes the card, which then reads sts 1.
        for (int p = 1; p < 10; p++) game.Press(Card(SelfMessageType.LegendCoach) + ":MessageInfo.Fill", p);
        Assert.Equal(1, CardInfo(SelfMessageType.LegendCoach).msgMatch.sts);
        game.Press(Card(SelfMessageType.LegendCoach) + ":MessageInfo.EnterLegendMatch");
        Assert.True(MultiplayerManager.instance.isLegendMatch);
        PlayUntil(game, () => Over && !PhotonNetwork.inRoom);

        var result = Stored(key);
        Assert.Equal(2, result.sts);
        // The coach keeps the energy the match ended with, below its maximum.
        Assert.Equal((int)MultiplayerManager.instance.energyTennisCoach, data.legendCoach.energy);
        Assert.True(data.legendCoach.energy < data.legendCoach.maxEnergy);
        // The coach's sts becomes 1 after a win and 0 otherwise.
        Assert.Equal(GameManager.instance.gameState == GameState.Win ? 1 : 0, data.legendCoach.sts);
        game.NoErrors();
    }
}
