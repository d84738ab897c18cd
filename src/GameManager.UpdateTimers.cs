/*
 * Keeps the game's timers and timer-driven UI current and syncs chat and club data with the
 * Firebase Realtime Database. Update runs every frame: it counts down VIP time, the deal slot
 * timers, the free-reward timers and the legend coach timer, redraws the clan war and coach
 * panels, drags a power item under the finger and handles the Escape key, then regenerates energy
 * outside matches. CheckForDeal and CheckForFreeReward apply the seconds elapsed since
 * gameData.previousLoginTime to those same timers, then redraw through UpdateDeal and
 * UpdateFreeCoinReward. The chat handlers are value-changed listeners that keep the latest
 * snapshots and pass them to EventController. The club counter handler compares the server's
 * message total with gameData.currentTotalMsg so that only unseen messages are fetched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase;
using Firebase.Database;
using Firebase.Unity.Editor;
using Firebase.Extensions;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using String = System.String;

public partial class GameManager : MonoBehaviour
{
    public float rateWin = 0.9f;
    public MatchFormat matchFormat = MatchFormat.BestOf5;
    public int numWeeksPerSeason = 22;
    public float cooldown = 3;
    public int memberMax = 10;
    public int limitSearchResult = 1000;
    public int numberMemberNeeded = 2;

    public bool isShowRankMe = true;
    public bool isShowRankLeagueMe = true;

    public int baseNumPlayerLocal = 5000;
    public int baseNumPlayerGlobal = 3000000;
    public int baseNumPlayerEu = 1000000;
    public int baseNumPlayerAmerica = 1000000;
    public int baseNumPlayerAsian = 1000000;
    public int baseNumPlayerOceania = 100000;
    public int baseNumPlayerAfica = 300000;
    public float coldownTime = 3;
    public int numWeek = 23;
    public string codeName = "#139DB2";
    public string codeVersion = "#79B1FF";
    /// <summary>
    /// Private but serialized, so Unity writes the inspector value over this initializer.
    /// </summary>
    [SerializeField] private String gameAdID = "YOUR_GAME_AD_ID";
    public int maxRating = 100;
    public int maxTrainingPass = 3;
    public int costPerItem = 5;
    public int maxRewardPerItem = 20;
    public int maxNumCardDesk = 6;
    public int maxAccessories = 5;
    /// <summary>
    /// Replaces the cached club match whose key matches with the fresh server copy, or appends it
    /// if none is cached. The callback runs on the Unity main thread.
    /// </summary>
    public void UpdateValueMatchClub(string key)
    {
        // Reads DataMatchClub/{club id}/{key} once, so gameData.club must be set before the call.
        // A faulted read is dropped and leaves the cache as it was.
        getDBRmessage().Child("DataMatchClub").Child(gameData.club.id).Child(key).GetValueAsync().
            ContinueWithOnMainThread(task =>
            {
                if (!task.IsFaulted && task.IsCompleted)
                {
                    DataSnapshot snapshot = task.Result;
                    {
                        // Removing and then appending moves the refreshed match to the end of
                        // matchesClub instead of keeping its old position.
                        MessageMatch mtest = GetMessageMatch(key);
                        if (mtest == null)
                        {
                            GameManager.instance.gameData.matchesClub.Add(JsonUtility.FromJson<MessageMatch>(snapshot.Value.ToString()));
                        }
                        else
                        {
                            GameManager.instance.gameData.matchesClub.Remove(mtest);
                            GameManager.instance.gameData.matchesClub.Add(JsonUtility.FromJson<MessageMatch>(snapshot.Value.ToString()));

                        }
                    }
                }
            });
    }
    /// <summary>
    /// Listener for the latest international chat. On a database error it returns early, so
    /// interLastest keeps the previous snapshot and no list is redrawn.
    /// </summary>
    void HandleValueLastedChatChangedInter(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }
        interLastest = args.Snapshot;
        ListLastedMessage(args.Snapshot);
        EventController.instance.ListMessage(args.Snapshot);
    }
    
    /// <summary>
    /// Only stores the snapshot in clubLastest. Nothing is redrawn here, so readers of clubLastest
    /// see it on their next draw.
    /// </summary>
    void HandleValueLastedChatChangedClub(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }
        clubLastest = args.Snapshot;
    }
    /// <summary>
    /// Listener for the international room. It stores the snapshot in interMsgs and redraws the
    /// list before it prunes the room.
    /// </summary>
    void HandleValueChangedInter(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }
        List<Message> messages = new List<Message>();
        interMsgs = args.Snapshot;
        EventController.instance.ListMessage(args.Snapshot);
        SubtractHandleInternational();
        // The room is capped at the 100 messages this query lists. One notification deletes only
        // the first child, the oldest one listed; the handler is detached above, so the next
        // opening of the room prunes the next one.
        if (args.Snapshot.ChildrenCount >= 100)
        {
            // Get the first child, the oldest message.
            var getDb = getDBRmessage();
            // The loop body ends in break, so at most one child is removed per notification.
            foreach (var msg in args.Snapshot.Children)
            {
                Debug.Log("Delete a message!");
                // The path is Chat/{language}/{room}/{key}. The removal task is not awaited, so
                // its result is never checked here.
                getDb.Child("Chat").Child(gameData.languageChat.ToString()).Child(gameData.roomChat.ToString()).Child(msg.Key.ToString())
                    .RemoveValueAsync();
                break;
            }
        }
    }
    /// <summary>
    /// Listener for the club room. It stores the snapshot in clubMsgs and redraws it with the
    /// second argument set to false.
    /// </summary>
    void HandleValueChangedClub (object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }

        List<Message> messages = new List<Message>();
        clubMsgs = (args.Snapshot);
        EventController.instance.ListMessageClub(args.Snapshot, false);
        SubtractHandleClub();
      
        // This method never sets initChatClub, so every club event runs ChatToClub and then hides
        // chatPanel until the flag is set to true.
        if (!initChatClub)
        {
            EventController.instance.ChatToClub();
            EventController.instance.chatPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Listener for the club's message counter. The count it reads decides how many of the newest
    /// messages are fetched.
    /// </summary>
    void HandleTotalMsgValueChangedClub(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }

        List<Message> messages = new List<Message>();
        Debug.Log("CLUB MESSAGES: " + GameManager.instance.gameData.currentTotalMsg + " , " +
                  args.Snapshot.Value);
        // A null value means the counter node has no data. The method returns before any list
        // changes or any SaveGameData call.
        if (args.Snapshot.Value == null)
        {
            Debug.Log("OhYeah");
            return; 
        }
        // int.Parse throws if the stored value is not an integer string.
        int now = int.Parse(args.Snapshot.Value.ToString());
        // A counter of 0 means nothing has been synced yet, and a counter above the server's was
        // synced with another club's count. It is set one below the server count so that only
        // the newest message is fetched. Example: server count 40 sets it to 39, and one message
        // is fetched.
        if (GameManager.instance.gameData.currentTotalMsg == 0 || now < GameManager.instance.gameData.currentTotalMsg)
        {
            GameManager.instance.gameData.totalMsg = new LinkedList<MessageClubFormat>();
            GameManager.instance.gameData.initNrChatClub = now - 1;
            GameManager.instance.gameData.currentTotalMsg = now - 1;
        }
        Debug.Log("OHYEAH"+now + " " + GameManager.instance.gameData.currentTotalMsg);
        // Makes sure totalMsg exists before AddFirst below, even when the reset branch above did
        // not run.
        if (GameManager.instance.gameData.totalMsg == null)
        {
            GameManager.instance.gameData.totalMsg = new LinkedList<MessageClubFormat>();
        }
        // The difference is the number of unseen messages. Example: currentTotalMsg 37 and server
        // count 40 add 3 to newMsg and fetch LimitToLast(3).
        if (now != GameManager.instance.gameData.currentTotalMsg)
        {
            var getDb = getDBRmessage();
            EventController3.instance.newMsg += now - instance.gameData.currentTotalMsg;
            EventController3.instance.UpdateNewMsg();
            getDb.Child("clubID").Child(gameData.club.id).Child("messages").LimitToLast(now - instance.gameData.currentTotalMsg).GetValueAsync().
                ContinueWithOnMainThread(task =>
                {
                    if (!task.IsFaulted && task.IsCompleted)
                    {
                        DataSnapshot snapshot = task.Result;
                        Debug.Log(" GET MORE " + snapshot.ChildrenCount);
                        EventController3.instance.MoreMessage(snapshot.ChildrenCount);
                        
                        int idxMsg = 0;
                        // The counter is updated inside the callback, so a second notification
                        // that arrives before this fetch completes still sees the old count.
                        GameManager.instance.gameData.currentTotalMsg = now;
                        foreach (var msg in snapshot.Children)
                        {
                            Debug.Log(idxMsg++ + "  " + msg.Key);
                            // Children arrive in key order, oldest first. AddFirst therefore
                            // leaves the newest message at the head of totalMsg and the oldest at
                            // Last. The type child must be an integer string and data must be a
                            // JSON string for Message.
                            GameManager.instance.gameData.totalMsg.AddFirst(new MessageClubFormat(int.Parse(msg.Child("type").Value.ToString()),
                                JsonUtility.FromJson<Message>(msg.Child("data").Value.ToString()), msg.Key));
                            Debug.Log(idxMsg);
                            Debug.Log(GameManager.instance.gameData.totalMsg.Last.Value.message.message + " zzzz " +
                                      GameManager.instance.gameData.totalMsg.Count);
                            // When the list holds only a single "has left" message, it is emptied
                            // again, so that message alone is never kept.
                            if (GameManager.instance.gameData.totalMsg.Count == 1 &&
                                GameManager.instance.gameData.totalMsg.Last.Value.message.message.Contains("has left"))
                            {
                                GameManager.instance.gameData.totalMsg = new LinkedList<MessageClubFormat>();
                            }
                        }

                        // Redraws run only after every fetched message has been added.
                        EventController.instance.ListMessageClubFinal();
                        instance.ListLastedMessageClub();
                        EventController3.instance.UpdateNewMsg();
                    }
                });
        }
        else
        {
            // The count matches, so nothing is fetched, but the club lists and the new-message
            // badge are still redrawn.
            EventController.instance.ListMessageClubFinal();
            instance.ListLastedMessageClub();
            EventController3.instance.UpdateNewMsg();
        }
        // Runs right after the fetch is started, not from its callback.
        SaveGameData();
    }

    /// <summary>
    /// Returns 100 for any star value.
    /// </summary>
    public int TitanTennisLevel(int star)
    {
        return 100;
    }
    /// <summary>
    /// Coroutine that waits one frame before it hides the profile view and the chat settings.
    /// </summary>
    IEnumerator WaitThenDeactive()
    {
        yield return null;
        instance.viewProfile.gameObject.SetActive(false);
        instance.settingChat.gameObject.SetActive(false);
    }
    /// <summary>
    /// Leading units that are zero are left out, but seconds are always shown. Example: 1 day, 2 h,
    /// 0 min, 5 s gives "1d 2h 5s". A zero span gives "0s".
    /// </summary>
    public String FormatTimeCooldownToSecond(TimeSpan t)
    {
        return (t.Days > 0 ? t.Days + "d " : "" )+ (t.Hours > 0 ? t.Hours + "h " : "")+ (t.Minutes > 0 ? t.Minutes + "m " : "") + t.Seconds +"s";
    }
    /// <summary>
    /// Seconds are dropped. Example: 90 s gives "1m". Any span under one minute gives an empty
    /// string.
    /// </summary>
    public String FormatTimeCooldownToMinut(TimeSpan t)
    {
        return (t.Days > 0 ? t.Days + "d " : "") + (t.Hours > 0 ? t.Hours + "h " : "") + (t.Minutes > 0 ? t.Minutes + "m" : "");
    }
    /// <summary>
    /// Shows only days and hours, each followed by a space. Example: 27 h gives "1d 3h ". Under one
    /// hour it gives an empty string.
    /// </summary>
    public String FormatTimeCooldownToHour(TimeSpan t)
    {
        return (t.Days > 0 ? t.Days + "d " : "") + (t.Hours > 0 ? t.Hours + "h " : "");
    }
    /// <summary>
    /// Gives "Nd " when at least one whole day is left, otherwise an empty string.
    /// </summary>
    public String FormatTimeCooldownToDay(TimeSpan t)
    {
        if (t.Days > 0) return t.Days + "d ";
        else return "";
    }
    /// <summary>
    /// previousLoginTime is a Windows file time. timeMinute holds the seconds that passed since
    /// then.
    /// </summary>
    public void CheckForDeal()
    {
        double timeMinute = (DateTime.UtcNow - DateTime.FromFileTimeUtc(gameData.previousLoginTime)).TotalSeconds;
        for (int i = 0; i < gameData.deal.timeRemaining.Length; i++)
        {
            // When the elapsed time passes the slot's timer, whole deal cycles (waitTime plus the
            // current package's dealTime) are removed and the remainder places the slot in its
            // cycle. Example: waitTime 100, dealTime 50, elapsed 320. Two cycles (300) leave 20,
            // which is below 100, so the slot waits with 80 left. With elapsed 400, 100 is left:
            // the wait is used up, so the slot is in its deal with 50 left.
            if (timeMinute > gameData.deal.timeRemaining[i])
            {
                timeMinute -=
                    (int) (timeMinute / (gameData.deal.waitTime +
                                         gameData.deal.dealTime[(int) gameData.deal.whichPackage])) *
                    (gameData.deal.waitTime + gameData.deal.dealTime[(int) gameData.deal.whichPackage]);
                if (timeMinute < gameData.deal.waitTime)
                {
                    gameData.deal.sts[i] = 1;
                    gameData.deal.timeRemaining[i] = gameData.deal.waitTime - (float) timeMinute;
                }
                else
                {
                    timeMinute -= gameData.deal.waitTime;
                    gameData.deal.sts[i] = 0;
                    gameData.deal.timeRemaining[i] = gameData.deal.dealTime[(int) gameData.deal.whichPackage] -
                                                     (float) timeMinute;
                }
            }
            else
            {
                // The elapsed time has not passed the stored timer, so the offline seconds are
                // taken off it.
                gameData.deal.timeRemaining[i] = -(float) timeMinute + gameData.deal.timeRemaining[i];
            }
        }

        // Redraws the deal panel with the recomputed timers.
        UpdateDeal();
    }

    /// <summary>
    /// Applies the offline seconds to both reward timers. remainingTime1 counts down only while
    /// sts1 is 0. remainingTime2 repeats every timeLengthRewardRest seconds.
    /// </summary>
    public void CheckForFreeReward()
    {
        double timeMinute = (DateTime.UtcNow - DateTime.FromFileTimeUtc(gameData.previousLoginTime)).TotalSeconds;
        if (gameData.freeReward.sts1 == 0)
        {
            // Once elapsed passes the timer, sts1 becomes 1 and remainingTime1 is left as it was.
            if (timeMinute > gameData.freeReward.remainingTime1)
            {
                gameData.freeReward.sts1 = 1;
            }
            else
            {
                gameData.freeReward.remainingTime1 = -(float) timeMinute + gameData.freeReward.remainingTime1;
            }
        }

        // The remainder of the elapsed time after the old timer ran out places the timer inside
        // the current cycle. Example: remaining 100, elapsed 250, length 120. (250-100)%120 = 30,
        // so 90 seconds are left, and all three video slots are set to 1.
        if (timeMinute > gameData.freeReward.remainingTime2)
        {
            gameData.freeReward.remainingTime2 =
                gameData.freeReward.timeLengthRewardRest -
                ((float) timeMinute - gameData.freeReward.remainingTime2) %
                gameData.freeReward.timeLengthRewardRest;
            gameData.freeReward.sts2 = 1;
            gameData.freeReward.sts3 = 1;
            gameData.freeReward.sts4 = 1;
        }
        else
        {
            gameData.freeReward.remainingTime2 -= (float) timeMinute;
        }

        UpdateFreeCoinReward();
    }
    /// <summary>
    /// Steps to the next package and wraps to 0 after the last. Example: with three packages, 2
    /// goes to 0. This works only if PackageDeal values run from 0 to Count-1.
    /// </summary>
    public void RefreshDeals()
    {
        gameData.deal.whichPackage  = (PackageDeal) ((int)gameData.deal.whichPackage+1);
        gameData.deal.whichPackage =
            (PackageDeal) ((int) gameData.deal.whichPackage % Enum.GetValues(typeof(PackageDeal)).Length);
        UpdateDeal();
    }
    /// <summary>
    /// Steps back one package. Going below 0 wraps to the last enum index.
    /// </summary>
    public void RefreshDeals2()
    {
        gameData.deal.whichPackage  = (PackageDeal) ((int)gameData.deal.whichPackage-1);
        if ((int) gameData.deal.whichPackage < 0)
        {
            gameData.deal.whichPackage = (PackageDeal) (Enum.GetValues(typeof(PackageDeal)).Length - 1);
        }
        UpdateDeal();
    }
    /// <summary>
    /// dealPanel's child i belongs to package i. Nothing is drawn while the panel is hidden.
    /// </summary>
    public void UpdateDeal()
    {
        if (dealPanel.activeInHierarchy)
        {
            for (int i = 0; i < Enum.GetValues(typeof(PackageDeal)).Length; i++)
            {
                if (i != (int)gameData.deal.whichPackage)
                {
                    dealPanel.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            if (!dealPanel.transform.GetChild((int) gameData.deal.whichPackage).gameObject.activeInHierarchy)
            {
                            dealPanel.transform.GetChild((int) gameData.deal.whichPackage).gameObject.SetActive(true);
            }
           
            // The timer shown is timeRemaining at the index equal to the package number, not a
            // slot chosen separately.
            dealPanel.transform.GetChild((int) gameData.deal.whichPackage).GetChild(2)
                .GetChild(0).GetComponent<Text>().text =
                    "Time left: " +
                    FormatTimeCooldownToSecond(TimeSpan
                        .FromSeconds(gameData.deal.timeRemaining[(int) gameData.deal.whichPackage]));
        }
    }

    /// <summary>
    /// Child 4 of rewardBttn shows whenever sts1 is 1, whether or not the panel is open.
    /// </summary>
    public void UpdateFreeCoinReward()
    {
        if (gameData.freeReward.sts1 == 1)
        {
            rewardBttn.transform.GetChild(4).gameObject.SetActive(true);
        }
        else
        {
            rewardBttn.transform.GetChild(4).gameObject.SetActive(false);
        }

        if (freeCoinPanel.activeInHierarchy)
        {
            // remainingTime2 is a float, so TimeSpan.FromSeconds drops sub-millisecond parts and
            // the text shows whole seconds.
            freeCoinPanel.transform.GetChild(0).GetChild(7).GetComponent<Text>().text =
                "Reset in: " + FormatTimeCooldownToSecond(TimeSpan.FromSeconds(gameData.freeReward.remainingTime2));
            if (gameData.freeReward.sts1 == 1)
            {
                freeCoinPanel.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                freeCoinPanel.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                freeCoinPanel.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
                freeCoinPanel.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
                freeCoinPanel.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(2).GetComponent<Text>().text =
                    "Collect in " + FormatTimeCooldownToSecond(TimeSpan.FromSeconds(gameData.freeReward.remainingTime1));
            }

            // Each of the three video rows has three children. All are hidden first, then at most
            // one is shown: state 0 shows child 0, and state 1 shows child 1 or 2. Any other state
            // leaves the row empty. In this first row child 2 is never shown.
            freeCoinPanel.transform.GetChild(0).GetChild(1).GetChild(0).gameObject.SetActive(false);
            freeCoinPanel.transform.GetChild(0).GetChild(1).GetChild(1).gameObject.SetActive(false);
            freeCoinPanel.transform.GetChild(0).GetChild(1).GetChild(2).gameObject.SetActive(false);
            if (gameData.freeReward.sts2 == 0)
            {
                freeCoinPanel.transform.GetChild(0).GetChild(1).GetChild(0).gameObject.SetActive(true);
            }
            else if (gameData.freeReward.sts2 == 1)
            {
                freeCoinPanel.transform.GetChild(0).GetChild(1).GetChild(1).gameObject.SetActive(true);
            }

            freeCoinPanel.transform.GetChild(0).GetChild(2).GetChild(0).gameObject.SetActive(false);
            freeCoinPanel.transform.GetChild(0).GetChild(2).GetChild(1).gameObject.SetActive(false);
            freeCoinPanel.transform.GetChild(0).GetChild(2).GetChild(2).gameObject.SetActive(false);
            if (gameData.freeReward.sts3 == 0)
            {
                freeCoinPanel.transform.GetChild(0).GetChild(2).GetChild(0).gameObject.SetActive(true);
            }
            else if (gameData.freeReward.sts3 == 1)
            {
                // With sts3 at 1, the second row shows child 1 while the first slot is still 0 and
                // child 2 once it is not, so each row depends on the row before it.
                if (gameData.freeReward.sts2 == 0)
                {
                    freeCoinPanel.transform.GetChild(0).GetChild(2).GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    freeCoinPanel.transform.GetChild(0).GetChild(2).GetChild(2).gameObject.SetActive(true);
                }
            }

            freeCoinPanel.transform.GetChild(0).GetChild(3).GetChild(0).gameObject.SetActive(false);
            freeCoinPanel.transform.GetChild(0).GetChild(3).GetChild(1).gameObject.SetActive(false);
            freeCoinPanel.transform.GetChild(0).GetChild(3).GetChild(2).gameObject.SetActive(false);
            if (gameData.freeReward.sts4 == 0)
            {
                freeCoinPanel.transform.GetChild(0).GetChild(3).GetChild(0).gameObject.SetActive(true);
            }
            else if (gameData.freeReward.sts4 == 1)
            {
                // Same rule as the second row, but keyed on sts3.
                if (gameData.freeReward.sts3 == 0)
                {
                    freeCoinPanel.transform.GetChild(0).GetChild(3).GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    freeCoinPanel.transform.GetChild(0).GetChild(3).GetChild(2).gameObject.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Hides the parent of the tournament detail and takes this handler off the actions list, so a
    /// later Escape press does not call it again. LinkedList.Remove drops only the first matching
    /// delegate.
    /// </summary>
    public void DeactiveInfoTournament()
    {
        EventController.instance.DetailTournament.transform.parent.gameObject.SetActive(false);
        instance.actions.Remove(DeactiveInfoTournament);
    }
    // Update is called once per frame
    void Update()
    {
        if (gameData.energy < 0)
        {
            gameData.energy = 0;
        }

        if (gameData.isVip)
        {
            // The VIP time drops every frame, but expiry and the labels are checked only on frames
            // where frameCount % 60 == 1, about once a second at 60 fps.
            gameData.timeLeftVip -= Time.deltaTime;
            if (Time.frameCount % 60 == 1)
            {
                if (gameData.timeLeftVip < 0)
                {
                    gameData.isVip = false;
                    EventController2.instance.CheckForVip();
                    // This return ends the whole Update for this frame, so the other timers, input
                    // handling and the energy cap are skipped until the next frame.
                    return;
                }
                else
                {
                    EventController2.instance.vip.transform.GetChild(1).GetComponent<Text>().text =
                        FormatTimeCooldownToHour(TimeSpan.FromSeconds(gameData.timeLeftVip));
                    EventController2.instance.activeVip2.transform.GetChild(1).GetComponent<Text>().text =
                        FormatTimeCooldownToHour(TimeSpan.FromSeconds(gameData.timeLeftVip));
                    EventController2.instance.activeVip1.transform.GetChild(1).GetComponent<Text>().text =
                        FormatTimeCooldownToHour(TimeSpan.FromSeconds(gameData.timeLeftVip));
                    
                }
            }
        }
        
        if (clubsCupPanel.activeInHierarchy)
        {
            GameObject panelNext = clubsCupPanel.transform.GetChild(1).gameObject;
            var d = DateTime.UtcNow;
            // By UTC hour, hours 1 to 11 and 13 to 23 show a countdown to the next war. Hours 0
            // and 12 are the active hour.
            if (d.Hour >= 1 && d.Hour < 12 || d.Hour >= 13)
            {
                panelNext.transform.GetChild(0).gameObject.SetActive(false);
                panelNext.transform.GetChild(1).gameObject.SetActive(false);
                panelNext.transform.GetChild(2).gameObject.SetActive(true);
                panelNext.transform.GetChild(3).gameObject.SetActive(true);
                // Seconds since the last active hour ended. Example: 14:30:00 gives (14-13)*3600 +
                // 1800 = 5400. Then 11*3600 - 5400 = 34200 s, shown as "9h 30m".
                var test = (d.Hour >= 1 && d.Hour <= 12)
                    ? (d.Hour - 1) * 60 * 60 + d.Minute * 60 + d.Second
                    : (d.Hour - 13) * 60 * 60 + d.Minute * 60 + d.Second;
                var hello = TimeSpan.FromSeconds(11 * 3600 - test);
                panelNext.transform.GetChild(3).GetComponent<Text>().text = FormatTimeCooldownToMinut(hello);
                panelNext.transform.GetChild(5).GetComponent<Text>().text =
                    "Clan war active in";
            }
            else
            {
                panelNext.transform.GetChild(0).gameObject.SetActive(true);
                panelNext.transform.GetChild(1).gameObject.SetActive(true);
                panelNext.transform.GetChild(2).gameObject.SetActive(false);
                panelNext.transform.GetChild(3).gameObject.SetActive(false);
                // Time left in the active hour. Example: 12:45:20 gives 3600 - 2720 = 880 s, shown
                // as "14m".
                var hello = TimeSpan.FromSeconds(3600 - (d.Minute * 60 + d.Second));
                panelNext.transform.GetChild(1).GetComponent<Text>().text = FormatTimeCooldownToMinut(hello);
                panelNext.transform.GetChild(5).GetComponent<Text>().text =
                    "Time left";
            }
        }

        // Uses the same UTC schedule as the panel above. The clan badge shows only during hours 0
        // and 12.
        if (EventController.instance.clubChatPanel.activeInHierarchy)
        {
            var d = DateTime.UtcNow;
            // SetActive is called only when the state actually changes.
            if (d.Hour >= 1 && d.Hour < 12 || d.Hour >= 13)
            {
                if (EventController3.instance.clanActive.gameObject.activeInHierarchy)
                {
                    EventController3.instance.clanActive.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!EventController3.instance.clanActive.gameObject.activeInHierarchy)
                {
                    EventController3.instance.clanActive.gameObject.SetActive(true);
                }
                var hello = TimeSpan.FromSeconds(3600 - (d.Minute * 60 + d.Second));
                EventController3.instance.clanActive.transform.GetChild(1).GetComponent<Text>().text ="(time left: "+ FormatTimeCooldownToMinut(hello)+")";
            }
        }

        // With no touch this frame, nothing in this block runs, so the dragged item keeps its
        // state and position.
        if (Input.touches.Length != 0)
        {
            if (onDrag)
            {
                if (!prefabsPowerItem.gameObject.activeInHierarchy)
                {
                    prefabsPowerItem.gameObject.SetActive(true); 
                    // On first show, the item snaps to the finger so SmoothDamp does not slide it
                    // in from where it was last left.
                    prefabsPowerItem.transform.position = Input.touches[0].position;
                }

                // Eases toward the first touch over about 0.1 s. smoothRefVelocity carries the
                // velocity from one frame to the next.
                prefabsPowerItem.transform.position = Vector3.SmoothDamp(
                    prefabsPowerItem.transform.position,
                    Input.touches[0].position,
                    ref smoothRefVelocity,
                    .1f);
                // The index is copied from firstPowerItemDrag and the avatar is reloaded on every
                // drag frame.
                prefabsPowerItem.transform.GetComponent<PowerItem>().index = firstPowerItemDrag.index;
                prefabsPowerItem.transform.GetComponent<PowerItem>().GetAvatar();

            }

            else
            {
                prefabsPowerItem.gameObject.SetActive(false);
            }
        }

        // Unity reports the Android back button as Escape. actions works as a stack of back
        // handlers, and the newest one is invoked.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (ableToBack)
            {
                // With no handler left, the first press shows the quit prompt, which
                // DeactiveObjectAfter hides again with the argument 2. A second press while it is
                // still shown quits the app.
                if (actions.Count == 0)
                {
                    if (EventController2.instance.oneMoreTimeToQuit.activeInHierarchy)
                    {
                        Application.Quit();
                    }
                    else
                    {
                        EventController2.instance.oneMoreTimeToQuit.gameObject.SetActive(true);
                        EventController.instance.DeactiveObjectAfter(EventController2.instance.oneMoreTimeToQuit.gameObject,
                            2);
                    }
                }
                else
                {
                    actions.Last.Value.Invoke();
                }  
            }
            else
            {
                // While ableToBack is false, Escape opens the quit panel instead of running back
                // handlers.
                EventController3.instance.ActiveQuitPanel();
            }
        }

        if (gameData.deal != null)
        {
            // The deal button follows activeSpecialOffer. SetActive is called only when visibility
            // has to change.
            if (!activeSpecialOffer)
            {
                if (dealBttn.activeInHierarchy)
                {
                    dealBttn.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!dealBttn.activeInHierarchy)
                {
                    dealBttn.gameObject.SetActive(true);
                }

                // Per-slot timer: when a deal window ends (state 0), the slot moves to waiting
                // (state 1) with a full waitTime. When a wait ends, the package is switched
                // and the slot's deal window starts again.
                for (int i = 0; i < gameData.deal.timeRemaining.Length; i++)
                {
                    // Each slot's timer runs only while the offer is active, so the timers pause
                    // while activeSpecialOffer is false.
                    gameData.deal.timeRemaining[i] -= Time.deltaTime;
                    if (gameData.deal.timeRemaining[i] <= 0)
                    {
                        if (gameData.deal.sts[i] == 0)
                        {
                            gameData.deal.sts[i] = 1;
                            gameData.deal.timeRemaining[i] = gameData.deal.waitTime;
                        }
                        else
                        {
                            // After a wait ends, the package advances before the new deal window
                            // starts. The window length is dealTime indexed by slot i, while
                            // CheckForDeal indexes dealTime by whichPackage.
                            RefreshDeals();
                            gameData.deal.sts[i] = 0;
                            gameData.deal.timeRemaining[i] = gameData.deal.dealTime[i];
                        }
                    }

                    // On a redraw frame, UpdateDeal runs once for each slot.
                    if (Time.frameCount % 60 == 1)
                    {
                        UpdateDeal();
                    }
                }
            }
        }

        if (gameData.freeReward != null)
        {
            if (gameData.freeReward.sts1 == 0)
            {
                // remainingTime1 counts down only while sts1 is 0. When it reaches zero, sts1
                // becomes 1 and the timer stops at its last value.
                gameData.freeReward.remainingTime1 -= Time.deltaTime;
                if (gameData.freeReward.remainingTime1 <= 0)
                {
                    gameData.freeReward.sts1 = 1;
                }
            }

            // When the reset timer runs out, it restarts at the full length. Any overshoot in the
            // last frame is dropped.
            gameData.freeReward.remainingTime2 -= Time.deltaTime;
            if (gameData.freeReward.remainingTime2 <= 0)
            {
                gameData.freeReward.remainingTime2 = gameData.freeReward.timeLengthRewardRest;
                gameData.freeReward.sts2 = 1;
                gameData.freeReward.sts3 = 1;
                gameData.freeReward.sts4 = 1;
                // The video slots can be watched again, so the last watched slot is forgotten.
                tmpAds = 0;
            }

            // Runs every frame, but it only touches panel children while freeCoinPanel is active,
            // apart from the badge on rewardBttn.
            UpdateFreeCoinReward();
        }

        if (gameData.joinedClubs && gameData.legendCoach != null)
        {
            // The coach timer counts down only while the player has joined clubs and a legend
            // coach exists. It can go negative, and the countdown below uses that.
            timeLegendCoach -= Time.deltaTime; 

        }
    if(instance.panelLegendCoach.activeInHierarchy){
    panelLegendCoach.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
    panelLegendCoach.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);
    panelLegendCoach.transform.GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(false);
    panelLegendCoach.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
    // The result button shows only when previousCoach equals the current coach's indx. The
    // branches below can hide it again.
    if (instance.gameData.previousCoach == instance.gameData.legendCoach.indx)
    {
        EventController2.instance.buttonResultTennisTrain.gameObject.SetActive(true);
    }
    else
    {
        EventController2.instance.buttonResultTennisTrain.gameObject.SetActive(false);
    }
    // When the coach is beaten (sts 1) or the timer has run out, the panel switches to the
    // next-coach countdown.
    if ( gameData.legendCoach.sts == 1 || timeLegendCoach <= 0)
    {
        EventController2.instance.nextTennisCoach.gameObject.SetActive(true);
        // 82800 - (79200 - t) equals 3600 + t. Example: a timer at -600 gives 3000 s, shown as
        // "50m". Once the timer passes -3600, the count is negative.
        EventController2.instance.nextTennisCoach.transform.GetChild(2).GetComponent<Text>().text = FormatTimeCooldownToMinut(
            TimeSpan.FromSeconds(82800 - (79200 - timeLegendCoach)));
        panelLegendCoach.transform.GetChild(4).gameObject.SetActive(false);
        panelLegendCoach.transform.GetChild(14).gameObject.SetActive(false);
        panelLegendCoach.transform.GetChild(16).gameObject.SetActive(false);
        panelLegendCoach.transform.GetChild(18).gameObject.SetActive(true);
        if (gameData.legendCoach.sts == 1)
        { 
            // timeDefeat is a file-time string, so long.Parse throws if it is not numeric. Within
            // timeProcessTennisCoach seconds of the defeat, child 2 is shown and the result button
            // is hidden.
            if ((DateTime.UtcNow - DateTime.FromFileTimeUtc(long.Parse(gameData.legendCoach.timeDefeat ))).TotalSeconds < EventController2.instance.timeProcessTennisCoach )
            {
                panelLegendCoach.transform.GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(true);
                panelLegendCoach.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                EventController2.instance.buttonResultTennisTrain.gameObject.SetActive(false);
            }
            else
            {
                if(gameData.legendCoach.sts == 1)
                {
                    panelLegendCoach.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                    panelLegendCoach.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    panelLegendCoach.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
                    panelLegendCoach.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                }
                
            }
        }
        else{
                // The timer ran out while sts is not 1, so child 1 is shown.
                panelLegendCoach.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
                panelLegendCoach.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        }
        
    }
    else
    {
        EventController2.instance.nextTennisCoach.gameObject.SetActive(false);
        panelLegendCoach.transform.GetChild(4).gameObject.SetActive(true);
        panelLegendCoach.transform.GetChild(14).gameObject.SetActive(true);
        panelLegendCoach.transform.GetChild(16).gameObject.SetActive(true);
        panelLegendCoach.transform.GetChild(18).gameObject.SetActive(false);
        // Before the timer runs out, the remaining time is shown with seconds.
        panelLegendCoach.transform.GetChild(4).GetComponent<Text>().text = FormatTimeCooldownToSecond(
            TimeSpan.FromSeconds(timeLegendCoach));
    }
   }

        if (EventController.instance.chatPanel.activeInHierarchy)
        {
          // Any key or click while the chat panel is open closes the profile view and the chat
          // settings.
          if (Input.anyKeyDown)
          {
              instance.viewProfile.gameObject.SetActive(false);
              instance.settingChat.gameObject.SetActive(false);
          }
        }
        if (Input.anyKeyDown)
        {
            // Any key or click closes all of these small popups, whichever one was open.
            EventController2.instance.scoreInfoClubSmallPanel.gameObject.SetActive(false);
            EventController2.instance.scoreMyClubSmallPanel.gameObject.SetActive(false);
            EventController2.instance.setRolePanel.gameObject.SetActive(false);
            EventController2.instance.moreOptionPVP.gameObject.SetActive(false);
            EventController2.instance.moreTypeMultiplayers.gameObject.SetActive(false);
            EventController2.instance.rulePlayerLeague.gameObject.SetActive(false);
        }
        // Example: a recovery value of 360 gives 0.1 energy per second, or 0.12 with a boost of
        // 20. Ten idle minutes then add 72.
        if (gameState != GameState.Playing)
        {
            // Energy regenerates while not in a match. The per-hour recovery for the practise
            // level at index 10 is divided by 3600 and scaled by the frame time, so it is a rate
            // per second. The stadium boost adds a percentage, so a boost of
            // 20 gives a factor of 1.2.
            instance.gameData.energy += (Generation.instance.recovery[instance.gameData.levelPractise[10]] / 3600f )* (1+gameData.personalStadium.recoveryEnergySpeedBoost * 0.01f) * Time.deltaTime;
        }

        // The cap runs after regeneration, so energy never ends a full frame above 100. The VIP
        // expiry return earlier skips this line for that frame.
        if (instance.gameData.energy > 100)
        {
            instance.gameData.energy = 100;
        }
    }

    /// <summary>
    /// Forces a win with a fixed Rookie clay tournament in best-of-3 format, then opens the reward
    /// panel and runs the match reward.
    /// </summary>
    public void TestVictory()
    {
        instance.gameState = GameState.Win;
        instance.gameData.tournament = new Tournament("1", "1", "1", TournamentType.Rookie, Surface.Clay, 1, MatchFormat.BestOf3);
        EventController.instance.randomRewardPanel.gameObject.SetActive(true);
        EventController.instance.RewardMatch();
    }
    public void Test()
    {
        // In the editor, the database URL is set on the default app before any database reference
        // is made.
        if (Application.isEditor)
        {
            FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance,
                "https://rtdb-host.example/");
        }

        DatabaseReference mDatabaseRef = FirebaseDatabase.DefaultInstance.RootReference;
        DatabaseReference idData =
            FirebaseDatabase.DefaultInstance.GetReferenceFromUrl(
                "https://rtdb-host.example/");
        // UpdateChildrenAsync merges keys "3" and "2" under "test" and leaves other children there
        // untouched. The task is not awaited.
        var childUpdates = new Dictionary<string, object>();
        var mySimple = EventController.instance.GetMySimpleInfo();
        // Stored as a JSON string value, not as a nested object.
        childUpdates["3"] = JsonUtility.ToJson(mySimple);
        childUpdates["2"] = "1";
        idData.Child("test").UpdateChildrenAsync(childUpdates);
    }
    /// <summary>
    /// Builds the player summary shown to others. The avatar is encoded with EncodeAvatar and
    /// gameData.club must not be null. Mathf.RoundToInt rounds halves to even, so 46.5 gives 46 and
    /// 47.5 gives 48.
    /// </summary>
    public InfoDisplayPlayers GetMyDisplayInfo()
    {
        return new InfoDisplayPlayers
        {
            encodedAvt = EncodeAvatar(gameData.avatar),
            mmr = gameData.mmr,
            rating = Mathf.RoundToInt(gameData.myTennisLevel),
            clubName = gameData.club.name,
            gid = gameData.gameID
        };
    }
}
