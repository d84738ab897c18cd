/*
 * Runs the tournament bracket and match bookkeeping for EventController, all through the shared
 * GameManager.instance.gameData. EnterTournament resets the round counters and calls ChooseTeam,
 * which draws the entrants and seats them in participantsOfRounds[0]. After each of the player's
 * matches, UpdateTournamentAfterMatch does three things: it reads the live scores from
 * GamePlayController through CurrentMatchResult, simulates the round's other pairs with
 * RandomMatchResult, and advances each winner into the next row. WaitAbitOnContinueAfterMatch then
 * brings back the tournament map and handles a title or a tutorial step. Multiplayer matches are
 * appended instead to a capped history by AddedMatchToDatabase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Firebase.Database;
using System.Linq;
using UnityEngine.Networking;
using TMPro;
using Firebase;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public partial class EventController : MonoBehaviour
{
    /// <summary>
    /// Hides the bottom bar at once. It shows the versus panel six seconds later, and the header's
    /// child at index 5 half a second after that. The header needs at least six children, or
    /// GetChild throws.
    /// </summary>
    IEnumerator LoadVSPanelCo()
    {
        bottomBar.gameObject.SetActive(false);
        yield return new WaitForSeconds(6f);
        vsPanel.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        headerTournament.transform.GetChild(5).gameObject.SetActive(true);
    }
    /// <summary>
    /// Shows the same panels as LoadVSPanelCo without the long delay. The header child goes on
    /// first, and the zero-second wait still defers the versus panel until a later frame.
    /// </summary>
    IEnumerator LoadVSPanelCo2()
    {
        headerTournament.transform.GetChild(5).gameObject.SetActive(true);
        yield return new WaitForSeconds(0f);
        vsPanel.gameObject.SetActive(true);
    }
    /// <summary>
    /// Both outcomes go through MatchWin, with 2 for a loss here and 1 for a win in Win. The
    /// coroutine is started on this component, so it stops if this GameObject is deactivated or
    /// destroyed.
    /// </summary>
    public void Lose()
    {
        StartCoroutine(GamePlayController.instance.MatchWin(2));
    }
    public void Win()
    {
        StartCoroutine(GamePlayController.instance.MatchWin(1));

    }
    /// <summary>
    /// Snapshots GamePlayController's live scoreboard into a new MatchResult. Each set uses the
    /// four-argument ScoreSet, with tie-break points, only when its isSetNTie flag is set.
    /// currentSet 3, 4 or 5 decides how many sets go in. Each call builds fresh ScoreSet and
    /// MatchResult objects, so two calls never share them.
    /// </summary>
    public MatchResult CurrentMatchResult()
    {

        ScoreSet set1;
        if (GamePlayController.instance.isSet1Tie)
        {
            set1 = new ScoreSet(GamePlayController.instance.p1S1Score, GamePlayController.instance.p2S1Score,
                GamePlayController.instance.p1S1Tie, GamePlayController.instance.p2S1Tie);
        }
        else set1 = new ScoreSet(GamePlayController.instance.p1S1Score, GamePlayController.instance.p2S1Score);

        ScoreSet set2;
        if (GamePlayController.instance.isSet2Tie)
        {
            set2 = new ScoreSet(GamePlayController.instance.p1S2Score, GamePlayController.instance.p2S2Score,
                GamePlayController.instance.p1S2Tie, GamePlayController.instance.p2S2Tie);
        }
        else set2 = new ScoreSet(GamePlayController.instance.p1S2Score, GamePlayController.instance.p2S2Score);

        ScoreSet set3, set4;
        // Example: currentSet 4 with isSet3Tie false and isSet4Tie true stores set 3 as games only
        // and set 4 with its tie-break points.
        if (GamePlayController.instance.currentSet == 3)
        {
            if (GamePlayController.instance.isSet3Tie)
            {
                set3 = new ScoreSet(GamePlayController.instance.p1S3Score, GamePlayController.instance.p2S3Score,
                    GamePlayController.instance.p1S3Tie, GamePlayController.instance.p2S3Tie);
            }
            else set3 = new ScoreSet(GamePlayController.instance.p1S3Score, GamePlayController.instance.p2S3Score);
            return new MatchResult(set1, set2, set3);
        }
        else if (GamePlayController.instance.currentSet == 4)
        {
            
            if (GamePlayController.instance.isSet3Tie)
            {
                set3 = new ScoreSet(GamePlayController.instance.p1S3Score, GamePlayController.instance.p2S3Score,
                    GamePlayController.instance.p1S3Tie, GamePlayController.instance.p2S3Tie);
            }
            else set3 = new ScoreSet(GamePlayController.instance.p1S3Score, GamePlayController.instance.p2S3Score);

            if (GamePlayController.instance.isSet4Tie)
            {
                set4 = new ScoreSet(GamePlayController.instance.p1S4Score, GamePlayController.instance.p2S4Score,
                    GamePlayController.instance.p1S4Tie, GamePlayController.instance.p2S4Tie);
            }
            else set4 = new ScoreSet(GamePlayController.instance.p1S4Score, GamePlayController.instance.p2S4Score);
            return new MatchResult(set1, set2, set3, set4);
        }
        else if (GamePlayController.instance.currentSet == 5)
        {
            if (GamePlayController.instance.isSet3Tie)
            {
                set3 = new ScoreSet(GamePlayController.instance.p1S3Score, GamePlayController.instance.p2S3Score,
                    GamePlayController.instance.p1S3Tie, GamePlayController.instance.p2S3Tie);
            }
            else set3 = new ScoreSet(GamePlayController.instance.p1S3Score, GamePlayController.instance.p2S3Score);

            if (GamePlayController.instance.isSet4Tie)
            {
                set4 = new ScoreSet(GamePlayController.instance.p1S4Score, GamePlayController.instance.p2S4Score,
                    GamePlayController.instance.p1S4Tie, GamePlayController.instance.p2S4Tie);
            }
            else set4 = new ScoreSet(GamePlayController.instance.p1S4Score, GamePlayController.instance.p2S4Score);

            ScoreSet set5;
            if (GamePlayController.instance.isSet5Tie)
            {
                set5 = new ScoreSet(GamePlayController.instance.p1S5Score, GamePlayController.instance.p2S5Score,
                    GamePlayController.instance.p1S5Tie, GamePlayController.instance.p2S5Tie);
            }
            else set5 = new ScoreSet(GamePlayController.instance.p1S5Score, GamePlayController.instance.p2S5Score);
            return new MatchResult(set1, set2, set3, set4, set5);
        }

        // Reached for currentSet 1 or 2, or any value outside 3 to 5; only sets 1 and 2 are
        // returned.
        return new MatchResult(set1, set2);
    }
    /// <summary>
    /// Records the finished multiplayer match in the saved history. It rebuilds the sets as
    /// CurrentMatchResult does. It stores them with the win flag (gameState == Win), p1's money and
    /// MMR, half of totalPrize, the MMR change from EvaluateMmrAdding(p1.MMR), the opponent's
    /// country and name, and celebratingGamesRemaining.
    /// </summary>
    public void AddedMatchToDatabase()
    {
        ScoreSet set1;
        if (GamePlayController.instance.isSet1Tie)
        {
            set1 = new ScoreSet(GamePlayController.instance.p1S1Score, GamePlayController.instance.p2S1Score,
                GamePlayController.instance.p1S1Tie, GamePlayController.instance.p2S1Tie);
        }
        else set1 = new ScoreSet(GamePlayController.instance.p1S1Score, GamePlayController.instance.p2S1Score);

        ScoreSet set2;
        if (GamePlayController.instance.isSet2Tie)
        {
            set2 = new ScoreSet(GamePlayController.instance.p1S2Score, GamePlayController.instance.p2S2Score,
                GamePlayController.instance.p1S2Tie, GamePlayController.instance.p2S2Tie);
        }
        else set2 = new ScoreSet(GamePlayController.instance.p1S2Score, GamePlayController.instance.p2S2Score);

        ScoreSet set3, set4;
        if (GamePlayController.instance.currentSet == 3)
        {
            if (GamePlayController.instance.isSet3Tie)
            {
                set3 = new ScoreSet(GamePlayController.instance.p1S3Score, GamePlayController.instance.p2S3Score,
                    GamePlayController.instance.p1S3Tie, GamePlayController.instance.p2S3Tie);
            }
            else set3 = new ScoreSet(GamePlayController.instance.p1S3Score, GamePlayController.instance.p2S3Score);
            // The opponent is p3 when is2vs2 is set, otherwise p2. The same choice is made for
            // both country and name in all four branches.
            GameManager.instance.gameData.multiplayerMatches.AddLast(new
                ResultMatchMultiplayer(new MatchResult(set1, set2, set3),
                GameManager.instance.gameState == GameState.Win, MultiplayerManager.instance.p1.money,
                MultiplayerManager.instance.totalPrize / 2,
                MultiplayerManager.instance.p1.MMR,
                MultiplayerManager.instance.EvaluateMmrAdding(MultiplayerManager.instance.p1.MMR),
                 (Country)(MultiplayerManager.instance.is2vs2 ? MultiplayerManager.instance.p3 : MultiplayerManager.instance.p2).country,
                (MultiplayerManager.instance.is2vs2 ? MultiplayerManager.instance.p3 : MultiplayerManager.instance.p2).name, GameManager.instance.gameData.celebratingGamesRemaining));

        }
        else
        if (GamePlayController.instance.currentSet == 4)
        {
            if (GamePlayController.instance.isSet3Tie)
            {
                set3 = new ScoreSet(GamePlayController.instance.p1S3Score, GamePlayController.instance.p2S3Score,
                    GamePlayController.instance.p1S3Tie, GamePlayController.instance.p2S3Tie);
            }
            else set3 = new ScoreSet(GamePlayController.instance.p1S3Score, GamePlayController.instance.p2S3Score);

            if (GamePlayController.instance.isSet4Tie)
            {
                set4 = new ScoreSet(GamePlayController.instance.p1S4Score, GamePlayController.instance.p2S4Score,
                    GamePlayController.instance.p1S4Tie, GamePlayController.instance.p2S4Tie);
            }
            else set4 = new ScoreSet(GamePlayController.instance.p1S4Score, GamePlayController.instance.p2S4Score);
            GameManager.instance.gameData.multiplayerMatches.AddLast(new
                ResultMatchMultiplayer(new MatchResult(set1, set2, set3, set4),
                GameManager.instance.gameState == GameState.Win, MultiplayerManager.instance.p1.money,
               MultiplayerManager.instance.totalPrize / 2,
                MultiplayerManager.instance.p1.MMR,
                MultiplayerManager.instance.EvaluateMmrAdding(MultiplayerManager.instance.p1.MMR),
                (Country)(MultiplayerManager.instance.is2vs2 ? MultiplayerManager.instance.p3 : MultiplayerManager.instance.p2).country,
                (MultiplayerManager.instance.is2vs2 ? MultiplayerManager.instance.p3 : MultiplayerManager.instance.p2).name, GameManager.instance.gameData.celebratingGamesRemaining));
        }
        else if (GamePlayController.instance.currentSet == 5)
        {
            if (GamePlayController.instance.isSet3Tie)
            {
                set3 = new ScoreSet(GamePlayController.instance.p1S3Score, GamePlayController.instance.p2S3Score,
                    GamePlayController.instance.p1S3Tie, GamePlayController.instance.p2S3Tie);
            }
            else set3 = new ScoreSet(GamePlayController.instance.p1S3Score, GamePlayController.instance.p2S3Score);

            if (GamePlayController.instance.isSet4Tie)
            {
                set4 = new ScoreSet(GamePlayController.instance.p1S4Score, GamePlayController.instance.p2S4Score,
                    GamePlayController.instance.p1S4Tie, GamePlayController.instance.p2S4Tie);
            }
            else set4 = new ScoreSet(GamePlayController.instance.p1S4Score, GamePlayController.instance.p2S4Score);

            ScoreSet set5;
            if (GamePlayController.instance.isSet5Tie)
            {
                set5 = new ScoreSet(GamePlayController.instance.p1S5Score, GamePlayController.instance.p2S5Score,
                    GamePlayController.instance.p1S5Tie, GamePlayController.instance.p2S5Tie);
            }
            else set5 = new ScoreSet(GamePlayController.instance.p1S5Score, GamePlayController.instance.p2S5Score);
            GameManager.instance.gameData.multiplayerMatches.AddLast(new
                ResultMatchMultiplayer(new MatchResult(set1, set2, set3, set4, set5),
                GameManager.instance.gameState == GameState.Win, MultiplayerManager.instance.p1.money,
                MultiplayerManager.instance.totalPrize / 2,
                MultiplayerManager.instance.p1.MMR,
                MultiplayerManager.instance.EvaluateMmrAdding(MultiplayerManager.instance.p1.MMR),
                 (Country)(MultiplayerManager.instance.is2vs2 ? MultiplayerManager.instance.p3 : MultiplayerManager.instance.p2).country, (MultiplayerManager.instance.is2vs2 ? MultiplayerManager.instance.p3 : MultiplayerManager.instance.p2).name, GameManager.instance.gameData.celebratingGamesRemaining));
        }
        else
        {
            // currentSet values other than 3, 4 or 5 record a two-set result.
            GameManager.instance.gameData.multiplayerMatches.AddLast(new
                ResultMatchMultiplayer(new MatchResult(set1, set2),
                GameManager.instance.gameState == GameState.Win,
                MultiplayerManager.instance.p1.money, MultiplayerManager.instance.totalPrize / 2,
               MultiplayerManager.instance.p1.MMR,
                MultiplayerManager.instance.EvaluateMmrAdding(MultiplayerManager.instance.p1.MMR),
                 (Country)(MultiplayerManager.instance.is2vs2 ? MultiplayerManager.instance.p3 : MultiplayerManager.instance.p2).country, (MultiplayerManager.instance.is2vs2 ? MultiplayerManager.instance.p3 : MultiplayerManager.instance.p2).name, GameManager.instance.gameData.celebratingGamesRemaining));
        }
        // One entry is added per call, so dropping the oldest once keeps the list at 100. With 100
        // stored, the 101st append removes the first.
        if (GameManager.instance.gameData.multiplayerMatches.Count > 100)
        {
            GameManager.instance.gameData.multiplayerMatches.RemoveFirst();
        }
    }
    /// <summary>
    /// Closes the current round after the player's match. Each winner is written to
    /// participantsOfRounds[r][i]. The player's pair uses the real result and each other pair is
    /// simulated. Call it once per round, after gameState is set to Win or Lose and while
    /// GamePlayController still holds the match scores, since CurrentMatchResult reads them.
    /// </summary>
    public void UpdateTournamentAfterMatch()
    {
        int pos = 0, posR;
        int u;
        // pos is the offset of this round's first match in gameData.matches, where rounds are
        // stored one after another. '-' binds tighter than '<<', so each term is 1 << (T - i).
        // Example with T = 3 and r = 3: pos = 4 + 2 = 6, the final's slot.
        for (int i = 1; i < GameManager.instance.gameData.currentRoundTournament; i++)
        {
            pos += 1 << GameManager.instance.gameData.totalRoundTournament - i;
        }
        // Round r has 2^(T - r) matches, so the final (r = T) runs this loop once.
        for (int i = 0; i < 1 << GameManager.instance.gameData.totalRoundTournament -
            GameManager.instance.gameData.currentRoundTournament; i++)
        {
            // Row r - 1 holds round r's entrants two per match, so match i is slots 2i and 2i + 1.
            // Entries are indexes into gameData.players.
            u = GameManager.instance.gameData.participantsOfRounds
                [GameManager.instance.gameData.currentRoundTournament - 1][i * 2];
            posR = GameManager.instance.gameData.participantsOfRounds
                [GameManager.instance.gameData.currentRoundTournament - 1][i * 2 + 1];
            // The player's own index in gameData.players is myRank - 1.
            if (u == GameManager.instance.gameData.myRank - 1 || posR == GameManager.instance.gameData.myRank - 1)
            {
                if (GameManager.instance.gameState == GameState.Win)
                {
                    GameManager.instance.gameData.participantsOfRounds[
                        GameManager.instance.gameData.currentRoundTournament][i] =
                        GameManager.instance.gameData.myRank - 1;
                }
                else
                {
                    // On a loss, the round reached is recorded here and the opponent takes the
                    // player's place in the next row.
                    GameManager.instance.gameData.tournamentRoundResult = GameManager.instance.gameData.currentRoundTournament;
                    if (u == GameManager.instance.gameData.myRank - 1)
                    {
                        GameManager.instance.gameData.participantsOfRounds[
                            GameManager.instance.gameData.currentRoundTournament][i] = posR;
                    }
                    else
                    {
                        GameManager.instance.gameData.participantsOfRounds[
                            GameManager.instance.gameData.currentRoundTournament][i] = u;
                    }
                }

                // Two separate calls give two independent results. b goes into the week's list as
                // built, while a may be inverted for the bracket without touching b.
                var a = CurrentMatchResult();
                var b = CurrentMatchResult();
                a.oponent = GameManager.instance.gameData.players
                    [GameManager.instance.gameData.opponent];
                a.round = GameManager.instance.gameData.currentRoundTournament;
                a.totalround = GameManager.instance.gameData.totalRoundTournament;
                b.oponent = GameManager.instance.gameData.players
                    [GameManager.instance.gameData.opponent];
                b.round = GameManager.instance.gameData.currentRoundTournament;
                b.totalround = GameManager.instance.gameData.totalRoundTournament;
                GameManager.instance.gameData.weekResult.matches.Add(b);
                // Simulated pairs below use u as the first side, so their isP1Win means u won. The
                // player's stored result is inverted when the player is posR, the second side.
                if (posR == GameManager.instance.gameData.myRank - 1)
                {
                    a.InvertResult();
                }
                GameManager.instance.gameData.matches[i + pos] = a;
            }
            else
            {
                // Simulates the pair from their tennisLevel values with u as the first side, and
                // isP1Win then picks the winner. Each call also changes whoTurn and justBreak on
                // GamePlayController.
                GameManager.instance.gameData.matches[i + pos] =
                    RandomMatchResult(GameManager.instance.matchFormat,
                    (int)GameManager.instance.gameData.players[u].tennisLevel,
                    (int)GameManager.instance.gameData.players[posR].tennisLevel);
                if (GameManager.instance.gameData.matches[i + pos].isP1Win)
                {
                    GameManager.instance.gameData.participantsOfRounds[
                        GameManager.instance.gameData.currentRoundTournament][i] = u;
                }
                else
                {
                    GameManager.instance.gameData.participantsOfRounds[
                        GameManager.instance.gameData.currentRoundTournament][i] = posR;
                }
            }
        }
        // The round advances on a loss too. On a win tournamentRoundResult also moves up one.
        // After the final this leaves currentRoundTournament at T + 1, which
        // WaitAbitOnContinueAfterMatch tests.
        GameManager.instance.gameData.currentRoundTournament++;
        if (GameManager.instance.gameState == GameState.Win) GameManager.instance.gameData.tournamentRoundResult++;
        TmpUpdateResultTournament();
    }
    /// <summary>
    /// Simulates a whole match game by game with GamePlayController.WhoWon, with aRating as the
    /// first side. It stops when one side has 2 sets (format value 0) or 3 sets (BestOf5). It
    /// writes whoTurn and justBreak on the shared GamePlayController and leaves them changed. It
    /// returns null if the loop ends with a set count outside 2 to 5.
    /// </summary>
    public MatchResult RandomMatchResult(MatchFormat matchFormat, int aRating, int bRating)
    {
        ScoreSet s1 = null, s2 = null, s3 = null, s4 = null, s5 = null;
        bool jb = false;
        int set = 1;
        // When RD01() is below 0.5, the rating gap is clamped to 45 before any game is played.
        // Example: 100 vs 40 becomes 85 vs 40, and 40 vs 100 becomes 40 vs 85. Otherwise the full
        // gap stays.
        if (RD01() < 0.5f)
        {
            if (aRating > bRating + 45)
            {
                aRating = bRating + 45;
            }
            else if (bRating > aRating + 45)
            {
                bRating = aRating + 45;
            }
        }
        // Each pass plays one set. sd1/sd2 count games, st1/st2 count tie-break points, tb marks a
        // set that reached 6-6, and tc counts tie-break points starting from 1.
        while (true)
        {
            int sd1 = 0, sd2 = 0, st1=0,st2=0;
            bool tb = false;
            int tc = 1;
            // A set ends on a two-game lead with 6 or more games, or when either side reaches 7. A
            // tie-break ends by giving its winner the seventh game.
            while (!IsWin(sd1, sd2, st1, st2))
            {
                if (!tb)
                {
                    // jb is true only when the receiver won the game (whoTurn 1 means p1 serves),
                    // as in the real game. It is passed in as justBreak for the next game.
                    GamePlayController.instance.justBreak = jb;
                    var x = GamePlayController.instance.WhoWon(aRating, bRating);
                    if (x == true && GamePlayController.instance.whoTurn == 0 || x == false && GamePlayController.instance.whoTurn == 1)
                    {
                        jb = true;
                    }
                    else jb = false;
                    // x true means the first side (aRating) won the game.
                    if (x == true) sd1++;
                    else sd2++;
                    // The serve alternates after every game. whoTurn lives on GamePlayController,
                    // so it carries into the next set and the next simulated match.
                    GamePlayController.instance.whoTurn = 1 - GamePlayController.instance.whoTurn;
                    if (IsWin(sd1, sd2, st1, st2)) break;
                    // 6-6 is not a win (a lead below 2 and no 7), so the following passes play
                    // tie-break points.
                    if (sd1 == 6 && sd2 == 6)
                    {
                        tb = true;
                    }

                }
                else
                {
                    // tc goes up before each point, so it is 2 on the first point. The serve then
                    // swaps after points 1, 3, 5 and so on: one serve first, then two each.
                    tc++;
                    var x = GamePlayController.instance.WhoWon(aRating, bRating);

                    // jb from a tie-break point is not written to justBreak here. It reaches
                    // justBreak only at the next normal game, the first game of the next set.
                    if (x == true && GamePlayController.instance.whoTurn == 0)
                    {
                        jb = false;
                    }
                    else jb = true;
                    if (x == true) st1++;
                    else st2++;

                    // Example: points 7-5 end the tie-break and turn 6-6 into 7-6. At 7-6 in
                    // points play goes on, because the lead is only 1.
                    if (Mathf.Abs(st1 - st2) >= 2 && Mathf.Max(st1, st2) >= 7)
                    {
                        if (st1 > st2) sd1++;
                        else sd2++;
                    }
                    if (IsWin(sd1, sd2, st1, st2)) break;
                    if (tc % 2 == 0)
                    {
                        GamePlayController.instance.whoTurn = 1 - GamePlayController.instance.whoTurn;

                    }
                }
            }
            // The finished set goes into s1 to s5 by its number, with tie-break points only when
            // tb was set.
            if (set == 1)
            {
                if (tb)
                {
                    s1 = new ScoreSet(sd1, sd2, st1, st2);

                }
                else
                {
                    s1 = new ScoreSet(sd1, sd2);
                }


            }
            else if (set == 2)
            {
                if (tb)
                {
                    s2 = new ScoreSet(sd1, sd2, st1, st2);
                }
                else
                {
                    s2 = new ScoreSet(sd1, sd2);
                }
            }
            else if (set == 3)
            {
                if (tb)
                {

                    s3 = new ScoreSet(sd1, sd2, st1, st2);

                }
                else
                {
                    s3 = new ScoreSet(sd1, sd2);
                }
            }
            else if (set == 4)
            {
                if (tb)
                {
                    s4 = new ScoreSet(sd1, sd2, st1, st2);
                }
                else
                {
                    s4 = new ScoreSet(sd1, sd2);
                }
            }
            else if (set == 5)
            {
                if (tb)
                {
                    s5 = new ScoreSet(sd1, sd2, st1, st2);
                }
                else
                {
                    s5 = new ScoreSet(sd1, sd2);
                }
            }
            // Sets won are counted again from s1 after every set, using each ScoreSet's p1Win.
            int aScore = 0, bScore = 0;
            for (int i = 1; i <= set; i++)
            {
                if (i == 1)
                {
                    if (s1.p1Win) aScore++;
                    else bScore++;
                }
                if (i == 2)
                {
                    if (s2.p1Win) aScore++;
                    else bScore++;
                }
                if (i == 3)
                {
                    if (s3.p1Win) aScore++;
                    else bScore++;
                }
                if (i == 4)
                {
                    if (s4.p1Win) aScore++;
                    else bScore++;
                }
                if (i == 5)
                {
                    if (s5.p1Win) aScore++;
                    else bScore++;
                }
            }
            // Example in format 0: sets 6-4, 3-6, 7-6 give 2-1 after set 3, so the loop stops with
            // set = 3 and a three-set result is returned.
            if (((int)matchFormat == 0 && Mathf.Max(aScore, bScore) >= 2) ||
            ((int)matchFormat == (int)MatchFormat.BestOf5 && Mathf.Max(aScore, bScore) >= 3))
            {
                break;
            }
            set++;
        }

        if (set == 2)
        {
            return new MatchResult(s1, s2);
        }
        if (set == 3)
        {
            return new MatchResult(s1, s2, s3);
        }
        if (set == 4)
        {
            return new MatchResult(s1, s2, s3, s4);
        }
        if (set == 5)
        {
            return new MatchResult(s1, s2, s3, s4, s5);
        }
        return null;
    }

    /// <summary>
    /// Applies the set-end rule to game counts. Examples: 6-4 and 7-5 end the set, 6-5 does not,
    /// and 7-6 ends it through the 7-game check.
    /// </summary>
    public bool IsWin(int s1, int s2, int t1, int t2)
    {
        if (Mathf.Abs(s1 - s2) >= 2 && Mathf.Max(s1, s2) >= 6)
            return true;
        if (s1 == 7 || s2 == 7)
            return true;
        return false;
    }


    /// <summary>
    /// Shows the button that moves on from the tournament screen.
    /// </summary>
    public void FinishTournament()
    {
        nextButtonInTournament.gameObject.SetActive(true);

    }
    public void PrepareGame()
    {

    }
    /// <summary>
    /// Returns from a finished match to the tournament map. It waits for the
    /// LoadingInOutGame(false) transition, swaps the result and in-game panels for the tournament
    /// panels, then handles a title and tutorial steps. It expects UpdateTournamentAfterMatch to
    /// have run, because it reads currentRoundTournament after that increment.
    /// </summary>
    public IEnumerator WaitAbitOnContinueAfterMatch()
    {
        if (TutorialController.instance.activing) TutorialController.instance.DeactiveAll();
        // yield return on the nested coroutine holds all panel changes until the transition
        // finishes.
        yield return StartCoroutine(GamePlayController.instance.LoadingInOutGame(false));
        winPanel.gameObject.SetActive(false);
        defeatPanel.gameObject.SetActive(false);
        randomRewardPanel.gameObject.SetActive(false);
        losePanel.gameObject.SetActive(false);
        inGamePanel.gameObject.SetActive(false);
        inTournamentPanel.gameObject.SetActive(true);
        TopBarBottomButtons.gameObject.SetActive(true);
        mapTournament.gameObject.SetActive(true);
        headerTournament.gameObject.SetActive(false);
       
        // The round is incremented on a loss as well, so losing the final also reaches
        // totalRoundTournament + 1. The gameState check is what tells a title apart from a lost
        // final.
        if (GameManager.instance.gameState != GameState.Lose &&
            GameManager.instance.gameData.currentRoundTournament ==
            GameManager.instance.gameData.totalRoundTournament + 1)
        {
            winTournament.gameObject.SetActive(true);
            // The cup sprite path is "cup/" plus the tournament type's int value plus one, so type
            // value 2 loads cup/3. If no sprite is found, Resources.Load returns null and the
            // Image is left with no sprite.
            winTournament.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("cup/" + ((int)GameManager.instance.gameData.tournament.type + 1));
            // Specific tournamentIconInfo (i, j) pairs count toward challenge totals. Each counter
            // increment is followed by that challenge's updateNoticing event.
            if (GameManager.instance.gameData.tournamentIconInfo.i == 2 && GameManager.instance.gameData.tournamentIconInfo.j == 6)
            {
                GameManager.instance.gameData.challenge.kingOfAustralia.winAustralia++;
                KingOfAustralia_Challenges.instance.updateNoticing.Invoke();
            }
            if (GameManager.instance.gameData.tournamentIconInfo.i == 9 && GameManager.instance.gameData.tournamentIconInfo.j == 6)
            {
                GameManager.instance.gameData.challenge.kingOfClay.winFrenchGranslam++;
                KingOfClay_Challenges.instance.updateNoticing.Invoke();
            }
            if (GameManager.instance.gameData.tournamentIconInfo.i == 12 && GameManager.instance.gameData.tournamentIconInfo.j == 6)
            {
                GameManager.instance.gameData.challenge.kingOfGrass.winBritish++;
                KingOfGrass_Challenges.instance.updateNoticing.Invoke();
            }
            if (GameManager.instance.gameData.tournamentIconInfo.i == 18 && GameManager.instance.gameData.tournamentIconInfo.j == 6)
            {
                GameManager.instance.gameData.challenge.kingOfAmerica.winAmerica++;
                KingOfAmerica_Challenges.instance.updateNoticing.Invoke();
            }
        }
        // Just after UpdateTournamentAfterMatch, round 2 with a win means the tutorial's first
        // round was just won.
        if (GameManager.instance.gameState == GameState.Win && TutorialController.instance.activing
             &&GameManager.instance.gameData.currentRoundTournament == 2) TutorialController.instance.ActivePlay2RoundTournament();
        // The tutorial's finish step runs in the tutorial only: on a loss, or on a tournament win.
        if (TutorialController.instance.activing && (GameManager.instance.gameState == GameState.Lose ||
            GameManager.instance.gameState == GameState.Win && GameManager.instance.gameData.currentRoundTournament ==
            GameManager.instance.gameData.tournament.totalRound + 1)) TutorialController.instance.ActiveFinishTournament();
        instance.inGameTacticUsingPanel.gameObject.SetActive(false);
    }
    /// <summary>
    /// Runs the return to the map as a coroutine on this component.
    /// </summary>
    public void ContinueAfterMatch()
    {
        StartCoroutine(WaitAbitOnContinueAfterMatch());
    }
    /// <summary>
    /// Shows the largest nonzero unit and the units below it, down to minutes. d=1, h=2, m=3 gives
    /// "1d 2h 3m", and h=0, m=5 gives "5m " with a trailing space. Seconds appear only when days,
    /// hours and minutes are all zero.
    /// </summary>
    public string FormatTime(FormatTime t)
    {
        if (t.d > 0) return t.d.ToString() + "d " + t.h.ToString() + "h " + t.m.ToString() + "m";
        else if (t.h > 0) return t.h.ToString() + "h " + t.m.ToString() + "m ";
        else if (t.m > 0) return t.m.ToString() + "m ";
        else return (t.s.ToString() + "s");
    }
    /// <summary>
    /// True when i and j lie in different halves of 1..n, split at n / 2 with integer division.
    /// Example n = 8: (3, 6) and (6, 2) are true, while (3, 4) and (5, 8) are false.
    /// </summary>
    public bool OkPair(int i, int j, int n)
    {
        return i <= n / 2 && j > n / 2 || i > n / 2 && !(j > n / 2);
    }

    /// <summary>
    /// Builds the first-round draw for gameData.tournament into participantsOfRounds[0] and
    /// allocates the later rows. It collects n = 2^totalRound player indexes: an extra index
    /// bottom, randomly drawn ones from [vertical, top], and the player's own myRank - 1. It sorts
    /// them into rankInTournament and seats adjacent sorted pairs at mirrored slots. All randomness
    /// uses Unity's global generator, which is reseeded from the clock several times.
    /// </summary>
    public void ChooseTeam()
    {
        int bottom, top, vertical;
        int i, j, total, pos;
        // n seats in all; totalRound 5 gives 32.
        int[] arr = new int[1 << (GameManager.instance.gameData.tournament.totalRound)];
        top = 999;
        vertical = 0;
        bottom = 1;
        pos = 0;
        // Each type sets the drawn range [vertical, top] (both ends included) and picks bottom
        // with Random.Range's int form, which excludes its upper bound. Type value 0 gives bottom
        // 849 to 899 and draws from 900 to 999.
        if ((int)GameManager.instance.gameData.tournament.type == 0)
        {
            bottom = UnityEngine.Random.Range(849, 900);
            top = 999;
            vertical = 900;
        }
        else if (GameManager.instance.gameData.tournament.type == TournamentType.Contender)
        {
            bottom = UnityEngine.Random.Range(599, 650);
            top = 850;
            vertical = 650;
        }
        else if (GameManager.instance.gameData.tournament.type == TournamentType.ATP100)
        {

            bottom = UnityEngine.Random.Range(299, 350);
            top = 600;
            vertical = 350;
        }
        else if (GameManager.instance.gameData.tournament.type == TournamentType.ATP250)
        {
            bottom = UnityEngine.Random.Range(199, 205);
            top = 300;
            vertical = 205;
        }
        else if (GameManager.instance.gameData.tournament.type == TournamentType.ATP500)
        {
            // Here the drawn range starts right after bottom, so its lower end moves with the
            // random bottom.
            bottom = UnityEngine.Random.Range(49, 75);
            top = 200;
            vertical = bottom + 1;
        }
        else if (GameManager.instance.gameData.tournament.type == TournamentType.ATP1000)
        {

            bottom = UnityEngine.Random.Range(35, 40);
            top = 150;
            vertical = 40;

        }
        else if (GameManager.instance.gameData.tournament.type == TournamentType.GrandSlam)
        {
            bottom = UnityEngine.Random.Range(0, 2);
            top = 128;
            vertical = 2;
        }
        else if (GameManager.instance.gameData.tournament.type == TournamentType.ATPFinals)
        {
            // ATPFinals fixes bottom at 0 and draws from 1 to 8.
            bottom = 0;
            top = 8;
            vertical = 1;
        }

        // bottom is moved off the player's own index before the draw, so the draw below never
        // takes it too. If the player holds index 0, it becomes 1 instead.
        if (bottom == GameManager.instance.gameData.myRank - 1) bottom--;
        if (bottom == -1) bottom = 1;

        List<int> part = new List<int>();

        int[] needVisit = new int[arr.Length / 2];
        for (int k = 0; k < needVisit.Length; k++)
        {
            needVisit[k] = -1;
        }

        // Draws n - 1 distinct indexes, skipping the player and bottom. For type values up to 4 it
        // also skips any player whose last name has more than 15 characters. The range must hold
        // at least n - 1 eligible indexes, or the do-while never exits. Grand Slam draws none
        // here, because its row is replaced by 0 to 127 below.
        for (int i1 = 0; i1 < (1 << GameManager.instance.gameData.tournament.totalRound) - 1; i1++)
        {
            if (GameManager.instance.gameData.tournament.type == TournamentType.GrandSlam) break;
            do
            {
                // Each attempt reseeds from the current millisecond plus a random offset before
                // drawing.
                UnityEngine.Random.seed = DateTime.UtcNow.Millisecond + UnityEngine.Random.Range(0, 10000);

                pos = UnityEngine.Random.Range(vertical, top + 1);
            } while (part.Contains(pos) || pos == GameManager.instance.gameData.myRank - 1 || pos == bottom || (int)GameManager.instance.gameData.tournament.type <= 4 && GameManager.instance.gameData.players[pos].name.lastName.Length > 15);

            part.Add(pos);
        }
        i = 0;
        // part fills arr[0] to arr[n - 2], and arr[n - 1] is still 0.
        foreach (int e in part)
        {
            arr[i++] = e;
        }

        UnityEngine.Random.seed = DateTime.UtcNow.Millisecond;

        // bottom goes into a random slot from 0 to n - 2. The shift starts at n - 3, so the
        // previous arr[n - 2] is overwritten and one drawn index drops out to make room.
        pos = UnityEngine.Random.Range(0, (1 << GameManager.instance.gameData.tournament.totalRound) - 1);
        for (int k = (1 << GameManager.instance.gameData.tournament.totalRound) - 3; k >= pos; k--)
        {
            arr[k + 1] = arr[k];
        }
        arr[pos] = bottom;

        UnityEngine.Random.seed = DateTime.UtcNow.Millisecond;
        // The player's index goes into a random slot from 0 to n - 1 (slot 3 in the tutorial), and
        // the shift pushes one value into arr[n - 1]. This pre-sort slot is what
        // myPositionStartingInTournament keeps. The seat chosen below may differ.
        pos = UnityEngine.Random.Range(0, 1 << GameManager.instance.gameData.tournament.totalRound);
        if (TutorialController.instance.activing)
        {
            pos = 3;
        }
        GameManager.instance.gameData.myPositionStartingInTournament = pos;

        for (int k = (1 << GameManager.instance.gameData.tournament.totalRound) - 2; k >= pos; k--)
        {
            arr[k + 1] = arr[k];
        }
        arr[pos] = GameManager.instance.gameData.myRank - 1;
        // Grand Slam needs n = 128 (totalRound 7), and every index from 0 to 127 enters.
        if (GameManager.instance.gameData.tournament.type == TournamentType.GrandSlam)
        {
            for (int k = 0; k < 128; k++)
            {
                arr[k] = k;
            }

        }

        // Allocates totalRound + 1 rows of n entries each. Row r holds the entrants of round r +
        // 1, and row totalRound receives the champion in slot 0 after the final.
        GameManager.instance.gameData.participantsOfRounds
            = new int[GameManager.instance.gameData.tournament.totalRound + 1][];
        GameManager.instance.gameData.rankInTournament = new int[1 << GameManager.instance.gameData.tournament.totalRound];

        int[] order = new int[1 << GameManager.instance.gameData.tournament.totalRound];
        for (int k = 0; k < GameManager.instance.gameData.tournament.totalRound + 1; k++)
        {
            GameManager.instance.gameData.participantsOfRounds[k]
                = new int[1 << GameManager.instance.gameData.tournament.totalRound];
        }
        for (int k = 0; k <= (1 << GameManager.instance.gameData.tournament.totalRound) - 1; k++)
        {
            order[k] = k + 1;
            GameManager.instance.gameData.participantsOfRounds[0][k] = arr[k];
        }
        // Exchange sort: each pass moves the largest remaining value into arr[i], leaving arr in
        // ascending order for rankInTournament and the pairing below.
        for (i = arr.Length - 1; i >= 1; i--)
        {
            for (j = 0; j < i; j++)
            {
                if (arr[j] > arr[i])
                {
                    int tmp = arr[i];
                    arr[i] = arr[j];
                    arr[j] = tmp;
                }
            }
        }
        for (int k = 0; k <= (1 << GameManager.instance.gameData.tournament.totalRound) - 1; k++)
        {
            GameManager.instance.gameData.rankInTournament[k] = arr[k];
        }
        total = 1 << GameManager.instance.gameData.tournament.totalRound;
        int[] play = new int[total];
        // play marks seats already filled. Row 0 is reset to -1, because the values copied into it
        // above were only the unsorted draw.
        for (int k = 0; k < total; k++)
        {
            play[k] = 0;
            GameManager.instance.gameData.participantsOfRounds[0][k] = -1;
        }
        UnityEngine.Random.seed = UnityEngine.Random.Range(0, 10000) + DateTime.UtcNow.Millisecond;
        // firstOdd (0 or 1) picks which member of each pair takes the searched seat. The tutorial
        // forces 0.
        int firstOdd = UnityEngine.Random.Range(0, 2);
        if (TutorialController.instance.activing)
        {
            firstOdd = 0;
        }
        // i runs over 1, 3, ..., n - 1, so each pass seats the sorted pair arr[i - 1] and arr[i].
        // Pairs from the lower half of the sorted list take even seats and the rest take odd
        // seats. A first-round match is seats 2k and 2k + 1, so each match sets a lower-half index
        // against an upper-half one.
        for (i = 1; i <= (total); i += 2)
        {
            UnityEngine.Random.seed = UnityEngine.Random.Range(0, 10000) + DateTime.UtcNow.Millisecond;

            // The search starts at a random seat c and wraps back to 0 if no free seat of the
            // right parity lies at or after c.
            int c = UnityEngine.Random.Range(0, total);

            int tmp = -1;
            for (int k = c; k < total; k++)
            {

                if (play[k] == 0)
                {
                    if ((k % 2 == 0 && i <= total / 2 || k % 2 == 1 && i > total / 2))
                    {
                        tmp = k;
                        break;
                    }
                }
            }

            if (tmp == -1)
            {
                for (int k = 0; k < total; k++)
                {

                    if (play[k] == 0)
                    {
                        if ((k % 2 == 0 && i <= total / 2 || k % 2 == 1 && i > total / 2))
                        {
                            tmp = k;
                            break;
                        }
                    }
                }
            }
            UnityEngine.Debug.Log(i + " tmp " + tmp + " " + total);
            if (i % 2 == 0)
            {
                if (tmp % 2 == 0)
                {

                    GameManager.instance.gameData.participantsOfRounds[0][tmp] =
                        firstOdd == 0 ? arr[i - 1] : arr[i];
                    GameManager.instance.gameData.participantsOfRounds[0][total - tmp - 2]
                        = firstOdd == 0 ? arr[i] : arr[i];
                    play[tmp] = -1;
                    play[total - tmp - 2] = -1;
                }
                else
                {
                    GameManager.instance.gameData.participantsOfRounds[0][tmp] =
                        firstOdd == 0 ? arr[i - 1] : arr[i];
                    GameManager.instance.gameData.participantsOfRounds[0][total - tmp] =
                        firstOdd == 0 ? arr[i] : arr[i - 1];
                    play[tmp] = -1;
                    play[total - tmp] = -1;
                }
            }
            else
            {
                // The pair goes to mirrored seats: an even tmp pairs with n - tmp - 2, an odd one
                // with n - tmp. For n = 8 that gives 0 and 6, 2 and 4, 1 and 7, 3 and 5, always in
                // opposite halves, so the pair can meet only in the final. Marking both seats
                // keeps each mirror pair free or taken together. With firstOdd 0 and tmp 2, arr[i]
                // sits at seat 2 and arr[i - 1] at seat 4.
                if (tmp % 2 == 0)
                {
                    GameManager.instance.gameData.participantsOfRounds[0][tmp] =
                        firstOdd == 0 ? arr[i] : arr[i - 1];
                    GameManager.instance.gameData.participantsOfRounds[0][total - tmp - 2] =
                        firstOdd == 0 ? arr[i - 1] : arr[i];
                    play[tmp] = -1;
                    play[total - tmp - 2] = -1;
                }
                else
                {
                    GameManager.instance.gameData.participantsOfRounds[0][tmp] =
                        firstOdd == 0 ? arr[i] : arr[i - 1];
                    GameManager.instance.gameData.participantsOfRounds[0][total - tmp] =
                        firstOdd == 0 ? arr[i - 1] : arr[i];
                    play[tmp] = -1;
                    play[total - tmp] = -1;
                }
            }

        }

        for (i = 0; i < total; i++)
        {
            UnityEngine.Debug.Log(i + " --- " + GameManager.instance.gameData.participantsOfRounds[0][i]);
        }
        // The tutorial records the player's actual seat, since the earlier pos was only the
        // pre-sort slot.
        if (TutorialController.instance.activing)
        {
            for (i = 0; i < total; i++)
            {
                if (GameManager.instance.gameData.participantsOfRounds[0][i] == GameManager.instance.gameData.myRank - 1)
                {
                    TutorialController.instance.pos = i;
                }
            }
        }
    }
    /// <summary>
    /// Starts gameData.tournament. It resets round state to round 1, fills in the week's record,
    /// copies totalRound into totalRoundTournament, and has ChooseTeam draw the bracket.
    /// totalRoundTournament must match the drawn bracket: UpdateTournamentAfterMatch sizes its
    /// loops by it, while ChooseTeam uses tournament.totalRound.
    /// </summary>
    public void EnterTournament()
    {
        GameManager.instance.gameData.currentRoundTournament = 1;
        GameManager.instance.gameData.weekResult.isPlaying = true;
        GameManager.instance.gameData.weekResult.toRound = 1;
        GameManager.instance.gameData.tournamentRoundResult = 1;
        GameManager.instance.gameData.weekResult.pointAward
            = EvaluatePointAward(GameManager.instance.gameData.tournament.type, 1, false);
        // Simplify receives 1 << 1 = 2, from tournamentRoundResult set to 1 just above.
        GameManager.instance.gameData.weekResult.result
             = Simplify(1 << GameManager.instance.gameData.tournamentRoundResult,
             GameManager.instance.gameData.tournament.totalRound);

        // Runs before totalRoundTournament is copied and before ChooseTeam, so both still hold the
        // values they had before this call.
        TmpUpdateResultTournament();

        GameManager.instance.matchSurface = GameManager.instance.gameData.tournament.surface;
        GameManager.instance.gameData.weekResult.tournament = GameManager.instance.gameData.tournament;
        GameManager.instance.gameData.weekResult.iconTournament = GameManager.instance.gameData.tournamentIconInfo;
        GameManager.instance.gameData.totalRoundTournament = GameManager.instance.gameData.tournament.totalRound;
        ChooseTeam();
        instance.nextButtonInTournament.gameObject.SetActive(false);
        instance.UpdateScoreboardTournamentPanel();
        // The flag is checked twice, so the second check reads activing again after
        // DeactiveFirstTimeTournament has run.
        if (TutorialController.instance.activing)
            TutorialController.instance.DeactiveFirstTimeTournament();
        if (TutorialController.instance.activing)
            TutorialController.instance.ActivePlayRoundTournament();
    }
}
