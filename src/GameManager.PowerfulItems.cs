/*
 * Runs the shop flow for power items and for personal and club facilities. ShowInfoPowerulItem
 * fills the item panel and stores the chosen card index and its craft and upgrade amounts.
 * BuyPowerfulItem, CraftPowerfulItem or UpgradePowerfulItem then sets one mode flag and fills the
 * transaction panel with the price. CompleteTransaction reads those flags and stored amounts: it
 * checks the player's stock, deducts the cost, then unlocks the item or raises the facility level.
 * It also updates star challenge counters and refreshes the accessory panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Acts on the mode chosen by the last opening method: isBuy, then isCraft, then isUpgrade, in
    /// that order, so only the first flag that is set counts. Within each mode, isStardium picks a
    /// power item or a facility, and refAccessoryClick.inClub picks club or personal facilities. A
    /// shortage leaves the game data unchanged and either opens the insufficient-item panel or
    /// jumps to a resource screen. A success deducts the cost, applies the effect and closes the
    /// transaction panel.
    /// </summary>
    public void CompleteTransaction()
    {

        // Buying is paid in cash only, with the price that the opening method left in
        // tmpAmountGold.
        if (isBuy)
        {
            // If cash is short, the shop opens and the method returns before anything is deducted
            // or unlocked. Equal cash is enough: 100 cash against a price of 100 leaves 0.
            if (instance.gameData.cash < tmpAmountGold)
            {
                EventController.instance.ShopPanelPress();
                return;

            }
               
            else instance.gameData.cash -= tmpAmountGold;

            // The cash change has to reach the menu display, so the menu is refreshed here before
            // any of the branches run.
            EventController.instance.UpdateUIsMenu();
            // A power item, or a club facility; a personal facility takes the else branch below.
            // Club facilities and personal facilities keep separate level arrays, and
            // refAccessoryClick.inClub, read only for facilities, picks which one the purchase goes to.
            if (!isStardium || EventController.instance.refAccessoryClick.inClub)
            {
                // A power-item purchase unlocks the card at tmpIndexPowerItem, which
                // ShowInfoPowerulItem stored when the panel was opened.
                if (!isStardium)
                { 
                
                        gameData.unlockedPowerItem[tmpIndexPowerItem] = true;
                        
                    // Adds one to the star challenge counter that matches the card's level and
                    // tells that challenge to refresh. Level 0, shown to the player as "level 1",
                    // counts as one star, and Star.Two to Star.Six count as two to six stars. The
                    // craft and upgrade branches repeat this same block after they unlock a card.
                    if ((int)Generation.instance.powerItemCards[tmpIndexPowerItem].level == 0)
                    {
                        instance.gameData.challenge.powerfulOneStar.number += 1;
                        GettingBetterOneStar_Challenges.instance.updateNoticing.Invoke();  

                    }
                    if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == PowerItemInterface.Star.Two)
                    {

                        instance.gameData.challenge.powerfulTwoStar.number += 1;
                        GettingBetterTwoStar_Challenges.instance.updateNoticing.Invoke();
                    }
                    if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == PowerItemInterface.Star.Three)
                    {


                        instance.gameData.challenge.powerfulThreeStar.number += 1;
                        GettingBetterThreeStar_Challenges.instance.updateNoticing.Invoke();
                    }
                    if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == PowerItemInterface.Star.Four)
                    {

                        instance.gameData.challenge.powerfulFourStar.number += 1;
                        GettingBetterFourStar_Challenges.instance.updateNoticing.Invoke();
                    }
                    if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == PowerItemInterface.Star.Five)
                    {

                        instance.gameData.challenge.powerfulFiveStar.number += 1;
                        GettingBetterFiveStar_Challenges.instance.updateNoticing.Invoke();
                    }
                    if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == PowerItemInterface.Star.Six)
                    {
                        instance.gameData.challenge.powerfulSixStar.number += 1;
                        GettingBetterSixStar_Challenges.instance.updateNoticing.Invoke();
                    }
                    // The refresh runs after the unlock, so the slots redraw with the new card.
                    // Both the info panel and the transaction panel are then closed.
                    UpdateAllAccessories();
                    infoPowerfulItemPanel.transform.parent.gameObject.SetActive(false);
                    transactionPanel.gameObject.SetActive(false);
                }
                else
                {
                    
                    transactionPanel.gameObject.SetActive(false);
                    // The club bonus helpers run before the level in club.Ls is raised. After
                    // that, Start and UpdateAfterComplete redraw the clicked facility from its new
                    // level.
                    EventController2.instance.AddBonusUpgradeClubStadium();
                    EventController2.instance.UpdateBosnusClubStadium1();
                    EventController2.instance.UpdateBosnusClubStadium2();
                    EventController2.instance.UpdateNowBonusClubStadium();
                    // club.Ls holds club facility levels, indexed by the clicked facility's type.
                    gameData.club.Ls[(int)EventController.instance.refAccessoryClick.type] += 1; 
                    EventController.instance.refAccessoryClick.Start();
                    EventController.instance.refAccessoryClick.UpdateAfterComplete();
                    // The club data is saved right away on this path. The personal-facility path
                    // below changes falcilitiesLevel without calling a save here.
                    instance.SaveClub();

                }
            }
            else
            {
                // A personal facility upgrade raises falcilitiesLevel for the clicked type. Start
                // and Press then rebuild and reopen that facility's view.
                infoPowerfulItemPanel.transform.parent.gameObject.SetActive(false);
                transactionPanel.gameObject.SetActive(false);
                EventController2.instance.AddBonusUpgradePersonalStadium();
                gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]++;
                EventController.instance.refAccessoryClick.Start();
                EventController.instance.refAccessoryClick.Press();
            }

        }
        else if (isCraft)
        {

            // Crafting a power item costs one craft material. The material is chosen from the
            // card's name enum value.
            if (!isStardium)
            {
                // Only the last digit of the name's enum value picks the material slot. For
                // example, a value of 23 uses craftAmount[3] and the sprite "material/Craft/3".
                int type = ((int)Generation.instance.powerItemCards[tmpIndexPowerItem].name) % 10;
                // When the stock is short, nothing is deducted or unlocked. Instead the
                // insufficient-item panel shows what is missing and what that shortfall costs in
                // gold.
                if (instance.gameData.craftAmount[type] < tmpCraftAmount)
                {

                    insufficentItem.gameObject.SetActive(true);
                    // The price is the shortfall times costPerItem. For example, a need of 5 with
                    // 2 in stock leaves 3 short, and at a costPerItem of 10 that shows 30.
                    insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().text = ((-instance.gameData.craftAmount[type] + tmpCraftAmount) * costPerItem).ToString();
                    // The same price is kept in tmpAmountGold, so it stays available after this
                    // method returns.
                    tmpAmountGold = (-instance.gameData.craftAmount[type] + tmpCraftAmount) * costPerItem;

                    // The insufficient panel has a one-material slot (child 1) and a two-material
                    // slot (child 2). Power items use only the one-material slot, so the other is
                    // hidden.
                    insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(false);
                    insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(true);

                    insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().sprite = LoadSpriteCraft(type);
                    insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).GetChild(1).GetComponent<Text>().text = (-instance.gameData.craftAmount[type] + tmpCraftAmount).ToString();

                }
                else
                {
                    // The material is deducted first. The card is then unlocked and counted for
                    // its star challenge, exactly as in the buy branch.
                    instance.gameData.craftAmount[type] -= tmpCraftAmount;


                    infoPowerfulItemPanel.transform.parent.gameObject.SetActive(false);
                    gameData.unlockedPowerItem[tmpIndexPowerItem] = true;
                    if ((int)Generation.instance.powerItemCards[tmpIndexPowerItem].level == 0)
                    {
                        instance.gameData.challenge.powerfulOneStar.number += 1;
                        GettingBetterOneStar_Challenges.instance.updateNoticing.Invoke();

                    }
                    if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == PowerItemInterface.Star.Two)
                    {

                        instance.gameData.challenge.powerfulTwoStar.number += 1;
                        GettingBetterTwoStar_Challenges.instance.updateNoticing.Invoke();
                    }
                    if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == PowerItemInterface.Star.Three)
                    {


                        instance.gameData.challenge.powerfulThreeStar.number += 1;
                        GettingBetterThreeStar_Challenges.instance.updateNoticing.Invoke();
                    }
                    if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == PowerItemInterface.Star.Four)
                    {

                        instance.gameData.challenge.powerfulFourStar.number += 1;
                        GettingBetterFourStar_Challenges.instance.updateNoticing.Invoke();
                    }
                    if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == PowerItemInterface.Star.Five)
                    {

                        instance.gameData.challenge.powerfulFiveStar.number += 1;
                        GettingBetterFiveStar_Challenges.instance.updateNoticing.Invoke();
                    }
                    if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == PowerItemInterface.Star.Six)
                    {
                        instance.gameData.challenge.powerfulSixStar.number += 1;
                        GettingBetterSixStar_Challenges.instance.updateNoticing.Invoke();
                    }
                    UpdateAllAccessories();
                    transactionPanel.gameObject.SetActive(false);
                }
            }
            else
            {
                // Facility crafting needs two materials, indexed by the fields type and type2 with
                // amounts tmpCraftAmount and tmpCraftAmount2. These fields are not the local type
                // declared in the power-item branch. Personal facilities draw both materials from
                // craftAmount.
                if (!EventController.instance.refAccessoryClick.inClub)
                {
                    // One short material is enough to block the whole craft. Neither material is
                    // deducted unless both are covered.
                    if (instance.gameData.craftAmount[type] < tmpCraftAmount || instance.gameData.craftAmount[type2] < tmpCraftAmount2)
                    {
                        insufficentItem.gameObject.SetActive(true);
                        // Each missing count is zero when that material is covered. For example,
                        // needs of 4 and 6 against stocks of 5 and 2 give 0 and 4, so the price is
                        // 4 times costPerItem.
                        int numberInsufficent = instance.gameData.craftAmount[type] < tmpCraftAmount ? -instance.gameData.craftAmount[type] + tmpCraftAmount : 0;
                        int numberInsufficent2 = instance.gameData.craftAmount[type2] < tmpCraftAmount2 ? -instance.gameData.craftAmount[type2] + tmpCraftAmount2 : 0;
                        insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().text = ((numberInsufficent + numberInsufficent2) * costPerItem).ToString();
                        tmpAmountGold = (numberInsufficent + numberInsufficent2) * costPerItem;

                        // Here the two-material slot replaces the one-material slot. Each sprite
                        // and missing count is written to a fixed child index, so reordering those
                        // children in the scene would break this.
                        insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(false);
                        insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(true);


                        insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(0).GetComponent<Image>().sprite = LoadSpriteCraft(type);
                        insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(1).GetComponent<Text>().text = numberInsufficent.ToString();

                        insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(2).GetComponent<Image>().sprite = LoadSpriteCraft(type2);
                        insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(3).GetComponent<Text>().text = (numberInsufficent2).ToString();

                    }
                    else
                    {
                        // Both materials are deducted. The personal facility level then rises by
                        // one, and the bonus display is refreshed after the view rebuilds.
                        instance.gameData.craftAmount[type] -= tmpCraftAmount;
                        instance.gameData.craftAmount[type2] -= tmpCraftAmount2;



                        infoPowerfulItemPanel.transform.parent.gameObject.SetActive(false);
                        transactionPanel.gameObject.SetActive(false);
                        EventController2.instance.AddBonusUpgradePersonalStadium();
                        gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type] += 1;

                        EventController.instance.refAccessoryClick.Start();
                        EventController.instance.refAccessoryClick.Press();
                        EventController2.instance.UpdateNowBonusPersonalStadium();




                    }
                }
                else
                {

                    // Club crafting draws from club.As instead of craftAmount. Craft materials sit
                    // at indices 0 to 9, found with % 10, while club upgrade materials sit at
                    // indices 10 to 19.
                    if (instance.gameData.club.As[type % 10] < tmpCraftAmount || instance.gameData.club.As[type2 % 10] < tmpCraftAmount2)
                    {
                        insufficentItem.gameObject.SetActive(true);
                        int numberInsufficent = instance.gameData.club.As[type % 10] < tmpCraftAmount ? -instance.gameData.club.As[type % 10] + tmpCraftAmount : 0;
                        int numberInsufficent2 = instance.gameData.club.As[type2 % 10] < tmpCraftAmount2 ? -instance.gameData.club.As[type2 % 10] + tmpCraftAmount2 : 0;
                        insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().text = ((numberInsufficent + numberInsufficent2) * costPerItem).ToString();
                        tmpAmountGold = (numberInsufficent + numberInsufficent2) * costPerItem;

                        insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(false);
                        insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(true);

                        insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(0).GetComponent<Image>().sprite = LoadSpriteCraft(type);
                        insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(1).GetComponent<Text>().text = (numberInsufficent).ToString();


                        insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(2).GetComponent<Image>().sprite = LoadSpriteCraft(type2);
                        insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(3).GetComponent<Text>().text = (numberInsufficent2).ToString();

                    }
                    else
                    {

                        // Deducts both club stocks. The level change then follows the same bonus,
                        // level, redraw and save order as the club purchase above.
                        instance.gameData.club.As[type % 10] -= tmpCraftAmount;
                        instance.gameData.club.As[type2 % 10] -= tmpCraftAmount2;


                        transactionPanel.gameObject.SetActive(false);
                        EventController2.instance.AddBonusUpgradeClubStadium();
                        EventController2.instance.UpdateBosnusClubStadium1();
                        EventController2.instance.UpdateBosnusClubStadium2();
                        EventController2.instance.UpdateNowBonusClubStadium();
                        gameData.club.Ls[(int)EventController.instance.refAccessoryClick.type] += 1;

                        EventController.instance.refAccessoryClick.Start();
                        EventController.instance.refAccessoryClick.UpdateAfterComplete();
                        instance.SaveClub();
                    }
                }

            }
        }
        else if (isUpgrade)
        {

            // Upgrading a power item follows the craft path, but the amount is tmpUpgradeAmount,
            // which ShowInfoPowerulItem lowers for cards whose earlier version is already
            // unlocked.
            if (!isStardium)
            {
                int type = ((int)Generation.instance.powerItemCards[tmpIndexPowerItem].name) % 10;
                // A shortage shows the same one-material insufficient panel as crafting does,
                // priced from the upgrade amount.
                if (instance.gameData.craftAmount[type] < tmpUpgradeAmount)
                {

                    insufficentItem.gameObject.SetActive(true);
                    insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().text = ((-instance.gameData.craftAmount[type] + tmpUpgradeAmount) * costPerItem).ToString();
                    tmpAmountGold = (-instance.gameData.craftAmount[type] + tmpUpgradeAmount) * costPerItem;

                    insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(false);
                    insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(true);

                    insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().sprite = LoadSpriteCraft(type);
                    insufficentItem.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).GetChild(1).GetComponent<Text>().text = (-instance.gameData.craftAmount[type] + tmpUpgradeAmount).ToString();

                }
                else
                {

                    // The upgrade also ends by unlocking the card at tmpIndexPowerItem and
                    // counting its star level, the same as a purchase.
                    instance.gameData.craftAmount[type] -= tmpUpgradeAmount;

                    infoPowerfulItemPanel.transform.parent.gameObject.SetActive(false);
                    gameData.unlockedPowerItem[tmpIndexPowerItem] = true;
                    if ((int)Generation.instance.powerItemCards[tmpIndexPowerItem].level == 0)
                    {
                        instance.gameData.challenge.powerfulOneStar.number += 1;
                        GettingBetterOneStar_Challenges.instance.updateNoticing.Invoke();

                    }
                    if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == PowerItemInterface.Star.Two)
                    {

                        instance.gameData.challenge.powerfulTwoStar.number += 1;
                        GettingBetterTwoStar_Challenges.instance.updateNoticing.Invoke();
                    }
                    if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == PowerItemInterface.Star.Three)
                    {


                        instance.gameData.challenge.powerfulThreeStar.number += 1;
                        GettingBetterThreeStar_Challenges.instance.updateNoticing.Invoke();
                    }
                    if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == PowerItemInterface.Star.Four)
                    {

                        instance.gameData.challenge.powerfulFourStar.number += 1;
                        GettingBetterFourStar_Challenges.instance.updateNoticing.Invoke();
                    }
                    if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == PowerItemInterface.Star.Five)
                    {

                        instance.gameData.challenge.powerfulFiveStar.number += 1;
                        GettingBetterFiveStar_Challenges.instance.updateNoticing.Invoke();
                    }
                    if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == PowerItemInterface.Star.Six)
                    {
                        instance.gameData.challenge.powerfulSixStar.number += 1;
                        GettingBetterSixStar_Challenges.instance.updateNoticing.Invoke();
                    }
                    UpdateAllAccessories();
                    transactionPanel.gameObject.SetActive(false);
                }
            }
            else
            {
                // Personal facility upgrades spend materialAmount, not craftAmount. A shortage
                // opens the shop directly instead of the insufficient panel.
                if (!EventController.instance.refAccessoryClick.inClub)
                {
                    if (instance.gameData.materialAmount[type] < tmpCraftAmount || instance.gameData.materialAmount[type2] < tmpCraftAmount2)
                    {
                        EventController.instance.ShopPanelPress();
                        return;

                    }
                    else
                    {

                        instance.gameData.materialAmount[type] -= tmpCraftAmount;
                        instance.gameData.materialAmount[type2] -= tmpCraftAmount2;


                        infoPowerfulItemPanel.transform.parent.gameObject.SetActive(false);
                        EventController2.instance.AddBonusUpgradePersonalStadium();
                        transactionPanel.gameObject.SetActive(false);
                        gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type] += 1;

                        EventController.instance.refAccessoryClick.Start();
                        EventController.instance.refAccessoryClick.Press();
                        EventController2.instance.UpdateNowBonusPersonalStadium();
                    }
                }
                else
                {
                    // Club upgrade materials are the upper half of club.As: a type ending in 3
                    // uses index 13. A shortage opens the club resource screen and returns without
                    // deducting anything.
                    if (instance.gameData.club.As[(type % 10) + 10] < tmpCraftAmount || instance.gameData.club.As[(type2 % 10) + 10] < tmpCraftAmount2)
                    {
                        EventController2.instance.RecourcesPress2();
                        return;
                    }
                    else
                    {

                        // Both club stocks are deducted before the level rises, and the club is
                        // saved after the facility redraws.
                        instance.gameData.club.As[(type % 10) + 10] -= tmpCraftAmount;
                        instance.gameData.club.As[(type2 % 10) + 10] -= tmpCraftAmount2;


                        transactionPanel.gameObject.SetActive(false);
                        EventController2.instance.AddBonusUpgradeClubStadium();
                        EventController2.instance.UpdateBosnusClubStadium1();
                        EventController2.instance.UpdateBosnusClubStadium2();
                        EventController2.instance.UpdateNowBonusClubStadium();
                        gameData.club.Ls[(int)EventController.instance.refAccessoryClick.type] += 1;
                        Debug.Log(gameData.club.Ls[(int)EventController.instance.refAccessoryClick.type] + " increased! ");
                        EventController.instance.refAccessoryClick.Start();
                        EventController.instance.refAccessoryClick.UpdateAfterComplete();
                        instance.SaveClub();
                    }
                }
            }

        }




    }




    /// <summary>
    /// Passes the current club data to SaveClubInfo. The club branches of CompleteTransaction call
    /// this after every level change.
    /// </summary>
    public void SaveClub()
    {
        SaveClubInfo(gameData.club);
    }




    /// <summary>
    /// Opens the transaction panel in buy mode for the card at tmpIndexPowerItem, so
    /// ShowInfoPowerulItem must have set that index first. ResetTransactionVar runs before the flag
    /// is set, so earlier modes do not stay active.
    /// </summary>
    public void BuyPowerfulItem()
    {
        ResetTransactionVar();
        isBuy = true;
        isStardium = false;
        transactionPanel.gameObject.SetActive(true);
        // The header text is the only visible difference between the three modes. The cost area
        // below it is switched to match.
        transactionPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "BUY";
        if (!isStardium)
        {
            // All three cost slots are hidden first, and only the gold slot is shown again. This
            // way a slot left visible by an earlier mode does not remain on screen.
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(true);
            // The card's gold cost is stored in tmpAmountGold, because CompleteTransaction
            // compares cash against that field and not against the card.
            tmpAmountGold = Generation.instance.powerItemCards[tmpIndexPowerItem].goldCost;
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().text =
            Generation.instance.powerItemCards[tmpIndexPowerItem].goldCost.ToString();
        }
        else
        {
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(true);
            tmpAmountGold = EventController.instance.refAccessoryClick.accessoryLvl[instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]].cost;
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().text = tmpAmountGold.ToString();
        }
    }




    /// <summary>
    /// Opens the transaction panel in upgrade mode and shows the one material the upgrade needs. It
    /// reads tmpIndexPowerItem and tmpUpgradeAmount, which ShowInfoPowerulItem sets.
    /// </summary>
    public void UpgradePowerfulItem()
    {
        ResetTransactionVar();
        isUpgrade = true;
        isStardium = false;
        transactionPanel.gameObject.SetActive(true);
        transactionPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "UPGRADE";
        if (!isStardium)
        {

            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(true);

            // The material sprite comes from the same name % 10 rule that CompleteTransaction uses
            // to pick the craftAmount slot. This keeps the icon and the charged material the same.
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().sprite = LoadSpriteCraft(((int)Generation.instance.powerItemCards[tmpIndexPowerItem].name) % 10);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).GetChild(1).GetComponent<Text>().text = tmpUpgradeAmount.ToString();
        }
        else
        {
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(true);
            tmpAmountGold = EventController.instance.refAccessoryClick.accessoryLvl[instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]].cost;
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().text = tmpAmountGold.ToString();
        }


    }




    /// <summary>
    /// Opens the transaction panel in craft mode. The full amount1 of the card, stored as
    /// tmpCraftAmount by ShowInfoPowerulItem, is shown next to its material.
    /// </summary>
    public void CraftPowerfulItem()
    {
        ResetTransactionVar();
        isCraft = true;
        isStardium = false;
        transactionPanel.gameObject.SetActive(true);
        transactionPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "CRAFT";
        if (!isStardium)
        {

            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(true);

            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().sprite = LoadSpriteCraft(((int)Generation.instance.powerItemCards[tmpIndexPowerItem].name) % 10);
            // The amount shown here is the same tmpCraftAmount that CompleteTransaction later
            // checks against craftAmount.
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).GetChild(1).GetComponent<Text>().text = tmpCraftAmount.ToString();
        }
        else
        {
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(false);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(true);

            tmpAmountGold = EventController.instance.refAccessoryClick.accessoryLvl[instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]].cost;
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().text = tmpAmountGold.ToString();
        }

    }





    /// <summary>
    /// Looks through the cards before index for an unlocked card with the same name. It returns
    /// that card's amount1, or -1 if there is none, so index 0 always gives -1.
    /// </summary>
    public int FindAmountCrafted(int index)
    {
        int index2 = -1;
        // When several earlier cards match, the last match wins. If cards 1 and 3 share a name
        // with card 5 and both are unlocked, card 3's amount1 is returned.
        for (int i = 0; i < index; i++)
        {
            if ((Generation.instance.powerItemCards[i].name == Generation.instance.powerItemCards[index].name && gameData.unlockedPowerItem[i]))
            {
                index2 = i;
            }
        }
        // The sentinel -1 is replaced by the card's amount only when a match was found. Callers
        // test for -1 to mean "no earlier version owned".
        if (index2 != -1)
        {
            index2 = Generation.instance.powerItemCards[index2].amount1;
        }
        return index2;
    }



    /// <summary>
    /// Loads a sprite from a Resources folder, with the index as the file name. Resources.Load
    /// returns null when no such asset exists.
    /// </summary>
    public Sprite LoadSpriteUpgrade(int index)
    {
        return Resources.Load<Sprite>("material/Upgrade/" + index);
    }

    /// <summary>
    /// Craft material icons are named by the material slot, 0 to 9, which matches the name % 10
    /// value that callers pass in.
    /// </summary>
    public Sprite LoadSpriteCraft(int index)
    {
        return Resources.Load<Sprite>("material/Craft/" + index);
    }





    /// <summary>
    /// Fills the item info panel for card index and records the amounts that the later transaction
    /// methods use. It must run before BuyPowerfulItem, CraftPowerfulItem or UpgradePowerfulItem,
    /// because they read tmpIndexPowerItem.
    /// </summary>
    public void ShowInfoPowerulItem(int index)
    {
        infoPowerfulItemPanel.transform.parent.gameObject.SetActive(true);
        tmpIndexPowerItem = index;
        // Levels are stored from 0, so a card at level 2 shows as "[level 3]".
        infoPowerfulItemPanel.transform.GetChild(0).GetComponent<Text>().text = EventController.instance.FormatFromEnum(Generation.instance.powerItemCards[index].name.ToString()) + " [level " + ((int)Generation.instance.powerItemCards[index].level + 1) + "]";
        // bonusRating is stored in tenths: a value of 25 shows as "Rating: +2.5".
        infoPowerfulItemPanel.transform.GetChild(1).GetComponent<Text>().text = "Rating: +" + (Generation.instance.powerItemCards[index].bonusRating * 0.1f).ToString("0.0");
        infoPowerfulItemPanel.transform.GetChild(2).GetComponent<PowerItem>().index = index;
        infoPowerfulItemPanel.transform.GetChild(2).GetComponent<PowerItem>().GetAvatar();

        GameObject recourcesPanel = infoPowerfulItemPanel.transform.GetChild(3).gameObject;
        // Child 3 of the resources panel, the owned-state row, is hidden first. It is switched
        // back on only for unlocked cards.
        recourcesPanel.transform.GetChild(3).gameObject.SetActive(false);

        // An unlocked card shows only that row. The craft and upgrade amounts are not recomputed,
        // so tmpCraftAmount and tmpUpgradeAmount keep their previous values.
        if (instance.gameData.unlockedPowerItem[index])
        {
            recourcesPanel.transform.GetChild(3).gameObject.SetActive(true);
            recourcesPanel.transform.GetChild(0).gameObject.SetActive(false);
            recourcesPanel.transform.GetChild(1).gameObject.SetActive(false);
            recourcesPanel.transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            recourcesPanel.transform.GetChild(0).gameObject.SetActive(true);
            recourcesPanel.transform.GetChild(1).gameObject.SetActive(true);
            recourcesPanel.transform.GetChild(2).gameObject.SetActive(true);
            // With no earlier version owned, only the craft row (child 1) is shown. Otherwise only
            // the upgrade row (child 0) is shown, with its reduced amount.
            int amountCrafted = FindAmountCrafted(index);
            // The -1 sentinel is turned into 0 so that the subtraction below gives the full
            // amount1.
            if (amountCrafted == -1)
            {
                recourcesPanel.transform.GetChild(0).gameObject.SetActive(false);
                recourcesPanel.transform.GetChild(1).gameObject.SetActive(true);
                amountCrafted = 0;
            }
            else
            {

                // Example: a card with amount1 30 whose earlier unlocked version has amount1 10
                // shows an upgrade cost of 20.
                recourcesPanel.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = (Generation.instance.powerItemCards[index].amount1 - amountCrafted).ToString();
                recourcesPanel.transform.GetChild(0).gameObject.SetActive(true);
                recourcesPanel.transform.GetChild(1).gameObject.SetActive(false);
            }


            recourcesPanel.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = LoadSpriteCraft((int)Generation.instance.powerItemCards[index].name % 10);
            // This difference becomes the upgrade cost that UpgradePowerfulItem shows and
            // CompleteTransaction charges.
            tmpUpgradeAmount = Generation.instance.powerItemCards[index].amount1 - amountCrafted;



            recourcesPanel.transform.GetChild(1).GetChild(2).GetComponent<Text>().text = Generation.instance.powerItemCards[index].amount1.ToString();
            recourcesPanel.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = LoadSpriteCraft((int)Generation.instance.powerItemCards[index].name % 10);

            // Crafting always costs the card's full amount1, whether or not an earlier version is
            // owned.
            tmpCraftAmount = Generation.instance.powerItemCards[index].amount1;


            // The gold text turns red when gameData.gold is below goldCost and white when it is
            // equal or above.
            if (instance.gameData.gold >= Generation.instance.powerItemCards[index].goldCost)
            {
                recourcesPanel.transform.GetChild(2).GetChild(2).GetComponent<Text>().text = ColorText("#FFF", Generation.instance.powerItemCards[index].goldCost.ToString());
            }
            else
            {
                recourcesPanel.transform.GetChild(2).GetChild(2).GetComponent<Text>().text = ColorText("red", Generation.instance.powerItemCards[index].goldCost.ToString());
            }


        }
        // The gold row (child 2) ends hidden in both cases, after its text has been set.
        recourcesPanel.transform.GetChild(2).gameObject.SetActive(false);
        
         // The layout is rebuilt right away so the panel's size matches the rows just shown or
         // hidden in this frame.
         LayoutRebuilder.ForceRebuildLayoutImmediate(infoPowerfulItemPanel.transform.GetComponent<RectTransform>());
    }



    /// <summary>
    /// Redraws every accessory slot after an unlock. Both accessoriesPanel and
    /// accessoriesProfilePanel need at least maxAccessories children, because GetChild throws on a
    /// missing index.
    /// </summary>
    public void UpdateAllAccessories()
    {
        for (int i = 0; i < maxAccessories; i++)
        {


            accessoriesPanel.transform.GetChild(i).gameObject.SetActive(true);
            // Start is called directly so that each PowerItem re-reads its state. Only the first
            // panel's slots are also activated.
            accessoriesPanel.transform.GetChild(i).GetComponent<PowerItem>().Start();
            accessoriesProfilePanel.transform.GetChild(i).GetComponent<PowerItem>().Start();

        }

        // The entry animation plays only while the profile or materials panel is visible in the
        // hierarchy.
        if (profilePanel.activeInHierarchy || EventController.instance.materialsPanel.activeInHierarchy)
            AnimateMainAccessories();
        
       
        

        // Every child of allAccessoriesPanel reloads its avatar, however many children there are,
        // so the catalogue reflects the new unlock.
        for (int i = 0; i < allAccessoriesPanel.transform.childCount; i++)
        {
            allAccessoriesPanel.transform.GetChild(i).GetComponent<PowerItem>().GetAvatar();
        }
        EventController.instance.UpdateUIsMenu();

    }




    /// <summary>
    /// Starts the staggered slot animation and calls PlayAccessoriesNumberOfTime(2) immediately.
    /// That call does not wait for the coroutine to finish.
    /// </summary>
    public void AnimateMainAccessories()
    {
        StartCoroutine(AnimateMainAccessoriesCR());
        PlayAccessoriesNumberOfTime(2);
    }


    /// <summary>
    /// Plays "InitPW" on slot i of both panels together, then waits 0.15 seconds before the next
    /// slot. With six slots, the last one starts 0.75 seconds after the first.
    /// </summary>
    IEnumerator AnimateMainAccessoriesCR()
    {
        for (int i = 0; i < maxAccessories; i++)
        {
            accessoriesPanel.transform.GetChild(i).GetChild(0).GetComponent<Animator>().Play("InitPW");
            accessoriesProfilePanel.transform.GetChild(i).GetChild(0).GetComponent<Animator>().Play("InitPW");
            // The delay is in scaled time, so a time scale of 0 holds the sequence at the current
            // slot.
            yield return new WaitForSeconds(0.15f);
        }
    }




}
