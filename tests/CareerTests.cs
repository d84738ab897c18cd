/*
 * Drives a fresh TestGame through a first start, a tutorial skip, and a restart after the quit
 * panel. The tests check the career data in GameManager.instance.gameData, the top-bar texts, and
 * the save file in the game's data path.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CareerTests
{
    [Fact]
    public void FirstStartMakesRanksAndSavesTheCareerAndStartsTheTutorial()
    {
        var game = new TestGame();
        var data = GameManager.instance.gameData;
        Assert.Equal(1000, data.players.Length);
        var points = data.players.Select(p => p.point).ToArray();
        // The rank table is stored best first, so each point total is no higher than the one
        // before it.
        Assert.Equal(points.OrderByDescending(p => p), points);
        Assert.InRange(data.myRank, 1, 1000);
        // The top bar shows the gold and cash held in the data as plain numbers, with no
        // formatting.
        Assert.Equal(data.gold.ToString(), EventController.instance.goldTxt.text);
        Assert.Equal(data.cash.ToString(), EventController.instance.cashTxt.text);
        Assert.True(File.Exists(Path.Combine(game.DataPath, "savedGames.gd")));
        Assert.NotEqual(0, data.timeJoinedGame);
        Assert.True(data.isTutorial);
        Assert.True(TutorialController.instance.tutorialPanel.transform.GetChild(0).gameObject.activeSelf);
        game.NoErrors();
    }

    [Fact]
    public void SkippingTheTutorialEndsItForGood()
    {
        var game = new TestGame();
        game.Press("TutorialController.SkipTutorial");
        Assert.False(TutorialController.instance.tutorialPanel.activeSelf);
        // The flag is read through GameManager.instance after LoadGameData, so the value checked
        // is the one that call leaves, not only the in-memory change made by the skip.
        GameManager.instance.LoadGameData();
        Assert.False(GameManager.instance.gameData.isTutorial);
        game.NoErrors();
    }

    [Fact]
    public void RestartAfterTheQuitPanelBringsTheCareerBackWithTheEnergyRecoveredWhileAway()
    {
        // A zone fourteen hours ahead of UTC means any mix of local and UTC times in the energy
        // count would move the recovered energy far outside the asserted range.
        var zone = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", "Pacific/Kiritimati");
        // Clearing the cache makes TimeZoneInfo.Local take the changed variable; the finally block
        // restores both so later tests run in the old zone.
        TimeZoneInfo.ClearCachedData();
        try
        {
            var game = new TestGame();
            var data = GameManager.instance.gameData;
            data.gold = 777;
            data.energy = 10;
            game.Press("EventController3.ActiveQuitPanel");
            // The login time is moved back after the quit panel has run and is then saved by hand,
            // so the restart sees exactly one hour away.
            data.previousLoginTime = DateTime.UtcNow.AddHours(-1).ToFileTimeUtc();
            GameManager.instance.SaveGameData();
            string name = data.myName.firstName + data.myName.lastName;
            int rank = data.myRank;
            // The expected hourly recovery is the rate at the level of practise entry 10, scaled
            // by the stadium boost as a percentage. For example, a rate of 6 with a boost of 50
            // gives 6 × 1.5 = 9.
            float perHour = Generation.instance.recovery[data.levelPractise[10]] * (1 + data.personalStadium.recoveryEnergySpeedBoost * 0.01f);

            var again = game.Restart();
            var back = GameManager.instance.gameData;
            Assert.Equal(777, back.gold);
            Assert.Equal(name, back.myName.firstName + back.myName.lastName);
            Assert.Equal(rank, back.myRank);
            Assert.False(back.isTutorial);
            // The upper bound leaves one unit of slack for the seconds the test itself takes and
            // for rounding.
            Assert.InRange(back.energy, 10 + perHour, 10 + perHour + 1);
            again.NoErrors();
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
    }
}
