/*
 * Settles a finished tournament week and runs the maximum-energy and bag-buying shop panels of
 * EventController, all reading and writing the shared save data at GameManager.instance.gameData.
 * UpdateSumaryTheTournamentPanel sets the week's result text, rolls a random point change for
 * every other player entry from 0 to 999, adds the user's award from EvaluatePointAward minus the
 * award for the same week of the previous season, calls SortingPlayers, updates rank challenges,
 * fills the summary panel and saves. EvaluateRankAtBegining instead sets each entry's pointAward
 * by simulating a tournament with EvaluateResultOfPlayers and scoring it with EvaluatePointAward2.
 * Every random roll here goes through RD01, which reseeds UnityEngine.Random on each call. The
 * shop methods spend gold on maximum energy, refresh the counters through UpdateShopPanelUIs, and
 * send shortfalls to EventController3's OfOut popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Firebase.Database;
using System;
using UnityEngine.SceneManagement;
using static GameManager;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using UnityEngine.Analytics;
using UnityEngine.Networking;
using UnityEngine.Advertisements;

public partial class EventController : MonoBehaviour
{
    public int EvaluatePointAward(TournamentType tt, int round, bool isWin)
    {
        // Scales the base award from EvaluatePointAward2 by 1 + club.B.e × 0.01, but only while
        // joinedClubs is true; otherwise the factor is 1. The int cast truncates, so a base of 200
        // with club.B.e of 50 gives 300, and fractional results round down.
        int num = (int)((float)EvaluatePointAward2(tt, round, isWin) * (1f + ((!(GameManager.instance.gameData.joinedClubs)) ? 0f : (float)(GameManager.instance.gameData.club.B.e) * 0.01f)));
        return (num);
    }
    /// <summary>
    /// Trades 25 gold for 3 more maxEnergy. The panel closes only on success; on a shortfall it
    /// stays open and InsufficientGold shows the gold popup.
    /// </summary>
    public void Get3MaxEnergy()
    {
        if (GameManager.instance.gameData.gold >= 25)
        {
            GameManager.instance.gameData.gold -= 25;
            GameManager.instance.gameData.maxEnergy += 3;
            this.UpdateShopPanelUIs();
            buy3MaxEnergyBottlePanel.transform.parent.gameObject.SetActive(false);

        }
        else
        {
            this.InsufficientGold();
        }
    }
    public void OpenGet3MaxEnergy()
    {
        buy3MaxEnergyBottlePanel.transform.parent.gameObject.SetActive(true);

        // Resets the price text (child path 1/0/1 under the panel) to white before the gold check,
        // so a red colour left from an earlier opening does not stick after the player has earned
        // enough gold.
        buy3MaxEnergyBottlePanel.transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().color = Color.white;
        if (GameManager.instance.gameData.gold < 25)
        {
            buy3MaxEnergyBottlePanel.transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().color = Color.red;
        }
    }
    /// <summary>
    /// Same as OpenGet3MaxEnergy with a 50-gold price; the price text turns red when gold is below
    /// 50.
    /// </summary>
    public void OpenGet10MaxEnergy()
    {
        buy10MaxEnergyBottlePanel.transform.parent.gameObject.SetActive(true);
        
        buy10MaxEnergyBottlePanel.transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().color = Color.white;
        if (GameManager.instance.gameData.gold < 50)
        {
            buy10MaxEnergyBottlePanel.transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().color = Color.red;
        }
    }
    /// <summary>
    /// Trades 50 gold for 10 more maxEnergy, closing the panel on success and showing the gold
    /// popup otherwise.
    /// </summary>
    public void Get10MaxEnergy()
    {
        if (GameManager.instance.gameData.gold >= 50)
        {
            GameManager.instance.gameData.gold -= 50;
            GameManager.instance.gameData.maxEnergy += 10;
            this.UpdateShopPanelUIs();
            buy10MaxEnergyBottlePanel.transform.parent.gameObject.SetActive(false);

        }
        else
        {
            this.InsufficientGold();
        }
    }
    /// <summary>
    /// Variant used from the get-more-energy panel: it closes the purchase panel whether or not the
    /// player can pay, and on success also refreshes the EnergyBuying component inside
    /// getMoreEnergyPanel so that panel shows the new limit.
    /// </summary>
    public void Get3MaxEnergy2()
    {
        
        // The shortfall check is inverted compared with Get3MaxEnergy, but the threshold is the
        // same: exactly 25 gold is enough to buy.
        if (GameManager.instance.gameData.gold < 25)
        {
            EventController3.instance.OfOut(0);
            buy3MaxEnergyBottlePanel.transform.parent.gameObject.SetActive(false);
        }
        else {
            GameManager.instance.gameData.gold -= 25;
            GameManager.instance.gameData.maxEnergy += 3;
            this.UpdateShopPanelUIs();
            buy3MaxEnergyBottlePanel.transform.parent.gameObject.SetActive(false);
            // Reached through the static instance rather than this, so it refreshes the
            // EnergyBuying of whichever EventController is the registered instance.
            instance.getMoreEnergyPanel.transform.GetChild(0).GetChild(0).GetComponent<EnergyBuying>().UpdateEnergyDrink();
        }
        
        
    }
    /// <summary>
    /// Ten-bottle counterpart of Get3MaxEnergy2 at 50 gold: closes the purchase panel in both
    /// outcomes and, on success, refreshes the EnergyBuying in getMoreEnergyPanel.
    /// </summary>
    public void Get10MaxEnergy2()
    {
        if (GameManager.instance.gameData.gold >= 50)
        {
            GameManager.instance.gameData.gold -= 50;
            GameManager.instance.gameData.maxEnergy += 10;
            // UpdateShopPanelUIs also ends with UpdateGoldCash, so the counters are refreshed
            // twice on this path.
            this.UpdateGoldCash();
            this.UpdateShopPanelUIs();
          
            buy10MaxEnergyBottlePanel.transform.parent.gameObject.SetActive(false);
            instance.getMoreEnergyPanel.transform.GetChild(0).GetChild(0).GetComponent<EnergyBuying>().UpdateEnergyDrink();
        }
        else
        {
           buy10MaxEnergyBottlePanel.transform.parent.gameObject.SetActive(false);
            EventController3.instance.OfOut(0);
        }
    }
    /// <summary>
    /// Copies gold and cash into this controller's shop texts and EventController2's energy-shop
    /// texts, redraws the energy bar, then refreshes the main counters through UpdateGoldCash. Call
    /// it after any change to gold, cash, energy or maxEnergy.
    /// </summary>
    public void UpdateShopPanelUIs()
    {
        this.goldShopTxt.text = GameManager.instance.gameData.gold.ToString();
        this.cashShopTxt.text = GameManager.instance.gameData.cash.ToString();
        EventController2.instance.goldShopEnergyTxt.text =  GameManager.instance.gameData.gold.ToString();
        EventController2.instance.cashShopEnergyTxt.text =  GameManager.instance.gameData.cash.ToString();
        
        // Shows "MAX" and a full bar whenever maxEnergy is at least 1 or energy equals exactly
        // 100; only otherwise is the numeric value drawn.
        if (GameManager.instance.gameData.maxEnergy >= 1 || GameManager.instance.gameData.energy == 100)
        {
            energyShopBar.transform.GetChild(1).GetComponent<Text>().text = "MAX";
            energyShopBar.transform.GetChild(0).localScale = Vector3.one;
        }
        else
        {
            energyShopBar.transform.GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.energy.ToString("0") + "/100";
            // The bar fill is child 0 scaled on x only, capped at 1: energy 45 gives "45/100" and
            // an x scale of 0.45.
            energyShopBar.transform.GetChild(0).localScale = new Vector3(Mathf.Min(GameManager.instance.gameData.energy / 100f, 1), 1, 1);
        }
        this.UpdateGoldCash();
    }
    /// <summary>
    /// Both popups go through EventController3.OfOut: argument 1 here for cash, 0 in
    /// InsufficientGold for gold.
    /// </summary>
    public void InsufficientCash()
    {
        EventController3.instance.OfOut(1);
    }
    public void InsufficientGold()
    {
        EventController3.instance.OfOut(0);
    }

    /// <summary>
    /// Restores the time scale stored in GameManager before hiding the panel, so play resumes at
    /// the speed GameManager holds.
    /// </summary>
    public void CloseGetmoreEnergy()
    {
        Time.timeScale = GameManager.instance.timeScale;
        getMoreEnergyPanel.SetActive(false);
    }

    /// <summary>
    /// Refreshes the counters before the panel becomes visible, so it never opens showing stale
    /// gold, cash or energy.
    /// </summary>
    public void GetMoreEnergy()
    {
        UpdateShopPanelUIs();
        getMoreEnergyPanel.SetActive(true);
    }
    public void BuyMax3Energ2()
    {
        OpenGet3MaxEnergy();
    }
    /// <summary>
    /// Unlike BuyMax3Energ2, this only activates buyMax10Enerygy2 and does not recolour a price
    /// text by the player's gold.
    /// </summary>
    public void BuyMax10Energ2()
    {
        buyMax10Enerygy2.gameObject.SetActive(true);
    }
    /// <summary>
    /// Activates the bottle panel first, then asks its EnergyBuying component to redraw its drink
    /// offer.
    /// </summary>
    public void BuyBottle()
    {
        buyEnergyBottlePanel.gameObject.SetActive(true);
        buyEnergyBottlePanel.transform.GetComponent<EnergyBuying>().UpdateEnergyDrink();
    }
    /// <summary>
    /// Only i == 1 changes the title; any other value leaves the panel text as it is.
    /// </summary>
    public void BuyCash(int i)//i = 1 is box
    {
        if (i == 1)
            cashBuyingPanel.transform.GetChild(0).GetComponent<Text>().text = "Box of cash";
        
    }
    /// <summary>
    /// Starts bag slot i's cooldown and grants its contents. The same index i selects both the
    /// remainingBagBuyingTime entry and child i of contentBagBuying, so the two must stay in the
    /// same order.
    /// </summary>
    public void BuyBag(int i, FormatTime time, int amount)
    {
        // Records the purchase moment as UTC file time, the reference point against which the
        // remaining bag time is counted.
        GameManager.instance.gameData.previousLoginTime = System.DateTime.UtcNow.ToFileTimeUtc();
        // Converts the FormatTime parts to seconds: 1 day, 2 hours, 3 minutes and 4 seconds gives
        // 86400 + 7200 + 180 + 4 = 93784.
        GameManager.instance.gameData.remainingBagBuyingTime[i] = time.d * 24 * 60 * 60 + time.h * 60 * 60 + time.m * 60 + time.s;
        this.contentBagBuying.transform.GetChild(i).GetComponent<BagBuying>().UpdateBagBuying();

        bagBuyingPanel.gameObject.SetActive(false);
        // The bag holds amount copies of a tactic card: they are added at once, and the bag opens
        // in the reward panel (OnRewardClick).
        rewardLs = new LinkedList<Reward>();
        // The list is replaced rather than appended to, so any reward still waiting in the panel
        // is dropped. Random.Range with int bounds excludes the upper bound, so the card index
        // runs from 0 to amountOfTactic.Length − 1.
        rewardLs.AddLast(new Reward(RewardType.Tactic, amount, UnityEngine.Random.Range(0, GameManager.instance.gameData.amountOfTactic.Length)));
        GameManager.instance.gameData.amountOfTactic[rewardLs.First.Value.index] += amount;
        rewardPanelClick.gameObject.SetActive(true);
        UpdateGoldCash();
    }
    /// <summary>
    /// Each click handles one reward: it plays the bag animation and removes the front entry. The
    /// panel hides only on a click that finds the list already empty, so BuyBag's single reward
    /// needs two clicks, the first to open the bag and the second to close the panel.
    /// </summary>
    IEnumerator RewardClickedCo()
    {
        if (rewardLs.Count == 0)
        {
            rewardPanelClick.gameObject.SetActive(false);

            yield break;
        }

        // Runs the animation on the panel's first child and only then drops the reward; the reward
        // itself was already added to the save data by BuyBag.
        rewardPanelClick.transform.GetChild(0).GetComponent<Animator>().Play("ClickOnBag");
        rewardLs.RemoveFirst();
    }
    public void OnRewardClick()
    {
        StartCoroutine(RewardClickedCo());
    }
    public void ApplyWeekResultOnWeekPanel(GameObject pn, WeekResult wr)
    {
    }
    /// <summary>
    /// Gives every player entry except the user's a starting pointAward by simulating one
    /// tournament for it. The index picks the tournament type: 850 and up is type 0, 600–849 type
    /// 1, 300–599 type 2, 200–299 type 3, 150–199 type 4, 128–149 type 5 and below 128 type 6.
    /// </summary>
    public void EvaluateRankAtBegining()
    {
        int num = 0;
        int tmpRound = 0;

        // flg is reset for each player because EvaluateResultOfPlayers sets isWin only on a win.
        // num is fixed at 4 rounds in every band.
        bool flg = false;
        int type;
        for (int i = 0; i < 1000; i++)
        {
            // myRank is 1-based, so the user's own entry at index myRank − 1 is skipped and keeps
            // its value.
            if (i != GameManager.instance.gameData.myRank - 1)
            {
                flg = false;
                if (i >= 850)
                {
                    type = 0;
                }
                else
                {
                    if (i >= 600)
                    {
                        type = 1;
                    }
                    else
                    {
                        if (i >= 300)
                        {
                            type = 2;
                        }
                        else
                        {
                            if (i >= 200)
                            {
                                type = 3;
                            }
                            else
                            {
                                if (i >= 150)
                                {
                                    type = 4;
                                }
                                else
                                {
                                    if (i >= 128)
                                    {
                                        type = 5;
                                    }
                                    else
                                    {
                                        type = 6;
                                    }
                                }

                            }
                        }
                    }
                }
                // Inside each type the index picks the tie argument from 1 to 4. For example index
                // 620 is type 1 and is at most 650, so tie is 1: three rounds with a 5% exit
                // chance each, then a final round with a 50% exit chance.
                if (type == 0)
                {
                    num = 4;
                    if (i <= 900)
                    {
                        EvaluateResultOfPlayers(1, num, ref tmpRound , ref flg);
                    }
                    else
                    {
                        if (i <= 940)
                        {
                            EvaluateResultOfPlayers(2, num, ref tmpRound, ref flg);
                        }
                        else
                        {
                            if (i <= 970)
                            {
                                EvaluateResultOfPlayers(3, num, ref tmpRound, ref flg);
                            }
                            else
                            {
                                EvaluateResultOfPlayers(4, num, ref tmpRound, ref flg);
                            }
                        }
                    }

                }
                else
                {
                    if (type == 1)
                    {
                        num = 4;
                        if (i <= 650)
                        {
                            EvaluateResultOfPlayers(1, num, ref tmpRound, ref flg);
                        }
                        else
                        {
                            if (i <= 750)
                            {
                                EvaluateResultOfPlayers(2, num, ref tmpRound, ref flg);
                            }
                            else
                            {
                                if (i <= 800)
                                {
                                    EvaluateResultOfPlayers(3, num, ref tmpRound, ref flg);
                                }
                                else
                                {
                                    EvaluateResultOfPlayers(4, num, ref tmpRound, ref flg);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (type == 2)
                        {
                            num = 4;
                            if (i <= 350)
                            {
                                EvaluateResultOfPlayers(1, num, ref tmpRound, ref flg);
                            }
                            else
                            {
                                if (i <= 400)
                                {
                                    EvaluateResultOfPlayers(2, num, ref tmpRound, ref flg);
                                }
                                else
                                {
                                    if (i <= 470)
                                    {
                                        EvaluateResultOfPlayers(3, num, ref tmpRound, ref flg);
                                    }
                                    else
                                    {
                                        EvaluateResultOfPlayers(4, num, ref tmpRound, ref flg);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (type == 3)
                            {
                                num = 4;
                                if (i <= 250)
                                {
                                    EvaluateResultOfPlayers(1, num, ref tmpRound, ref flg);
                                }
                                else
                                {
                                    if (i <= 300)
                                    {
                                        EvaluateResultOfPlayers(2, num, ref tmpRound, ref flg);
                                    }
                                    else
                                    {
                                        if (i <= 325)
                                        {
                                            EvaluateResultOfPlayers(3, num, ref tmpRound, ref flg);
                                        }
                                        else
                                        {
                                            EvaluateResultOfPlayers(4, num, ref tmpRound, ref flg);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (type == 4)
                                {
                                    num = 4;
                                    if (i <= 175)
                                    {
                                        EvaluateResultOfPlayers(1, num, ref tmpRound, ref flg);
                                    }
                                    else
                                    {
                                        if (i <= 185)
                                        {
                                            EvaluateResultOfPlayers(2, num, ref tmpRound, ref flg);
                                        }
                                        else
                                        {
                                            if (i <= 195)
                                            {
                                                EvaluateResultOfPlayers(3, num, ref tmpRound, ref flg);
                                            }
                                            else
                                            {
                                                EvaluateResultOfPlayers(4, num, ref tmpRound, ref flg);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (type == 5)
                                    {
                                        num = 4;
                                        if (i <= 130)
                                        {
                                            EvaluateResultOfPlayers(1, num, ref tmpRound, ref flg);
                                        }
                                        else
                                        {
                                            if (i <= 135)
                                            {
                                                EvaluateResultOfPlayers(2, num, ref tmpRound, ref flg);
                                            }
                                            else
                                            {
                                                if (i <= 145)
                                                {
                                                    EvaluateResultOfPlayers(3, num, ref tmpRound, ref flg);
                                                }
                                                else
                                                {
                                                    EvaluateResultOfPlayers(4, num, ref tmpRound, ref flg);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (type == 6)
                                        {
                                            num = 4;
                                            if (i <= 8)
                                            {
                                                EvaluateResultOfPlayers(1, num, ref tmpRound, ref flg);
                                            }
                                            else
                                            {
                                                if (i <= 25)
                                                {
                                                    EvaluateResultOfPlayers(2, num, ref tmpRound, ref flg);
                                                }
                                                else
                                                {
                                                    if (i <= 55)
                                                    {
                                                        EvaluateResultOfPlayers(3, num, ref tmpRound, ref flg);
                                                    }
                                                    else
                                                    {
                                                        EvaluateResultOfPlayers(4, num, ref tmpRound, ref flg);
                                                    }
                                                }
                                            }
                                        }
                                        
                                    }
                                }
                            }
                        }

                        
                    }
                }

                // Uses EvaluatePointAward2 directly, so simulated players get the base award
                // without the club multiplier that EvaluatePointAward adds for the user.
                int tmp = EvaluatePointAward2((TournamentType)type, tmpRound, flg);
                GameManager.instance.gameData.players[i].pointAward = tmp;
            }
            
        }
    }
    /// <summary>
    /// Turns two round counts into a stage label. a is capped at b, and integer division gives the
    /// fraction: a = 4, b = 16 gives "Final 1/4", while a ≥ b gives "Final".
    /// </summary>
    public string Simplify(int a, int b)
    {
        if (a > b)
            a = b;
        b = b / a;
        a = 1;
        if (b == 1)
            return "Final";
        return ("Final 1/" + b);
    }
    /// <summary>
    /// For positive arguments it returns the same text as Simplify, handling the a ≥ b case with an
    /// early return instead of capping a.
    /// </summary>
    public string Simplify2 (int a , int b)
    {
        if (a >= b) {
            return "Final";
        }
        b = b / a;
        a = 1;
        if (b == 1)
            return "Final";
        return ("Final 1/" + b);

    }
    /// <summary>
    /// Writes the stage reached so far into weekResult and stores weekResult in this season's slot
    /// for the current week. 1 &lt;&lt; n turns round counts into powers of two: round result 2 of
    /// 4 gives Simplify(4, 16), which is "Final 1/4".
    /// </summary>
    public void TmpUpdateResultTournament()
    {
        GameManager.instance.gameData.weekResult.result = Simplify(1 << GameManager.instance.gameData.tournamentRoundResult,
                                                      1 << GameManager.instance.gameData.totalRoundTournament);
       
        GameManager.instance.gameData.seasons[GameManager.instance.gameData.season].weeks[GameManager.instance.gameData.week] = GameManager.instance.gameData.weekResult;
    }
    /// <summary>
    /// Closes the current week. The order matters: the other players' points are rolled and the
    /// user's delta is applied before SortingPlayers, previousRank is captured before the sort, and
    /// SaveGameData runs only after every field and panel has been written.
    /// </summary>
    public void UpdateSumaryTheTournamentPanel()
    {
        seasonTS.text = "Season " + GameManager.instance.gameData.season;

        // A win overrides the stage text with "Winner"; otherwise the reached round is turned into
        // a label exactly as in TmpUpdateResultTournament.
        if (GameManager.instance.gameState == GameState.Win)
        {
            GameManager.instance.gameData.weekResult.result = "Winner";
            GameManager.instance.gameData.weekResult.isWin = true;
        }
        else
        {
            GameManager.instance.gameData.weekResult.result = Simplify(1 << GameManager.instance.gameData.tournamentRoundResult,
                                                          1 << GameManager.instance.gameData.totalRoundTournament);
        }
        // RewardTournament also counts a won tournament's surface for the all-round-player
        // challenge, once.
        this.RewardTournament();
        bottomRewardTournament.gameObject.SetActive(true);
        AllAroundPlayer_Challenges.instance.updateNoticing.Invoke();


        // Rolls a point change for each player entry except the user's. Each tier is a cascade of
        // independent coin flips, so for indices 0–4 the chances are 400: 50%, 300: 25%, 200:
        // 12.5%, 100: 6.25% and 75: 6.25%. pointAward is a class field reused afterwards for the
        // user's award.
        for (int i = 0; i < 1000; i++)
        {
            if (i != GameManager.instance.gameData.myRank - 1)
            {
                if (i <= 4)
                {
                    if (RD01() < 0.5f)
                    {
                        pointAward = 400;
                    }
                    else
                    {
                        if (RD01() < 0.5f)
                        {
                            pointAward = 300;
                        }
                        else
                        {
                            if (RD01() < 0.5f)
                            {
                                pointAward = 200;
                            }
                            else
                            {
                                if (RD01() < 0.5f)
                                {
                                    pointAward = 100;
                                }
                                else
                                {
                                    pointAward = 75;
                                }
                            }
                        }
                    }

                }
                else
                {
                    // Indices 5–9 use the same halving cascade over 200, 100, 70, 25, 10, 4, 3, 2,
                    // falling through to 1.
                    if (i < 10)
                    {
                        if (RD01() < 0.5f)
                        {
                            pointAward = 200;
                        }
                        else
                        {
                            if (RD01() < 0.5f)
                            {
                                pointAward = 100;
                            }
                            else
                            {
                                if (RD01() < 0.5f)
                                {
                                    pointAward = 70;
                                }
                                else
                                {
                                    if (RD01() < 0.5f)
                                    {
                                        pointAward = 25;
                                    }
                                    else
                                    {
                                        if (RD01() < 0.5f)
                                        {
                                            pointAward = 10;
                                        }
                                        else
                                        {
                                            if (RD01() < 0.5f)
                                            {
                                                pointAward = 4;
                                            }
                                            else
                                            {
                                                if (RD01() < 0.5f)
                                                {
                                                    pointAward = 3;
                                                }
                                                else
                                                {
                                                    if (RD01() < 0.5f)
                                                    {
                                                        pointAward = 2;
                                                    }
                                                    else
                                                    {
                                                        pointAward = 1;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        // Indices 10–19 drop the top value and cascade from 100 down to 1.
                        if (i < 20)
                        {
                            if (RD01() < 0.5f)
                            {
                                pointAward = 100;
                            }
                            else
                            {
                                if (RD01() < 0.5f)
                                {
                                    pointAward = 70;
                                }
                                else
                                {
                                    if (RD01() < 0.5f)
                                    {
                                        pointAward = 25;
                                    }
                                    else
                                    {
                                        if (RD01() < 0.5f)
                                        {
                                            pointAward = 10;
                                        }
                                        else
                                        {
                                            if (RD01() < 0.5f)
                                            {
                                                pointAward = 4;
                                            }
                                            else
                                            {
                                                if (RD01() < 0.5f)
                                                {
                                                    pointAward = 3;
                                                }
                                                else
                                                {
                                                    if (RD01() < 0.5f)
                                                    {
                                                        pointAward = 2;
                                                    }
                                                    else
                                                    {
                                                        pointAward = 1;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Indices 20–99 cascade from 25 down to 1 with the same halving
                            // chances.
                            if (i < 100)
                            {
                                if (RD01() < 0.5f)
                                {
                                    pointAward = 25;
                                }
                                else
                                {
                                    if (RD01() < 0.5f)
                                    {
                                        pointAward = 10;
                                    }
                                    else
                                    {
                                        if (RD01() < 0.5f)
                                        {
                                            pointAward = 4;
                                        }
                                        else
                                        {
                                            if (RD01() < 0.5f)
                                            {
                                                pointAward = 3;
                                            }
                                            else
                                            {
                                                if (RD01() < 0.5f)
                                                {
                                                    pointAward = 2;
                                                }
                                                else
                                                {
                                                    pointAward = 1;
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            else
                            {
                                // Indices 100–199 cascade over 4, 3, 2 and 1: 50%, 25%, 12.5% and
                                // 12.5%.
                                if (i < 200)
                                {
                                    if (RD01() < 0.5f)
                                    {
                                        pointAward = 4;
                                    }
                                    else
                                    {
                                        if (RD01() < 0.5f)
                                        {
                                            pointAward = 3;
                                        }
                                        else
                                        {
                                            if (RD01() < 0.5f)
                                            {
                                                pointAward = 2;
                                            }
                                            else
                                            {
                                                pointAward = 1;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (i < 600)
                                    {
                                        if (RD01() < 0.5f)
                                        {
                                            pointAward = 3;
                                        }
                                        else
                                        {
                                            if (RD01() < 0.5f)
                                            {
                                                pointAward = 2;
                                            }
                                            else
                                            {
                                                pointAward = 1;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Indices 600–949 get 2 with a 30% chance, otherwise 1.
                                        if (i < 950)
                                        {
                                            if (RD01() < 0.3f)
                                            {
                                                pointAward = 2;
                                            }
                                            else
                                            {
                                                pointAward = 1;
                                            }
                                        }
                                        else
                                        {
                                            // Indices 950 and up start at 1 and drop to 0 with a
                                            // 30% chance, the only tier that can roll zero before
                                            // the adjustment below.
                                            pointAward = 1;
                                            if (RD01() < 0.3f)
                                            {
                                                pointAward = 0;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                // After the tier roll, KeepRank players lose their award 30% of the time
                // and have it negated 50% of the time. Other players lose it 15% of the time and
                // have it negated 20% of the time. The negation is applied to whatever value is
                // left, so a zeroed award stays at zero.
                if (GameManager.instance.gameData.players[i].development == PlayerDevelopment.KeepRank)
                {
                    if (RD01() < 0.3f)
                    {
                        pointAward = 0;
                    }
                    if (RD01() < 0.5f)
                    {
                        pointAward *= (-1);
                    }
                }
                else
                {
                    if (RD01() < 0.15f)
                    {
                        pointAward = 0;
                    }
                    if (RD01() < 0.2f)
                    {
                        pointAward *= (-1);
                    }
                }
                // The rolled amount changes only the stored point total here; ranks for these
                // players change only when SortingPlayers runs.
                GameManager.instance.gameData.players[i].point += pointAward;
                
            }
        }
        // The user's award uses the club-scaled EvaluatePointAward, with the rounds reached and
        // the win state of the game that just ended.
        pointAward = EvaluatePointAward( GameManager.instance.gameData.tournament.type , GameManager.instance.gameData.tournamentRoundResult , (GameManager.instance.gameState == GameState.Win) );

        int prePointAward = 0;
        // From season 2 on, the award earned in the same week of the previous season is subtracted
        // when that week is not locked; in season 1 nothing is subtracted.
        if (GameManager.instance.gameData.season > 1 && (!GameManager.instance.gameData.seasons[GameManager.instance.gameData.season - 1].weeks[GameManager.instance.gameData.week].locked))
        {
            prePointAward = GameManager.instance.gameData.seasons[GameManager.instance.gameData.season - 1].weeks[GameManager.instance.gameData.week].pointAward;
        }
        Debug.Log("PREVIOUS AWAWRD POINT " + prePointAward);
        GameManager.instance.gameData.weekResult.pointAward = pointAward;
        GameManager.instance.gameData.weekResult.previousPoint = GameManager.instance.gameData.myPoint;
        // The net change replaces last season's award for this week: earning 300 where 200 was
        // earned before adds 100 to myPoint.
        GameManager.instance.gameData.myPoint += pointAward - prePointAward;
        int previousRank = GameManager.instance.gameData.myRank;
        // Applied before sorting, while myRank − 1 still points at the user's entry; after
        // SortingPlayers that index may belong to someone else.
        GameManager.instance.gameData.players[GameManager.instance.gameData.myRank - 1].point += pointAward - prePointAward;
        // Stamps each entry with its current 0-based index, so after the sort every player's
        // previousRank holds where it stood before this week.
        for (int i = 0; i <= 999; i++)
        {
            GameManager.instance.gameData.players[i].previousRank = i;
        }
        GameManager.instance.SortingPlayers();
        // rankRequired holds the best rank reached so far, where a lower number is better, and is
        // updated only when this week's rank beats it. The world number one check therefore runs
        // only on such an improvement.
        if (GameManager.instance.gameData.myRank < GameManager.instance.gameData.challenge.roadToTheTop.rankRequired)
        {
            GameManager.instance.gameData.challenge.roadToTheTop.rankRequired = GameManager.instance.gameData.myRank;
            RoadToTheTop_challenges.instance.updateNoticing.Invoke();
            // Reaching world number 1 completes the Become World Number One challenge.
            if (GameManager.instance.gameData.myRank == 1)
            {
                GameManager.instance.gameData.challenge.BecomeWorldNumberOne.complete = true;
                BecomeWorldNumberOne_Challenges.instance.updateNoticing.Invoke();
            }
        }
        GenerateWinners();


        pointAwardTS.text = pointAward + "pts";
        rankNowTS.text = GameManager.instance.gameData.myRank.ToString();
        // Appends the season, week, rank, mmr and globalRank to the rank history.
        GameManager.instance.gameData.rankWeeks.Add(new Vector5int(GameManager.instance.gameData.season, GameManager.instance.gameData.week, GameManager.instance.gameData.myRank, GameManager.instance.gameData.mmr , GameManager.instance.gameData.globalRank));
        GameManager.instance.gameData.weekResult.pointVariation = pointAward - prePointAward;
        GameManager.instance.gameData.weekResult.previousRank = previousRank;
        GameManager.instance.gameData.weekResult.newRank = GameManager.instance.gameData.myRank;
        GameManager.instance.gameData.weekResult.newPoint = GameManager.instance.gameData.myPoint;
        GameManager.instance.gameData.weekResult.isFinished = true;
        GameManager.instance.gameData.weekResult.isPlaying = false;

        // Stores the completed weekResult, now marked finished and not playing, in the current
        // season's slot for this week.
        GameManager.instance.gameData.seasons[GameManager.instance.gameData.season].weeks[GameManager.instance.gameData.week] = GameManager.instance.gameData.weekResult;

        tournamentResultPanel.transform.GetChild(0).GetComponent<WeekPanel>().ws = GameManager.instance.gameData.weekResult;
        // The WeekPanel receives the result before UpdateWeekResultPanel draws it;
        // DeactiveWhenInSumaryPanel then adapts it for use inside the summary.
        tournamentResultPanel.transform.GetChild(0).GetComponent<WeekPanel>().UpdateWeekResultPanel();

        tournamentResultPanel.transform.GetChild(0).GetComponent<WeekPanel>().DeactiveWhenInSumaryPanel();

        // Picks one of three arrows by comparing the award with the subtracted previous award. A
        // drop prints the negative number with its own minus sign, for example 150 against 200
        // shows "-50pts" in red.
        if (pointAward > prePointAward)
        {
            upPointVariTS.gameObject.SetActive(true);
            downPointVariTS.gameObject.SetActive(false);
            remainPointVariTS.gameObject.SetActive(false);
            poinVariTS.text = "+" + (pointAward - prePointAward) + "pts";
            poinVariTS.color = Color.green;
        }
        else
        {
            if (pointAward < prePointAward)
            {
                upPointVariTS.gameObject.SetActive(false);
                downPointVariTS.gameObject.SetActive(true);
                remainPointVariTS.gameObject.SetActive(false);
                poinVariTS.text = (pointAward- prePointAward) + "pts";
                poinVariTS.color = Color.red;

            }
            else
            {
                upPointVariTS.gameObject.SetActive(false);
                downPointVariTS.gameObject.SetActive(false);
                remainPointVariTS.gameObject.SetActive(true);
                // Here the difference is zero, so the text reads "+0pts".
                poinVariTS.text = "+" + (pointAward- prePointAward) + "pts";
                poinVariTS.color = Color.white;

            }
        }


        // Lower rank numbers are better, so a smaller myRank is a climb: moving from 12 to 9 shows
        // "+3".
        if (GameManager.instance.gameData.myRank < previousRank)
        {
            downRankNowTS.gameObject.SetActive(false);
            downTxTs.gameObject.SetActive(false);
            upRankNowTS.gameObject.SetActive(true);
            upTxTS.gameObject.SetActive(true);
            remainRankNowTS.gameObject.SetActive(false);
            remainRankTxt.gameObject.SetActive(false);
            upTxTS.text = "+" + (-GameManager.instance.gameData.myRank + previousRank);

        }
        else
        {
            
            if (GameManager.instance.gameData.myRank > previousRank)
            {
                downRankNowTS.gameObject.SetActive(true);
                downTxTs.gameObject.SetActive(true);
                upRankNowTS.gameObject.SetActive(false);
                upTxTS.gameObject.SetActive(false);
                remainRankNowTS.gameObject.SetActive(false);
                remainRankTxt.gameObject.SetActive(false);
                // A fall gives a negative difference: moving from 9 to 12 shows "-3".
                downTxTs.text = (-GameManager.instance.gameData.myRank + previousRank).ToString();

                
            }
            else
            {
                downRankNowTS.gameObject.SetActive(false);
                downTxTs.gameObject.SetActive(false);
                upRankNowTS.gameObject.SetActive(false);
                upTxTS.gameObject.SetActive(false);
                remainRankTxt.gameObject.SetActive(true);
                remainRankNowTS.gameObject.SetActive(true);
                remainRankTxt.text = "+0";

            }
        }
        // Persists everything changed above, including every player's points, the sorted order,
        // challenge progress and the season record.
        GameManager.instance.SaveGameData();
    }
    /// <summary>
    /// Simulates one player's tournament of totalRound rounds. Each of the first totalRound − tie
    /// rounds ends the run with a 5% chance, and each of the last tie rounds with a 50% chance;
    /// tmpRound receives the round where the run ended. With tie = 2 and totalRound = 4 the player
    /// wins with chance 0.95² × 0.5² ≈ 0.23.
    /// </summary>
    public void EvaluateResultOfPlayers(int tie , int totalRound , ref int tmpRound , ref bool isWin)
    {
        // isWin is cleared first so any return through a losing round leaves it false.
        isWin = false;
        for (int i = 1; i <= totalRound - tie; i++)
        {
            if (RD01() >= 0.95f)
            {
                tmpRound = i;
                return;
            }
        }
        // Starts right after the early rounds, so every round from 1 to totalRound gets exactly
        // one roll.
        for(int i = totalRound - tie + 1;i<=totalRound; i++)
        {
            if (RD01() <= 0.5f)
            {
                tmpRound = i;
                return;
            }
        }
        // Reached only when no round ended the run; tmpRound is not written on this path, so it
        // keeps the value the caller passed in.
        isWin = true;
        return;
    }
    /// <summary>
    /// Shared random source for every roll in this file. It returns a float from
    /// UnityEngine.Random.Range(0f, 1f), whose bounds are both inclusive.
    /// </summary>
    public float RD01() {
        // Reseeds the global UnityEngine.Random before each draw, from the current UTC millisecond
        // (0–999) plus an integer from 0 to 9999, so any other code using UnityEngine.Random
        // afterwards continues from this new seed.
        UnityEngine.Random.seed = System.DateTime.UtcNow.Millisecond + UnityEngine.Random.Range(0,10000);
        return (UnityEngine.Random.Range(0f, 1f));
    }
    /// <summary>
    /// Switches the training view to tab t. All three button highlights are cleared first, so with
    /// a missing trainingPanel or a t outside 0–2 no highlight stays on.
    /// </summary>
    public void TrainingPress(int t)
    {
        EventController3.instance.b1Train.transform.GetChild(1).gameObject.SetActive(false);
        EventController3.instance.b2Train.transform.GetChild(1).gameObject.SetActive(false);
        EventController3.instance.b3Train.transform.GetChild(1).gameObject.SetActive(false);
        // The early return comes after the highlights are cleared, so the buttons are reset even
        // when there is no panel to switch.
        if (trainingPanel == null)
        {
            return;
        }
        // Each case turns on its own button's highlight and shows only the matching child of the
        // panel's first child, hiding the other two.
        if (t == 0)
        {
            EventController3.instance.b1Train.transform.GetChild(1).gameObject.SetActive(true);
            trainingPanel.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            trainingPanel.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
            trainingPanel.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        }
        else if (t == 1)
        {
            EventController3.instance.b2Train.transform.GetChild(1).gameObject.SetActive(true);
            trainingPanel.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            trainingPanel.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
            trainingPanel.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
        }
        else if (t == 2)
        {
            EventController3.instance.b3Train.transform.GetChild(1).gameObject.SetActive(true);
            trainingPanel.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            trainingPanel.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            trainingPanel.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// z == 1 hides the two bonus texts; every other value shows them.
    /// </summary>
    public void UpdateAvatarMoreInfo(int z)
    {
        if (z == 1)
        {
            matchRevenueIncrease.gameObject.SetActive(false);
            negotiatingTimePercentReduce.gameObject.SetActive(false);
        }
        else
        {
            matchRevenueIncrease.gameObject.SetActive(true);
            negotiatingTimePercentReduce.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Shows the level-up panel for three seconds before changing any data. The level and exp
    /// bookkeeping runs after the wait, so stopping the coroutine or disabling its object during
    /// those seconds skips it.
    /// </summary>
    public IEnumerator NewLevelReachedCo(int expRw)
    {
        newLevelPanel.gameObject.SetActive(true);
        yield return new WaitForSeconds(3f);
        newLevelPanel.gameObject.SetActive(false);
        // Removes the exp needed for the level being left, indexed from 0: at level 3 with 1200
        // exp and amountExpPerLevel[2] of 1000, currentExp becomes 200 and expLevel becomes 4.
        GameManager.instance.gameData.currentExp -= Generation.instance.amountExpPerLevel[GameManager.instance.gameData.expLevel - 1];
        GameManager.instance.gameData.expLevel++;
        HiringNoticing.instance.UpdateNoticing();
    }
    /// <summary>
    /// Counts the text on tmp up to total over at most 40 steps, waiting 0.02 seconds and playing a
    /// coin sound each step, then replays an animation on the first sibling of tmp. A total of 400
    /// rises by 10 per step across all 40 steps.
    /// </summary>
    IEnumerator MoneyRewardCR(float total, GameObject tmp)
    {
        int times = 40;
        float addedEachTime = total / times;
        float sumAdded = 0;
        // Each step adds at least 1, so small totals finish early: a total of 20 has steps of 0.5,
        // raised to 1, and ends after 20 steps.
        if (addedEachTime <= 1)
            addedEachTime = 1;
        for (int i = 0; i < times; i++)
        {
            sumAdded += addedEachTime;
            if (sumAdded >= total)
            {
                // The sum is clamped so the last step never shows more than total; a total of 0
                // shows "+0" once and stops.
                sumAdded = total;
            }
            tmp.GetComponent<Text>().text = "+" + Mathf.RoundToInt(sumAdded);
            yield return new WaitForSeconds(0.02f);
            // The coin sound plays after each wait, once for every displayed value, including the
            // final one before the loop breaks.
            SoundController.instance.PlayCoin();

            if (sumAdded >= total)
            {
                break;
            }
        }
        // Deactivating and reactivating the sibling resets its Animator, so the final size
        // animation plays from the start each time.
        tmp.transform.parent.GetChild(0).gameObject.SetActive(false);
        tmp.transform.parent.GetChild(0).gameObject.SetActive(true);
        tmp.transform.parent.GetChild(0).GetComponent<Animator>().Play("IncreaseSizeFinal");

        yield return new WaitForSeconds(0.3f);
    }
}
