/*
 * Exercises the shops: cash bought with gold, energy bottles, card bags and their cooldown, extra
 * max energy, real-money packs, VIP, timed deals and free coins. Most tests press the buttons a
 * player would and compare GameData before and after. Complete skips the store and hands a
 * finished purchase straight to the Purchaser. Timed behaviour is run with Wait and checked with a
 * small margin for frame steps.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    static GameData Data { get { return GameManager.instance.gameData; } }

    static void Complete(string id)
    {
        // A consumable product with just the given ID is built and passed to ProcessPurchase, so
        // the grant code runs without any store being set up.
        UnityEngine.Object.FindObjectOfType<Purchaser>().ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(id, ProductType.Consumable))));
    }

    [Fact]
    public void CashBoughtForGoldMovesBothByTheTilesNumbers()
    {
        var game = new TestGame();
        // The expected changes come from the tile itself, its gold cost and its cash amount, so
        // the test follows whatever numbers the tile carries.
        var tile = EventController3.instance.cashPanel.transform.GetChild(0).GetComponent<CashBuying>();
        int gold = Data.gold, cash = Data.cash;
        game.Press("EventController3.cashPanel/0:CashBuying.Buy");
        game.Press("EventController.cashBuyingPanel:CashBuying.BuyNow");
        Assert.Equal(gold - tile.cost, Data.gold);
        Assert.Equal(cash + tile.amount, Data.cash);
        Assert.Equal(Data.cash.ToString(), EventController.instance.cashTxt.text);
        game.NoErrors();
    }

    [Fact]
    public void ABottleBoughtAndDrunkMovesCashAndEnergy()
    {
        var game = new TestGame();
        Data.energy = 50;
        int cash = Data.cash, bottles = Data.energyBottle;
        game.Press("EventController.BuyBottle");
        game.Press("EventController.buyEnergyBottlePanel:EnergyBuying.BuyABottle");
        // A bottle costs 200 cash. Drinking one at 50 energy raises it by 20, checked against the
        // range 70 to 70.1 because energy is a float.
        Assert.Equal(cash - 200, Data.cash);
        Assert.Equal(bottles + 1, Data.energyBottle);
        game.Press("EventController.buyEnergyBottlePanel:EnergyBuying.Drink");
        Assert.Equal(bottles, Data.energyBottle);
        Assert.InRange(Data.energy, 70f, 70.1f);
        game.NoErrors();
    }

    [Fact]
    public void ARefusedPurchaseChangesNothingAndTellsThePlayer()
    {
        var game = new TestGame();
        // Each purchase below is set up to be refused. 5 gold buys neither cash nor max energy,
        // 100 cash is less than a 200 bottle, and energy is already at 100 when the drink is
        // pressed.
        Data.gold = 5;
        Data.cash = 100;
        Data.energy = 100;
        Data.energyBottle = 1;
        var outOf = EventController3.instance.outOfCurrency.transform;
        game.Press("EventController3.cashPanel/0:CashBuying.Buy");
        game.Press("EventController.cashBuyingPanel:CashBuying.BuyNow");
        game.Press("EventController.Get3MaxEnergy");
        game.Press("EventController.Get10MaxEnergy");
        // Refusals for gold show child 0 of the out-of-currency panel, and the bottle's refusal
        // for cash shows child 1.
        Assert.True(outOf.gameObject.activeSelf && outOf.GetChild(0).gameObject.activeSelf);
        game.Press("EventController.buyEnergyBottlePanel:EnergyBuying.BuyABottle");
        Assert.True(outOf.GetChild(1).gameObject.activeSelf);
        game.Press("EventController.buyEnergyBottlePanel:EnergyBuying.Drink");
        game.Press("EventController.contentBagBuying/0:BagBuying.BuyPress");
        game.Press("EventController.bagBuyingPanel:BagBuying.Buy");
        Assert.True(EventController.instance.gotoShopPanel.activeSelf);
        // One tuple compares all six values at once. maxEnergy 0 means no extra energy was bought,
        // and cooldown 0 means the bag stayed buyable.
        Assert.Equal((5, 100, 0, 1, 100f, 0d), (Data.gold, Data.cash, Data.maxEnergy, Data.energyBottle, Data.energy, Data.remainingBagBuyingTime[0]));
        game.NoErrors();
    }

    [Fact]
    public void ARealMoneyPurchaseShowsItsPriceAndGrantsNothing()
    {
        // The store is kept in Purchaser's statics; a fresh start of the game begins without one.
        typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        var game = new TestGame();
        var purchaser = UnityEngine.Object.FindObjectOfType<Purchaser>();
        Assert.Equal("$0.99", purchaser.buttonpack18000.transform.GetChild(0).GetComponent<Text>().text);
        Assert.Equal("$0.99", purchaser.button1.transform.GetChild(0).GetComponent<Text>().text);
        var before = (Data.gold, Data.cash, Data.energyBottle, Data.maxEnergy, Data.isVip);
        // Pressing every product's buy button must grant nothing, because no purchase is completed
        // through a store here.
        foreach (var id in new[] { "starter", "goldOnSale", "rookie", "contender", "atp100", "atp250", "pack600", "pack1400",
                                   "pack2800", "pack4400", "pack7200", "pack18000", "vip30", "vip365", "maxEnergy" })
            game.Press("Purchaser.BuyConsumableWithId", id);
        Assert.Equal(before, (Data.gold, Data.cash, Data.energyBottle, Data.maxEnergy, Data.isVip));
        game.NoErrors();
    }

    [Fact]
    public void CompletedGoldPacksGiveMoreForTheDearerPack()
    {
        var game = new TestGame();
        // Select runs lazily, but ToArray walks the IDs in order, so each gain is measured from
        // the gold the previous pack left.
        var gains = new[] { "pack600", "pack1400", "pack2800", "pack4400", "pack7200", "pack18000" }.Select(id =>
        {
            int gold = Data.gold;
            Complete(id);
            return Data.gold - gold;
        }).ToArray();
        // Sorting and then dropping duplicates gives back the same sequence only when the gains
        // rise strictly. Gains of 10, 20, 30 pass, while 10, 10, 30 fails because Distinct leaves
        // only two items.
        Assert.Equal(gains.OrderBy(g => g).Distinct(), gains);
        game.NoErrors();
    }

    [Fact]
    public void ABagTakesItsCashGivesItsCardsAndStartsItsCooldown()
    {
        var game = new TestGame();
        var tile = EventController.instance.contentBagBuying.transform.GetChild(0).GetComponent<BagBuying>();
        int cash = Data.cash, cards = Data.amountOfTactic.Sum();
        game.Press("EventController.contentBagBuying/0:BagBuying.BuyPress");
        game.Press("EventController.bagBuyingPanel:BagBuying.Buy");
        Assert.Equal(cash - tile.cost, Data.cash);
        Assert.Equal(cards + tile.amount, Data.amountOfTactic.Sum());
        // The cooldown is stored in seconds, so a tile waiting 5 minutes and 30 seconds must set 5
        // * 60 + 30 = 330.
        Assert.Equal(tile.timeNextToBuy.m * 60 + tile.timeNextToBuy.s, Data.remainingBagBuyingTime[0]);
        Assert.True(tile.transform.GetChild(6).gameObject.activeSelf);
        Assert.True(EventController.instance.rewardPanelClick.activeSelf);
        game.Press("EventController.OnRewardClick");
        game.Press("EventController.OnRewardClick");
        Assert.False(EventController.instance.rewardPanelClick.activeSelf);

        // The panel shows the cooldown and is closed; once the cooldown has run out it shows the
        // bag as buyable, and closing it then leaves the bag unlocked.
        var panel = EventController.instance.bagBuyingPanel;
        game.Press("EventController.contentBagBuying/0:BagBuying.BuyPress");
        Assert.True(panel.transform.GetChild(6).gameObject.activeSelf);
        panel.SetActive(false);
        Data.remainingBagBuyingTime[0] = 0;
        game.Press("EventController.contentBagBuying/0:BagBuying.BuyPress");
        Assert.True(panel.transform.GetChild(7).gameObject.activeSelf);
        panel.SetActive(false);
        Assert.Equal(0d, Data.remainingBagBuyingTime[0]);
        game.NoErrors();
    }

    [Fact]
    public void EachMaxEnergyButtonOpensAndClosesItsOwnPanel()
    {
        var game = new TestGame();
        var three = EventController.instance.buy3MaxEnergyBottlePanel.transform.parent.gameObject;
        var ten = EventController.instance.buy10MaxEnergyBottlePanel.transform.parent.gameObject;
        int gold = Data.gold;
        // Each button opens only the parent of its own panel. Buying 3 and then 10 from no extra
        // energy costs 75 gold in all and leaves maxEnergy at 13.
        game.Press("EventController.BuyMax3Energ2");
        Assert.True(three.activeSelf);
        Assert.False(ten.activeSelf);
        game.Press("EventController.Get3MaxEnergy");
        Assert.False(three.activeSelf);
        game.Press("EventController.OpenGet10MaxEnergy");
        game.Press("EventController.Get10MaxEnergy");
        Assert.False(ten.activeSelf);
        Assert.Equal((gold - 75, 13), (Data.gold, Data.maxEnergy));
        game.NoErrors();
    }

    [Fact]
    public void EnergyRegeneratesPerSecondAndTheBarShowsIt()
    {
        var game = new TestGame();
        Data.energy = 50;
        game.Wait(60);
        // The rate per second is the hourly recovery for the level at practise slot 10, divided by
        // 3600 and raised by the stadium boost in percent. For example, 36 an hour with a boost of
        // 50 gives 0.01 * 1.5 = 0.015 a second. The 59 to 61 second range allows for frame steps
        // in the 60 s wait.
        float perSecond = Generation.instance.recovery[Data.levelPractise[10]] / 3600f * (1 + Data.personalStadium.recoveryEnergySpeedBoost * 0.01f);
        Assert.InRange(Data.energy, 50 + perSecond * 59, 50 + perSecond * 61);
        Assert.Equal(Data.energy.ToString("0"), EventController3.instance.eneryPanel.transform.GetChild(0).GetChild(1).GetComponent<Text>().text);
        game.NoErrors();
    }

    [Fact]
    public void TheDealButtonShowsAndAnEndedDealSwitchesPackageOnce()
    {
        var game = new TestGame();
        game.Wait(3);
        Assert.True(GameManager.instance.dealBttn.activeSelf);
        var deal = Data.deal;
        int package = (int)deal.whichPackage;
        // With almost no time left, the deal ends within the next second. The package moves on by
        // one, wrapping to 0 after the last PackageDeal value; its counter is cleared and its time
        // restarts from dealTime, less at most 2 s.
        deal.timeRemaining[package] = 0.01f;
        game.Wait(1);
        Assert.Equal((package + 1) % Enum.GetValues(typeof(GameManager.PackageDeal)).Length, (int)deal.whichPackage);
        Assert.Equal(0, deal.sts[package]);
        Assert.InRange(deal.timeRemaining[package], deal.dealTime[package] - 2, deal.dealTime[package]);
        game.NoErrors();
    }

    [Fact]
    public void ADealsTimeLeftAfterARestartIsTheSavedTimeLessTheTimeAway()
    {
        var game = new TestGame();
        game.Press("EventController3.ActiveQuitPanel");
        int package = (int)Data.deal.whichPackage;
        float left = Data.deal.timeRemaining[package];
        // A login 1000 s ago is saved. On restart, the deal's time left must be the saved time
        // less those 1000 s, with 5 s allowed for the restart itself.
        Data.previousLoginTime = DateTime.UtcNow.AddSeconds(-1000).ToFileTimeUtc();
        GameManager.instance.SaveGameData();

        var again = game.Restart();
        Assert.Equal(package, (int)Data.deal.whichPackage);
        Assert.InRange(Data.deal.timeRemaining[package], left - 1000 - 5, left - 1000);
        again.NoErrors();
    }

    [Fact]
    public void VipBoughtDuringVipAddsItsTimeWithoutTakingThePlayedTimeAgain()
    {
        var game = new TestGame();
        Data.isVip = true;
        Data.timeLeftVip = 1000;
        Data.previousLoginTime = DateTime.UtcNow.AddSeconds(-100).ToFileTimeUtc();
        Complete("vip365");
        // vip365 adds 365 * 86400 = 31536000 s to the 1000 already left. The top of the range
        // takes nothing away, so the 100 s since the last login are not charged again.
        Assert.InRange(Data.timeLeftVip, 1000 + 31536000 - 1, 1000 + 31536000);
        game.NoErrors();
    }

    [Fact]
    public void FreeCoinsPayWhatThePanelShowsAndAVideoSlotOpensAgainAfterTheReset()
    {
        var game = new TestGame();
        // The rewards are recomputed after the boost is set, so reward1 and reward2 are read with
        // a sponsor boost of 50 in place.
        Data.personalStadium.sponsorBoost = 50;
        EventController2.instance.UpdateRewardsSponsored();
        var rewards = EventController2.instance;
        int cash = Data.cash;
        game.Press("GameManager.FreeCoinCollect", 0);
        game.Wait(2);
        Assert.Equal(cash + rewards.reward1, Data.cash);
        game.Press("GameManager.WatchVideoForFreeCoin", 2);
        game.Wait(2);
        // The second press on video slot 2 comes while that slot is waiting and pays nothing. Once
        // remainingTime2 is cleared and a frame passes, a third press pays reward2 again.
        game.Press("GameManager.WatchVideoForFreeCoin", 2);
        game.Wait(2);
        Assert.Equal(cash + rewards.reward1 + rewards.reward2, Data.cash);
        Data.freeReward.remainingTime2 = 0;
        game.Wait(0.1f);
        game.Press("GameManager.WatchVideoForFreeCoin", 2);
        game.Wait(2);
        Assert.Equal(cash + rewards.reward1 + 2 * rewards.reward2, Data.cash);
        game.NoErrors();
    }
}
