/*
 * Follows a staff member through hiring, negotiation, contract weeks and termination, and checks
 * the hiring badge. HiringRow opens the hiring list the way the staff panel does and finds a staff
 * member's row; Hire presses that row, and CardPath builds the button path to a card in one type's
 * hired panel. Staff indices point into Generation.instance.staffs, and each type's hired cards
 * start at child 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StaffTests
{
    const int Doctor1 = 60; // a tactic-effect staff, star 0, index past the 18 practise slots
    const int Fitness3 = 17;

    static GameData Data { get { return GameManager.instance.gameData; } }

    static Transform HiredCards(int type)
    {
        // Child number type of the staff panel holds that type's hired cards, which is where the
        // tests look for types 1 and 4.
        return EventController.instance.staffsPanel.transform.GetChild(type).GetComponent<UpdatePanelHired>().contentPanel.transform;
    }

    /// <summary>Opens the hiring list of the staff's type at his star, as the staff panel's buttons do, and
    /// gives his row there (0 when he is not listed).</summary>
    static int HiringRow(TestGame game, int staff)
    {
        var s = Generation.instance.staffs[staff];
        game.Press("EventController.StaffPanelPress");
        game.Press("EventController.staffsPanel/" + (int)s.type + ":UpdatePanelHired.AddStaffPress");
        // The list is refreshed with star + 1, so a star-0 staff member is looked for in list 1.
        game.Press("EventController.RefreshStaffOnHiring", (int)s.star + 1);
        var rows = EventController.instance.addStaffPanelContent.transform;
        for (int i = 1; i < rows.childCount; i++)
            if (rows.GetChild(i).GetComponent<HiringStaff>().index == staff) return i;
        return 0;
    }

    static void Hire(TestGame game, int staff)
    {
        int row = HiringRow(game, staff);
        Assert.NotEqual(0, row);
        game.Press("EventController.addStaffPanelContent/" + row + ":HiringStaff.Hire");
    }

    static string CardPath(int type, int card)
    {
        // The path ends in "HiringStaff." so that a caller only needs to append the method to
        // press. Card 1 is the first hired card.
        return "EventController.staffsPanel/" + type + "/0/0/0/" + card + ":HiringStaff.";
    }

    [Fact]
    public void AHiredStaffNegotiatesThenWorksUnderContractAndHisBonusReachesTheMatch()
    {
        var game = new TestGame();
        int cash = Data.cash;
        Hire(game, Doctor1);
        Assert.Equal(cash - Generation.instance.staffs[Doctor1].hireMoney, Data.cash);
        Assert.True(Data.isOnNegotiating[Doctor1]);
        Assert.False(Data.isHiredStaff[Doctor1]);
        Assert.Equal(Doctor1, HiredCards(4).GetChild(1).GetComponent<HiringStaff>().index);

        // After 31 s the negotiation is over: the staff member is hired, counted in staff[4] and
        // given all of his contract weeks.
        game.Wait(31);
        Assert.True(Data.isHiredStaff[Doctor1]);
        Assert.Equal(1, Data.staff[4]);
        Assert.Equal(Generation.instance.staffs[Doctor1].contractDuration, Data.remainingContractWeek[Doctor1]);
        Assert.True(EventController.instance.staffFinshPanel.activeSelf);
        game.NoErrors();

        Data.tournament = new Tournament("T", "C", "C", TournamentType.Rookie, Surface.Hard, 3, MatchFormat.BestOf3);
        game.Press("EventController.Play");
        // Starting a match turns his bonus into a fraction, so a bonus of 15 must give 0.15,
        // compared to 4 decimal places.
        Assert.Equal(Generation.instance.staffs[Doctor1].bonus * 0.01f, Data.bonusEffectTactic, 4);
    }

    [Fact]
    public void AHireNeedsTheWholePriceAndWithLessChangesNothing()
    {
        var game = new TestGame();
        int price = Generation.instance.staffs[Fitness3].hireMoney;
        Data.cash = price - 1;
        Hire(game, Fitness3);
        // One cash short, nothing moves and the shop prompt appears. A hired panel whose only
        // child is child 0 holds no cards.
        Assert.Equal(price - 1, Data.cash);
        Assert.False(Data.isOnNegotiating[Fitness3]);
        Assert.True(EventController.instance.gotoShopPanel.activeSelf);
        Assert.Equal(1, HiredCards(1).childCount);

        // Exactly the price is enough, and it leaves 0 cash.
        Data.cash = price;
        Hire(game, Fitness3);
        Assert.Equal(0, Data.cash);
        Assert.True(Data.isOnNegotiating[Fitness3]);
        game.NoErrors();
    }

    [Fact]
    public void ANegotiationEndedForGoldThenTerminatedFreesTheSlot()
    {
        var game = new TestGame();
        Hire(game, Fitness3);
        game.Press(CardPath(1, 1) + "InfoPressed");
        int gold = Data.gold;
        // Ending the negotiation early costs the staff member's goldReduceNegotiating in gold and
        // hires him at once.
        game.Press("EventController.CompleteNegotiating");
        Assert.Equal(gold - Generation.instance.staffs[Fitness3].goldReduceNegotiating, Data.gold);
        Assert.True(Data.isHiredStaff[Fitness3]);

        Data.cash = 100000;
        game.Press(CardPath(1, 1) + "InfoPressed");
        game.Press("EventController.infoStaffPanel/0/0/0/0/2:HiringStaff.TerminalContractPress");
        game.Press("EventController.TerminalPress");
        Assert.False(Data.isHiredStaff[Fitness3]);
        Assert.False(Data.isOnNegotiating[Fitness3]);
        Assert.Equal(0, Data.staff[1]);
        Assert.Equal(1, HiredCards(1).childCount);
        game.NoErrors();
    }

    [Fact]
    public void ContractsRunDownWeeklyAndAnEndedOneIsNotTakenBack()
    {
        var game = new TestGame();
        Hire(game, Fitness3);
        game.Wait(31);
        // With two weeks left, one week later he is still hired with 1 left. The next week ends
        // the contract and puts him back in the hiring list.
        Data.remainingContractWeek[Fitness3] = 2;
        game.Press("EventController.NowToNextWeek");
        Assert.Equal(1, Data.remainingContractWeek[Fitness3]);
        Assert.True(Data.isHiredStaff[Fitness3]);

        game.Press("EventController.NowToNextWeek");
        Assert.False(Data.isHiredStaff[Fitness3]);
        Assert.NotEqual(0, HiringRow(game, Fitness3));
        game.NoErrors();
    }

    [Fact]
    public void ANegotiationSavedMidwayKeepsTheTimeItHasLeft()
    {
        var game = new TestGame();
        Hire(game, Fitness3);
        game.Wait(10);
        // The wall clock that the saved timers are measured by moves on with the game's 10 s.
        Data.previousLoginTime = DateTime.UtcNow.AddSeconds(-10).ToFileTimeUtc();
        // Opening the information again destroys the copies shown before, which save the countdown.
        game.Press(CardPath(1, 1) + "InfoPressed");
        EventController.instance.infoStaffPanel.SetActive(false);
        game.Press(CardPath(1, 1) + "InfoPressed");
        // Time left is the saved countdown less the seconds since previousLoginTime, which now
        // lies 10 s back. For example, a saved 30 would give 20, inside the 18 to 21 range.
        double left = Data.remainingNegotiatingTime[Fitness3] - DateTime.UtcNow.Subtract(DateTime.FromFileTimeUtc(Data.previousLoginTime)).TotalSeconds;
        Assert.InRange(left, 18, 21);
    }

    [Fact]
    public void ALongNegotiationShowsItsHours()
    {
        var game = new TestGame();
        Generation.instance.staffs[Fitness3].negotiationTime = new FormatTime(0, 2, 0, 0);
        Hire(game, Fitness3);
        // One second into a two-hour negotiation, card child 16 shows hours first, as "01:59:".
        game.Wait(1);
        Assert.StartsWith("01:59:", HiredCards(1).GetChild(1).GetChild(16).GetComponent<Text>().text);
    }

    [Fact]
    public void TheHiringBadgeCountsTheUnseenStaffThatCanBeHired()
    {
        var game = new TestGame();
        Hire(game, Fitness3);
        game.Wait(31);
        int expected = 0;
        // A staff member counts when unseen, with myRank at most his requireRank and expLevel at
        // least his requireLvl. The badge's child 0 must show that count.
        for (int i = 0; i < Generation.instance.staffs.Length; i++)
            if (!Data.sawStaff[i] && Data.myRank <= Generation.instance.staffs[i].requireRank && Data.expLevel >= Generation.instance.staffs[i].requireLvl) expected++;
        Assert.True(expected > 0);
        var badge = HiringNoticing.instance.hiringButton.transform.GetChild(0);
        Assert.True(badge.gameObject.activeSelf);
        Assert.Equal(expected.ToString(), badge.GetChild(0).GetComponent<Text>().text);
    }
}
