/*
 * Switches the club menu between its ranked, training, tactics, map, staff and shop panels, grants
 * tournament rewards, advances the game week by week, and refreshes the menu and profile text from
 * the saved game data. Panel openers hide the other panels and show one. Some of them add close
 * handlers to GameManager.instance.actions with AddLast, and each handler removes itself when it
 * runs. After a tournament, SumaryTheTournament shows the results. NextWeekStarting saves the week
 * result and lays out the upcoming week cards. MoveFromWeekToWeek animates to the next card, then
 * hands off to NewSeason or NowToNextWeek. NowToNextWeek moves the week and season on, runs down
 * staff contracts, and saves after a short delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public partial class EventController : MonoBehaviour
{
    public void RankedPanelPress()
    {
        // Returns early when the 1vs1 panel is already showing, so repeated presses don't refresh
        // it or advance the tutorial again.
        if (panel1vs1.gameObject.activeInHierarchy) return;


        rankedButton.gameObject.SetActive(true);
        mapButton.gameObject.SetActive(true);


        trainingPanel.gameObject.SetActive(false);
        shopPanel.gameObject.SetActive(false);
        tacticBackground.gameObject.SetActive(false);
        staffsPanel.gameObject.SetActive(false);
        mapTournament.gameObject.SetActive(false);

        // The panel contents are refreshed before the panel is shown, and then the saved
        // multiplayer type is re-selected.
        UpdateUISPVP();
        panel1vs1.gameObject.SetActive(true);
        EventController2.instance.PressTypeMultiplayer(GameManager.instance.gameData.typeMultiplayer);

        if (TutorialController.instance.activing)
        {
            TutorialController.instance.FirstEvent1vs1Press();
        }

    }
    public void DeactiveRanked()
    {
        // The map panel registers DeactivellTour as its own close handler, so running this handler
        // swaps one handler for the other.
        MapPanelExpress();
        GameManager.instance.actions.Remove(DeactiveRanked);
    }
    public void DeactivellTour()
    {
        // Removes itself first, then returns to the ranked panel, which adds no handler of its
        // own.
        GameManager.instance.actions.Remove(DeactivellTour);
        RankedPanelPress();

    }
    IEnumerator MoveButtonTypeMultiplayerCR()
    {
        // Waits one frame before starting the snap animation on the first child of the multiplayer
        // type panel.
        yield return null;
        buttonsMultiplayerTypePanel.transform.GetChild(0).GetComponent<ScrollRectSnap_CS>().Animate();
    }
    public void TrainingPress()
    {
        // The guard keeps a second press from registering DeactiveTrainngPanel in the actions list
        // a second time.
        if (trainingPanel.activeInHierarchy) return;

        EventController3.instance.UpdatePopUpTrain();
        trainingPanel.gameObject.SetActive(true);
        // DeactiveTrainngPanel removes this same handler when the panel is closed.
        GameManager.instance.actions.AddLast(DeactiveTrainngPanel);


        if (TutorialController.instance.activing)
        {
            TutorialController.instance.ActiveTrainButtonPress();

        }
        // Calls the int overload with 0 after the panel is active.
        TrainingPress(0);
        EventController3.instance.CheckForMostUnlockableTactic();

    }
    public void DeactiveTrainngPanel()
    {
        trainingPanel.gameObject.SetActive(false);
        // Removes its own entry from the actions list, which TrainingPress added.
        GameManager.instance.actions.Remove(DeactiveTrainngPanel);

        if (TutorialController.instance.activing)
        {
            TutorialController.instance.CollectReward();
        }
    }
    public void TacticsPanelPress()
    {
        // Both branches enable the same two buttons, so they are shown whatever the 1vs1 panel's
        // state.
        if (panel1vs1.gameObject.activeInHierarchy)
        {
            rankedButton.gameObject.SetActive(true);
            mapButton.gameObject.SetActive(true);
        }
        else
        {
            rankedButton.gameObject.SetActive(true);
            mapButton.gameObject.SetActive(true);
        }

        trainingPanel.gameObject.SetActive(false);
        shopPanel.gameObject.SetActive(false);
        // Unlike the ranked and map openers, this has no early return, and it also hides the 1vs1
        // panel.
        tacticBackground.gameObject.SetActive(true);
        staffsPanel.gameObject.SetActive(false);
        mapTournament.gameObject.SetActive(false);
        panel1vs1.gameObject.SetActive(false);

    }

    public void MapPanelExpress()
    {
        // The guard means mapTournament is inactive on the following lines, so the later
        // SetActive(false) has no effect before it is turned on.
        if (mapTournament.gameObject.activeInHierarchy) return;

        rankedButton.gameObject.SetActive(true);
        mapButton.gameObject.SetActive(true);

        trainingPanel.gameObject.SetActive(false);
        shopPanel.gameObject.SetActive(false);
        tacticBackground.gameObject.SetActive(false);
        staffsPanel.gameObject.SetActive(false);
        mapTournament.gameObject.SetActive(false);

        mapTournament.gameObject.SetActive(true);
        panel1vs1.gameObject.SetActive(false);
        TacticNoticing.instance.UpdateNoticing();
        // Registers DeactivellTour, which closes the map by going back to the ranked panel.
        GameManager.instance.actions.AddLast(DeactivellTour);
        buttonsMultiplayerTypePanel.gameObject.SetActive(false);

        // The tutorial step runs only while the tutorial is active and isWordTourMain is false.
        if (TutorialController.instance.activing && !GameManager.instance.isWordTourMain)
        {
            TutorialController.instance.ActiveFirstPressTournamentButton();
        }
    }
    public void StaffPanelPress()
    {
        if (panel1vs1.gameObject.activeInHierarchy)
        {
            rankedButton.gameObject.SetActive(true);
            mapButton.gameObject.SetActive(true);
        }
        else
        {
            rankedButton.gameObject.SetActive(true);
            mapButton.gameObject.SetActive(true);
        }

        trainingPanel.gameObject.SetActive(false);
        shopPanel.gameObject.SetActive(false);
        tacticBackground.gameObject.SetActive(false);
        // Same layout as the tactics opener, but staffsPanel is the one left active.
        staffsPanel.gameObject.SetActive(true);
        mapTournament.gameObject.SetActive(false);
        panel1vs1.gameObject.SetActive(false);
    }

    public void ShopPanelPress()
    {
        // Shows the panel and then refreshes it, while OpenShop refreshes first and shows
        // afterwards; both select shop tab 0.
        shopPanel.gameObject.SetActive(true);
        UpdateShopPanelUIs();
        EventController3.instance.UpdateShopPress(0);
    }
    public void OpenShop()
    {
        UpdateShopPanelUIs();
        shopPanel.gameObject.SetActive(true);
        EventController3.instance.UpdateShopPress(0);
    }
    public void RewardTournament()
    {
        // Rewards are rolled fresh on every call and given win or lose. Random.Range with ints
        // excludes its upper bound, so cash is 700–1299, gold is 1–4 and energy bottles are 1–2.
        instance.rewardLs = new LinkedList<Reward>();
        // Integer division by 10 then multiplying by 10 rounds cash down to a multiple of ten, for
        // example 1047 becomes 104, then 1040.
        instance.rewardLs.AddLast(new Reward(RewardType.Cash, UnityEngine.Random.Range(700, 1300) / 10 * 10, 0));
        instance.rewardLs.AddLast(new Reward(RewardType.Gold, UnityEngine.Random.Range(1, 5), 0));
        instance.rewardLs.AddLast(new Reward(RewardType.Energy, UnityEngine.Random.Range(1, 3), 0));

        foreach (Reward r in rewardLs)
        {
            if (r.type == RewardType.Cash)
            {
                // Children 3, 4 and 5 of bottomRewardTournament show the cash, gold and energy
                // amounts, so those child positions must not change.
                instance.bottomRewardTournament.transform.GetChild(3).GetComponent<Text>().text = "x" + r.amount.ToString();
                GameManager.instance.gameData.cash += r.amount;
            }
            if (r.type == RewardType.Gold)
            {
                instance.bottomRewardTournament.transform.GetChild(4).GetComponent<Text>().text = "x" + r.amount.ToString();
                GameManager.instance.gameData.gold += r.amount;
            }
            if (r.type == RewardType.Energy)
            {
                instance.bottomRewardTournament.transform.GetChild(5).GetComponent<Text>().text = "x" + r.amount.ToString();
                // The energy reward goes into energyBottle, not into the energy value shown in the
                // menu.
                GameManager.instance.gameData.energyBottle += r.amount;
            }
        }
        instance.UpdateUIsMenu();
        // Only a win counts toward the all-round surface challenge, records the tournament icon as
        // the last win and adds a cup.
        if (GameManager.instance.gameState == GameState.Win)
        {
            if (GameManager.instance.gameData.tournament.surface == Surface.Clay)
            {
                GameManager.instance.gameData.challenge.allRoundPlayer.winClay++;
            }
            if (GameManager.instance.gameData.tournament.surface == Surface.Grass)
            {
                GameManager.instance.gameData.challenge.allRoundPlayer.winGrass++;
            }
            if (GameManager.instance.gameData.tournament.surface == Surface.Indoor)
            {
                GameManager.instance.gameData.challenge.allRoundPlayer.winIndoor++;
            }
            if (GameManager.instance.gameData.tournament.surface == Surface.Hard)
            {
                GameManager.instance.gameData.challenge.allRoundPlayer.winHard++;
            }
            AllAroundPlayer_Challenges.instance.updateNoticing();
            GameManager.instance.gameData.lastedWin = GameManager.instance.gameData.tournamentIconInfo;
            // cupsWon is indexed by the integer value of the tournament type, so it needs one slot
            // for each type.
            GameManager.instance.gameData.cupsWon[(int)GameManager.instance.gameData.tournament.type]++;
        }

    }

    public void SumaryTheTournament()
    {
        // The result panel's contents are filled before it replaces the in-tournament panel.
        UpdateSumaryTheTournamentPanel();
        if (TutorialController.instance.activing)
        {
            TutorialController.instance.ActiveClaimRewardTournament();
        }
        tournamentResultPanel.gameObject.SetActive(true);
        inTournamentPanel.gameObject.SetActive(false);
    }
    // Cập nhật sau 1 tuần
    public void UpdateOneMoreWeek()
    {

        // The five staff bonus slots are cleared and rebuilt from scratch from the contracts still
        // running. A slot left at 0 means no hired staff of that type.
        for (int i = 0; i < 5; i++)
        {
            GameManager.instance.gameData.staff[i] = 0;
        }
        // remainingContractWeek, isOnNegotiating and Generation.instance.staffs are indexed with
        // the same i, so each needs at least isHiredStaff.Length entries.
        for (int i = 0; i < GameManager.instance.gameData.isHiredStaff.Length; i++)
        {
            if (GameManager.instance.gameData.isHiredStaff[i])
            {
                // The clamp stops the count from going below 0, for example 1 becomes 0 and 0
                // stays at 0.
                GameManager.instance.gameData.remainingContractWeek[i] = Mathf.Clamp(GameManager.instance.gameData.remainingContractWeek[i] - 1, 0, GameManager.instance.gameData.remainingContractWeek[i]);
            }
            // Unhired slots at 0 also pass this test, but for them it only sets isHiredStaff to
            // false again.
            if (GameManager.instance.gameData.remainingContractWeek[i] <= 0)
            {
                // A contract that runs out frees the slot as a terminated one does, so the staff
                // is not taken back into negotiation.
                if (GameManager.instance.gameData.isHiredStaff[i]) GameManager.instance.gameData.isOnNegotiating[i] = false;
                GameManager.instance.gameData.isHiredStaff[i] = false;
            }

            if (GameManager.instance.gameData.isHiredStaff[i])
            {
                // Each type keeps the highest star+1 among its hired staff, for example stars 1
                // and 3 of one type give max(2, 4) = 4.
                GameManager.instance.gameData.staff[(int)Generation.instance.staffs[i].type] = Mathf.Max(GameManager.instance.gameData.staff[(int)Generation.instance.staffs[i].type], (int)Generation.instance.staffs[i].star + 1);
            }
        }
        // Every training item is refreshed after the staff levels have been rebuilt.
        UpdateTrainingPanels();
    }
    public void UpdateTrainingPanels()
    {
        // Walks the three training groups of the grid (trainingPanel child 0), each by its own
        // child count.
        for (int j = 0; j <= 2; j++)
            for (int i = 0; i < trainingPanel.transform.GetChild(0).GetChild(j).childCount; i++)
            {
                // Each child of the three groups needs a Practise component.
                trainingPanel.transform.GetChild(0).GetChild(j).GetChild(i).GetComponent<Practise>().UpdateTrain();
            }
    }
    public void NextWeekStarting()
    {
        tournamentResultPanel.gameObject.SetActive(false);

        nextWeekPanel.gameObject.SetActive(true);

        // When bug is set, the round is reset and the week advances at once, without storing the
        // week result or playing the card animation.
        if (instance.bug)
        {
            GameManager.instance.gameData.currentRoundTournament = 0;
            StartCoroutine(NewSeason());
            return;
        }



        if (TutorialController.instance.activing) TutorialController.instance.DeactiveAll();
        if (TutorialController.instance.activing) TutorialController.instance.DeactiveAll();
        // The finished week's result is stored in its slot of the current season before the cards
        // are laid out.
        GameManager.instance.gameData.seasons[GameManager.instance.gameData.season].weeks[GameManager.instance.gameData.week] = GameManager.instance.gameData.weekResult;
        LinkedList<int> newWeek = new LinkedList<int>();
        int countLinked = 0;
        // The list starts with the current week, which becomes card 0, the start point of the
        // animation.
        newWeek.AddFirst(GameManager.instance.gameData.week);

        // After week 21, a rank of 8 or better unlocks week 22, and any worse rank locks it.
        if (GameManager.instance.gameData.week == 21)
        {
            if (GameManager.instance.gameData.myRank <= 8)
            {
                GameManager.instance.gameData.seasons[GameManager.instance.gameData.season].weeks[22].locked = false;
            }
            else
            {
                GameManager.instance.gameData.seasons[GameManager.instance.gameData.season].weeks[22].locked = true;
            }
        }

        // ThêmWeek vào mục lặp
        for (int i = GameManager.instance.gameData.week + 1; i <= 22; i++)
        {
            if (!GameManager.instance.gameData.seasons[GameManager.instance.gameData.season].weeks[i].locked || i == 22)
            {
                countLinked++;
                newWeek.AddLast(i);
                if (countLinked >= 4) break;
            }
        }
        // All five cards are turned on first. The loop below fills them in order and hides those
        // after the end.
        for (int i = 0; i < 5; i++)
        {
            nextWeekPanel.transform.GetChild(i).gameObject.SetActive(true);
        }
        int start = 0;
        int end = 1;
        bool isEnd = false;

        for (int i = 0; i < 5; i++)
        {
            // The first card that finds the list empty becomes the new-season card, and every card
            // after it is hidden.
            if (isEnd)
            {
                nextWeekPanel.transform.GetChild(i).gameObject.SetActive(false);

            }
            else
            if (newWeek.Count == 0)
            {
                nextWeekPanel.transform.GetChild(i).GetComponent<WeekPanel>().NewSeason();
                isEnd = true;
            }
            else
            {
                // The target card is chosen from card 0 only. From week 21 with rank 9, the list
                // is [21, 22]: card 1 shows week 22, card 2 is the new-season card, and end = 2
                // skips to it.
                if (i == 0)
                {
                    if (newWeek.First.Value == 21)
                    {
                        if (GameManager.instance.gameData.myRank <= 8) end = 1;
                        else end = 2;
                    }
                    else end = 1;
                }
                nextWeekPanel.transform.GetChild(i).GetComponent<WeekPanel>().ws = GameManager.instance.gameData.seasons[GameManager.instance.gameData.season].weeks[newWeek.First.Value];
                nextWeekPanel.transform.GetChild(i).GetComponent<WeekPanel>().UpdateWeekResultPanel();
                // Removing the first entry lets the next card take the next week.
                newWeek.RemoveFirst();
            }

        }
        // end is also passed as the target index, which MoveFromWeekToWeek uses to choose between
        // NewSeason and the normal next week.
        StartCoroutine(MoveFromWeekToWeek(nextWeekPanel.transform.GetChild(start).gameObject, nextWeekPanel.transform.GetChild(end).gameObject, end));

        // The round is reset at once, before the coroutine has finished.
        GameManager.instance.gameData.currentRoundTournament = 0;


    }
    public IEnumerator MoveFromWeekToWeek(GameObject fmOb, GameObject toOb, int to)
    {

        // players is indexed with myRank - 1, so myRank counts from 1. The ranking animation
        // finishes before the highlight starts moving.
        yield return StartCoroutine(EventController2.instance.AnimateMovingRank(GameManager.instance.gameData.players[GameManager.instance.gameData.myRank - 1].previousRank, GameManager.instance.gameData.myRank - 1));

        // The highlight copy is destroyed after 10 seconds, however far the animation has got.
        GameObject arnd = Instantiate(around, fmOb.GetComponent<RectTransform>().anchoredPosition3D, fmOb.GetComponent<RectTransform>().rotation);
        Destroy(arnd, 10);
        arnd.gameObject.SetActive(true);
        // After reparenting next to the cards, the size, scale and anchored position are copied
        // from the start card, so the highlight covers it exactly.
        arnd.GetComponent<RectTransform>().SetParent(fmOb.transform.parent);
        arnd.GetComponent<RectTransform>().sizeDelta = fmOb.GetComponent<RectTransform>().rect.size;
        arnd.transform.localScale = Vector3.one;
        // Placing the highlight just after the target card in sibling order draws it above that
        // card.
        arnd.transform.SetSiblingIndex(toOb.transform.GetSiblingIndex() + 1);
        arnd.GetComponent<RectTransform>().anchoredPosition = fmOb.GetComponent<RectTransform>().anchoredPosition;

        yield return new WaitForSeconds(1);
        SoundController.instance.PlayDrums();
        yield return new WaitForSeconds(1);
        // Each frame moves a deltaTime*3 share of the remaining vertical gap, so the motion slows
        // as it nears the target. At 60 fps that is about 5% per frame, and it stops within 1
        // unit.
        while (Mathf.Abs(arnd.GetComponent<RectTransform>().anchoredPosition.y - toOb.GetComponent<RectTransform>().anchoredPosition.y) > 1)
        {
            arnd.GetComponent<RectTransform>().anchoredPosition = new Vector2(arnd.GetComponent<RectTransform>().anchoredPosition.x, Mathf.Lerp(arnd.GetComponent<RectTransform>().anchoredPosition.y, toOb.GetComponent<RectTransform>().anchoredPosition.y, Time.deltaTime * 3));
            yield return new WaitForEndOfFrame();
        }

        if (!toOb.GetComponent<WeekPanel>().week.transform.GetChild(0).gameObject.activeInHierarchy) toOb.GetComponent<WeekPanel>().week.transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(2);


        // Moving to card 2 means the new-season card was the target. Week 22 is the last week, so
        // both cases start the season change.
        if (to == 2 || GameManager.instance.gameData.week == 22)
        {
            yield return new WaitForSeconds(0);
            StartCoroutine(NewSeason());
        }
        else
        {
            yield return new WaitForSeconds(0);
            toOb.GetComponent<WeekPanel>().week.transform.GetChild(2).gameObject.SetActive(true);
            yield return new WaitForSeconds(0);
            NowToNextWeek();
        }
    }
    /// <summary>
    /// Has no yield before its end, so StartCoroutine runs it through at once. The season number
    /// itself changes inside NowToNextWeek.
    /// </summary>
    public IEnumerator NewSeason()
    {
        NowToNextWeek();
        newSeasonPanel.gameObject.SetActive(false);
        yield break;
    }


    public void NowToNextWeek()
    {

        // After a loss outside the tutorial, the training notice is shown.
        if (GameManager.instance.gameState == GameState.Lose && !TutorialController.instance.activing)
        {
            noticeTraining.gameObject.SetActive(true);
        }

        if (GameManager.instance.gameState == GameState.Win)
        {
            if (!GameManager.instance.gameData.vote5Star)
            {
                // title is raised only while vote5Star is false, and the vote panel opens when the
                // new value is odd. Counting from 0, that is the 1st, 3rd, 5th win, and so on.
                if (++GameManager.instance.gameData.title % 2 == 1)
                {
                    EventController3.instance.InitVotePanel();
                }
            }
        }

        if (TutorialController.instance.activing)
        {
            TutorialController.instance.ActiveTrain();
        }
        // The season decides which week comes next. Any result of 23 or more starts the next
        // season at week 1.
        GameManager.instance.gameData.week = GameManager.instance.gameData.seasons[GameManager.instance.gameData.season].GetNextWeekOf(GameManager.instance.gameData.week);
        if (GameManager.instance.gameData.week >= 23)
        {
            GameManager.instance.gameData.season++;
            GameManager.instance.gameData.week = 1;
        }
        // A fresh result is created for the new week before the contracts run down and the
        // tournament week reloads.
        GameManager.instance.gameData.weekResult = new WeekResult(GameManager.instance.gameData.week);
        // Staff contracts run down by one week.
        UpdateOneMoreWeek();

        ReloadTournamentWeek();
        UpdateUIsMenu();
        nextWeekPanel.gameObject.SetActive(false);
        tournamentResultPanel.gameObject.SetActive(false);

        // The scoreboard update and the save happen only after the 1.5 second wait in UpdateTmp.
        StartCoroutine(UpdateTmp());
    }

    IEnumerator UpdateTmp()
    {
        yield return new WaitForSeconds(1.5f);

        GameManager.instance.UpdateScoreboardOnRankingChangeAfterWeek();
        GameManager.instance.SaveGameData();
    }

    public void UpdateTacticPanel()
    {
        // Only cards from index maxNumCardDesk upward are turned on, and children below that index
        // are left as they are.
        for (int k = GameManager.instance.maxNumCardDesk; k < tacticsDesk.transform.childCount; k++)
        {
            tacticsDesk.transform.GetChild(k).gameObject.SetActive(true);
            // Calls Start directly on the TacticCard at child 5 of each card to run its setup
            // again.
            tacticsDesk.transform.GetChild(k).gameObject.transform.GetChild(5).GetComponent<TacticCard>().Start();
        }
    }
    public void AnimateToStartingPosition()
    {
        StartCoroutine(ToStartCo());
    }
    IEnumerator ToStartCo()
    {
        Vector3 tmpRefVelocity = Vector3.zero;
        // The card is moved under the template's parent for a moment, only to read its
        // localPosition in that parent's space. Its parent and sibling index are then restored, so
        // the deck order does not change.
        int Tmp = firstCardDraged.transform.GetSiblingIndex();
        Transform tmpParent = firstCardDraged.transform.parent;
        firstCardDraged.transform.SetParent(tacticTemplate.transform.parent);
        Vector3 newPos = firstCardDraged.transform.localPosition;

        firstCardDraged.transform.SetParent(tmpParent);
        firstCardDraged.transform.SetSiblingIndex(Tmp);
        tacticTemplate.transform.GetComponent<RectTransform>().sizeDelta = firstCardDraged.GetComponent<RectTransform>().sizeDelta;
        // SmoothDamp with a 0.2 second smoothing time moves the template until it is within 0.1
        // units. The frame wait comes before the first move, so the template appears one frame
        // late.
        while (Vector3.Distance(tacticTemplate.transform.localPosition, newPos) > 0.1f)
        {
            yield return new WaitForEndOfFrame();
            tacticTemplate.gameObject.SetActive(true);
            tacticTemplate.transform.localPosition = Vector3.SmoothDamp(tacticTemplate.transform.localPosition,
             newPos, ref tmpRefVelocity, 0.2f);
        }
        tacticTemplate.gameObject.SetActive(false);
        // Alpha is set back to 1 once the template has reached the card and is hidden.
        firstCardDraged.GetComponent<CanvasGroup>().alpha = 1;
    }
    public void CloseUpdateLicences()
    {
        updateLicencesPanel.gameObject.SetActive(false);
        isUpdateLicences = false;
    }

    public void UpdateGoldCash()
    {
        goldTxt.text = GameManager.instance.gameData.gold.ToString();
        cashTxt.text = GameManager.instance.gameData.cash.ToString();
        EventController2.instance.goldInTrain.text = GameManager.instance.gameData.gold.ToString();
        EventController2.instance.cashInTrain.text = GameManager.instance.gameData.cash.ToString();
        EventController2.instance.cashIn1vs1.text = GameManager.instance.gameData.cash.ToString();
        EventController2.instance.trainingPassMenu.text = GameManager.instance.gameData.trainingPass.ToString() + "/" + GameManager.instance.maxTrainingPass;
        // The refill cost is 20 gold per missing pass, for example max 5 and current 2 cost 60.
        EventController2.instance.goldToRefillPassShop.text = ((-GameManager.instance.gameData.trainingPass + GameManager.instance.maxTrainingPass) * 20).ToString();
        EventController2.instance.trainPassClubTxt.text = GameManager.instance.gameData.trainingPass.ToString() + "/" + GameManager.instance.maxTrainingPass;
        // Copies the menu text, so it must run after trainingPassMenu has been set.
        EventController3.instance.trainingPassShopTxt.text = EventController2.instance.trainingPassMenu.text;



        // An mmr of -1 is shown as "---" and not as a number.
        if (GameManager.instance.gameData.mmr == -1)
        {
            mmrMenuTxt.text = "---";
        }
        else
        {
            mmrMenuTxt.text = GameManager.instance.gameData.mmr.ToString();

        }

    }
    public void UpdateTrophy()
    {


        // Writes mmr to both texts without the -1 check, so a value of -1 shows as "-1".
        mmrMenuTxt.text = GameManager.instance.gameData.mmr.ToString();
        mmrTxt.text = GameManager.instance.gameData.mmr.ToString();
    }
    public void UpdateUIsMenu()
    {
        Debug.Log("2r");

        Debug.Log((int)GameManager.instance.gameData.myCountry + " xxx " + Generation.instance.countrySprites.Length);
        goldTxt.text = GameManager.instance.gameData.gold.ToString();
        cashTxt.text = GameManager.instance.gameData.cash.ToString();
        EventController2.instance.goldInTrain.text = GameManager.instance.gameData.gold.ToString();
        EventController2.instance.cashInTrain.text = GameManager.instance.gameData.cash.ToString();
        EventController2.instance.cashIn1vs1.text = GameManager.instance.gameData.cash.ToString();
        // The rating is shown at one tenth with one decimal, for example 1234 shows as "123.4".
        tennisLevelTxt.text = (GameManager.instance.MyRating() * 0.1f).ToString("0.0");
        levelTxt.text = GameManager.instance.gameData.expLevel.ToString();
        energyTxt.text = GameManager.instance.gameData.energy.ToString("0") + "/100";
        // The bar width is energy / 100, for example 75 gives 0.75, so it expects energy between 0
        // and 100.
        energyTxt.transform.parent.GetChild(0).localScale = new Vector3(GameManager.instance.gameData.energy * 0.01f, 1, 1);

        rankMenuTxt.text = GameManager.instance.gameData.myRank.ToString();
        if (GameManager.instance.gameData.mmr == -1)
        {
            mmrMenuTxt.text = "---";
        }
        else
        {
            mmrMenuTxt.text = GameManager.instance.gameData.mmr.ToString();
        }

        // countrySprites is indexed by the integer value of myCountry, so it needs an entry for
        // every country value.
        infoMenu.transform.GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[(int)GameManager.instance.gameData.myCountry];
        infoMenu.transform.GetChild(1).GetComponent<Text>().text = FormatName(GameManager.instance.gameData.myName);
        EventController3.instance.playerProfileTxt.text = "PLAYER PROFILE - " + GameManager.instance.ColorText(GameManager.instance.codeVersion, GameManager.instance.gameData.myNickName);

        Debug.Log("3r");


        // amountExpPerLevel is indexed with expLevel - 1, so levels count from 1 and level 0 would
        // be out of range.
        expBar.transform.GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.currentExp.ToString() + "/" + Generation.instance.amountExpPerLevel[GameManager.instance.gameData.expLevel - 1].ToString();

        expTxt.text = GameManager.instance.gameData.expLevel.ToString();
        spriteCountryMenu.sprite = Generation.instance.countrySprites[(int)GameManager.instance.gameData.myCountry];


        // The bar fills at a rating of 2500, for example 1250 fills half.
        tennisLevelBarInProfile.transform.GetChild(0).transform.localScale = new Vector3(GameManager.instance.MyRating() / 2500f, 1, 1);
        // Multiplying by 1f makes the division floating point, for example 30 of 120 exp gives
        // 0.25 instead of 0.
        expBarInProfile.transform.GetChild(0).transform.localScale = new Vector3(GameManager.instance.gameData.currentExp * 1f / Generation.instance.amountExpPerLevel[GameManager.instance.gameData.expLevel - 1], 1, 1);
        expBarInProfile.transform.GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.currentExp.ToString() + "/" + Generation.instance.amountExpPerLevel[GameManager.instance.gameData.expLevel - 1].ToString();
        tennisLevelBarInProfile.transform.GetChild(1).GetComponent<Text>().text = (GameManager.instance.MyRating() * 0.1f).ToString("0.0");

        Debug.Log("55r");
        EventController3.instance.UpdateLoginFacebook();


        Debug.Log("6r");
        seasonWeekTxt.text = "Season " + GameManager.instance.gameData.season + " Week " + GameManager.instance.gameData.week;


        Debug.Log("7r");
        nameOnProfileTxt.text = FormatName(GameManager.instance.gameData.myName);
        countryOnProfile.sprite = Generation.instance.countrySprites[(int)GameManager.instance.gameData.myCountry];

        // Age starts at 16 in season 1 and goes up one per season, for example season 3 shows 18.
        yearsOld.text = (16 + GameManager.instance.gameData.season - 1).ToString() + " years old";
        mainedHandTxt.text = FormatFromEnum(GameManager.instance.gameData.mainHand.ToString()) + "-Handed";
        playingStyleTxt.text = FormatFromEnum(GameManager.instance.gameData.playingStyle.ToString());
        // The last and second-to-last children of yearsOld's parent take the rank and the level,
        // so their order in that parent matters.
        yearsOld.transform.parent.GetChild(yearsOld.transform.parent.childCount - 1).GetComponent<Text>().text = GameManager.instance.gameData.myRank.ToString();
        yearsOld.transform.parent.GetChild(yearsOld.transform.parent.childCount - 2).GetComponent<Text>().text = "Level " + GameManager.instance.gameData.expLevel.ToString();
        EventController2.instance.UpdateProfilePanel();
        Debug.Log("82r");
        tableTennisLevelTxt.text = (GameManager.instance.MyRating() * 0.1f).ToString("0.0");
        rankMTTFTxt.text = GameManager.instance.gameData.myRank.ToString();
        // Unlike mmrMenuTxt, this text gets no -1 check.
        mmrTxt.text = GameManager.instance.gameData.mmr.ToString();



        UpdateMissionMenu();
    }

    public string FormatSimpleEnumString(string s)
    {
        // s[0] throws on an empty string. Each ASCII capital after the first character gets a
        // space before it, for example "RightHanded" becomes "Right Handed" and "ABc" becomes "A
        // Bc".
        string txt = s[0].ToString();
        for (int i = 1; i < s.Length; i++)
        {
            if (s[i] >= 'A' && s[i] <= 'Z')
            {
                txt += (" " + s[i].ToString());
                continue;
            }
            txt += s[i].ToString();
        }

        return txt;
    }

}
