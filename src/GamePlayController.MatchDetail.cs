/*
 * Fills the match-detail statistics panel for either the whole match or a single set, and also
 * handles an in-game energy drink, a tactic card use for player two, and the loading-screen
 * coroutine. UpdateDetailMatch picks a pair of Statistic sources (whole-match or per-set) and
 * writes them into a fixed UI hierarchy under EventController2.instance.detailsMatch. Each stats
 * row is a child whose child 1 shows player one and child 2 shows player two. DrinkBottleInGame
 * reads and writes the shared GameManager.instance.gameData energy fields. LoadingInOutGame must
 * be started as a coroutine, because it yields across frames while it animates the progress bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class GamePlayController : MonoBehaviour
{
    /// <summary>
    /// Parameter i selects what to show: 0 is the whole match, 1 to 5 pick the matching set. Rows 0
    /// to 16 of the panel are filled in the same order in both branches, so adding a stat means
    /// adding a row at the same index in both.
    /// </summary>
    public void UpdateDetailMatch(int i)
    {
        // The avatars are refreshed first so they update even when only the statistics view
        // changes.
        UpdateAvatarDetail();
        if (i == 0)
        {
            // Child 0 of detailsMatch holds the stat rows; its parent also holds the scoreboard
            // (child 4) and the match-time label (child 5) used at the end.
            GameObject detial = EventController2.instance.detailsMatch.transform.GetChild(0).gameObject;

            detial.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = matchStatsP1.ace.ToString();
            detial.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = matchStatP2.ace.ToString();
            // The whole-match view reads stored percentage fields, while the set view works out
            // the first-serve percentage itself.
            detial.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = "% " + matchStatsP1.firstServePercent;
            detial.transform.GetChild(1).GetChild(2).GetComponent<Text>().text = "% " + matchStatP2.firstServePercent;
            detial.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = "% " + matchStatsP1.firstServeWonPercent;
            detial.transform.GetChild(2).GetChild(2).GetComponent<Text>().text = "% " + matchStatP2.firstServeWonPercent;
            detial.transform.GetChild(3).GetChild(1).GetComponent<Text>().text = "% " + matchStatsP1.secondServeWonPercent;
            detial.transform.GetChild(3).GetChild(2).GetComponent<Text>().text = "% " + matchStatP2.secondServeWonPercent;
            detial.transform.GetChild(4).GetChild(1).GetComponent<Text>().text = matchStatsP1.doubleFault.ToString();
            detial.transform.GetChild(4).GetChild(2).GetComponent<Text>().text = matchStatP2.doubleFault.ToString();
            detial.transform.GetChild(5).GetChild(1).GetComponent<Text>().text = "% " + matchStatsP1.firstServeReturnPointWon.ToString();
            detial.transform.GetChild(5).GetChild(2).GetComponent<Text>().text = "% " + matchStatP2.firstServeReturnPointWon;
            detial.transform.GetChild(6).GetChild(1).GetComponent<Text>().text = "% " + matchStatsP1.secondServeReturnPointWon;
            detial.transform.GetChild(6).GetChild(2).GetComponent<Text>().text = "% " + matchStatP2.secondServeReturnPointWon;
            detial.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = matchStatsP1.totalServiceGameWon + "/" + matchStatsP1.totalServicedGamePlayed;
            detial.transform.GetChild(7).GetChild(2).GetComponent<Text>().text = matchStatP2.totalServiceGameWon + "/" + matchStatP2.totalServicedGamePlayed;
            detial.transform.GetChild(8).GetChild(1).GetComponent<Text>().text = matchStatsP1.breakingPointConverted + "/" + matchStatP2.totalServicedGamePlayed;
            detial.transform.GetChild(8).GetChild(2).GetComponent<Text>().text = matchStatP2.breakingPointConverted + "/" + matchStatsP1.totalServicedGamePlayed;
            detial.transform.GetChild(9).GetChild(1).GetComponent<Text>().text = matchStatsP1.fastestServe + "mph";
            detial.transform.GetChild(9).GetChild(2).GetComponent<Text>().text = matchStatP2.fastestServe + "mph";
            detial.transform.GetChild(10).GetChild(1).GetComponent<Text>().text = matchStatsP1.avgFirstServeSpeed + "mph";
            detial.transform.GetChild(10).GetChild(2).GetComponent<Text>().text = matchStatP2.avgFirstServeSpeed + "mph";
            detial.transform.GetChild(11).GetChild(1).GetComponent<Text>().text = matchStatsP1.avgSecondServeSpeed + "mph";
            detial.transform.GetChild(11).GetChild(2).GetComponent<Text>().text = matchStatP2.avgSecondServeSpeed + "mph";
            detial.transform.GetChild(12).GetChild(1).GetComponent<Text>().text = matchStatsP1.breakingPointConverted + "/" + matchStatsP1.breakingPointOpportunities;
            detial.transform.GetChild(12).GetChild(2).GetComponent<Text>().text = matchStatP2.breakingPointConverted + "/" + matchStatP2.breakingPointOpportunities;
            detial.transform.GetChild(13).GetChild(1).GetComponent<Text>().text = matchStatsP1.breakingPointSaved + "/" + matchStatP2.breakingPointOpportunities;
            detial.transform.GetChild(13).GetChild(2).GetComponent<Text>().text = matchStatP2.breakingPointSaved + "/" + matchStatsP1.breakingPointOpportunities;
            detial.transform.GetChild(14).GetChild(1).GetComponent<Text>().text = matchStatsP1.winners.ToString();
            detial.transform.GetChild(14).GetChild(2).GetComponent<Text>().text = matchStatP2.winners.ToString();
            detial.transform.GetChild(15).GetChild(1).GetComponent<Text>().text = matchStatsP1.longestRally.ToString();
            detial.transform.GetChild(15).GetChild(2).GetComponent<Text>().text = matchStatP2.longestRally.ToString();
            detial.transform.GetChild(16).GetChild(1).GetComponent<Text>().text = matchStatsP1.unforcedError.ToString();
            detial.transform.GetChild(16).GetChild(2).GetComponent<Text>().text = matchStatP2.unforcedError.ToString();
            // The scoreboard always shows CurrentMatchResult, so it is the same whether the whole
            // match or a set is selected.
            EventController.instance.ApplyScoreToScoreboard(detial.transform.parent.GetChild(4).GetChild(0).gameObject, EventController.instance.CurrentMatchResult());
            // Hours gives the whole-hour part and the "mm" format gives two-digit minutes. For
            // example, if totalTime * 500 is 3900 seconds, the label reads "MATCH TIME: 1h05".
            detial.transform.parent.GetChild(5).GetChild(0).GetComponent<Text>().text = "MATCH TIME: " + TimeSpan.FromSeconds(totalTime * 500).Hours.ToString() + "h" + TimeSpan.FromSeconds(totalTime * 500).ToString("mm");
        }
        else
        {
            // Any i outside 1 to 5 leaves both null, so the first p1 access below throws
            // NullReferenceException.
            Statistic p1 = null, p2 = null;
            if(i == 1)
            {
                p1 = s1StatsP1;
                p2 = s1StatsP2;
            }
            else if(i == 2)
            {
                p1 = s2StatsP1;
                p2 = s2StatsP2;
            }
            else if (i == 3)
            {
                p1 = s3StatsP1;
                p2 = s3StatsP2;
            }
            else if (i == 4)
            {
                p1 = s4StatsP1;
                p2 = s4StatsP2;
            }
            else if (i == 5)
            {
                p1 = s5StatsP1;
                p2 = s5StatsP2;
            }

            GameObject detial = EventController2.instance.detailsMatch.transform.GetChild(0).gameObject;

            detial.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = p1.ace.ToString();
            detial.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = p2.ace.ToString();
            // The first-serve percentage is firstServe times 100 divided by totalServePoint. For
            // example, 30 first serves out of 50 serve points shows "% 60". Multiplying before
            // dividing keeps precision if these are integers.
            detial.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = "% " + (p1.firstServe * 100 / p1.totalServePoint).ToString();
            detial.transform.GetChild(1).GetChild(2).GetComponent<Text>().text = "% " + (p2.firstServe * 100 / p2.totalServePoint).ToString();
            detial.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = "% " + p1.firstServeWonPercent;
            detial.transform.GetChild(2).GetChild(2).GetComponent<Text>().text = "% " + p2.firstServeWonPercent;
            detial.transform.GetChild(3).GetChild(1).GetComponent<Text>().text = "% " + p1.secondServeWonPercent;
            detial.transform.GetChild(3).GetChild(2).GetComponent<Text>().text = "% " + p2.secondServeWonPercent;
            detial.transform.GetChild(4).GetChild(1).GetComponent<Text>().text = p1.doubleFault.ToString();
            detial.transform.GetChild(4).GetChild(2).GetComponent<Text>().text = p2.doubleFault.ToString();
            detial.transform.GetChild(5).GetChild(1).GetComponent<Text>().text = "% " + p1.firstServeReturnPointWon.ToString();
            detial.transform.GetChild(5).GetChild(2).GetComponent<Text>().text = "% " + p2.firstServeReturnPointWon;
            detial.transform.GetChild(6).GetChild(1).GetComponent<Text>().text = "% " + p1.secondServeReturnPointWon;
            detial.transform.GetChild(6).GetChild(2).GetComponent<Text>().text = "% " + p2.secondServeReturnPointWon;
            detial.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = p1.totalServiceGameWon.ToString() + "/" + p1.totalServicedGamePlayed;
            detial.transform.GetChild(7).GetChild(2).GetComponent<Text>().text = p2.totalServiceGameWon.ToString() + "/" + p2.totalServicedGamePlayed;
            detial.transform.GetChild(8).GetChild(1).GetComponent<Text>().text = p1.breakingPointConverted.ToString() + "/" + p2.totalServicedGamePlayed;
            detial.transform.GetChild(8).GetChild(2).GetComponent<Text>().text = p2.breakingPointConverted.ToString() + "/" + p1.totalServicedGamePlayed;
            detial.transform.GetChild(9).GetChild(1).GetComponent<Text>().text = p1.fastestServe + "mph";
            detial.transform.GetChild(9).GetChild(2).GetComponent<Text>().text = p2.fastestServe + "mph";
            detial.transform.GetChild(10).GetChild(1).GetComponent<Text>().text = p1.avgFirstServeSpeed + "mph";
            detial.transform.GetChild(10).GetChild(2).GetComponent<Text>().text = p2.avgFirstServeSpeed + "mph";
            detial.transform.GetChild(11).GetChild(1).GetComponent<Text>().text = p1.avgSecondServeSpeed + "mph";
            detial.transform.GetChild(11).GetChild(2).GetComponent<Text>().text = p2.avgSecondServeSpeed + "mph";
            detial.transform.GetChild(12).GetChild(1).GetComponent<Text>().text = p1.breakingPointConverted.ToString() + "/" + p1.breakingPointOpportunities;
            detial.transform.GetChild(12).GetChild(2).GetComponent<Text>().text = p2.breakingPointConverted.ToString() + "/" + p2.breakingPointOpportunities;
            detial.transform.GetChild(13).GetChild(1).GetComponent<Text>().text = p1.breakingPointSaved.ToString() + "/" + p2.breakingPointOpportunities;
            detial.transform.GetChild(13).GetChild(2).GetComponent<Text>().text = p2.breakingPointSaved.ToString() + "/" + p1.breakingPointOpportunities;
            detial.transform.GetChild(14).GetChild(1).GetComponent<Text>().text = p1.winners.ToString();
            detial.transform.GetChild(14).GetChild(2).GetComponent<Text>().text = p2.winners.ToString();
            detial.transform.GetChild(15).GetChild(1).GetComponent<Text>().text = p1.longestRally.ToString();
            detial.transform.GetChild(15).GetChild(2).GetComponent<Text>().text = p2.longestRally.ToString();
            detial.transform.GetChild(16).GetChild(1).GetComponent<Text>().text = p1.unforcedError.ToString();
            detial.transform.GetChild(16).GetChild(2).GetComponent<Text>().text = p2.unforcedError.ToString();
            // As in the whole-match branch, the scoreboard and time show the whole match, not only
            // the selected set.
            EventController.instance.ApplyScoreToScoreboard(detial.transform.parent.GetChild(4).GetChild(0).gameObject, EventController.instance.CurrentMatchResult());
            detial.transform.parent.GetChild(5).GetChild(0).GetComponent<Text>().text = "MATCH TIME: " + TimeSpan.FromSeconds(totalTime * 500).Hours.ToString() + "h" + TimeSpan.FromSeconds(totalTime * 500).ToString("mm");
        }
    }

    /// <summary>
    /// Asks ActiveTacticController to use a card for player two, passing the fixed argument 30.
    /// </summary>
    public void P2Throw()
    {
        ActiveTacticController.instance.P2UseCard(30);
    }

    /// <summary>
    /// Drinks a bottle to restore energy, or opens the get-more-energy flow when no bottles are
    /// left. Nothing is consumed when the first check passes.
    /// </summary>
    public void DrinkBottleInGame()
    {
        // When either condition holds, no bottle is used. Turning child 1/2 off and then on makes
        // Unity treat it as newly enabled, so it replays whatever it does on enable each time this
        // is hit.
        if (GameManager.instance.gameData.maxEnergy > 0 || GameManager.instance.gameData.energy >= 98)
        {
            transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
            transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
            return;
        }
        if (GameManager.instance.gameData.energyBottle > 0)
        {
            GameManager.instance.gameData.energyBottle--;
            GameManager.instance.gameData.energy += 20;
        }
        else
        {
            // With no bottles, control goes to EventController and the energy value is left
            // unchanged.
            EventController.instance.GetMoreEnergy();
            return;
        }
        GameManager.instance.gameData.energy += 20;
        // Clamps to 0..100, so energy never stays above 100 after a drink.
        GameManager.instance.gameData.energy = Mathf.Clamp(GameManager.instance.gameData.energy, 0, 100);
        // Refreshes the shop panel so bottle count and energy shown match the new gameData values.
        EventController.instance.UpdateShopPanelUIs();
    }

    /// <summary>
    /// Shows the loading panel for about 3 seconds of bar animation plus 1 second at full, then
    /// hides it. isIn is false when leaving a match, and in OUT mode the paused music resumes.
    /// </summary>
    public IEnumerator LoadingInOutGame(bool isIn)
    {
        float totalLoadTime = 3;

        EventController2.instance.loadingPanel.gameObject.SetActive(true);
        GameObject tmpObj = EventController2.instance.loadingPanel.transform.GetChild(0).gameObject;
        float time = 0;
        // The bar fills by scaling child 0 on x from 0 to 1, so it starts empty each run.
        tmpObj.transform.GetChild(0).localScale = new Vector3(0, 1, 1);
        // Random.Range with integers excludes the upper bound, so any tips index can be chosen. An
        // empty tips array would make this indexing throw.
        EventController2.instance.loadingPanel.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = tips[Random.Range(0, tips.Length)];

        while (true)
        {
            time += Time.deltaTime;
            // Clamping keeps the bar at most full and makes the exit check below succeed.
            if (time >= totalLoadTime)
                time = totalLoadTime;
            // Since && binds tighter than ||, the bar jumps only on some frames: about 5% of
            // frames before 70% of the load time (2.1 s) and about 25% after. This gives an uneven
            // fill that speeds up near the end. At time 1.5 an update sets the scale to 0.5.
            if (Random.Range(0,1f) < 0.05f && time < totalLoadTime * 0.7f || Random.Range(0, 1f) < 0.25f && time > totalLoadTime * 0.7f)
            {
                tmpObj.transform.GetChild(0).localScale = new Vector3(time / totalLoadTime, 1, 1);
            }
            // The yield comes before the exit check, so the last frame at full time is still
            // rendered before the loop ends.
            yield return null;
            if (time >= totalLoadTime)
                break;
        }

        // Sets the bar to full, because the random updates may have skipped the final frames.
        tmpObj.transform.GetChild(0).localScale = Vector3.one;
        // Keeps the full bar visible for one second before the panel hides.
        yield return new WaitForSeconds(1);

        if (GameManager.instance.gameMode == GameMode.OUT && !isIn)
        {
            SoundController.instance.music.UnPause();
        }
        EventController2.instance.loadingPanel.gameObject.SetActive(false);

    }
}
