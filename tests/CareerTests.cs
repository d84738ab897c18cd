using System.Linq;
using UnityEngine;
using Xunit;

public class CareerTests
{
    [Fact]
    public void FirstStartRanksTheCareerAndShowsItOnTheMainMenu()
    {
        var game = new TestGame();
        var data = GameManager.instance.gameData;
        Assert.Equal(1000, data.players.Length);
        var points = data.players.Select(p => p.point).ToArray();
        Assert.Equal(points.OrderByDescending(p => p), points);
        Assert.InRange(data.myRank, 1, 1000);
        Assert.Equal(data.gold.ToString(), EventController.instance.goldTxt.text);
        Assert.Equal(data.cash.ToString(), EventController.instance.cashTxt.text);
        game.NoErrors();
    }
}
