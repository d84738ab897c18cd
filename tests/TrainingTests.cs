/*
 * Tests the training facilities on a fresh career with the tutorial skipped. Facilities sit in a
 * grid under trainingPanel child 0, six to a row, and are addressed by one flat index. Each test
 * sets gameData fields, presses facility and pop-up targets, and advances engine time by the
 * training's own duration plus one second. It then checks cash, energy, gold, facility levels,
 * tennis level, tactic unlocks, badges and the number of timing icons.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrainingTests
{
    /// <summary>
    /// A flat index maps to row index / 6 and column index % 6; for example, 13 is row 2, column 1.
    /// </summary>
    static string At(int index) { return "EventController.trainingPanel/0/" + index / 6 + "/" + index % 6; }

    static Practise Facility(int index)
    {
        return EventController.instance.trainingPanel.transform.GetChild(0).GetChild(index / 6).GetChild(index % 6).GetComponent<Practise>();
    }

    /// <summary>
    /// Counts the timing panel's children minus one, so zero means no training countdown is shown.
    /// </summary>
    static int TimingIcons { get { return EventController.instance.iconsTimingPanels.transform.childCount - 1; } }

    /// <summary>
    /// An inactive badge reads as the empty string.
    /// </summary>
    static string Badge(GameObject o) { return o.transform.GetChild(0).gameObject.activeSelf ? o.transform.GetChild(0).GetChild(0).GetComponent<Text>().text : ""; }

    static TestGame Begin()
    {
        var game = new TestGame();
        game.Press("TutorialController.SkipTutorial");
        return game;
    }

    [Fact]
    public void ATrainingRunOutRaisesItsLevelAndTheTennisLevelAndUnlocksTheTacticItGates()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        var tactics = Generation.instance.tactics;
        // Picks the first locked tactic gated by a single training, and takes that training's
        // facility.
        int tactic = Enumerable.Range(0, tactics.Length).First(i => !data.unlockedTactic[i] && tactics[i].requireTrain2 == TrainType.None);
        int f = (int)tactics[tactic].requireTrain1;
        // Puts the facility at the tactic's required level, so one more run passes it.
        data.levelPractise[f] = tactics[tactic].required1TrainLevel;
        game.Press("EventController.TrainingPress");
        var item = Facility(f);
        // lvl is indexed by the current level minus one.
        var info = item.lvl[data.levelPractise[f] - 1];
        int cash = data.cash;
        float energy = data.energy, rating = data.myTennisLevel;

        game.Press(At(f) + ":Practise.Pressed");
        game.Press("EventController.practiseToFinishPanelPressed:Practise.StartTrain");
        Assert.Equal(cash - info.cost, data.cash);
        Assert.Equal(energy - info.energyCost, data.energy, 2);
        Assert.True(item.isTraining);
        Assert.Equal(1, TimingIcons);
        // One extra second makes sure the countdown has run out.
        game.Wait((float)item.ToSeconds(info.trainingTime) + 1);

        Assert.Equal(tactics[tactic].required1TrainLevel + 1, data.levelPractise[f]);
        // The tennis level grows by a tenth of expIncrease; for example, expIncrease 20 adds 2.
        Assert.Equal(rating + info.expIncrease * 0.1f, data.myTennisLevel, 3);
        Assert.True(data.unlockedTactic[tactic] && data.justUnlockTactics[tactic]);
        Assert.False(item.isTraining);
        Assert.Equal(0, TimingIcons);
        game.NoErrors();
    }

    [Fact]
    public void ATrainingWithTooLittleCashStartsNothingAndShowsItsCostRed()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        game.Press("EventController.TrainingPress");
        var info = Facility(0).lvl[0];
        // Cash is set one short of the first level's cost.
        data.cash = info.cost - 1;
        float energy = data.energy;
        // The panel is closed and reopened so the cost text is redrawn for the new cash.
        game.Press("EventController.DeactiveTrainngPanel");
        game.Press("EventController.TrainingPress");
        Assert.Equal(GameManager.instance.ColorText("red", info.cost.ToString()), Facility(0).transform.GetChild(6).GetChild(0).GetComponent<Text>().text);

        game.Press(At(0) + ":Practise.Pressed");
        game.Press("EventController.practiseToFinishPanelPressed:Practise.StartTrain");
        // Nothing is charged and no countdown appears; the shop panel opens instead.
        Assert.Equal(info.cost - 1, data.cash);
        Assert.Equal(energy, data.energy, 2);
        Assert.False(data.isInTheProcessTraining[0]);
        Assert.Equal(0, TimingIcons);
        Assert.True(EventController.instance.shopPanel.activeSelf);
        // Waiting the full training time still leaves the facility at level 1.
        game.Wait((float)Facility(0).ToSeconds(info.trainingTime) + 1);
        Assert.Equal(1, data.levelPractise[0]);
        game.NoErrors();
    }

    [Fact]
    public void ATrainingStartedWithoutThePopUpKeepsItsCountdownThroughARefreshAndItsIconFinishesIt()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        // With the pop-up switched off, Pressed alone starts the training, without StartTrain.
        game.Press("EventController3.SwitchPopUp");
        game.Press("EventController.TrainingPress");
        var item = Facility(1);
        var info = item.lvl[0];
        float rating = data.myTennisLevel;
        game.Press(At(1) + ":Practise.Pressed");

        // A refresh of the practice info must keep the running training and its level.
        game.Press("EventController.UpdatePractiseInfo");
        Assert.True(item.isTraining);
        Assert.Equal(1, data.levelPractise[1]);

        // The countdown finishes even with the training panel closed.
        game.Press("EventController.DeactiveTrainngPanel");
        game.Wait((float)item.ToSeconds(info.trainingTime) + 1);
        Assert.Equal(2, data.levelPractise[1]);
        Assert.Equal(rating + info.expIncrease * 0.1f, data.myTennisLevel, 3);
        Assert.Equal(0, TimingIcons);
        game.NoErrors();
    }

    [Fact]
    public void GoldFinishesARunningTrainingAtOnce()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        game.Press("EventController.TrainingPress");
        var item = Facility(2);
        var info = item.lvl[0];
        game.Press(At(2) + ":Practise.Pressed");
        game.Press("EventController.practiseToFinishPanelPressed:Practise.StartTrain");
        int gold = data.gold;

        // Pressing a facility that is already training leads to the gold option on
        // practisePanelPressed.
        game.Press(At(2) + ":Practise.Pressed");
        game.Press("EventController.practisePanelPressed:Practise.ReduceTrainingBygold");
        Assert.Equal(gold - info.goldToReduceTrainingTime, data.gold);
        Assert.Equal(2, data.levelPractise[2]);
        Assert.False(item.isTraining || data.isInTheProcessTraining[2]);
        Assert.Equal(0, TimingIcons);
        game.NoErrors();
    }

    [Fact]
    public void TheTrainingBadgesCountTheFacilitiesThatCanStartNow()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        var noticing = TrainingNoticing.instance;
        var lvl = Facility(0).lvl;
        // Finds the first level of facility 0 that asks for a staff member.
        int gated = Array.FindIndex(lvl, l => l.require1 != Trainer.None);
        // Setting the level to gated + 1 makes that gated entry the next one to run.
        data.levelPractise[0] = gated + 1;
        game.Press("EventController.TrainingPress");
        // Facility 13 is started so that a running training is present when the badges are
        // counted.
        game.Press(At(13) + ":Practise.Pressed");
        game.Press("EventController.practiseToFinishPanelPressed:Practise.StartTrain");

        game.Press("TrainingNoticing.Start");
        // The training button shows the sum of the three category badges: 5 + 6 + 4 = 15.
        Assert.Equal(new[] { "5", "6", "4", "15" }, new[] { Badge(noticing.technicalNt), Badge(noticing.physicNt), Badge(noticing.metalNt), Badge(noticing.trainingButton) });
        // Meeting the staff requirement frees facility 0, raising the technical badge and the
        // total by one each.
        data.staff[(int)lvl[gated].require1] = lvl[gated].levelrequired1;
        game.Press("TrainingNoticing.Start");
        Assert.Equal(new[] { "6", "16" }, new[] { Badge(noticing.technicalNt), Badge(noticing.trainingButton) });
        game.NoErrors();
    }

    [Fact]
    public void RefillingTrainingPassesCostsTwentyGoldForEachMissingPass()
    {
        var game = Begin();
        var data = GameManager.instance.gameData;
        data.trainingPass = 0;
        // A timestamp of now is set so that no passes are regained by elapsed time before the
        // refill.
        data.timeUseTrainingPass = DateTime.UtcNow.ToFileTimeUtc();
        int gold = data.gold;
        game.Press("EventController2.OutOfPass");
        Assert.True(EventController2.instance.trainingPassPanel.activeSelf);

        game.Press("EventController2.RefillByGold");
        Assert.Equal(GameManager.instance.maxTrainingPass, data.trainingPass);
        // With zero passes left, the whole maximum is missing, so the refill costs maxTrainingPass
        // × 20 gold.
        Assert.Equal(gold - GameManager.instance.maxTrainingPass * 20, data.gold);
        Assert.False(EventController2.instance.trainingPassPanel.activeSelf);
        game.NoErrors();
    }
}
