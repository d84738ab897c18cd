/*
 * Drives several screens of a tennis game's UI. It fills the profile statistics and cup panel from
 * GameManager's game data, moves weekly per-country leaderboards in Firebase Realtime Database,
 * switches the multiplayer panels, counts VIP time down and handles donating materials to the
 * club. The largest part builds the point-by-point match view: DetailMatchOn sets the view mode
 * and set buttons, UpdateResultPBP picks one set's data, ApplySetResult builds one row per game
 * plus the tie-break rows, and ApplyGameResult and ApplyPointOnObj fill each game and point. Every
 * list is rebuilt by destroying all but its first child and cloning that child, so the first child
 * of each container must stay as the template. The donation methods share amountDonate and
 * typeDonate across the amount stepper, the confirmation dialog and the final transfer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Database;

public partial class EventController2 : MonoBehaviour
{
    /// <summary>
    /// Writes game-data statistics into statsProfile and cupsInProfile by child position, so the
    /// panel hierarchy must keep this order. cupsInProfile needs at least eight cup children first,
    /// and its last four children hold the latest-win display.
    /// </summary>
    public void UpdateProfilePanel()
    {
        statsProfile.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.totalWinning.ToString();
        statsProfile.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.weeklyTotalWinning.ToString();
        statsProfile.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.winStreak.ToString() + " (best " +  GameManager.instance.gameData.bestWinStreak.ToString() + ")";
        statsProfile.transform.GetChild(3).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.missonsCompleted + "/126";
        GameObject tmp = EventController3.instance.cupsInProfile;
        for (int i = 0; i < 8; i++)
        {
            // The cup counts are shown in reverse order: i = 0 shows cupsWon[7] and i = 7 shows
            // cupsWon[0]. cupsWon therefore needs at least eight entries.
            tmp.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = GameManager.instance.gameData.cupsWon[7 - i].ToString();
        }
        // When lastedWin.i is -1, the three latest-win children are hidden and only the last child
        // is shown. Any other value is used as a child index into tournamentWeekPanels below.
        if (GameManager.instance.gameData.lastedWin.i == -1)
        {
            tmp.transform.GetChild(tmp.transform.childCount - 2).gameObject.SetActive(false);
            tmp.transform.GetChild(tmp.transform.childCount - 3).gameObject.SetActive(false);
            tmp.transform.GetChild(tmp.transform.childCount - 4).gameObject.SetActive(false);
            tmp.transform.GetChild(tmp.transform.childCount - 1).gameObject.SetActive(true);
        }
        else
        {
            tmp.transform.GetChild(tmp.transform.childCount - 2).gameObject.SetActive(true);
            tmp.transform.GetChild(tmp.transform.childCount - 3).gameObject.SetActive(true);
            tmp.transform.GetChild(tmp.transform.childCount - 4).gameObject.SetActive(true);
            // Joins the name, city and country of the TournamentEventDetail at child lastedWin.j
            // of week panel lastedWin.i, separated by ", ".
            tmp.transform.GetChild(tmp.transform.childCount - 2).GetChild(0).GetComponent<Text>().text = EventController.instance.tournamentWeekPanels.transform.GetChild(GameManager.instance.gameData.lastedWin.i)
                .GetChild(GameManager.instance.gameData.lastedWin.j).GetComponent<TournamentEventDetail>().name
           + ", " + EventController.instance.tournamentWeekPanels.transform.GetChild(GameManager.instance.gameData.lastedWin.i).GetChild(GameManager.instance.gameData.lastedWin.j).GetComponent<TournamentEventDetail>().city
           + ", " + EventController.instance.tournamentWeekPanels.transform.GetChild(GameManager.instance.gameData.lastedWin.i).GetChild(GameManager.instance.gameData.lastedWin.j).GetComponent<TournamentEventDetail>().country;
            // Copies the sprite from cup child 7 - type, which matches the reversed order above.
            // For example, type 0 takes child 7, the cup that shows cupsWon[0].
            tmp.transform.GetChild(tmp.transform.childCount - 3).GetComponent<Image>().sprite = tmp.transform.GetChild(7 - (int)GameManager.instance.gameData.lastedWin.type).GetComponent<Image>().sprite;
            // Bounds check on the jagged tournamentSprites array. If either index is out of range,
            // the image keeps whatever sprite it already had.
            if (GameManager.instance.gameData.lastedWin.i < EventController.instance.tournamentSprites.Length && GameManager.instance.gameData.lastedWin.j < EventController.instance.tournamentSprites[GameManager.instance.gameData.lastedWin.i].Length)
            {
                tmp.transform.GetChild(tmp.transform.childCount - 4).GetComponent<Image>().sprite = EventController.instance.tournamentSprites[GameManager.instance.gameData.lastedWin.i][GameManager.instance.gameData.lastedWin.j];
            }
            // Loads a sprite from Resources named by type + 1, so type 2 loads "3".
            tmp.transform.GetChild(tmp.transform.childCount - 4).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(((int)GameManager.instance.gameData.lastedWin.type + 1).ToString());
            tmp.transform.GetChild(tmp.transform.childCount - 1).gameObject.SetActive(false);
        }
    }
    public void ShowRule()
    {
        rulePlayerLeague.gameObject.SetActive(true);
    }
    /// <summary>
    /// Copies this week's leaderboard for one country into the LastWeekUCountry node and then
    /// deletes the ThisWeekUCountry node. The query runs asynchronously, so this method returns
    /// before either write starts.
    /// </summary>
    public void GetAndSave(Country tmp)
    {
        DatabaseReference db = GameManager.instance.getDBRmessage();
        
        // Only single countries are archived. The placeholder None and the continent values
        // are skipped.
        if(tmp != Country.None && tmp != Country.Europe && tmp != Country.Asian && tmp != Country.Oceania && tmp != Country.Africa && tmp != Country.America)
        {
            
        // Children are ordered by "winning" in ascending order, so LimitToLast(100) keeps the 100
        // highest. Entries beyond those 100 are not copied, but they are still deleted with the
        // whole node below.
        db.Child("ThisWeekUCountry").Child(tmp.ToString()).OrderByChild("winning").LimitToLast(100).GetValueAsync().ContinueWith(task =>
        {
            // On a faulted query nothing is copied or removed, so this week's data stays in place.
            if (!task.IsFaulted && task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                // The set and the remove are both issued without waiting for each other's result.
                db.Child("LastWeekUCountry").Child(tmp.ToString()).SetValueAsync(snapshot.Value);
                db.Child("ThisWeekUCountry").Child(tmp.ToString()).RemoveValueAsync();
            }
        });
        }
    }
    /// <summary>
    /// Does the same archive step as GetAndSave for the ThisWeekTCountry and LastWeekTCountry
    /// nodes, with the same filter that skips None and the continent values.
    /// </summary>
    public void GetAndSaveClub(Country tmp)
    {
        DatabaseReference db = GameManager.instance.getDBRmessage();
        if(tmp != Country.None && tmp != Country.Europe && tmp != Country.Asian && tmp != Country.Oceania && tmp != Country.Africa && tmp != Country.America)
        {
        db.Child("ThisWeekTCountry").Child(tmp.ToString()).OrderByChild("winning").LimitToLast(100).GetValueAsync().ContinueWith(task =>
        {
            if (!task.IsFaulted && task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                db.Child("LastWeekTCountry").Child(tmp.ToString()).SetValueAsync(snapshot.Value);
                db.Child("ThisWeekTCountry").Child(tmp.ToString()).RemoveValueAsync();
            }
        });
        }
    }
    /// <summary>
    /// Calls CreateLeague once and then yields a single frame.
    /// </summary>
    public IEnumerator CheckAndSaveCR()
    {
        Debug.Log("SAVING SEASON RESULT");
        GameManager.instance.CreateLeague();
        Debug.Log("CREATED NEW RESULT");
        yield return null;
    }
    public void CheckAndSave()
    {
        // This method never clears checkAndSaving. While the flag stays true, further calls return
        // without starting the coroutine.
        if (checkAndSaving) return;
        checkAndSaving = true;
        StartCoroutine(CheckAndSaveCR());
    }
    public void ActiveLeaguePanel()
    {
        leaguePanel.gameObject.SetActive(true);
        // Registers the closing action in GameManager.actions so it can be run later. Delegates
        // built from the same method on the same instance compare equal, so the Remove in
        // DeactiveLeaguePanel finds this entry.
        GameManager.instance.actions.AddLast(DeactiveLeaguePanel);
    }
    public void DeactiveLeaguePanel()
    {
        leaguePanel.gameObject.SetActive(false);
        // Remove drops only the first matching entry. If the panel was opened twice, one entry
        // remains in the list.
        GameManager.instance.actions.Remove(DeactiveLeaguePanel);

    }
    /// <summary>
    /// Stores the chosen mode and shows exactly one of four panels for i = 0 to 3. Any other value
    /// still stores the mode and shows inMultiplayer, but leaves the four panels as they were.
    /// </summary>
    public void PressTypeMultiplayer(int i)
    {
        MultiplayerManager.instance.inMultiplayer.gameObject.SetActive(true);
        GameManager.instance.gameData.typeMultiplayer = i;
        if (i == 0)
        {
            vs11Panel.gameObject.SetActive(true);
            vs22Panel.gameObject.SetActive(false);
            tournamentSinglePanel.gameObject.SetActive(false);
            tournamentDoublePanel.gameObject.SetActive(false);
        }
        if (i == 1)
        {
            vs11Panel.gameObject.SetActive(false);
            vs22Panel.gameObject.SetActive(true);
            tournamentSinglePanel.gameObject.SetActive(false);
            tournamentDoublePanel.gameObject.SetActive(false);

        }
        if (i == 2)
        {
            vs11Panel.gameObject.SetActive(false);
            vs22Panel.gameObject.SetActive(false);
            tournamentSinglePanel.gameObject.SetActive(true);
            tournamentDoublePanel.gameObject.SetActive(false);
        }
        if (i == 3)
        {
            vs11Panel.gameObject.SetActive(false);
            vs22Panel.gameObject.SetActive(false);
            tournamentSinglePanel.gameObject.SetActive(false);
            tournamentDoublePanel.gameObject.SetActive(true);
        }
    }
    public void UpdateOnEye()
    {
        if(onEyeMatch != null)
        {
            // Only acts when a match is being watched; otherwise the call does nothing.
            onEyeMatch.GetComponent<MessageInfo>().ForceChange();
        }
    }
    /// <summary>
    /// With isViewDetail equal to 2, fills the point-by-point content from setNPBP, where N is i
    /// from 1 to 5. Other values of i change the buttons but leave the content untouched. In any
    /// other mode the request goes to UpdateDetailMatch instead.
    /// </summary>
    public void UpdateResultPBP(int i)
    {
        currentSetView = i;
        EventController3.instance.UpdateDetailsBttns();
        if (isViewDetail == 2)
        {
            if (currentSetView == 1)
            {
                ApplySetResult(GamePlayController.instance.set1PBP);
            }
            if (currentSetView == 2)
            {
                ApplySetResult(GamePlayController.instance.set2PBP);
            }
            if (currentSetView == 3)
            {
                ApplySetResult(GamePlayController.instance.set3PBP);
            }
            if (currentSetView == 4)
            {
                ApplySetResult(GamePlayController.instance.set4PBP);
            }
            if (currentSetView == 5)
            {
                ApplySetResult(GamePlayController.instance.set5PBP);
            }
        }
        else
        {
            GamePlayController.instance.UpdateDetailMatch(currentSetView);
        }
        
    }
    /// <summary>
    /// Mode 1 shows the statistics panel with the extra button at child 0 and resets the set view
    /// to 0. Every other mode hides that button, shows the point-by-point panel and falls back to
    /// set 1 when no set was chosen.
    /// </summary>
    public void DetailMatchOn(int i)
    {
        isViewDetail = i;
        if (i == 1)
        {
            
            setBttns.transform.GetChild(0).gameObject.SetActive(true);
            // Set buttons 1 to currentSet are shown and the rest up to 5 are hidden. For example,
            // currentSet 3 shows children 1–3 and hides 4–5, so setBttns needs at least six
            // children.
            for (int j = 1; j <= GamePlayController.instance.currentSet; j++)
            {
                setBttns.transform.GetChild(j).gameObject.SetActive(true);
            }
            for (int j = GamePlayController.instance.currentSet + 1; j <= 5; j++)
            {
                setBttns.transform.GetChild(j).gameObject.SetActive(false);
            }
            // Rebuilds the layout at once so hidden buttons give up their space in this same
            // frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(setBttns.GetComponent<RectTransform>());
            statisticPanel.gameObject.SetActive(true);
            pBPPanel.gameObject.SetActive(false);
            currentSetView = 0;
            GamePlayController.instance.UpdateDetailMatch(currentSetView);
        }
        else
        {
            setBttns.transform.GetChild(0).gameObject.SetActive(false);
            for (int j = 1; j <= GamePlayController.instance.currentSet; j++)
            {
                setBttns.transform.GetChild(j).gameObject.SetActive(true);
            }
            for (int j = GamePlayController.instance.currentSet + 1; j <= 5; j++)
            {
                setBttns.transform.GetChild(j).gameObject.SetActive(false);
            }
            LayoutRebuilder.ForceRebuildLayoutImmediate(setBttns.GetComponent<RectTransform>());
            if (currentSetView == 0) currentSetView = 1;
            statisticPanel.gameObject.SetActive(false);
            pBPPanel.gameObject.SetActive(true);
            
            
            // This still goes through UpdateResultPBP. For a mode other than 2 it therefore calls
            // UpdateDetailMatch, not ApplySetResult.
            UpdateResultPBP(currentSetView);
        }
        EventController3.instance.UpdateDetailsBttns();
    }
    /// <summary>
    /// contentPBP is used by position: child 0 is the set header, child 1 the games container,
    /// child 2 the tie-break header and child 3 the tie-break container.
    /// </summary>
    public void ApplySetResult(Set set)
    {
        // Values 0 and 1 both label the view as set 1.
        if(currentSetView <= 1)
        {
            contentPBP.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "POINT BY POINT - SET 1";
            contentPBP.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "TIE BREAK - SET 1";
        }
        else
        {
            contentPBP.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "POINT BY POINT - SET " + currentSetView.ToString();
            contentPBP.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "TIE BREAK - SET " + currentSetView.ToString();
        }
        if(!set.isTie)
        {
            contentPBP.transform.GetChild(2).gameObject.SetActive(false);
            contentPBP.transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            contentPBP.transform.GetChild(2).gameObject.SetActive(true);
            contentPBP.transform.GetChild(3).gameObject.SetActive(true);
        }
        GameObject tmp = contentPBP.transform.GetChild(1).gameObject;
        // Keeps only the first game row as the template. DestroyImmediate is required because
        // Destroy is deferred to the end of the frame, so childCount would never drop and the loop
        // would not end.
        while (tmp.transform.childCount > 1)
        {
            DestroyImmediate(tmp.transform.GetChild(1).gameObject);
        }
        // Removes the extra rows that wrapping in ApplyGameResult appended to the template game,
        // keeping its header and first points row.
        while (tmp.transform.GetChild(0).childCount > 2)
        {
            DestroyImmediate(tmp.transform.GetChild(0).GetChild(2).gameObject);
        }
        Game[] games = set.games.ToArray();
        // Clones the template once for each game after the first, before any row is filled. Five
        // games give the template plus four clones.
        for (int i = 0; i < set.games.Count; i++)
        {
            if (i > 0)
            {
                GameManager.instance.InstantiateGameObjectUI(tmp.transform.GetChild(0).gameObject).transform.SetAsLastSibling();
            }
        }
        for (int i = 0; i < set.games.Count; i++)
        {
            ApplyGameResult(tmp.transform.GetChild(i).gameObject, games[i]);
        }
        // Any recorded tie points show the tie-break section even if isTie was false above.
        if (set.ties.Count > 0)
        {
            Point[] ties = set.ties.ToArray();
            contentPBP.transform.GetChild(2).gameObject.SetActive(true);
            contentPBP.transform.GetChild(3).gameObject.SetActive(true);
            tmp = contentPBP.transform.GetChild(3).gameObject;
            while (tmp.transform.childCount > 1)
            {
                DestroyImmediate(tmp.transform.GetChild(1).gameObject);
            }
            for(int i = 0; i<ties.Length; i++)
            {
                GameObject tmpGO = null;
                if(i > 0)
                {
                    tmpGO = GameManager.instance.InstantiateGameObjectUI(tmp.transform.GetChild(0).gameObject);
                    tmpGO.transform.SetAsLastSibling();
                }
                else
                {
                    tmpGO = tmp.transform.GetChild(0).gameObject;
                }
                // Each tie-break row reuses the game-row layout. Every marker is hidden first,
                // then only those that apply to this point are turned back on.
                tmpGO.transform.GetChild(1).gameObject.SetActive(false);
                tmpGO.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = ties[i].p1Score + " - " + ties[i].p2Score.ToString();
                tmpGO.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                tmpGO.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
                tmpGO.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
                tmpGO.transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
                tmpGO.transform.GetChild(0).GetChild(2).GetChild(1).gameObject.SetActive(false);
                tmpGO.transform.GetChild(0).GetChild(2).GetChild(2).gameObject.SetActive(false);
                tmpGO.transform.GetChild(0).GetChild(2).GetChild(3).gameObject.SetActive(false);
                tmpGO.transform.GetChild(0).GetChild(2).GetChild(4).gameObject.SetActive(false);
                if (ties[i].whoServe == 1)
                {
                    tmpGO.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
                }
                else
                {
                    tmpGO.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
                }
                // Child 1 is shown when player 1 served and did not win the point. Child 0 is
                // shown when the other side served and player 1 won it.
                if (ties[i].whoServe == 1 && ties[i].whoWin != 1)
                {
                    tmpGO.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
                }
                if (ties[i].whoServe != 1 && ties[i].whoWin == 1)
                {
                    tmpGO.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                }
                // Children 1 and 2 of the score are the set-point and match-point markers used
                // when p1Ad is true. Children 3 and 4 are used when it is false.
                if (ties[i].isSetPoint)
                {
                    if (ties[i].p1Ad)
                    {
                        tmpGO.transform.GetChild(0).GetChild(2).GetChild(1).gameObject.SetActive(true);
                    }
                    else
                    {
                        tmpGO.transform.GetChild(0).GetChild(2).GetChild(3).gameObject.SetActive(true);
                    }
                }
                if (ties[i].isMatchPoint)
                {
                    if (ties[i].p1Ad)
                    {
                        tmpGO.transform.GetChild(0).GetChild(2).GetChild(2).gameObject.SetActive(true);
                    }
                    else
                    {
                        tmpGO.transform.GetChild(0).GetChild(2).GetChild(4).gameObject.SetActive(true);
                    }
                }
                LayoutRebuilder.ForceRebuildLayoutImmediate(tmpGO.GetComponent<RectTransform>());
            }
        }
        // Forces a layout rebuild and canvas update so the sizes are current before the view is
        // displayed or measured.
        LayoutRebuilder.ForceRebuildLayoutImmediate(contentPBP.GetComponent<RectTransform>());

        Canvas.ForceUpdateCanvases();
    }
    /// <summary>
    /// tmp is one game row: child 0 is the header with the score, the server markers and two result
    /// markers, and child 1 is the row of point objects. Wrapping may add further point rows after
    /// these.
    /// </summary>
    public void ApplyGameResult(GameObject tmp, Game game)
    {
        GameObject tmpGO = tmp.transform.GetChild(0).gameObject;
        tmpGO.transform.GetChild(0).gameObject.SetActive(false);
        tmpGO.transform.GetChild(1).gameObject.SetActive(false);
        tmpGO.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = game.p1.ToString() + " - " + game.p2.ToString();
        tmpGO.transform.GetChild(3).gameObject.SetActive(false);
        tmpGO.transform.GetChild(4).gameObject.SetActive(false);
        if (game.whoServe == 1)
        {
            tmpGO.transform.GetChild(3).gameObject.SetActive(true);
        }
        else
        {
            tmpGO.transform.GetChild(4).gameObject.SetActive(true);
        }
        // Marks child 0 when player 1 served and lost the game, and child 1 when the other side
        // served and player 1 won it.
        if(game.whoServe == 1 && !game.p1Won)
        {
            tmpGO.transform.GetChild(0).gameObject.SetActive(true);
        }else if(game.whoServe != 1 && game.p1Won)
        {
            tmpGO.transform.GetChild(1).gameObject.SetActive(true);
        }
        Point[] points = game.points.ToArray();
        tmpGO = tmp.transform.GetChild(1).gameObject;
        while (tmpGO.transform.childCount > 1)
        {
            DestroyImmediate(tmpGO.transform.GetChild(1).gameObject);
        }
        GameObject tmpGO1 = null;
        // The first point reuses the template object. Later points clone it after it has been
        // filled, and ApplyPointOnObj then overwrites children 0–3.
        for (int i = 0; i < points.Length; i++)
        {
            if (i > 0)
            {
                tmpGO1 = GameManager.instance.InstantiateGameObjectUI(tmpGO.transform.GetChild(0).gameObject);
                tmpGO1.transform.SetAsLastSibling();
            }
            else
            {
                tmpGO1 = tmpGO.transform.GetChild(0).gameObject;
            }
            ApplyPointOnObj(tmpGO1, points[i]);
        }
        // Child 4 of the last point object is hidden. ApplyPointOnObj never changes child 4, so
        // clones copy its state from the template.
        if(tmpGO1 != null)
        {
            tmpGO1.transform.GetChild(4).gameObject.SetActive(false);
        }
        // Every point object is rebuilt before the row, so the row width measured below is up to
        // date.
        for (int i = 0; i < tmpGO.transform.childCount; i++)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(tmpGO.transform.GetChild(i).GetComponent<RectTransform>());
        }
            LayoutRebuilder.ForceRebuildLayoutImmediate(tmpGO.transform.GetComponent<RectTransform>());

        Canvas.ForceUpdateCanvases();
        // Wraps points onto new rows. While a row is at least Screen.width + 50 wide, the points
        // that fit stay and the rest move to a fresh copy of the row, which the next pass checks
        // in turn.
        while (true)
        {
            if (tmpGO.transform.GetComponent<RectTransform>().rect.width >= Screen.width + 50)
            {
                int lastIt = 0;
                for(lastIt = 0; lastIt<tmpGO.transform.childCount; lastIt++)
                {
                    tmpGO.transform.GetChild(lastIt).gameObject.SetActive(true);
                }
                // Hides children from the end until the row fits. lastIt then stops at the last
                // child that is still visible.
                for(lastIt = tmpGO.transform.childCount - 1; lastIt >= 0; lastIt--)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate(tmpGO.transform.GetComponent<RectTransform>());
                    if(tmpGO.transform.GetComponent<RectTransform>().rect.width < Screen.width + 50)
                    {
                        break;
                    }
                    tmpGO.transform.GetChild(lastIt).gameObject.SetActive(false);
                }
                // The first hidden child is shown again. If the row is now too wide, the split
                // point is at lastIt.
                lastIt++;
                tmpGO.transform.GetChild(lastIt).gameObject.SetActive(true);
                LayoutRebuilder.ForceRebuildLayoutImmediate(tmpGO.transform.GetComponent<RectTransform>());
                Canvas.ForceUpdateCanvases();
                if(tmpGO.transform.GetComponent<RectTransform>().rect.width > Screen.width + 50)
                {
                    // The new row is a copy of tmpGO with all of its children removed, placed as
                    // the last sibling.
                    GameObject w = GameManager.instance.InstantiateGameObjectUI(tmpGO);
                    w.transform.SetAsLastSibling();
                    while (w.transform.childCount > 0)
                    {
                        DestroyImmediate(w.transform.GetChild(0).gameObject);
                    }
                    // Each move shifts the remaining children down, so child lastIt is taken every
                    // time. For example, with 10 children and lastIt 6, children 6 to 9 move in
                    // order.
                    for (int j = lastIt, n = tmpGO.transform.childCount; j < n; j++)
                    {
                        GameObject w1 = tmpGO.transform.GetChild(lastIt).gameObject;
                        w1.transform.SetParent(w.transform);
                        w1.transform.SetAsLastSibling();
                    }
                    LayoutRebuilder.ForceRebuildLayoutImmediate(tmpGO.transform.GetComponent<RectTransform>());
                    LayoutRebuilder.ForceRebuildLayoutImmediate(w.transform.GetComponent<RectTransform>());
                    tmpGO = w;
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }
    }
    /// <summary>
    /// Children 1 to 3 are the break-point, set-point and match-point markers. All three are hidden
    /// first so a reused object shows only its own flags.
    /// </summary>
    public void ApplyPointOnObj(GameObject obj, Point point)
    {
        obj.transform.GetChild(1).gameObject.SetActive(false);
        obj.transform.GetChild(2).gameObject.SetActive(false);
        obj.transform.GetChild(3).gameObject.SetActive(false);
        if (point.isTiePoint)
        {
            // Tie-break points show raw counts, while other points use tennis scores. For example,
            // 3 and 1 give "40 - 15".
            obj.transform.GetChild(0).GetComponent<Text>().text = point.p1Score + " - " + point.p2Score;
        }
        else
        {
            obj.transform.GetChild(0).GetComponent<Text>().text = ToTennisScore(point.p1Score) + " - " + ToTennisScore(point.p2Score);
        }
        if (point.isBreakPoint)
        {
            obj.transform.GetChild(1).gameObject.SetActive(true);
        }
        if (point.isSetPoint)
        {
            obj.transform.GetChild(2).gameObject.SetActive(true);
        }
        if (point.isMatchPoint)
        {
            obj.transform.GetChild(3).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Maps 0, 1, 2 and 3 to "0", "15", "30" and "40". Any other value, including 4 or a negative
    /// number, gives "A".
    /// </summary>
    public string ToTennisScore(int i)
    {
        if (i == 0)
        {
            return "0";
        }
        if (i == 1)
        {
            return "15";
        }
        if (i == 2)
        {
            return "30";
        }
        if(i == 3)
        {
            return "40";
        }
        else
        {
            return "A";
        }
    }

    /// <summary>
    /// Starts false for each instance and is set on the first CheckForVip call. Nothing in this
    /// file clears it.
    /// </summary>
    bool vipTimeCounted;
    public void CheckForVip()
    {
        // The time since previousLoginTime is taken off only on the first call of a session;
        // after that Update counts the VIP time down frame by frame.
        double elapsedVip = vipTimeCounted ? 0 : (DateTime.UtcNow - DateTime.FromFileTimeUtc(GameManager.instance.gameData.previousLoginTime)).TotalSeconds;
        // This is set before the recursive call below, so that call measures zero elapsed time and
        // only hides the VIP objects.
        vipTimeCounted = true;
        if (!GameManager.instance.gameData.isVip)
        {
            vip.gameObject.SetActive(false);
            activeVip1.gameObject.SetActive(false);
            activeVip2.gameObject.SetActive(false);
        }
        else
        {
            vip.gameObject.SetActive(true);
            activeVip1.gameObject.SetActive(true);
            activeVip2.gameObject.SetActive(true);
            // Elapsed time is measured from previousLoginTime, stored as a Windows file time. If
            // more seconds have passed than the VIP time left, VIP ends and the method calls
            // itself to hide the VIP objects. Otherwise the elapsed seconds are subtracted.
            if (elapsedVip > GameManager.instance.gameData.timeLeftVip)
            {
                GameManager.instance.gameData.isVip = false;
                // timeLeftVip is not reduced on this path. After the recursion returns, the daily
                // check below still runs in this outer call.
                CheckForVip();
            }else
            {
                GameManager.instance.gameData.timeLeftVip -= elapsedVip;
            }
            // The stored value is the UTC day, month and year joined by slashes with "1" appended.
            // goldVip is shown once per new UTC day, and only while VIP was active at the start of
            // this call.
            if (GameManager.instance.gameData.today != ((DateTime.UtcNow.Date.Day) + "/" + (DateTime.UtcNow.Date.Month) + "/" + (DateTime.UtcNow.Date.Year) + "1"))
            {
                GameManager.instance.gameData.today = ((DateTime.UtcNow.Date.Day) + "/" + (DateTime.UtcNow.Date.Month) + "/" + (DateTime.UtcNow.Date.Year) + "1");
                EventController3.instance.goldVip.gameObject.SetActive(true);
                Debug.Log(GameManager.instance.gameData.today + " DATE");
            }
        }
    }
    public void AddDonate()
    {
        // Steps the amount by GameManager.multiply. There is no upper limit here.
        amountDonate += GameManager.instance.multiply;
        UpdateDonate();
    }
    public void SubDonate()
    {
        amountDonate -= GameManager.instance.multiply;
        // Clamps the amount at zero so it never goes negative.
        if(amountDonate < 0)
        {
            amountDonate = 0;
        }
        UpdateDonate();
    }
    public string NameItem()
    {
        return "";
    }
    public void UpdateDonate()
    {
        // typeDonate below 10 is a CraftMaterial value; 10 and above map to UpgradeMaterial at
        // typeDonate % 10. For example, 13 gives UpgradeMaterial index 3 and LoadSpriteUpgrade(3),
        // while 4 gives CraftMaterial 4 and LoadSpriteCraft(4).
        donatePanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = EventController.instance.FormatFromEnum(typeDonate < 10 ? ((CraftMaterial)typeDonate).ToString() : ((UpgradeMaterial)(typeDonate % 10)).ToString());
        donatePanel.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = (typeDonate < 10) ?
            GameManager.instance.LoadSpriteCraft(typeDonate % 10) : GameManager.instance.LoadSpriteUpgrade(typeDonate % 10);
        donatePanel.transform.GetChild(0).GetChild(5).GetChild(0).GetComponent<Text>().text = amountDonate.ToString();
    }
    public void CofirmDonate()
    {
        // Zero or a negative amount returns without opening the confirmation dialog.
        if (amountDonate <= 0) return;
        confirmDonatePanel.gameObject.SetActive(true);
        confirmDonatePanel.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "Are you sure to donate " + amountDonate.ToString() + " " +
            (typeDonate < 10 ? EventController.instance.FormatFromEnum(((CraftMaterial)typeDonate).ToString()) : EventController.instance.FormatFromEnum(((UpgradeMaterial)(typeDonate % 10)).ToString()));
        confirmDonatePanel.transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<Image>().sprite = (typeDonate < 10) ?
            GameManager.instance.LoadSpriteCraft(typeDonate % 10) : GameManager.instance.LoadSpriteUpgrade(typeDonate % 10);
        confirmDonatePanel.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "x" + amountDonate.ToString();
    }
    public void DonateWithBuyMore()
    {
        // If the gold cost is more than the cash held, OfOut(1) is called and nothing else
        // changes.
        if(tmpAmountGold > GameManager.instance.gameData.cash)
        {
            EventController3.instance.OfOut(1);
            return;
        }
        GameManager.instance.gameData.cash -= tmpAmountGold;
        EventController.instance.UpdateGoldCash();
        insuffiientDonate.gameObject.SetActive(false);
        confirmDonatePanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        // The player's stock of the donated material is set to zero, not reduced by amountDonate.
        if (typeDonate < 10)
            GameManager.instance.gameData.craftAmount[typeDonate] = 0;
        else
            GameManager.instance.gameData.materialAmount[typeDonate % 10] = 0;
        // club.As is indexed with the full typeDonate, so an upgrade type such as 13 uses index
        // 13, not 3.
        GameManager.instance.gameData.club.As[typeDonate] += amountDonate;
        GameManager.instance.SendSystemMessage(GameManager.instance.ColorText(GameManager.instance.codeVersion, GameManager.instance.gameData.myNickName) + " has donated to clan " 
            + GameManager.instance.CodeMaterial(typeDonate, amountDonate) + " " + (typeDonate < 10 ? GameManager.instance.CodeMaterial(typeDonate, EventController.instance.FormatFromEnum(((CraftMaterial)typeDonate).ToString())) :
            EventController.instance.FormatFromEnum(((UpgradeMaterial)(typeDonate % 10)).ToString())));
        // The club is saved only after the gold, the stock and club.As have been updated and the
        // system message has been sent.
        GameManager.instance.SaveClub();
    }
}
