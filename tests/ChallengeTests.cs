/*
 * Covers facility upgrades of the personal stadium paid in materials or cash, the materials panel,
 * challenge cards collected for gold, retired cards across a restart, a mission reward, the
 * mission list order, and leaving the club stadium. Each test sets GameData fields directly
 * through Data, presses the game's handlers by name through TestGame.Press, and then reads
 * GameData and the texts of the panels.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Facilities of the personal stadium, the materials inventory, the missions and the challenge cards.</summary>
public class ChallengeTests
{
    /// <summary>
    /// Path of the Accessories component on the first facility button under stadiumPanel. The tests
    /// press it and then read the level stored at TypeAccessory.Seats.
    /// </summary>
    const string Seats = "GameManager.stadiumPanel/0/0:Accessories";

    static GameData Data { get { return GameManager.instance.gameData; } }

    /// <summary>
    /// Escape is held in Input.KeysDown for 0.04 seconds of game time so that frames run during the
    /// wait see it down. It is then cleared so no later frame sees it again.
    /// </summary>
    static void Back(TestGame game)
    {
        Input.KeysDown.Add(KeyCode.Escape);
        game.Wait(0.04f);
        Input.KeysDown.Clear();
    }

    [Fact]
    public void AnUpgradedFacilityTakesItsMaterialsAndRaisesItsLevelAndBonus()
    {
        var game = new TestGame();
        // Seven and five of the first two materials cover the first level.
        Data.craftAmount[0] = 7;
        Data.craftAmount[1] = 5;
        int cash = Data.cash;
        game.Press("GameManager.StadiumPress");
        game.Press(Seats + ".Press");
        game.Press("GameManager.CraftStadium");
        game.Press("GameManager.CompleteTransaction");

        // The first level takes five of each of the first two materials (7 − 5 = 2, 5 − 5 = 0) and
        // leaves the cash as it was.
        Assert.Equal(new[] { 2, 0 }, Data.craftAmount.Take(2));
        Assert.Equal(1, Data.falcilitiesLevel[(int)TypeAccessory.Seats]);
        Assert.Equal(5, Data.personalStadium.matchRevenueBoost);
        Assert.Equal(cash, Data.cash);
        // The next level asks three times the materials.
        Assert.Equal("15", EventController.instance.accessoriesUpgradePanel.transform.GetChild(3).GetChild(1).GetChild(0).GetComponent<Text>().text);
        game.NoErrors();
    }

    [Fact]
    public void AFacilityShortOfMaterialsIsPaidInCashOrRefused()
    {
        var game = new TestGame();
        // Only two of the first material are owned, so CompleteTransaction must refuse and open
        // the insufficent-item panel.
        Data.craftAmount[0] = 2;
        game.Press("GameManager.StadiumPress");
        game.Press(Seats + ".Press");
        game.Press("GameManager.CraftStadium");
        game.Press("GameManager.CompleteTransaction");
        Assert.True(GameManager.instance.insufficentItem.activeSelf);
        Assert.Equal(0, Data.falcilitiesLevel[(int)TypeAccessory.Seats]);
        // 3 + 5 missing materials at costPerItem each.
        int price = 8 * GameManager.instance.costPerItem;

        // One short of the price: nothing is bought, the owned materials and the cash stay as they
        // were, and the out-of-currency panel opens.
        Data.cash = price - 1;
        game.Press("GameManager.CompleteTransaction2");
        Assert.Equal(0, Data.falcilitiesLevel[(int)TypeAccessory.Seats]);
        Assert.Equal(2, Data.craftAmount[0]);
        Assert.Equal(price - 1, Data.cash);
        Assert.True(EventController3.instance.outOfCurrency.activeSelf);

        // With ten over the price, the purchase leaves exactly 10 cash. The two owned materials
        // are used up as well, so only the missing ones are paid for.
        Data.cash = price + 10;
        game.Press("GameManager.CompleteTransaction2");
        Assert.Equal(1, Data.falcilitiesLevel[(int)TypeAccessory.Seats]);
        Assert.Equal(0, Data.craftAmount[0]);
        Assert.Equal(10, Data.cash);
        Assert.Equal(5, Data.personalStadium.matchRevenueBoost);
        game.NoErrors();
    }

    [Fact]
    public void TheMaterialsInventoryShowsTheUpgradeMaterialsOwned()
    {
        var game = new TestGame();
        // Different counts at the same index in the two arrays show that each list reads its own
        // array: craft items under child 1 and upgrade materials under child 2.
        Data.craftAmount[3] = 4;
        Data.materialAmount[3] = 9;
        game.Press("EventController.OpenMaterialsCollectedPanel");
        var panel = EventController.instance.materialsPanel.transform;
        Assert.Equal("x 4", panel.GetChild(1).GetChild(3).GetChild(7).GetComponent<Text>().text);
        Assert.Equal("x 9", panel.GetChild(2).GetChild(3).GetChild(7).GetComponent<Text>().text);
        // Item 3 of the upgrade materials is named with a text containing Clock.
        Assert.Contains("Clock", panel.GetChild(2).GetChild(3).GetChild(2).GetComponent<Text>().text);
        game.NoErrors();
    }

    [Fact]
    public void AReachedChallengeIsCollectedForItsGoldAndMovesToItsNextLevel()
    {
        var game = new TestGame();
        var card = GreatServe_Challenge.instance;
        // The first child of the challenge button is the badge that counts collectable cards; it
        // starts hidden on a fresh game.
        var badge = ChallengeNoticing.instance.challengeButton.transform.GetChild(0);
        Assert.False(badge.gameObject.activeSelf);
        // A fastest serve of 110 is taken as reaching the first level of this card. updateNoticing
        // then shows the card's ready mark (child 10) and sets the badge count to 1.
        Data.challenge.greatServe.fastestServe = 110;
        card.updateNoticing();
        Assert.True(card.display.transform.GetChild(10).gameObject.activeSelf);
        Assert.Equal("1", badge.GetChild(0).GetComponent<Text>().text);

        int gold = Data.gold;
        game.Press("GreatServe_Challenge.ToCollect");
        Assert.True(EventController2.instance.rewardMisstionPanel.activeSelf);
        // The claim runs through the button's own onClick listeners, as a tap would.
        EventController2.instance.claimBttn.GetComponent<Button>().onClick.Invoke();

        // Collecting pays the first level's reward and raises only this card's level; the card
        // then shows the second level's serve target.
        Assert.Equal(gold + card.lvls[0].reward, Data.gold);
        Assert.Equal(1, Data.challengesLevel[(int)ChallengeType.GreatServe]);
        Assert.Equal(0, Data.challengesLevel[(int)ChallengeType.MasterTactician]);
        Assert.False(badge.gameObject.activeSelf);
        Assert.Contains(card.lvls[1].fastestServe.ToString(), card.display.transform.GetChild(9).GetComponent<Text>().text);
        game.NoErrors();
    }

    [Fact]
    public void AllAroundPlayerIsNotCollectedBeforeTheLevelsTargets()
    {
        var game = new TestGame();
        var won = Data.challenge.allRoundPlayer;
        // One win on each surface is below the first level's targets, so ToCollect must not open
        // the reward panel.
        won.winClay = won.winGrass = won.winHard = won.winIndoor = 1;
        AllAroundPlayer_Challenges.instance.updateNoticing();
        game.Press("AllAroundPlayer_Challenges.ToCollect");
        Assert.False(EventController2.instance.rewardMisstionPanel.activeSelf);
        game.NoErrors();
    }

    [Fact]
    public void BecomingWorldNumberOneCompletesItsOwnChallenge()
    {
        var game = new TestGame();
        // A lost match with a tournament set lets UpdateSumaryTheTournamentPanel run its
        // end-of-tournament ranking.
        GameManager.instance.gameState = GameState.Lose;
        Data.tournament = new Tournament("", "", "", TournamentType.ATP250, Surface.Hard, 5, MatchFormat.BestOf3);
        // The points are written both into the player's own row of the table (index myRank − 1)
        // and into myPoint, so re-ranking can move that row to first place.
        Data.players[Data.myRank - 1].point = Data.myPoint = 1000000;
        // The end of a tournament ranks the player; the summary panel itself belongs to the tournament job.
        game.Press("EventController.UpdateSumaryTheTournamentPanel");
        Assert.Equal(1, Data.myRank);
        Assert.True(Data.challenge.BecomeWorldNumberOne.complete);

        game.Press("BecomeWorldNumberOne_Challenges.ToCollect");
        EventController2.instance.claimBttn.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, Data.challengesLevel[(int)ChallengeType.BecomeWorldNumberOne]);
        // Collecting this card leaves the other cards' levels at 0.
        Assert.Equal(0, Data.challengesLevel[(int)ChallengeType.MentalBeast]);
    }

    [Fact]
    public void RetiredCardsStayRetiredAfterARestart()
    {
        var game = new TestGame();
        // Six cards are retired before quitting, so the restart loads them as retired.
        foreach (var t in new[] { ChallengeType.KingOfAustrallia, ChallengeType.MentalBeast, ChallengeType.PhysicalBeast,
                     ChallengeType.TeachnicalBeast, ChallengeType.IdealTennisPlayer, ChallengeType.BecomeWorldNumberOne })
            Data.deactiveChallenge[(int)t] = true;
        game.Press("EventController3.ActiveQuitPanel");

        var again = game.Restart();
        // A retired card gets no display after the restart. updateNoticing on a card that is still
        // active must run without errors while the others are retired.
        Assert.True(RiseAllMental_Challenges.instance.display == null);
        RiseAllSkills_Challenges.instance.updateNoticing();
        again.NoErrors();
    }

    [Fact]
    public void AMissionsRewardIsPaidOnce()
    {
        var game = new TestGame();
        // The mission counter is set to its target so the first mission is complete.
        Data.missionllTour.currentWin = Data.missionllTour.numberMatches;
        int gold = Data.gold, cash = Data.cash, bottles = Data.energyBottle, materials = Data.craftAmount.Sum();

        game.Press("EventController2.RewardMission", 0);
        // Five seconds of game time let the payout land before the amounts are compared.
        game.Wait(5);
        // The amounts paid by RewardMission are kept, so the claim can be checked to pay nothing
        // more.
        int paidGold = Data.gold - gold, paidCash = Data.cash - cash;
        Assert.True(paidGold > 0 && paidCash > 0 && Data.energyBottle > bottles && Data.craftAmount.Sum() > materials);
        Assert.Equal(0, Data.missionllTour.currentWin);

        game.Press("EventController2.ClaimMissionReward");
        Assert.Equal(gold + paidGold, Data.gold);
        Assert.Equal(cash + paidCash, Data.cash);
        // The mission notice on the top bar (child 4 of the first button group) is hidden once the
        // reward is claimed.
        Assert.False(EventController.instance.TopBarBottomButtons.transform.GetChild(0).GetChild(4).gameObject.activeSelf);
        game.NoErrors();
    }

    [Fact]
    public void TheMissionListPutsEveryFinishedCardLast()
    {
        var game = new TestGame();
        var first = GettingBetterFiveStar_Challenges.instance;
        var second = GettingBetterSixStar_Challenges.instance;
        // Level 3 is taken here as finished for both cards. They are then placed first so
        // MissionPress has to move them.
        first.level = second.level = 3;
        first.UpdateDisplay();
        second.UpdateDisplay();
        first.display.transform.SetSiblingIndex(0);
        second.display.transform.SetSiblingIndex(1);

        game.Press("EventController2.MissionPress");
        int last = ChallengeNoticing.instance.contentChallengesPanel.transform.childCount - 1;
        // After MissionPress the two finished cards hold the last two places, in either order.
        Assert.InRange(first.display.transform.GetSiblingIndex(), last - 1, last);
        Assert.InRange(second.display.transform.GetSiblingIndex(), last - 1, last);
        game.NoErrors();
    }

    [Fact]
    public void BackFromTheClubStadiumClosesIt()
    {
        var game = new TestGame();
        game.Press("GameManager.ClubStadiumPress");
        Back(game);
        Assert.False(EventController2.instance.clubStadiumPanel.activeSelf);
        // Closing with Escape leaves no pending entries in GameManager.actions.
        Assert.Empty(GameManager.instance.actions);
        game.NoErrors();
    }
}
