/*
 * Runs menu panels, free-coin rewards, company messages, the weekly league and the legend coach
 * for the game manager, and keeps the results in gameData. Panel openers add their own close
 * method to actions, and the closers remove it again. Reward collection goes through
 * CollectFreeCoinsCR, whose branches depend on the tmpAds value the caller sets just before.
 * Company messages come from the getDBRmessage() node, either pushed through HandlePrivateMessage
 * while IsGetMessage is 1 or pulled by ForceReceiveMessage. They land in gameData.privateMessages,
 * and then ListPrivateMessageVoid rebuilds the sorted list and the unread badge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using Firebase.Database;
using Firebase.Extensions;
using TMPro;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.Analytics;
public partial class GameManager : MonoBehaviour
{
    public void AnimateAllAccessory()
    {
        // StartCoroutine runs AnimateAllAccessoryCR up to its first yield at once, so child 0
        // starts "InitPW" before PlayAccessoriesNumberOfTime(3) is called; the remaining children
        // start one per frame afterwards.
        StartCoroutine(AnimateAllAccessoryCR());
        PlayAccessoriesNumberOfTime(3);
    }

    public IEnumerator AnimateAllAccessoryCR()
    {
        // Each child of allAccessoriesPanel must have a first child carrying an Animator.
        // Otherwise GetComponent returns null and the Play call throws.
        for (int i = 0; i < allAccessoriesPanel.transform.childCount; i++)
        {
            allAccessoriesPanel.transform.GetChild(i).GetChild(0).GetComponent<Animator>().Play("InitPW");
            yield return null;
        }
    }
    public void DeactiveProfile()
    {
        profilePanel.gameObject.SetActive(false);
        // Remove matches delegates by target and method, so this fresh method-group delegate finds
        // the one ActiveProfile added. If none is present, nothing is removed.
        actions.Remove(DeactiveProfile);
    }
    public void ActiveProfile()
    {
        profilePanel.gameObject.SetActive(true);
        // Registers the matching close method so that whatever walks actions can close this panel
        // later; DeactiveProfile takes the entry out again.
        actions.AddLast(DeactiveProfile);
    }
    public void ActiveOptionPanel()
    {
        optionPanel.gameObject.SetActive(true);
        // Resets the option tabs to button 0 and refreshes their content each time the panel
        // opens, so it never shows the tab left open last time.
        EventController3.instance.UpdateButtonOptions(0);
        EventController3.instance.UpdatePanelOption();
        actions.AddLast(DeactiveOptionPanel);
    }
    public void DeactiveOptionPanel()
    {
        optionPanel.gameObject.SetActive(false);
        actions.Remove(DeactiveOptionPanel);
    }
    public void DeactiveDeals()
    {
        dealPanel.gameObject.SetActive(false);
        actions.Remove(DeactiveDeals);
    }
    public void BuyDealPress()
    {
        // Does nothing while no special offer is active; then no close callback is registered and
        // the panel stays hidden.
        if (!activeSpecialOffer)
            return;
        actions.AddLast(DeactiveDeals);
        dealPanel.gameObject.SetActive(true);
        // Hides one child per PackageDeal value. The deal panel's children must be in the same
        // order as the enum, because the next line shows the child whose index is the numeric
        // value of whichPackage.
        for (int i = 0; i < Enum.GetValues(typeof(PackageDeal)).Length;i++)
            dealPanel.transform.GetChild(i).gameObject.SetActive(false);
        dealPanel.transform.GetChild((int)gameData.deal.whichPackage).gameObject.SetActive(true);
    }
    public void CloseFreeCoinPanel()
    {
        freeCoinPanel.gameObject.SetActive(false);
        // During the tutorial, closing this panel moves the tutorial on to its multiplayer step.
        if (TutorialController.instance.activing)
            TutorialController.instance.MultiplayerButtnPress();
    }
    public void WatchVideoForFreeCoin(int i)
    {
        // Ignores a second request for the slot already stored in tmpAds. tmpAds goes back to 0
        // only in CollectFreeCoin, so the same slot can start a new ad only after that.
        if (tmpAds == i)
            return;
        // Clearing rematch here and setting it in WatchForFreeRematch leaves the flag showing
        // which of the two started the most recent ShowAd call.
        rematch = false;
        tmpAds = i;
        ShowAd("");
    }
    public void WatchForFreeRematch()
    {
        rematch = true;
        ShowAd("");
    }
    /// <summary>
    /// Handles only slots 2, 3 and 4; any other value does nothing. Each branch zeroes that slot's
    /// status, starts the fly-in coroutine with the slot's reward and turns itemCollected off and
    /// on, which restarts its OnEnable and animator from the default state.
    /// </summary>
    public void SuccessfulVideoForFreeCoin(int i)
    {
        Debug.Log("sucessful");
        if(i ==2)
        {
            gameData.freeReward.sts2 = 0;
            StartCoroutine(CollectFreeCoinsCR(EventController2.instance.reward2));
            EventController2.instance.itemCollected.gameObject.SetActive(false);
            EventController2.instance.itemCollected.gameObject.SetActive(true);
            // Refreshes the gold/cash display right away. CollectFreeCoinsCR refreshes it again
            // after its half-second wait, once the remainder has been added.
            EventController.instance.UpdateGoldCash();
        }
        else if (i == 3)
        {
            gameData.freeReward.sts3 = 0;
            StartCoroutine(CollectFreeCoinsCR(EventController2.instance.reward3));
            EventController2.instance.itemCollected.gameObject.SetActive(false);
            EventController2.instance.itemCollected.gameObject.SetActive(true);
            EventController.instance.UpdateGoldCash();
        }
        else if (i == 4)
        {
            gameData.freeReward.sts4 = 0;
            Debug.Log("Base 4: " + EventController2.instance.baseReward4);
            StartCoroutine(CollectFreeCoinsCR(EventController2.instance.reward4));
            EventController2.instance.itemCollected.gameObject.SetActive(false);
            EventController2.instance.itemCollected.gameObject.SetActive(true);
            EventController.instance.UpdateGoldCash();
        }
    }
    public void CollectFreeCoin()
    {
        // Resetting tmpAds to 0 makes the coroutine's slot-1 branches and the duplicate guard in
        // WatchVideoForFreeCoin inactive until a slot is chosen again.
        tmpAds = 0;
        freeCoinToCollectNow.gameObject.SetActive(true);
        // The reward label sits at a fixed child path inside freeCoinToCollectNow, so changing
        // that prefab's hierarchy breaks this lookup.
        freeCoinToCollectNow.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(1).GetComponent<Text>().text =
                 "x" + EventController2.instance.reward1;
        if(TutorialController.instance.activing)
            TutorialController.instance.ClaimReward();
    }
    /// <summary>
    /// Plays the money-fly effect in ten frame-spaced steps, then after 0.5 s adds the remainder of
    /// theAmount modulo 10 to cash or gold. Whether it lands in cash or gold is decided by tmpAds
    /// as it stands at that moment, not at the start.
    /// </summary>
    public IEnumerator CollectFreeCoinsCR(int theAmount)
    {
        if (TutorialController.instance.activing)
            TutorialController.instance.JustClaimReward();
        // Slot 1 (set by FreeCoinCollect) restarts its countdown at the full reward length and
        // hides the collect button inside freeCoinToCollectNow.
        if (tmpAds == 1)
        {
            gameData.freeReward.sts1 = 0;
            gameData.freeReward.remainingTime1 = gameData.freeReward.timeLengthReward1;
            freeCoinToCollectNow.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
        }
        SoundController.instance.PlayMoneyFly();
        for (int i =0; i < 10; i++)
        {
            // Ten AddCashToMainCash coroutines are started, one per frame, each given the full
            // theAmount.
            StartCoroutine(EventController2.instance.AddCashToMainCash(theAmount));
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        if (tmpAds < 4)
        {
            // -theAmount / 10 * 10 + theAmount is the remainder after integer division by 10. For
            // 125 it is -120 + 125 = 5, and for 40 it is 0. It goes to cash when tmpAds is below 4
            // and to gold otherwise.
            instance.gameData.cash += -theAmount / 10 * 10 + theAmount;
        }
        else
            instance.gameData.gold += -theAmount / 10 * 10 + theAmount;
        EventController.instance.UpdateGoldCash();
        // Only the slot-1 flow closes the collect panel here; video rewards leave their panels as
        // they are.
        if (tmpAds == 1)
            freeCoinToCollectNow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets tmpAds to 5, hides the VIP gold button and starts ten AddCashToMainCash(100) calls a
    /// frame apart. Unlike CollectFreeCoinsCR, it adds no remainder and does not refresh the
    /// gold/cash display.
    /// </summary>
    public IEnumerator CollectVipGoldCR()
    {
        instance.tmpAds = 5;
        EventController3.instance.goldVip.gameObject.SetActive(false);
        for (int i = 0; i < 10; i++)
        {
            StartCoroutine(EventController2.instance.AddCashToMainCash(100));
            yield return null;
        }
    }
    public IEnumerator AddCashToMain()
    {
        yield return null;
    }
    /// <summary>
    /// Only index 0 is handled. tmpAds is set to 1 before the coroutine starts, so the coroutine's
    /// slot-1 branch resets the timer during the StartCoroutine call.
    /// </summary>
    public void FreeCoinCollect(int i)
    {
        SoundController.instance.PlayPos();
        if (i == 0)
        {
            tmpAds = 1;
            StartCoroutine(CollectFreeCoinsCR(EventController2.instance.reward1));
            gameData.freeReward.sts1 = 0;
            EventController.instance.UpdateGoldCash();
        }
    }
    public void FreeCoinPanelPress()
    {
        freeCoinPanel.gameObject.SetActive(true);
        // Re-enables the collect element inside the panel each time it opens, because
        // CollectFreeCoinsCR may have hidden it.
        freeCoinPanel.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
        if (TutorialController.instance.activing)
            TutorialController.instance.CollectFreeCoin();
    }
    public void MenuBottomPress()
    {
        SoundController.instance.PlayPos();
        // Flips currentBottom between 0 and 1; UpdateCurrentBottom then plays the matching up/down
        // animations.
        currentBottom = 1 - currentBottom;
        UpdateCurrentBottom();
        if (TutorialController.instance.activing)
            TutorialController.instance.ActiveTrain();
    }
    public void UpdateCurrentBottom()
    {
        // State 0 raises panel1 and lowers panel2; any other value does the opposite.
        if (currentBottom == 0)
        {
            panel1.GetComponent<Animator>().Play("up");
            panel2.GetComponent<Animator>().Play("down");
        }
        else
        {
            panel1.GetComponent<Animator>().Play("down");
            panel2.GetComponent<Animator>().Play("up");
        }
    }
    public void ChangeType(int i)
    {
        // Stores the chosen message type and refreshes the compose preview, where the type is
        // shown by its enum name.
        typeMsgCompany = i;
        UpdatePrivateMessage();
    }

    public void DeleteCompanyMessageKey(string key)
    {
        // Removes the server copy only; the entry in gameData.privateMessages and the list UI stay
        // unchanged.
        instance.getDBRmessage().Child("CompanyMessage").Child(key).RemoveValueAsync();
    }
    /// <summary>
    /// Fetches every company message once and adds those whose keyMsg is not yet stored. Unlike
    /// HandlePrivateMessage, it does not filter by join time.
    /// </summary>
    public void ForceReceiveMessage()
    {
        getDBRmessage().Child("CompanyMessage").GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (!task.IsFaulted && task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                Debug.Log("Got messages");
                foreach(DataSnapshot data in snapshot.Children)
                {               
                    PrivateMessage msg = JsonUtility.FromJson<PrivateMessage>(data.Value.ToString());
                    if (getPrivateMessageWithKey(msg.keyMsg) == null)
                    {
                        gameData.privateMessages.Add(msg);                       
                    }
                }
            }
            // The list is rebuilt even when the fetch failed, so the UI still reflects the local
            // messages.
            ListPrivateMessageVoid();

        });
    }
    /// <summary>
    /// Rebuilds the message list from gameData.privateMessages by reusing one child as a template.
    /// It fills one child per message in list order, hides deleted ones, sorts the visible rows and
    /// then refreshes the unread badge.
    /// </summary>
    public void ListPrivateMessageVoid()
    {

        // Destroys the first child until one is left, so the surviving template is the former last
        // child. DestroyImmediate is used so childCount drops at once and the loop ends.
        while (messageComanyPanel.transform.childCount > 1)
        {
            DestroyImmediate(messageComanyPanel.transform.GetChild(0).gameObject);
        }
        // Clones the template until there is at least one child per message. With no messages a
        // single hidden child remains.
        while (messageComanyPanel.transform.childCount < instance.gameData.privateMessages.Count)
        {
            InstantiateGameObjectUI(messageComanyPanel.transform.GetChild(0).gameObject).transform.SetAsLastSibling();
        }
        for (int i = 0; i < messageComanyPanel.transform.childCount; i++)
            messageComanyPanel.transform.GetChild(i).gameObject.SetActive(false);
        // Hides a sibling of the list, child 1 of the list's parent, before the rows are filled.
        messageComanyPanel.transform.parent.GetChild(1).gameObject.SetActive(false);
        
        messageComanyPanel.transform.GetChild(0).gameObject.SetActive(false);
        int j = 0;
        // Child j is bound to the j-th stored message. Deleted messages still use up an index but
        // stay hidden, so every later message keeps its own row.
        foreach (PrivateMessage msg in gameData.privateMessages)
        {
            if (msg.isDelete)
            {
                messageComanyPanel.transform.GetChild(j).gameObject.SetActive(false);
                j++;
            }
            else
            {
                messageComanyPanel.transform.GetChild(j).gameObject.SetActive(true);
                messageComanyPanel.transform.GetChild(j).GetComponent<ListPrivateMessage>().msgCompany = msg;
                messageComanyPanel.transform.GetChild(j).GetComponent<ListPrivateMessage>().Display();
                j++;
            }
        }
        // Swap sort over visible rows. For each later position i and each earlier position k, both
        // rows are swapped when row i is newer and not titled "Welcome!", or when row k is titled
        // "Welcome!". Newer rows move up and the welcome row moves down.
        for (int i = messageComanyPanel.transform.childCount - 1; i >= 1; i--)
        {
            for (int k = 0; k < i; k++)
            {
                if (messageComanyPanel.transform.GetChild(i).gameObject.activeInHierarchy && messageComanyPanel.transform.GetChild(k).gameObject.activeInHierarchy)
                {
                    // timeCreated holds a Windows FILETIME stored as a string, as written by
                    // SendPrivateMessage. long.Parse throws if it is not numeric.
                    System.DateTime newTime = System.DateTime.FromFileTimeUtc(long.Parse(messageComanyPanel.transform.GetChild(i).GetComponent<ListPrivateMessage>().msgCompany.timeCreated));
                    System.DateTime oldTime = System.DateTime.FromFileTimeUtc(long.Parse(messageComanyPanel.transform.GetChild(k).GetComponent<ListPrivateMessage>().msgCompany.timeCreated));
                    GameObject firstPersonTransform = messageComanyPanel.transform.GetChild(k).gameObject;
                    if ((newTime > oldTime && messageComanyPanel.transform.GetChild(i).GetComponent<ListPrivateMessage>().msgCompany.title != "Welcome!") || (messageComanyPanel.transform.GetChild(k).GetComponent<ListPrivateMessage>().msgCompany.title == "Welcome!"))
                    {
                        // Moving row i to index k pushes k..i-1 down by one, and moving the old
                        // row k to index i shifts them back. The net effect swaps exactly the two
                        // rows.
                        messageComanyPanel.transform.GetChild(i).SetSiblingIndex(k);
                        firstPersonTransform.transform.SetSiblingIndex(i);
                    }
                }

            }
        }

        // Forces the layout to recompute now, because sibling order changed and rows were toggled
        // in this same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(messageComanyPanel.GetComponent<RectTransform>());
        UpdateButtonMessage();

    }
    public void UpdateButtonMessage()
    {
        // Counts messages that are neither read nor deleted. If there are any, child 0 of
        // messageBttn shows the count; otherwise it is hidden.
        int isUnReadMessageCount = 0;
        foreach (PrivateMessage msg in gameData.privateMessages)
        {
            if (!msg.isRead && !msg.isDelete)
            {
                isUnReadMessageCount += 1;
            }
        }
        if (isUnReadMessageCount > 0)
        {
            EventController2.instance.messageBttn.transform.GetChild(0).gameObject.SetActive(true);
            EventController2.instance.messageBttn.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = isUnReadMessageCount.ToString();
        }
        else
            EventController2.instance.messageBttn.transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Linear search over the stored messages. If several share the key, the last one wins; null
    /// means the key is unknown, which callers use to skip duplicates.
    /// </summary>
    public PrivateMessage getPrivateMessageWithKey(string key)
    {
        PrivateMessage msg = null;
        foreach (PrivateMessage m in gameData.privateMessages)
        {
            if (m.keyMsg == key)
            {
                msg = m;
            }
        }
        return msg;
    }
    public void CompanyMessagePress()
    {
        serverMessagePanel.gameObject.SetActive(true);
        UpdatePrivateMessage();

    }
    /// <summary>
    /// Formats an age. More than 5 days gives "Nd ago", 1–5 days gives "NdHh ago", under 2 minutes
    /// gives "now", more than 10 hours gives "Hh ago", and anything else gives hours and minutes.
    /// For example 2d 3h gives "2d3h ago", 3h 1m gives "3h1m ago" and 12h 30m gives "12h ago".
    /// </summary>
    public string FormatTimesAgo(TimeSpan t)
    {
        if (t.Days > 5)
            return t.Days + "d ago";
        if (t.Days > 0)
            return t.Days + "d" + t.Hours + "h ago";
        string text =(t.Days > 0 ? t.Days.ToString() + "d" : "") + (t.Hours > 0 ? t.Hours.ToString() + "h" : "") +
                    (t.Minutes > 0 ? t.Minutes.ToString() + "m" : "") + " ago";
        // Sits after text is built but before the hour checks, so 0h 1m returns "now" instead of
        // "1m ago".
        if (t.Hours == 0 && t.Minutes < 2)
            return "now";
        if(t.Hours > 10)
            return (t.Hours > 0 ? t.Hours.ToString() + "h" : "") +" ago";
        return text;
    }
    
    public void SendPrivateMessage()
    {
        // Re-reads the three amount inputs first, so the message carries the numbers currently
        // typed in.
        UpdatePrivateMessage();
        DatabaseReference reference = getDBRmessage();
        PrivateMessage msg = new PrivateMessage();
        msg.title = titleMSGC.text;
        msg.msg = detailMSGC.text;
        msg.from = "Court Studio Team";
        Debug.Log("loggg");
        Debug.Log(amountGift + " " + amountGift2 + " " + amountGift3 + " amount");
        msg.amount = amountGift;
        msg.amount2 = amountGift2;
        msg.amount3 = amountGift3;
        msg.type = (CompanyMessasgeType)typeMsgCompany;
        // Push().Key creates a new child key. It is stored inside the message too, so receivers
        // can detect duplicates by keyMsg.
        string key = reference.Child("CompanyMessage").Push().Key;
        msg.keyMsg = key;
        // Stored as a FILETIME string because HandlePrivateMessage and ListPrivateMessageVoid
        // parse it with long.Parse and FromFileTimeUtc.
        msg.timeCreated = DateTime.UtcNow.ToFileTimeUtc().ToString();
        // The whole message is saved as one JSON string, which receivers read back with
        // JsonUtility.FromJson on the value's ToString.
        reference.Child("CompanyMessage").Child(key).SetValueAsync(JsonUtility.ToJson(msg));
        serverMessagePanel.gameObject.SetActive(false);
    }
    public void UpdatePrivateMessage()
    {
        typeCompanyMsgTxt.text = ((CompanyMessasgeType)typeMsgCompany).ToString();
        gameVersionCompanyMsgTxt.text = gameVersion;
        // An empty field counts as 0. Any other text goes to int.Parse, which throws on
        // non-numeric or out-of-range input and leaves the remaining amounts unchanged.
        if (amountGiftIP.text == "")
            amountGift = 0;
        else
            amountGift = int.Parse(amountGiftIP.text);
        if (amountGift2IP.text == "")
            amountGift2 = 0;
        else
            amountGift2 = int.Parse(amountGift2IP.text);
        if (amountGift3IP.text == "")
            amountGift3 = 0;
        else
            amountGift3 = int.Parse(amountGift3IP.text);
        amountGift1Txt.text = amountGift.ToString();
        amountGift2Txt.text = amountGift2.ToString();
        amountGift3Txt.text = amountGift3.ToString();
    }
    /// <summary>
    /// Writes the flag as a string, which HandleIsReceivingMessage then parses with int.Parse.
    /// </summary>
    public void SetReceivingMessage(int i)
    {
        getDBRmessage().Child("IsGetMessage").SetValueAsync(i.ToString());
    }
    /// <summary>
    /// Acts only when the flag changes. A change from 0 to 1 subscribes to company messages and a
    /// change from 1 to 0 unsubscribes, so repeated events with the same value never add a second
    /// handler.
    /// </summary>
    public void HandleIsReceivingMessage(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }
        DataSnapshot dataSnapshot = args.Snapshot;
        int isGetMessageOld = isReceivingMessage;
        // Throws if the node holds a non-integer value; the old value has already been saved for
        // the comparison.
        isReceivingMessage = int.Parse(dataSnapshot.Value.ToString());
        isReceivingMessageTxt.text = isReceivingMessage.ToString();
        if (isReceivingMessage == 1)
        {
            if (isGetMessageOld == 0)
            {
                AddHandlePrivateMessage();
            }
        }
        else
        {
            if (isGetMessageOld == 1)
            {
                SubHandlePrivateMessage();
            }
        }
    }
    /// <summary>
    /// Each call adds one more subscription, so it should run once per session.
    /// </summary>
    public void AddHandleLeagueDataChange()
    {
        getDBRmessage().Child("League").ValueChanged += HandleLeagueDataChange;
    }

    public void CreateLeague()
    {
        DatabaseReference reference = getDBRmessage();
        League leg = new League();
        leg.timeCreated = DateTime.UtcNow.ToFileTimeUtc().ToString();
        // The league length in seconds: 7 * 24 * 3600 = 604800, one week.
        leg.timeLeague = 7 * 24 * 3600;
        // The new index is one above the last league this client saw. HandleLeagueDataChange
        // treats any index different from lastLeagueIndx as a new league.
        leg.index = instance.gameData.lastLeagueIndx + 1;
        // Replaces the whole League node with the new JSON string.
        reference.Child("League").SetValueAsync(JsonUtility.ToJson(leg));
    }
    public void SaveLeagueResult()
    {
        
    }
    public void HandleLeagueDataChange(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }
        League leagueData = JsonUtility.FromJson<League>(args.Snapshot.Value.ToString());
        instance.gameData.league = leagueData;
        // When the server league index differs from the stored one, every regional reward flag is
        // cleared and the weekly winnings become last week's before they are zeroed. That order
        // matters, or last week's total would be lost.
        if (instance.gameData.lastLeagueIndx != leagueData.index)
        {
            Debug.Log("New League! Pls check result of previous league!");
            gameData.gotGlobalRewarded = gameData.gotLocalRewarded = gameData.gotAmericaRewared
                = gameData.gotAsiaRewarded = gameData.gotEuropeRewarded = gameData.gotOceanaRewarded =
                    gameData.gotAfricaRewarded = false;
            instance.gameData.lastLeagueIndx = leagueData.index;
            gameData.lastWeekTotalWinning = gameData.weeklyTotalWinning;
            gameData.weeklyTotalWinning = 0;
            if(gameData.joinedClubs)
            {
                // The club state rolls over only once per league, tracked by club.lI. club.lW is
                // read after ResetClubTotalWin has run, then the club is saved.
                if(gameData.club.lI != leagueData.index)
                {
                    gameData.club.lI = leagueData.index;
                    Debug.Log("2x");
                    ResetClubTotalWin();
                    gameData.gotClubGlobalRewarded = gameData.gotClubLocalRewarded = gameData.gotClubAmericaRewared
                        = gameData.gotClubAsiaRewarded = gameData.gotClubEuropeRewarded = gameData.gotClubOceanaRewarded =
                            gameData.gotClubAfricaRewarded = false;
                    gameData.club.lW = gameData.clubTotalWinningValue;
                    SaveClub();
                }
            }
        }
       
    }
    public void LastWeekResultPress()
    {

    }
    public void SwitchUpdatingleague()
    {
        // Toggles the local flag between 0 and 1 and writes it. HandleIsUpdatingLeague then
        // overwrites the local value with whatever the server sends back.
        isUpdatingLeague = 1 - isUpdatingLeague;
        getDBRmessage().Child("IsUpdatingLeague").SetValueAsync(isUpdatingLeague);
    }
    public void SetOnUpdatingLeague()
    {
        getDBRmessage().Child("IsUpdatingLeague").SetValueAsync(1);
    }
    public void SetOffUpdatingLeague()
    {
        getDBRmessage().Child("IsUpdatingLeague").SetValueAsync(0);
    }
    public void HandleIsUpdatingLeague(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }
        DataSnapshot dataSnapshot = args.Snapshot;
        // Throws if the stored value is not an integer.
        isUpdatingLeague = int.Parse(dataSnapshot.Value.ToString());
        EventController2.instance.isUpdatingLeagueTxt.text = isUpdatingLeague.ToString();
    }
    public void SubTotalWinningWhenLeaveClub()
    {
        // Takes this week's own winnings out of the club total, removes this player's member entry
        // from the club's ClubTotalWinning node and stops listening to the club total.
        gameData.clubTotalWinningValue -= gameData.weeklyTotalWinning;
        UpdateClubWinning();
        getDBRmessage().Child("ClubTotalWinning").Child(gameData.club.id).Child("members").Child(gameData.gameID).RemoveValueAsync();
        SubHandleMyClubTotalWin();
    }
    /// <summary>
    /// Adds to both the weekly and lifetime winnings, saves to the cloud, and adds to the club
    /// total unless it holds -1, in which case the club total is left alone.
    /// </summary>
    public void AddTotalWinning(int amount)
    {
        gameData.weeklyTotalWinning += amount;
        gameData.totalWinning += amount;
        UpdateWinning();
        instance.SaveOnCloud(true);
        if (instance.gameData.clubTotalWinningValue != -1)
        {
            Debug.Log("ZZZ");
            gameData.clubTotalWinningValue += amount;
            UpdateClubWinning();
        }
    }
    public void SaveThisWeekResult()
    {
    }
    /// <summary>
    /// Called from HandleIsReceivingMessage on a 0 to 1 change, and SubHandlePrivateMessage on the
    /// reverse change. The two stay paired only if nothing else subscribes.
    /// </summary>
    public void AddHandlePrivateMessage()
    {
        getDBRmessage().Child("CompanyMessage").ValueChanged += HandlePrivateMessage;
    }
    public void SubHandlePrivateMessage()
    {
        getDBRmessage().Child("CompanyMessage").ValueChanged -= HandlePrivateMessage;
    }
    /// <summary>
    /// Merges server messages into the local list. A message is added only if its key is new and it
    /// was created after the player's join time, or it is titled "Welcome!". Local messages are
    /// never removed here.
    /// </summary>
    public void HandlePrivateMessage(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }
        if (args.Snapshot != null)
        {
            foreach (DataSnapshot data in args.Snapshot.Children)
            {
                PrivateMessage msg = JsonUtility.FromJson<PrivateMessage>(data.Value.ToString());
                if (getPrivateMessageWithKey(msg.keyMsg) == null)
                {
                    // timeJoinedGame and timeCreated are both FILETIME values; a positive
                    // difference means the message is newer than the player's join time.
                    if ((System.DateTime.FromFileTimeUtc(long.Parse(msg.timeCreated)) - System.DateTime.FromFileTimeUtc(gameData.timeJoinedGame)).TotalSeconds > 0 || msg.title == "Welcome!")
                    {
                        gameData.privateMessages.Add(msg);
                    }
                }
            }
        }
        // Rebuilds the list even when the snapshot is null, so the UI matches the local data after
        // every event.
        ListPrivateMessageVoid();

    }
    public void CheckGetMessage()
    {
        // Each call adds another handler; HandleIsReceivingMessage then handles message
        // subscription based on the flag's value.
        getDBRmessage().Child("IsGetMessage").ValueChanged += HandleIsReceivingMessage;
    }
    public void CheckUpdateLeague()
    {
        getDBRmessage().Child("IsUpdatingLeague").ValueChanged += HandleIsUpdatingLeague;
    }
    public void LeaderBoardPress()
    {
        WorldRankingPress();
        isShowRankMe = false;
        SwitchShowRank(0);
    }
    public void PlayJoinedAClub()
    {
        joinedAClub.gameObject.SetActive(true);
        SoundController.instance.JoinedAClub();
    }
    /// <summary>
    /// Opens the match-info panel with only child 0 visible, then shows the detail panel for the
    /// message type: 3 for LegendCoach, 2 for ClubsWar, 1 for FriendlyMatchRequest. Any other type
    /// shows no detail panel.
    /// </summary>
    public void GetMessageResult(string key)
    {
        panelMatchInfo.gameObject.SetActive(true);
        panelMatchInfo.transform.GetChild(0).gameObject.SetActive(true);
        panelMatchInfo.transform.GetChild(1).gameObject.SetActive(false);
        panelMatchInfo.transform.GetChild(2).gameObject.SetActive(false);
        panelMatchInfo.transform.GetChild(3).gameObject.SetActive(false);
        panelMatchInfo.transform.GetChild(4).gameObject.SetActive(false);
        panelMatchInfo.transform.GetChild(5).gameObject.SetActive(false);
        getDBRmessage();
        DatabaseReference reference = getDBRmessage();
        MessageMatch msgMatch = GetMessageMatch(key);
        // Only cached matches with sts 2 are reused. Any other cached entry is dropped, so the
        // data is fetched again from DataMatchClub.
        if(msgMatch != null && msgMatch.sts != 2)
        {
            gameData.matchesClub.Remove(msgMatch);
            msgMatch = null;
        }
        if (msgMatch == null)
        {
            reference.Child("DataMatchClub").Child(gameData.club.id).Child(key).GetValueAsync().ContinueWithOnMainThread(task =>
            {
                if (!task.IsFaulted && task.IsCompleted)
                {
                    DataSnapshot snapshot = task.Result;
                    // The fetched value is a JSON string. If the key does not exist,
                    // snapshot.Value is null and ToString throws inside the continuation.
                    MessageMatch matchData = JsonUtility.FromJson<MessageMatch>(snapshot.Value.ToString());
                    if(matchData.messageType == SelfMessageType.LegendCoach)
                    {
                        GameObject panel = panelMatchInfo.transform.GetChild(3).gameObject;
                        panel.gameObject.SetActive(true);
                        panel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                        panel.GetComponent<MessageInfo>().type = SelfMessageType.LegendCoach;
                        panel.GetComponent<MessageInfo>().msgMatch = matchData;
                        panel.GetComponent<MessageInfo>().Display();
                    }
                    else if (matchData.messageType == SelfMessageType.ClubsWar)
                    {
                        GameObject panel = panelMatchInfo.transform.GetChild(2).gameObject;
                        panel.gameObject.SetActive(true);
                        panel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                        panel.GetComponent<MessageInfo>().type = SelfMessageType.ClubsWar;
                        panel.GetComponent<MessageInfo>().msgMatch = matchData;
                        panel.GetComponent<MessageInfo>().Display();
                    }
                    else if (matchData.messageType == SelfMessageType.FriendlyMatchRequest)
                    {
                        GameObject panel = panelMatchInfo.transform.GetChild(1).gameObject;
                        panel.gameObject.SetActive(true);
                        panel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                        panel.GetComponent<MessageInfo>().type = SelfMessageType.FriendlyMatchRequest;
                        panel.GetComponent<MessageInfo>().msgMatch = matchData;
                        panel.GetComponent<MessageInfo>().Display();
                    }
                    // Caches the fetched match, so a later call with sts 2 can skip the network.
                    gameData.matchesClub.Add(matchData);
                }
            });
        }
        else
        {
            MessageMatch msgMatch1 = msgMatch;
            if (msgMatch1.messageType == SelfMessageType.LegendCoach)
            {
                GameObject panel = panelMatchInfo.transform.GetChild(3).gameObject;
                panel.gameObject.SetActive(true);
                panel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                panel.GetComponent<MessageInfo>().type = SelfMessageType.LegendCoach;
                    panel.GetComponent<MessageInfo>().msgMatch = msgMatch1;
                panel.GetComponent<MessageInfo>().Display();
            }
            else if (msgMatch1.messageType == SelfMessageType.ClubsWar)
            {
                GameObject panel = panelMatchInfo.transform.GetChild(2).gameObject;
                panel.gameObject.SetActive(true);
                panel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                panel.GetComponent<MessageInfo>().type = SelfMessageType.ClubsWar;
                panel.GetComponent<MessageInfo>().msgMatch = msgMatch1;
                panel.GetComponent<MessageInfo>().Display();
            }
            else if (msgMatch1.messageType == SelfMessageType.FriendlyMatchRequest)
            {
                GameObject panel = panelMatchInfo.transform.GetChild(1).gameObject;
                panel.gameObject.SetActive(true);
                panel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                panel.GetComponent<MessageInfo>().type = SelfMessageType.FriendlyMatchRequest;
                panel.GetComponent<MessageInfo>().msgMatch = msgMatch1;
                panel.GetComponent<MessageInfo>().Display();
            }

        }
    }
    /// <summary>
    /// Works on gameData.legendCoach itself, so every change lands in the saved data. A status of 1
    /// levels the coach up: +25 max rating, +100 max energy, +50 score capped at 5000 (4980 becomes
    /// 5000), full refill and a random staff index 0–14. The member list is reset in every case.
    /// </summary>
    public LegendTennisCoach NewLegendTennisCoach(int statusLastOne)
    {
        LegendTennisCoach legend = gameData.legendCoach;
        if (statusLastOne == 1)
        {
            legend.currentLevel++;
            legend.maxRating += 25;
            legend.maxEnergy += 100;
            legend.score += 50;
            legend.ratting = legend.maxRating;
            legend.energy = legend.maxEnergy;
            legend.sts = 0;
            legend.indx = Random.Range(0, 15);
            if (legend.score > 5000)
                legend.score = 5000;
        }

        legend.members = new List<MemberDamage>();
        return legend;
    }
    public void RemoveEventLogs()
    {
        getDBRmessage().Child("clubID").Child(gameData.club.id).Child("eventlog").RemoveValueAsync();
    }
    public void NewCoach()
    {
        // twentyHours holds 3600 * 23 = 82800 seconds, the cycle length used here.
        double twentyHours = 3600 * 23;
        // Elapsed seconds modulo 82800 gives how far the current cycle has run. For example, 90000
        // s elapsed gives 7200.
        timeLegendCoach = (int)(DateTime.UtcNow - DateTime.FromFileTimeUtc(long.Parse(gameData.legendCoach.timeCreated))).TotalSeconds % twentyHours;
        // The new creation time is now minus that remainder, 2 hours ago in the example, so cycles
        // stay on 82800-second boundaries from the first creation time.
        NewLegendTennisCoach(gameData.legendCoach.sts).timeCreated
                        = (DateTime.UtcNow - TimeSpan.FromSeconds(timeLegendCoach)).ToFileTimeUtc().ToString();

        instance.SaveLegendTennisCoachInfo(gameData.legendCoach);
        RemoveEventLogs();
    }
    public void UpdateLegendCoach()
    {
        Debug.Log("OK! 0");
        double twentyOneHours = 3600 * 23;
        // Once more than 82800 s have passed, a new coach starts and the method returns without
        // refreshing the panel; the next call shows the new coach.
        if ((DateTime.UtcNow - DateTime.FromFileTimeUtc(long.Parse(gameData.legendCoach.timeCreated))).TotalSeconds > twentyOneHours)
        {
            NewCoach();
            return;
        }
        // Countdown against 3600 * 22 = 79200 s. For example, 3600 s elapsed leaves 75600, and
        // between 79200 and 82800 s elapsed the value is negative.
        timeLegendCoach = (3600 * 22) - (int)(DateTime.UtcNow - DateTime.FromFileTimeUtc(long.Parse(gameData.legendCoach.timeCreated))).TotalSeconds;
        // The staff index must be within Generation.instance.staffs; NewLegendTennisCoach picks it
        // from 0–14.
        panelLegendCoach.transform.GetChild(1).GetComponent<Text>().text = Generation.instance.staffs[gameData.legendCoach.indx].name;
        panelLegendCoach.transform.GetChild(0).GetComponent<Image>().sprite = Generation.instance.staffs[gameData.legendCoach.indx].av;
        panelLegendCoach.transform.GetChild(2).GetComponent<Text>().text = "Rating: " + gameData.legendCoach.ratting + "/" + gameData.legendCoach.maxRating;
        panelLegendCoach.transform.GetChild(6).GetComponent<Text>().text = "Score " + gameData.legendCoach.score.ToString();
        panelLegendCoach.transform.GetChild(9).GetComponent<Text>().text = "Energy: " + gameData.legendCoach.energy + "/" + gameData.legendCoach.maxEnergy;
        // Each bar's fill is its x scale set to current / max as a float. For example, a rating of
        // 50 out of 200 gives 0.25.
        EventController2.instance.ratingTennisCoach.transform.GetChild(0).localScale = 
            new Vector3((float) gameData.legendCoach.ratting/gameData.legendCoach.maxRating,1,1);
        EventController2.instance.ratingTennisCoach.transform.GetChild(1).GetComponent<Text>().text =
            gameData.legendCoach.ratting.ToString() + "/" + gameData.legendCoach.maxRating;
        EventController2.instance.energyTennisCoach.transform.GetChild(0).localScale = 
            new Vector3((float)gameData.legendCoach.energy / gameData.legendCoach.maxEnergy, 1, 1);
        EventController2.instance.energyTennisCoach.transform.GetChild(1).GetComponent<Text>().text =
            gameData.legendCoach.energy.ToString() + "/" + gameData.legendCoach.maxEnergy;
        EventController2.instance.textLevelCoach.text = "Level " + gameData.legendCoach.currentLevel.ToString();
        EventController2.instance.UpdateSmallTopTrainPanel();
    }
    /// <summary>
    /// Returns the first cached match with the given key, or null if there is none;
    /// GetMessageResult uses null to decide to fetch from the server.
    /// </summary>
    public MessageMatch GetMessageMatch(string key)
    {
        foreach(MessageMatch msg in gameData.matchesClub)
        {
           if(msg.keyMsg == key)
            {
                return msg;
            }
        }
        return null;
    }
    public void BuyingItem(int i)
    {
        // Opens the parent of buyingItemPanel, starts the quantity at 0 and the multiplier at 1
        // before UpdateBuyingItem refreshes the view.
        buyingItemPanel.transform.parent.gameObject.SetActive(true);
        currentItembuying = i;
        amountItemBuy = 0;

        EventController3.instance.UpdateMultiply(1);
        UpdateBuyingItem();
    }
}
