/*
 * Tests the tactics deck and the power items, always after skipping the tutorial. The helpers find
 * cards by child index: deck slots, the collection, a slot's lock and the power item collection.
 * Text and Price read labels along a child path. Drag plays a press, swipe and release through the
 * cards' pointer handlers on the main thread, which is how cards and items are moved. Costs are
 * read from the panels' own labels and then checked against the cash taken.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class TacticsTests
{
    static TestGame StartPastTutorial()
    {
        var game = new TestGame();
        game.Press("TutorialController.SkipTutorial");
        return game;
    }

    static TacticCard DeckCard(int slot)
    {
        // Deck slots come after the first maxNumCardDesk children, and child 5 of each slot holds
        // its TacticCard. With 6 of them, slot 0 is child 6, the same card that tacticsDesk/6/5
        // reaches.
        return EventController.instance.tacticsDesk.transform.GetChild(GameManager.instance.maxNumCardDesk + slot).GetChild(5).GetComponent<TacticCard>();
    }

    static TacticCard CollectionCard(int tactic)
    {
        var panel = GameManager.instance.tactic1Star.transform.GetChild(0).GetComponent<EquippedTactics>().allTacticPanel.transform;
        // Only active children count, and Single throws unless exactly one of them has the
        // tactic's index.
        return Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i))
            .Where(t => t.gameObject.activeSelf).Select(t => t.GetChild(5).GetComponent<TacticCard>()).Single(c => c.index == tactic);
    }

    static string Text(GameObject root, params int[] path)
    {
        var t = root.transform;
        // Each index steps one child down from root, so Text(x, 0, 1) reads child 1 of child 0.
        foreach (int i in path) t = t.GetChild(i);
        return t.GetComponent<Text>().text;
    }

    /// <summary>Presses on one card, swipes (a touch moving by delta), holds the finger for some frames, passes over another and lets go.</summary>
    static void Drag(MonoBehaviour from, MonoBehaviour to, Vector2 delta, int heldFrames = 0)
    {
        Engine.RunOnMain(() =>
        {
            ((UnityEngine.EventSystems.IPointerDownHandler)from).OnPointerDown(null);
            // The touch carrying delta exists only between press and release. It is replaced by an
            // empty array before OnPointerUp.
            Input.touches = new[] { new Touch { deltaPosition = delta } };
            ((UnityEngine.EventSystems.IDragHandler)from).OnDrag(null);
        });
        Engine.RunFrames(heldFrames);
        Engine.RunOnMain(() =>
        {
            ((UnityEngine.EventSystems.IPointerEnterHandler)to).OnPointerEnter(null);
            Input.touches = new Touch[0];
            ((UnityEngine.EventSystems.IPointerUpHandler)from).OnPointerUp(null);
        });
    }

    [Fact]
    public void ACardMovedIntoTheDeckStandsInTheChosenDesk()
    {
        var game = StartPastTutorial();
        var data = GameManager.instance.gameData;
        game.Press("EventController.TacTicPress");
        // Choosing desk 2 copies its first six cards into deskTactics within the 2 s wait, and
        // tactic 7 must not already be among them.
        game.Press("EventController2.ChangeDeskPress", 2);
        game.Wait(2);
        Assert.Equal(data.desk2.Take(6), data.deskTactics.Take(6));
        Assert.DoesNotContain(7, data.deskTactics.Take(6));

        Drag(CollectionCard(7), DeckCard(0), new Vector2(0, 20));
        game.Wait(1);

        // Only the chosen desk records the move: desk2 gets 7, while desk1 keeps 0 in that slot.
        Assert.Equal(7, data.deskTactics[0]);
        Assert.Equal(7, data.desk2[0]);
        Assert.Equal(0, data.desk1[0]);
        Assert.Equal(7, DeckCard(0).index);
        game.NoErrors();
    }

    [Fact]
    public void ACardsInformationShowsItsLevelAndCounter()
    {
        var game = StartPastTutorial();
        game.Press("EventController.TacTicPress");
        game.Press("EventController.tacticsDesk/6/5:TacticCard.ShowInfoCard");
        var info = EventController.instance.tacticInfoPanel.GetComponent<TacticInfo>();
        var tactic = Generation.instance.tactics[GameManager.instance.gameData.deskTactics[0]];
        Assert.EndsWith("[Level 1]", Text(info.gameObject, info.transform.childCount - 1, 0));
        Assert.Equal(tactic.nameCoutnerTactic, Generation.instance.tactics[info.counterCard.index].nameTactic);
        // The same card three levels up counters with the counter card of its own level.
        int higher = GameManager.instance.gameData.deskTactics[0] + 24 * 3;
        game.Press("EventController.ShowInfoCard", higher);
        Assert.Equal(Generation.instance.tactics[higher].level, Generation.instance.tactics[info.counterCard.index].level);
        Assert.Equal(tactic.nameCoutnerTactic, Generation.instance.tactics[info.counterCard.index].nameTactic);
        game.NoErrors();
    }

    [Fact]
    public void ASlotUnlockedForCashCostsItsPrice()
    {
        var game = StartPastTutorial();
        var data = GameManager.instance.gameData;
        // The level is set to the levelToUnlock read from inside slot 12. The price is then read
        // from the lock's child 3.
        data.expLevel = DeckLock().transform.parent.GetChild(2).GetChild(5).GetComponent<TacticCard>().levelToUnlock;
        game.Press("EventController.TacTicPress");
        game.Wait(1);
        var slotLock = DeckLock();
        Assert.True(slotLock.gameObject.activeSelf);
        int price = int.Parse(Text(slotLock.gameObject, 3));
        int cash = data.cash;

        game.Press("EventController.tacticsDesk/12/5:TacticCard.Unlock");
        game.Wait(1);

        Assert.Equal(cash - price, data.cash);
        Assert.True(data.unlockedEquippedTactic[slotLock.index]);
        Assert.False(slotLock.gameObject.activeSelf);
        game.NoErrors();
    }

    static TacticCard DeckLock()
    {
        return EventController.instance.tacticsDesk.transform.GetChild(12).GetChild(5).GetComponent<TacticCard>();
    }

    [Fact]
    public void ANewTacticIsRevealedOnceAndCountedOnTheBadge()
    {
        var game = StartPastTutorial();
        var data = GameManager.instance.gameData;
        // Tactic 30 falls in the second level of 24, so the lvl2 badge must count it as well as
        // the main tactic button.
        data.justUnlockTactics[30] = data.unlockedTactic[30] = true;
        game.Press("TacticNoticing.UpdateNoticing");
        Assert.Equal("1", Text(TacticNoticing.instance.tacticButton, 0, 0));
        Assert.Equal("1", Text(TacticNoticing.instance.lvl2, 2, 0));

        game.Press("EventController.TacTicPress");
        var reveal = EventController.instance.justUnlockTacticsPanel;
        Assert.True(reveal.activeSelf);
        // Opening the tactics shows the reveal panel with card 30 and marks that card as shown.
        Assert.Equal(30, reveal.transform.GetChild(3).GetChild(5).GetComponent<TacticCard>().index);
        Assert.True(data.showedNewTactics[30]);
        game.NoErrors();
    }

    [Fact]
    public void AFavorableContextAppliesToTheCardAndItsPreview()
    {
        var game = StartPastTutorial();
        game.Press("EventController.TacTicPress");
        var card = DeckCard(0);
        var tactic = Generation.instance.tactics[card.index];
        Assert.Equal(Context.OnClayCourt, tactic.favorableContext);
        GameManager.instance.matchSurface = Surface.Clay;
        // The card is set up as dragged by team 1 on clay. CheckingContext then finds its
        // favourable context, and CalcualteBefore previews it, with p1 taking favorableMe.x.
        card.team = 1;
        EventController.instance.firstCardDraged = card;

        Engine.RunOnMain(() => { card.CheckingContext(); ActiveTacticController.instance.CalcualteBefore(); });

        Assert.True(card.isFavorable);
        Assert.Equal(tactic.favorableMe, card.me);
        Assert.Equal(tactic.favorableDuration, card.duration);
        Assert.Equal((float)tactic.favorableMe.x, ActiveTacticController.instance.p1);
    }

    static PowerItem Collection(int item) { return GameManager.instance.allAccessoriesPanel.transform.GetChild(item).GetComponent<PowerItem>(); }

    /// <summary>
    /// Row r of a transaction panel's price list sits at child path 0/1/1/r/1.
    /// </summary>
    static string Price(GameObject panel, int row) { return Text(panel, 0, 1, 1, row, 1); }

    [Fact]
    public void APowerItemPlacedInTheDeckStandsInItsSlotAndLeavesTacticBadges()
    {
        var game = StartPastTutorial();
        var data = GameManager.instance.gameData;
        data.justUnlockTactics[2] = true;
        game.Press("EventController.OpenMaterialsCollectedPanel");
        var slot = GameManager.instance.accessoriesPanel.transform.GetChild(1).GetComponent<PowerItem>();

        // The drag goes downward and holds for two frames before passing over slot 1.
        Drag(Collection(2), slot, new Vector2(0, -20), 2);

        Assert.Equal(2, data.powerItems[1]);
        Assert.Equal(2, slot.index);
        // Tactic badges are kept apart from power items, so index 2 in justUnlockTactics stays
        // set.
        Assert.True(data.justUnlockTactics[2]);
        game.NoErrors();
    }

    [Fact]
    public void APowerItemBoughtCostsThePriceShownAndIsUnlocked()
    {
        var game = StartPastTutorial();
        var data = GameManager.instance.gameData;
        int bought = data.challenge.powerfulOneStar.number;
        game.Press("EventController.OpenMaterialsCollectedPanel");
        game.Press("GameManager.allAccessoriesPanel/4:PowerItem.Press");
        game.Press("GameManager.BuyPowerfulItem");
        // The price comes from row 0 of the transaction panel and must equal the cash taken. The
        // item unlocks and the one-star power challenge counts it.
        int price = int.Parse(Price(GameManager.instance.transactionPanel, 0));
        int cash = data.cash;

        game.Press("GameManager.CompleteTransaction");

        Assert.Equal(cash - price, data.cash);
        Assert.True(data.unlockedPowerItem[4]);
        Assert.Equal(bought + 1, data.challenge.powerfulOneStar.number);
        game.NoErrors();
    }

    [Fact]
    public void BuyingAPowerItemWithoutEnoughCashChangesNothing()
    {
        var game = StartPastTutorial();
        var data = GameManager.instance.gameData;
        // 10 cash is below the item's price, so completing the transaction must leave the cash,
        // the unlock and the challenge count as they were.
        data.cash = 10;
        int bought = data.challenge.powerfulOneStar.number;
        game.Press("GameManager.allAccessoriesPanel/4:PowerItem.Press");
        game.Press("GameManager.BuyPowerfulItem");

        game.Press("GameManager.CompleteTransaction");

        Assert.Equal(10, data.cash);
        Assert.False(data.unlockedPowerItem[4]);
        Assert.Equal(bought, data.challenge.powerfulOneStar.number);
        game.NoErrors();
    }

    [Fact]
    public void CraftingAndUpgradingTakeTheMaterialsOrThePriceShownForTheShortfall()
    {
        var game = StartPastTutorial();
        var data = GameManager.instance.gameData;
        var gm = GameManager.instance;

        // Crafted with the materials in stock: only the materials are taken.
        int cash = data.cash;
        data.craftAmount[6] = Generation.instance.powerItemCards[6].amount1;
        game.Press("GameManager.allAccessoriesPanel/6:PowerItem.Press");
        game.Press("GameManager.CraftPowerfulItem");
        game.Press("GameManager.CompleteTransaction");
        Assert.True(data.unlockedPowerItem[6]);
        Assert.Equal(0, data.craftAmount[6]);
        Assert.Equal(cash, data.cash);

        // Crafted with one material short of the amount: the shortfall is paid.
        data.craftAmount[5] = Generation.instance.powerItemCards[5].amount1 - 1;
        game.Press("GameManager.allAccessoriesPanel/5:PowerItem.Press");
        game.Press("GameManager.CraftPowerfulItem");
        game.Press("GameManager.CompleteTransaction");
        Assert.True(gm.insufficentItem.activeSelf);
        // Row 0 of the insufficient-item panel shows what the missing material costs.
        // CompleteTransaction2 pays that and crafts the item.
        int price = int.Parse(Price(gm.insufficentItem, 0));
        game.Press("GameManager.CompleteTransaction2");
        Assert.Equal(cash - price, data.cash);
        Assert.True(data.unlockedPowerItem[5]);
        Assert.Equal(0, data.craftAmount[5]);

        // Item 24 is the second level of item 0, which the player owns: the upgrade needs the difference.
        cash = data.cash;
        game.Press("GameManager.allAccessoriesPanel/24:PowerItem.Press");
        game.Press("GameManager.UpgradePowerfulItem");
        // The upgrade asks for the difference in amount1 between the two levels, shown in row 1.
        // Amounts of 10 and 25 would ask for 15.
        Assert.Equal(Generation.instance.powerItemCards[24].amount1 - Generation.instance.powerItemCards[0].amount1,
            int.Parse(Text(gm.transactionPanel, 0, 1, 1, 1, 1)));
        game.Press("GameManager.CompleteTransaction");
        // The shortfall is again paid from cash, at the price shown.
        price = int.Parse(Price(gm.insufficentItem, 0));
        game.Press("GameManager.CompleteTransaction2");
        Assert.Equal(cash - price, data.cash);
        Assert.True(data.unlockedPowerItem[24]);
        game.NoErrors();
    }
}
