/*
 * Holds the live state of a two-player match on one MonoBehaviour: per-set scores, tiebreak
 * counters, UI references, and two parallel sets of serve and return counters. The p1/p2 counters
 * run across the match, while the tmpp1/tmpp2 counters cover a shorter span. SaveSetStatisP1 and
 * SaveSetStatisP2 fold the tmp counters into a Statistic object, and SaveStatactis folds one
 * Statistic into another, weighting averages by serve counts. ResetTmpStat and ResetVarStat zero
 * their blocks, so the tmp counters must be merged before they are reset. The stats panel
 * visibility follows GameManager's hideStats flag, which ChangeStatsState toggles.
 */
using System;
using System.Collections.Generic;
using Firebase.Database;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Random = UnityEngine.Random;

public partial class GamePlayController : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake, so it is null until this component has woken and points to
    /// whichever instance woke last.
    /// </summary>
    public static GamePlayController instance;

    public Slider metalSliderController;
    public Image metalPlayer1;
    public Image metalPlayer2;
    public float metalP1Value = 0, metalP2Value = 0;
    public float speedGame = 0.2f;
    public float durationMetalChangingP1 = 0.2f;
    public float durationMetalChangingP2 = 1f;
    public bool isUpP1Metal = true, isUpP2Metal = true;
    public bool isStarted = false;
    public float previousValue = 0;

    public float p2ControlValue = 0, p2ControlspeedGame = 0, p2Accuracy = 0.7f, p2TargetMove = 0, p2PreviousValue = 0;
    public float timeToTarget;

    public float durationWaitAwareness = 0.2f, timeWaitAwareness = 0f;

    public Text
        scoreSetP1, scoreSetP2, p1S1Txt, p1S2Txt, p1S3Txt, PointTxt, p2S1, p2S2, p2S3, p2S4, p2S5,
        p1S4Txt, p1S5Txt, p1S6Txt, p1S7Txt, p2S4Txt, p2S5Txt, p2S6Txt, p2S7Txt;

    public Text p1ExperienceLevel, p2ExperienceLevel, p1PointTxt, p2PointTxt;
    public float timeSet1, timeSet2, timeSet3;
    public int p1S1Score = 0;
    public int p1S2Score = 0;
    public int p1S3Score = 0;
    public int p2S1Score = 0;
    public int p2S2Score = 0;
    public int p2S3Score = 0;

    public int p1S4Score = 0;
    public int p1S5Score = 0;
    public int p2S4Score = 0;
    public int p2S5Score = 0;
    public int p1Set = 0;

    public int p1S6Score = 0;
    public int p1S7Score = 0;
    public int p2S6Score = 0;
    public int p2S7Score = 0;
    public int p2Set = 0;
    public int p1S1Tie = 0, p2S1Tie = 0, p1S2Tie = 0, p2S2Tie = 0, p1S3Tie = 0, p2S3Tie = 0;
    public int p1S4Tie = 0, p2S4Tie = 0, p1S5Tie = 0, p2S5Tie = 0;
    public float p1ExperienceLevelValue = 0;
    public float p2ExperienceLevelValue = 0;
    public float p1ExperienceLevelValueRunning = 0;
    public float p2ExperienceLevelValueRunning = 0;
    public float p1ExperienceLevelValueTMP = 0;
    public float p2ExperienceLevelValueTMP = 0;
    public int whoTurn = 0;
    public int currentSet = 1;
    public float timeGame = 0;
    public int p1Point;
    public int p2Point;
    public Image p1ExperienceLevelBlue;
    public Image p2ExperienceLevelBlue;
    public Image p1ExperienceLevelRed;
    public Image p1ExperienceLevelGreen;
    public Image p2ExperienceLevelRed;
    public Image p2ExperienceLevelGreen;
    public Text comboMultiplie;
    public float multiplie = 1;
    public Text p1NameTxt, p2NameTxt;
    public Image p1Country, p2Country;
    public GameObject bT1, bT2;

    public bool isOnTieBreak = false;
    public int typeOfCourtOfMatch = 0;

    public float p2Energy = 100f;
    public bool isJustStarting = false;
    public Text clock;
    public float timeClock = 0;
    public bool isSet1Tiebreak = false, isSet2Tiebreak = false, isSet3Tiebreak = false;
    public bool is3Set = true;
    public Image p1Avatar, p2Avatar, p1CountryImage, p2CountryImage;
    public Image p1CountryVS,p2CountryVS;
    public Text p1NameVSTxt, p2NameVSTxt;
    public Text p1TennisLevelTxt, p2TennisLevelTxt, p1RankTxt, p2RankTxt;

    public GameObject SetP1Animation, SetP2Animation, MatchP1Animation, MatchP2Animation, matchP1WinImplement,
        matchP2WinImpelemt, p1s1ani, p1s2ani,
        p1s3ani, p2s1ani, p2s2ani, p2s3ani, p1s4ani, p1s5ani, p2s4ani, p2s5ani, p2serve, p1serve, startingMatch,
        tieBreak;

    public bool isSet1Tie = false, isSet2Tie = false, isSet3Tie = false, isSet4Tie = false, isSet5Tie = false;
    public int count = 0;
    public float speed1 = 0.5f, speed2 = 0.75f, speed3 = 2f;
    public GameObject s1, s2, s3, s4, s5, s6, s7, moveS, sets, set7, setNormal;
    public bool isP1Comeback = false, isP2Comeback = false;
    public float p1SpeedEnergyDrain = 1f;
    public float p2SpeedEnergyDrain = 1f;
    public int p2NumbersOfCards = 5;
    public bool isP2EnergyMax = false;
    public bool justBreak = false;

    public int countBreaks = 0;
    public int meNumCards = 0;
    public float p1FinalSetBonus = 0;
    public float p1TiebreakBonus = 0;
    public float p2FinalSetBonus = 0;
    public float p2TiebreakBonus = 0;
    public MatchData targetMatchData;

    public GameObject p1Names, p2Names;
    public int previousPointP1 = 0, previousPointP2 = 0;
    public float clockAIUpdate = 0f;
    public float p2cooldown = 0;

    /// <summary>
    /// Running counters for both players; ResetVarStat zeroes every one of them together with the
    /// block that follows, and no method in this class reads them.
    /// </summary>
    public int p1Ace = 0,
        p2Ace = 0,
        p1BreakPointSaved = 0,
        p2BreakPointSaved = 0,
        p1BreakPointConverted = 0,
        p2BreakPointConverted = 0,
        p1DoubleFault = 0,
        p2DoubleFault = 0,
        p1FirstServeWonPercent = 0,
        p2FirstServeWonPercent = 0,
        p1SecondServeWonPercent = 0,
        p2SecondServeWonPercent = 0,
        p1Winners = 0,
        p2Winners = 0,
        p1UnforcedErrors = 0,
        p2UnforcedErrors = 0,
        p1LongestRally = 0,
        p2LongestRally = 0,
        p1AvgFirstServeSpeed = 0,
        p2AvgFirstServeSpeed = 0,
        p1AvgSecondServeSpeed = 0,
        p2AvgSecondServeSpeed = 0,
        p1NumServe = 0,
        p2NumServe = 0,
        p1ServeGameWon = 0,
        p1ReturnGameWon = 0,
        p1FirstServeReturnWon = 0,
        p1SecondServeReturnWon = 0,
        p2ServeGameWon = 0,
        p2ReturnGameWon = 0,
        p2FirstServeReturnWon = 0,
        p2SecondServeReturnWon = 0,
        p1FirstServeReturnWonPercent = 0,
        p1SecondServeReturnPointPercent = 0,
        p2FirstServeReturnPointWonPercent = 0,
        p2SecondServeReturnPointWonPercent = 0;

    /// <summary>
    /// Second block of running counters, also zeroed by ResetVarStat; longestRally and winner are
    /// single values rather than per-player pairs.
    /// </summary>
    public int
        p1FirstServe = 0,
        p1SecondServe = 0,
        p2FirstServe = 0,
        p2SecondServe = 0,
        p1TotalServePoint = 0,
        p1TotalWinServePoint = 0,
        p2TotalServePoint = 0,
        p2TotalWinServePoint = 0,
        p1TotalGameServe = 0,
        p2TotalGameServe = 0,
        p1TotalGameReturn = 0,
        p2TotalGameReturn = 0,
        p1TotalBreakingPoint = 0,
        p2TotalBreakingPoint = 0,
        longestRally = 0,
        winner = 0, p1FastestServe = 0, p2FastestServe = 0,
        p1ReturnPointWon = 0, p2ReturnPointWon = 0;

    public GameObject fastestServePanel,
        acePanel,
        breakingPointSavedPanel,
        breakingPointConvertetPanel,
        doublefaultPanel,
        firstServeWonPercent,
        secondServeWonPercent,
        winnersPanel,
        unforcedErrorPanel,
        longestRallyPanel,
        AvgFirstServeSpeedPanel,
        AvgSecondServeSpeedPanel,
        serveGameWon,
        returnGameWon,
        firstReturnGameWon,
        secondServeReturnWon,
        firstServePercent,
        p1NameScoreBoard,
        p2NameScoreBoard,
        p1NameStats,
        p2NameStats;

    public bool withdrawCard;
    public float totalTime;
    public bool ableStart;
    public GameObject startBttn, changTTBttn, warmUpPanel, statsPanel;
    public string[] tips;
    public Set set1PBP, set2PBP, set3PBP, set4PBP, set5PBP;
    public Statistic s1StatsP1,
        s1StatsP2,
        s2StatsP1,
        s2StatsP2,
        s3StatsP1,
        s3StatsP2,
        s4StatsP1,
        s4StatsP2,
        s5StatsP1,
        s5StatsP2,
        matchStatsP1,
        matchStatP2;

    /// <summary>
    /// Short-span counters read by SaveSetStatisP1 and SaveSetStatisP2. The fields ending in
    /// Percent are ints holding whole percentages, which the merge methods turn back into point
    /// counts by multiplying by a serve-point total and dividing by 100.
    /// </summary>
    public int tmpp1Ace = 0,
        tmpp2Ace = 0,
        tmpp1BreakPointSaved = 0,
        tmpp2BreakPointSaved = 0,
        tmpp1BreakPointConverted = 0,
        tmpp2BreakPointConverted = 0,
        tmpp1DoubleFault = 0,
        tmpp2DoubleFault = 0,
        tmpp1FirstServeWonPercent = 0,
        tmpp2FirstServeWonPercent = 0,
        tmpp1SecondServeWonPercent = 0,
        tmpp2SecondServeWonPercent = 0,
        tmpp1Winners = 0,
        tmpp2Winners = 0,
        tmpp1UnforcedErrors = 0,
        tmpp2UnforcedErrors = 0,
        tmpp1LongestRally = 0,
        tmpp2LongestRally = 0,
        tmpp1AvgFirstServeSpeed = 0,
        tmpp2AvgFirstServeSpeed = 0,
        tmpp1AvgSecondServeSpeed = 0,
        tmpp2AvgSecondServeSpeed = 0,
        tmpp1NumServe = 0,
        tmpp2NumServe = 0,
        tmpp1ServeGameWon = 0,
        tmpp1ReturnGameWon = 0,
        tmpp1FirstServeReturnWon = 0,
        tmpp1SecondServeReturnWon = 0,
        tmpp2ServeGameWon = 0,
        tmpp2ReturnGameWon = 0,
        tmpp2FirstServeReturnWon = 0,
        tmpp2SecondServeReturnWon = 0,
        tmpp1FirstServeReturnWonPercent = 0,
        tmpp1SecondServeReturnPointPercent = 0,
        tmpp2FirstServeReturnPointWonPercent = 0,
        tmpp2SecondServeReturnPointWonPercent = 0;

    /// <summary>
    /// These totals are the denominators for the percent conversions in the merge methods.
    /// tmplongestRally is one shared value, so both players' merged Statistic receive the same
    /// longest rally.
    /// </summary>
    public int
        tmpp1FirstServe = 0,
        tmpp1SecondServe = 0,
        tmpp2FirstServe = 0,
        tmpp2SecondServe = 0,
        tmpp1TotalServePoint = 0,
        tmpp1TotalWinServePoint = 0,
        tmpp2TotalServePoint = 0,
        tmpp2TotalWinServePoint = 0,
        tmpp1TotalGameServe = 0,
        tmpp2TotalGameServe = 0,
        tmpp1TotalGameReturn = 0,
        tmpp2TotalGameReturn = 0,
        tmpp1TotalBreakingPoint = 0,
        tmpp2TotalBreakingPoint = 0,
        tmplongestRally = 0,
        tmpwinner = 0, tmpp1FastestServe = 0, tmpp2FastestServe = 0,
        tmpp1ReturnPointWon = 0, tmpp2ReturnPointWon = 0;

    /// <summary>
    /// Zeroes every tmp counter and savedBreakingPoints. Because SaveSetStatisP1/P2 read these
    /// fields, calling this before the merge would make the merge add zeros, apart from the minimum
    /// of 1 that the merge forces on some counts.
    /// </summary>
    public void ResetTmpStat()
    {
        savedBreakingPoints = 0;
        // A chained assignment evaluates from the right, so the 0 on the last line is stored into
        // every field named in the chain.
        tmpp1Ace =
            tmpp2Ace =
                tmpp1BreakPointSaved =
                    tmpp2BreakPointSaved =
                        tmpp1BreakPointConverted =
                            tmpp2BreakPointConverted =
                                tmpp1DoubleFault =
                                    tmpp2DoubleFault =
                                        tmpp1FirstServeWonPercent =
                                            tmpp2FirstServeWonPercent =
                                                tmpp1SecondServeWonPercent =
                                                    tmpp2SecondServeWonPercent =
                                                        tmpp1Winners =
                                                            tmpp2Winners =
                                                                tmpp1UnforcedErrors =
                                                                    tmpp2UnforcedErrors =
                                                                        tmpp1LongestRally =
                                                                            tmpp2LongestRally =
                                                                                tmpp1AvgFirstServeSpeed =
                                                                                    tmpp2AvgFirstServeSpeed =
                                                                                        tmpp1AvgSecondServeSpeed =
                                                                                            tmpp2AvgSecondServeSpeed =
                                                                                                tmpp1NumServe =
                                                                                                    tmpp2NumServe =
                                                                                                        tmpp1ServeGameWon =
                                                                                                            tmpp1ReturnGameWon =
                                                                                                                tmpp1FirstServeReturnWon =
                                                                                                                    tmpp1SecondServeReturnWon =
                                                                                                                        tmpp2ServeGameWon =
                                                                                                                            tmpp2ReturnGameWon =
                                                                                                                                tmpp2FirstServeReturnWon =
                                                                                                                                    tmpp2SecondServeReturnWon =
                                                                                                                                        tmpp1FirstServeReturnWonPercent =
                                                                                                                                            tmpp1SecondServeReturnPointPercent =
                                                                                                                                                tmpp2FirstServeReturnPointWonPercent =
                                                                                                                                                    tmpp2SecondServeReturnPointWonPercent =
                                                                                                                                                        0;

        tmpp1FirstServe =
            tmpp1SecondServe =
                tmpp2FirstServe =
                    tmpp2SecondServe = 0;
        tmpp1TotalServePoint =
            tmpp1TotalWinServePoint =
                tmpp2TotalServePoint =
                    tmpp2TotalWinServePoint = 0;
        tmpp1TotalGameServe =
            tmpp2TotalGameServe = 0;
        tmpp1TotalGameReturn =
            tmpp2TotalGameReturn = 0;
        tmpp1TotalBreakingPoint =
            tmpp2TotalBreakingPoint = 0;
        tmplongestRally =
            tmpwinner = 0;
        tmpp1FastestServe =
            tmpp2FastestServe = 0;
        tmpp1ReturnPointWon =
            tmpp2ReturnPointWon = 0;
    }

    /// <summary>
    /// Same zeroing pattern as ResetTmpStat, applied to the running counters. Unlike ResetTmpStat,
    /// it leaves savedBreakingPoints untouched.
    /// </summary>
    public void ResetVarStat()
    {
        p1Ace =
            p2Ace =
                p1BreakPointSaved =
                    p2BreakPointSaved =
                        p1BreakPointConverted =
                            p2BreakPointConverted =
                                p1DoubleFault =
                                    p2DoubleFault =
                                        p1FirstServeWonPercent =
                                            p2FirstServeWonPercent =
                                                p1SecondServeWonPercent =
                                                    p2SecondServeWonPercent =
                                                        p1Winners =
                                                            p2Winners =
                                                                p1UnforcedErrors =
                                                                    p2UnforcedErrors =
                                                                        p1LongestRally =
                                                                            p2LongestRally =
                                                                                p1AvgFirstServeSpeed =
                                                                                    p2AvgFirstServeSpeed =
                                                                                        p1AvgSecondServeSpeed =
                                                                                            p2AvgSecondServeSpeed =
                                                                                                p1NumServe =
                                                                                                    p2NumServe =
                                                                                                        p1ServeGameWon =
                                                                                                            p1ReturnGameWon =
                                                                                                                p1FirstServeReturnWon =
                                                                                                                    p1SecondServeReturnWon =
                                                                                                                        p2ServeGameWon =
                                                                                                                            p2ReturnGameWon =
                                                                                                                                p2FirstServeReturnWon =
                                                                                                                                    p2SecondServeReturnWon =
                                                                                                                                        p1FirstServeReturnWonPercent =
                                                                                                                                            p1SecondServeReturnPointPercent =
                                                                                                                                                p2FirstServeReturnPointWonPercent =
                                                                                                                                                    p2SecondServeReturnPointWonPercent =
                                                                                                                                                        0;

        p1FirstServe =
            p1SecondServe =
                p2FirstServe =
                    p2SecondServe = 0;
        p1TotalServePoint =
            p1TotalWinServePoint =
                p2TotalServePoint =
                    p2TotalWinServePoint = 0;
        p1TotalGameServe =
            p2TotalGameServe = 0;
        p1TotalGameReturn =
            p2TotalGameReturn = 0;
        p1TotalBreakingPoint =
            p2TotalBreakingPoint = 0;
        longestRally =
            winner = 0;
        p1FastestServe =
            p2FastestServe = 0;
        p1ReturnPointWon =
            p2ReturnPointWon = 0;
    }

    public Game currentGame;

    /// <summary>
    /// Syncs the stats panel animation with the persisted hideStats flag. This method only plays a
    /// state and never changes the flag, so it can be called at any time to reapply the current
    /// setting.
    /// </summary>
    public void UpdateStatsState()
    {
        if (!GameManager.instance.gameData.hideStats)
        {
            // When stats are not hidden, the panel plays the "StatsDow" state. When they are
            // hidden, the else branch plays "StatsUp". Both names must match states in the panel's
            // Animator.
            statsPanel.GetComponent<Animator>().Play("StatsDow");
        }
        else
        {
            statsPanel.GetComponent<Animator>().Play("StatsUp");
        }
    }

    /// <summary>
    /// Toggles the stored preference and then applies it. The flip must come first because
    /// UpdateStatsState reads the flag to choose the animation.
    /// </summary>
    public void ChangeStatsState()
    {
        GameManager.instance.gameData.hideStats = !GameManager.instance.gameData.hideStats;
        UpdateStatsState();

        // While the tutorial is running, using the stats toggle also clears the tutorial's
        // match-stats step.
        if (TutorialController.instance.activing)
        {
            TutorialController.instance.DeactiveMatchStats();
        }
    }

    /// <summary>
    /// Sets ableStart, plays the start sound and, if the tutorial is active, deactivates all of its
    /// steps. Nothing here checks ableStart first, so repeated calls replay the sound.
    /// </summary>
    public void SetStart()
    {
        ableStart = true;
        SoundController.instance.PlayStartGameActualGame();
        if (TutorialController.instance.activing)
        {
            TutorialController.instance.DeactiveAll();
        }
    }

    /// <summary>
    /// Registers this component as the static instance so other code can reach it without a scene
    /// lookup.
    /// </summary>
    public void Awake()
    {
        instance = this;
    }

    public bool isBreakPoint;
    public bool isSetPoint;
    public bool isMatchPoint;

    public bool p1WonPoint;
    public bool WonGame;
    public int tmpP1Point, tmpP2Point;
    public bool p1Ad;
    public float maxRatingInGame, maxRatingP1, maxRatingP2;

    /// <summary>
    /// Merges stats2 into tmpStats in place. Speed averages are weighted by serve counts,
    /// percentages are turned back into counts before summing, and maxima are kept for longest
    /// rally and fastest serve. stats2 is also modified: zero counts are bumped to 1, and those
    /// bumped values are what get added.
    /// </summary>
    public void SaveStatactis(Statistic tmpStats, Statistic stats2)
    {
        // With no first serves on either side, the weighted-average divisor below would be zero.
        // Forcing stats2.firstServe to 1 gives divisor 1, so the result equals stats2's own
        // average. That extra 1 is later added to tmpStats.firstServe.
        if (stats2.firstServe == 0)
        {
            stats2.firstServe = 1;
        }

        // Weighted mean of first-serve speed. For example, 180 over 10 serves merged with 170 over
        // 5 serves gives (1800 + 850) / 15, about 176.7, before any truncation from the Statistic
        // field types.
        tmpStats.avgFirstServeSpeed =
            (tmpStats.avgFirstServeSpeed *
             tmpStats.firstServe +
             stats2.avgFirstServeSpeed *
             stats2.firstServe) /
            (tmpStats.firstServe + stats2.firstServe);

        // The second-serve count on each side is totalServePoint minus firstServe. If both are
        // zero, stats2.totalServePoint is raised by one so the divisor below becomes 1.
        if ((tmpStats.totalServePoint - tmpStats.firstServe) + (stats2.totalServePoint - stats2.firstServe) == 0)
        {
            stats2.totalServePoint++;
        }

        // Weighted mean of second-serve speed, using the derived second-serve counts as weights.
        // After the bump above, tmpStats's weight is 0 and stats2's is 1, so stats2's average is
        // taken as is.
        tmpStats.avgSecondServeSpeed =
            (tmpStats.avgSecondServeSpeed *
             (tmpStats.totalServePoint - tmpStats.firstServe) +
             stats2.avgSecondServeSpeed *
             (stats2.totalServePoint - stats2.firstServe)) /
            ((tmpStats.totalServePoint - tmpStats.firstServe) + (stats2.totalServePoint - stats2.firstServe));
        // Keeps the division on the firstServePercent line below from dividing by zero.
        if (stats2.totalServePoint == 0)
        {
            stats2.totalServePoint = 1;
        }

        tmpStats.firstServe += stats2.firstServe;
        tmpStats.totalServePoint += stats2.totalServePoint;
        // Unlike the merged averages, this percentage is computed from stats2's own counts only.
        // For example, 30 first serves out of 50 serve points gives 60.
        tmpStats.firstServePercent = (stats2.firstServe * 100) / (stats2.totalServePoint);
        tmpStats.ace += stats2.ace;
        tmpStats.doubleFault += stats2.doubleFault;
        // Converts stats2's won percentage back into a number of points, using stats2's
        // serve-point total, and adds it to the running won total. The percentage on the next line
        // is then recomputed from the merged totals.
        tmpStats.totalFirstServeWon += stats2.firstServeWonPercent * stats2.totalServePoint / 100;
        tmpStats.firstServeWonPercent = tmpStats.totalFirstServeWon * 100 / tmpStats.totalServePoint;
        tmpStats.totalSecondServeWon += stats2.secondServeWonPercent * stats2.totalServePoint / 100;
        tmpStats.secondServeWonPercent = tmpStats.totalSecondServeWon * 100 / tmpStats.totalServePoint;
        tmpStats.breakingPointFaced += stats2.breakingPointFaced;
        tmpStats.breakingPointSaved += stats2.breakingPointSaved;
        tmpStats.totalServicedGamePlayed += stats2.totalServicedGamePlayed;
        tmpStats.totalServiceGameWon += stats2.totalServiceGameWon;
        tmpStats.breakingPointOpportunities += stats2.breakingPointOpportunities;
        tmpStats.breakingPointConverted += stats2.breakingPointConverted;
        tmpStats.totalReturnPoint += stats2.totalReturnPoint;
        tmpStats.firstServeReturnPointWon += stats2.firstServeReturnPointWon * stats2.totalServePoint / 100;
        tmpStats.secondServeReturnPointWon += stats2.secondServeReturnPointWon * stats2.totalServePoint / 100;
        tmpStats.totalReturnGame += stats2.totalReturnGame;
        // Each break point converted by stats2 is counted as one return game won.
        tmpStats.returnGameWon += stats2.breakingPointConverted;
        tmpStats.returnPointWon += stats2.returnPointWon;
        // Longest rally and fastest serve keep the larger value instead of summing.
        tmpStats.longestRally = Mathf.Max(stats2.longestRally, tmpStats.longestRally);
        tmpStats.winners += stats2.winners;
        tmpStats.unforcedError += stats2.unforcedError;
        if (tmpStats.fastestServe < stats2.fastestServe)
        {
            tmpStats.fastestServe = stats2.fastestServe;
        }
    }

    /// <summary>
    /// Folds the tmpp2 counters into tmpStats and counts one more entry in totalMatch. Several
    /// fields are taken from the opponent's tmpp1 counters, because the opponent's serve points and
    /// break chances are this player's return points and break points faced. Like SaveStatactis, it
    /// first forces some zero counters to 1, and those changes persist in the fields.
    /// </summary>
    public void SaveSetStatisP2(Statistic tmpStats)
    {
        // Setting the field itself to 1 keeps the first-serve divisor nonzero. The change stays in
        // tmpp2FirstServe until ResetTmpStat runs, and it is also added to tmpStats.firstServe
        // below.
        if (tmpp2FirstServe == 0)
        {
            tmpp2FirstServe = 1;
        }

        // Weighted mean of first-serve speed. With no prior serves in tmpStats, the result is
        // exactly tmpp2AvgFirstServeSpeed.
        tmpStats.avgFirstServeSpeed =
            (tmpStats.avgFirstServeSpeed *
             tmpStats.firstServe +
             tmpp2AvgFirstServeSpeed *
             tmpp2FirstServe) /
            (tmpStats.firstServe + tmpp2FirstServe);

        // If there are no second serves on either side, tmpp2TotalServePoint is raised by one so
        // the second-serve divisor becomes 1.
        if ((tmpStats.totalServePoint - tmpStats.firstServe) + (tmpp2TotalServePoint - tmpp2FirstServe) == 0)
        {
            tmpp2TotalServePoint++;
        }

        tmpStats.avgSecondServeSpeed =
            (tmpStats.avgSecondServeSpeed *
             (tmpStats.totalServePoint - tmpStats.firstServe) +
             tmpp2AvgSecondServeSpeed *
             (tmpp2TotalServePoint - tmpp2FirstServe)) /
            ((tmpStats.totalServePoint - tmpStats.firstServe) + (tmpp2TotalServePoint - tmpp2FirstServe));
        // Guards the percentage divisions below. tmpStats.totalServePoint only grows from this
        // field, so once at least one serve point has been added, those divisions cannot hit zero.
        if (tmpp2TotalServePoint == 0)
        {
            tmpp2TotalServePoint = 1;
        }

        tmpStats.firstServe += tmpp2FirstServe;
        tmpStats.totalServePoint += tmpp2TotalServePoint;
        // Percentage from the merged totals. For example, 30 first serves in 50 serve points gives
        // 60.
        tmpStats.firstServePercent = (tmpStats.firstServe * 100) / (tmpStats.totalServePoint);
        // Each call counts one more entry in totalMatch, so calling this twice for the same span
        // counts it twice and double-adds every sum.
        tmpStats.totalMatch++;
        tmpStats.ace += tmpp2Ace;
        tmpStats.doubleFault += tmpp2DoubleFault;
        // The int percentage times the point total is divided by 100 in integer arithmetic, so
        // fractions are dropped. For example, 70% of 23 points gives 1610 / 100 = 16 points.
        tmpStats.totalFirstServeWon += tmpp2FirstServeWonPercent * tmpp2TotalServePoint / 100;
        tmpStats.firstServeWonPercent = tmpStats.totalFirstServeWon * 100 / tmpStats.totalServePoint;
        tmpStats.totalSecondServeWon += tmpp2SecondServeWonPercent * tmpp2TotalServePoint / 100;
        tmpStats.secondServeWonPercent = tmpStats.totalSecondServeWon * 100 / tmpStats.totalServePoint;
        // Break points faced come from the opponent's tmpp1TotalBreakingPoint, while this player's
        // own tmpp2TotalBreakingPoint counts as opportunities.
        tmpStats.breakingPointFaced += tmpp1TotalBreakingPoint;
        tmpStats.breakingPointSaved += tmpp2BreakPointSaved;
        tmpStats.totalServicedGamePlayed += tmpp2TotalGameServe;
        tmpStats.totalServiceGameWon += tmpp2ServeGameWon;
        tmpStats.breakingPointOpportunities += tmpp2TotalBreakingPoint;
        tmpStats.breakingPointConverted += tmpp2BreakPointConverted;
        // Return points are the opponent's serve points, and the return-won percentages are
        // applied to that same total.
        tmpStats.totalReturnPoint += tmpp1TotalServePoint;
        tmpStats.firstServeReturnPointWon += tmpp2FirstServeReturnPointWonPercent * tmpp1TotalServePoint / 100;
        tmpStats.secondServeReturnPointWon += tmpp2SecondServeReturnPointWonPercent * tmpp1TotalServePoint / 100;
        // As in SaveStatactis, returnGameWon is increased by the break points converted.
        tmpStats.totalReturnGame += tmpp2TotalGameReturn;
        tmpStats.returnGameWon += tmpp2BreakPointConverted;
        // Averages the two return percentages and applies that average to the opponent's serve
        // points. The integer division by 200 happens before the random factor is applied. For
        // example, 40% and 60% over 50 points gives 100 × 50 / 200 = 25, times 0.87 gives 21.75,
        // which the cast truncates to 21.
        tmpStats.returnPointWon += (int)((tmpp2FirstServeReturnPointWonPercent +
                                          tmpp2SecondServeReturnPointWonPercent) *
                                         tmpp1TotalServePoint / 200
                                         * Random.Range(0.85f, 0.9f));
        // Uses the shared tmplongestRally, so both players' merged Statistic receive the same
        // value.
        tmpStats.longestRally = Mathf.Max(tmplongestRally, tmpStats.longestRally);
        tmpStats.winners += tmpp2Winners;
        tmpStats.unforcedError += tmpp2UnforcedErrors;
        // Fastest serve keeps the maximum seen across merges.
        if (tmpStats.fastestServe < tmpp2FastestServe)
        {
            tmpStats.fastestServe = tmpp2FastestServe;
        }
    }

    /// <summary>
    /// Mirror of SaveSetStatisP2 for the tmpp1 counters, with the opponent-sourced fields taken
    /// from tmpp2. It also increments totalMatch and forces zero counts to 1 in place.
    /// </summary>
    public void SaveSetStatisP1(Statistic tmpStats)
    {
        // Keeps the first-serve average divisor nonzero, and the 1 is carried into
        // tmpStats.firstServe.
        if (tmpp1FirstServe == 0)
        {
            tmpp1FirstServe = 1;
        }

        // Weighted mean of first-serve speed across the stored and new first serves.
        tmpStats.avgFirstServeSpeed =
            (tmpStats.avgFirstServeSpeed * tmpStats.firstServe + tmpp1AvgFirstServeSpeed * tmpp1FirstServe) /
            (tmpStats.firstServe + tmpp1FirstServe);

        // When neither side has second serves, tmpp1TotalServePoint is raised by one so the
        // divisor below becomes 1.
        if ((tmpStats.totalServePoint - tmpStats.firstServe) + (tmpp1TotalServePoint - tmpp1FirstServe) == 0)
        {
            tmpp1TotalServePoint++;
        }

        // The weights are the derived second-serve counts (total minus first) on each side.
        tmpStats.avgSecondServeSpeed =
            (tmpStats.avgSecondServeSpeed *
             (tmpStats.totalServePoint - tmpStats.firstServe) +
             tmpp1AvgSecondServeSpeed *
             (tmpp1TotalServePoint - tmpp1FirstServe)) /
            ((tmpStats.totalServePoint - tmpStats.firstServe) +
             (tmpp1TotalServePoint - tmpp1FirstServe));

        // Here firstServe is added before the zero check on the total. This ordering is harmless
        // because the check only touches tmpp1TotalServePoint.
        tmpStats.firstServe += tmpp1FirstServe;
        if (tmpp1TotalServePoint == 0)
        {
            tmpp1TotalServePoint = 1;
        }

        // Merged total used as the divisor for the three percentages below.
        tmpStats.totalServePoint += tmpp1TotalServePoint;
        tmpStats.firstServePercent = (tmpStats.firstServe * 100) / (tmpStats.totalServePoint);
        tmpStats.totalMatch++;
        tmpStats.ace += tmpp1Ace;
        tmpStats.doubleFault += tmpp1DoubleFault;
        // Integer arithmetic drops fractions. For example, 65% of 17 points gives 1105 / 100 = 11
        // won points added.
        tmpStats.totalFirstServeWon += tmpp1FirstServeWonPercent * tmpp1TotalServePoint / 100;
        tmpStats.firstServeWonPercent = tmpStats.totalFirstServeWon * 100 / tmpStats.totalServePoint;
        tmpStats.totalSecondServeWon += tmpp1SecondServeWonPercent * tmpp1TotalServePoint / 100;
        tmpStats.secondServeWonPercent = tmpStats.totalSecondServeWon * 100 / tmpStats.totalServePoint;
        // Faced break points are the opponent's totals, and opportunities are this player's own.
        tmpStats.breakingPointFaced += tmpp2TotalBreakingPoint;
        tmpStats.breakingPointSaved += tmpp1BreakPointSaved;
        tmpStats.totalServicedGamePlayed += tmpp1TotalGameServe;
        tmpStats.totalServiceGameWon += tmpp1ServeGameWon;
        tmpStats.breakingPointOpportunities += tmpp1TotalBreakingPoint;
        tmpStats.breakingPointConverted += tmpp1BreakPointConverted;
        // Return points are the opponent's serve points, matching the P2 mirror with the roles
        // swapped.
        tmpStats.totalReturnPoint += tmpp2TotalServePoint;
        tmpStats.firstServeReturnPointWon += tmpp1FirstServeReturnWonPercent * tmpp2TotalServePoint / 100;
        tmpStats.secondServeReturnPointWon += tmpp1SecondServeReturnPointPercent * tmpp2TotalServePoint / 100;
        tmpStats.totalReturnGame += tmpp1TotalGameReturn;
        tmpStats.returnGameWon += tmpp1BreakPointConverted;
        // Same scaled estimate as in SaveSetStatisP2. The two return percentages are averaged over
        // the opponent's serve points with integer division, then scaled by a random factor from
        // 0.85 to 0.9 and truncated by the cast.
        tmpStats.returnPointWon += (int)((tmpp1FirstServeReturnWonPercent +
                                          tmpp1SecondServeReturnPointPercent) *
                                         tmpp2TotalServePoint / 200
                                         * Random.Range(0.85f, 0.9f));
        tmpStats.longestRally = Mathf.Max(tmplongestRally, tmpStats.longestRally);
        tmpStats.winners += tmpp1Winners;
        tmpStats.unforcedError += tmpp1UnforcedErrors;
        if (tmpStats.fastestServe < tmpp1FastestServe)
        {
            tmpStats.fastestServe = tmpp1FastestServe;
        }
    }
    public GameObject chatBttn;
    public GameObject scoreboard;

    public GameObject tiredGameObj;

    /// <summary>
    /// Reset to 0 by ResetTmpStat along with the tmp counters, but not by ResetVarStat.
    /// </summary>
    public int savedBreakingPoints;
    public Text p1Increase,p2Decrease;
    public List<int> usedCards;
    public GameObject tutorialIncreased;
}
