/*
 * Tests career tournaments end to end, driving a fresh TestGame career with the tutorial skipped.
 * Each test first edits GameManager.instance.gameData directly to force a case, such as a very
 * high or zero tennis level, rank 1, a later week or a saved week result. It then presses the
 * host's named targets and lets engine time pass, and checks the game data and the UI it leaves
 * behind. Bracket pairs are found by walking fixed child indices of the tournament panel, and the
 * player's own pair is the one whose child 23 is active. The tests share static singletons, so the
 * assembly runs them one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TournamentTests
{
    /// <summary>
    /// Press-target form of the same path that BracketContent walks (children 0, 1, 0, 0 of
    /// inTournamentPanel); the two must be changed together.
    /// </summary>
    const string Bracket = "EventController.inTournamentPanel/0/1/0/0";

    static Transform BracketContent { get { return EventController.instance.inTournamentPanel.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0); } }

    /// <summary>The bracket's pairs in sibling order: round 1 from the top, then round 2, and so on.</summary>
    static List<Transform> Pairs() { return BracketContent.Cast<Transform>().Where(p => p.childCount > 10).ToList(); }

    /// <summary>Taps the Play button that the bracket shows on the player's pair, starts the match at the versus
    /// screen and waits for its end and its reward panels.</summary>
    static GameState PlayMyMatch(TestGame game)
    {
        // Single fails the test if no pair, or more than one pair, shows the Play button, so a
        // player knocked out or listed twice is caught here.
        var pair = Pairs().Single(p => p.GetChild(23).gameObject.activeSelf);
        // The path uses the sibling index among all children of the bracket content, not the
        // position in Pairs(), because children that are not pairs can sit between them.
        game.Press(Bracket + "/" + pair.GetSiblingIndex() + "/23:Button.onClick");
        game.Wait(8);
        game.Press("GamePlayController.SetStart");
        game.Wait(2);
        // Polls in one-second steps for at most 300 steps; a match still running after that
        // returns Playing, which fails any Win or Lose assertion instead of hanging.
        for (int i = 0; i < 300 && GameManager.instance.gameState == GameState.Playing; i++) game.Wait(1);
        // The result is read as soon as the match leaves Playing, before the reward panels are
        // waited out and dismissed.
        var result = GameManager.instance.gameState;
        game.Wait(12);
        game.Press("EventController.NextOnRewardMatch");
        game.Wait(6);
        return result;
    }

    /// <summary>
    /// Each call gets its own temporary save folder, so no career state is carried over from
    /// another test.
    /// </summary>
    static TestGame NewCareer()
    {
        var game = new TestGame();
        game.Press("TutorialController.SkipTutorial");
        return game;
    }

    [Fact]
    public void AWeekWonToTheEndMovesPointsAndRankPaysTheRewardsAndTheNextWeekStartsFresh()
    {
        var game = NewCareer();
        var d = GameManager.instance.gameData;
        // A level far above the draw's is set so that every match is expected to end in a win.
        d.myTennisLevel = 5000;
        int rank0 = d.myRank, points0 = d.myPoint;
        game.Press("EventController.tournamentWeekPanels/0/0:TournamentEventDetail.SetupTournament");
        game.Press("EventController.EnterTournament");
        // Three rounds means an eight-player draw: four pairs, then two, then the final.
        Assert.Equal(3, d.totalRoundTournament);
        // One match is played per round until the round counter passes the total.
        while (d.currentRoundTournament <= d.totalRoundTournament)
            Assert.Equal(GameState.Win, PlayMyMatch(game));
        // participantsOfRounds[3] holds the champion, and players are indexed by rank minus one,
        // so this checks the player won the title.
        Assert.Equal(d.myRank - 1, d.participantsOfRounds[3][0]);
        // The tutorial's finish overlay belongs to the tutorial only.
        Assert.False(TutorialController.instance.tutorialPanel.transform.GetChild(9).gameObject.activeSelf);

        int cash = d.cash, gold = d.gold, bottles = d.energyBottle;
        game.Press("EventController.SumaryTheTournament");
        // Rewards are checked against ranges rather than exact sums.
        Assert.InRange(d.cash - cash, 700, 1290);
        Assert.InRange(d.gold - gold, 1, 4);
        Assert.InRange(d.energyBottle - bottles, 1, 2);
        Assert.Equal(1, d.cupsWon[(int)TournamentType.Rookie]);
        var wins = d.challenge.allRoundPlayer;
        // Exactly one win is added across the four surface counters.
        Assert.Equal(1, wins.winClay + wins.winGrass + wins.winHard + wins.winIndoor);
        // A Rookie title is worth 5 points; season 1 has no earlier season to give back.
        Assert.Equal(points0 + 5, d.myPoint);
        // The player's entry in players, at index rank minus one, must carry the same points as
        // myPoint.
        Assert.Equal(d.myPoint, d.players[d.myRank - 1].point);
        // Players stay sorted by points descending, which keeps index and rank in step.
        Assert.Equal(d.players.Select(p => p.point).OrderByDescending(p => p), d.players.Select(p => p.point));
        var week = d.weekResult;
        Assert.True(week.isFinished && week.isWin);
        Assert.Equal("Winner", week.result);
        Assert.Equal(rank0, week.previousRank);
        Assert.Equal(d.myRank, week.newRank);
        // The finished week is stored by reference as week 1 of season 1.
        Assert.Same(week, d.seasons[1].weeks[1]);

        game.Press("EventController.NextWeekStarting");
        game.Wait(10);
        // Weeks 2 and 3 are locked in season 1.
        Assert.Equal(4, d.week);
        Assert.Equal(0, d.currentRoundTournament);
        // A new, empty WeekResult numbered 4 replaces the finished one.
        Assert.Equal(4, d.weekResult.nr);
        Assert.False(d.weekResult.isPlaying || d.weekResult.isFinished);
        Assert.Empty(d.weekResult.matches);
        // Starting the new week must not replace the record stored for week 1.
        Assert.Same(week, d.seasons[1].weeks[1]);
        game.NoErrors();
    }

    [Fact]
    public void AfterALossTheRestOfTheDrawIsPlayedOutAndTheRoundReachedIsAwarded()
    {
        var game = NewCareer();
        var d = GameManager.instance.gameData;
        // A zero level is set so that the first match is expected to be lost.
        d.myTennisLevel = 0;
        int points0 = d.myPoint;
        game.Press("EventController.tournamentWeekPanels/0/0:TournamentEventDetail.SetupTournament");
        game.Press("EventController.EnterTournament");
        Assert.Equal(GameState.Lose, PlayMyMatch(game));
        // The counter past the last round shows the rest of the draw was simulated after the loss.
        Assert.Equal(4, d.currentRoundTournament);
        // Every match of every round has a winner who moved on to the next round.
        int match = 0;
        // Round r holds 8 >> r entries and its pairs are (2i, 2i+1); match counts 4 + 2 + 1 = 7
        // matches in draw order. For example, round 1, i = 1 is match 5, whose winner sits at
        // index 1 of round 2.
        for (int round = 0; round < 3; round++)
            for (int i = 0; i < 4 >> round; i++, match++)
            {
                int a = d.participantsOfRounds[round][2 * i], b = d.participantsOfRounds[round][2 * i + 1];
                int winner = d.participantsOfRounds[round + 1][i];
                Assert.Contains(winner, new[] { a, b });
                Assert.NotEqual(d.myRank - 1, winner);
                // For pairs without the player, isP1Win picks a or b, so the matches list must
                // follow the same order as the draw.
                if (a != d.myRank - 1 && b != d.myRank - 1) Assert.Equal(d.matches[match].isP1Win ? a : b, winner);
            }
        game.Press("EventController.SumaryTheTournament");
        // Losing in the first of three rounds is labelled as a quarter-final.
        Assert.Equal("Final 1/4", d.weekResult.result);
        // Losing the first of three rounds pays as round 2 of the Rookie table: 1 point.
        Assert.Equal(points0 + 1, d.myPoint);
        Assert.Equal(0, d.cupsWon[(int)TournamentType.Rookie]);
        game.NoErrors();
    }

    [Fact]
    public void ATournamentAboveThePlayersRankIsRefused()
    {
        var game = NewCareer();
        var d = GameManager.instance.gameData;
        // The ATP250 card asks for rank 300; a new career stands at 1000.
        game.Press("EventController.tournamentWeekPanels/0/3:TournamentEventDetail.SetupTournament");
        var detail = EventController.instance.DetailTournament.transform;
        // The last child of the detail panel is asserted shown only when entry is accepted, and
        // the second-last only when it is refused.
        Assert.False(detail.GetChild(detail.childCount - 1).gameObject.activeSelf);
        Assert.True(detail.GetChild(detail.childCount - 2).gameObject.activeSelf);
        // A refused card sets no current tournament.
        Assert.Null(d.tournament);
        game.Press("EventController.tournamentWeekPanels/0/0:TournamentEventDetail.SetupTournament");
        Assert.True(detail.GetChild(detail.childCount - 1).gameObject.activeSelf);
        Assert.Equal(TournamentType.Rookie, d.tournament.type);
        game.NoErrors();
    }

    [Fact]
    public void EachBracketRoundStandsInTheColumnOfItsTitle()
    {
        var game = NewCareer();
        game.Press("EventController.tournamentWeekPanels/0/0:TournamentEventDetail.SetupTournament");
        game.Press("EventController.EnterTournament");
        var titles = EventController.instance.inTournamentPanel.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(0);
        var pairs = Pairs();
        // Seven pairs: four in round 1, two in round 2 and one final.
        Assert.Equal(7, pairs.Count);
        // The first title's width is taken as the width of every round column.
        float column = titles.GetChild(0).GetComponent<RectTransform>().sizeDelta.x;
        // Maps each pair, in sibling order, to its round.
        int[] roundOf = { 0, 0, 0, 0, 1, 1, 2 };
        for (int p = 0; p < pairs.Count; p++)
        {
            float x = pairs[p].GetComponent<RectTransform>().anchoredPosition.x;
            float titleX = titles.GetChild(roundOf[p]).GetComponent<RectTransform>().anchoredPosition.x;
            // A pair must lie within half a column of its round title's x. For a title at x = 300
            // and a width of 200, that is 200 to 400.
            Assert.InRange(x, titleX - column / 2, titleX + column / 2);
        }
        game.NoErrors();
    }

    [Fact]
    public void PlayTappedOnARebuiltBracketStartsOneMatch()
    {
        var game = NewCareer();
        var d = GameManager.instance.gameData;
        game.Press("EventController.tournamentWeekPanels/0/0:TournamentEventDetail.SetupTournament");
        game.Press("EventController.EnterTournament");
        // The player is put in the first pair, the one the bracket keeps from build to build.
        var first = d.participantsOfRounds[0];
        // Swaps the player with whoever held slot 0 of round 1.
        int mine = System.Array.IndexOf(first, d.myRank - 1);
        first[mine] = first[0];
        first[0] = d.myRank - 1;
        // The card is set up twice, so the bracket is rebuilt twice before the tap.
        game.Press("EventController.tournamentWeekPanels/0/0:TournamentEventDetail.SetupTournament");
        game.Press("EventController.tournamentWeekPanels/0/0:TournamentEventDetail.SetupTournament");
        var pair = Pairs().Single(p => p.GetChild(23).gameObject.activeSelf);
        // The Play button must sit on the first pair, where the player was placed.
        Assert.Equal(0, Pairs().IndexOf(pair));
        game.Press(Bracket + "/" + pair.GetSiblingIndex() + "/23:Button.onClick");
        game.Wait(8);
        game.Press("GamePlayController.SetStart");
        game.Wait(6);
        // The player's tactic bar is checked to hold exactly maxNumCardDesk cards once the match
        // has started.
        Assert.Equal(GameManager.instance.maxNumCardDesk, ActiveTacticController.instance.p1TacticsOnBar.Count);
        game.NoErrors();
    }

    [Fact]
    public void PastWinnersComeFromTheRanksOfEachTiersDraw()
    {
        var game = NewCareer();
        var d = GameManager.instance.gameData;
        // Inclusive ranges of zero-based player indices, one per tier.
        var bands = new Dictionary<TournamentType, (int, int)>
        {
            { TournamentType.Rookie, (850, 999) }, { TournamentType.Contender, (600, 849) }, { TournamentType.ATP100, (300, 599) },
            { TournamentType.ATP250, (200, 299) }, { TournamentType.ATP500, (50, 199) }, { TournamentType.ATP1000, (35, 149) },
            { TournamentType.GrandSlam, (0, 127) }, { TournamentType.ATPFinals, (0, 7) },
        };
        var weeks = EventController.instance.tournamentWeekPanels.transform;
        // Covers the first 22 week panels. previousWinner[i][j] is checked against card j of week
        // panel i.
        for (int i = 0; i < 22; i++)
            for (int j = 0; j < weeks.GetChild(i).childCount; j++)
            {
                var band = bands[weeks.GetChild(i).GetChild(j).GetComponent<TournamentEventDetail>().tournamentType];
                Assert.InRange(d.previousWinner[i][j], band.Item1, band.Item2);
            }
        game.NoErrors();
    }

    [Fact]
    public void TheATPFinalsDrawOfTheWorldNumberOneHoldsEightDifferentPlayers()
    {
        var game = NewCareer();
        var d = GameManager.instance.gameData;
        // The player's points are raised both in myPoint and in the player's entry, then
        // SortingPlayers recomputes ranks so the player becomes number one.
        d.myPoint = 100000;
        d.players[d.myRank - 1].point = 100000;
        GameManager.instance.SortingPlayers();
        Assert.Equal(1, d.myRank);
        // Week 22 corresponds to week panel index 21.
        d.week = 22;
        game.Press("EventController.ReloadTournamentWeek");
        game.Press("EventController.tournamentWeekPanels/21/0:TournamentEventDetail.SetupTournament");
        Assert.Equal(TournamentType.ATPFinals, d.tournament.type);
        // The draw is made again on each of ten entries. Every draw must hold eight distinct
        // indices, each from 0 to 8 inclusive.
        for (int i = 0; i < 10; i++)
        {
            game.Press("EventController.EnterTournament");
            Assert.Equal(8, d.participantsOfRounds[0].Distinct().Count());
            Assert.All(d.participantsOfRounds[0], p => Assert.InRange(p, 0, 8));
        }
        game.NoErrors();
    }

    [Fact]
    public void TheCalendarShowsEachWeeksOwnTournamentAndNoPointsYetForTheRunningWeek()
    {
        var game = NewCareer();
        var d = GameManager.instance.gameData;
        // Week 1 was played at the Contender card; the career is now in week 4.
        var played = new WeekResult(1) { isFinished = true, result = "Final 1/4", iconTournament = new TournamentIcon(0, 1, TournamentType.Contender),
            tournament = new Tournament("Contender Open 1", "City 1", "Country 1", TournamentType.Contender, Surface.Hard, 3, MatchFormat.BestOf3) };
        // Stores the played week as week 1 of season 1.
        d.seasons[1].weeks[1] = played;
        d.week = 4;
        d.weekResult = new WeekResult(4);
        game.Press("EventController.ReloadTournamentWeek");
        game.Press("EventController.tournamentWeekPanels/3/0:TournamentEventDetail.SetupTournament");
        game.Press("EventController.EnterTournament");
        game.Press("GameManager.CalenderPress");
        var page = Object.FindObjectOfType<ScrollRectSnapSeasons>().panel.GetChild(0);
        var icons = EventController.instance.tournamentSprites;
        // Calendar week 1 must show tournamentSprites[0][1], the sprite picked by the first two
        // TournamentIcon arguments.
        Assert.Same(icons[0][1], page.GetChild(0).GetComponent<WeekPanel>().played.transform.GetChild(2).GetComponent<Image>().sprite);
        // The running week 4 shows the sprite of the card just entered, panel 3, card 0.
        Assert.Same(icons[3][0], page.GetChild(3).GetComponent<WeekPanel>().played.transform.GetChild(2).GetComponent<Image>().sprite);
        game.Press("ScrollRectSnapSeasons.panel/0/3:WeekPanel.ResultWeekPress");
        var weekPanel = EventController.instance.resultWeekPanel.transform.GetChild(0).GetChild(3);
        // The running week's result panel shows an empty points text.
        Assert.Equal("", weekPanel.GetChild(3).GetChild(0).GetComponent<Text>().text);
        game.NoErrors();
    }
}
