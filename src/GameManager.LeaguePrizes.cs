/*
 * Handles player messaging, blocking and the league ranking screens. Invites are written under
 * PrivateMessage/<recipient gameID>/<push key> in the Firebase Realtime Database. They are read
 * back through a ValueChanged subscription on the player's own node, and each message is added
 * once, by its key. Blocking and unblocking edit gameData.bloPlayers, then RefreshPlayersMessage
 * re-walks the message rows to hide or show them. League views share showWhichLeague and
 * isShowRankLeagueMe, plus their last-week copies: ShowLeagueRankOf picks player or club mode, and
 * SwitchShowRankLeague sets the region, redraws the info panel (UpdateInfoLeague,
 * UpdatePrizeLeague, PrizeLeague) and then draws a cached list or subscribes to load one. Club war
 * messages go through one stored query, which must be the same object later used to unsubscribe.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Firebase.Database;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class GameManager : MonoBehaviour
{
    public void SendInviteMessage()
    {
        // Writes an invite to tmpINFOPlayer, so that field must hold the recipient before this is
        // called.
        DatabaseReference databaseReference = getDBRmessage();
        PrivateMessage privateMessage = new PrivateMessage();
        privateMessage.type = CompanyMessasgeType.Invite;
        privateMessage.title = "The invitation to our clan!";
        privateMessage.from = gameData.myNickName;
        privateMessage.clubID = gameData.club.id;
        // Push().Key makes a unique, time-ordered child key without writing anything. The same key
        // is the node name and is stored in keyMsg, so the receiver can tell whether it already
        // has this message.
        string key = databaseReference.Child("PrivateMessage").Child(tmpINFOPlayer.gameID).Push().Key;
        privateMessage.keyMsg = key;
        // Stored as a string of FILETIME ticks, which are 100-nanosecond intervals since 1601 UTC,
        // so a reader must parse it with DateTime.FromFileTimeUtc.
        privateMessage.timeCreated = DateTime.UtcNow.ToFileTimeUtc().ToString();
        // The message is saved as a JSON string, not as a tree of child values, and the readers
        // call JsonUtility.FromJson on Value.ToString(). The write task is not awaited, so the
        // button below appears whether or not the write succeeds.
        databaseReference.Child("PrivateMessage").Child(tmpINFOPlayer.gameID).Child(key).SetValueAsync(JsonUtility.ToJson(privateMessage));
        EventController2.instance.invitedBttn.gameObject.SetActive(true);
    }

    public void AddHandlePrivateMessageInvites()
    {
        DatabaseReference databaseReference = getDBRmessage();
        // Listens on the local player's own node, the same path that SendInviteMessage writes to
        // for its recipient. The handler attached here is HandlePrivateMessage.
        Query reference = databaseReference.Child("PrivateMessage").Child(gameData.gameID);
        reference.ValueChanged += HandlePrivateMessage;
    }

    /// <summary>
    /// ValueChanged delivers the whole node each time, so every stored message arrives again on
    /// every change. A message is added only when getPrivateMessageWithKey returns null for its
    /// keyMsg, so messages already in gameData.privateMessages are not added twice.
    /// </summary>
    public void HandlePrivateMessageInvites(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            // A database error ends the handler without logging and without refreshing the list.
            return;
        }
        foreach (DataSnapshot dataSnapshot in args.Snapshot.Children)
        {
            // Each child value must be the JSON string written by SendInviteMessage. A child
            // stored in any other shape would not parse into PrivateMessage.
            PrivateMessage privateMessage = JsonUtility.FromJson<PrivateMessage>(dataSnapshot.Value.ToString());
            if (getPrivateMessageWithKey(privateMessage.keyMsg) == null)
            {
                gameData.privateMessages.Add(privateMessage);
            }
        }
        // The list is redrawn after each delivery, even when nothing new was added.
        ListPrivateMessageVoid();
    }

    /// <summary>
    /// Builds a compact duration, adding only the parts that are greater than zero. Seconds have no
    /// unit suffix and are always appended. Example: 1 day, 2 hours, 0 minutes and 5 seconds gives
    /// "1d2h5". A span of exactly 3 minutes gives "3m0".
    /// </summary>
    public string FormatTimesDeal(TimeSpan t)
    {
        string text = "";
        if (t.Days > 0)
        {
            text += t.Days.ToString() + "d";
        }
        if (t.Hours > 0)
        {
            text += t.Hours.ToString() + "h";
        }
        if (t.Minutes > 0)
        {
            text += t.Minutes.ToString() + "m";
        }
        // Negative seconds, which occur only when the span is negative, are shown as "0".
        if (t.Seconds >= 0)
        {
            text += t.Seconds.ToString();
        }
        else
        {
            text += "0";
        }
        return text;
    }

    /// <summary>
    /// Turns an elapsed time into a relative label. Example: 0 days, 3 hours and 20 minutes gives
    /// "3h20m ago". Seconds are dropped, so 1 hour and 30 seconds gives "1h ago".
    /// </summary>
    public string FormatTimesRange(TimeSpan t)
    {
        string text = "";
        if (t.Days > 0)
        {
            text += t.Days.ToString() + "d";
        }
        if (t.Hours > 0)
        {
            text += t.Hours.ToString() + "h";
        }
        if (t.Minutes > 0)
        {
            text += t.Minutes.ToString() + "m";
        }
        text += " ago";
        // Anything under one minute, with no days or hours, becomes "now". The suffix built above
        // is thrown away in that case.
        if (t.Days == 0 && t.Hours == 0 && t.Minutes < 1)
        {
            return "now";
        }
        return text;
    }

    /// <summary>
    /// Walks the rows already created in the club and international message lists and hides each
    /// row whose sender's gameID is in the block list. Rows for players who are no longer blocked
    /// are shown again, so the method can be run after any change to gameData.bloPlayers.
    /// </summary>
    public void RefreshPlayersMessage()
    {
        foreach (object obj in EventController.instance.contentClubMessage.transform)
        {
            Transform transform = (Transform)obj;
            // Notification rows read the sender from msg, and the match-type rows below read it
            // from msgMatch. Rows of any other type, or rows with no MessageInfo, are left as they
            // are.
            if (transform.GetComponent<MessageInfo>() != null && transform.GetComponent<MessageInfo>().type == SelfMessageType.Notification)
            {
                if (IsInListBlo(transform.GetComponent<MessageInfo>().msg.gameID))
                {
                    transform.gameObject.SetActive(false);
                }
                else
                {
                    transform.gameObject.SetActive(true);
                }
            }
            if (transform.GetComponent<MessageInfo>() != null && (transform.GetComponent<MessageInfo>().type == SelfMessageType.ClubsWar || transform.GetComponent<MessageInfo>().type == SelfMessageType.FriendlyMatchRequest || transform.GetComponent<MessageInfo>().type == SelfMessageType.LegendCoach))
            {
                if (IsInListBlo(transform.GetComponent<MessageInfo>().msgMatch.gameID))
                {
                    transform.gameObject.SetActive(false);
                }
                else
                {
                    transform.gameObject.SetActive(true);
                }
            }
        }
        // Hiding rows changes the layout group's size, so it is rebuilt now rather than at the end
        // of the frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(EventController.instance.contentClubMessage.transform.GetComponent<RectTransform>());
        // The international list is checked only for Notification rows.
        foreach (object obj2 in EventController.instance.contentInternationalMessage.transform)
        {
            Transform transform2 = (Transform)obj2;
            if (transform2.GetComponent<MessageInfo>() != null && transform2.GetComponent<MessageInfo>().type == SelfMessageType.Notification)
            {
                if (IsInListBlo(transform2.GetComponent<MessageInfo>().msg.gameID))
                {
                    transform2.gameObject.SetActive(false);
                }
                else
                {
                    transform2.gameObject.SetActive(true);
                }
            }
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(EventController.instance.contentInternationalMessage.transform.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Removes the first block entry whose gameID matches tmpINFOPlayer, then redraws the block
    /// list and the message lists.
    /// </summary>
    public void UnblockPlayer()
    {
        foreach (SimpleInfo simpleInfo in gameData.bloPlayers)
        {
            if (simpleInfo.gameID == tmpINFOPlayer.gameID)
            {
                gameData.bloPlayers.Remove(simpleInfo);
                // The break is needed. Removing from a List inside its own foreach would make the
                // next MoveNext throw InvalidOperationException.
                break;
            }
        }
        unblockPlayerPanel.gameObject.SetActive(false);
        ShowListBlockPlayers();
        RefreshPlayersMessage();
    }

    /// <summary>
    /// Appends tmpINFOPlayer to the block list and hides that player's existing message rows at
    /// once through RefreshPlayersMessage.
    /// </summary>
    public void BloPlayer()
    {
        gameData.bloPlayers.Add(tmpINFOPlayer);
        blockPlayersPanel.gameObject.SetActive(false);
        RefreshPlayersMessage();
    }

    /// <summary>
    /// Child 0 of the content object is the row template. It is reused as the first row and cloned
    /// for each further blocked player. Example: 3 blocked players give the template plus 2 clones,
    /// in list order.
    /// </summary>
    public void ShowListBlockPlayers()
    {
        listBlockPlayer.gameObject.SetActive(true);
        GameObject gameObject = listBlockPlayer.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;
        // With an empty list only the template is hidden, and the method returns before the
        // clean-up loop below.
        if (gameData.bloPlayers.Count == 0)
        {
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
            return;
        }
        gameObject.transform.GetChild(0).gameObject.SetActive(true);
        // DestroyImmediate is required here. Destroy only takes effect at the end of the frame, so
        // childCount would never drop and the loop would never end.
        while (gameObject.transform.childCount > 1)
        {
            DestroyImmediate(gameObject.transform.GetChild(1).gameObject);
        }
        // The array gives the rows a fixed snapshot of the list, in the same order as the loop
        // index.
        SimpleInfo[] array = gameData.bloPlayers.ToArray();
        for (int i = 0; i < gameData.bloPlayers.Count; i++)
        {
            GameObject gameObject2;
            if (i > 0)
            {
                gameObject2 = InstantiateGameObjectUI(gameObject.transform.GetChild(0).gameObject);
            }
            else
            {
                gameObject2 = gameObject.transform.GetChild(0).gameObject;
            }
            // Moving each row to the end makes the sibling order match the block-list order.
            gameObject2.transform.SetAsLastSibling();
            gameObject2.GetComponent<BloPl>().spl = array[i];
            gameObject2.GetComponent<BloPl>().DisPlay();
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(gameObject.GetComponent<RectTransform>());
    }

    public void ShowBlockPlayerPress()
    {
        blockPlayersPanel.gameObject.SetActive(true);
        // Builds the confirmation text with a rich-text color tag around the name of
        // tmpINFOPlayer. The Text component is reached by a fixed child path in the panel prefab.
        blockPlayersPanel.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = "You will no longer see any messages sent by <color=\"#12A4E5\">" + tmpINFOPlayer.name + "</color>.";
    }

    public void ShowUnblockPlayer()
    {
        unblockPlayerPanel.gameObject.SetActive(true);
        unblockPlayerPanel.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = "You will receive messages sent by <color=\"#12A4E5\">" + tmpINFOPlayer.name + "</color> again.";
    }

    public void CareerStatisticsPress()
    {
        careertatisticsPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Child 0 of the chat settings panel is hidden while the player is in a club and shown
    /// otherwise. The layout is rebuilt because that child's size changes.
    /// </summary>
    public void ChatSettingPress()
    {
        settingChat.gameObject.SetActive(true);
        if (isInClub)
        {
            settingChat.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            settingChat.transform.GetChild(0).gameObject.SetActive(true);
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(settingChat.GetComponent<RectTransform>());
    }

    public void RankedStatisticsPress()
    {
        EventController2.instance.UpdateAreneStatistics();
    }

    /// <summary>
    /// Called with the whole snapshot of the stored query, which holds at most the last 100 club
    /// war messages.
    /// </summary>
    public void HandleClubWarMessage(object sender, ValueChangedEventArgs args)
    {
        // args is checked for null before it is used, so the method can also be called directly
        // with null to clear the list.
        if (args != null && args.DatabaseError != null)
        {
            Debug.LogError(args.DatabaseError.Message);
            return;
        }
        int num = 0;
        // No snapshot, or no children, clears the club list by passing a null snapshot.
        if (args == null || args.Snapshot == null || args.Snapshot.ChildrenCount == 0L)
        {
            EventController.instance.ListMessageClub(null, true);
            Debug.Log("NULL NULL ARGS");
            return;
        }
        if (args.Snapshot.Value == null)
        {
            Debug.Log("No Club War Messages!");
            Debug.Log(args.Snapshot.ChildrenCount);
        }
        else
        {
            num = (int)args.Snapshot.ChildrenCount;
        }
        // The latest snapshot is kept on EventController2 for other code to read. Both branches
        // below then pass the same snapshot to ListMessageClub.
        EventController2.instance.clubWarDS = args.Snapshot;
        if (num == 0)
        {
            Debug.Log("List club war message " + args.Snapshot.ChildrenCount);
            EventController.instance.ListMessageClub(args.Snapshot, true);
            return;
        }
        Debug.Log("List club war message " + args.Snapshot.ChildrenCount);
        EventController.instance.ListMessageClub(args.Snapshot, true);
    }

    public void AddHandleClubTotalWinningDetail()
    {
    }

    /// <summary>
    /// Holds the exact query object the handler is attached to. A new query built from the same
    /// path would be a different object, so -= on it would not remove the handler.
    /// </summary>
    private Query clubWarMessageQuery;

    public void AddHandleClubWarMessage()
    {
        DatabaseReference databaseReference = getDBRmessage();
        // Subscribing is skipped for a player who has not joined a club, since gameData.club.id is
        // used in the path.
        if (GameManager.instance.gameData.joinedClubs)
        {
            Query reference = databaseReference.Child("clubID").Child(gameData.club.id).Child("messagesClubWar");
            // LimitToLast(100) keeps only the last 100 children in default key order. Push keys
            // sort by time, so these are the newest 100 if the messages are stored under push
            // keys.
            clubWarMessageQuery = reference.LimitToLast(100);
            clubWarMessageQuery.ValueChanged += HandleClubWarMessage;
        }
    }

    public void SubHandleClubWarMessage()
    {
        // The handler is removed from the same query object that AddHandleClubWarMessage added it
        // to, so this needs neither the club id nor joinedClubs, which LeaveClub clears first.
        if (clubWarMessageQuery != null)
        {
            clubWarMessageQuery.ValueChanged -= HandleClubWarMessage;
            clubWarMessageQuery = null;
        }
    }

    public void setTrueShow()
    {
        isShowingRanking = true;
    }

    /// <summary>
    /// Turns the global ranking to player (true) or club (false) mode. Choosing player mode while
    /// the player list is already active does nothing.
    /// </summary>
    public void ShowRankOf(bool showMe)
    {
        if (showMe && contentMeGlobal.activeInHierarchy)
        {
            return;
        }
        isShowRankMe = showMe;
        // Index 1 is reset to 0 when club mode is chosen, so the club view does not open on that
        // index.
        if (!showMe && showWhich == 1)
        {
            showWhich = 0;
        }
        SwitchShowRank(showWhich);
    }

    /// <summary>
    /// Same flow as ShowRankOf, but for the current league. It sets the mode flag first, because
    /// SwitchShowRankLeague reads it.
    /// </summary>
    public void ShowLeagueRankOf(bool showMe)
    {
        if (showMe && EventController2.instance.contentMeGlobalLeague.activeInHierarchy)
        {
            return;
        }
        isShowRankLeagueMe = showMe;
        if (!showMe && showWhichLeague == 1)
        {
            showWhichLeague = 0;
        }
        SwitchShowRankLeague(showWhichLeague);
    }

    /// <summary>
    /// Copy of ShowLeagueRankOf for last week's league, using the LastWeek flags and its own index.
    /// </summary>
    public void ShowLeagueRankOfLastWeek(bool showMe)
    {
        if (showMe && EventController2.instance.contentMeGlobalLeagueLastWeek.activeInHierarchy)
        {
            return;
        }
        isShowRankLeagueMeLastWeek = showMe;
        if (!showMe && showWhichLeagueLastWeek == 1)
        {
            showWhichLeagueLastWeek = 0;
        }
        SwitchShowRankLeagueLastWeek(showWhichLeagueLastWeek);
    }

    public void SendText()
    {
    }

    /// <summary>
    /// Hides both ranking panels. The Switch methods call these before turning on the one that
    /// matches the current mode.
    /// </summary>
    public void DeactiveAll()
    {
        rankMeGlobal.gameObject.SetActive(false);
        rankClubGlobal.gameObject.SetActive(false);
    }

    public void DeactiveAllLeague()
    {
        EventController2.instance.rankMeGlobalLeague.gameObject.SetActive(false);
        EventController2.instance.rankClubGlobalLeague.gameObject.SetActive(false);
    }

    public void DeactiveAllLeagueLastWeek()
    {
        EventController2.instance.rankMeGlobalLeagueLastWeek.gameObject.SetActive(false);
        EventController2.instance.rankClubGlobalLeagueLastWeek.gameObject.SetActive(false);
    }

    /// <summary>
    /// Looks up the prize for a rank. whichL is the league index used by showWhichLeague, and
    /// isRankMe picks the player table over the club table. Indexes 2 to 6 share one table. The
    /// rank ranges do not overlap, so at most one branch sets num, and any rank outside 1 to 50 or
    /// any index outside 0 to 6 returns 0. Example: (0, true, 7) returns 10000, and (3, false, 30)
    /// returns 20.
    /// </summary>
    public int PrizeLeague(int whichL, bool isRankMe, int rank)
    {
        int num = 0;
        if (isRankMe)
        {
            if (whichL == 0)
            {
                if (rank == 1)
                {
                    num = 100000;
                }
                if (rank == 2)
                {
                    num = 40000;
                }
                if (rank >= 3 && rank <= 10)
                {
                    num = 10000;
                }
                if (rank >= 11 && rank <= 50)
                {
                    num = 5000;
                }
            }
            if (whichL == 1)
            {
                if (rank == 1)
                {
                    num = 10000;
                }
                if (rank == 2)
                {
                    num = 3000;
                }
                if (rank >= 3 && rank <= 10)
                {
                    num = 1000;
                }
                if (rank >= 11 && rank <= 50)
                {
                    num = 300;
                }
            }
            if (whichL == 2 || whichL == 3 || whichL == 4 || whichL == 5 || whichL == 6)
            {
                if (rank == 1)
                {
                    num = 50000;
                }
                if (rank == 2)
                {
                    num = 20000;
                }
                if (rank >= 3 && rank <= 10)
                {
                    num = 5000;
                }
                if (rank >= 11 && rank <= 50)
                {
                    num = 1000;
                }
            }
        }
        else
        {
            if (whichL == 0)
            {
                if (rank == 1)
                {
                    num = 300;
                }
                if (rank == 2)
                {
                    num = 100;
                }
                if (rank >= 3 && rank <= 10)
                {
                    num = 50;
                }
                if (rank >= 11 && rank <= 50)
                {
                    num = 20;
                }
            }
            if (whichL == 1)
            {
                if (rank == 1)
                {
                    num = 20000;
                }
                if (rank == 2)
                {
                    num = 5000;
                }
                if (rank >= 3 && rank <= 10)
                {
                    num = 1000;
                }
                if (rank >= 11 && rank <= 50)
                {
                    num = 300;
                }
            }
            if (whichL == 2 || whichL == 3 || whichL == 4 || whichL == 5 || whichL == 6)
            {
                if (rank == 1)
                {
                    num = 100;
                }
                if (rank == 2)
                {
                    num = 50;
                }
                if (rank >= 3 && rank <= 10)
                {
                    num = 30;
                }
                if (rank >= 11 && rank <= 50)
                {
                    num = 20;
                }
            }
        }
        return num;
    }

    public void UpdatePrizeLeague()
    {
        GameObject infoLeaguePanel = EventController2.instance.infoLeaguePanel;
        // Rows 1 to 4 show one prize for each bracket. Ranks 3 and 11 stand for the 3–10 and 11–50
        // brackets, since PrizeLeague returns the same value for every rank in a bracket.
        infoLeaguePanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = FormatMoneyPrize(PrizeLeague(showWhichLeague, isShowRankLeagueMe, 1));
        infoLeaguePanel.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = FormatMoneyPrize(PrizeLeague(showWhichLeague, isShowRankLeagueMe, 2));
        infoLeaguePanel.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = FormatMoneyPrize(PrizeLeague(showWhichLeague, isShowRankLeagueMe, 3));
        infoLeaguePanel.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = FormatMoneyPrize(PrizeLeague(showWhichLeague, isShowRankLeagueMe, 11));
        // Child 2 of each row is shown in player mode and child 3 in club mode, so exactly one of
        // the pair is active.
        if (isShowRankLeagueMe)
        {
            infoLeaguePanel.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
            infoLeaguePanel.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
            infoLeaguePanel.transform.GetChild(2).GetChild(2).gameObject.SetActive(true);
            infoLeaguePanel.transform.GetChild(2).GetChild(3).gameObject.SetActive(false);
            infoLeaguePanel.transform.GetChild(3).GetChild(2).gameObject.SetActive(true);
            infoLeaguePanel.transform.GetChild(3).GetChild(3).gameObject.SetActive(false);
            infoLeaguePanel.transform.GetChild(4).GetChild(2).gameObject.SetActive(true);
            infoLeaguePanel.transform.GetChild(4).GetChild(3).gameObject.SetActive(false);
            return;
        }
        infoLeaguePanel.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
        infoLeaguePanel.transform.GetChild(1).GetChild(3).gameObject.SetActive(true);
        infoLeaguePanel.transform.GetChild(2).GetChild(2).gameObject.SetActive(false);
        infoLeaguePanel.transform.GetChild(2).GetChild(3).gameObject.SetActive(true);
        infoLeaguePanel.transform.GetChild(3).GetChild(2).gameObject.SetActive(false);
        infoLeaguePanel.transform.GetChild(3).GetChild(3).gameObject.SetActive(true);
        infoLeaguePanel.transform.GetChild(4).GetChild(2).gameObject.SetActive(false);
        infoLeaguePanel.transform.GetChild(4).GetChild(3).gameObject.SetActive(true);
    }

    /// <summary>
    /// Same as UpdatePrizeLeague, but reads the LastWeek index and mode and writes to the last-week
    /// info panel.
    /// </summary>
    public void UpdatePrizeLeagueLastWeek()
    {
        GameObject infoLeaguePanelLastWeek = EventController2.instance.infoLeaguePanelLastWeek;
        infoLeaguePanelLastWeek.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = FormatMoneyPrize(PrizeLeague(showWhichLeagueLastWeek, isShowRankLeagueMeLastWeek, 1));
        infoLeaguePanelLastWeek.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = FormatMoneyPrize(PrizeLeague(showWhichLeagueLastWeek, isShowRankLeagueMeLastWeek, 2));
        infoLeaguePanelLastWeek.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = FormatMoneyPrize(PrizeLeague(showWhichLeagueLastWeek, isShowRankLeagueMeLastWeek, 3));
        infoLeaguePanelLastWeek.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = FormatMoneyPrize(PrizeLeague(showWhichLeagueLastWeek, isShowRankLeagueMeLastWeek, 11));
        if (isShowRankLeagueMeLastWeek)
        {
            infoLeaguePanelLastWeek.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
            infoLeaguePanelLastWeek.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
            infoLeaguePanelLastWeek.transform.GetChild(2).GetChild(2).gameObject.SetActive(true);
            infoLeaguePanelLastWeek.transform.GetChild(2).GetChild(3).gameObject.SetActive(false);
            infoLeaguePanelLastWeek.transform.GetChild(3).GetChild(2).gameObject.SetActive(true);
            infoLeaguePanelLastWeek.transform.GetChild(3).GetChild(3).gameObject.SetActive(false);
            infoLeaguePanelLastWeek.transform.GetChild(4).GetChild(2).gameObject.SetActive(true);
            infoLeaguePanelLastWeek.transform.GetChild(4).GetChild(3).gameObject.SetActive(false);
            return;
        }
        infoLeaguePanelLastWeek.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
        infoLeaguePanelLastWeek.transform.GetChild(1).GetChild(3).gameObject.SetActive(true);
        infoLeaguePanelLastWeek.transform.GetChild(2).GetChild(2).gameObject.SetActive(false);
        infoLeaguePanelLastWeek.transform.GetChild(2).GetChild(3).gameObject.SetActive(true);
        infoLeaguePanelLastWeek.transform.GetChild(3).GetChild(2).gameObject.SetActive(false);
        infoLeaguePanelLastWeek.transform.GetChild(3).GetChild(3).gameObject.SetActive(true);
        infoLeaguePanelLastWeek.transform.GetChild(4).GetChild(2).gameObject.SetActive(false);
        infoLeaguePanelLastWeek.transform.GetChild(4).GetChild(3).gameObject.SetActive(true);
    }

    /// <summary>
    /// The prize rows are refreshed first, then child 0 gets the region title and child 6 gets the
    /// flag for showWhichLeague. An index outside 0 to 6 leaves the old title and flag in place.
    /// </summary>
    public void UpdateInfoLeague()
    {
        GameObject infoLeaguePanel = EventController2.instance.infoLeaguePanel;
        UpdatePrizeLeague();
        if (showWhichLeague == 0)
        {
            infoLeaguePanel.transform.GetChild(0).GetComponent<Text>().text = "Global";
        }
        if (showWhichLeague == 1)
        {
            infoLeaguePanel.transform.GetChild(0).GetComponent<Text>().text = "Local";
        }
        if (showWhichLeague == 2)
        {
            infoLeaguePanel.transform.GetChild(0).GetComponent<Text>().text = "America";
        }
        if (showWhichLeague == 3)
        {
            infoLeaguePanel.transform.GetChild(0).GetComponent<Text>().text = "Asia";
        }
        if (showWhichLeague == 4)
        {
            infoLeaguePanel.transform.GetChild(0).GetComponent<Text>().text = "Europe";
        }
        if (showWhichLeague == 5)
        {
            infoLeaguePanel.transform.GetChild(0).GetComponent<Text>().text = "Ocenia";
        }
        if (showWhichLeague == 6)
        {
            infoLeaguePanel.transform.GetChild(0).GetComponent<Text>().text = "Africa";
        }
        if (showWhichLeague == 0)
        {
            infoLeaguePanel.transform.GetChild(6).GetComponent<Image>().sprite = Generation.SpriteCountry(Country.International);
        }
        if (showWhichLeague == 1)
        {
            // The Local league shows the player's own country flag. The other regions use fixed
            // countries.
            infoLeaguePanel.transform.GetChild(6).GetComponent<Image>().sprite = Generation.SpriteCountry(gameData.myCountry);
        }
        if (showWhichLeague == 2)
        {
            infoLeaguePanel.transform.GetChild(6).GetComponent<Image>().sprite = Generation.SpriteCountry(Country.America);
        }
        if (showWhichLeague == 3)
        {
            infoLeaguePanel.transform.GetChild(6).GetComponent<Image>().sprite = Generation.SpriteCountry(Country.China);
        }
        if (showWhichLeague == 4)
        {
            infoLeaguePanel.transform.GetChild(6).GetComponent<Image>().sprite = Generation.SpriteCountry(Country.UnitedKingdom);
        }
        if (showWhichLeague == 5)
        {
            infoLeaguePanel.transform.GetChild(6).GetComponent<Image>().sprite = Generation.SpriteCountry(Country.Australia);
        }
        if (showWhichLeague == 6)
        {
            infoLeaguePanel.transform.GetChild(6).GetComponent<Image>().sprite = Generation.SpriteCountry(Country.SouthAfrica);
        }
    }

    /// <summary>
    /// Same as UpdateInfoLeague for last week's panel, driven by showWhichLeagueLastWeek.
    /// </summary>
    public void UpdateInfoLeagueLastWeek()
    {
        GameObject infoLeaguePanelLastWeek = EventController2.instance.infoLeaguePanelLastWeek;
        UpdatePrizeLeagueLastWeek();
        if (showWhichLeagueLastWeek == 0)
        {
            infoLeaguePanelLastWeek.transform.GetChild(0).GetComponent<Text>().text = "Global";
        }
        if (showWhichLeagueLastWeek == 1)
        {
            infoLeaguePanelLastWeek.transform.GetChild(0).GetComponent<Text>().text = "Local";
        }
        if (showWhichLeagueLastWeek == 2)
        {
            infoLeaguePanelLastWeek.transform.GetChild(0).GetComponent<Text>().text = "America";
        }
        if (showWhichLeagueLastWeek == 3)
        {
            infoLeaguePanelLastWeek.transform.GetChild(0).GetComponent<Text>().text = "Asia";
        }
        if (showWhichLeagueLastWeek == 4)
        {
            infoLeaguePanelLastWeek.transform.GetChild(0).GetComponent<Text>().text = "Europe";
        }
        if (showWhichLeagueLastWeek == 5)
        {
            infoLeaguePanelLastWeek.transform.GetChild(0).GetComponent<Text>().text = "Ocenia";
        }
        if (showWhichLeagueLastWeek == 6)
        {
            infoLeaguePanelLastWeek.transform.GetChild(0).GetComponent<Text>().text = "Africa";
        }
        if (showWhichLeagueLastWeek == 0)
        {
            infoLeaguePanelLastWeek.transform.GetChild(6).GetComponent<Image>().sprite = Generation.SpriteCountry(Country.International);
        }
        if (showWhichLeagueLastWeek == 1)
        {
            infoLeaguePanelLastWeek.transform.GetChild(6).GetComponent<Image>().sprite = Generation.SpriteCountry(gameData.myCountry);
        }
        if (showWhichLeagueLastWeek == 2)
        {
            infoLeaguePanelLastWeek.transform.GetChild(6).GetComponent<Image>().sprite = Generation.SpriteCountry(Country.America);
        }
        if (showWhichLeagueLastWeek == 3)
        {
            infoLeaguePanelLastWeek.transform.GetChild(6).GetComponent<Image>().sprite = Generation.SpriteCountry(Country.China);
        }
        if (showWhichLeagueLastWeek == 4)
        {
            infoLeaguePanelLastWeek.transform.GetChild(6).GetComponent<Image>().sprite = Generation.SpriteCountry(Country.Europe);
        }
        if (showWhichLeagueLastWeek == 5)
        {
            infoLeaguePanelLastWeek.transform.GetChild(6).GetComponent<Image>().sprite = Generation.SpriteCountry(Country.Australia);
        }
        if (showWhichLeagueLastWeek == 6)
        {
            infoLeaguePanelLastWeek.transform.GetChild(6).GetComponent<Image>().sprite = Generation.SpriteCountry(Country.SouthAfrica);
        }
    }

    /// <summary>
    /// Selects league region p and redraws for the current mode. The index is assigned before
    /// UpdateInfoLeague and the button updates because they read showWhichLeague.
    /// </summary>
    public void SwitchShowRankLeague(int p)
    {
        DeactiveAllLeague();
        showWhichLeague = p;
        UpdateInfoLeague();
        EventController2.instance.UpdateContentBttnLL();
        EventController3.instance.UpdatellRankButtonsLL();
        // For each region, a non-null cached list on EventController2 is drawn at once. A null
        // cache instead calls that region's subscribe method, and no list is drawn in this call.
        // Example: Asia in player mode with llAsia still null calls AddHandleRankUserAsiaLeague.
        if (isShowRankLeagueMe)
        {
            EventController2.instance.rankMeGlobalLeague.gameObject.SetActive(true);
            if (showWhichLeague == 0)
            {
                if (EventController2.instance.llGlobal != null)
                {
                    Debug.Log("NOT NULL");
                    UpdateRankLeaguePlayer(EventController2.instance.contentMeGlobalLeague, EventController2.instance.llGlobal);
                }
                else
                {
                    SubcribeGlobalLeague();
                }
            }
            if (showWhichLeague == 1)
            {
                if (EventController2.instance.llLocal != null)
                {
                    Debug.Log("NOT NULL");
                    UpdateRankLeaguePlayer(EventController2.instance.contentMeGlobalLeague, EventController2.instance.llLocal);
                }
                else
                {
                    AddHandleUserLocalLeague();
                }
            }
            if (showWhichLeague == 2)
            {
                if (EventController2.instance.llAmerica != null)
                {
                    Debug.Log("NOT NULL");
                    UpdateRankLeaguePlayer(EventController2.instance.contentMeGlobalLeague, EventController2.instance.llAmerica);
                }
                else
                {
                    AddHandleRankUserAmericaLeague();
                }
            }
            if (showWhichLeague == 3)
            {
                if (EventController2.instance.llAsia != null)
                {
                    Debug.Log("NOT NULL");
                    UpdateRankLeaguePlayer(EventController2.instance.contentMeGlobalLeague, EventController2.instance.llAsia);
                }
                else
                {
                    AddHandleRankUserAsiaLeague();
                }
            }
            if (showWhichLeague == 4)
            {
                if (EventController2.instance.llEurope != null)
                {
                    Debug.Log("NOT NULL");
                    UpdateRankLeaguePlayer(EventController2.instance.contentMeGlobalLeague, EventController2.instance.llEurope);
                }
                else
                {
                    AddHandleRankUserEuropeLeague();
                }
            }
            if (showWhichLeague == 5)
            {
                if (EventController2.instance.llOceana != null)
                {
                    Debug.Log("NOT NULL");
                    UpdateRankLeaguePlayer(EventController2.instance.contentMeGlobalLeague, EventController2.instance.llOceana);
                }
                else
                {
                    AddHandleRankUserOceanaLeague();
                }
            }
            if (showWhichLeague == 6)
            {
                if (EventController2.instance.llAfrica != null)
                {
                    Debug.Log("NOT NULL");
                    UpdateRankLeaguePlayer(EventController2.instance.contentMeGlobalLeague, EventController2.instance.llAfrica);
                    // The early returns at index 6 end the method after the last region, with the
                    // same effect as falling through to the end.
                    return;
                }
                AddHandleRankUserAfricaLeague();
                return;
            }
        }
        else
        {
            // Club mode uses the club panel and the llClub caches, drawn with
            // UpdateRankTeamTrophiesLeague instead of the player version.
            EventController2.instance.rankClubGlobalLeague.gameObject.SetActive(true);
            if (showWhichLeague == 0)
            {
                if (EventController2.instance.llClubGlobal != null)
                {
                    Debug.Log("NOT NULL");
                    UpdateRankTeamTrophiesLeague(EventController2.instance.contentClubGlobalLeague, EventController2.instance.llClubGlobal);
                }
                else
                {
                    AddHandleRankTeamGlobalLeague();
                }
            }
            if (showWhichLeague == 1)
            {
                if (EventController2.instance.llClubLocal != null)
                {
                    Debug.Log("NOT NULL");
                    UpdateRankTeamTrophiesLeague(EventController2.instance.contentClubGlobalLeague, EventController2.instance.llClubLocal);
                }
                else
                {
                    AddHandleRankTeamLocalLeague();
                }
            }
            if (showWhichLeague == 2)
            {
                if (EventController2.instance.llClubAmerica != null)
                {
                    Debug.Log("NOT NULL");
                    UpdateRankTeamTrophiesLeague(EventController2.instance.contentClubGlobalLeague, EventController2.instance.llClubAmerica);
                }
                else
                {
                    AddHandleRankClubAmericaLeague();
                }
            }
            if (showWhichLeague == 3)
            {
                if (EventController2.instance.llClubAsia != null)
                {
                    Debug.Log("NOT NULL");
                    UpdateRankTeamTrophiesLeague(EventController2.instance.contentClubGlobalLeague, EventController2.instance.llClubAsia);
                }
                else
                {
                    AddHandleRankClubAsiaLeague();
                }
            }
            if (showWhichLeague == 4)
            {
                if (EventController2.instance.llClubEurope != null)
                {
                    Debug.Log("NOT NULL");
                    UpdateRankTeamTrophiesLeague(EventController2.instance.contentClubGlobalLeague, EventController2.instance.llClubEurope);
                }
                else
                {
                    AddHandleRankClubEuropeLeague();
                }
            }
            if (showWhichLeague == 5)
            {
                if (EventController2.instance.llClubOceana != null)
                {
                    Debug.Log("NOT NULL");
                    UpdateRankTeamTrophiesLeague(EventController2.instance.contentClubGlobalLeague, EventController2.instance.llClubOceana);
                }
                else
                {
                    AddHandleRankClubOceaniaLeague();
                }
            }
            if (showWhichLeague == 6)
            {
                if (EventController2.instance.llClubAfrica != null)
                {
                    Debug.Log("NOT NULL");
                    UpdateRankTeamTrophiesLeague(EventController2.instance.contentClubGlobalLeague, EventController2.instance.llClubAfrica);
                    return;
                }
                AddHandleRankClubAfricaLeague();
            }
        }
    }
}
