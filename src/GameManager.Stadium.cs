/*
 * Runs the menu side of a tennis game's rankings, leagues, tactic decks, power items and stadium
 * facilities, as part of GameManager. Each panel-open method pushes its matching close method onto
 * the shared actions list, and each close method removes itself from that list again. Stadium work
 * happens in two steps. CraftStadium, UpgradeStadium or BuyStadium first reads the facility held
 * in EventController.refAccessoryClick and stores a pending transaction: the mode flags, the two
 * material types, their amounts and a gold cost. CompleteTransaction2 later reads those same
 * fields to charge the player and raise the personal or club facility level, so one of the three
 * prepare calls must come first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Database;
using UnityEngine.Advertisements;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Copies deskTactics slot by slot into the deck selected by nrDesk (1, 2 or 3). Any other
    /// nrDesk value copies nothing. The loop covers maxNumCardDesk entries, so deskTactics and the
    /// target deck must each hold at least that many. Each deck keeps its own array object; only
    /// the elements are assigned.
    /// </summary>
    public void AssignEquipped()
    {
        if (gameData.nrDesk == 1)
        {
            for (int i = 0; i < maxNumCardDesk; i++)
            {
                gameData.desk1[i] = gameData.deskTactics[i];
            }
        }
        else if (gameData.nrDesk == 2)
        {
            for (int i = 0; i < maxNumCardDesk; i++)
            {
                gameData.desk2[i] = gameData.deskTactics[i];
            }

        }
        else if (gameData.nrDesk == 3)
        {
            for (int i = 0; i < maxNumCardDesk; i++)
            {
                gameData.desk3[i] = gameData.deskTactics[i];
            }
        }
    }

    /// <summary>
    /// Works on the second block of equippedPanel children, indexes maxNumCardDesk to
    /// 2*maxNumCardDesk-1. With maxNumCardDesk 8 that is children 8 to 15. Each one is activated,
    /// and the TacticCard on its sixth child (index 5) has Start called directly so it redraws. The
    /// panel therefore needs at least twice maxNumCardDesk children.
    /// </summary>
    public void UpdateEquippedPanel()
    {
        for (int i = 0; i < maxNumCardDesk; i++)
        {
            equippedPanel.transform.GetChild(i + maxNumCardDesk).gameObject.SetActive(true);
            equippedPanel.transform.GetChild(i + maxNumCardDesk).transform.GetChild(5).GetComponent<TacticCard>().Start();

        }
    }
    /// <summary>
    /// Because of the null check, this can run from the actions list even when no tap panel was
    /// assigned. It always removes itself, so it runs at most once per registration.
    /// </summary>
    public void DeactivePanelTap()
    {
        if (tmpPanelTap != null)
        {
            tmpPanelTap.gameObject.SetActive(false);
        }
        actions.Remove(DeactivePanelTap);
    }
    /// <summary>
    /// Opens the world leaderboard on tab 0 with the player's own rank shown. It registers
    /// DeactiveLeaderboard, so the leaderboard is closed through the same back path as the other
    /// panels.
    /// </summary>
    public void WorldRankingPress()
    {
        isShowingllRanking = true;
        isShowRankMe = true;
        llRanking.gameObject.SetActive(true);
        SwitchShowRank(0);
        actions.AddLast(DeactiveLeaderboard);
    }
    public void LeaguePress()
    {
        // Outside the editor, the league opens again only while EventController3 reports it open.
        // The very first open always gets through, because openedChampionLeague is still false; it
        // is set true at the end of this method.
        if (!Application.isEditor && instance.gameData.openedChampionLeague && !EventController3.instance.isOpenChampionLeague())
        {
return;
        }
        EventController2.instance.leaguePanel.gameObject.SetActive(true);
        isShowRankLeagueMe = true;
        isShowingllLeagueRanking = true;
        showWhichLeague = -1;
        SwitchShowRankLeague(0);
        actions.AddLast(DeactiveLeague);
        instance.gameData.openedChampionLeague = true;

    }
    /// <summary>
    /// Hides the main canvas while last week's league is shown. DeactiveLeagueLastWeek turns the
    /// canvas back on.
    /// </summary>
    public void LastWeekLeaguePress()
    {
        EventController.instance.mainCanvas.gameObject.SetActive(false);
        isShowRankLeagueMeLastWeek = true;
        isShowingllLeagueRanking = true;
        EventController2.instance.leaguePanelLastWeek.gameObject.SetActive(true);
        SwitchShowRankLeagueLastWeek(0);
        actions.AddLast(DeactiveLeagueLastWeek);
    }

    /// <summary>
    /// Closes the weekly league panel and re-enables the main canvas. It also removes itself from
    /// actions, so a later back press does not call it again.
    /// </summary>
    public void DeactiveLeague()
    {
        EventController2.instance.leaguePanel.gameObject.SetActive(false);
        EventController.instance.mainCanvas.gameObject.SetActive(true);
        actions.Remove(DeactiveLeague);

        // Drops the references to the league ranking lists when the panel closes, and detaches
        // the boards' listeners (the queries the subscribe methods built), so that reopening
        // subscribes each board once again instead of adding a second listener.
        EventController2.instance.llGlobal = EventController2.instance.llLocal = EventController2.instance.llAmerica = EventController2.instance.llAsia = EventController2.instance.llOceana = EventController2.instance.llEurope = EventController2.instance.llAfrica = null;
        EventController2.instance.llClubGlobal = EventController2.instance.llClubAsia = EventController2.instance.llClubAmerica = EventController2.instance.llClubAsia = EventController2.instance.llClubEurope = EventController2.instance.llClubOceana = EventController2.instance.llClubAfrica = EventController2.instance.llClubLocal = null;
        // Each query is rebuilt from the same path, "winning" ordering and 100-entry limit used
        // for the league boards. The country key comes from gameData.myCountry at the moment of
        // closing.
        DatabaseReference db = getDBRmessage();
        db.Child("ThisWeekU").OrderByChild("winning").LimitToLast(100).ValueChanged -= HandleGlobalLeagueChange;
        db.Child("ThisWeekUCountry").Child("" + gameData.myCountry).OrderByChild("winning").LimitToLast(100).ValueChanged -= HandleUserLeagueCountryValueChanged;
        db.Child("ThisWeekUContinent").Child("" + Continent.America).OrderByChild("winning").LimitToLast(100).ValueChanged -= HandleRankAmericaValueChangedLeague;
        db.Child("ThisWeekUContinent").Child("" + Continent.Asia).OrderByChild("winning").LimitToLast(100).ValueChanged -= HandleRankAsiaValueChangedLeague;
        db.Child("ThisWeekUContinent").Child("" + Continent.Europe).OrderByChild("winning").LimitToLast(100).ValueChanged -= HandleRankEuropeValueChangedLeague;
        db.Child("ThisWeekUContinent").Child("" + Continent.Oceania).OrderByChild("winning").LimitToLast(100).ValueChanged -= HandleRankOceaniaValueChangedLeague;
        db.Child("ThisWeekUContinent").Child("" + Continent.Africa).OrderByChild("winning").LimitToLast(100).ValueChanged -= HandleRankAfricaValueChangedLeague;
        db.Child("ThisWeekT").OrderByChild("winning").LimitToLast(100).ValueChanged -= HandleRankTeamGlobalValueChangedLeague;
        // The club's country board is keyed by gameData.club.region, so it is only touched when
        // the player has joined a club.
        if (gameData.joinedClubs)
        {
            db.Child("ThisWeekTCountry").Child("" + gameData.club.region).OrderByChild("winning").LimitToLast(100).ValueChanged -= HandleRankTeamLocalValueChangedLeague;
        }
        db.Child("ThisWeekTContinent").Child("" + Continent.America).OrderByChild("winning").LimitToLast(100).ValueChanged -= HandleRankTeamAmericaValueChangedLeague;
        db.Child("ThisWeekTContinent").Child("" + Continent.Asia).OrderByChild("winning").LimitToLast(100).ValueChanged -= HandleRankTeamAsiaValueChangedLeague;
        db.Child("ThisWeekTContinent").Child("" + Continent.Europe).OrderByChild("winning").LimitToLast(100).ValueChanged -= HandleRankTeamEuropeValueChangedLeague;
        db.Child("ThisWeekTContinent").Child("" + Continent.Oceania).OrderByChild("winning").LimitToLast(100).ValueChanged -= HandleRankTeamOceaniaValueChangedLeague;
        db.Child("ThisWeekTContinent").Child("" + Continent.Africa).OrderByChild("winning").LimitToLast(100).ValueChanged -= HandleRankTeamAfricaValueChangedLeague;
    }
    /// <summary>
    /// Only hides the panel, restores the main canvas and unregisters itself. No listeners are
    /// touched here.
    /// </summary>
    public void DeactiveLeagueLastWeek()
    {
        EventController2.instance.leaguePanelLastWeek.gameObject.SetActive(false);
        EventController.instance.mainCanvas.gameObject.SetActive(true);
        actions.Remove(DeactiveLeagueLastWeek);

    }
    /// <summary>
    /// Closing the leaderboard turns the main canvas back on. It clears the showing flag and
    /// unregisters itself after the lists are dropped.
    /// </summary>
    public void DeactiveLeaderboard()
    {
        EventController.instance.mainCanvas.gameObject.SetActive(true);

        // Drops the references to the world leaderboard lists when the leaderboard closes, and
        // detaches the boards' listeners, so that reopening subscribes each board once again.
        EventController2.instance.worldClubGlobal = EventController2.instance.worldClubAmerica = EventController2.instance.worldClubAsia = EventController2.instance.worldClubEurope = EventController2.instance.worldClubOceana = EventController2.instance.worldClubAfrica = null;
        EventController2.instance.worldLocal = EventController2.instance.worldAmerica = EventController2.instance.worldAsia = EventController2.instance.worldEurope = EventController2.instance.worldOceana = EventController2.instance.worldAfrica = null;
        SubHandleRankUserGlobal();
        SubHandleRankUserLocal();
        SubHandleRankUserAmerica();
        SubHandleRankUserAsia();
        SubHandleRankUserEurope();
        SubHandleRankUserOceana();
        SubHandleRankUserAfrica();
        SubHandleRankTeamGlobal();
        SubHandleRankClubAmerica();
        SubHandleRankClubAsia();
        SubHandleRankClubEurope();
        SubHandleRankClubOceania();
        SubHandleRankClubAfrica();

        isShowingllRanking = false;
        llRanking.gameObject.SetActive(false);
        actions.Remove(DeactiveLeaderboard);
    }

    /// <summary>
    /// Clears the three mode flags so the next prepare call starts from a known state. isStardium
    /// is set by each prepare method, not here.
    /// </summary>
    public void ResetTransactionVar()
    {
        isBuy = false;
        isCraft = false;
        isUpgrade = false;
    }

    /// <summary>
    /// Refreshes the stadium bonus before showing the panel and registers DeactiveStaditum for the
    /// back path. It also closes any open accessory upgrade panel, so the two do not overlap.
    /// </summary>
    public void StadiumPress()
    {
        EventController2.instance.UpdateBonusStadium();
        stadiumPanel.gameObject.SetActive(true);
        actions.AddLast(DeactiveStaditum);
        EventController.instance.accessoriesUpgradePanel.gameObject.SetActive(false);
    }
    /// <summary>
    /// The club version of StadiumPress. It uses the club stadium panel and the second accessory
    /// upgrade panel.
    /// </summary>
    public void ClubStadiumPress()
    {
        EventController2.instance.clubStadiumPanel.gameObject.SetActive(true);
        actions.AddLast(DeactiveClubStaditum);
        EventController2.instance.accessoriesUpgradePanel2.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the club stadium panel and its upgrade panel and unregisters itself from actions.
    /// </summary>
    public void DeactiveClubStaditum()
    {
        EventController2.instance.clubStadiumPanel.gameObject.SetActive(false);
        actions.Remove(DeactiveClubStaditum);
        EventController2.instance.accessoriesUpgradePanel2.gameObject.SetActive(false);
    }

    /// <summary>
    /// Picks the title from the clicked facility's current level: 0 shows CRAFT, anything higher
    /// shows UPGRADE. A personal facility reads falcilitiesLevel; a club facility goes through
    /// LevelFalcilites, which reads club.Ls.
    /// </summary>
    public void CraftStadium()
    {
        ResetTransactionVar();
        if (!EventController.instance.refAccessoryClick.inClub)
        {
            if (instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type] == 0)
            {
                isCraft = true;
            }
            else
            {
                isUpgrade = true;
            }

        }
        else
        {
            if (LevelFalcilites() <= 0)
            {
                isCraft = true;
            }
            else
            {
                isUpgrade = true;
            }
        }
        isStardium = true;

        transactionPanel.gameObject.SetActive(true);
        if (isUpgrade)
        {
            transactionPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "UPGRADE";

        }
        else
        {
            transactionPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "CRAFT";
        }
        isCraft = true;
        // The cost area has three groups. Child 0 is the gold group used by BuyStadium, and child
        // 2 is the two-material group filled in below. All three are hidden and then only the
        // material group is shown.
        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(false);
        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(false);
        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(false);
        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(true);

        // The cost of the next step is read from accessoryLvl at the current level. A facility at
        // level 2 shows the entry accessoryLvl[2], so accessoryLvl needs an entry for every level
        // the facility can be at when pressed. These four fields are what CompleteTransaction2
        // consumes later.
        tmpCraftAmount = EventController.instance.refAccessoryClick.accessoryLvl[LevelFalcilites()].amountMaterial1;
        tmpCraftAmount2 = EventController.instance.refAccessoryClick.accessoryLvl[LevelFalcilites()].amountMaterial2;
        type = EventController.instance.refAccessoryClick.accessoryLvl[LevelFalcilites()].materialType1;
        type2 = EventController.instance.refAccessoryClick.accessoryLvl[LevelFalcilites()].materialType2;

        // In the material group, children 1 and 3 are the amount labels and children 0 and 2 are
        // the icons for the first and second material.
        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(1).GetComponent<Text>().text = tmpCraftAmount.ToString();
        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(3).GetComponent<Text>().text = tmpCraftAmount2.ToString();
        if (isCraft)
        {
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(0).GetComponent<Image>().sprite = LoadSpriteCraft(type);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(2).GetComponent<Image>().sprite = LoadSpriteCraft(type2);

        }
        else
        {
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(0).GetComponent<Image>().sprite = LoadSpriteUpgrade(type);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(2).GetComponent<Image>().sprite = LoadSpriteUpgrade(type2);
        }


    }
    /// <summary>
    /// Builds the same pending transaction as CraftStadium. The difference is that a club facility
    /// is always labelled UPGRADE, whatever its level; a personal facility still uses level 0 for
    /// CRAFT.
    /// </summary>
    public void UpgradeStadium()
    {
        ResetTransactionVar();
        if (!EventController.instance.refAccessoryClick.inClub)
        {
            if (instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type] == 0)
            {
                isCraft = true;
            }
            else
            {
                isUpgrade = true;
            }

        }
        else
        {

            isUpgrade = true;

        }
        isStardium = true;

        transactionPanel.gameObject.SetActive(true);
        if (isUpgrade)
        {
            transactionPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "UPGRADE";

        }
        else
        {
            transactionPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "CRAFT";
        }
        isCraft = true;
        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(false);
        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(false);
        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(false);
        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(true);
        // Same lookup as in CraftStadium. The current level indexes accessoryLvl, so level 0 reads
        // the first entry.
        tmpCraftAmount = EventController.instance.refAccessoryClick.accessoryLvl[LevelFalcilites()].amountMaterial1;
        tmpCraftAmount2 = EventController.instance.refAccessoryClick.accessoryLvl[LevelFalcilites()].amountMaterial2;
        type = EventController.instance.refAccessoryClick.accessoryLvl[LevelFalcilites()].materialType1;
        type2 = EventController.instance.refAccessoryClick.accessoryLvl[LevelFalcilites()].materialType2;

        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(1).GetComponent<Text>().text = tmpCraftAmount.ToString();
        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(3).GetComponent<Text>().text = tmpCraftAmount2.ToString();
        if (isCraft)
        {
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(0).GetComponent<Image>().sprite = LoadSpriteCraft(type);

            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(2).GetComponent<Image>().sprite = LoadSpriteCraft(type2);

        }
        else
        {
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(0).GetComponent<Image>().sprite = LoadSpriteUpgrade(type);
            transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).GetChild(2).GetComponent<Image>().sprite = LoadSpriteUpgrade(type2);
        }

    }
    /// <summary>
    /// Gives the current level of the clicked facility. Personal facilities come from
    /// falcilitiesLevel and club facilities from club.Ls, both indexed by the facility's type cast
    /// to int. Both prepare methods and BuyStadium use it to index accessoryLvl.
    /// </summary>
    public int LevelFalcilites()
    {
        if (!EventController.instance.refAccessoryClick.inClub)
        {
            return instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type];
        }
        else
        {
            return instance.gameData.club.Ls[(int)EventController.instance.refAccessoryClick.type];
        }
    }
    /// <summary>
    /// Sets up a gold-only purchase: the mode becomes buy and only the gold group (child 0) is
    /// shown. The price is the cost field of accessoryLvl at the facility's current level, kept in
    /// tmpAmountGold for the gold check in CompleteTransaction2.
    /// </summary>
    public void BuyStadium()
    {
        ResetTransactionVar();
        isBuy = true;
        isStardium = true;
        transactionPanel.gameObject.SetActive(true);
        transactionPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "BUY";
        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(false);
        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(false);
        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(false);
        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(true);
        if (!EventController.instance.refAccessoryClick.inClub)
        {
            // For a personal facility this index equals LevelFalcilites(), since that method reads
            // the same falcilitiesLevel entry when inClub is false.
            tmpAmountGold = EventController.instance.refAccessoryClick.accessoryLvl[instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]].cost;
        }
        else
        {
            tmpAmountGold = EventController.instance.refAccessoryClick.accessoryLvl[instance.LevelFalcilites()].cost;
        }

        transactionPanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().text = tmpAmountGold.ToString();

    }

    /// <summary>
    /// Hides the personal stadium panel and removes its close action from the back list.
    /// </summary>
    public void DeactiveStaditum()
    {
        stadiumPanel.gameObject.SetActive(false);
        actions.Remove(DeactiveStaditum);
    }

    /// <summary>
    /// Adds up the bonusRating of the power items equipped in the first five slots. A slot holding
    /// -1 is empty and is skipped. The length check lets a powerItems array shorter than five work,
    /// so {3, -1, 7} sums the bonuses of cards 3 and 7.
    /// </summary>
    public int TotalRatingPowerItems()
    {
        if (gameData == null)
        {
            Debug.Log("NULL game data");
        }
        Debug.Log(gameData.powerItems.Length + " length poweritem "+maxAccessories);
        int total = 0;
        for (int i = 0; i < 5; i++)
        {
            if (i <= gameData.powerItems.Length-1 && gameData.powerItems[i] != -1)
            {
                total += Generation.instance.powerItemCards[gameData.powerItems[i]].bonusRating;

            }
        }
        return total;
    }


    /// <summary>
    /// The player's level plus the item bonus. The int total is widened to float by the addition.
    /// </summary>
    public float GetRating()
    {
        return gameData.myTennisLevel + TotalRatingPowerItems();
    }

    /// <summary>
    /// Carries out whatever transaction the last prepare call stored. isCraft is tested before
    /// isUpgrade, and isStardium chooses between the power-item path and the facility path. When
    /// only isBuy is set, neither branch runs, and the method ends after the gold check.
    /// </summary>
    public void CompleteTransaction2()
    {


        // The gold check comes before any branch. When cash falls short, OfOut(1) is called and
        // nothing is spent or changed.
        if (tmpAmountGold > instance.gameData.cash)
        {
            EventController3.instance.OfOut(1);
            return;
        }

        if (isCraft)
        {
            if (!isStardium)
            {
                // name % 10 picks the craft material slot. Crafting a power item resets that
                // slot's craftAmount to 0 rather than subtracting a cost, and the shortfall is paid
                // with tmpAmountGold.
                int type = (int)Generation.instance.powerItemCards[tmpIndexPowerItem].name % 10;
                // The star level is a single value, so at most one of these six tests matches. The
                // matching one increments its challenge counter and refreshes that challenge's
                // notice. Star level 0 is treated as one star.
                if ((int)Generation.instance.powerItemCards[tmpIndexPowerItem].level == 0)
                {
                    instance.gameData.challenge.powerfulOneStar.number += 1;
                    GettingBetterOneStar_Challenges.instance.updateNoticing();
                }
                if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == Star.Two)
                {
                    instance.gameData.challenge.powerfulTwoStar.number += 1;
                    GettingBetterTwoStar_Challenges.instance.updateNoticing();
                }
                if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == Star.Three)
                {
                    instance.gameData.challenge.powerfulThreeStar.number += 1;
                    GettingBetterThreeStar_Challenges.instance.updateNoticing();
                }
                if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == Star.Four)
                {
                    instance.gameData.challenge.powerfulFourStar.number += 1;
                    GettingBetterFourStar_Challenges.instance.updateNoticing();
                }
                if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == Star.Five)
                {
                    instance.gameData.challenge.powerfulFiveStar.number += 1;
                    GettingBetterFiveStar_Challenges.instance.updateNoticing();
                }
                if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == Star.Six)
                {
                    instance.gameData.challenge.powerfulSixStar.number += 1;
                    GettingBetterSixStar_Challenges.instance.updateNoticing();
                }
                // The material slot is cleared, gold is taken, the item is unlocked and the
                // accessory views are redrawn before the panels close. The early return keeps the
                // facility code below from running.
                instance.gameData.craftAmount[type] = 0;
                instance.gameData.cash -= tmpAmountGold;
                infoPowerfulItemPanel.transform.parent.gameObject.SetActive(false);
                gameData.unlockedPowerItem[tmpIndexPowerItem] = true;
                UpdateAllAccessories();
                transactionPanel.gameObject.SetActive(false);
                insufficentItem.gameObject.SetActive(false);
                return;
            }
            //cua stadium
            else
            {
                // Personal facility craft. Each of the two material stocks drops by its cost and
                // is clamped at 0, so a shortfall never goes negative: holding 3 with a cost of 5
                // leaves 0. Gold is then taken as well.
                if (!EventController.instance.refAccessoryClick.inClub)
                {
                    if (gameData.cash < tmpAmountGold)
                    {
                        EventController3.instance.OfOut(1);
                        return;
                    }

                    instance.gameData.craftAmount[type] -= tmpCraftAmount;
                    if (instance.gameData.craftAmount[type] < 0)
                    {
                        instance.gameData.craftAmount[type] = 0;
                    }
                    instance.gameData.craftAmount[type2] -= tmpCraftAmount2;
                    if (instance.gameData.craftAmount[type2] < 0)
                    {
                        instance.gameData.craftAmount[type2] = 0;
                    }
                    infoPowerfulItemPanel.transform.parent.gameObject.SetActive(false);
                    transactionPanel.gameObject.SetActive(false);
                    EventController2.instance.AddBonusUpgradePersonalStadium();
                    // The level is raised before refAccessoryClick runs Start and Press. That
                    // order makes the facility view redraw at its new level, and the bonus refresh
                    // after it runs once the level has changed.
                    gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]++;
                    EventController.instance.refAccessoryClick.Start();
                    EventController.instance.refAccessoryClick.Press();
                    EventController2.instance.UpdateNowBonusPersonalStadium();

                    insufficentItem.gameObject.SetActive(false);
                    instance.gameData.cash -= tmpAmountGold;

                    EventController.instance.UpdateGoldCash();

                }
                else
                {
                    if (gameData.cash < tmpAmountGold)
                    {
                        EventController3.instance.OfOut(1);
                        return;
                    }

                    // The deficit is the part of each cost the club's stock in As cannot cover,
                    // and 0 when the stock is enough. A cost of 10 against a stock of 4 gives a
                    // deficit of 6. The deficits are announced in the club chat as the player's
                    // donation.
                    int def1 = tmpCraftAmount > instance.gameData.club.As[type] ? tmpCraftAmount - instance.gameData.club.As[type] : 0;
                    int def2 = tmpCraftAmount2 > instance.gameData.club.As[type2] ? tmpCraftAmount2 - instance.gameData.club.As[type2] : 0;
                    // When both deficits are positive, both materials are listed. When only the
                    // first is positive, only the first is listed. Every other case lists the
                    // second material with def2.
                    if (def1 > 0 && def2 > 0)
                    {
                        instance.SendSystemMessage(ColorText(codeVersion, instance.gameData.myNickName) + " has donated to clan " + CodeMaterial(type, def1) + " " + CodeMaterial(type, EventController.instance.FormatFromEnum(((CraftMaterial)type).ToString())) + ", " + CodeMaterial(type2, def2) + " " + CodeMaterial(type2, EventController.instance.FormatFromEnum(((CraftMaterial)type2).ToString())));
                    }
                    else if (def1 > 0)
                    {
                        instance.SendSystemMessage(ColorText(codeVersion, instance.gameData.myNickName) + " has donated to clan " + CodeMaterial(type, def1) + " " + CodeMaterial(type, EventController.instance.FormatFromEnum(((CraftMaterial)type).ToString())));
                    }
                    else
                    {
                        instance.SendSystemMessage(ColorText(codeVersion, instance.gameData.myNickName) + " has donated to clan " + CodeMaterial(type2, def2) + " " + CodeMaterial(type2, EventController.instance.FormatFromEnum(((CraftMaterial)type2).ToString())));
                    }


                    // The club stock is then reduced by the full costs and clamped at 0, so a
                    // deficit leaves the stock at zero rather than below it.
                    instance.gameData.club.As[type] -= tmpCraftAmount;
                    if (instance.gameData.club.As[type] < 0)
                    {
                        instance.gameData.club.As[type] = 0;
                    }
                    instance.gameData.club.As[type2] -= tmpCraftAmount2;
                    if (instance.gameData.club.As[type2] < 0)
                    {
                        instance.gameData.club.As[type2] = 0;
                    }

                    instance.gameData.cash -= tmpAmountGold;

                    EventController.instance.UpdateGoldCash();


                    transactionPanel.gameObject.SetActive(false);

                    // All three club stadium bonus updates run and the current bonus is refreshed
                    // before the club level in Ls goes up. The facility view is then restarted and
                    // told the step is complete.
                    EventController2.instance.AddBonusUpgradeClubStadium();
                    EventController2.instance.UpdateBosnusClubStadium1();
                    EventController2.instance.UpdateBosnusClubStadium2();


                    EventController2.instance.UpdateNowBonusClubStadium();

                    gameData.club.Ls[(int)EventController.instance.refAccessoryClick.type]++;

                    EventController.instance.refAccessoryClick.Start();
                    EventController.instance.refAccessoryClick.UpdateAfterComplete();


                    // SaveClub persists the changed club stock and level. The personal branch
                    // calls no save here.
                    instance.SaveClub();

                    insufficentItem.gameObject.SetActive(false);

                }
            }
        }
        else if (isUpgrade)
        {

            // Power item upgrade. It makes the same changes as the craft path: the material slot
            // is cleared, gold is taken, the item is unlocked and the star challenge is counted.
            // The difference is that the item is unlocked before the challenge counters instead of
            // after them.
            if (!isStardium)
            {
                int type = (int)Generation.instance.powerItemCards[tmpIndexPowerItem].name % 10;
                instance.gameData.craftAmount[type] = 0;
                instance.gameData.cash -= tmpAmountGold;
                infoPowerfulItemPanel.transform.parent.gameObject.SetActive(false);
                gameData.unlockedPowerItem[tmpIndexPowerItem] = true;
                if ((int)Generation.instance.powerItemCards[tmpIndexPowerItem].level == 0)
                {
                    instance.gameData.challenge.powerfulOneStar.number += 1;
                    GettingBetterOneStar_Challenges.instance.updateNoticing();
                }
                if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == Star.Two)
                {
                    instance.gameData.challenge.powerfulTwoStar.number += 1;
                    GettingBetterTwoStar_Challenges.instance.updateNoticing();
                }
                if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == Star.Three)
                {
                    instance.gameData.challenge.powerfulThreeStar.number += 1;
                    GettingBetterThreeStar_Challenges.instance.updateNoticing();
                }
                if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == Star.Four)
                {
                    instance.gameData.challenge.powerfulFourStar.number += 1;
                    GettingBetterFourStar_Challenges.instance.updateNoticing();
                }
                if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == Star.Five)
                {
                    instance.gameData.challenge.powerfulFiveStar.number += 1;
                    GettingBetterFiveStar_Challenges.instance.updateNoticing();
                }
                if (Generation.instance.powerItemCards[tmpIndexPowerItem].level == Star.Six)
                {
                    instance.gameData.challenge.powerfulSixStar.number += 1;
                    GettingBetterSixStar_Challenges.instance.updateNoticing();
                }
                UpdateAllAccessories();
                transactionPanel.gameObject.SetActive(false);
                insufficentItem.gameObject.SetActive(false);
                return;
            }
            // cua stadium

            else
            {
                // A personal facility upgrade pays in materialAmount, not craftAmount, and needs
                // both full amounts in stock. If either falls short, the shop opens and nothing
                // changes. The gold check at the top still applied before this branch.
                if (!EventController.instance.refAccessoryClick.inClub)
                {
                    if (instance.gameData.materialAmount[type] < tmpCraftAmount || instance.gameData.materialAmount[type2] < tmpCraftAmount2)
                    {
                        EventController.instance.ShopPanelPress();
                        return;
                    }

                    instance.gameData.materialAmount[type] -= tmpCraftAmount;
                    instance.gameData.materialAmount[type2] -= tmpCraftAmount2;
                    infoPowerfulItemPanel.transform.parent.gameObject.SetActive(false);
                    // The bonus is recorded and the panel closed before the level goes up. Start
                    // and Press then redraw the facility at its new level, and the current bonus
                    // is recomputed.
                    EventController2.instance.AddBonusUpgradePersonalStadium();
                    transactionPanel.gameObject.SetActive(false);
                    gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]++;
                    EventController.instance.refAccessoryClick.Start();
                    EventController.instance.refAccessoryClick.Press();
                    EventController2.instance.UpdateNowBonusPersonalStadium();
                }
                else
                {
                    // Club materials for upgrades are kept in the As entries at type % 10 + 10.
                    // Material type 4 is read from As[14] and type 13 from As[13]. If either stock
                    // falls short, the club resources view opens and nothing changes.
                    if (instance.gameData.club.As[type % 10 + 10] < tmpCraftAmount || instance.gameData.club.As[type2 % 10 + 10] < tmpCraftAmount2)
                    {
                        EventController2.instance.RecourcesPress2();

                        return;
                    }
                    // The stock check above guarantees both entries cover their costs, so these
                    // subtractions need no clamp, unlike the club craft path.
                    instance.gameData.club.As[type % 10 + 10] -= tmpCraftAmount;
                    instance.gameData.club.As[type2 % 10 + 10] -= tmpCraftAmount2;
                    transactionPanel.gameObject.SetActive(false);
                    EventController2.instance.AddBonusUpgradeClubStadium();
                    EventController2.instance.UpdateBosnusClubStadium1();
                    EventController2.instance.UpdateBosnusClubStadium2();
                    EventController2.instance.UpdateNowBonusClubStadium();
                    // The club facility level rises after the bonus updates and is logged. The
                    // clicked facility view is then refreshed, and SaveClub stores the new club
                    // state.
                    gameData.club.Ls[(int)EventController.instance.refAccessoryClick.type]++;
                    Debug.Log(gameData.club.Ls[(int)EventController.instance.refAccessoryClick.type] + " increased! ");


                    EventController.instance.refAccessoryClick.Start();
                    EventController.instance.refAccessoryClick.UpdateAfterComplete();

                    instance.SaveClub();
                }

            }
        }

    }
}
