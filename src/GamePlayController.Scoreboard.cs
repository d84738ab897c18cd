/*
 * Keeps a tennis scoreboard in step with the match fields shared across this partial class, such
 * as per-set games, tiebreak points, set counts, current points, current set and server.
 * GetValuesFromServer fills those fields from the shared match record, and UpdateScore paints them
 * onto the UI. AssignValues writes them back to the record. Online, each client shows itself as
 * p1, so team 2 mirrors p1 and p2 on the way in and out, while the record keeps side 1's view.
 * CheckInGameBonus opens and closes the bonus panels from the same fields, and the remaining
 * helpers give ratings, AI timing and set-state tests.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GamePlayController : MonoBehaviour
{
    /// <summary>
    /// Redraws the whole scoreboard from the fields: the serve marker, games for all five sets, set
    /// counts, the current point or tiebreak score, and the tiebreak score beside each set flagged
    /// as tied.
    /// </summary>
    public void UpdateScore()
    {
        UpdateStats();
        // Both markers are cleared first, and every branch below turns exactly one back on, so one
        // serve marker is always visible after this.
        p1serve.gameObject.SetActive(false);
        p2serve.gameObject.SetActive(false);

        // Offline, whoTurn 1 maps straight to the local p1 row.
        if (GameManager.instance.gameMode == GameMode.Offline)
        {
            if (whoTurn == 1)
            {
                p1serve.gameObject.SetActive(true);
            }
            else
            {
                p2serve.gameObject.SetActive(true);
            }
        }
        else
        {
            // Online, whoTurn is in side 1's terms, because AssignValues and GetValuesFromServer
            // store and load it without swapping. Team 1 sees side 1 in the p1 row, so the mapping
            // is direct.
            if(MultiplayerManager.instance.team == 1)
            {
                if(whoTurn==1)
                {
                    p1serve.gameObject.SetActive(true);
                }
                else
                {
                    p2serve.gameObject.SetActive(true);
                }
            }
            else
            {
                // Team 2 sees itself in the p1 row, so whoTurn 1 (side 1 serving) lights the p2
                // marker.
                if (whoTurn == 1)
                {
                    p2serve.gameObject.SetActive(true);
                }
                else
                {
                    p1serve.gameObject.SetActive(true);
                }
            }
        }
        


        // All five sets are written whatever the match format, so unplayed sets show whatever
        // their fields hold.
        p1S1Txt.text = p1S1Score.ToString();
        p1S2Txt.text = p1S2Score.ToString();
        p1S3Txt.text = p1S3Score.ToString();
        p1S4Txt.text = p1S4Score.ToString();
        p1S5Txt.text = p1S5Score.ToString();
        p2S1.text = p2S1Score.ToString();
        p2S2.text = p2S2Score.ToString();
        p2S3.text = p2S3Score.ToString();
        p2S4.text = p2S4Score.ToString();
        p2S5.text = p2S5Score.ToString();
        // Per-set highlight: the side with more games turns yellow and the other white, and a
        // level set leaves both white. For example, 6-4 makes p1 yellow and 3-3 leaves both white.
        // Sets 2 to 5 and the set counts below follow the same rule.
        if (p1S1Score > p2S1Score)
        {
            p1S1Txt.color = Color.yellow;
            p2S1.color = Color.white;
        }
        else if (p1S1Score < p2S1Score)
        {
            p1S1Txt.color = Color.white;
            p2S1.color = Color.yellow;
          
        }
        else
        {
            p1S1Txt.color = Color.white;
            p2S1.color = Color.white;
        }
        if (p1S2Score > p2S2Score)
        {
            p1S2Txt.color = Color.yellow;
            p2S2.color = Color.white;
        }
        else if (p1S2Score < p2S2Score)
        {
            p1S2Txt.color = Color.white;
            p2S2.color = Color.yellow;
            
        }
        else
        {
            p1S2Txt.color = Color.white;
            p2S2.color = Color.white;
        }
        if (p1S3Score > p2S3Score)
        {
            p1S3Txt.color = Color.yellow;
            p2S3.color = Color.white;
        }
        else if (p1S3Score < p2S3Score)
        {
            p1S3Txt.color = Color.white;
            p2S3.color = Color.yellow;
            
        }
        else
        {
            p1S3Txt.color = Color.white;
            p2S3.color = Color.white;
        }
        if (p1S4Score > p2S4Score)
        {
            p1S4Txt.color = Color.yellow;
            p2S4.color = Color.white;
        }
        else if (p1S4Score < p2S4Score)
        {
            p1S4Txt.color = Color.white;
            p2S4.color = Color.yellow;
        }
        else
        {
            p1S4Txt.color = Color.white;
            p2S4.color = Color.white;
        }
        if (p1S5Score > p2S5Score)
        {
            p1S5Txt.color = Color.yellow;
            p2S5.color = Color.white;
        }
        else if (p1S5Score < p2S5Score)
        {
            p1S5Txt.color = Color.white;
            p2S5.color = Color.yellow;
        }
        else
        {
            p1S5Txt.color = Color.white;
            p2S5.color = Color.white;
        }



        scoreSetP1.text = p1Set.ToString();
        scoreSetP2.text = p2Set.ToString();

        if (p1Set > p2Set)
        {
            scoreSetP1.color = Color.yellow;
            scoreSetP2.color = Color.white;
        }
        else if (p1Set < p2Set)
        {
            scoreSetP1.color = Color.white;
            scoreSetP2.color = Color.yellow;
        }
        else
        {
            scoreSetP1.color = Color.white;
            scoreSetP2.color = Color.white;
        }

        // Outside a tiebreak the point value goes through PointFormat; inside one the raw tiebreak
        // count of the current set is shown.
        if (!isOnTieBreak)
        {
            p1PointTxt.text = PointFormat(p1Point);
            p2PointTxt.text = PointFormat(p2Point);
        }
        else
        {
            // Only the current set's tiebreak counts are written, so a currentSet outside 1 to 5
            // leaves the point texts as the previous call left them.
            if (currentSet == 1)
            {
                p1PointTxt.text = p1S1Tie.ToString();
                p2PointTxt.text = p2S1Tie.ToString();
            }
            if (currentSet == 2)
            {
                p1PointTxt.text = p1S2Tie.ToString();
                p2PointTxt.text = p2S2Tie.ToString();
            }
            if (currentSet == 3)
            {
                p1PointTxt.text = p1S3Tie.ToString();
                p2PointTxt.text = p2S3Tie.ToString();
            }
            if (currentSet == 4)
            {
                p1PointTxt.text = p1S4Tie.ToString();
                p2PointTxt.text = p2S4Tie.ToString();
            }
            if (currentSet == 5)
            {
                p1PointTxt.text = p1S5Tie.ToString();
                p2PointTxt.text = p2S5Tie.ToString();
            }
        }

        // For each set flagged as tied, the first child of that set's game text is switched on and
        // shows the tiebreak points. For example, a 7-6 set won 7-5 in the tiebreak shows 7 and 5
        // there. The child at index 0 must carry a Text. These children are only switched on in
        // this method, never off.
        if (isSet1Tie)
        {
            p1S1Txt.transform.GetChild(0).gameObject.SetActive(true);
            p2S1.transform.GetChild(0).gameObject.SetActive(true);
            p1S1Txt.transform.GetChild(0).GetComponent<Text>().text = p1S1Tie.ToString();
            p2S1.transform.GetChild(0).GetComponent<Text>().text = p2S1Tie.ToString();
        }
        if (isSet2Tie)
        {
            p1S2Txt.transform.GetChild(0).gameObject.SetActive(true);
            p2S2.transform.GetChild(0).gameObject.SetActive(true);
            p1S2Txt.transform.GetChild(0).GetComponent<Text>().text = p1S2Tie.ToString();
            p2S2.transform.GetChild(0).GetComponent<Text>().text = p2S2Tie.ToString();
        }
        if (isSet3Tie)
        {
            p1S3Txt.transform.GetChild(0).gameObject.SetActive(true);
            p2S3.transform.GetChild(0).gameObject.SetActive(true);
            p1S3Txt.transform.GetChild(0).GetComponent<Text>().text = p1S3Tie.ToString();
            p2S3.transform.GetChild(0).GetComponent<Text>().text = p2S3Tie.ToString();
        }
        if (isSet4Tie)
        {
            p1S4Txt.transform.GetChild(0).gameObject.SetActive(true);
            p2S4.transform.GetChild(0).gameObject.SetActive(true);
            p1S4Txt.transform.GetChild(0).GetComponent<Text>().text = p1S4Tie.ToString();
            p2S4.transform.GetChild(0).GetComponent<Text>().text = p2S4Tie.ToString();
        }
        if (isSet5Tie)
        {
            p1S5Txt.transform.GetChild(0).gameObject.SetActive(true);
            p2S5.transform.GetChild(0).gameObject.SetActive(true);
            p1S5Txt.transform.GetChild(0).GetComponent<Text>().text = p1S5Tie.ToString();
            p2S5.transform.GetChild(0).GetComponent<Text>().text = p2S5Tie.ToString();
        }
    }

    /// <summary>
    /// Loads the match record into the local fields and does nothing when no record is attached.
    /// Only sets 1 to 3, their tie flags and the shared match state are read, so set 4 and 5 fields
    /// keep their local values.
    /// </summary>
    public void GetValuesFromServer()
    {
        if (targetMatchData != null)
        {
            // The mirroring here depends only on the team value, not on the game mode. Team 2
            // takes the record's p2 values as its own p1, which undoes the swap AssignValues
            // makes.
            if (MultiplayerManager.instance.team == 2)
            {
                p1S1Score = targetMatchData.p2s1;
                p1S2Score = targetMatchData.p2s2;
                p1S3Score = targetMatchData.p2s3;

                p2S1Score = targetMatchData.p1s1;
                p2S2Score = targetMatchData.p1s2;
                p2S3Score = targetMatchData.p1s3;

                p1S1Tie = targetMatchData.p2t1;
                p1S2Tie = targetMatchData.p2t2;
                p1S3Tie = targetMatchData.p2t3;

                p2S1Tie = targetMatchData.p1t1;
                p2S2Tie = targetMatchData.p1t2;
                p2S3Tie = targetMatchData.p1t3;
              
                p1Set = targetMatchData.p2Set;
                p2Set = targetMatchData.p1Set;

                p1Point = targetMatchData.p2Point;
                p2Point = targetMatchData.p1Point;

                // The tie flags and tiebreak state belong to a set rather than a side, so they are
                // copied without swapping.
                isSet1Tie = targetMatchData.isS1Tie;
                isSet2Tie = targetMatchData.isS2Tie;
                isSet3Tie = targetMatchData.isS3Tie;

                isOnTieBreak = targetMatchData.isOnTieBreak;

                currentSet = targetMatchData.currentSet;
                // whoServe stays in side 1's terms, and UpdateScore translates it into the right
                // marker for team 2.
                whoTurn = targetMatchData.whoServe;
                // Returning here stops the unswapped copy below from overwriting the mirrored
                // values.
                return;                
            }
            p1S1Score = targetMatchData.p1s1;
            p1S2Score = targetMatchData.p1s2;
            p1S3Score = targetMatchData.p1s3;

            p2S1Score = targetMatchData.p2s1;
            p2S2Score = targetMatchData.p2s2;
            p2S3Score = targetMatchData.p2s3;

            p1S1Tie = targetMatchData.p1t1;
            p1S2Tie = targetMatchData.p1t2;
            p1S3Tie = targetMatchData.p1t3;

            p2S1Tie = targetMatchData.p2t1;
            p2S2Tie = targetMatchData.p2t2;
            p2S3Tie = targetMatchData.p2t3;

            p1Set = targetMatchData.p1Set;
            p2Set = targetMatchData.p2Set;

            p1Point = targetMatchData.p1Point;
            p2Point = targetMatchData.p2Point;

            isSet1Tie = targetMatchData.isS1Tie;
            isSet2Tie = targetMatchData.isS2Tie;
            isSet3Tie = targetMatchData.isS3Tie;

            isOnTieBreak = targetMatchData.isOnTieBreak;

            currentSet = targetMatchData.currentSet;
            whoTurn = targetMatchData.whoServe;
        }
    }

    /// <summary>
    /// Writes local state into the match record field for field. Online on side 2 the p1 and p2
    /// values are swapped back, so the record's p1 fields keep side 1's values. Nothing
    /// happens when no record is attached.
    /// </summary>
    public void AssignValues()
    {
        if (targetMatchData != null)
        {
            // Unlike the read path, the swap here also requires Multiplayer mode, so offline play
            // always writes straight through whatever the team value is.
            bool swap = GameManager.instance.gameMode == GameMode.Multiplayer && MultiplayerManager.instance.team == 2;
            targetMatchData.p1s1 = swap ? p2S1Score : p1S1Score;
            targetMatchData.p1s2 = swap ? p2S2Score : p1S2Score;
            targetMatchData.p1s3 = swap ? p2S3Score : p1S3Score;
            targetMatchData.p1s4 = swap ? p2S4Score : p1S4Score;
            targetMatchData.p1s5 = swap ? p2S5Score : p1S5Score;

            targetMatchData.p2s1 = swap ? p1S1Score : p2S1Score;
            targetMatchData.p2s2 = swap ? p1S2Score : p2S2Score;
            targetMatchData.p2s3 = swap ? p1S3Score : p2S3Score;
            targetMatchData.p2s4 = swap ? p1S4Score : p2S4Score;
            targetMatchData.p2s5 = swap ? p1S5Score : p2S5Score;

            targetMatchData.p1t1 = swap ? p2S1Tie : p1S1Tie;
            targetMatchData.p1t2 = swap ? p2S2Tie : p1S2Tie;
            targetMatchData.p1t3 = swap ? p2S3Tie : p1S3Tie;
            targetMatchData.p1t4 = swap ? p2S4Tie : p1S4Tie;
            targetMatchData.p1t5 = swap ? p2S5Tie : p1S5Tie;

            targetMatchData.p2t1 = swap ? p1S1Tie : p2S1Tie;
            targetMatchData.p2t2 = swap ? p1S2Tie : p2S2Tie;
            targetMatchData.p2t3 = swap ? p1S3Tie : p2S3Tie;
            targetMatchData.p2t4 = swap ? p1S4Tie : p2S4Tie;
            targetMatchData.p2t5 = swap ? p1S5Tie : p2S5Tie;

            targetMatchData.p1Set = swap ? p2Set : p1Set;
            targetMatchData.p2Set = swap ? p1Set : p2Set;

            targetMatchData.p1Point = swap ? p2Point : p1Point;
            targetMatchData.p2Point = swap ? p1Point : p2Point;

            // Energy comes from the local game data rather than from a side, so it is not swapped.
            targetMatchData.energy = GameManager.instance.gameData.energy;

            // Only the tie flags for sets 1 to 3 are written, which matches what
            // GetValuesFromServer reads back, although games and tiebreak points go out for all
            // five sets.
            targetMatchData.isS1Tie = isSet1Tie;
            targetMatchData.isS2Tie = isSet2Tie;
            targetMatchData.isS3Tie = isSet3Tie;

            targetMatchData.isOnTieBreak = isOnTieBreak;

            targetMatchData.currentSet = currentSet;
            // whoTurn goes out unswapped, which keeps the record's server in side 1's terms for
            // both clients.
            targetMatchData.whoServe = whoTurn;
        }
    }

    /// <summary>
    /// Shows or closes each side's bonus panel. A final-set bonus shows on set 3 of best of 3 or
    /// set 5 of best of 5, and a tiebreak bonus shows while a tiebreak is running. A side is
    /// skipped entirely when its bonus is zero or below. When a condition no longer holds, a panel
    /// that is open plays its close animation and is then passed to DeactiveObjectAfter with 2.
    /// </summary>
    public void CheckInGameBonus()
    {
        if (p1FinalSetBonus > 0)
        {
            // The two format checks are independent ifs, so for a format other than BestOf3 or
            // BestOf5 neither panel is touched by the final-set test.
            if (GameManager.instance.matchFormat == MatchFormat.BestOf3)
            {
                if (currentSet == 3)
                {
                    EventController.instance.inGameTennisLevelBonusPanel.gameObject.SetActive(true);
                    // The panel's child 1 holds the title and child 2 the amount, so its hierarchy
                    // order must stay fixed.
                    EventController.instance.inGameTennisLevelBonusPanel.transform.GetChild(1).GetComponent<Text>().text = "Final set bonus";
                    // The "0.0" format gives one decimal, so a bonus of 2 reads "+ 2.0 Tennis
                    // Level".
                    EventController.instance.inGameTennisLevelBonusPanel.transform.GetChild(2).GetComponent<Text>().text = "+ " + p1FinalSetBonus.ToString("0.0") + " Tennis Level";
                }
                else
                {
                    // The close animation runs only on a panel that is currently active, so
                    // calling this every update doesn't replay it on a hidden panel.
                    if (EventController.instance.inGameTennisLevelBonusPanel.activeInHierarchy)
                    {
                        EventController.instance.inGameTennisLevelBonusPanel.GetComponent<Animator>().Play("Bonus_close");
                        EventController.instance.DeactiveObjectAfter(EventController.instance.inGameTennisLevelBonusPanel, 2);
                    }
                }
            }
            if (GameManager.instance.matchFormat == MatchFormat.BestOf5)
            {
                if (currentSet == 5)
                {
                    EventController.instance.inGameTennisLevelBonusPanel.gameObject.SetActive(true);
                    EventController.instance.inGameTennisLevelBonusPanel.transform.GetChild(1).GetComponent<Text>().text = "Final set bonus";
                    EventController.instance.inGameTennisLevelBonusPanel.transform.GetChild(2).GetComponent<Text>().text = "+ " + p1FinalSetBonus.ToString("0.0") + " Tennis Level";
                }
                else
                {
                    if (EventController.instance.inGameTennisLevelBonusPanel.activeInHierarchy)
                    {
                        EventController.instance.inGameTennisLevelBonusPanel.GetComponent<Animator>().Play("Bonus_close");
                        EventController.instance.DeactiveObjectAfter(EventController.instance.inGameTennisLevelBonusPanel, 2);
                    }
                }
            }
        }
        // This repeats the p1 logic for the p2 panel, using p2's bonus.
        if (p2FinalSetBonus > 0)
        {
            if (GameManager.instance.matchFormat == MatchFormat.BestOf3)
            {
                if (currentSet == 3)
                {
                    EventController.instance.inGameTennisLevelBonusPanelP2.gameObject.SetActive(true);
                    EventController.instance.inGameTennisLevelBonusPanelP2.transform.GetChild(1).GetComponent<Text>().text = "Final set bonus";
                    EventController.instance.inGameTennisLevelBonusPanelP2.transform.GetChild(2).GetComponent<Text>().text = "+ " + p2FinalSetBonus.ToString("0.0") + " Tennis Level";
                }
                else
                {
                    if (EventController.instance.inGameTennisLevelBonusPanelP2.activeInHierarchy)
                    {
                        EventController.instance.inGameTennisLevelBonusPanelP2.GetComponent<Animator>().Play("Bonus_close");
                        EventController.instance.DeactiveObjectAfter(EventController.instance.inGameTennisLevelBonusPanelP2, 2);
                    }
                }
            }
            if (GameManager.instance.matchFormat == MatchFormat.BestOf5)
            {
                if (currentSet == 5)
                {
                    EventController.instance.inGameTennisLevelBonusPanelP2.gameObject.SetActive(true);
                    EventController.instance.inGameTennisLevelBonusPanelP2.transform.GetChild(1).GetComponent<Text>().text = "Final set bonus";
                    EventController.instance.inGameTennisLevelBonusPanelP2.transform.GetChild(2).GetComponent<Text>().text = "+ " + p2FinalSetBonus.ToString("0.0") + " Tennis Level";
                }
                else
                {
                    if (EventController.instance.inGameTennisLevelBonusPanelP2.activeInHierarchy)
                    {
                        EventController.instance.inGameTennisLevelBonusPanelP2.GetComponent<Animator>().Play("Bonus_close");
                        EventController.instance.DeactiveObjectAfter(EventController.instance.inGameTennisLevelBonusPanelP2, 2);
                    }
                }
            }
        }

        // The tiebreak test runs after the final-set test and shares the same panel. In a
        // final-set tiebreak its title and amount replace the final-set text.
        if (p1TiebreakBonus > 0)
        {
            if (isOnTieBreak)
            {
                EventController.instance.inGameTennisLevelBonusPanel.gameObject.SetActive(true);
                EventController.instance.inGameTennisLevelBonusPanel.transform.GetChild(1).GetComponent<Text>().text = "Tiebreak bonus";
                EventController.instance.inGameTennisLevelBonusPanel.transform.GetChild(2).GetComponent<Text>().text = "+ " + p1TiebreakBonus.ToString("0.0") + " Tennis Level";
            }
            else
            {
                // Outside a tiebreak the panel closes only if the final-set condition is not
                // holding for p1. This way, leaving a tiebreak in the final set doesn't close a
                // panel that the final-set bonus should keep open.
                if (EventController.instance.inGameTennisLevelBonusPanel.activeInHierarchy && !(p1FinalSetBonus > 0 && ((GameManager.instance.matchFormat == MatchFormat.BestOf3 && currentSet == 3) || (GameManager.instance.matchFormat == MatchFormat.BestOf5 && currentSet == 5))))
                {
                    EventController.instance.inGameTennisLevelBonusPanel.GetComponent<Animator>().Play("Bonus_close");
                    EventController.instance.DeactiveObjectAfter(EventController.instance.inGameTennisLevelBonusPanel, 2);
                }
            }
        }

            // The p2 tiebreak panel is only reached when p2TiebreakBonus is above zero.
            if (p2TiebreakBonus > 0)
            {
                if (isOnTieBreak)
                {
                    EventController.instance.inGameTennisLevelBonusPanelP2.gameObject.SetActive(true);
                    EventController.instance.inGameTennisLevelBonusPanelP2.transform.GetChild(1).GetComponent<Text>().text = "Tiebreak bonus";
                    EventController.instance.inGameTennisLevelBonusPanelP2.transform.GetChild(2).GetComponent<Text>().text = "+ " + p2TiebreakBonus.ToString("0.0") + " Tennis Level";
                }
                else
                {
                    // This is the same guard as for p1, using p2's final-set bonus.
                    if (EventController.instance.inGameTennisLevelBonusPanelP2.activeInHierarchy && !(p2FinalSetBonus > 0 && ((GameManager.instance.matchFormat == MatchFormat.BestOf3 && currentSet == 3) || (GameManager.instance.matchFormat == MatchFormat.BestOf5 && currentSet == 5))))
                    {
                        EventController.instance.inGameTennisLevelBonusPanelP2.GetComponent<Animator>().Play("Bonus_close");
                        EventController.instance.DeactiveObjectAfter(EventController.instance.inGameTennisLevelBonusPanelP2, 2);
                    }
                }
            }
    }

    /// <summary>
    /// Returns true when p1 is level with or ahead of p2 in the current set. It compares games
    /// normally and tiebreak points during a tiebreak. For example, games of 3-3 or 4-3 give true
    /// and 2-3 gives false.
    /// </summary>
    public bool AtDisadvanced()
    {
        if (currentSet == 1)
        {
            if (!isOnTieBreak)
                return p1S1Score >= p2S1Score;
            else
                return (p1S1Tie >= p2S1Tie);
        }
        if (currentSet == 2)
        {
            if (!isOnTieBreak)
                return p1S2Score >= p2S2Score;
            else
                return (p1S2Tie >= p2S2Tie);
        }
        if (currentSet == 3)
        {
            if (!isOnTieBreak)
                return p1S3Score >= p2S3Score;
            else
                return (p1S3Tie >= p2S3Tie);
        }
        if (currentSet == 4)
        {
            if (!isOnTieBreak)
                return p1S4Score >= p2S4Score;
            else
                return (p1S4Tie >= p2S4Tie);
        }
        if (currentSet == 5)
        {
            if (!isOnTieBreak)
                return p1S5Score >= p2S5Score;
            else
                return (p1S5Tie >= p2S5Tie);
        }
        // A currentSet outside 1 to 5 matches no branch and gives false.
        return false;
    }

    /// <summary>
    /// Picks a random AI delay from tutorial state, tournament round and the level gap, with the
    /// first matching rule winning.
    /// </summary>
    public float AIUpdateTime()
    {
        if(TutorialController.instance.activing)
        {
            // Both arguments are ints, so Unity's integer overload is used with an exclusive
            // maximum, and the result is 4 or 5.
            return Random.Range(4, 6);
        }
        // Early rounds (2 or lower) give the slow range unless p2 trails p1 by 30 or more levels.
        // For example, with p1 at 50 and p2 at 25, 25 > 20 holds, so the delay comes from the slow
        // range.
        if (GameManager.instance.gameData.currentRoundTournament <= 2 && p2ExperienceLevelValue > p1ExperienceLevelValue - 30)
        {
            // This is also the integer overload, giving a whole number from 6 to 14.
            return Random.Range(6, 15);
        }
        else if (GameManager.instance.gameData.currentRoundTournament <= 3)
        {
            // Float arguments use the inclusive float overload, so any value from 4.5 to 8.5 can
            // come back.
            return Random.Range(4.5f, 8.5f);
        }
        else
        {
            // From round 4 on only the lower bound drops, widening the range to 3.5 to 8.5.
            return Random.Range(3.5f, 8.5f);
        }
    }

    /// <summary>
    /// Online, this returns the local team's total tennis level, and offline it returns p1's
    /// experience level. OpTeamRating mirrors it for the other side.
    /// </summary>
    public float OurTeamRating()
    {
        if (GameManager.instance.gameMode == GameMode.Multiplayer)
        {
            if (MultiplayerManager.instance.team == 1)
            {
                return MultiplayerManager.instance.team1TotalTennisLevel;
            }
            else
            {
                return MultiplayerManager.instance.team2TotalTennisLevel;
            }
        }
        // Any mode other than Multiplayer falls through to the single-player value.
        return p1ExperienceLevelValue;
    }

    /// <summary>
    /// For isOurTeam, this returns true when p2 is one set from winning the match (1 set in best of
    /// 3, 2 in best of 5) while p1 has fewer. It also returns true when both sides sit on that
    /// count and p1 trails in games in the current set. The false branch applies the same test with
    /// the sides swapped.
    /// </summary>
    public bool CheckSetMatchAndLosing(bool isOurTeam)
    {
        if (isOurTeam)
        {
            // For example, in best of 3 with sets 0-1 this returns true at once, whatever the
            // games in the current set.
            if (p1Set < p2Set)
            {
                if ((p2Set == 1 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (p2Set == 2 && GameManager.instance.matchFormat == MatchFormat.BestOf5))
                {
                    return true;
                }
            }
            if (p1Set == p2Set)
            {
                if ((p2Set == 1 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (p2Set == 2 && GameManager.instance.matchFormat == MatchFormat.BestOf5))
                {
                    // && binds tighter than ||, so the first pair groups as (currentSet == 2 &&
                    // p1S2Score < p2S2Score), the same as the parenthesised ones. Set 1 is never
                    // checked, since equal counts of 1 or 2 can't occur there.
                    if(currentSet==2 && p1S2Score<p2S2Score || (currentSet == 3 && p1S3Score < p2S3Score) || (currentSet == 4 && p1S4Score < p2S4Score) || (currentSet == 5 && p1S5Score < p2S5Score))
                    {
                        return true;
                    }
                }
            }
        }
        else
        {
            // The mirrored test: p1 is ahead in sets and sits one set from the match, for example
            // 2-1 in best of 5.
            if (p1Set > p2Set)
            {
                if ((p1Set == 1 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (p1Set == 2 && GameManager.instance.matchFormat == MatchFormat.BestOf5))
                {
                    return true;
                }
            }
            // With equal counts, testing p2Set against the threshold is the same as testing p1Set.
            if (p1Set == p2Set)
            {
                if ((p2Set == 1 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (p2Set == 2 && GameManager.instance.matchFormat == MatchFormat.BestOf5))
                {
                    // This is grouped like the check in the isOurTeam branch, but here it requires
                    // p1 to lead in games in the current set.
                    if (currentSet == 2 && p1S2Score > p2S2Score || (currentSet == 3 && p1S3Score > p2S3Score) || (currentSet == 4 && p1S4Score > p2S4Score) || (currentSet == 5 && p1S5Score > p2S5Score))
                    {
                        return true;
                    }
                }
            }
        }
        // Anything not caught above, including a format other than BestOf3 or BestOf5, gives
        // false.
        return false;
    }

    /// <summary>
    /// This mirrors OurTeamRating: online it gives the other team's total, and offline p2's
    /// experience level.
    /// </summary>
    public float OpTeamRating()
    {
        if (GameManager.instance.gameMode == GameMode.Multiplayer)
        {
            if (MultiplayerManager.instance.team == 1)
            {
                return MultiplayerManager.instance.team2TotalTennisLevel;
            }
            else
            {
                return MultiplayerManager.instance.team1TotalTennisLevel;
            }
        }
        return p2ExperienceLevelValue;
    }

    /// <summary>
    /// Returns an amount that grows as rating falls relative to maxRating, in three bands. With
    /// maxRating 100, a rating of 50 gives 0, 30 gives 10, and 5 gives 25.
    /// </summary>
    public float AmountRatingSub(float rating, float maxRating, float percent)
    {
        // The comparison is strict, so a rating of exactly 40% of max falls into the next band and
        // gets 10% of max.
        if (rating > maxRating * 0.4f)
        {
            return 0;
        }
        if(rating>maxRating*0.1f)
        {
            return maxRating * 0.1f;
        }
        // A rating at or below 10% of max, including zero or a negative value, gets the largest
        // amount, 25% of max.
        return maxRating * 0.25f;
    }
}
