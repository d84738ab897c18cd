/*
 * Fills the career statistics panels and the world-tour ranking list from GameManager game data,
 * and animates the player's ranking row from an old position to a new one. UpdateRecordsOn writes
 * one Statistic object into a fixed hierarchy of child Text objects and bars. The panel-opening
 * methods append their matching close callback to GameManager.instance.actions before showing
 * their panel. Ranking rows sit in contentllTour at anchored y = -index * height.
 * AnimateMovingRank runs as a coroutine: it finds or clones rows near both ranks, relabels the
 * rows that get displaced, and slides the player's row to its target while the others shift by one
 * row. It turns the list's ScrollRect off while it runs and back on only at its end.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Firebase;
using Firebase.Database;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class EventController2 : MonoBehaviour
{
    #region Statistic 
    /// <summary>
    /// Writes each value into the Text found at group/row/child 1/child 0. Group 0 holds serve
    /// rows, group 1 return rows, group 2 rally rows and group 7 the win/loss bars. Percentages are
    /// computed as part * 100 / total. With integer fields this truncates, so 2 of 3 would show as
    /// 66.
    /// </summary>
    public void UpdateRecordsOn(GameObject content, Statistic stats)
    {
        GameObject gameObj = content;
        // Serve group: rows 0 to 11, each value label sitting at row/1/0.
        GameObject trainingRelatedStat = gameObj.transform.GetChild(0).gameObject;
        (trainingRelatedStat.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>()).text = stats.ace.ToString();
        (trainingRelatedStat.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>()).text = stats.doubleFault.ToString();
        (trainingRelatedStat.transform.GetChild(2).GetChild(1).GetChild(0).GetComponent<Text>()).text = stats.firstServePercent.ToString();
        (trainingRelatedStat.transform.GetChild(3).GetChild(1).GetChild(0).GetComponent<Text>()).text = stats.firstServeWonPercent.ToString();
        (trainingRelatedStat.transform.GetChild(4).GetChild(1).GetChild(0).GetComponent<Text>()).text = stats.secondServeWonPercent.ToString();
        (trainingRelatedStat.transform.GetChild(5).GetChild(1).GetChild(0).GetComponent<Text>()).text = stats.breakingPointFaced.ToString();
        // Each zero-denominator guard skips only the text write. The label keeps whatever it
        // showed before, from an earlier call or from the prefab.
        if (stats.breakingPointFaced != 0)
        {
            (trainingRelatedStat.transform.GetChild(6).GetChild(1).GetChild(0).GetComponent<Text>()).text = (stats.breakingPointSaved * 100 / stats.breakingPointFaced).ToString();
        }
        (trainingRelatedStat.transform.GetChild(7).GetChild(1).GetChild(0).GetComponent<Text>()).text = (stats.totalServicedGamePlayed).ToString();
        if (stats.totalServicedGamePlayed != 0)
        {
            (trainingRelatedStat.transform.GetChild(8).GetChild(1).GetChild(0).GetComponent<Text>()).text = (stats.totalServiceGameWon * 100 / stats.totalServicedGamePlayed).ToString();
        }
        // Average of first- and second-serve won percentages plus a tennis-level bonus of
        // level/2000*10. For example, 60 and 40 with level 1000 gives 50 + 5 = 55. The guard
        // checks totalServePoint, which the formula itself does not use.
        if(stats.totalServePoint != 0)
        {
            (trainingRelatedStat.transform.GetChild(9).GetChild(1).GetChild(0).GetComponent<Text>()).text = (((stats.firstServeWonPercent + stats.secondServeWonPercent)/2 + (GameManager.instance.gameData.myTennisLevel / 2000f) * 10f)).ToString("0");
        }
        (trainingRelatedStat.transform.GetChild(10).GetChild(1).GetChild(0).GetComponent<Text>()).text = (stats.avgFirstServeSpeed).ToString() + " mph";
        (trainingRelatedStat.transform.GetChild(11).GetChild(1).GetChild(0).GetComponent<Text>()).text = stats.avgSecondServeSpeed.ToString() + " mph";

        // Return group. Row 7, written after the guarded rows, depends only on tennis level: 48 +
        // level/2000*5. Level 800 therefore shows "50".
        GameObject returnRelatedStat = gameObj.transform.GetChild(1).gameObject;
        (returnRelatedStat.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>()).text = stats.breakingPointOpportunities.ToString();
        if (stats.breakingPointOpportunities != 0)
        {
            (returnRelatedStat.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>()).text = (stats.breakingPointConverted * 100 / stats.breakingPointOpportunities).ToString();
        }
        // Both the first- and second-serve return percentages divide by the same totalReturnPoint.
        if(stats.totalReturnPoint != 0)
        {
            (returnRelatedStat.transform.GetChild(2).GetChild(1).GetChild(0).GetComponent<Text>()).text = (stats.firstServeReturnPointWon * 100 / stats.totalReturnPoint).ToString();
        }
        if(stats.totalReturnPoint != 0)
        {
            (returnRelatedStat.transform.GetChild(3).GetChild(1).GetChild(0).GetComponent<Text>()).text = (stats.secondServeReturnPointWon * 100 / stats.totalReturnPoint).ToString();
        }
        (returnRelatedStat.transform.GetChild(4).GetChild(1).GetChild(0).GetComponent<Text>()).text = stats.totalReturnGame.ToString();
        if (stats.totalReturnGame != 0)
        {
            (returnRelatedStat.transform.GetChild(5).GetChild(1).GetChild(0).GetComponent<Text>()).text = (stats.returnGameWon * 100 / stats.totalReturnGame).ToString("0");
        }
        // (first + second) * 50 / total is half the combined return-point percentage, plus
        // level/2000*7. For example, 30 + 20 won of 100 gives 2500 / 100 = 25, and level 2000 adds
        // 7, showing "32".
        if (stats.totalReturnPoint != 0)
        {
            (returnRelatedStat.transform.GetChild(6).GetChild(1).GetChild(0).GetComponent<Text>()).text = (((stats.firstServeReturnPointWon + stats.secondServeReturnPointWon)*50 / stats.totalReturnPoint + (GameManager.instance.gameData.myTennisLevel / 2000f) * 7f)).ToString("0");
        }
        (returnRelatedStat.transform.GetChild(7).GetChild(1).GetChild(0).GetComponent<Text>()).text = ((48f + (GameManager.instance.gameData.myTennisLevel / 2000f) * 5f)).ToString("0");

        GameObject rallyRelatedStat = gameObj.transform.GetChild(2).gameObject;
        // When matches exist but no rally length was recorded, a random value from 15 to 29 is
        // generated, since the int Random.Range excludes its maximum. It is assigned into stats
        // itself, so later reads of this same object see that value.
        if(stats.longestRally == 0 && stats.totalMatch > 0)
        {
            stats.longestRally = Random.Range(15, 30);
        }
        (rallyRelatedStat.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>()).text = stats.longestRally.ToString();
        // Unforced errors and winners are shown as per-match averages, each guarded against zero
        // matches.
        if (stats.totalMatch != 0)
        {
            (rallyRelatedStat.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>()).text = (stats.unforcedError/ stats.totalMatch).ToString();
        }
        if (stats.totalMatch != 0)
        {
            (rallyRelatedStat.transform.GetChild(2).GetChild(1).GetChild(0).GetComponent<Text>()).text = (stats.winners/ stats.totalMatch).ToString();
        }

        // Win/loss bars: child 0 is overall, then 1 grass, 2 clay, 3 hard and 4 indoor. In each
        // bar, child 0 is a fill scaled vertically by the win ratio and child 1 is the label. For
        // 3 wins of 4 the label reads "3/4\n(75%)" and the fill's y scale is 0.75.
        GameObject win_lose_stat = gameObj.transform.GetChild(7).gameObject;
        if(stats.totalMatch != 0)
        {
            (win_lose_stat.transform.GetChild(0).GetChild(1).GetComponent<Text>()).text = (stats.win + "/" + stats.totalMatch + "\n(" + (stats.win*100 / stats.totalMatch).ToString() + "%)");
            win_lose_stat.transform.GetChild(0).GetChild(0).localScale = new Vector3(1f, (stats.win*1f / stats.totalMatch), 1f);
        }
        else
        {
            (win_lose_stat.transform.GetChild(0).GetChild(1).GetComponent<Text>()).text = "n/a";
            // With no matches the overall fill collapses to zero height and the label shows "n/a".
            win_lose_stat.transform.GetChild(0).GetChild(0).localScale = new Vector3(1f, 0f, 1f);
        }
        // The overall bar's height is the full scale. Each surface bar gets height backGroudHeight
        // * surfaceMatches / totalMatch and the overall bar's width. For example, 200 px with 2
        // grass matches of 8 gives 50 px.
        float backGroudHeight = win_lose_stat.transform.GetChild(0).GetComponent<RectTransform>().rect.height;
        if (stats.ttGrass != 0)
        {
            (win_lose_stat.transform.GetChild(1).GetChild(1).GetComponent<Text>()).text = (stats.winGrass + "/" + stats.ttGrass + "\n(" + (stats.winGrass*100/stats.ttGrass).ToString() + "%)");
            win_lose_stat.transform.GetChild(1).GetChild(0).localScale = new Vector3(1f, stats.winGrass*1f/ stats.ttGrass, 1f);
            win_lose_stat.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(win_lose_stat.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x, (backGroudHeight * stats.ttGrass * 1f / (stats.totalMatch)));
        }
        else
        {
            (win_lose_stat.transform.GetChild(1).GetChild(1).GetComponent<Text>()).text = "n/a";
            // A surface with no matches gets zero bar height. Its fill scale is left as it was.
            win_lose_stat.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(win_lose_stat.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 0f);
        }
        // Clay uses the same rules as grass, on child 2.
        if (stats.ttClay != 0)
        {
            (win_lose_stat.transform.GetChild(2).GetChild(1).GetComponent<Text>()).text = (stats.winClay + "/" + stats.ttClay + "\n(" + (stats.winClay * 100 / stats.ttClay).ToString() + "%)");
            win_lose_stat.transform.GetChild(2).GetChild(0).localScale = new Vector3(1f, stats.winClay*1f / stats.ttClay, 1f);
            win_lose_stat.transform.GetChild(2).GetComponent<RectTransform>().sizeDelta = new Vector2(win_lose_stat.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x, (backGroudHeight * stats.ttClay * 1f / (stats.totalMatch)));
        }
        else
        {
            (win_lose_stat.transform.GetChild(2).GetChild(1).GetComponent<Text>()).text = "n/a";
            win_lose_stat.transform.GetChild(2).GetComponent<RectTransform>().sizeDelta = new Vector2(win_lose_stat.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 0f);
        }
        // Hard court uses the same rules, on child 3.
        if (stats.ttHard != 0)
        {
            (win_lose_stat.transform.GetChild(3).GetChild(1).GetComponent<Text>()).text = (stats.winHard + "/" + stats.ttHard + "\n(" + (stats.winHard * 100 / stats.ttHard).ToString() + "%)");
            win_lose_stat.transform.GetChild(3).GetChild(0).localScale = new Vector3(1f, stats.winHard*1f / stats.ttHard, 1f);
            win_lose_stat.transform.GetChild(3).GetComponent<RectTransform>().sizeDelta = new Vector2(win_lose_stat.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x, (backGroudHeight * stats.ttHard * 1f / (stats.totalMatch)));
        }
        else
        {
            (win_lose_stat.transform.GetChild(3).GetChild(1).GetComponent<Text>()).text = "n/a";
            win_lose_stat.transform.GetChild(3).GetComponent<RectTransform>().sizeDelta = new Vector2(win_lose_stat.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 0f);
        }
        // Indoor uses the same rules, on child 4.
        if (stats.ttIndoor != 0)
        {
            (win_lose_stat.transform.GetChild(4).GetChild(1).GetComponent<Text>()).text = (stats.winIndoor + "/" + stats.ttIndoor + "\n(" + (stats.winIndoor * 100 / stats.ttIndoor).ToString() + "%)");
            win_lose_stat.transform.GetChild(4).GetChild(0).localScale = new Vector3(1f, stats.winIndoor*1f / stats.ttIndoor, 1f);
            win_lose_stat.transform.GetChild(4).GetComponent<RectTransform>().sizeDelta = new Vector2(win_lose_stat.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x, (backGroudHeight * stats.ttIndoor * 1f / (stats.totalMatch)));
        }
        else
        {
            (win_lose_stat.transform.GetChild(4).GetChild(1).GetComponent<Text>()).text = "n/a";
            win_lose_stat.transform.GetChild(4).GetComponent<RectTransform>().sizeDelta = new Vector2(win_lose_stat.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 0f);
        }
    }

    public void ViewAllStatistic()
    {
    }

    /// <summary>
    /// Appends the close callback first, then shows the panel and fills it from careerStats.
    /// Finally it calls UpdateBttnCareerStat with 0.
    /// </summary>
    public void UpdateCareerStatistics()
    {
        GameManager.instance.actions.AddLast(DeactiveCareerStatisticsPanel);
        careerStatisticsPanel.gameObject.SetActive(true);
        UpdateRecordsOn(contentCareerStatistic, GameManager.instance.gameData.careerStats);
        EventController3.instance.UpdateBttnCareerStat(0);

    }

    /// <summary>
    /// Same pattern for the ranked panel. The panel's content comes from UpdateViewArenaStats(0).
    /// </summary>
    public void UpdateAreneStatistics()
    {
        GameManager.instance.actions.AddLast(DeactiveArenaStatisticsPanel);
        rankedStatisticsPanel.gameObject.SetActive(true);
        UpdateViewArenaStats(0);
    }

    //MARK :llTour
    public void WorldTourRankPress()
    {
        // Marks the tour list as showing and appends its close callback. The header title and logo
        // are picked by gameData.isMale. The main canvas is hidden last.
        isShowingllTour = true;
        GameManager.instance.actions.AddLast(DeactiveWorldTourRank);
        llTourRank.gameObject.SetActive(true);
        if (GameManager.instance.gameData.isMale)
        {
            llTourRank.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = "MTP - MEN SINGLE WORLD TOUR RANKING";

            llTourRank.transform.GetChild(1).GetChild(8).GetComponent<Image>().sprite = EventController3.instance.mtp;
        }
        else
        {
            llTourRank.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = "WTP - WOMEN SINGLE WORLD TOUR RANKING";
            llTourRank.transform.GetChild(1).GetChild(8).GetComponent<Image>().sprite = EventController3.instance.wtp;
        }
        EventController.instance.mainCanvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills row obj from players[i]. Index i is 0-based and displayed as i + 1. The age shown is
    /// age + season - 1, so age 20 in season 3 shows 22. All indicator children 6–11 are hidden,
    /// then child 8 alone is turned back on. Even indices get the lighter gray.
    /// </summary>
    public void UpdatePlayerInfollTourNoRank(GameObject obj, int i)
    {
        obj.transform.GetChild(5).GetComponent<Text>().text = (i + 1).ToString();
        obj.transform.GetChild(2).GetComponent<Text>().text = EventController.instance.FormatNameFullName(GameManager.instance.gameData.players[i].name);
        obj.transform.GetChild(3).GetComponent<Text>().text = (GameManager.instance.gameData.players[i].age + GameManager.instance.gameData.season - 1).ToString();
        obj.transform.GetChild(4).GetComponent<Text>().text = GameManager.instance.gameData.players[i].point.ToString();
        obj.transform.GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[(int)GameManager.instance.gameData.players[i].country];
        EventController.instance.ApplyAvatarToImage(obj.transform.GetChild(1).gameObject, GameManager.instance.DecodeAvatar(GameManager.instance.gameData.players[i].encodedAvatar), false);
        obj.transform.GetChild(6).gameObject.SetActive(false);
        obj.transform.GetChild(7).gameObject.SetActive(false);
        obj.transform.GetChild(8).gameObject.SetActive(false);
        obj.transform.GetChild(9).gameObject.SetActive(false);
        obj.transform.GetChild(10).gameObject.SetActive(false);
        obj.transform.GetChild(11).gameObject.SetActive(false);
        if (i % 2 == 0)
        {
            obj.GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f, 1f);
        }
        else
        {
            obj.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 1f);
        }
        obj.transform.GetChild(8).gameObject.SetActive(true);
        // myRank is 1-based, so myRank - 1 is the player's entry. The highlight goes on the row
        // whose index equals that entry's previousRank, not the current one. The highlighted row
        // also shows child 11 and enables its RectMask2D.
        if (i == GameManager.instance.gameData.players[GameManager.instance.gameData.myRank - 1].previousRank)
        {
            obj.GetComponent<Image>().color = new Color(0.84f, 0.58f, 0.91f, 1f);
            obj.transform.GetChild(11).gameObject.SetActive(true);
            obj.transform.GetComponent<RectMask2D>().enabled = true;

        }
        else
        {
            obj.transform.GetComponent<RectMask2D>().enabled = false;
        }
    }

    /// <summary>
    /// Fills the row as the no-rank variant does, but highlights index myRank - 1. It then picks
    /// the movement indicator by comparing previousRank with i.
    /// </summary>
    public void UpdatePlayerInfollTour(GameObject obj, int i)
    {
        obj.transform.GetChild(5).GetComponent<Text>().text = (i + 1).ToString();
        obj.transform.GetChild(2).GetComponent<Text>().text = EventController.instance.FormatNameFullName(GameManager.instance.gameData.players[i].name);
        obj.transform.GetChild(3).GetComponent<Text>().text = (GameManager.instance.gameData.players[i].age + GameManager.instance.gameData.season - 1).ToString();
        obj.transform.GetChild(4).GetComponent<Text>().text = GameManager.instance.gameData.players[i].point.ToString();
        obj.transform.GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[(int)GameManager.instance.gameData.players[i].country];
        EventController.instance.ApplyAvatarToImage(obj.transform.GetChild(1).gameObject, GameManager.instance.DecodeAvatar(GameManager.instance.gameData.players[i].encodedAvatar), false);
        obj.transform.GetChild(6).gameObject.SetActive(false);
        obj.transform.GetChild(7).gameObject.SetActive(false);
        obj.transform.GetChild(8).gameObject.SetActive(false);
        obj.transform.GetChild(9).gameObject.SetActive(false);
        obj.transform.GetChild(10).gameObject.SetActive(false);
        obj.transform.GetChild(11).gameObject.SetActive(false);
        if (i % 2 == 0)
        {
            obj.GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f, 1f);
        }
        else
        {
            obj.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 1f);
        }
        if (i == GameManager.instance.gameData.myRank - 1)
        {
            obj.GetComponent<Image>().color = new Color(0.84f, 0.58f, 0.91f, 1f);
            obj.transform.GetChild(11).gameObject.SetActive(true);
            obj.transform.GetComponent<RectMask2D>().enabled = true;
        }
        else
        {
            obj.transform.GetComponent<RectMask2D>().enabled = false;
        }

        // An unchanged index shows child 8 only.
        if (GameManager.instance.gameData.players[i].previousRank == i)
        {
            obj.transform.GetChild(8).gameObject.SetActive(true);
        }
        else if (GameManager.instance.gameData.players[i].previousRank < i)
        {
            // previousRank < i means the player dropped. Children 7 and 10 show the difference,
            // which is negative: previousRank 4 at index 7 shows "-3".
            obj.transform.GetChild(7).gameObject.SetActive(true);
            obj.transform.GetChild(10).gameObject.SetActive(true);
            obj.transform.GetChild(10).transform.GetComponent<Text>().text = (GameManager.instance.gameData.players[i].previousRank - i).ToString();
        }
        else
        {
            // The player climbed: children 6 and 9 show "+" and the gain, so previousRank 10 at
            // index 6 shows "+4".
            obj.transform.GetChild(6).gameObject.SetActive(true);
            obj.transform.GetChild(9).gameObject.SetActive(true);
            obj.transform.GetChild(9).transform.GetComponent<Text>().text = "+" + (GameManager.instance.gameData.players[i].previousRank - i).ToString();
        }
    }

    /// <summary>
    /// previousRank and newRank are 0-based row indices. Row k sits at y = -k * height, and height
    /// is the row pitch in pixels.
    /// </summary>
    public IEnumerator AnimateMovingRank(int previousRank, int newRank) 
    {
        llTourRank.gameObject.SetActive(true);
        // Dragging is disabled during the animation. It is re-enabled only after the final wait at
        // the end.
        llTourRank.transform.GetChild(0).GetChild(0).GetComponent<ScrollRect>().enabled = false;
        // The offset is the outer container's height minus the inner viewport's height. mid_index
        // is how many rows fit between that offset and the middle of the outer container. With
        // outer 1000, inner 800 and height 100: offset 200, mid_index (500 - 200) / 100 = 3. The
        // list is then scrolled to (previousRank - 3 + 1) * 100.
        float backGround_Rank = -EventController.instance.backgroundRankingList.transform.parent.parent.GetComponent<RectTransform>().rect.height + EventController.instance.backgroundRankingList.transform.parent.parent.parent.parent.GetComponent<RectTransform>().rect.height;
        int mid_index = (int)((EventController.instance.backgroundRankingList.transform.parent.parent.parent.parent.GetComponent<RectTransform>().rect.height / 2 - backGround_Rank) / height);
        float dis = (GameManager.instance.gameData.players[GameManager.instance.gameData.myRank - 1].previousRank - mid_index +1) * height;
        EventController.instance.backgroundRankingList.GetComponent<RectTransform>().anchoredPosition = new Vector2(EventController.instance.backgroundRankingList.GetComponent<RectTransform>().anchoredPosition.x, dis);
        OnValueScrollViewChange2();
        // Rows are prepared 30 ranks beyond both ends, clamped to 0..999. For previous 100 and new
        // 40, the window is 10..130.
        int MinC = Mathf.Min(previousRank, newRank) - 30;
        int MaxC = Mathf.Max(previousRank, newRank) + 30;
        if (MaxC > 999)
        {
            MaxC = 999;
        }
        if (MinC < 0)
            MinC = 0;
        GameObject theGameObj = null;
        GameObject targetObj = null;
        Dictionary<int, GameObject> rowsByRank = new Dictionary<int, GameObject>();
        // Rows are matched to ranks by position: y / -height rounded. A row at y -4000 with height
        // 100 is rank 40. A matched row's indicators are reset to child 8 only, and it is stored
        // in rowsByRank.
        for(int i = MinC; i <= MaxC; i++)
        {
            bool Isfind = false;
            for (int k = contentllTour.transform.childCount - 1; k >= 0 ; k--)
            {
                if (Mathf.RoundToInt((contentllTour.transform.GetChild(k).GetComponent<RectTransform>().anchoredPosition.y * -1 / height)) == i)
                {
                    if (i == previousRank)
                        theGameObj = contentllTour.transform.GetChild(k).gameObject;
                    if (i == newRank)
                        targetObj = contentllTour.transform.GetChild(k).gameObject;
                    contentllTour.transform.GetChild(k).transform.GetChild(6).gameObject.SetActive(false);
                    contentllTour.transform.GetChild(k).transform.GetChild(7).gameObject.SetActive(false);
                    contentllTour.transform.GetChild(k).transform.GetChild(8).gameObject.SetActive(true);
                    contentllTour.transform.GetChild(k).transform.GetChild(9).gameObject.SetActive(false);
                    contentllTour.transform.GetChild(k).transform.GetChild(10).gameObject.SetActive(false);
                    rowsByRank[i] = contentllTour.transform.GetChild(k).gameObject;
                    Isfind = true;
                }
                // Only the first row found for a rank is used.
                if (Isfind)
                    break;
            }
            if (!Isfind)
            {
                // A rank with no existing row gets a clone of child 0, placed at -i * height under
                // contentllTour. Its indicators are reset the same way.
                GameObject gameObjClone = GameManager.instance.InstantiateGameObjectUI(contentllTour.transform.GetChild(0).gameObject);
                gameObjClone.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, -(i) * height, 0f);
                gameObjClone.transform.SetParent(contentllTour.transform);
                gameObjClone.transform.GetChild(6).gameObject.SetActive(false);
                gameObjClone.transform.GetChild(7).gameObject.SetActive(false);
                gameObjClone.transform.GetChild(8).gameObject.SetActive(true);
                gameObjClone.transform.GetChild(9).gameObject.SetActive(false);
                gameObjClone.transform.GetChild(10).gameObject.SetActive(false);
                if (i == previousRank)
                    theGameObj = gameObjClone;
                if (i == newRank)
                    targetObj = gameObjClone;
                rowsByRank[i] = gameObjClone;
            }
        }
        // The target position is captured before anything moves, so it stays fixed while the rows
        // shift.
        Vector2 targetPossition = targetObj.GetComponent<RectTransform>().anchoredPosition;
        Vector2 refVec = Vector2.zero;
        // The list pauses for 2 seconds before the moving row is refilled with newRank's data.
        yield return new WaitForSeconds(2f);
        UpdatePlayerInfollTour(theGameObj, newRank);
        // Pixel distance to travel; 60 ranks at 100 px is 6000.
        var totalDistance = Mathf.Abs(theGameObj.GetComponent<RectTransform>().anchoredPosition.y - targetPossition.y);
        Dictionary<int, Vector2> origin = new Dictionary<int, Vector2>();
        if(newRank < previousRank)
        {
            // Rows are looked up by rank from targetObj's rank up to theGameObj's, so these are
            // exactly the displaced rows. The origin keys use the same ranks.
            for (int i = newRank; i <= previousRank - 1; i++)
            {
                // Moving up shifts rows newRank..previousRank-1 down one place, so their rank
                // labels each go up by one. The labels must parse as integers. Each row's start
                // position is saved in origin.
                rowsByRank[i].transform.GetChild(5).GetComponent<Text>().text = (int.Parse(rowsByRank[i].transform.GetChild(5).GetComponent<Text>().text) + 1).ToString();
                origin[i] = rowsByRank[i].GetComponent<RectTransform>().anchoredPosition;
            }
        }
        else
        {
            // Moving down shifts rows previousRank+1..newRank up one place, so their labels drop
            // by one.
            for (int i = newRank; i >= previousRank + 1; i--)
            {
                rowsByRank[i].transform.GetChild(5).GetComponent<Text>().text = (int.Parse(rowsByRank[i].transform.GetChild(5).GetComponent<Text>().text) - 1).ToString();
                origin[i] = rowsByRank[i].GetComponent<RectTransform>().anchoredPosition;
            }
        }
        SoundController.instance.PlayRankSwipe();
        float changedPos;
        // Each frame, the moving row SmoothDamps toward the target with a 0.25 s smooth time, and
        // changedPos records that frame's y change. Every displaced row is offset by height times
        // the progress fraction. With totalDistance 6000 and 1500 px left, the rows sit 75 px of a
        // 100 px row from their origin.
        do
        {
            changedPos = theGameObj.transform.GetComponent<RectTransform>().anchoredPosition.y;
            theGameObj.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.SmoothDamp(theGameObj.transform.GetComponent<RectTransform>().anchoredPosition, targetPossition, ref refVec, 0.25f);
            changedPos = theGameObj.transform.GetComponent<RectTransform>().anchoredPosition.y - changedPos;
            if (newRank < previousRank)
            {
                for (int i = newRank; i <= previousRank - 1; i++)
                {
                    // Keeps the loop from indexing past rank 999, the window's clamp.
                    if (i > 999)
                    {
                        break;
                    }
                    rowsByRank[i].GetComponent<RectTransform>().anchoredPosition = origin[i] - new Vector2(0f, (totalDistance - Mathf.Abs(theGameObj.GetComponent<RectTransform>().anchoredPosition.y - targetPossition.y)) * height / totalDistance);
                }
            }
            else
            {
                for (int i = newRank; i >= previousRank + 1; i--)
                {
                    // Keeps the loop from indexing below rank 0.
                    if (i < 0)
                    {
                        break;
                    }
                    rowsByRank[i].GetComponent<RectTransform>().anchoredPosition = origin[i] + new Vector2(0f, (totalDistance - Mathf.Abs(theGameObj.GetComponent<RectTransform>().anchoredPosition.y - targetPossition.y)) * height / totalDistance);
                }
            }
            // The content scrolls opposite to the row's motion to keep it in view. This is skipped
            // when previousRank is 990 or more.
            if (previousRank < 990)
            {
                contentllTour.transform.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0f, changedPos);
            }
            OnValueScrollViewChange2();
            yield return null;
        }
        while (Mathf.Abs((theGameObj.transform.GetComponent<RectTransform>().anchoredPosition.y - targetPossition.y)) >= 1);
        // Snaps to the exact target. With zero distance left, the progress fraction is 1, so every
        // displaced row ends exactly one full row from its origin.
        theGameObj.transform.GetComponent<RectTransform>().anchoredPosition = targetPossition;
        if (newRank < previousRank)
        {
            for (int i = newRank; i <= previousRank - 1; i++)
            {
                if (i > 999)
                {
                    break;
                }
                rowsByRank[i].GetComponent<RectTransform>().anchoredPosition = origin[i] - new Vector2(0f, (totalDistance - Mathf.Abs(theGameObj.GetComponent<RectTransform>().anchoredPosition.y - targetPossition.y)) * height / totalDistance);
            }
        }
        else
        {
            for (int i = newRank; i >= previousRank + 1; i--)
            {
                if (i < 0)
                {
                    break;
                }
                rowsByRank[i].GetComponent<RectTransform>().anchoredPosition = origin[i] + new Vector2(0f, (totalDistance - Mathf.Abs(theGameObj.GetComponent<RectTransform>().anchoredPosition.y - targetPossition.y)) * height / totalDistance);
            }
        }
        // After one frame and a 2-second hold, the panel is hidden and scrolling is restored.
        yield return null;
        yield return new WaitForSeconds(2f);
        llTourRank.gameObject.SetActive(false);
        llTourRank.transform.GetChild(0).GetChild(0).GetComponent<ScrollRect>().enabled = true;
    }
    #endregion
}
