using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
    /// <summary>A new career, the tutorial skipped, entered in week 1's Rookie tournament (best of 3, hard court).</summary>
    static TestGame InATournament()
    {
        // The TestGame constructor starts the host in a new temporary save folder and asserts it
        // reached the gameplay scene, so every test begins from an empty save.
        var game = new TestGame();
        game.Press("TutorialController.SkipTutorial");
        // The tournament detail must be set up before EnterTournament is pressed, so these presses
        // only work in this order.
        game.Press("EventController.tournamentWeekPanels/0/0:TournamentEventDetail.SetupTournament");
        game.Press("EventController.EnterTournament");
        return game;
    }

    /// <summary>Loads the match, starts it at the versus screen and waits for the warm-up to give way to play.</summary>
    static void StartMatch(TestGame game)
    {
        game.Press("EventController.Play");
        // Engine.RunSeconds advances simulated time, letting the match scene load before the start
        // button is pressed.
        game.Wait(8);
        game.Press("GamePlayController.SetStart");
        game.Wait(2);
        // Tests that overwrite match fields after this call rely on play having already begun.
        Assert.Equal(GameState.Playing, GameManager.instance.gameState);
    }

    static void WaitForTheEnd(TestGame game)
    {
        // At most 300 simulated seconds, polled one second at a time; if the match is still
        // running after that, the loop simply returns and the caller's assertions fail.
        for (int i = 0; i < 300 && GameManager.instance.gameState == GameState.Playing; i++) game.Wait(1);
    }

    /// <summary>A set is won 6-0 to 6-4, 7-5, or 7-6 through a tie-break won at 7 or more by two.</summary>
    static bool SetWonByP1(int a, int b, bool tie, int ta, int tb)
    {
        // For 7-5, won is 7 and lost is 5, which passes the second branch; 6-5 fits neither branch
        // and fails.
        int won = Math.Max(a, b), lost = Math.Min(a, b);
        if (tie)
        {
            Assert.True(won == 7 && lost == 6, a + "-" + b + " after a tie-break");
            // A tie-break of 7-5 passes, but 8-7 fails because it is won by only one point.
            Assert.True(Math.Max(ta, tb) >= 7 && Math.Abs(ta - tb) >= 2, "tie-break " + ta + "-" + tb);
            // Whoever wins the tie-break must also be the one who took the set 7-6.
            Assert.Equal(a > b, ta > tb);
        }
        else Assert.True(won == 6 && lost <= 4 || won == 7 && lost == 5, a + "-" + b);
        return a > b;
    }

    [Fact]
    public void ABestOfThreeMatchEndsInATennisScorePaysItsRewardAndIsRecorded()
    {
        var game = InATournament();
        var d = GameManager.instance.gameData;
        var g = GamePlayController.instance;
        // Even players, so that sets are close and tie-breaks can come.
        d.myTennisLevel = Generation.instance.players[d.opponent].tennisLevel;
        // Cash and experience are recorded before the match so that the reward can be checked as a
        // difference.
        int cash0 = d.cash, exp0 = d.currentExp;
        StartMatch(game);
        Assert.Equal(MatchFormat.BestOf3, GameManager.instance.matchFormat);
        WaitForTheEnd(game);
        var sets = new[] {
            SetWonByP1(g.p1S1Score, g.p2S1Score, g.isSet1Tie, g.p1S1Tie, g.p2S1Tie),
            SetWonByP1(g.p1S2Score, g.p2S2Score, g.isSet2Tie, g.p1S2Tie, g.p2S2Tie),
        }.ToList();
        // The third set is only read once currentSet has reached 3, so currentSet ends up counting
        // every set that was played.
        if (g.currentSet == 3) sets.Add(SetWonByP1(g.p1S3Score, g.p2S3Score, g.isSet3Tie, g.p1S3Tie, g.p2S3Tie));
        Assert.Equal(sets.Count, g.currentSet);
        // The winner holds exactly two sets: for [true, false, true] the larger count is 2, while
        // three sets won by one side would fail.
        Assert.Equal(2, Math.Max(sets.Count(w => w), sets.Count(w => !w)));
        bool won = sets.Count(w => w) == 2;
        Assert.Equal(won ? GameState.Win : GameState.Lose, GameManager.instance.gameState);

        // Twelve seconds let the result and reward screens pass, so that the cash and experience
        // have been paid by the time they are checked.
        game.Wait(12);
        // A first-round Rookie win pays 160 cash; a defeat pays nothing. The first match gives 90 or 85 experience.
        Assert.Equal(cash0 + (won ? 160 : 0), d.cash);
        Assert.Equal(exp0 + (won ? 90 : 85), d.currentExp);
        // The career record is checked only after this press.
        game.Press("EventController.NextOnRewardMatch");
        Assert.Equal(1, d.careerStats.totalMatch);
        Assert.Equal(won ? 1 : 0, d.careerStats.win);
        Assert.Equal(won ? 0 : 1, d.careerStats.lose);
        Assert.Equal(1, d.careerStats.ttHard);
        Assert.Equal(won ? 1 : 0, d.careerStats.winHard);
        game.NoErrors();
    }

    [Fact]
    public void ACardPlayedRaisesTheRatingForItsDurationOnly()
    {
        var game = InATournament();
        var g = GamePlayController.instance;
        var tactics = ActiveTacticController.instance;
        StartMatch(game);
        game.Wait(3);
        g.p2cooldown = 1000;    // the AI holds its cards for this test
        // The rating is captured before any card is played, as the reference both while the card
        // is active and after it expires.
        float baseRating = g.p1ExperienceLevelValue;
        Assert.Equal(GameManager.instance.maxNumCardDesk, tactics.p1TacticsOnBar.Count);
        // The card is dragged from the bar up onto the court and released there.
        game.Press("ActiveTacticController.p1TacticsOnBar/0/5:TacticCard.OnPointerDown", "0,0");
        game.Press("ActiveTacticController.p1TacticsOnBar/0/5:TacticCard.OnDrag", "0,540");
        game.Wait(0.5f);
        game.Press("ActiveTacticController.p1TacticsOnBar/0/5:TacticCard.OnPointerUp", "-");
        // One card leaves the bar, and exactly one active card is held for player 1.
        Assert.Equal(GameManager.instance.maxNumCardDesk - 1, tactics.p1TacticsOnBar.Count);
        Assert.Single(tactics.tacticMe);

        // Polls up to 3 seconds, in 0.1-second steps, for the effect to apply.
        for (int i = 0; i < 30 && tactics.amountMeEffect == 0; i++) game.Wait(0.1f);
        Assert.True(tactics.amountMeEffect > 0);
        game.Wait(2);
        // Expected running rating: with a base of 500 and an effect of 5, it is 500 + 5 × 10 =
        // 550, with a tolerance of ±0.5.
        float raised = baseRating + tactics.amountMeEffect * 10;
        Assert.InRange(g.p1ExperienceLevelValueRunning, raised - 0.5f, raised + 0.5f);

        // Polls up to 30 seconds for the card to expire.
        for (int i = 0; i < 300 && tactics.tacticMe.Count > 0; i++) game.Wait(0.1f);
        Assert.Empty(tactics.tacticMe);
        Assert.Equal(0, tactics.amountMeEffect);
        // Three more seconds give the running rating time to settle back to the base value.
        game.Wait(3);
        Assert.InRange(g.p1ExperienceLevelValueRunning, baseRating - 0.5f, baseRating + 0.5f);
        game.NoErrors();
    }

    [Fact]
    public void TheMatchDetailsRedrawnKeepOneRatingAndOneAvatarBadge()
    {
        var game = InATournament();
        StartMatch(game);
        game.Press("EventController2.DetailsClick");    // draws the player's card twice (all sets, then set view 0)
        // This fixed child path depends on the layout of the details panel's hierarchy.
        var card = EventController2.instance.detailsMatch.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0);
        var tags = Enumerable.Range(0, card.childCount).Select(i => card.GetChild(i).tag).ToList();
        Assert.Equal(1, tags.Count(t => t == "Rating"));
        Assert.Equal(1, tags.Count(t => t == "Avatar"));
        // Exactly two children, one tagged Rating and one tagged Avatar: the second draw must
        // replace the badges, not add to them.
        Assert.Equal(2, card.childCount);
        game.NoErrors();
    }

    [Fact]
    public void ATieBreakWonInSetTwoOfABestOfFiveEndsTheSetOnce()
    {
        var game = InATournament();
        var d = GameManager.instance.gameData;
        var g = GamePlayController.instance;
        // The format is set on the tournament before the match starts, so the match takes it from
        // there.
        d.tournament.matchFormat = MatchFormat.BestOf5;
        d.myTennisLevel = 5000;
        StartMatch(game);
        // 6-0, 6-6 and 6-0 in the tie-break, the player serving for the set.
        g.currentSet = 2; g.p1Set = 1; g.p2Set = 0; g.p1S1Score = 6; g.p2S1Score = 0; g.p1Point = 0; g.p2Point = 0;
        g.p1S2Score = 6; g.p2S2Score = 6; g.isSet2Tie = true; g.isOnTieBreak = true; g.p1S2Tie = 6;
        // The counter is read first, so the test can check that it rises by exactly one.
        int tieBreaks = d.challenge.tieBreakWon.tiebreakWon;
        for (int i = 0; i < 100 && g.currentSet == 2; i++) game.Wait(0.2f);
        Assert.Equal(3, g.currentSet);
        Assert.Equal(7, g.p1S2Score);
        // Two sets, not three: closing the tie-break counts the set only once.
        Assert.Equal(2, g.p1Set);
        Assert.Equal(tieBreaks + 1, d.challenge.tieBreakWon.tiebreakWon);
        game.NoErrors();
    }

    [Fact]
    public void EqualRatingsLeaveTheReceiverAChanceOnPlayerTwosServe()
    {
        var game = InATournament();
        var g = GamePlayController.instance;
        // With whoTurn 2 it is player 2's serve.
        g.whoTurn = 2;
        g.justBreak = false;
        // RD01 reseeds from the clock's milliseconds, so the draws are spread over time.
        int p1Won = Enumerable.Range(0, 100).Count(i => { System.Threading.Thread.Sleep(1); return g.WhoWon(500f, 500f); });
        // Player 2, serving, wins with a 0.8 chance, as player 1 does on their own serve.
        Assert.InRange(p1Won, 1, 99);
        game.NoErrors();
    }

    [Fact]
    public void ANewMatchKeepsNoTieBreakOfTheFourthOrFifthSetOfTheLast()
    {
        var game = InATournament();
        var g = GamePlayController.instance;
        // These tie-break values stand as leftovers in the fourth and fifth sets from an earlier
        // match.
        g.p1S4Tie = 5; g.p2S4Tie = 7; g.p1S5Tie = 9; g.p2S5Tie = 11; g.isSet4Tie = true; g.isSet5Tie = true;
        // The assertions follow the press directly, with no wait, so the reset happens inside Play
        // itself.
        game.Press("EventController.Play");
        Assert.Equal(0, g.p1S4Tie + g.p2S4Tie + g.p1S5Tie + g.p2S5Tie);
        Assert.False(g.isSet4Tie || g.isSet5Tie);
        game.NoErrors();
    }

    [Fact]
    public void LevelInSetsAndBehindInTheDecidingSetIsTheSetAndMatchLosingContext()
    {
        var game = InATournament();
        var g = GamePlayController.instance;
        GameManager.instance.matchFormat = MatchFormat.BestOf3;
        // Level at one set each and down 2-4 in the third set: the same score gives true with the
        // argument true and false with false.
        g.p1Set = 1; g.p2Set = 1; g.currentSet = 3; g.p1S3Score = 2; g.p2S3Score = 4;
        Assert.True(g.CheckSetMatchAndLosing(true));
        Assert.False(g.CheckSetMatchAndLosing(false));
        // A set down in best of 5: the opponent is one set from the match.
        GameManager.instance.matchFormat = MatchFormat.BestOf5;
        // A set down in best of 5, the fourth set at 0-0 already counts.
        g.p1Set = 1; g.p2Set = 2; g.currentSet = 4; g.p1S4Score = 0; g.p2S4Score = 0;
        Assert.True(g.CheckSetMatchAndLosing(true));
        game.NoErrors();
    }

    [Fact]
    public void AnOpponentAtTheLastRankCanBePlayed()
    {
        var game = InATournament();
        var d = GameManager.instance.gameData;
        d.myPoint += 50;
        d.players[d.myRank - 1].point += 50;
        GameManager.instance.SortingPlayers();
        // The rank is checked to be below 1000 before the opponent is set to index 999, the last
        // rank.
        Assert.True(d.myRank < 1000);
        d.opponent = 999;
        StartMatch(game);
        // The last rank reads the last level of the table (pulled toward a stronger player's rating).
        var g = GamePlayController.instance;
        Assert.InRange(g.p2ExperienceLevelValue, Generation.instance.players.Last().tennisLevel, Math.Max(Generation.instance.players.Last().tennisLevel, g.p1ExperienceLevelValue));
        game.NoErrors();
    }

    [Fact]
    public void ABottleDrunkInAMatchRestoresEnergyAndWithoutOneTheShopOpens()
    {
        var game = InATournament();
        var d = GameManager.instance.gameData;
        StartMatch(game);
        d.maxEnergy = 0;
        d.energy = 50;
        d.energyBottle = 1;
        game.Press("GamePlayController.DrinkBottleInGame");
        Assert.Equal(0, d.energyBottle);
        // From 50, one bottle brings energy into the 88–90 range and uses up the bottle count.
        Assert.InRange(d.energy, 88f, 90f);
        Assert.False(EventController.instance.getMoreEnergyPanel.activeSelf);
        d.energy = 50;
        game.Press("GamePlayController.DrinkBottleInGame");
        // With no bottle left, energy does not rise and the getMoreEnergy panel opens instead.
        Assert.InRange(d.energy, 48f, 50f);
        Assert.True(EventController.instance.getMoreEnergyPanel.activeSelf);
        game.NoErrors();
    }

    [Fact]
    public void AGameAheadAtSixFiveInGamesIsASetPointAndOneSetUpAMatchPoint()
    {
        var game = InATournament();
        StartMatch(game);
        var g = GamePlayController.instance;
        Assert.Equal(MatchFormat.BestOf3, GameManager.instance.matchFormat);
        g.isOnTieBreak = false;
        g.currentSet = 2;
        g.p1Set = 1;
        g.p2Set = 0;
        (g.p1S2Score, g.p2S2Score, g.p1Point, g.p2Point) = (6, 5, 3, 1);
        g.CheckImportantPoints();
        Assert.True(g.isSetPoint && g.isMatchPoint);
        (g.p1S2Score, g.p2S2Score, g.p1Point, g.p2Point) = (5, 6, 1, 3);
        g.CheckImportantPoints();
        // The reverse score gives the opponent a set point but not a match point, since they hold
        // no set yet.
        Assert.True(g.isSetPoint && !g.isMatchPoint);
        (g.p1S2Score, g.p2S2Score, g.p1Point, g.p2Point) = (5, 5, 3, 1);
        g.CheckImportantPoints();
        // At 5-5, winning this game only reaches 6-5, so it is not a set point.
        Assert.False(g.isSetPoint);
        game.NoErrors();
    }
}
