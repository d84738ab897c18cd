/*
 * Scores one point of a simulated tennis match on this controller's shared score fields. It picks
 * the point winner, then flags whether the point was a break, set or match point from the score as
 * it stood before the point. The point is then applied either to the current set's tie-break
 * counters or to the regular game score. Regular-game points also update serve, return, break,
 * winner and error statistics in two parallel counter sets, one plain and one prefixed tmp. A won
 * game feeds the set's game count, which can end the set, start a tie-break at 6-6, or end the
 * match through EventController's Win or Lose. Celebrations and score-panel moves are started as
 * coroutines from here, and the serve indicators are switched whenever the server changes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Analytics;
using TMPro;
using UnityEngine.EventSystems;

public partial class GamePlayController : MonoBehaviour
{
    /// <summary>
    /// The method runs in three phases: choose the winner, derive the point flags from the
    /// pre-point score, then mutate the score. Every exit that ends a set adds timeClock to
    /// totalTime and zeroes it, so totalTime grows set by set. Every tie-break branch that ends a
    /// set returns at once. A tie-break point that does not end the set falls to the end of the
    /// method. Because of both paths, tie-break points never reach the serve, return, winner or
    /// error counters.
    /// </summary>
    public void CalculatePoint()
    {
        p1WonPoint = false;

        if (justBreak)
        {
            _ = countBreaks;
        }

        // The winner comes from the two running experience values alone. Everything below reads
        // p1WonPoint, so it must be set before any flag or scoring step. True means player 1 won
        // the point.
        p1WonPoint = WhoWon(p1ExperienceLevelValueRunning, p2ExperienceLevelValueRunning);


        // These flags are cleared on every call and rebuilt from the score before this point is
        // applied, so they describe the point being played rather than the next one. The break
        // statistics below read isBreakPoint again after the score has changed.
        WonGame = false;
        isBreakPoint = false;
        isMatchPoint = false;
        isSetPoint = false;

        // xác định break point, set point, match point

        if ((p1Point == 4 && whoTurn == 0) ||
           (p2Point == 4 && whoTurn == 1) ||
            (p1Point == 3 && p2Point < 3 && whoTurn == 0) ||
           (p2Point == 3 && p1Point < 3 && whoTurn == 1))
        {
            // Game points run 0 to 4, where 3 is forty and 4 is advantage. whoTurn 1 means player
            // 1 serves and 0 means player 2 serves. A break point is the receiver on advantage, or
            // the receiver on forty while the server is below forty. For example, P1 on 3 and P2
            // on 2 with whoTurn 0 qualifies, while 3-3 deuce does not. Points inside a tie-break
            // are never flagged here.
            if (!isOnTieBreak) isBreakPoint = true;
        }

        // Records whether player 1 leads the current tie-break or game. The match-point check
        // reads it only when isSetPoint is set, to choose whose set count to compare. It stays
        // false when the scores are level, and the match-point check then looks at player 2's
        // sets.
        var isFinalSetWonByP1 = false;

        // In a tie-break, the per-set tie counters are compared directly. A set point is any score
        // where the leader already has 6 or more and is at least one ahead: 6-5 and 8-7 qualify,
        // 6-6 and 5-4 do not. Only the block that matches currentSet runs.
        if (isOnTieBreak)
        {
            if(currentSet == 1)
            {
                if (Mathf.Max(p1S1Tie, p2S1Tie) >= 6 && Mathf.Abs(p1S1Tie - p2S1Tie) >= 1)
                {
                    isSetPoint = true;
                }

                // A strict lead is required, so at 6-6 the flag stays false even though the
                // set-point test above may not have fired.
                if (p1S1Tie > p2S1Tie)
                {
                    isFinalSetWonByP1 = true;
                }
            }

            if (currentSet == 2)
            {
                if (Mathf.Max(p1S2Tie, p2S2Tie) >= 6 && Mathf.Abs(p1S2Tie - p2S2Tie) >= 1)
                {
                    isSetPoint = true;
                }

                if (p1S2Tie > p2S2Tie)
                {
                    isFinalSetWonByP1 = true;
                }
            }

            if (currentSet == 3)
            {
                if (Mathf.Max(p1S3Tie, p2S3Tie) >= 6 && Mathf.Abs(p1S3Tie - p2S3Tie) >= 1)
                {
                    isSetPoint = true;
                }

                if (p1S3Tie > p2S3Tie)
                {
                    isFinalSetWonByP1 = true;
                }
            }

            if (currentSet == 4)
            {
                if (Mathf.Max(p1S4Tie, p2S4Tie) >= 6 && Mathf.Abs(p1S4Tie - p2S4Tie) >= 1)
                {
                    isSetPoint = true;
                }

                if (p1S4Tie> p2S4Tie)
                {
                    isFinalSetWonByP1 = true;
                }
            }

            if (currentSet == 5)
            {
                if (Mathf.Max(p1S5Tie, p2S5Tie) >= 6 && Mathf.Abs(p1S5Tie - p2S5Tie) >= 1)
                {
                    isSetPoint = true;
                }

                if (p1S5Tie > p2S5Tie)
                {
                    isFinalSetWonByP1 = true;
                }
            }
        }
        else
        {
            // In a regular game, a set point needs the game leader to hold 5 games while the
            // opponent has fewer than 5, or 6 games against 5. For example, 5-4 and 6-5 qualify,
            // but 5-5 does not.
            if (currentSet == 1 && IsImportantPointTheGame(p1Point, p2Point))
            {
                // IsImportantPointTheGame gates each set's check on the game score. The player
                // ahead in points is then tested with IsSetPointInGames, passing that player's
                // game count first. Player 1 being ahead sets isFinalSetWonByP1 whether or not a
                // set point exists; the flag is only used when isSetPoint is also true.
                if (p1Point> p2Point)
                {
                    if (IsSetPointInGames(p1S1Score, p2S1Score))
                    {
                        isSetPoint = true;
                    }
                    isFinalSetWonByP1 = true;
                }

                // The mirrored test for player 2 leaves isFinalSetWonByP1 false, so the
                // match-point check compares p2Set. Level point scores such as deuce enter neither
                // branch, so no set point is flagged for them.
                if (p2Point > p1Point)
                {
                    if (IsSetPointInGames(p2S1Score, p1S1Score))
                    {
                        isSetPoint = true;
                    }
                }
            }

            // Same pattern as set 1, reading the set-2 game counts.
            if (currentSet == 2 && IsImportantPointTheGame(p1Point, p2Point))
            {
                if (p1Point > p2Point)
                {
                    if (IsSetPointInGames(p1S2Score, p2S2Score))
                    {
                        isSetPoint = true;
                    }
                    isFinalSetWonByP1 = true;
                }

                if (p2Point > p1Point)
                {
                    if (IsSetPointInGames(p2S2Score, p1S2Score))
                    {
                        isSetPoint = true;
                    }
                }
            }

            // Same pattern, reading the set-3 game counts.
            if (currentSet == 3 && IsImportantPointTheGame(p1Point, p2Point))
            {
                if (p1Point > p2Point)
                {
                    if (IsSetPointInGames(p1S3Score, p2S3Score))
                    {
                        isSetPoint = true;
                    }
                    isFinalSetWonByP1 = true;
                }

                if (p2Point > p1Point)
                {
                    if (IsSetPointInGames(p2S3Score, p1S3Score))
                    {
                        isSetPoint = true;
                    }
                }
            }

            // Same pattern, reading the set-4 game counts.
            if (currentSet == 4 && IsImportantPointTheGame(p1Point, p2Point))
            {
                if (p1Point > p2Point)
                {
                    if (IsSetPointInGames(p1S4Score, p2S4Score))
                    {
                        isSetPoint = true;
                    }
                    isFinalSetWonByP1 = true;
                }

                if (p2Point > p1Point)
                {
                    if (IsSetPointInGames(p2S4Score, p1S4Score))
                    {
                        isSetPoint = true;
                    }
                }
            }

            // Same pattern, reading the set-5 game counts.
            if (currentSet == 5 && IsImportantPointTheGame(p1Point, p2Point))
            {
                if (p1Point > p2Point)
                {
                    if (IsSetPointInGames(p1S5Score, p2S5Score))
                    {
                        isSetPoint = true;
                    }
                    isFinalSetWonByP1 = true;
                }

                if (p2Point > p1Point)
                {
                    if (IsSetPointInGames(p2S5Score, p1S5Score))
                    {
                        isSetPoint = true;
                    }
                }
            }
        }


        // A match point is a set point for a player who is one set short of winning: 1 set held in
        // best of three, 2 in best of five. In best of five, player 1 up 2-1 in sets and on set
        // point in set 4 gets the flag; at 1-2 the flag stays off. Other match formats never set
        // the flag here.
        if (isSetPoint)
        {
            if (GameManager.instance.matchFormat == MatchFormat.BestOf3)
            {
                if ((isFinalSetWonByP1 && p1Set == 1) || (!isFinalSetWonByP1 && p2Set == 1))
                {
                    isMatchPoint = true;
                }
            }

            if (GameManager.instance.matchFormat == MatchFormat.BestOf5)
            {
                if ((isFinalSetWonByP1 && p1Set == 2) || (!isFinalSetWonByP1 && p2Set == 2))
                {
                    isMatchPoint = true;
                }
            }
        }

        // Tie-break serve rotation happens before the point is scored, using the number of
        // tie-break points already played in this set. When that count is odd the server switches.
        // The first point is therefore served alone and each player then serves two: totals of 1,
        // 3 and 5 each flip whoTurn. The flip is coded for sets 1 to 3.
        if (isOnTieBreak)
        {
            if (currentSet == 1)
            {
                if ((p1S1Tie + p2S1Tie) % 2 == 1)
                {
                    whoTurn = 1 - whoTurn;
                }
            }
            if (currentSet == 2)
            {
                if ((p1S2Tie + p2S2Tie) % 2 == 1)
                {
                    whoTurn = 1 - whoTurn;
                }
            }
            if (currentSet == 3)
            {
                if ((p1S3Tie + p2S3Tie) % 2 == 1)
                {
                    whoTurn = 1 - whoTurn;
                }
            }
            // Both indicators are hidden first so that exactly one shows: p1serve when whoTurn is
            // 1, p2serve otherwise.
            p1serve.gameObject.SetActive(false);
            p2serve.gameObject.SetActive(false);
            if (whoTurn == 1) // P1 ( -> P2
            {
                p1serve.gameObject.SetActive(true);
            }
            else
            {
                p2serve.gameObject.SetActive(true);
            }

            // Tie-break point won by player 1. The set ends when player 1 reaches 7 with the
            // opponent on 5 or less, or reaches 7 or more with a lead of two. So 7-5 and 8-6 end
            // it, and 7-6 does not.
            if (p1WonPoint) // P1 Won
            {
                if (currentSet == 1)
                {
                    p1S1Tie = p1S1Tie + 1;
                    // Winning the tie-break also adds one game to that set's game score, turning
                    // 6-6 into 7-6 for display and later reads.
                    if (p1S1Tie >= 7 && p2S1Tie <= 5 || (Mathf.Abs(p1S1Tie - p2S1Tie) >= 2 && p1S1Tie >= 7))
                    {
                        p1Set = p1Set + 1;
                        p1S1Score++;
                        currentSet++;
                        // Set 1 can never end the match, so currentSet simply advances. The
                        // set-win coroutine runs for player 1 and MoveS gets s2. The early return
                        // keeps the regular-game code and all statistics from running.
                        StartCoroutine(SetWinCo(1));
                        isOnTieBreak = false;
                        StartCoroutine(MoveS(s2));

                        totalTime += timeClock;
                        timeClock = 0;
                        return;
                    }
                }
                else if (currentSet == 2)
                {
                    p1S2Tie = p1S2Tie + 1;
                    if (p1S2Tie >= 7 && p2S2Tie <= 5 || (Mathf.Abs(p1S2Tie - p2S2Tie) >= 2 && p1S2Tie >= 7))
                    {
                        p1Set = p1Set + 1;
                        p1S2Score++;
                        totalTime += timeClock;
                        timeClock = 0;
                        // In best of three, the second set ends the match once either player holds
                        // two sets. Win or Lose follows p1WonPoint, which is true in this branch.
                        // Otherwise play moves to set 3.
                        if (Mathf.Max(p1Set, p2Set) >= 2 && GameManager.instance.matchFormat == MatchFormat.BestOf3)
                        {
                            if (p1WonPoint)
                            {
                                EventController.instance.Win();
                            }
                            else
                            {
                                EventController.instance.Lose();
                            }
                        }
                        else
                        {
                            currentSet = 3;
                            StartCoroutine(SetWinCo(1));
                            StartCoroutine(MoveS(s3));
                        }

                        isOnTieBreak = false;
                        return;
                    }
                }
                else if (currentSet == 3)
                {
                    p1S3Tie = p1S3Tie + 1;

                    if (p1S3Tie >= 7 && p2S3Tie <= 5 || (Mathf.Abs(p1S3Tie - p2S3Tie) >= 2 && p1S3Tie >= 7))
                    {
                        p1Set = p1Set + 1;
                        p1S3Score++;
                        totalTime += timeClock;
                        timeClock = 0;
                        // From set 3 on, the match ends at two sets in best of three or at three
                        // sets in best of five. In best of five, 2-1 after set 3 continues to set
                        // 4.
                        if ((Mathf.Max(p1Set, p2Set) >= 2 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (Mathf.Max(p1Set, p2Set) >= 3 && GameManager.instance.matchFormat == MatchFormat.BestOf5))
                        {
                            if (p1WonPoint)
                            {
                                EventController.instance.Win();
                            }
                            else
                            {
                                EventController.instance.Lose();
                            }
                        }
                        else
                        {
                            currentSet = 4;
                            StartCoroutine(SetWinCo(1));
                            StartCoroutine(MoveS(s4));
                        }

                        isOnTieBreak = false;
                        return;
                    }
                }
                else if (currentSet == 4)
                {
                    p1S4Tie = p1S4Tie + 1;

                    if (p1S4Tie >= 7 && p2S4Tie <= 5 || (Mathf.Abs(p1S4Tie - p2S4Tie) >= 2 && p1S4Tie >= 7))
                    {
                        p1Set = p1Set + 1;
                        p1S4Score++;
                        totalTime += timeClock;
                        timeClock = 0;
                        // Same end-of-match test for set 4. Reaching three sets here ends a
                        // best-of-five match. Otherwise play moves to set 5.
                        if ((Mathf.Max(p1Set, p2Set) >= 2 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (Mathf.Max(p1Set, p2Set) >= 3 && GameManager.instance.matchFormat == MatchFormat.BestOf5))
                        {
                            if (p1WonPoint)
                            {
                                EventController.instance.Win();
                            }
                            else
                            {
                                EventController.instance.Lose();
                            }
                        }
                        else
                        {
                            currentSet = 5;
                            StartCoroutine(SetWinCo(1));
                            StartCoroutine(MoveS(s5));
                        }

                        isOnTieBreak = false;
                        return;
                    }
                }
                else
                {

                    // Any currentSet other than 1 to 4 is handled as the fifth set. Winning its
                    // tie-break ends the match with Win, without a format check.
                    p1S5Tie = p1S5Tie + 1;

                    if (p1S5Tie >= 7 && p2S5Tie <= 5 || (Mathf.Abs(p1S5Tie - p2S5Tie) >= 2 && p1S5Tie >= 7))
                    {
                        p1Set = p1Set + 1;
                        p1S5Score++;
                        totalTime += timeClock;
                        timeClock = 0;
                        EventController.instance.Win();
                        isOnTieBreak = false;
                        return;
                    }
                }
            }
            else // P2 Won
            {
                // Mirror image for player 2. The win test reads p2's tie count, a set win credits
                // p2Set and that set's game count, and the celebration coroutine is started with
                // 2.
                if (currentSet == 1)
                {
                    p2S1Tie = p2S1Tie + 1;
                    if (p2S1Tie >= 7 && p1S1Tie <= 5 || (Mathf.Abs(p1S1Tie - p2S1Tie) >= 2 && p2S1Tie >= 7))
                    {
                        p2Set = p2Set + 1;
                        p2S1Score++;
                        totalTime += timeClock;
                        timeClock = 0;
                        currentSet++;
                        StartCoroutine(SetWinCo(2));
                        StartCoroutine(MoveS(s2));
                        isOnTieBreak = false;
                        return;
                    }
                }
                else if (currentSet == 2)
                {
                    p2S2Tie = p2S2Tie + 1;
                    if (p2S2Tie >= 7 && p1S2Tie <= 5 || (Mathf.Abs(p1S2Tie - p2S2Tie) >= 2 && p2S2Tie >= 7))
                    {
                        p2Set = p2Set + 1;
                        p2S2Score++;
                        totalTime += timeClock;
                        timeClock = 0;
                        // Same best-of-three decision as the player-1 branch. p1WonPoint is false
                        // here, so an ended match resolves to Lose.
                        if (Mathf.Max(p1Set, p2Set) >= 2 && GameManager.instance.matchFormat == MatchFormat.BestOf3)
                        {
                            if (p1WonPoint)
                            {
                                EventController.instance.Win();
                            }
                            else
                            {
                                EventController.instance.Lose();
                            }
                        }
                        else
                        {
                            currentSet = 3;
                            StartCoroutine(SetWinCo(2));

                            StartCoroutine(MoveS(s3));

                        }
                        isOnTieBreak = false;
                        return;
                    }
                }
                else if (currentSet == 3)
                {
                    p2S3Tie = p2S3Tie + 1;
                    if (p2S3Tie >= 7 && p1S3Tie <= 5 || (Mathf.Abs(p1S3Tie - p2S3Tie) >= 2 && p2S3Tie >= 7))
                    {
                        p2Set = p2Set + 1;
                        p2S3Score++;
                        totalTime += timeClock;
                        timeClock = 0;
                        // Same set-3 end-of-match test as for player 1, resolving to Lose when the
                        // match ends.
                        if ((Mathf.Max(p1Set, p2Set) >= 2 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (Mathf.Max(p1Set, p2Set) >= 3 && GameManager.instance.matchFormat == MatchFormat.BestOf5))
                        {
                            if (p1WonPoint)
                            {
                                EventController.instance.Win();
                            }
                            else
                            {
                                EventController.instance.Lose();
                            }
                        }
                        else
                        {
                            currentSet = 4;
                            StartCoroutine(SetWinCo(2));
                            StartCoroutine(MoveS(s4));

                        }
                        isOnTieBreak = false;
                        return;
                    }
                }
                else if (currentSet == 4)
                {
                    p2S4Tie = p2S4Tie + 1;
                    if (p2S4Tie >= 7 && p1S4Tie <= 5 || (Mathf.Abs(p1S4Tie - p2S4Tie) >= 2 && p2S4Tie >= 7))
                    {
                        p2Set = p2Set + 1;
                        p2S4Score++;
                        totalTime += timeClock;
                        timeClock = 0;
                        // Same set-4 end-of-match test, resolving to Lose when the match ends.
                        if ((Mathf.Max(p1Set, p2Set) >= 2 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (Mathf.Max(p1Set, p2Set) >= 3 && GameManager.instance.matchFormat == MatchFormat.BestOf5))
                        {
                            if (p1WonPoint)
                            {
                                EventController.instance.Win();
                            }
                            else
                            {
                                EventController.instance.Lose();
                            }
                        }
                        else
                        {
                            currentSet = 5;
                            StartCoroutine(SetWinCo(2));
                            StartCoroutine(MoveS(s5));

                        }
                        isOnTieBreak = false;
                        return;
                    }
                }
                else
                {
                    p2S5Tie = p2S5Tie + 1;
                    if (p2S5Tie >= 7 && p1S5Tie <= 5 || (Mathf.Abs(p1S5Tie - p2S5Tie) >= 2 && p2S5Tie >= 7))
                    {
                        p2Set = p2Set + 1;
                        p2S5Score++;
                        totalTime += timeClock;
                        timeClock = 0;
                        // A fifth-set tie-break won by player 2 ends the match with Lose.
                        EventController.instance.Lose();
                        isOnTieBreak = false;
                        return;
                    }
                }
            }
        }
        else // Not isOnTieBreak
        {

            // Regular game scoring. When the point winner is on 3 (forty), three cases follow. An
            // opponent on 2 or less loses the game. An opponent on advantage (4) drops back to 3
            // for deuce. An opponent on 3 gives the winner advantage. A winner already on 4 takes
            // the game. So 3-4 won by player 1 becomes 3-3, and 4-3 won by player 1 wins the game.
            // Points are reset only on the game-won path further down.
            if (p1WonPoint) // P1 Won
            {
                if (p1Point == 3)
                {
                    if (p2Point <= 2)
                    {
                        WonGame = true;
                    }
                    else if (p2Point == 4)
                    {
                        p2Point = 3;
                    }
                    else
                    {
                        p1Point++;
                    }
                }
                else if (p1Point == 4)
                {
                    WonGame = true;
                }
                else
                {
                    p1Point++;
                }
            }
            else // P2 Won
            {
                // Same rules with the players swapped. For example, player 2 winning from 4-3 down
                // (P1 on advantage) returns player 1 to 3 for deuce.
                if (p2Point == 3)
                {
                    if (p1Point <= 2)
                    {
                        WonGame = true;
                    }
                    else if (p1Point == 4)
                    {
                        p1Point = 3;
                    }
                    else
                    {
                        p2Point++;
                    }
                }
                else if (p2Point == 4)
                {
                    WonGame = true;
                }
                else
                {
                    p2Point++;
                }
            }

            // thong so Breaking Points
            if (GameManager.instance.gameMode == 0 || MultiplayerManager.instance.amITheOneToCalculate)
            {
                // Saved and converted break points are counted in game mode 0, or else on the
                // multiplayer instance flagged amITheOneToCalculate. The flag was raised for the
                // receiver, and the server cannot end the game on such a point. A game ending here
                // was therefore won by the receiver, which counts as converted; any other outcome
                // counts as saved by the server.
                if (whoTurn == 1) // P1 ( -> P2
                {
                    // whoTurn 1 means player 1 served, so a break point here was player 2's
                    // chance.
                    if (isBreakPoint)
                    {
                        if (!WonGame)
                        {
                            p1BreakPointSaved++;
                            tmpp1BreakPointSaved++;
                        }
                        else
                        {
                            p2BreakPointConverted++;
                            tmpp2BreakPointConverted++;
                        }
                    }
                }
                else // P2 ( -> P1
                {
                    if (isBreakPoint)
                    {
                        if (!WonGame)
                        {
                            p2BreakPointSaved++;
                            tmpp2BreakPointSaved++;
                        }
                        else
                        {
                            p1BreakPointConverted++;
                            tmpp1BreakPointConverted++;
                        }
                    }
                }
            }

            // Break-point chances are credited to the receiver in every game mode, outside the
            // condition above. The plain and tmp totals move together.
            if (isBreakPoint)
            {
                if (whoTurn == 1) // P1 ( -> P2
                {
                    p2TotalBreakingPoint++;
                }
                else // P2 ( -> P1
                {
                    p1TotalBreakingPoint++;
                }

                if (whoTurn == 1) // P1 ( -> P2
                {
                    tmpp2TotalBreakingPoint++;
                }
                else // P2 ( -> P1
                {
                    tmpp1TotalBreakingPoint++;
                }
            }

            // Each regular point counts as a serve point for whoever served it. These totals are
            // raised before the percentages below, so those divisions never divide by zero.
            if (whoTurn == 1) // P1 ( -> P2
            {

                p1TotalServePoint++; // thong so First Serve Points Won Percentage - Increase only
                tmpp1TotalServePoint++;
            }
            else
            {
                p2TotalServePoint++; // thong so First Serve Points Won Percentage - Increase only
                tmpp2TotalServePoint++;
            }

            // First Serve Return Points Won % - BALANCEING
            if (whoTurn == 1 && !p1WonPoint) // P1 ( -> P2
            {
                // Player 2 won a point on player 1's serve. The percentage is returns won divided
                // by player 1's serve points, times a random 0.9 to 1.1 factor, times 100,
                // truncated to int and clamped to 0..100. For example, 3 of 10 with a factor of
                // 1.05 gives 31.
                p2FirstServeReturnWon++;
                tmpp2FirstServeReturnWon++;

                p2FirstServeReturnPointWonPercent = (int)((p2FirstServeReturnWon * 1.0f / p1TotalServePoint) * UnityEngine.Random.Range(0.9f, 1.1f) * 100);
                tmpp2FirstServeReturnPointWonPercent = (int)((tmpp2FirstServeReturnWon * 1.0f / tmpp1TotalServePoint) * UnityEngine.Random.Range(0.9f, 1.1f) * 100);

                p2FirstServeReturnPointWonPercent = Mathf.Clamp(p2FirstServeReturnPointWonPercent, 0, 100);
                tmpp2FirstServeReturnPointWonPercent = Mathf.Clamp(tmpp2FirstServeReturnPointWonPercent, 0, 100);

                // The second-serve figure adds Random.Range(10, 20), an integer from 10 to 19
                // because Unity's int overload excludes the upper bound, then clamps. So 31
                // becomes 41 to 50, and 95 becomes 100.
                p2SecondServeReturnPointWonPercent = p2FirstServeReturnPointWonPercent + UnityEngine.Random.Range(10, 20);
                tmpp2SecondServeReturnPointWonPercent = tmpp2FirstServeReturnPointWonPercent + UnityEngine.Random.Range(10, 20);

                p2SecondServeReturnPointWonPercent = Mathf.Clamp(p2SecondServeReturnPointWonPercent, 0, 100);

                p2SecondServeReturnPointWonPercent = Mathf.Clamp(p2SecondServeReturnPointWonPercent, 0, 100);
                tmpp2SecondServeReturnPointWonPercent = Mathf.Clamp(tmpp2SecondServeReturnPointWonPercent, 0, 100);
            }

            if (whoTurn == 0 && p1WonPoint) // P1 Won
            {
                // Player 1's return counterpart, used when player 1 wins on player 2's serve. It
                // divides by p2TotalServePoint with the same jitter and clamping. Each tmp figure
                // uses only tmp counters, so the two sets never mix.
                p1FirstServeReturnWon++;
                tmpp1FirstServeReturnWon++;

                p1FirstServeReturnWonPercent = (int)((p1FirstServeReturnWon * 1.0f / p2TotalServePoint) * UnityEngine.Random.Range(0.9f, 1.1f) * 100);
                tmpp1FirstServeReturnWonPercent = (int)((tmpp1FirstServeReturnWon * 1.0f / tmpp2TotalServePoint) * UnityEngine.Random.Range(0.9f, 1.1f) * 100);

                p1FirstServeReturnWonPercent = Mathf.Clamp(p1FirstServeReturnWonPercent, 0, 100);
                tmpp1FirstServeReturnWonPercent = Mathf.Clamp(tmpp1FirstServeReturnWonPercent, 0, 100);

                p1SecondServeReturnPointPercent = p1FirstServeReturnWonPercent + UnityEngine.Random.Range(10, 20);
                tmpp1SecondServeReturnPointPercent = tmpp1FirstServeReturnWonPercent + UnityEngine.Random.Range(10, 20);

                p1SecondServeReturnPointPercent = Mathf.Clamp(p1SecondServeReturnPointPercent, 0, 100);
                tmpp1SecondServeReturnPointPercent = Mathf.Clamp(tmpp1SecondServeReturnPointPercent, 0, 100);
            }

            // thong so First Serve Percentage
            if (whoTurn == 1) // P1 ( -> P2
            {
                // Threshold for counting a first serve for the server. It is a random base of 0.5
                // to 0.6 plus the server's rating as a share of maxRating times 0.25, clamped to
                // 0.4 to 0.7. The division and scaling bind before the addition. With a rating at
                // 80% of maxRating and a base of 0.55, 0.55 + 0.2 = 0.75 clamps to 0.7. RD01 must
                // come in below that.
                if (EventController.instance.RD01() <
                    Mathf.Clamp(
                        UnityEngine.Random.Range(0.5f, 0.6f) + T1Rating() /
                        GameManager.instance.maxRating * 0.25f, 0.4f, 0.7f))
                {
                    p1FirstServe++;
                    tmpp1FirstServe++;
                }
            }
            else
            {
                // Same threshold for player 2, built from T2Rating.
                if (EventController.instance.RD01() < 
                    Mathf.Clamp(
                        UnityEngine.Random.Range(0.5f, 0.6f) + T2Rating() / 
                        GameManager.instance.maxRating * 0.25f, 0.4f, 0.7f))
                {
                    p2FirstServe++;
                    tmpp2FirstServe++;
                }
            }

            if (whoTurn == 1 && p1WonPoint) // P1 Won
            {
                // Player 1 won a point on serve. The served-points-won percentage is wins over
                // serve points with the same jitter, truncated and clamped. The second-serve
                // figure then subtracts 10 to 19 and clamps at 0, so 65 becomes 46 to 55.
                p1TotalWinServePoint++;
                tmpp1TotalWinServePoint++;

                p1FirstServeWonPercent = (int)((p1TotalWinServePoint * 1.0f / p1TotalServePoint) * UnityEngine.Random.Range(0.9f, 1.1f) * 100);
                tmpp1FirstServeWonPercent = (int)((tmpp1TotalWinServePoint * 1.0f / tmpp1TotalServePoint) * UnityEngine.Random.Range(0.9f, 1.1f) * 100);

                p1FirstServeWonPercent = Mathf.Clamp(p1FirstServeWonPercent, 0, 100);
                tmpp1FirstServeWonPercent = Mathf.Clamp(tmpp1FirstServeWonPercent, 0, 100);

                //Second_Serve_Points_Won
                p1SecondServeWonPercent = p1FirstServeWonPercent - UnityEngine.Random.Range(10, 20);
                tmpp1SecondServeWonPercent = tmpp1FirstServeWonPercent - UnityEngine.Random.Range(10, 20);

                p1SecondServeWonPercent = Mathf.Clamp(p1SecondServeWonPercent, 0, 100);
                tmpp1SecondServeWonPercent = Mathf.Clamp(tmpp1SecondServeWonPercent, 0, 100);
            }

            if (whoTurn == 0 && !p1WonPoint) // P2 Won
            {
                // Player 2 won a point on serve, using the same formulas over player 2's counters.
                p2TotalWinServePoint++;
                tmpp2TotalWinServePoint++;

                p2FirstServeWonPercent = (int)((p2TotalWinServePoint * 1.0f / p2TotalServePoint) * UnityEngine.Random.Range(0.9f, 1.1f) * 100);
                tmpp2FirstServeWonPercent = (int)((tmpp2TotalWinServePoint * 1.0f / tmpp2TotalServePoint) * UnityEngine.Random.Range(0.9f, 1.1f) * 100);

                p2FirstServeWonPercent = Mathf.Clamp(p2FirstServeWonPercent, 0, 100);
                tmpp2FirstServeWonPercent = Mathf.Clamp(tmpp2FirstServeWonPercent, 0, 100);

                p2SecondServeWonPercent = p2FirstServeWonPercent - UnityEngine.Random.Range(10, 20);
                tmpp2SecondServeWonPercent = tmpp2FirstServeWonPercent - UnityEngine.Random.Range(10, 20);

                p2SecondServeWonPercent = Mathf.Clamp(p2SecondServeWonPercent, 0, 100);
                tmpp2SecondServeWonPercent = Mathf.Clamp(tmpp2SecondServeWonPercent, 0, 100);
            }


            //thong so winner, unforce err
            if (p1WonPoint) // P1 Won
            {
                // Both draws must pass to count a winner. The upper bound Mathf.Min((int)(rating
                // share × 100), 1) is 1 for shares of 1% or more and 0 below that. In the usual
                // case the first threshold is therefore drawn between 0.3 and 1, and the second
                // draw must also fall below 0.3.
                if (EventController.instance.RD01() < UnityEngine.Random.Range(0.3f, UnityEngine.Mathf.Min((int)(T1Rating() / GameManager.instance.maxRating * 100), 1)) &&
                    EventController.instance.RD01() < 0.3f)
                {
                    p1Winners++;
                    tmpp1Winners++;
                }

                // An unforced error is charged to the point loser when both draws come in above
                // the same kind of thresholds. This check runs independently of the winner check,
                // so one point can count both, either or neither.
                if (EventController.instance.RD01() > UnityEngine.Random.Range(0.3f, UnityEngine.Mathf.Min((int)(T1Rating() / GameManager.instance.maxRating * 100), 1)) && 
                    EventController.instance.RD01() > 0.3f)
                {
                    p2UnforcedErrors++;
                    tmpp2UnforcedErrors++;
                }
            }

            if (!p1WonPoint) // P2 Won
            {
                // Player 2's winner check builds its bound from T2Rating.
                if (EventController.instance.RD01() < UnityEngine.Random.Range(0.3f, UnityEngine.Mathf.Min((int)(T2Rating() / GameManager.instance.maxRating * 100), 1)) && 
                    EventController.instance.RD01() < 0.3f)
                {
                    p2Winners++;
                    tmpp2Winners++;
                }

                // Player 1's unforced-error check builds its threshold from T1Rating, the same
                // bound as player 1's own winner check.
                if (EventController.instance.RD01() > UnityEngine.Random.Range(0.3f, UnityEngine.Mathf.Min((int)(T1Rating() / GameManager.instance.maxRating * 100), 1)) && 
                    EventController.instance.RD01() > 0.3f)
                {
                    p1UnforcedErrors++;
                    tmpp1UnforcedErrors++;
                }
            }

            // Copies the point score after this point. On a game-winning point the scores were not
            // advanced, so the copy keeps the score the game was won from, such as 3-1.
            tmpP1Point = p1Point;
            tmpP2Point = p2Point;

            // Everything below runs only when this point finished a game.
            if (!WonGame) return;

            // Each finished game counts as a service game for the server and a return game for the
            // other player, in both the plain and tmp sets.
            if (whoTurn == 1) // P1 ( -> P2
            {
                p1TotalGameServe++;
                p2TotalGameReturn++;

                tmpp1TotalGameServe++;
                tmpp2TotalGameReturn++;
            }
            else
            {
                p2TotalGameServe++;
                tmpp2TotalGameServe++;
                p1TotalGameReturn++;
                tmpp1TotalGameReturn++;
            }

            // A hold is a game won by the player who served it.
            if (p1WonPoint && whoTurn == 1) // P1 ( -> P2  && P1 Won
            {
                p1ServeGameWon++;
                tmpp1ServeGameWon++;
            }

            if (!p1WonPoint && whoTurn == 0) // P2 ( -> P1 && P2 Won
            {
                p2ServeGameWon++;
                tmpp2ServeGameWon++;
            }

            // WonGameCo gets the winner number and currentSet before the set logic below may
            // advance currentSet, so it receives the set the game belonged to.
            if (p1WonPoint) // P1 Won
            {
                StartCoroutine(WonGameCo(1, currentSet));
            }

            if (!p1WonPoint) // P2 Won
            {
                StartCoroutine(WonGameCo(2, currentSet));
            }

            // A break is a game won by the receiver. countBreaks counts consecutive broken games:
            // each break adds one and a hold resets it to 0, so two breaks in a row leave 2.
            // justBreak keeps its value until the next game ends.
            justBreak = false;
            if (p1WonPoint && whoTurn == 0) // P1 Won && P2 ( -> P1
            {
                countBreaks++;
                justBreak = true;
                StartCoroutine(BreakCo(1));
            }

            if (!p1WonPoint && whoTurn == 1) // P2 Won && P1 ( -> P2
            {
                countBreaks++;
                justBreak = true;
                StartCoroutine(BreakCo(2));
            }

            if (!justBreak)
            {
                countBreaks = 0;
            }

            // Points reset for the next game and the server alternates. The indicator update
            // repeats the one in the tie-break branch.
            p1Point = 0;
            p2Point = 0;
            whoTurn = 1 - whoTurn;
            p1serve.gameObject.SetActive(false);
            p2serve.gameObject.SetActive(false);
            if (whoTurn == 1) // P1 ( -> P2
            {
                p1serve.gameObject.SetActive(true);
            }
            else
            {
                p2serve.gameObject.SetActive(true);
            }
            // The game is added to the set. Only the winner's count grows, so when the set-ending
            // test passes, the player who won this game is also the set winner. This is why
            // SetWinCo follows p1WonPoint.
            if (currentSet == 1)
            {
                if (p1WonPoint)
                {
                    p1S1Score++;
                }
                else
                {
                    p2S1Score++;
                }

                // Results of the test: 6-4 and 7-5 end the set, while 6-5 continues. Because 6-6
                // starts a tie-break first, 7-6 is never reached here.
                if (Mathf.Abs(p1S1Score - p2S1Score) >= 2 && Mathf.Max(p1S1Score, p2S1Score) >= 6)
                // moi set khac nhau o cho lech 2, so cham phai tu 6 tro len
                {
                    if (p1S1Score > p2S1Score) // so cham p1 nhieu hon p2
                    {
                        p1Set = p1Set + 1;
                    }
                    else
                    {
                        p2Set = p2Set + 1;
                    }
                    // Set 1 cannot decide the match, so play always moves to set 2 and MoveS gets
                    // s2.
                    currentSet = 2;
                    StartCoroutine(MoveS(s2));
                    if (p1WonPoint)
                    {
                        StartCoroutine(SetWinCo(1));
                    }
                    else
                    {
                        StartCoroutine(SetWinCo(2));
                    }

                    totalTime += timeClock;
                    timeClock = 0;
                }
                // At 6-6 the next calls go to the tie-break branch. isSet1Tie records that set 1
                // reached a tie-break.
                if (p1S1Score == 6 && p2S1Score == 6)
                {
                    isOnTieBreak = true;
                    isSet1Tie = true;
                }
            }
            else if (currentSet == 2)
            {
                // Set 2 game, scored the same way.
                if (p1WonPoint)
                {
                    p1S2Score++;
                }
                else
                {
                    p2S2Score++;
                }

                if (Mathf.Abs(p1S2Score - p2S2Score) >= 2 && Mathf.Max(p1S2Score, p2S2Score) >= 6)
                {
                    if (p1S2Score > p2S2Score)
                    {
                        p1Set = p1Set + 1;
                    }
                    else
                    {
                        p2Set = p2Set + 1;
                    }
                    totalTime += timeClock;
                    timeClock = 0;
                    // In best of three, a second set that leaves either player on two sets ends
                    // the match. Otherwise play moves to set 3 with a celebration for the game
                    // winner.
                    if (Mathf.Max(p1Set, p2Set) >= 2 && GameManager.instance.matchFormat == MatchFormat.BestOf3)
                    {
                        if (p1WonPoint)
                        {
                            EventController.instance.Win();
                        }
                        else
                        {
                            EventController.instance.Lose();
                        }
                    }
                    else
                    {
                        currentSet = 3;
                        if (p1WonPoint)
                        {
                            StartCoroutine(SetWinCo(1));
                        }
                        else
                        {
                            StartCoroutine(SetWinCo(2));
                        }
                        StartCoroutine(MoveS(s3));
                    }
                }

                // At 6-6 in set 2 the tie-break starts on the next point.
                if (p1S2Score == 6 && p2S2Score == 6)
                {
                    isSet2Tie = true;
                    isOnTieBreak = true;
                }
            }
            else if (currentSet == 3)
            {
                if (p1WonPoint)
                {
                    p1S3Score++;
                }
                else
                {
                    p2S3Score++;
                }

                // Set 3 game, scored the same way.
                if (Mathf.Abs(p1S3Score - p2S3Score) >= 2 && Mathf.Max(p1S3Score, p2S3Score) >= 6)
                {
                    if (p1S3Score > p2S3Score)
                    {
                        p1Set = p1Set + 1;
                    }
                    else
                    {
                        p2Set = p2Set + 1;
                    }
                    totalTime += timeClock;
                    timeClock = 0;
                    // From set 3 on, the match ends at two sets in best of three or three in best
                    // of five. Otherwise play moves to set 4.
                    if ((Mathf.Max(p1Set, p2Set) >= 2 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (Mathf.Max(p1Set, p2Set) >= 3 && GameManager.instance.matchFormat == MatchFormat.BestOf5))
                    {
                        if (p1WonPoint)
                        {
                            EventController.instance.Win();
                        }
                        else
                        {
                            EventController.instance.Lose();
                        }
                    }
                    else
                    {
                        currentSet = 4;
                        if (p1WonPoint)
                        {
                            StartCoroutine(SetWinCo(1));
                        }
                        else
                        {
                            StartCoroutine(SetWinCo(2));
                        }
                        StartCoroutine(MoveS(s4));
                    }
                }

                // At 6-6 in set 3 the tie-break starts on the next point.
                if (p1S3Score == 6 && p2S3Score == 6)
                {
                    isSet3Tie = true;
                    isOnTieBreak = true;
                }
            }
            else if (currentSet == 4)
            {
                if (p1WonPoint)
                {
                    p1S4Score++;
                }
                else
                {
                    p2S4Score++;
                }

                // Set 4 game, scored the same way.
                if (Mathf.Abs(p1S4Score - p2S4Score) >= 2 && Mathf.Max(p1S4Score, p2S4Score) >= 6)
                {
                    if (p1S4Score > p2S4Score)
                    {
                        p1Set = p1Set + 1;
                    }
                    else
                    {
                        p2Set = p2Set + 1;
                    }
                    totalTime += timeClock;
                    timeClock = 0;
                    // Same end-of-match test as set 3. Otherwise play moves to set 5.
                    if ((Mathf.Max(p1Set, p2Set) >= 2 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (Mathf.Max(p1Set, p2Set) >= 3 && GameManager.instance.matchFormat == MatchFormat.BestOf5))
                    {
                        if (p1WonPoint)
                        {
                            EventController.instance.Win();
                        }
                        else
                        {
                            EventController.instance.Lose();
                        }
                    }
                    else
                    {
                        currentSet = 5;
                        if (p1WonPoint)
                        {
                            StartCoroutine(SetWinCo(1));
                        }
                        else
                        {
                            StartCoroutine(SetWinCo(2));
                        }
                        StartCoroutine(MoveS(s5));
                    }
                }
                // At 6-6 in set 4 the tie-break starts on the next point.
                if (p1S4Score == 6 && p2S4Score == 6)
                {
                    isSet4Tie = true;
                    isOnTieBreak = true;
                }
            }
            else
            {
                // Any currentSet beyond 4 is handled as the fifth set. Winning it ends the match,
                // with no format check and no further set advance.
                if (p1WonPoint)
                {
                    p1S5Score++;
                }
                else
                {
                    p2S5Score++;
                }

                if (Mathf.Abs(p1S5Score - p2S5Score) >= 2 && Mathf.Max(p1S5Score, p2S5Score) >= 6)
                {
                    if (p1S5Score > p2S5Score)
                    {
                        p1Set = p1Set + 1;
                    }
                    else
                    {
                        p2Set = p2Set + 1;
                    }
                    totalTime += timeClock;
                    timeClock = 0;
                    if (p1WonPoint)
                    {
                        EventController.instance.Win();
                    }
                    else
                    {
                        EventController.instance.Lose();
                    }
                }
                // At 6-6 in the fifth set a tie-break starts, so this set ends through the
                // tie-break branch rather than by a two-game lead.
                if (p1S5Score == 6 && p2S5Score == 6)
                {
                    isSet5Tie = true;
                    isOnTieBreak = true;
                }
            }
        }
    }
}
