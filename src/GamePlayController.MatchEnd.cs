/*
 * Decides whether the coming point is a break, set or match point, and runs what happens when a
 * set or a match ends. CheckImportantPoints reads the shared per-set game and tie-break counters,
 * currentSet and isOnTieBreak, and leaves flags for the rest of the partial class. SetWinCo and
 * MatchWin save per-set statistics and update challenge, mission and streak counters. MatchWin
 * then shows the result panel and grants experience, handing level-ups to NewLevelReachedCR. In
 * multiplayer, only the client with amITheOneToCalculate saves stats and sends RPCs; the other
 * client pulls values from the server, and UpdateStats fills the end-of-match panels.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public partial class GamePlayController : MonoBehaviour
{
    public void CheckImportantPoints()
    {
        // All three flags are cleared first, so a flag from the previous point never carries over
        // when no rule below sets it again.
        isBreakPoint = false;
        isMatchPoint = false;
        isSetPoint = false;
        // Break point is flagged from the point counters and whoTurn only: the side matching
        // whoTurn (0 for player 1, 1 for player 2) is on 4, or on 3 while the other side has fewer
        // than 3. For example, p1Point 3, p2Point 1, whoTurn 0 flags it; 3-3 does not.
        if (((p1Point == 4 && whoTurn == 0) || (p2Point == 4 && whoTurn == 1)) ||
            ((p1Point == 3 && p2Point < 3 && whoTurn == 0) || (p2Point == 3 && p1Point < 3 && whoTurn == 1)))
        {
            // A tie-break never yields a break point, even when the numeric condition above holds.
            if (!isOnTieBreak)
            {
                isBreakPoint = true;
            }
        }

        //------------------------------SET POINT

        p1Ad = false;
        //on tie break
        if (isOnTieBreak)
        {
            // In a tie-break, a set point needs the higher tie-break count to be at least 6 and to
            // lead by at least 1. So 6-5 and 7-6 count, while 6-6 and 5-4 do not. p1Ad then
            // records whether player 1 is the one ahead, for the match point check below.
            if (currentSet == 1)
            {
                if (Mathf.Max(p1S1Tie, p2S1Tie) >= 6 && Mathf.Abs(p1S1Tie - p2S1Tie) >= 1)
                {
                    isSetPoint = true;
                }
                // Only a strict lead sets p1Ad. A tie leaves it false, which cannot matter because
                // a tied tie-break never sets isSetPoint.
                if (p1S1Tie > p2S1Tie)
                {
                    p1Ad = true;
                }
            }
            else if (currentSet == 2)
            {
                // Same rule as set 1, using the set 2 tie-break counters.
                if (Mathf.Max(p1S2Tie, p2S2Tie) >= 6 && Mathf.Abs(p1S2Tie - p2S2Tie) >= 1)
                {
                    isSetPoint = true;
                }

                if (p1S2Tie > p2S2Tie)
                {
                    p1Ad = true;
                }
            }
            else if (currentSet == 3)
            {
                // Same rule, using the set 3 tie-break counters.
                if (Mathf.Max(p1S3Tie, p2S3Tie) >= 6 && Mathf.Abs(p1S3Tie - p2S3Tie) >= 1)
                {
                    isSetPoint = true;
                }

                if (p1S3Tie > p2S3Tie)
                {
                    p1Ad = true;
                }
            }
            else if (currentSet == 4)
            {
                // Same rule, using the set 4 tie-break counters.
                if (Mathf.Max(p1S4Tie, p2S4Tie) >= 6 && Mathf.Abs(p1S4Tie - p2S4Tie) >= 1)
                {
                    isSetPoint = true;
                }
                if (p1S4Tie > p2S4Tie)
                {
                    p1Ad = true;
                }
            }
            else if (currentSet == 5)
            {
                // Same rule, using the set 5 tie-break counters.
                if (Mathf.Max(p1S5Tie, p2S5Tie) >= 6 && Mathf.Abs(p1S5Tie - p2S5Tie) >= 1)
                {
                    isSetPoint = true;
                }

                if (p1S5Tie > p2S5Tie)
                {
                    p1Ad = true;
                }
            }
        }
        //on game
        else
        {
            // Outside a tie-break, the set-point test runs only when IsImportantPointTheGame
            // accepts the current point pair. The games score of the current set then decides it,
            // with the game leader's games passed to IsSetPointInGames first.
            if (currentSet == 1 && IsImportantPointTheGame(p1Point, p2Point))
            {
                // p1Ad is set whenever player 1 leads the game, even when that lead is not a set
                // point, so the match point check knows who is ahead.
                if (p1Point > p2Point)
                {
                    // Player 1 has a set point when ahead in the game while on 5 games against
                    // fewer than 5, or on 6 against 5. So 5-4 and 6-5 count and 5-5 does not.
                    if (IsSetPointInGames(p1S1Score, p2S1Score))
                    {
                        isSetPoint = true;
                    }
                    p1Ad = true;
                }

                // Player 2 leading leaves p1Ad false. Equal game points set neither branch, so no
                // set point is flagged.
                if (p2Point > p1Point && IsSetPointInGames(p2S1Score, p1S1Score))
                {
                    isSetPoint = true;
                }
            }
            else if (currentSet == 2 && IsImportantPointTheGame(p1Point, p2Point))
            {
                // Same as set 1, using the set 2 games counters.
                if (p1Point > p2Point)
                {
                    if (IsSetPointInGames(p1S2Score, p2S2Score))
                    {
                        isSetPoint = true;
                    }
                    p1Ad = true;
                }

                if (p2Point > p1Point && IsSetPointInGames(p2S2Score, p1S2Score))
                {
                    isSetPoint = true;
                }

            }
            else if (currentSet == 3 && IsImportantPointTheGame(p1Point, p2Point))
            {
                // Same as set 1, using the set 3 games counters.
                if (p1Point > p2Point)
                {
                    if (IsSetPointInGames(p1S3Score, p2S3Score))
                    {
                        isSetPoint = true;
                    }
                    p1Ad = true;
                }

                if (p2Point > p1Point && IsSetPointInGames(p2S3Score, p1S3Score))
                {
                    isSetPoint = true;
                }

            }
            else if (currentSet == 4 && IsImportantPointTheGame(p1Point, p2Point))
            {
                // Same as set 1, using the set 4 games counters.
                if (p1Point > p2Point)
                {
                    if (IsSetPointInGames(p1S4Score, p2S4Score))
                    {
                        isSetPoint = true;
                    }
                    p1Ad = true;
                }

                if (p2Point > p1Point && IsSetPointInGames(p2S4Score, p1S4Score))
                {
                    isSetPoint = true;
                }

            }
            else if (currentSet == 5 && IsImportantPointTheGame(p1Point, p2Point))
            {
                // Same as set 1, using the set 5 games counters.
                if (p1Point > p2Point)
                {
                    if (IsSetPointInGames(p1S5Score, p2S5Score))
                    {
                        isSetPoint = true;
                    }
                    p1Ad = true;
                }

                if (p2Point > p1Point && IsSetPointInGames(p2S5Score, p1S5Score))
                {
                    isSetPoint = true;
                }

            }
        }


        // A match point is a set point where the leader already holds one set fewer than needed: 1
        // set in best of 3, 2 sets in best of 5. For example, in best of 5, with p1Ad false and
        // p2Set 2, player 2's set point is also a match point.
        if (isSetPoint)
        {
            if (GameManager.instance.matchFormat == MatchFormat.BestOf3)
            {
                // && binds tighter than ||, so this reads (p1Ad && p1Set == 1) || (!p1Ad && p2Set
                // == 1).
                if (p1Ad && p1Set == 1 || !p1Ad && p2Set == 1)
                {
                    isMatchPoint = true;
                }
            }

            if (GameManager.instance.matchFormat == MatchFormat.BestOf5)
            {
                if (p1Ad && p1Set == 2 || !p1Ad && p2Set == 2)
                {
                    isMatchPoint = true;
                }
            }
        }

    }


    /// <summary>
    /// Does nothing outside multiplayer. The client that does not calculate first pulls values from
    /// the server, so UpdateEnergy refreshes from the shared data rather than local results.
    /// </summary>
    public void UpdateEnergyBar()
    {
        if (GameManager.instance.gameMode == GameMode.Multiplayer)
        {
            if (!MultiplayerManager.instance.amITheOneToCalculate)
            {
                GetValuesFromServer();
            }

            UpdateEnergy();
        }

    }



    /// <summary>
    /// i == 1 plays the own-win sound and shows bT1, and any other value plays the opponent sound
    /// and shows bT2. The calculating client also sends the opposite index over RPC. WaitForSeconds
    /// uses scaled time, so the banner stays up longer while Time.timeScale is 0.
    /// </summary>
    public IEnumerator BreakCo(int i)
    {
        if (i == 1)
        {
            if (GameManager.instance.gameMode == GameMode.Multiplayer)
            {
                if (MultiplayerManager.instance.amITheOneToCalculate)
                {
                    MultiplayerManager.instance.CallRpcRpcBreakPoint(2);
                }
            }
            SoundController.instance.PlayMeWin();
            bT1.gameObject.SetActive(true);
            yield return new WaitForSeconds(2f);
            bT1.gameObject.SetActive(false);
        }
        else
        {
            if (GameManager.instance.gameMode == GameMode.Multiplayer)
            {
                if (MultiplayerManager.instance.amITheOneToCalculate)
                {
                    MultiplayerManager.instance.CallRpcRpcBreakPoint(1);
                }
            }
            SoundController.instance.PlayOpWin();
            bT2.gameObject.SetActive(true);
            yield return new WaitForSeconds(2f);
            bT2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// currentSet already points at the next set when this runs: the stats block saved is always
    /// the one for set currentSet - 1. The tutorial hook fires after the first set of the first
    /// tournament round.
    /// </summary>
    public IEnumerator SetWinCo(int b)
    {
        if(TutorialController.instance.activing && currentSet == 2 && GameManager.instance.gameData.currentRoundTournament == 1)
        {
            TutorialController.instance.ActiveDraggingCard();
        }
        // Time is frozen and restored before the method ends. No yield runs in between, so the
        // whole body completes in one frame while paused.
        Time.timeScale = 0;
        // In tournament mode the || short-circuits, so MultiplayerManager is only consulted in
        // multiplayer. Only the calculating client keeps the statistics.
        if (GameManager.instance.gameMode == GameMode.Tournament || MultiplayerManager.instance.amITheOneToCalculate)
        {
            if (currentSet == 2)
            {
                Debug.Log("saved set 1");
                SaveSetStatisP1(s1StatsP1);
                SaveSetStatisP2(s1StatsP2);
                // Temporary counters are reset after each save, so the next set starts from zero.
                ResetTmpStat();
            }
            if (currentSet == 3)
            {
                Debug.Log("saved set 2");
                SaveSetStatisP1(s2StatsP1);
                SaveSetStatisP2(s2StatsP2);
                ResetTmpStat();
            }
            if (currentSet == 4)
            {
                Debug.Log("saved set 3");
                SaveSetStatisP1(s3StatsP1);
                SaveSetStatisP2(s3StatsP2);
                ResetTmpStat();
            }
            if (currentSet == 5)
            {
                SaveSetStatisP1(s4StatsP1);
                SaveSetStatisP2(s4StatsP2);
                ResetTmpStat();
            }
        }


        if (b == 1)
        {
            if (GameManager.instance.gameMode == GameMode.Multiplayer)
            {
                if (MultiplayerManager.instance.amITheOneToCalculate)
                {
                    MultiplayerManager.instance.CallRPCRpcSetWin(2, currentSet);
                }
            }
            // A set counts as won without dropping a game when the opponent's games in the
            // finished set are zero. For example, currentSet 3 with p2S2Score 0 means set 2 ended
            // 6-0.
            if (currentSet == 2 && p2S1Score == 0)
            {
                GameManager.instance.gameData.challenge.tennisator.setWonWithoutDropping += 1;
            }

            if (currentSet == 3 && p2S2Score == 0)
            {
                GameManager.instance.gameData.challenge.tennisator.setWonWithoutDropping += 1;
            }

            if (currentSet == 4 && p2S3Score == 0)
            {
                GameManager.instance.gameData.challenge.tennisator.setWonWithoutDropping += 1;
            }

            if (currentSet == 5 && p2S4Score == 0)
            {
                GameManager.instance.gameData.challenge.tennisator.setWonWithoutDropping += 1;
            }

            // isOnTieBreak still being true here means the finished set was decided by a
            // tie-break.
            if (isOnTieBreak)
            {
                GameManager.instance.gameData.challenge.tieBreakWon.tiebreakWon++;
                TiebreakSpecialist_Challenges.instance.updateNoticing.Invoke();
            }

            // The notice is invoked after every set won by player 1, whether or not the counter
            // changed.
            Tennisator_Challenges.instance.updateNoticing.Invoke();
        }
        else
        {
            // A lost set only sends the mirrored RPC, and no challenge counters change.
            if (GameManager.instance.gameMode == GameMode.Multiplayer)
            {
                if (MultiplayerManager.instance.amITheOneToCalculate)
                {
                    MultiplayerManager.instance.CallRPCRpcSetWin(1, currentSet);
                }          
            }
        }

        // Time resumes at the speed held by GameManager, not necessarily 1.
        Time.timeScale = GameManager.instance.timeScale;
        yield break;
    }

    /// <summary>
    /// Energy drops by one per finished match but never below zero. Unlike SetWinCo, currentSet
    /// here is the set in which the match ended, so its own stats block is saved.
    /// </summary>
    public IEnumerator MatchWin(int b)
    {
        if (GameManager.instance.gameData.maxEnergy > 0)
        {
            GameManager.instance.gameData.maxEnergy--;
        }

        // ResetTmpStat runs once after whichever set matched, and only on the side that keeps
        // statistics.
        if (GameManager.instance.gameMode == GameMode.Tournament || MultiplayerManager.instance.amITheOneToCalculate)
        {
            if (currentSet == 2)
            {
                Debug.Log("saved set 2");
                SaveSetStatisP1(s2StatsP1);
                SaveSetStatisP2(s2StatsP2);
            }

            if (currentSet == 3)
            {
                Debug.Log("saved set 3");
                SaveSetStatisP1(s3StatsP1);
                SaveSetStatisP2(s3StatsP2);
            }

            if (currentSet == 4)
            {
                SaveSetStatisP1(s4StatsP1);
                SaveSetStatisP2(s4StatsP2);
            }

            if (currentSet == 5)
            {
                SaveSetStatisP1(s5StatsP1);
                SaveSetStatisP2(s5StatsP2);
            }
            ResetTmpStat();
        }
        // Ends the effect of every tactic card object parented directly to a Canvas, skipping the
        // template named Card. It relies on the TacticCard sitting on child index 5, the same walk
        // as CleanCard.
        foreach (var card in GameObject.FindGameObjectsWithTag("Card"))
        {
            if (card.name != "Card" && card.transform.parent.name == "Canvas")
            {
                card.transform.GetChild(5).GetComponent<TacticCard>().EndEffect();
            }
        }
        // The >= checks add up every set played into the match totals. For example, currentSet 3
        // merges sets 1, 2 and 3 into matchStatsP1 and matchStatP2.
        if (GameManager.instance.gameMode == GameMode.Tournament || MultiplayerManager.instance.amITheOneToCalculate)
        {
            if (currentSet >= 1)
            {
                Debug.Log("saved to 1");
                SaveStatactis(matchStatsP1, s1StatsP1);
                SaveStatactis(matchStatP2, s1StatsP2);
            }

            if (currentSet >= 2)
            {
                Debug.Log("saved to 2");
                SaveStatactis(matchStatsP1, s2StatsP1);
                SaveStatactis(matchStatP2, s2StatsP2);
            }

            if (currentSet >= 3)
            {
                Debug.Log("saved to 3");
                SaveStatactis(matchStatsP1, s3StatsP1);
                SaveStatactis(matchStatP2, s3StatsP2);
            }

            if (currentSet >= 4)
            {
                Debug.Log("saved to 4");
                SaveStatactis(matchStatsP1, s4StatsP1);
                SaveStatactis(matchStatP2, s4StatsP2);
            }

            if (currentSet >= 5)
            {
                Debug.Log("saved to 5");
                SaveStatactis(matchStatsP1, s5StatsP1);
                SaveStatactis(matchStatP2, s5StatsP2);
            }
        }
        //save rpc call
        if (GameManager.instance.gameMode == GameMode.Multiplayer)
        {
            if (MultiplayerManager.instance.amITheOneToCalculate)
            {
                // The calculating client packs the point-by-point lists, per-set stats, match
                // totals and total time into one MatchFact for SendMatchDetail.
                MatchFact newFact = new MatchFact();
                newFact.currentSet = currentSet;

                newFact.set1PBP = set1PBP;
                newFact.set2PBP = set2PBP;
                newFact.set3PBP = set3PBP;
                newFact.set4PBP = set4PBP;
                newFact.set5PBP = set5PBP;

                newFact.s1StatsP1 = s1StatsP1;
                newFact.s2StatsP1 = s2StatsP1;
                newFact.s3StatsP1 = s3StatsP1;
                newFact.s4StatsP1 = s4StatsP1;
                newFact.s5StatsP1 = s5StatsP1;

                newFact.s1StatsP2 = s1StatsP2;
                newFact.s2StatsP2 = s2StatsP2;
                newFact.s3StatsP2 = s3StatsP2;
                newFact.s4StatsP2 = s4StatsP2;
                newFact.s5StatsP2 = s5StatsP2;

                newFact.matchStatsP1 = matchStatsP1;
                newFact.matchStatP2 = matchStatP2;

                newFact.totalTime = totalTime;

                MultiplayerManager.instance.SendMatchDetail(newFact);
            }
        }
        //end rpc call

        SoundController.instance.StopInGame();

        // Win streaks change in tournament and non-friendly multiplayer. A loss resets the streak
        // to 0, and the best streak keeps the highest value reached.
        if (GameManager.instance.gameMode == GameMode.Tournament || !MultiplayerManager.instance.isFriendly1vs1)
        {
            if (b == 1)
            {
                GameManager.instance.gameData.winStreak++;
            }
            else
            {
                GameManager.instance.gameData.winStreak = 0;
            }

            if (GameManager.instance.gameData.winStreak > GameManager.instance.gameData.bestWinStreak)
            {
                GameManager.instance.gameData.bestWinStreak = GameManager.instance.gameData.winStreak;
            }
        }




        // b == 1 is a win for player 1, the side that gets the experience, challenge and mission
        // credit below.
        if (b == 1)
        {
            if (GameManager.instance.gameMode == GameMode.Multiplayer)
            {
                if (MultiplayerManager.instance.amITheOneToCalculate)
                {
                    MultiplayerManager.instance.CallRPCRpcMatchWin(2);
                }
            }
            // The state moves to Win only from Playing, so a state already changed elsewhere is
            // kept.
            if (GameManager.instance.gameState == GameState.Playing)
            {
                GameManager.instance.gameState = GameState.Win;
            }

            SoundController.instance.PlayWin();
            EventController.instance.winPanel.gameObject.SetActive(true);
            // Realtime wait, so the win panel's five seconds pass even if time is scaled or
            // frozen.
            yield return new WaitForSecondsRealtime(5);
            Time.timeScale = GameManager.instance.timeScale;
            float amountEXP;
            // Win experience is 90 on the first match and 30 afterwards; a loss below uses 85 and
            // 25.
            if (GameManager.instance.gameData.isFirstMatch)
            {
                amountEXP = 90;
            }
            else
            {
                amountEXP = 30;
            }

            // amountExpPerLevel is indexed by expLevel - 1, so levels start at 1. For example,
            // currentExp 80, threshold 100 and amount 30 reach 110, so the level-up routine adds
            // the experience itself. Otherwise it is added directly, and it is never applied
            // twice.
            if (GameManager.instance.gameData.currentExp + amountEXP >= Generation.instance.amountExpPerLevel[GameManager.instance.gameData.expLevel - 1])
            {
                StartCoroutine(NewLevelReachedCR(amountEXP));
                // A fixed scaled-time wait rather than a wait on the coroutine, so the rest of
                // this method resumes after that time whatever the level-up animation is doing.
                yield return new WaitForSeconds(4.733333f);
            }
            else
            {
                GameManager.instance.gameData.currentExp += (int)amountEXP;
            }

            // Here currentSet is the final set, so this credits a final set won with the opponent
            // on zero games.
            if (currentSet == 2 && p2S2Score == 0)
            {
                GameManager.instance.gameData.challenge.tennisator.setWonWithoutDropping += 1;
                Tennisator_Challenges.instance.updateNoticing.Invoke();
            }

            if (currentSet == 3 && p2S3Score == 0)
            {
                GameManager.instance.gameData.challenge.tennisator.setWonWithoutDropping += 1;
                Tennisator_Challenges.instance.updateNoticing.Invoke();
            }

            if (currentSet == 4 && p2S4Score == 0)
            {
                GameManager.instance.gameData.challenge.tennisator.setWonWithoutDropping += 1;
                Tennisator_Challenges.instance.updateNoticing.Invoke();
            }

            if (currentSet == 5 && p2S5Score == 0)
            {
                GameManager.instance.gameData.challenge.tennisator.setWonWithoutDropping += 1;
                Tennisator_Challenges.instance.updateNoticing.Invoke();
            }
            // Wins are counted in every mode, but the tournament challenge notice only fires in
            // tournament mode.
            GameManager.instance.gameData.challenge.timeToMakeHistory.numberWinOfficialMatches++;
            if (GameManager.instance.gameMode == GameMode.Tournament)
            {
                TimeToMakeHistory_Challenges.instance.updateNoticing.Invoke();
            }
            // Opponent winning no sets means a straight-sets win. This reads the static instance
            // of this class rather than this object.
            if(instance.p2Set == 0)
            {
                GameManager.instance.gameData.challenge.noTimeToWait.machchesWinInStraightSet++;
                if(GameManager.instance.gameMode == GameMode.Tournament)
                {
                    NoTimeToWait_Challenges.instance.updateNoticing.Invoke();
                }
            }
            // Exactly one mission counter is credited. The order matters: a multiplayer match
            // flagged as both legend and team counts as legend.
            if (GameManager.instance.gameMode == GameMode.Tournament)
            {
                GameManager.instance.gameData.missionllTour.currentWin++;
            }
            else if (MultiplayerManager.instance.isLegendMatch)
            {
                GameManager.instance.gameData.missionLegendCoach.currentWin++;
            }
            else if (MultiplayerManager.instance.isTeamMatch)
            {
                GameManager.instance.gameData.missionClubWar.currentWin++;
            }
            else
            {
                GameManager.instance.gameData.missionPvP.currentWin++;
            }
            EventController.instance.winPanel.gameObject.SetActive(false);

            CleanCard();
            EventController.instance.RewardMatch();

            // Multiplayer wins return here, before the tournament header. PvP streaks change only
            // for plain matches, not team, legend or friendly ones.
            if (GameManager.instance.gameMode == GameMode.Multiplayer)
            {
                if(!MultiplayerManager.instance.isTeamMatch && !MultiplayerManager.instance.isLegendMatch && !MultiplayerManager.instance.isFriendly1vs1)
                {
                    GameManager.instance.gameData.pvpLostStreak = 0;
                    GameManager.instance.gameData.pvpWinStreak++;
                }
                yield break;
            }
            EventController.instance.headerTournament.gameObject.SetActive(true);
            EventController.instance.headerTournament.GetComponent<Animator>().Play("Idle");

        }
        else
        {
            // Loss path, mirroring the win path with a 5.5 second realtime panel and smaller
            // experience.
            if (GameManager.instance.gameMode == GameMode.Multiplayer)
            {
                if (MultiplayerManager.instance.amITheOneToCalculate)
                {
                    MultiplayerManager.instance.CallRPCRpcMatchWin(1);
                }
            }
            if (GameManager.instance.gameState == GameState.Playing)
            {
                GameManager.instance.gameState = GameState.Lose;
            }

            EventController.instance.losePanel.gameObject.SetActive(true);
            SoundController.instance.PlayLose();
            yield return new WaitForSecondsRealtime(5.5f);
            Time.timeScale = GameManager.instance.timeScale;
            float amountEXP;
            if (GameManager.instance.gameData.isFirstMatch)
            {
                amountEXP = 85;
            }
            else
            {
                amountEXP = 25;
            }

            // Same threshold rule as the win path. Example: currentExp 90, threshold 100 and
            // amount 25 reach 115, so NewLevelReachedCR handles it.
            if (GameManager.instance.gameData.currentExp + amountEXP >= Generation.instance.amountExpPerLevel[GameManager.instance.gameData.expLevel - 1])
            {
                Time.timeScale = GameManager.instance.timeScale;
                StartCoroutine(NewLevelReachedCR(amountEXP));
                yield return new WaitForSeconds(4.733333f);
            }
            else
            {
                GameManager.instance.gameData.currentExp += (int)amountEXP;
            }

            EventController.instance.losePanel.gameObject.SetActive(false);

            CleanCard();

            // A multiplayer loss still grants RewardMatch and then returns. Tournament losses call
            // Defeat instead of RewardMatch.
            if (GameManager.instance.gameMode == GameMode.Multiplayer)
            {
                if (!MultiplayerManager.instance.isTeamMatch && !MultiplayerManager.instance.isLegendMatch && !MultiplayerManager.instance.isFriendly1vs1)
                {
                    GameManager.instance.gameData.pvpLostStreak += 1;
                    GameManager.instance.gameData.pvpWinStreak = 0;
                }
                EventController.instance.RewardMatch();
                yield break;
            }
            EventController.instance.Defeat();
            // During the tutorial, a tournament loss also triggers the tutorial's next step.
            if (TutorialController.instance.activing)
            {
                TutorialController.instance.ActiveNoThank();
            }
            EventController.instance.headerTournament.gameObject.SetActive(true);
            EventController.instance.headerTournament.GetComponent<Animator>().Play("Idle");
        }
        // Reached only on the tournament paths, since both multiplayer branches yield break
        // earlier.
        Time.timeScale = GameManager.instance.timeScale;

    }


    /// <summary>
    /// Same card sweep as in MatchWin. It must run after the result panel, before rewards are
    /// shown.
    /// </summary>
    public void CleanCard()
    {
        foreach (var card in GameObject.FindGameObjectsWithTag("Card"))
        {
            if (card.name != "Card" && card.transform.parent.name == "Canvas")
            {
                card.transform.GetChild(5).GetComponent<TacticCard>().EndEffect();
            }
        }
    }

    /// <summary>
    /// Adds amount experience in five steps, one per frame, carrying overflow across level-ups.
    /// Example: amount 30 gives 6 per step; with currentExp 80 and threshold 100, step 4 reaches
    /// 104. That carries 4, rebases amount to 10, zeroes currentExp and raises the level, and step
    /// 5 ends at 10.
    /// </summary>
    IEnumerator NewLevelReachedCR(float amount)
    {
        EventController.instance.newLevelPanel.gameObject.SetActive(true);
        EventController.instance.newLevelPanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = GameManager.instance.gameData.expLevel.ToString();
        int times = 5;
        float addedEachTime = amount / times;

        float sumAdded = 0;

        // Each step adds at least 1, so small amounts finish early. For example, amount 3 adds 1
        // per step, reaches 3 at step 3, and the clamp below holds it there.
        if (addedEachTime <= 1)
        {
            addedEachTime = 1;
        }
        for (int i = 0; i < times; i++)
        {
            sumAdded += addedEachTime;
            if (sumAdded >= amount)
            {
                sumAdded = amount;
            }

            if ((int)(sumAdded) + GameManager.instance.gameData.currentExp >= Generation.instance.amountExpPerLevel[GameManager.instance.gameData.expLevel - 1])
            {
                // Overflow past the threshold becomes the progress in the new level. amount is
                // rebased so that amount - sumAdded, the part still to add, stays the same.
                float tempCurrentExp = (int)(sumAdded) + GameManager.instance.gameData.currentExp - Generation.instance.amountExpPerLevel[GameManager.instance.gameData.expLevel - 1];

                amount = amount - sumAdded + tempCurrentExp;
                sumAdded = tempCurrentExp;

                // currentExp is zeroed because sumAdded already holds the overflow. This loop can
                // raise more than one level if the overflow passes the next threshold too.
                GameManager.instance.gameData.currentExp = 0;

                GameManager.instance.gameData.expLevel++;

                // Each level-up starts its own reveal animation, which runs alongside this loop.
                StartCoroutine(NewLevel2CR(GameManager.instance.gameData.expLevel));

                EventController.instance.newLevelPanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = GameManager.instance.gameData.expLevel.ToString();
            }

            // The label and bar show the uncommitted sumAdded on top of currentExp against the
            // current level's threshold. The bar's x scale is that fraction, e.g. 104 of 100 would
            // exceed 1, which is why overflow is moved out first.
            EventController.instance.newLevelPanel.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = (GameManager.instance.gameData.currentExp + Mathf.RoundToInt(sumAdded)) + "/" + Generation.instance.amountExpPerLevel[GameManager.instance.gameData.expLevel - 1];

            EventController.instance.newLevelPanel.transform.GetChild(2).GetChild(0).transform.localScale = new Vector3((GameManager.instance.gameData.currentExp + Mathf.RoundToInt(sumAdded)) * 1f / Generation.instance.amountExpPerLevel[GameManager.instance.gameData.expLevel - 1], 1, 1);


            yield return new WaitForEndOfFrame();
        }

        // Experience is committed only here, once, after the steps.
        GameManager.instance.gameData.currentExp += Mathf.RoundToInt(sumAdded);

        yield return new WaitForSeconds(2.4f);

        EventController.instance.newLevelPanel.gameObject.SetActive(false);
        // Re-runs Start on the six MultiplayerButton objects under each of children 1 through 4 of
        // panel1vs1, after the level has changed. It depends on that exact nesting depth.
        for(int index = 1; index <= 4; index++)
        {

            for (int i = 0; i < 6; i++)
            {
                EventController.instance.panel1vs1.transform.GetChild(index).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(i).GetComponent<MultiplayerButton>().Start();
            }

        }

    }

    /// <summary>
    /// Staged reveal at half-second scaled intervals: child 0 shown, then the child 1 animation,
    /// then child 3 shown.
    /// </summary>
    IEnumerator NewLevel2CR(int i)
    {
        yield return new WaitForSeconds(0.5f);
        EventController.instance.newLevelPanel.transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        EventController.instance.newLevelPanel.transform.GetChild(1).GetComponent<Animator>().Play("IncreaseSizeNewLevel");
        yield return new WaitForSeconds(0.5f);
        EventController.instance.newLevelPanel.transform.GetChild(3).gameObject.SetActive(true);
    }

    /// <summary>
    /// In every panel, child 2 holds player 1's value and child 1 holds player 2's value.
    /// </summary>
    public void UpdateStats()
    {
        fastestServePanel.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "" + p1FastestServe + " mph";
        fastestServePanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "" + p2FastestServe + " mph";

        acePanel.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "" + p1Ace;
        acePanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "" + p2Ace;

        breakingPointConvertetPanel.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = p1BreakPointConverted.ToString() + "/" + p1TotalBreakingPoint;
        breakingPointConvertetPanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = p2BreakPointConverted.ToString() + "/" + p2TotalBreakingPoint;

        // Break points saved are shown against the opponent's break-point total, because the break
        // points a player faces are the ones the opponent had.
        breakingPointSavedPanel.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = p1BreakPointSaved.ToString() + "/" + p2TotalBreakingPoint;
        breakingPointSavedPanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = p2BreakPointSaved.ToString() + "/" + p1TotalBreakingPoint;

        doublefaultPanel.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "" + p1DoubleFault;
        doublefaultPanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "" + p2DoubleFault;



        longestRallyPanel.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "" + longestRally;
        longestRallyPanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "" + longestRally;


        winnersPanel.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "" + p1Winners;
        winnersPanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "" + p2Winners;

        unforcedErrorPanel.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "" + p1UnforcedErrors;
        unforcedErrorPanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "" + p2UnforcedErrors;

        AvgFirstServeSpeedPanel.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "" + p1AvgFirstServeSpeed;
        AvgFirstServeSpeedPanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "" + p2AvgFirstServeSpeed;

        AvgSecondServeSpeedPanel.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "" + p1AvgSecondServeSpeed;
        AvgSecondServeSpeedPanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "" + p2AvgSecondServeSpeed;

        firstServeWonPercent.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "" + p1FirstServeWonPercent;
        firstServeWonPercent.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "" + p2FirstServeWonPercent;

        secondServeWonPercent.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "" + p1SecondServeWonPercent;
        secondServeWonPercent.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "" + p2SecondServeWonPercent;

        serveGameWon.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = p1ServeGameWon.ToString() + "/" + p1TotalGameServe;
        serveGameWon.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = p2ServeGameWon.ToString() + "/" + p2TotalGameServe;

        // Return games won are shown as break points converted over return games played, since a
        // won return game is a converted break.
        returnGameWon.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = p1BreakPointConverted.ToString() + "/" + p1TotalGameReturn;
        returnGameWon.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = p2BreakPointConverted.ToString() + "/" + p2TotalGameReturn;

        firstReturnGameWon.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = p1FirstServeReturnWonPercent.ToString();
        firstReturnGameWon.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = p2FirstServeReturnPointWonPercent.ToString();

        secondServeReturnWon.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = p1SecondServeReturnPointPercent.ToString();
        secondServeReturnWon.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = p2SecondServeReturnPointWonPercent.ToString();

        // The zero check avoids dividing by zero before any serve point is played. For example, 7
        // first serves in 10 serve points shows 70.
        if (p1TotalServePoint != 0)
        {
            firstServePercent.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "" + (p1FirstServe * 100 / p1TotalServePoint);
        }
        else
        {
            firstServePercent.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "0";
        }
        if (p2TotalServePoint != 0)
        {
            firstServePercent.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "" + (p2FirstServe * 100 / p2TotalServePoint);
        }
        else
        {
            firstServePercent.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "0";
        }

    }

}
