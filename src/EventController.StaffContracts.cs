/*
 * Manages tactic unlocking, the staff hiring list, contract extension and termination pricing,
 * paid negotiation, the tournament week panels, and the loading-screen coroutines that lead into a
 * match. Contract prices are held in the shared fields extendMoney and terminalMoney.
 * ExtendContract, TerminalContract and CalculateExtendAndTerminalContractMoney fill them in, and
 * ExtendPress and TerminalPress charge them, so a price must be computed before its press handler
 * runs. Most staff actions act on referToStaffPressed and indexInfoStaffPressed, which are set
 * elsewhere. A match starts along Play2 or PlayRematchWithGold into Play, which hides the menus,
 * loads the gameplay UI and ends in LoadingInGamePlay and GamePlayController.StartGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using System;

public partial class EventController : MonoBehaviour
{
  
    /// <summary>
    /// Scans every tactic, skipping ones already unlocked, and unlocks a tactic once each of its
    /// two training requirements is either None or met. A requirement is met when the player's
    /// practice level for that training type is strictly greater than the required level. For
    /// example, with required1TrainLevel 3, a practice level of 3 does not unlock the tactic and 4
    /// does. Both unlockedTactic and justUnlockTactics are set, so newly unlocked tactics can be
    /// flagged separately; both arrays must be at least as long as tactics.
    /// </summary>
    public void CheckForUnlockTactic()
    {
        for (int i = 0; i < Generation.instance.tactics.Length; i++)
        {
            if (GameManager.instance.gameData.unlockedTactic[i])
            {
                continue;
            }
            if (Generation.instance.tactics[i].requireTrain1 == TrainType.None || GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[i].requireTrain1] > Generation.instance.tactics[i].required1TrainLevel)
            {
                if (Generation.instance.tactics[i].requireTrain2 == TrainType.None || GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[i].requireTrain2] > Generation.instance.tactics[i].required2TrainLevel)
                {
                    GameManager.instance.gameData.justUnlockTactics[i] = true;
                    GameManager.instance.gameData.unlockedTactic[i] = true;
                }
            }
        }
    }
    /// <summary>
    /// Activates the panel's parent container, then sets the index before UpdateInfo so the card
    /// reads the chosen tactic.
    /// </summary>
    public void ShowInfoCard(int i)
    {
        tacticInfoPanel.transform.parent.gameObject.SetActive(true);
        tacticInfoPanel.GetComponent<TacticInfo>().index = i;
        tacticInfoPanel.GetComponent<TacticInfo>().UpdateInfo();
    }
    /// <summary>
    /// Each non-null slot on player 1's tactic bar has its TacticCard, found at child 5 of the
    /// slot, run its timed deactivation; null slots are skipped.
    /// </summary>
    public void SetDeactiveTacticsFor3Second()
    {
        foreach (GameObject temp in ActiveTacticController.instance.p1TacticsOnBar)
        {
            if (temp != null)
            {
                temp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().RunDeactiveFor3Second();
            }
        }
    }
    /// <summary>
    /// The bar size is checked after the 0.75 second wait, so cards added during the delay count
    /// toward the limit of 4.
    /// </summary>
    public IEnumerator WithDrawACard()
    {
        yield return new WaitForSeconds(0.75f);
        if (ActiveTacticController.instance.p1TacticsOnBar.Count < 4)
        {
            ActiveTacticController.instance.MeWithdrawACard();
        }
    }
    public void UpdateUI()
    {
    }
    public void UpdateEquipped()
    {
        StartCoroutine(UpdateEquippedCR());
    }
    /// <summary>
    /// Calls PlayCardNumberOfTime with 2 only while the tactic panel or the vs panel is visible. It
    /// then restarts each desk card from index maxNumCardDesk onward, one per frame. If
    /// maxNumCardDesk is at least the child count, no card is touched.
    /// </summary>
    public IEnumerator UpdateEquippedCR()
    {
        if (tacticPanel.activeInHierarchy || EventController2.instance.vsPanel.activeInHierarchy)
        {
            GameManager.instance.PlayCardNumberOfTime(2);
        }

        for (int i = GameManager.instance.maxNumCardDesk; i < tacticsDesk.transform.childCount; i++)
        {
            // Toggling the card off and on again restarts its components before the Init animation
            // and the explicit Start call reset it.
            tacticsDesk.transform.GetChild(i).gameObject.SetActive(false);
            tacticsDesk.transform.GetChild(i).gameObject.SetActive(true);
            tacticsDesk.transform.GetChild(i).gameObject.transform.GetChild(5).GetComponent<Animator>().Play("Init");
            tacticsDesk.transform.GetChild(i).gameObject.transform.GetChild(5).GetComponent<TacticCard>().Start();
            yield return null;
        }
    }
    public void UpdateTacticContentPanelStartingGame()
    {
   
    }
    /// <summary>
    /// Resets the scroll position, hides every week panel with its y offset zeroed, then shows only
    /// the panel for the current week. Week is 1-based, so week 1 shows child 0, and week must lie
    /// between 1 and the child count. Each TournamentEventDetail under the shown panel has Start
    /// called again to refresh its contents.
    /// </summary>
    public void ReloadTournamentWeek()
    {
        Debug.Log("RELOADED WEEKS PANEL");
        tournamentWeekPanels.transform.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        for(int i = 0; i < tournamentWeekPanels.transform.childCount; i++)
        {
            tournamentWeekPanels.transform.GetChild(i).gameObject.SetActive(false);
            tournamentWeekPanels.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2(tournamentWeekPanels.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition.x, 0);

        }
        tournamentWeekPanels.transform.GetChild(GameManager.instance.gameData.week - 1).gameObject.SetActive(true);
        for(int i = 0; i < tournamentWeekPanels.transform.GetChild(GameManager.instance.gameData.week - 1).childCount; i++)
        {
            tournamentWeekPanels.transform.GetChild(GameManager.instance.gameData.week - 1).GetChild(i).GetComponent<TournamentEventDetail>().Start();
        }


        // At week 22 with a rank above 8, the season advances and the week resets to 1, and the
        // method calls itself to show week 1. That second call stops because the week is no longer
        // 22.
        if (GameManager.instance.gameData.week == 22)
        {
            if (GameManager.instance.gameData.myRank > 8)
            {
                GameManager.instance.gameData.season += 1;
                GameManager.instance.gameData.week = 1;
                ReloadTournamentWeek();
            }
        }
    }
    public void Hire()
    {
    }
    
    public void OnEnable()
    {
        
    }
    public void OnDisable()
    {
      
    }
    /// <summary>
    /// Opens the hiring panel listing one-star staff of the current staffType, then runs the hiring
    /// notice check for that type.
    /// </summary>
    public void AddStaffPress()
    {
        instance.addStaffPanel.gameObject.SetActive(true);
        RefreshStaffOnHiring(1);
        HiringNoticing.instance.CheckHiringNoticingLevel(staffType);

    }
    /// <summary>
    /// Collects every staff index among the first 75 entries whose type is staffType and whose star
    /// enum plus one equals STAR; the enum counts from zero, so STAR 1 matches star value 0. Staff
    /// already hired or in negotiation are excluded. The rows are then rebuilt from the template at
    /// child 0, and with no matches the content height becomes 0 and no rows are made.
    /// </summary>
    public void RefreshStaffOnHiring(int STAR) // truyen vao cac staff dang hirable
    {
        
        int num = 0;
        LinkedList<int> index = new LinkedList<int>();
        // Calculate: 
        for(int i = 0; i < 75; i++)
        {
            if (Generation.instance.staffs[i].type == staffType && (int)Generation.instance.staffs[i].star + 1== STAR && !GameManager.instance.gameData.isOnNegotiating[i] && !GameManager.instance.gameData.isHiredStaff[i])
            {
                num++;
                // AddFirst reverses the scan order, so rows are listed from the highest staff
                // index down.
                index.AddFirst(i);
            }
        }

        // Delete
        while(addStaffPanelContent.transform.childCount > 1)
        {
            // DestroyImmediate removes the child at once, so childCount drops and the loop ends; a
            // deferred Destroy would leave the count unchanged within this frame.
            DestroyImmediate(addStaffPanelContent.transform.GetChild(1).gameObject);
        }
        float distance = addStaffPanelContent.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.y;
        // Content height is one template height per row, so a scroll view fits all rows exactly.
        addStaffPanelContent.GetComponent<RectTransform>().sizeDelta = new Vector2(addStaffPanelContent.GetComponent<RectTransform>().sizeDelta.x, distance * num);
        for (int i = 1; i <= num; i++)
        {
            
            GameObject horizontal = Instantiate(addStaffPanelContent.transform.GetChild(0).gameObject, addStaffPanelContent.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D, addStaffPanelContent.transform.GetChild(0).GetComponent<RectTransform>().rotation);
            horizontal.GetComponent<RectTransform>().SetParent(addStaffPanelContent.transform);
            horizontal.GetComponent<RectTransform>().offsetMin = addStaffPanelContent.transform.GetChild(0).GetComponent<RectTransform>().offsetMin;
            horizontal.GetComponent<RectTransform>().offsetMax = addStaffPanelContent.transform.GetChild(0).GetComponent<RectTransform>().offsetMax;
            horizontal.GetComponent<RectTransform>().localScale = addStaffPanelContent.transform.GetChild(0).GetComponent<RectTransform>().localScale;
            // Row i is centred at -(i-1)*distance - distance/2; with distance 100, row 3 sits at y
            // = -250.
            horizontal.GetComponent<RectTransform>().anchoredPosition = new Vector2(horizontal.GetComponent<RectTransform>().anchoredPosition.x, -distance * (i - 1) - distance / 2);
            // Each row takes the front of the list, which is then removed, so the rows consume the
            // indices in list order.
            horizontal.GetComponent<HiringStaff>().index = index.First.Value;
            index.RemoveFirst();
            horizontal.GetComponent<HiringStaff>().PreUpdate();
            horizontal.GetComponent<HiringStaff>().UpdateHiring();
        }
        
    }
    /// <summary>
    /// Prices both contract changes for referToStaffPressed at twice the weekly rate, where the
    /// weekly rate is hireMoney divided by contractDuration as a float. Termination pays for the
    /// remaining weeks and extension for the weeks already used. With hireMoney 1000, duration 10
    /// and 4 weeks left, the rate is 100, so termination costs 800 and extension 1200; the int
    /// casts truncate fractions.
    /// </summary>
    public void CalculateExtendAndTerminalContractMoney()
    {
        int indx = referToStaffPressed.index;
        float value = Generation.instance.staffs[indx].hireMoney * 1f / Generation.instance.staffs[indx].contractDuration;
        int remainTime = GameManager.instance.gameData.remainingContractWeek[indx];
        terminalMoney = (int)(remainTime * 2 * value);
        value = Generation.instance.staffs[indx].hireMoney * 1f / Generation.instance.staffs[indx].contractDuration;
        int d = Generation.instance.staffs[indx].contractDuration - GameManager.instance.gameData.remainingContractWeek[indx];
        extendMoney = (int)(d * 2 * value);

    }
    public void WatchVideoToReduceTimeNegotiating()
    {
       
    }
    /// <summary>
    /// Opens the termination panel and tags its ContractModify with type 2 and the staff index. The
    /// price uses the same formula as CalculateExtendAndTerminalContractMoney, but for indx rather
    /// than referToStaffPressed. terminalMoney is set before UpdateModify so the panel shows the
    /// fresh price.
    /// </summary>
    public void TerminalContract(int indx)
    {
        terminalContractPanel.gameObject.SetActive(true);
        terminalContractPanel.gameObject.SetActive(true);
        terminalContractPanel.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetComponent<ContractModify>().type = 2;
        terminalContractPanel.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetComponent<ContractModify>().index = indx;

        float value = Generation.instance.staffs[indx].hireMoney * 1f / Generation.instance.staffs[indx].contractDuration;
        int remainTime = GameManager.instance.gameData.remainingContractWeek[indx];
        terminalMoney = (int)(remainTime * 2 * value);
        terminalContractPanel.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetComponent<ContractModify>().UpdateModify();
    }
    /// <summary>
    /// Same as TerminalContract but for extension with type 1. Here the charge covers the weeks
    /// already used, so a staff member with a full contract left gets extendMoney 0.
    /// </summary>
    public void ExtendContract(int indx)
    {
        extendContractPanel.gameObject.SetActive(true);
        extendContractPanel.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetComponent<ContractModify>().type = 1;
        extendContractPanel.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetComponent<ContractModify>().index = indx;

        float value = Generation.instance.staffs[indx].hireMoney * 1f / Generation.instance.staffs[indx].contractDuration;
        int d = Generation.instance.staffs[indx].contractDuration - GameManager.instance.gameData.remainingContractWeek[indx];
        extendMoney = (int)(d * 2 * value);
        extendContractPanel.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetComponent<ContractModify>().UpdateModify();

    }
    /// <summary>
    /// Spends gold equal to goldReduceNegotiating to finish a negotiation at once. With too little
    /// gold, the shop prompt opens and the info panel stays open. The cost comes from
    /// indexInfoStaffPressed, but FinishNegotiating runs on referToStaffPressed, so both must point
    /// at the same staff member.
    /// </summary>
    public void CompleteNegotiating()
    {
        if(Generation.instance.staffs[indexInfoStaffPressed].goldReduceNegotiating > GameManager.instance.gameData.gold)
        {
            gotoShopPanel.gameObject.SetActive(true);
            return;
        }
        infoStaffPanel.gameObject.SetActive(false);
        GameManager.instance.gameData.gold -= Generation.instance.staffs[indexInfoStaffPressed].goldReduceNegotiating;
        referToStaffPressed.FinishNegotiating();
    }
    /// <summary>
    /// A zero price, meaning no weeks have been used yet, does nothing. Otherwise cash is checked,
    /// deducted, and the remaining weeks reset to the full contractDuration. extendMoney is
    /// whatever the last ExtendContract or CalculateExtendAndTerminalContractMoney call left.
    /// </summary>
    public void ExtendPress()
    {
        if (extendMoney == 0)
        {
            return;
        }
        
        if (GameManager.instance.gameData.cash < extendMoney)
        {
            gotoShopPanel.gameObject.SetActive(true);
            return;
        }
        GameManager.instance.gameData.cash -= extendMoney;
        extendContractPanel.gameObject.SetActive(false);
        infoStaffPanel.gameObject.SetActive(false);
        // The timestamp is stored as a UTC file time, counted in 100-nanosecond ticks since 1601.
        GameManager.instance.gameData.previousLoginTime = DateTime.UtcNow.ToFileTimeUtc();
        GameManager.instance.gameData.remainingContractWeek[referToStaffPressed.index] = Generation.instance.staffs[referToStaffPressed.index].contractDuration;
        // The hired list panel is found four parents above the pressed row and redrawn so the new
        // contract length shows.
        referToStaffPressed.gameObject.transform.parent.parent.parent.parent.GetComponent<UpdatePanelHired>().UpdatePanelContent();
    }
    /// <summary>
    /// There is no zero check here, so a price of 0 passes the cash test and termination goes
    /// ahead. The staff member's hired and negotiating flags are both cleared before the row
    /// recomputes the staff levels and the hired panel is redrawn.
    /// </summary>
    public void TerminalPress()
    {
        if (GameManager.instance.gameData.cash < terminalMoney)
        {
            gotoShopPanel.gameObject.SetActive(true);
            return;
        }
        GameManager.instance.gameData.cash -= terminalMoney;
        terminalContractPanel.gameObject.SetActive(false);
        infoStaffPanel.gameObject.SetActive(false);
        GameManager.instance.gameData.isHiredStaff[referToStaffPressed.index] = false;
        GameManager.instance.gameData.isOnNegotiating[referToStaffPressed.index] = false;
        referToStaffPressed.UpdateMaxStaffLevel();

        GameManager.instance.gameData.previousLoginTime = DateTime.UtcNow.ToFileTimeUtc();
        referToStaffPressed.gameObject.transform.parent.parent.parent.parent.GetComponent<UpdatePanelHired>().UpdatePanelContent();

    }
    /// <summary>
    /// For each of the 5 staff types, stored as type enum values 0 to 4, records the highest star
    /// enum plus one among hired staff of that type, or 0 when none are hired. For example, hired
    /// staff of type 2 with star values 1 and 3 give staff[2] = 4. TrainingNoticing.Start is then
    /// rerun so its notices reflect the new levels.
    /// </summary>
    public void UpdateMaxStaffLevel()
    {
        for(int i = 0; i < 5; i++)
        {
            GameManager.instance.gameData.staff[i] = 0;
            for(int j = 0; j < Generation.instance.staffs.Length; j++)
            {
                if(GameManager.instance.gameData.isHiredStaff[j] && (int)Generation.instance.staffs[j].type == i)
                {
                    GameManager.instance.gameData.staff[i] = Mathf.Max(GameManager.instance.gameData.staff[i], (int)Generation.instance.staffs[j].star + 1);
                }
            }
        }
        TrainingNoticing.instance.Start();
    }
    /// <summary>
    /// Opens the club chat when the player belongs to a club, otherwise the international chat.
    /// </summary>
    public void GoToChat()
    {
        if (GameManager.instance.gameData.isInChatClub)
        {
            ChatToClub();
            return;
        }
        ChatToInternational();
    }
    public void SaveTime()
    {
        GameManager.instance.gameData.previousLoginTime = DateTime.UtcNow.ToFileTimeUtc();
    }
    public void PractisePanelPressed()
    {
    }
    /// <summary>
    /// Maps 1 to 4 to words; any other value, including 0, negatives and numbers above 5, gives
    /// "five".
    /// </summary>
    public string ToStringStar(int i)
    {
        if (i == 1) return "one";
        if (i == 2) return "two";
        if (i == 3) return "three";
        if (i == 4) return "four";
        return "five";
    }
    /// <summary>
    /// Rebuilds the staff info content from two templates, child 0 and child 1, deleting any
    /// earlier copies first. The templates are activated before cloning so that the clones, which
    /// copy the active state, start visible. With num fixed at 1, the clone of child 1 becomes
    /// child 2 and the clone of child 0 becomes child 3. Both clones copy index, time and
    /// isNegotiating from the pressed row before UpdateHiring.
    /// </summary>
    public void InfoStaffPanelPressed()
    {
        infoStaffPanel.gameObject.SetActive(true);
        
        GameObject content = infoStaffPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;
        content.transform.GetChild(0).gameObject.SetActive(true);
        content.transform.GetChild(1).gameObject.SetActive(true);
        while (content.transform.childCount > 2)
        {
            DestroyImmediate(content.transform.GetChild(2).gameObject);
        }
        float distanceChoose = content.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.y;
        float distance = content.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta.y;
        int num = 1;
        // Height is one choose-row height since num is 1.
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x, distanceChoose * num);
        for (int i = 1; i <= num; i++)
        {
            
            GameObject horizontal = Instantiate(content.transform.GetChild(1).gameObject, content.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition3D, content.transform.GetChild(1).GetComponent<RectTransform>().rotation);
            horizontal.GetComponent<RectTransform>().SetParent(content.transform);
            horizontal.GetComponent<RectTransform>().offsetMin = content.transform.GetChild(1).GetComponent<RectTransform>().offsetMin;
            horizontal.GetComponent<RectTransform>().offsetMax = content.transform.GetChild(1).GetComponent<RectTransform>().offsetMax;
            horizontal.GetComponent<RectTransform>().localScale = content.transform.GetChild(1).GetComponent<RectTransform>().localScale;
            horizontal.GetComponent<RectTransform>().anchoredPosition = new Vector2(horizontal.GetComponent<RectTransform>().anchoredPosition.x, -distance * (i - 1) - distance / 2);
            horizontal.GetComponent<HiringStaff>().index = indexInfoStaffPressed;
            horizontal.GetComponent<HiringStaff>().time = referToStaffPressed.time;
            horizontal.GetComponent<HiringStaff>().isNegotiating = referToStaffPressed.isNegotiating;
            horizontal.GetComponent<HiringStaff>().UpdateHiring();

            horizontal = Instantiate(content.transform.GetChild(0).gameObject, content.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D, content.transform.GetChild(0).GetComponent<RectTransform>().rotation);
            horizontal.GetComponent<RectTransform>().SetParent(content.transform);
            horizontal.GetComponent<RectTransform>().offsetMin = content.transform.GetChild(0).GetComponent<RectTransform>().offsetMin;
            horizontal.GetComponent<RectTransform>().offsetMax = content.transform.GetChild(0).GetComponent<RectTransform>().offsetMax;
            horizontal.GetComponent<RectTransform>().localScale = content.transform.GetChild(0).GetComponent<RectTransform>().localScale;
            horizontal.GetComponent<RectTransform>().anchoredPosition = new Vector2(horizontal.GetComponent<RectTransform>().anchoredPosition.x, -distanceChoose * (i - 1) - distanceChoose / 2);
            horizontal.GetComponent<HiringStaff>().index = indexInfoStaffPressed;
            horizontal.GetComponent<HiringStaff>().time = referToStaffPressed.time;
            horizontal.GetComponent<HiringStaff>().isNegotiating = referToStaffPressed.isNegotiating;
            horizontal.GetComponent<HiringStaff>().UpdateHiring();

            // For a hired staff member who is not negotiating, child 3 is hidden and both contract
            // prices are written into child 2. The prices are computed first because they are read
            // from referToStaffPressed into the shared fields.
            if (!horizontal.GetComponent<HiringStaff>().isNegotiating)
            {
                content.transform.GetChild(3).gameObject.SetActive(false);
                // 27 o: extend
                // 28 o:Terminal
                CalculateExtendAndTerminalContractMoney();
                content.transform.GetChild(2).GetChild(27).GetChild(3).GetComponent<Text>().text = extendMoney.ToString();
                content.transform.GetChild(2).GetChild(28).GetChild(3).GetComponent<Text>().text = terminalMoney.ToString();
            }
        }


    }
    /// <summary>
    /// Selects the loading background for the tournament surface; a surface other than the four
    /// listed leaves the previous sprite. It hides the staged children, then toggles the panel off
    /// and on to restart it. The top bar and the 1v1 panel or tournament map are shown underneath.
    /// Parts are then revealed on a timer until the panel hides after about 3 seconds plus
    /// z1OutRandom and z2OutRandom.
    /// </summary>
    IEnumerator LoadingPanelOut()
    {
        if (GameManager.instance.gameData.tournament.surface == Surface.Clay)
            loadingPanel2.GetComponent<Image>().sprite = clayLoadBg;
        if (GameManager.instance.gameData.tournament.surface == Surface.Grass)
            loadingPanel2.GetComponent<Image>().sprite = grassLoadBg;
        if (GameManager.instance.gameData.tournament.surface == Surface.Hard)
            loadingPanel2.GetComponent<Image>().sprite = hardLoadBg;
        if(GameManager.instance.gameData.tournament.surface == Surface.Indoor)
            loadingPanel2.GetComponent<Image>().sprite = indoorLoadBg;

        loadingPanel2.transform.GetChild(0).gameObject.SetActive(false);
        loadingPanel2.transform.GetChild(1).gameObject.SetActive(false);
        loadingPanel2.transform.GetChild(4).gameObject.SetActive(false);
        loadingPanel2.transform.GetChild(7).gameObject.SetActive(false);
        loadingPanel2.transform.GetChild(8).gameObject.SetActive(false);
        loadingPanel2.transform.GetChild(9).gameObject.SetActive(false);
        loadingPanel2.gameObject.SetActive(false);
        loadingPanel2.gameObject.SetActive(true);
        TopBarBottomButtons.gameObject.SetActive(true);

       if(isOn1vs1)
            panel1vs1.gameObject.SetActive(true);
        else
            mapTournament.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);

        // The defeat and reward panels close only after the first second, while the loading panel
        // already covers them.
        defeatPanel.gameObject.SetActive(false);
        randomRewardPanel.gameObject.SetActive(false);

        loadingPanel2.transform.GetChild(0).gameObject.SetActive(true);
        loadingPanel2.transform.GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        loadingPanel2.transform.GetChild(7).gameObject.SetActive(true);
        yield return new WaitForSeconds(z1OutRandom);

        loadingPanel2.transform.GetChild(8).gameObject.SetActive(true);
        loadingPanel2.transform.GetChild(9).gameObject.SetActive(true);
        yield return new WaitForSeconds(z2OutRandom);
        loadingPanel2.gameObject.SetActive(false);
    }
    /// <summary>
    /// Hides the tournament header, scoreboard and bottom bar, and shows the in-game panel. It
    /// hides child 1 of vsPanel in both modes. Avatars are arranged before StartGame so the match
    /// starts with the opponents' looks in place.
    /// </summary>
    public void LoadingInGamePlay()
    {
        headerTournament.gameObject.SetActive(false);
        inGamePanel.gameObject.SetActive(true);
        scoreboard.gameObject.SetActive(false);
        bottomBar.gameObject.SetActive(false);

        if (GameManager.instance.gameMode == GameMode.Normal)
            instance.vsPanel.transform.GetChild(1).gameObject.SetActive(false);
        else
            instance.vsPanel.transform.GetChild(1).gameObject.SetActive(false);
      

        GameManager.instance.ArangeAvatarPlayers();
        GamePlayController.instance.StartGame();

    }
    /// <summary>
    /// Only calls PlayPos and waits 0.1 seconds.
    /// </summary>
    public IEnumerator LoadingPanelOutMultiplayer()
    {

        SoundController.instance.PlayPos();
        yield return new WaitForSeconds(0.1f);
    }
    /// <summary>
    /// Runs the pre-match loading screen for about 6.2 seconds in all: 0.2, 2, 0.5, 2, 0.5 and 1
    /// second waits. It hides the menus, sets the surface background, and shows the tournament
    /// header except in multiplayer. An AutoLoad child and a second child are revealed on the way.
    /// It ends by starting the header icon's move and fading the panel out.
    /// </summary>
    IEnumerator LoadingNormalGameCR()
    {
		headerTournament.gameObject.SetActive(false);
        if (GameManager.instance.gameMode == GameMode.Multiplayer)
            headerTournament.gameObject.SetActive(false);


        loadingPanel.gameObject.SetActive(true);
        loadingPanel.transform.GetChild(4).gameObject.SetActive(false);


		TopBarBottomButtons.gameObject.SetActive(false);
        mapTournament.gameObject.SetActive(false);
        panel1vs1.gameObject.SetActive(false);

        instance.vsPanel.transform.GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        if (GameManager.instance.gameData.tournament.surface == Surface.Clay)
            loadingPanel.GetComponent<Image>().sprite = clayLoadBg;
        if (GameManager.instance.gameData.tournament.surface == Surface.Grass)
            loadingPanel.GetComponent<Image>().sprite = grassLoadBg;
        if (GameManager.instance.gameData.tournament.surface == Surface.Hard)
            loadingPanel.GetComponent<Image>().sprite = hardLoadBg;
        if (GameManager.instance.gameData.tournament.surface == Surface.Indoor)
            loadingPanel.GetComponent<Image>().sprite = indoorLoadBg;

        loadingPanel.transform.GetChild(0).gameObject.SetActive(true);
        loadingPanel.transform.GetChild(1).gameObject.SetActive(true);
        // The header icon is hidden here so MoveIconTournamentToConnerCo can reveal it over the
        // loading panel's icon later.
        headerTournament.transform.GetChild(6).gameObject.SetActive(false);

		loadingPanel.transform.GetChild(0).gameObject.SetActive(true);
        loadingPanel.transform.GetChild(1).gameObject.SetActive(true);
        loadingPanel.transform.GetChild(4).gameObject.SetActive(false);

        headerTournament.gameObject.SetActive(true);
        if (GameManager.instance.gameMode == GameMode.Multiplayer)
            headerTournament.gameObject.SetActive(false);
        yield return new WaitForSeconds(2f);

        loadingPanel.transform.GetChild(6).gameObject.SetActive(true);
        loadingPanel.transform.GetChild(6).GetComponent<AutoLoad>().ToStart();
        yield return new WaitForSeconds(0.5f);


        loadingPanel.transform.GetChild(5).gameObject.SetActive(true);

        yield return new WaitForSeconds(2f);


        // Child 4 is switched off and on again to restart it.
        loadingPanel.transform.GetChild(4).gameObject.SetActive(false);

        loadingPanel.transform.GetChild(4).gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        loadingPanel.transform.GetChild(5).gameObject.SetActive(false);

        
        loadingPanel.transform.GetChild(6).gameObject.SetActive(false);
        // The coroutine reads loading child 1's position before its first yield, so it must start
        // before child 1 and the panel are hidden.
        StartCoroutine(MoveIconTournamentToConnerCo());
        loadingPanel.transform.GetChild(0).gameObject.SetActive(false);
        loadingPanel.transform.GetChild(1).gameObject.SetActive(false);
        loadingPanel.GetComponent<Animator>().Play("fadeLoadingPanel");

        yield return new WaitForSeconds(1f);

        loadingPanel.gameObject.SetActive(false);

    }
    /// <summary>
    /// Returns gm's local position in tr's space. It reparents gm to tr, keeping its world pose so
    /// localPosition becomes relative to tr. It then restores the old parent and sibling index,
    /// since SetParent appends gm as the last child.
    /// </summary>
    public Vector3 PositionInSpecificTransform(Transform tr, GameObject gm)
    {
        int index = gm.transform.GetSiblingIndex();
        Transform tr1 = gm.transform.parent;
        gm.transform.SetParent(tr);
        Vector3 res = gm.transform.localPosition;
        gm.transform.SetParent(tr1);
        gm.transform.SetSiblingIndex(index);
        return res;
    }
    /// <summary>
    /// Places the header icon (child 6) exactly over the loading panel's icon, matching its
    /// position and size. After 0.5 seconds it eases back to its original local position and unit
    /// scale. The loop stops once within 3 units of the original position, without snapping the
    /// final position or scale.
    /// </summary>
    public IEnumerator MoveIconTournamentToConnerCo()
    {
        headerTournament.transform.GetChild(6).gameObject.SetActive(true);
        Vector3 original = headerTournament.transform.GetChild(6).transform.localPosition;
        loadingPanel.transform.GetChild(1).gameObject.SetActive(false);

        Vector3 inLoadingPanel = PositionInSpecificTransform(headerTournament.transform, loadingPanel.transform.GetChild(1).gameObject);


        headerTournament.transform.GetChild(6).localPosition = inLoadingPanel;
        // The scale ratio is the loading icon's on-screen width over the header icon's width; for
        // example, a 200 wide icon at scale 1.5 over a 100 wide header icon gives 3.
        float ratio = loadingPanel.transform.GetChild(1).GetComponent<RectTransform>().rect.width * loadingPanel.transform.GetChild(1).localScale.x / headerTournament.transform.GetChild(6).GetComponent<RectTransform>().rect.width;
        headerTournament.transform.GetChild(6).localScale = new Vector3(ratio, ratio, ratio);
        yield return new WaitForSeconds(0.5f);

        Vector3 refVelocity = Vector3.zero;
        // Position and scale keep separate velocity references because SmoothDamp stores its
        // running state in them between frames.
        Vector3 refVelocity2 = Vector3.zero;
        while (Vector3.Distance(original, headerTournament.transform.GetChild(6).localPosition) > 3)
        {
            headerTournament.transform.GetChild(6).localPosition = Vector3.SmoothDamp(headerTournament.transform.GetChild(6).localPosition, original, ref refVelocity, 0.15f);
            headerTournament.transform.GetChild(6).localScale = Vector3.SmoothDamp(headerTournament.transform.GetChild(6).localScale, new Vector3(1, 1, 1), ref refVelocity2, 0.15f);
            yield return new WaitForEndOfFrame();
        }
    }
    public void DisableMenuUIs()
    {
		TopBarBottomButtons.gameObject.SetActive(false);
        multiplayerPanel.gameObject.SetActive(false);
        mapTournament.gameObject.SetActive(false);

    }
    /// <summary>
    /// Decodes the opponent's avatar and adjusts the field h by the player's gender. A female
    /// player gets one of five listed values at random. For a male player, h is lowered by one when
    /// it holds one of those five values. The avatar is re-encoded into the saved opponent data
    /// before the match is set up and started.
    /// </summary>
    public void Play()
    {
        SoundController.instance.PlayPlay();
        AvatarInfo curAvaInfo = GameManager.instance.DecodeAvatar(GameManager.instance.gameData.players[GameManager.instance.gameData.opponent].encodedAvatar);
        if(!GameManager.instance.gameData.isMale)
        {
            // Random:
            int rand = UnityEngine.Random.Range(0, 5);
            if (rand == 0) curAvaInfo.h = 5;
            if (rand == 1) curAvaInfo.h = 8;
            if (rand == 2) curAvaInfo.h = 13;
            if (rand == 3) curAvaInfo.h = 19;
            if (rand == 4) curAvaInfo.h = 23;
        }
        else
        {
            if (curAvaInfo.h == 5 || curAvaInfo.h == 13 || curAvaInfo.h == 8 || curAvaInfo.h == 19 || curAvaInfo.h == 23)
                curAvaInfo.h--;
        }
        GameManager.instance.gameData.players[GameManager.instance.gameData.opponent].encodedAvatar = GameManager.instance.EncodeAvatar(curAvaInfo);
        GameManager.instance.gameMode = GameMode.Normal;
        DisableMenuUIs();
        inTournamentPanel.gameObject.SetActive(false);
        // An active tutorial is shut down so its overlays don't remain over the match.
        if (TutorialController.instance.activing)
        {
            TutorialController.instance.DeactiveAll();
        }
        GamePlayController.instance.LoadUIsGameplay();

        LoadingInGamePlay();




    }
    /// <summary>
    /// After 0.5 seconds, hides the scoreboard and both tactic bars and swaps the tournament panel
    /// for the in-game panel.
    /// </summary>
    IEnumerator WaitAbitDeactiveTournament()
    {
        yield return new WaitForSeconds(0.5f);
        scoreboard.gameObject.SetActive(false);
        inGameTacticUsingPanel.gameObject.SetActive(false);
        inGameBarTacticUsingPanelP2.gameObject.SetActive(false);


        inGamePanel.gameObject.SetActive(true);
        inTournamentPanel.gameObject.SetActive(false);


    }
    /// <summary>
    /// A rematch costs 20 gold; exactly 20 is enough. With less, the shop opens and nothing is
    /// deducted. The gold display is refreshed before the match starts.
    /// </summary>
    public void PlayRematchWithGold()
    {
        if (GameManager.instance.gameData.gold < 20)
        {
            instance.OpenShop();
            return;
        }
        GameManager.instance.gameData.gold -= 20;
        instance.UpdateGoldCash();
        Play2();
    }
    /// <summary>
    /// Closes all result panels and the vs panel and loads the gameplay UI. It then hands off to
    /// Play, which calls LoadUIsGameplay again before starting the match.
    /// </summary>
    public void Play2()
    {
        SoundController.instance.PlayPlay();
        defeatPanel.gameObject.SetActive(false);
        losePanel.gameObject.SetActive(false);
        winPanel.gameObject.SetActive(false);
        vsPanel.gameObject.SetActive(false);
        GamePlayController.instance.LoadUIsGameplay();

        scoreboard.gameObject.SetActive(false);
        scoreboard.gameObject.SetActive(false);

        inGameTacticUsingPanel.gameObject.SetActive(false);


        inGamePanel.gameObject.SetActive(true);

        inTournamentPanel.gameObject.SetActive(false);
        Play();
    }
}
