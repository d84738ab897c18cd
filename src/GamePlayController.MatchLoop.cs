/*
 * Runs the per-frame match loop of a tennis-style game and keeps a point-by-point history in
 * serializable Set, Game and Point objects. Update does nothing unless the game is Playing. It
 * refreshes the tactic-preview and fatigue labels, eases each side's shown rating toward a target
 * built from bonuses, tactic effects and energy penalties, and in single player counts down a
 * timer. When that timer runs out, a point is resolved through CalculatePoint and
 * CheckImportantPoints, filed under the current game, tie break and set, and followed by a random
 * extra delay that doubles as rally length. EnergySubtract charges energy for both sides, and
 * multiplayer clients that do not calculate read their values instead and return before the point
 * timer runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One set's history: games holds finished regular games and ties holds tie-break points, both
/// filled by Update; the constructor creates both lists so a fresh Set can be added to at once.
/// </summary>
[System.Serializable] public class Set
{
    public List<Game> games;
    public bool isTie;
    public List<Point> // isTie == true
    ties;
    public Set() // constructor
    { 
        games = new List<Game>(); ties = new List<Point>();
    }
    /// <summary>
    /// Turns the whole set to the other player's point of view by inverting every game and
    /// tie-break point in place; isTie is left as it is.
    /// </summary>
    public void Invert()
    {
        foreach(Game g in games)
        {
            g.Invert();
        }
        foreach(Point p in ties)
        {
            p.Invert();
        }
    }
}
/// <summary>
/// One game's record: points receives each point except the one that ends the game, and p1/p2 are
/// filled with the set's game counts once the game is won.
/// </summary>
[System.Serializable] public class Game
{
    public List<Point> // isTie == false
    points;
    public int p1; //p1 Score
    public int p2; //p2 Score
    public int whoServe; // 0: player 1 serve, 1 : player 2 serve
    public bool p1Won;
    public bool breakPoint;
    public Game()
    {
        points = new List<Point>();
    }
    /// <summary>
    /// Swaps the two game counts, flips whoServe between 0 and 1, negates p1Won and inverts each
    /// stored point, so calling it twice restores the original; breakPoint is not touched.
    /// </summary>
    public void Invert()
    {
        int temp = p2;
        p2 = p1;
        p1 = temp;
        whoServe = 1 - whoServe;
        p1Won = !p1Won;
        foreach(Point p in points)
        {
            p.Invert();
        }
    }
}
/// <summary>
/// Snapshot of one point: the server (copied from whoTurn), the winner as 1 or 2, the importance
/// flags read after CheckImportantPoints, and the point counters read after CalculatePoint.
/// </summary>
[System.Serializable] public class Point
{
    public int whoServe;
    public int whoWin;
    public bool isBreakPoint;
    public bool isSetPoint;
    public bool isMatchPoint;
    public bool isTiePoint;
    public int p1Score;
    public int p2Score;
    public bool p1Ad; // AD -40
    /// <summary>
    /// Mirrors the point for the other player: the 0/1 server index and the two scores are swapped,
    /// and p1Ad is negated.
    /// </summary>
    public void Invert()
    {
        whoServe = 1 - whoServe;
        // whoWin is stored as 1 for p1 and 2 for p2, so 3 - whoWin swaps the two.
        whoWin = 3 - whoWin;
        int temp = p2Score;
        p2Score = p1Score;
        p1Score = temp;
        p1Ad = !p1Ad;
    }
}
public partial class GamePlayController : MonoBehaviour
{
    public float minX1 = 0.5f;
    public float maxX1 = 1f / 1.5f;
    public float maxTime = 0.1f;
    public float minTime = 0.05f;
    public float timeWaitAtTarget = 0.1f;
    public float awareness = 0.12f;

    public float maxRatingPerPlayer = 2500;

    /// <summary>
    /// Order matters here: labels and ratings are refreshed first, non-calculating multiplayer
    /// clients return early, and only then does the point timer run, so points are resolved only on
    /// a client that calculates them; UpdateScore runs on every Playing frame.
    /// </summary>
    void Update()
    {
        if (GameManager.instance.gameState != GameState.Playing) return;

        // Preview labels are rebuilt only on frames 1, 4, 7 and so on, which keeps CalcualteBefore
        // and the string building off two frames out of three.
        if (Time.frameCount % 3 == 1)
        {
            // While a card is dragged, the labels show what the tactic would change: both are
            // switched on, CalcualteBefore fills p1, p1e, p2 and p2e, and each label is built from
            // those.
            if (EventController.instance.onDrag && EventController.instance.firstCardDraged != null)
            {
                if (!p1Increase.gameObject.activeInHierarchy)
                {
                    p1Increase.gameObject.SetActive(true);
                }
                if (!p2Decrease.gameObject.activeInHierarchy)
                {
                    p2Decrease.gameObject.SetActive(true);
                }

                ActiveTacticController.instance.CalcualteBefore();

                p1Increase.text = "";
                p2Decrease.text = "";

                if (ActiveTacticController.instance.p1 != 0)
                {
                    // p1 is shown at one tenth with one decimal and a plus sign, e.g. 25 becomes
                    // +2.5; p1e follows as a whole number in brackets, coloured with
                    // codeXPreNummber.
                    p1Increase.text = "+" + (ActiveTacticController.instance.p1 * 0.1f).ToString("0.0");
                }
                if (ActiveTacticController.instance.p1e != 0)
                {
                    p1Increase.text += GameManager.instance.ColorText(GameManager.instance.codeXPreNummber, "(+" + ActiveTacticController.instance.p1e.ToString("0") + ")");
                }

                if (ActiveTacticController.instance.p2 != 0)
                {
                    // No sign is added here, so the value's own sign shows, e.g. -30 becomes -3.0.
                    p2Decrease.text = (ActiveTacticController.instance.p2 * 0.1f).ToString("0.0");
                }
                if (ActiveTacticController.instance.p2e != 0)
                {
                    p2Decrease.text += GameManager.instance.ColorText(GameManager.instance.codeMaterial[0], "(" + ActiveTacticController.instance.p2e.ToString("0") + ")");
                }

                // A label whose effects were all zero ends up empty and is hidden again, so only
                // non-zero changes are shown.
                if (p1Increase.text == "") p1Increase.gameObject.SetActive(false);
                if (p2Decrease.text == "") p2Decrease.gameObject.SetActive(false);
            }
            else
            {
                // Without a drag both labels are hidden; the activeInHierarchy checks skip
                // SetActive when they are already off.
                if (p1Increase.gameObject.activeInHierarchy)
                {
                    p1Increase.gameObject.SetActive(false);
                }

                if (p2Decrease.gameObject.activeInHierarchy)
                {
                    p2Decrease.gameObject.SetActive(false);
                }
            }

            

        }


        // Fatigue badge: energy under 40 but above 10 shows Tired with the first icon, 10 or less
        // shows Exhausted with the second icon, and 40 or more hides the badge. It is not updated
        // during isJustStarting.
        if (!isJustStarting)
        {
            if (GameManager.instance.gameData.energy < 40)
            {
                if (GameManager.instance.gameData.energy > 10)
                {
                    instance.tiredGameObj.gameObject.SetActive(true);
                    instance.tiredGameObj.transform.GetChild(0).gameObject.SetActive(true);
                    instance.tiredGameObj.transform.GetChild(1).gameObject.SetActive(false);
                    instance.tiredGameObj.transform.GetChild(2).GetComponent<Text>().text = "Tired";
                    instance.tiredGameObj.transform.GetChild(3).GetComponent<Text>().text = "-10% rating";
                }
                else
                {
                    instance.tiredGameObj.gameObject.SetActive(true);
                    instance.tiredGameObj.transform.GetChild(0).gameObject.SetActive(false);
                    instance.tiredGameObj.transform.GetChild(1).gameObject.SetActive(true);
                    instance.tiredGameObj.transform.GetChild(2).GetComponent<Text>().text = "Exhausted";
                    instance.tiredGameObj.transform.GetChild(3).GetComponent<Text>().text = "-40% rating";
                }
            }
            else
            {
                if(instance.tiredGameObj.gameObject.activeInHierarchy)
                instance.tiredGameObj.gameObject.SetActive(false);
            }
        }

        if (GameManager.instance.gameMode == GameMode.Multiplayer)
        {
            float team1ValueTennis;
            float team2ValueTennis;
            float team1Bonus;
            float team2Bonus;

            // Each client maps its own team to the p1 side, so a team 2 player gets their totals
            // and bonuses swapped into the team1 variables.
            if (MultiplayerManager.instance.team == 1)
            {
                team1ValueTennis = MultiplayerManager.instance.team1TotalTennisLevel;
                team2ValueTennis = MultiplayerManager.instance.team2TotalTennisLevel;
                team1Bonus = MultiplayerManager.instance.team1TotalBonus;
                team2Bonus = MultiplayerManager.instance.team2TotalBonus;
            }
            else
            {
                team1ValueTennis = MultiplayerManager.instance.team2TotalTennisLevel;
                team2ValueTennis = MultiplayerManager.instance.team1TotalTennisLevel;
                team2Bonus = MultiplayerManager.instance.team1TotalBonus;
                team1Bonus = MultiplayerManager.instance.team2TotalBonus;
            }

            // Shown ratings ease toward their targets: each frame closes a 3 × deltaTime share of
            // the gap, about 5% at 60 fps. The target is tennis level plus bonus × 10 plus the
            // tactic effect.
            p1ExperienceLevelValueRunning = Mathf.Lerp(p1ExperienceLevelValueRunning,
                                       team1ValueTennis+ team1Bonus * 10 + ActiveTacticController.instance.meAIEffect,
                                       3 * Time.deltaTime);
            p2ExperienceLevelValueRunning = Mathf.Lerp(p2ExperienceLevelValueRunning,
                                       team2ValueTennis + team2Bonus * 10 + ActiveTacticController.instance.opAIEffect,
                                       3 * Time.deltaTime);
            // In a legend match the opponent's value is eased a second time, toward its tennis
            // level minus AmountRatingSub of the coach's energy.
            if (MultiplayerManager.instance.isLegendMatch)
            {
                p2ExperienceLevelValueRunning = Mathf.Lerp(p2ExperienceLevelValueRunning, team2ValueTennis - AmountRatingSub(team2ValueTennis, MultiplayerManager.instance.energyTennisCoach, GameManager.instance.gameData.legendCoach.maxEnergy), 3 * Time.deltaTime);
            }
            // Shown at one tenth with one decimal, e.g. 1234 becomes 123.4.
            p1ExperienceLevel.text = (p1ExperienceLevelValueRunning * 0.1f).ToString("0.0");
            p2ExperienceLevel.text = (p2ExperienceLevelValueRunning * 0.1f).ToString("0.0");

            UpdateBarExperience();
        }

        // A multiplayer client that does not calculate takes its state from GetValuesFromServer.
        // It charges energy once whenever either point counter changed since the last frame,
        // updates score and clock, and returns so the point timer below never runs here.
        if ((GameManager.instance.gameMode == GameMode.Multiplayer && (MultiplayerManager.instance.amITheOneToCalculate == false)))
        {
            if (MultiplayerManager.instance.amITheOneToCalculate == false)
            {
                GetValuesFromServer();
                if (
                    (previousPointP1 != p1Point || previousPointP2 != p2Point))
                {
                    EnergySubtract();
                }
                previousPointP1 = p1Point;
                previousPointP2 = p2Point;
            }

            UpdateScore();

            if (isJustStarting) return;
            timeClock += Time.deltaTime;
            // Each real second counts as 500 match seconds; the text is the hours component, then
            // h, then minutes, e.g. 30 s gives 15000 s and shows 4h10.
            clock.text = System.TimeSpan.FromSeconds((double)timeClock * 500).Hours.ToString() + "h";
            clock.text += System.TimeSpan.FromSeconds((double)timeClock * 500).ToString(@"mm");

            return;
        }
        if(GameManager.instance.gameMode == GameMode.SinglePlayer)
        {
            // AI card play: p2cooldown must run out first, then clockAIUpdate. When both have
            // expired and the start phase is over, the AI throws a card and both timers are reset.
            // During isJustStarting clockAIUpdate stays negative, so the AI plays as soon as the
            // start phase ends.
            p2cooldown -= Time.deltaTime;
            if (p2cooldown <= 0)
            {
                clockAIUpdate -= Time.deltaTime;
                if (clockAIUpdate < 0)
                {
                    if (!isJustStarting)
                    {
                        ActiveTacticController.instance.AIThrowCard();

                        p2cooldown = GameManager.instance.coldownTime;

                        clockAIUpdate = AIUpdateTime();
                    }
                }
            }


            // Target rating: the base value, plus the tie-break bonus while on a tie break, plus
            // the final-set bonus in set 3 of best of 3 or set 5 of best of 5, plus the tactic
            // effect × 10.
            float p1ExperienceLevelValue2 = p1ExperienceLevelValue + ((isOnTieBreak == true) ? p1TiebreakBonus : 0)
                + ((currentSet == 3 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (currentSet == 5 && GameManager.instance.matchFormat == MatchFormat.BestOf5) ? p1FinalSetBonus : 0)
                + ActiveTacticController.instance.amountMeEffect * 10;



            // Energy penalties are taken from the base value only, not from the bonuses: 10% for
            // energy from 10 up to 40 and 40% below 10. For example, base 1500 with energy 25
            // loses 150.
            p1ExperienceLevelValueRunning = Mathf.Lerp(p1ExperienceLevelValueRunning,
                                        p1ExperienceLevelValue2
                                        - ((0.1f * p1ExperienceLevelValue) * ((GameManager.instance.gameData.energy < 40 && GameManager.instance.gameData.energy >= 10) ? 1 : 0))
                                        - ((0.4f * p1ExperienceLevelValue) * ((GameManager.instance.gameData.energy < 10) ? 1 : 0)),
                                        3 * Time.deltaTime);

            float p2ExperienceLevelValue2 = p2ExperienceLevelValue + ((isOnTieBreak == true) ? p2TiebreakBonus : 0)
               + ((currentSet == 3 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (currentSet == 5 && GameManager.instance.matchFormat == MatchFormat.BestOf5) ? p2FinalSetBonus : 0)
               + ActiveTacticController.instance.amountOpEffect * 10;

            // The opponent follows the same rules but uses p2Energy instead of the stored player
            // energy.
            p2ExperienceLevelValueRunning = Mathf.Lerp(p2ExperienceLevelValueRunning,
                                        p2ExperienceLevelValue2
                                        - ((0.1f * p2ExperienceLevelValue) * ((p2Energy < 40 && p2Energy >= 10) ? 1 : 0))
                                        - ((0.4f * p2ExperienceLevelValue) * ((p2Energy < 10) ? 1 : 0)),
                                        3 * Time.deltaTime);

            UpdateBarExperience();

            p1ExperienceLevel.text = (p1ExperienceLevelValueRunning * 0.1f).ToString("0.0");
            p2ExperienceLevel.text = (p2ExperienceLevelValueRunning * 0.1f).ToString("0.0");
        }


        // From here on the point timer runs: timeClock drives the clock and timeGame counts down
        // to the next point.
        if (isJustStarting) return;
        timeClock += Time.deltaTime;
        timeGame -= Time.deltaTime;
        clock.text = System.TimeSpan.FromSeconds((double)timeClock * 500).Hours.ToString() + "h";
        clock.text += System.TimeSpan.FromSeconds((double)timeClock * 500).ToString(@"mm");
        // Point resolution. Set, server and tie-break state are copied first, so the record uses
        // the values from before CalculatePoint even if that call moves them on; the importance
        // flags are read after CheckImportantPoints.
        if (timeGame <= 0)
        {
            int currentSet = this.currentSet;
            int whoTurn = this.whoTurn;
            bool isOnTieBreak = this.isOnTieBreak;
            Point newPoint = new Point();
            newPoint.isTiePoint = isOnTieBreak;
            CalculatePoint();
            CheckImportantPoints();
            // A point won by p1 while isBreakPoint is set counts into savedBreakingPoints.
            if(p1WonPoint && isBreakPoint)
            {
                savedBreakingPoints += 1;
            }
            newPoint.isBreakPoint = isBreakPoint;
            newPoint.isSetPoint = isSetPoint;
            newPoint.isMatchPoint = isMatchPoint;
            newPoint.p1Ad = p1Ad;
            // currentGame.p1Won is rewritten on every point, so once the game is filed it holds
            // the winner of its last point.
            currentGame.whoServe = whoTurn;
            currentGame.p1Won = p1WonPoint;
            newPoint.whoServe = whoTurn;
            newPoint.whoWin = p1WonPoint ? 1 : 2;
            // Scores are copied only when the point does not end the game. Regular points take
            // p1Point/p2Point, and tie-break points take the per-set tie counters for sets 1 to 5;
            // any other set number leaves them at 0.
            if (!isOnTieBreak)
            {
                // normal game
                if (!WonGame)
                {
                    newPoint.p1Score = p1Point;
                    newPoint.p2Score = p2Point;
                }
            }else
            {
                if (!WonGame)
                {
                    if (currentSet == 1)
                    {
                        newPoint.p1Score = p1S1Tie;
                        newPoint.p2Score = p2S1Tie;
                    }
                    if (currentSet == 2)
                    {
                        newPoint.p1Score = p1S2Tie;
                        newPoint.p2Score = p2S2Tie;
                    }
                    if (currentSet == 3)
                    {
                        newPoint.p1Score = p1S3Tie;
                        newPoint.p2Score = p2S3Tie;
                    }
                    if (currentSet == 4)
                    {
                        newPoint.p1Score = p1S4Tie;
                        newPoint.p2Score = p2S4Tie;
                    }
                    if (currentSet == 5)
                    {
                        newPoint.p1Score = p1S5Tie;
                        newPoint.p2Score = p2S5Tie;
                    }
                }
            }
            // A regular point joins currentGame, but the game-winning point is not added; instead
            // the game takes the set's game counts and is appended to that set's games. Tie-break
            // points go to the set's ties, except the one that ends it, which is not stored.
            if (!isOnTieBreak)
            {
                if (!WonGame)
                {
                    currentGame.points.Add(newPoint);
                }
                if (WonGame)
                {
                    if (currentSet == 1)
                    {
                        currentGame.p1 = p1S1Score;
                        currentGame.p2 = p2S1Score;
                        set1PBP.games.Add(currentGame);
                    }
                    if (currentSet == 2)
                    {
                        currentGame.p1 = p1S2Score;
                        currentGame.p2 = p2S2Score;
                        set2PBP.games.Add(currentGame);
                    }
                    if (currentSet == 3)
                    {
                        currentGame.p1 = p1S3Score;
                        currentGame.p2 = p2S3Score;
                        set3PBP.games.Add(currentGame);
                    }
                    if (currentSet == 4)
                    {
                        currentGame.p1 = p1S4Score;
                        currentGame.p2 = p2S4Score;
                        set4PBP.games.Add(currentGame);
                    }
                    if (currentSet == 5)
                    {
                        currentGame.p1 = p1S5Score;
                        currentGame.p2 = p2S5Score;
                        set5PBP.games.Add(currentGame);
                    }
                }
            } else
            {
                if (!WonGame)
                {
                    if (currentSet == 1)
                    {
                        set1PBP.ties.Add(newPoint);
                    }
                    if (currentSet == 2)
                    {
                        set2PBP.ties.Add(newPoint);
                    }
                    if (currentSet == 3)
                    {
                        set3PBP.ties.Add(newPoint);
                    }
                    if (currentSet == 4)
                    {
                        set4PBP.ties.Add(newPoint);
                    }
                    if (currentSet == 5)
                    {
                        set5PBP.ties.Add(newPoint);
                    }
                }
            }

            // After a won game a fresh Game starts, so the filed one is not changed by later
            // points.
            if(WonGame)
            {
                currentGame = new Game();
            }

            // The next delay is speedGame plus a random extra chosen from the counters after
            // CalculatePoint. A later hit replaces an earlier one rather than adding to it:
            // counter 2 gives a 25% chance of +20%, 3 gives 35% of +65–90%, 4 gives 40% of
            // +95–120%, and 5 gives 40% of +50%.
            timeGame = speedGame;
            float adtionalTime = 0;
            if(p1Point == 2 || p2Point == 2)
            {
                if (Random.Range(0f, 1f) < 0.25f)
                {
                    adtionalTime = speedGame * 0.2f;
                }
            }
            if (p1Point == 3 || p2Point == 3)
            {
                if (Random.Range(0f, 1f) < 0.35f)
                {
                    adtionalTime = speedGame * Random.Range(0.65f, 0.9f);
                }
            }
            if (p1Point == 4 || p2Point == 4)
            {
                if (Random.Range(0f, 1f) < 0.4f)
                {
                    adtionalTime = speedGame * Random.Range(0.95f, 1.2f);
                }
            }
            if (p1Point == 5 || p2Point == 5)
            {
                if (Random.Range(0f, 1f) < 0.4f)
                {
                    adtionalTime = speedGame * 0.5f;
                }
            }

            // Rally length in shots is the extra share × a whole number from 25 to 49, truncated;
            // e.g. an extra of 0.8 of speedGame × 40 gives 32. No extra time gives 0, and both
            // maxima keep the largest value seen.
            int textime = (int)((adtionalTime/speedGame) * Random.Range(25, 50));
            if(longestRally < textime)
            {
                longestRally = textime;
            }
            if(tmplongestRally < textime)
            {
                tmplongestRally = textime;
            }
            timeGame += adtionalTime;
            // Energy is charged once per resolved point.
            EnergySubtract();
            UpdateEnergy();
        }
        // The score display refreshes every frame, whether or not a point was played.
        UpdateScore();

        // A calculating multiplayer client calls AssignValues last, after this frame's point and
        // score updates.
        if ((GameManager.instance.gameMode == GameMode.Multiplayer && MultiplayerManager.instance.amITheOneToCalculate))
        {
            AssignValues();
        }
    }

    /// <summary>
    /// Applies one point's energy change. Player energy moves by p1SpeedEnergyDrain, scaled down by
    /// the stadium's percentage reduction, only when maxEnergy is 0 or less; e.g. a drain of -2
    /// with reduction 25 gives -1.5. The result is clamped to 0–101, and a maxEnergy of 1 or more
    /// pins it at 100.
    /// </summary>
    public void EnergySubtract()
    {
        if (GameManager.instance.gameData.maxEnergy <= 0)
        {
            GameManager.instance.gameData.energy += p1SpeedEnergyDrain * (1f - GameManager.instance.gameData.personalStadium.drainEnergySpeedReduction * 0.01f);
        }
        GameManager.instance.gameData.energy = Mathf.Clamp(GameManager.instance.gameData.energy, 0f, 101f);
        if (GameManager.instance.gameData.maxEnergy >= 1)
        {
            GameManager.instance.gameData.energy = 100;
        }
        // Unless isP2EnergyMax is set, the single-player opponent drains by p2SpeedEnergyDrain,
        // floored at 0. Below a threshold it may refill in steps of 20: odd tournament type values
        // use 37 and even ones use 39, so at most one refill runs per call.
        if (GameManager.instance.gameMode == GameMode.SinglePlayer && isP2EnergyMax == false)
        {
            p2Energy += p2SpeedEnergyDrain;
            if (p2Energy <= 0)
            {
                p2Energy = 0;
            }
            if (p2Energy < 37)
            {
                // Outside ATPFinals a refill needs round 3 or later and adds 20, 40, 60 or 80,
                // since Random.Range with ints excludes the max; ATPFinals always refills by 40,
                // 60 or 80. The result is capped at 100.
                if ((int)GameManager.instance.gameData.tournament.type % 2 == 1)
                {
                    if (GameManager.instance.gameData.tournament.type != TournamentType.ATPFinals)
                    {
                        if (GameManager.instance.gameData.currentRoundTournament >= 3)
                        {
                            p2Energy += Random.Range(1, 5) * 20;
                        }

                    }
                    else
                    {
                        p2Energy += Random.Range(2, 5) * 20;

                    }
                    if (p2Energy > 100) p2Energy = 100;
                }
            }
            if (p2Energy < 39)
            {
                if ((int)GameManager.instance.gameData.tournament.type % 2 == 0)
                {
                    if (GameManager.instance.gameData.tournament.type != TournamentType.ATPFinals)
                    {
                        if (GameManager.instance.gameData.currentRoundTournament >= 3)
                        {
                            p2Energy += Random.Range(1, 5) * 20;
                        }

                    }
                    else
                    {
                        p2Energy += Random.Range(2, 5) * 20;

                    }
                    if (p2Energy > 100) p2Energy = 100;
                }
            }
        }
        // In multiplayer only the calculating client changes the coach energy, floored at 0 with
        // no upper cap here.
        if (GameManager.instance.gameMode == GameMode.Multiplayer && MultiplayerManager.instance.amITheOneToCalculate)
        {
            MultiplayerManager.instance.energyTennisCoach += p2SpeedEnergyDrain;
            if (MultiplayerManager.instance.energyTennisCoach <= 0)
            {
                MultiplayerManager.instance.energyTennisCoach = 0;
            }
        }
    }
    public void UpdateEnergy()
    {
    }
}
