/*
 * Drives a set of menu panels: granting and revealing mission rewards, the PvP refresh panel,
 * switching tactic decks, private messages with claimable gifts, the club create/edit form, club
 * score popups and the mission list. All player values are read and written on
 * GameManager.instance.gameData. Each method that opens a panel appends its matching close method
 * to GameManager.instance.actions, and each close method removes itself from that list.
 * RewardMission lays out the reward slots and then starts AnimateMaterialsCR, which starts
 * MoveRectMaterialsDeltaX whenever a revealed slot falls past the right edge of the view.
 * ViewInfoAndGifeMessage builds the rewards list that Claim later pays out, so Claim depends on
 * that call coming first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.SceneManagement;

// handle events button ui
public partial class EventController2 : MonoBehaviour
{
    /// <summary>
    /// Types 0–3 each pick one mission record. Wins beyond the target carry over, the target grows
    /// and the multiplier rises by 0.5. Example for type 0: currentWin 30, numberMatches 25,
    /// multiply 1 becomes currentWin 5, numberMatches 50, multiply 1.5. Any other type leaves the
    /// summary empty and multiply at 1, but currencies and materials are still granted because the
    /// later check only needs type &lt; 10.
    /// </summary>
    public void RewardMission(int type)
    {

        string summit = "";


        float multiply = 1;
        if (type == 0)
        {
            GameManager.instance.gameData.missionllTour.currentWin -= GameManager.instance.gameData.missionllTour.numberMatches;
            GameManager.instance.gameData.missionllTour.numberMatches += 25;
            // The chained assignment stores the raised multiplier on the mission and in the local
            // at the same time, so the rewards below already use the new value.
            multiply = GameManager.instance.gameData.missionllTour.multiply += 0.5f;
            summit = "Win 50 matches in Wo Tour";
        }
        if (type == 1)
        {
            summit = "Win 50 matches in Arena";
            GameManager.instance.gameData.missionPvP.currentWin -= GameManager.instance.gameData.missionPvP.numberMatches;
            GameManager.instance.gameData.missionPvP.numberMatches += 25;
            multiply = GameManager.instance.gameData.missionPvP.multiply += 0.5f;
        }
        if (type == 2)
        {
            summit = "Win 5 club war matches";
            GameManager.instance.gameData.missionClubWar.currentWin -= GameManager.instance.gameData.missionClubWar.numberMatches;
            GameManager.instance.gameData.missionClubWar.numberMatches += 3;
            // After adding 3, the club war target is moved to the nearest multiple of 5 when it
            // lands one away from one. For example, 8 becomes 11 and then 10; 6 becomes 9 and then
            // 10; 10 becomes 13 and stays there, because a remainder of 3 is left alone.
            if (GameManager.instance.gameData.missionClubWar.numberMatches % 5 == 1)
            {
                GameManager.instance.gameData.missionClubWar.numberMatches--;
            }
            if (GameManager.instance.gameData.missionClubWar.numberMatches % 5 == 4)
            {
                GameManager.instance.gameData.missionClubWar.numberMatches++;
            }
            multiply = GameManager.instance.gameData.missionClubWar.multiply += 0.5f;
        }
        if (type == 3)
        {
            summit = "Win 10 matches against legend tennis coach";
            GameManager.instance.gameData.missionLegendCoach.currentWin -= GameManager.instance.gameData.missionLegendCoach.numberMatches;
            GameManager.instance.gameData.missionLegendCoach.numberMatches += 5;
            multiply = GameManager.instance.gameData.missionLegendCoach.multiply += 0.5f;
        }
        rewardMisstionPanel.gameObject.SetActive(true);
        // The summary text goes into the last child of the panel's first child, so that label must
        // stay last in the hierarchy.
        rewardMisstionPanel.transform.GetChild(0).GetChild(rewardMisstionPanel.transform.GetChild(0).childCount - 1).GetComponent<Text>().text = summit;

        // Puts the scroll content back at its start before the new layout is built.
        contentMaterialReward.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        for (int i = 0; i < contentMaterialReward.transform.childCount; i++)
        {
            contentMaterialReward.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Children 0–2 are the gold, cash and energy slots and child 3 is the material template.
        // Clones left from an earlier call sit at index 4 and above. DestroyImmediate is used
        // because Destroy only runs at the end of the frame, so childCount would never drop and
        // this loop would never end.
        while (contentMaterialReward.transform.childCount > 4)
        {
            DestroyImmediate(contentMaterialReward.transform.GetChild(4).gameObject);
        }


        int numberMaterialReward = 0;

        // Integer Range excludes its upper bound, so this is 3, 4 or 5. It scales both cash and
        // gold below.
        int runMaterial = UnityEngine.Random.Range(3, 6);

        if (type < 10)
        {
            UnityEngine.Random.seed = (DateTime.UtcNow.Millisecond + numberMaterialReward + UnityEngine.Random.Range(0, 1000));
            // 3 to 7 distinct material types are chosen.
            numberMaterialReward = UnityEngine.Random.Range(3, 8);
            // The selection loop below ends only once that many distinct types are found, so the
            // CraftMaterial enum needs at least as many values as can be requested.
            int amountTypeMaterial = Enum.GetValues(typeof(CraftMaterial)).Length;

            //tao them material reward
            float distanceX = contentMaterialReward.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition.x - contentMaterialReward.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x;
            // Clones of the material template are spaced by distanceX, the gap between slots 0 and
            // 1. Example: distanceX 200 and a slot width of 180 place the first clone (i = 1) at x
            // = 4*200 + 90 = 890.
            for (int i = 1; i <= numberMaterialReward; i++)
            {
                var tmpObj = GameManager.instance.InstantiateGameObjectUI(contentMaterialReward.transform.GetChild(3).gameObject);  //gio vang, wo cash ,energy
                // Appending each clone keeps sibling indices in slot order, which the filling loop
                // and the animation both walk by index.
                tmpObj.transform.SetAsLastSibling();
                tmpObj.GetComponent<RectTransform>().anchoredPosition = new Vector2((i + 3) * distanceX + contentMaterialReward.transform.GetChild(0).GetComponent<RectTransform>().rect.width / 2, 0);
            }

            // The content width is the span of all slots plus a third of a gap, but never narrower
            // than the viewport. Example: distanceX 200 with 5 materials gives 200*8 + 66.7 =
            // 1666.7.
            contentMaterialReward.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(Mathf.Max(distanceX * (numberMaterialReward + 3) + distanceX / 3, contentMaterialReward.transform.parent.parent.GetComponent<RectTransform>().rect.width), contentMaterialReward.transform.GetComponent<RectTransform>().sizeDelta.y);

            // Amounts are kept per material type. A zero entry means that type has not been chosen
            // yet.
            int[] materialNumber = new int[amountTypeMaterial];
            for (int i = 0; i < amountTypeMaterial; i++)
            {
                materialNumber[i] = 0;
            }

            // A type that was already chosen is simply drawn again. Each new type gets Range(100,
            // 500) times multiply, truncated. Example: a draw of 300 with multiply 1.5 gives 450.
            while (true)
            {
                if (numberMaterialReward == 0)
                {
                    break;
                }
                UnityEngine.Random.seed = (DateTime.UtcNow.Millisecond + numberMaterialReward + UnityEngine.Random.Range(0, 1000));
                int m = UnityEngine.Random.Range(0, amountTypeMaterial);
                if (materialNumber[m] <= 0)
                {
                    materialNumber[m] = (int)(UnityEngine.Random.Range(100, 500) * multiply);
                    numberMaterialReward--;
                    if (numberMaterialReward == 0)
                    {
                        break;
                    }
                }
            }

            // Chosen materials fill slots from index 3 in enum order, not in the order they were
            // drawn.
            int tmpi = 3;// nguyen lieu tu vi tri nay
            for (int i = 0; i < amountTypeMaterial; i++)
            {
                if (materialNumber[i] > 0)
                {
                    contentMaterialReward.transform.GetChild(tmpi).gameObject.SetActive(true);
                    // index and amountReward are set first, and FromReward is then called on the
                    // same component.
                    contentMaterialReward.transform.GetChild(tmpi).GetChild(0).GetComponent<MaterialUpgrade>().index = i;
                    contentMaterialReward.transform.GetChild(tmpi).GetChild(0).GetComponent<MaterialUpgrade>().amountReward = materialNumber[i];
                    contentMaterialReward.transform.GetChild(tmpi).GetChild(0).GetComponent<MaterialUpgrade>().FromReward();
                    tmpi++;
                }
            }

            // tmpi - 1 is the last filled slot. With 5 materials tmpi ends at 8, so children 0–7
            // (gold, cash, energy and five materials) are revealed.
            StartCoroutine(AnimateMaterialsCR(tmpi - 1));
            // Example: a base of 1000, runMaterial 4 and multiply 1.5 give 6000 cash; a gold base
            // of 30 gives 180. Energy is 2–5 and is not scaled.
            int rewardCash = (int)(UnityEngine.Random.Range(700, 1500) * runMaterial * multiply);
            int rewardGold = (int)(UnityEngine.Random.Range(20, 40) * runMaterial * multiply);
            int rewardEnergy = UnityEngine.Random.Range(2, 6);
            // The currencies are added to gameData right away, before the reveal animation plays.
            GameManager.instance.gameData.gold += rewardGold;
            GameManager.instance.gameData.cash += rewardCash;
            GameManager.instance.gameData.energyBottle += rewardEnergy;
            // Each of the first three slots has its count label at child path 0/0/1, written with
            // an "x" prefix.
            contentMaterialReward.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x" + rewardGold.ToString();
            contentMaterialReward.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x" + rewardCash.ToString();
            contentMaterialReward.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x" + rewardEnergy.ToString();
        }
    }

    /// <summary>
    /// Reveals slots 0..run one at a time. Dragging is turned off while this runs. The delay
    /// between items is 0.55 - 0.015*run, so run = 7 waits 0.445 s per item, and more items reveal
    /// faster.
    /// </summary>
    public IEnumerator AnimateMaterialsCR(int run)
    {
        for (int i = 0; i <= run; i++)
        {
            contentMaterialReward.transform.GetChild(i).gameObject.SetActive(false);

        }
        // The ScrollRect two levels up is turned off so the player can't drag while the view
        // scrolls itself. It is turned back on after the last item.
        contentMaterialReward.transform.parent.parent.GetComponent<ScrollRect>().enabled = false;

        for (int i = 0; i <= run; i++)
        {
            contentMaterialReward.transform.GetChild(i).gameObject.SetActive(false);
        }
        // The viewport width comes from the scroll view, and every slot is taken to be as wide as
        // slot 0.
        float widthRect = contentMaterialReward.transform.parent.parent.GetComponent<RectTransform>().rect.width;
        float widthMe = contentMaterialReward.transform.GetChild(0).GetComponent<RectTransform>().rect.width;
        float accel = 0.015f;
        for (int i = 0; i <= run; i++)
        {
            contentMaterialReward.transform.GetChild(i).gameObject.SetActive(true);
            contentMaterialReward.transform.GetChild(i).GetChild(0).GetComponent<Animator>().Play("Appear");

            // The negated content x is the left edge of the visible window in content space. If
            // the slot's right edge lies beyond that edge plus the viewport width, the content
            // scrolls by the overflow. Example: viewport 1000, content at 0, slot right edge 1190
            // gives a shift of 190.
            float x = contentMaterialReward.transform.GetComponent<RectTransform>().anchoredPosition.x * -1;
            // position of item < view port => move dat X of rect
            if (contentMaterialReward.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition.x + widthMe / 2 > x + widthRect)
                StartCoroutine(MoveRectMaterialsDeltaX(
                    contentMaterialReward.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition.x + widthMe / 2 - (x + widthRect)));
            // One pop sound plays per revealed slot, in step with its Appear animation.
            SoundController.instance.PlayItemPop();
            yield return new WaitForSeconds(0.55f - accel * run);
        }
        contentMaterialReward.transform.parent.parent.GetComponent<ScrollRect>().enabled = true;
    }

    /// <summary>
    /// Slides the content left by x using SmoothDamp with a 0.03 s smoothing time, one step per end
    /// of frame. It stops within 1 unit of the target and does not snap to it. The target is fixed
    /// from the position at the moment of the call.
    /// </summary>
    public IEnumerator MoveRectMaterialsDeltaX(float x)
    {
        Vector2 target = new Vector2(contentMaterialReward.transform.GetComponent<RectTransform>().anchoredPosition.x - x,
            contentMaterialReward.transform.GetComponent<RectTransform>().anchoredPosition.y);
        // Starts with a small nonzero velocity rather than zero.
        Vector2 refVelocity = Vector2.one;
        while (true)
        {
            contentMaterialReward.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.SmoothDamp(contentMaterialReward.transform.GetComponent<RectTransform>().anchoredPosition,
            target, ref refVelocity, 0.03f);

            if (Vector2.Distance(contentMaterialReward.transform.GetComponent<RectTransform>().anchoredPosition, target) < 1)
                break;

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Waits one frame and ends. The parameter is not read.
    /// </summary>
    public IEnumerator RewardMisstionCR(int t)
    {
        yield return null;

    }

    /// <summary>
    /// Only closes the free cash panel; this method changes nothing in gameData.
    /// </summary>
    public void receiveFreeCash()
    {
        freeCashPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens match details at set 0 and registers DeactiveDetails so it can be closed through
    /// GameManager.instance.actions.
    /// </summary>
    public void DetailsClick()
    {
        detailsMatch.gameObject.SetActive(true);
        currentSetView=0;
        GamePlayController.instance.UpdateDetailMatch(currentSetView);
        DetailMatchOn(1);
        GameManager.instance.actions.AddLast(DeactiveDetails);

    }

    public void DeactiveDetails()
    {
        // Removing a method group matches the earlier AddLast entry by target and method, and
        // takes out only the first matching entry.
        GameManager.instance.actions.Remove(DeactiveDetails);
        detailsMatch.gameObject.SetActive(false);

    }
    public void ShowFriends()
    {

    }
    public void ShowFAQPvp()
    {

    }
    /// <summary>
    /// Costs 200 gold. It resets the PvP state to 10 celebrating games and an mmr of 2500, then
    /// refreshes the PvP UI.
    /// </summary>
    public void RefreshNow()
    {
        //sang day check vang do xem du 200 ko, neu ko du nhay sang vang
        // tru vang di 200
        // hide refresh tren nut
        if (GameManager.instance.gameData.gold < 200)
        {
            // With less than 200 gold, the shop opens and nothing is charged or changed.
            EventController.instance.OpenShop();

        }
        else
        {
            GameManager.instance.gameData.gold -= 200;
            // Child 1 of the refresh panel is the element hidden once the refresh is bought;
            // RefreshPvp also starts with it hidden.
            refreshPvP.transform.GetChild(1).gameObject.SetActive(false);
            GameManager.instance.gameData.celebratingGamesRemaining = 10;
            GameManager.instance.gameData.mmr = 2500;

            EventController.instance.UpdateUISPVP();
        }




    }
    /// <summary>
    /// Of the last three children of child 0, exactly one is shown. Second-to-last shows while
    /// celebrating games remain, with its count label. Otherwise the last child shows while
    /// remainingTimeRefresh is zero or more, and the third-to-last shows when it is negative. The
    /// child order must keep these positions.
    /// </summary>
    public void RefreshPvp()
    {
        refreshPvP.gameObject.SetActive(true);
        refreshPvP.transform.GetChild(1).gameObject.SetActive(false);

        GameObject tmpObj = refreshPvP.transform.GetChild(0).gameObject; // node hien thi
        tmpObj.transform.GetChild(tmpObj.transform.childCount - 1).gameObject.SetActive(false);
        tmpObj.transform.GetChild(tmpObj.transform.childCount - 2).gameObject.SetActive(false);
        tmpObj.transform.GetChild(tmpObj.transform.childCount - 3).gameObject.SetActive(false);


        //co the ko hien thi:
        // neu dang duoc an mung => ko complete time; 
        //neu khong dang an mung => comeple time

        if (GameManager.instance.gameData.celebratingGamesRemaining > 0) //dang an mung
        {
            // celebratingGamesRemaining takes priority; the refresh timer is only checked once it
            // reaches 0.
            tmpObj.transform.GetChild(tmpObj.transform.childCount - 2).gameObject.SetActive(true);
            //set text so tran tro tho =  GameManager.instance.gameData.celebratingGamesRemaining

            tmpObj.transform.GetChild(tmpObj.transform.childCount - 2).transform.GetChild(1).GetComponent<Text>().text = "(" + GameManager.instance.gameData.celebratingGamesRemaining + " games remaining)";
        }
        else
        {
            if (GameManager.instance.gameData.remainingTimeRefresh >= 0)
            {
                //hien thi bo dem thoi gian, het thoi gian thi GameManager.instance.gameData.remainingTimeRefresh=-1;
                // neu het thoi gian thi set text =wait 6h
                tmpObj.transform.GetChild(tmpObj.transform.childCount - 1).gameObject.SetActive(true);

            }
            else
            {
                //show wait 6h
                tmpObj.transform.GetChild(tmpObj.transform.childCount - 3).gameObject.SetActive(true);
            }

        }



    }


    public void ShowHistoryPvp()
    {

    }

    public void ShowFAQllTour()
    {

    }

    /// <summary>
    /// The rank panel is hidden and the main canvas of EventController is shown again before the
    /// close entry is removed from actions.
    /// </summary>
    public void DeactiveWorldTourRank()
    {
        isShowingllTour = false;

        // set lach de ko conflict voi animation
        llTourRank.gameObject.SetActive(false);
        EventController.instance.mainCanvas.gameObject.SetActive(true);
        GameManager.instance.actions.Remove(DeactiveWorldTourRank);
    }



    /// <summary>
    /// Loads the first maxNumCardDesk entries of deskTactics into the cards under child 2 of
    /// vsPanel, so deskTactics must hold at least that many. Each card's index is set before
    /// GetAvatar is called.
    /// </summary>
    public void UpdateTacticVs()
    {
        GameObject tmpObj = instance.vsPanel.transform.GetChild(2).gameObject;
        for (int i = 0; i < GameManager.instance.maxNumCardDesk; i++)
        {
            tmpObj.transform.GetChild(i).gameObject.SetActive(true);
            tmpObj.transform.GetChild(i).GetChild(5).GetComponent<TacticCard>().index = GameManager.instance.gameData.deskTactics[i];
            tmpObj.transform.GetChild(i).GetChild(5).GetComponent<TacticCard>().GetAvatar();
        }
        StartCoroutine(AnimateTacticVsCR());
    }

    /// <summary>
    /// Turning each card off and on again restarts it before Init plays. The cards start one per
    /// frame.
    /// </summary>
    private IEnumerator AnimateTacticVsCR()
    {
        GameObject tmpObj = instance.vsPanel.transform.GetChild(2).gameObject;
        for (int i = 0; i < GameManager.instance.maxNumCardDesk; i++)
        {
            tmpObj.transform.GetChild(i).gameObject.SetActive(false);
            tmpObj.transform.GetChild(i).gameObject.SetActive(true);
            tmpObj.transform.GetChild(i).GetChild(5).GetComponent<Animator>().Play("Init");
            yield return null;
        }
    }


    /// <summary>
    /// z is stored as the active desk. Values 1–3 copy that desk's entries into deskTactics one
    /// element at a time. Any other value leaves deskTactics as it was but still stores z and
    /// redraws.
    /// </summary>
    public void ChangeDeskPress(int z)
    {
        GameManager.instance.gameData.nrDesk = z;
        EventController3.instance.UpdateButtonsDesk();

        // ===============================
        //set lai desk tactic
        if (GameManager.instance.gameData.nrDesk == 1)
        {
            for (int i = 0; i < GameManager.instance.maxNumCardDesk; i++)
            {
                GameManager.instance.gameData.deskTactics[i] = GameManager.instance.gameData.desk1[i];
            }
        }
        else if (GameManager.instance.gameData.nrDesk == 2)
        {
            for (int i = 0; i < GameManager.instance.maxNumCardDesk; i++)
            {
                GameManager.instance.gameData.deskTactics[i] = GameManager.instance.gameData.desk2[i];
            }
        }
        else if (GameManager.instance.gameData.nrDesk == 3)
        {
            for (int i = 0; i < GameManager.instance.maxNumCardDesk; i++)
            {
                GameManager.instance.gameData.deskTactics[i] = GameManager.instance.gameData.desk3[i];
            }
        }
        UpdateTacticVs();

    }

    //message Event
    public void ViewInviteMessage()
    {
        // Shows the invite view (child 0) after hiding all three message views. timeCreated is
        // parsed as a Windows file time, in 100-nanosecond ticks since 1601 UTC. long.Parse throws
        // if the text is not a number.
        tmpPrivateMessage.isRead = true;
        instance.privateMessagePanel.gameObject.SetActive(true);
        privateMessagePanel.transform.GetChild(0).gameObject.SetActive(false);
        privateMessagePanel.transform.GetChild(1).gameObject.SetActive(false);
        privateMessagePanel.transform.GetChild(2).gameObject.SetActive(false);

        //khoi tao hien thi
        GameObject tmpObj = privateMessagePanel.transform.GetChild(0).gameObject;
        tmpObj.gameObject.SetActive(true);
        tmpObj.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = "Sent by: " + tmpPrivateMessage.from;
        tmpObj.transform.GetChild(tmpObj.transform.childCount - 1).GetComponent<Text>().text = GameManager.instance.FormatTimesAgo(DateTime.UtcNow - DateTime.FromFileTimeUtc(long.Parse(tmpPrivateMessage.timeCreated)));

    }


    public void ViewInfoMessage()
    {
        // Same flow as the invite view, but shows child 1 and also fills in the title and body.
        tmpPrivateMessage.isRead = true;
        instance.privateMessagePanel.gameObject.SetActive(true);
        privateMessagePanel.transform.GetChild(0).gameObject.SetActive(false);
        privateMessagePanel.transform.GetChild(1).gameObject.SetActive(false);
        privateMessagePanel.transform.GetChild(2).gameObject.SetActive(false);

        //init panel show
        GameObject tmpObj = privateMessagePanel.transform.GetChild(1).gameObject;
        tmpObj.gameObject.SetActive(true);
        tmpObj.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = "Sent by: " + tmpPrivateMessage.from;
        tmpObj.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = tmpPrivateMessage.title;
        tmpObj.transform.GetChild(tmpObj.transform.childCount - 1).GetComponent<Text>().text = GameManager.instance.FormatTimesAgo(DateTime.UtcNow - DateTime.FromFileTimeUtc(long.Parse(tmpPrivateMessage.timeCreated)));
        tmpObj.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = tmpPrivateMessage.msg;
    }

    public void DeleteMessage()
    {
        // Only flags the message and rebuilds the list through GameManager. This method does not
        // remove it from any collection.
        tmpPrivateMessage.isDelete = true;
        privateMessagePanel.gameObject.SetActive(false);
        GameManager.instance.ListPrivateMessageVoid();
    }

    /// <summary>
    /// Child 2 under the gift view holds three layouts, one for each number of rewards: one, two or
    /// three positive amounts select layout 0, 1 or 2.
    /// </summary>
    public void ViewInfoAndGifeMessage()
    {
        tmpPrivateMessage.isRead = true;
        instance.privateMessagePanel.gameObject.SetActive(true);
        privateMessagePanel.transform.GetChild(0).gameObject.SetActive(false);
        privateMessagePanel.transform.GetChild(1).gameObject.SetActive(false);
        privateMessagePanel.transform.GetChild(2).gameObject.SetActive(false);

        //init panel show
        GameObject tmpObj = privateMessagePanel.transform.GetChild(2).gameObject;
        tmpObj.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = "SENT BY: " + tmpPrivateMessage.from;
        tmpObj.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = tmpPrivateMessage.title;
        tmpObj.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = tmpPrivateMessage.msg;
        int numberItemGet = 0;// cai nay de set vi tri phan thuong
        if (tmpPrivateMessage.amount > 0)
        {
            numberItemGet++;
        }
        if (tmpPrivateMessage.amount2 > 0)
        {
            numberItemGet++;
        }
        if (tmpPrivateMessage.amount3 > 0)
        {
            numberItemGet++;
        }

        tmpObj.gameObject.SetActive(true);
        tmpObj.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
        tmpObj.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);
        tmpObj.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(false);
        tmpObj.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetChild(numberItemGet - 1).gameObject.SetActive(true);

        tmpObj.transform.GetChild(tmpObj.transform.childCount - 1).GetComponent<Text>().text = GameManager.instance.FormatTimesAgo(DateTime.UtcNow - DateTime.FromFileTimeUtc(long.Parse(tmpPrivateMessage.timeCreated)));

        // Rewards are added in the order cash, gold, energy, and z2 fills the layout's slots in
        // that same order. Example: amounts 0, 50, 3 select layout 1, with slot 0 showing gold x
        // 50 and slot 1 showing energy x 3. This list is what Claim pays out.
        rewards = new List<Reward>();
        if (tmpPrivateMessage.amount > 0)
        {
            rewards.Add(new Reward(RewardType.Cash, tmpPrivateMessage.amount, 0));
        }
        if (tmpPrivateMessage.amount2 > 0)
        {
            rewards.Add(new Reward(RewardType.Gold, tmpPrivateMessage.amount2, 0));
        }
        if (tmpPrivateMessage.amount3 > 0)
        {
            rewards.Add(new Reward(RewardType.Energy, tmpPrivateMessage.amount3, 0));
        }
        int z2 = 0;
        foreach (Reward reward in rewards)
        {
            tmpObj.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetChild(numberItemGet - 1).GetChild(z2).GetChild(0).GetComponent<Text>().text = "x " + reward.amount;
            if (reward.type == RewardType.Cash)
            {
                tmpObj.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetChild(numberItemGet - 1).GetChild(z2).GetChild(1).GetComponent<Image>().sprite = EventController3.instance.cash;
            }
            else if (reward.type == RewardType.Gold)
            {
                tmpObj.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetChild(numberItemGet - 1).GetChild(z2).GetChild(1).GetComponent<Image>().sprite = EventController3.instance.gold;

            }
            else if (reward.type == RewardType.Energy)
            {
                tmpObj.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetChild(numberItemGet - 1).GetChild(z2).GetChild(1).GetComponent<Image>().sprite = EventController3.instance.energy;

            }
            z2++;
        }
    }

    /// <summary>
    /// Pays out the rewards list built by the last ViewInfoAndGifeMessage call, refreshes the menu,
    /// then flags the message as deleted and rebuilds the list.
    /// </summary>
    public void Claim()
    {
        foreach (Reward reward in rewards)
        {
            if (reward.type == RewardType.Cash)
            {
                GameManager.instance.gameData.cash += reward.amount;
            }
            if (reward.type == RewardType.Gold)
            {
                GameManager.instance.gameData.gold += reward.amount;
            }
            if (reward.type == RewardType.Energy)
            {
                GameManager.instance.gameData.energyBottle += reward.amount;
            }
        }

        EventController.instance.UpdateUIsMenu();
        tmpPrivateMessage.isDelete = true;
        privateMessagePanel.gameObject.SetActive(false);
        GameManager.instance.ListPrivateMessageVoid();
    }

    public void MarkReadMessage()
    {
        tmpPrivateMessage.isRead = true;
    }

    //Private Message IApi
    public void VisitTheClub()
    {
        // Opens the club named by the current message's clubID.
        GameManager.instance.ShowClubInfo(tmpPrivateMessage.clubID);
    }

    //club event

    public void DeactiveCreateEditClub()
    {
        createClubPanel.gameObject.SetActive(false);
        GameManager.instance.actions.Remove(DeactiveCreateEditClub);
    }


    //create club tab

    public void CreateEditClub(int i)
    {
        createClubPanel.gameObject.SetActive(true);
        GameManager.instance.actions.AddLast(DeactiveCreateEditClub);

        if (i == 0) // create
        {
            EventController.instance.InitCreateClub();


            createClubPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Create Clan";

            createClubPanel.transform.GetChild(createClubPanel.transform.childCount - 1).gameObject.SetActive(true);
            createClubPanel.transform.GetChild(createClubPanel.transform.childCount - 2).gameObject.SetActive(false);
        }
        else
        {
            createClubPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Setting Clan";
            // cai nao cho edit thi init
            EventController.instance.clubName_CreateClubTxt.text = GameManager.instance.gameData.club.name;
            GameManager.instance.descriptionClubIP.text = GameManager.instance.gameData.club.describe;
            EventController.instance.locationCreateClub = GameManager.instance.gameData.club.region;
            EventController.instance.trophiesRequiredCreateClub = GameManager.instance.gameData.club.requiredTrophies;
            EventController.instance.typeCreateClub = GameManager.instance.gameData.club.clubType;
            EventController.instance.avatarCreateClub = GameManager.instance.gameData.club.avatar;
            EventController.instance.UpdateCreateClub();

            createClubPanel.transform.GetChild(createClubPanel.transform.childCount - 1).gameObject.SetActive(false);
            createClubPanel.transform.GetChild(createClubPanel.transform.childCount - 2).gameObject.SetActive(true);
        }

    }

    public void ViewMyDetailClubScore()
    {
        // Shows the player's own club scores; ViewDetailScoreClubInfo shows the same three lines
        // for GameManager.instance.tmpInfoClub.
        scoreMyClubSmallPanel.gameObject.SetActive(true);
        scoreMyClubSmallPanel.transform.GetChild(0).GetComponent<Text>().text = "Trophy score: " + GameManager.instance.gameData.club.scoreTeam;
        scoreMyClubSmallPanel.transform.GetChild(1).GetComponent<Text>().text = "Club war: " + GameManager.instance.gameData.club.scoreWar;
        scoreMyClubSmallPanel.transform.GetChild(2).GetComponent<Text>().text = "Legend coach : " + GameManager.instance.gameData.club.scoreTitan;
    }

    public void ViewDetailScoreClubInfo()
    {
        scoreInfoClubSmallPanel.gameObject.SetActive(true);
        scoreInfoClubSmallPanel.transform.GetChild(0).GetComponent<Text>().text = "Trophy score: " + GameManager.instance.tmpInfoClub.scoreTeam;
        scoreInfoClubSmallPanel.transform.GetChild(1).GetComponent<Text>().text = "Club war: " + GameManager.instance.tmpInfoClub.scoreWar;
        scoreInfoClubSmallPanel.transform.GetChild(2).GetComponent<Text>().text = "Legend coach : " + GameManager.instance.tmpInfoClub.scoreTitan;
    }



    public void MissionPress()
    {
        //set sao cho visual dua tren status
        /*        0>1>2>0*/
        GameObject tmpObj = missionPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;
        // Entries whose child 11 is active are moved to the bottom of the list before the panel
        // opens. The walk runs from the end, so moving an entry never skips the next one.
        for (int i = tmpObj.transform.childCount - 1; i >= 0; i--)
        {
            if (tmpObj.transform.GetChild(i).GetChild(11).gameObject.activeSelf)
            {
                tmpObj.transform.GetChild(i).SetAsLastSibling();
            }
        }
        // The panel is shown only after reordering, so the entries already appear in their final
        // order.
        missionPanel.gameObject.SetActive(true);

        GameManager.instance.actions.AddLast(DeactiveMisstions);
    }

    public void DeactiveMisstions()
    {
        missionPanel.gameObject.SetActive(false);
        GameManager.instance.actions.Remove(DeactiveMisstions);
    }
    public void Awake()
    {
        // Sets the static instance that other code, and calls here such as instance.vsPanel, use.
        // Awake runs before Start, so timeUpdateActive is 3 only until Start sets it to -1.
        instance = this;
        timeUpdateActive = 3;
    }
    void Start()
    {
        timeUpdateActive = -1;
        CheckForVip();
        UpdateRewardsSponsored();
        bttnLeague.gameObject.SetActive(false);
        panelLeague.gameObject.SetActive(false);
        // Outside the editor, both league objects stay hidden. In the editor the button is shown,
        // but the panel and the two saving indicators stay hidden.
        if (Application.isEditor)
        {
            bttnLeague.gameObject.SetActive(true);
            panelLeague.gameObject.SetActive(false);
            doneSaveLastWeekResult.gameObject.SetActive(false);
            percentSaving.gameObject.SetActive(false);
        }
    }

    public void DeactiveCareerStatisticsPanel()
    {
        // Each close method removes its own entry from actions and then hides its panel.
        GameManager.instance.actions.Remove(DeactiveCareerStatisticsPanel);
        careerStatisticsPanel.gameObject.SetActive(false);
    }

    public void DeactiveArenaStatisticsPanel()
    {
        GameManager.instance.actions.Remove(DeactiveArenaStatisticsPanel);
        rankedStatisticsPanel.gameObject.SetActive(false);
    }
}
