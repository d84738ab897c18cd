/*
 * Keeps the player's club state in step with a Firebase Realtime Database. Value-change handlers
 * parse club, legend-coach, event-log and club-info snapshots with JsonUtility, store them in
 * gameData and refresh the UI. Save methods write the club record, its search entry and
 * leaderboard entries back under fixed child paths. Legend-coach rewards go both ways:
 * BonusLegendCoachString ranks summed member damage and writes one bonus record per player under
 * "Bonus". Each player's HandleBonusChange then waits for the coach's defeat window, applies the
 * trophies, fills the reward panel and writes the record back with R zeroed. Leaderboard writes
 * repeat each value under global, country and continent nodes, and many methods read
 * gameData.club.id, so a club must be set first.
 */
using Firebase.Database;
using System.Collections;
using System.Linq;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
    #region +++++++++ MESSAGES ++++++++++++++++
    /// <summary>
    /// Detaches the event-log handler. The path is built from the current gameData.club.id, so it
    /// targets whichever club is current at the time of the call.
    /// </summary>
    public void SubHandleEventLogLegendCoach()
    {
        getDBRmessage().Child("clubID").Child(gameData.club.id).Child("eventlog").ValueChanged -= HandleEventLogLegendCoachValueChange;
    }

    public void SubhandleLegendCoachChange()
    {
        getDBRmessage().Child("clubID").Child(gameData.club.id).Child("legendcoach").ValueChanged -= HandleLegendCoachValueChange;
    }

    public void SubHandleClubInfoChange()
    {
        // Uses tmpClubInfoID rather than gameData.club.id, so it pairs with the club-info listener
        // for a viewed club, whose id CreateClubCR also sets.
        getDBRmessage().Child("clubID").Child(tmpClubInfoID).Child("data").ValueChanged -= HandleClubInfoValueChange;
    }


    /// <summary>
    /// Replaces the whole local club with the snapshot. It then derives the player's role and
    /// membership from the member list, updates the UI and saves gameData.
    /// </summary>
    public void HandleClubValueChange(object sender, ValueChangedEventArgs args)
    {
        // On a database error the handler returns early, so the previous club, role and flags stay
        // as they were.
        if (args.DatabaseError != null)
        {
            return;
        }

        Club tmpClub = JsonUtility.FromJson<Club>(args.Snapshot.Value.ToString());
        instance.gameData.club = tmpClub;

        // Promotion to Leader happens only when the player already holds some role and the
        // snapshot's leaderGameID is their own id.
        if (instance.gameData.role != RoleClub.None)
        {
            if (instance.gameData.club.leaderGameID == gameData.gameID)
            {
                gameData.role = RoleClub.Leader;
                SetRoleMember(gameData.gameID, RoleClub.Leader);
            }
        }


        if (gameData.role != RoleClub.None)
        {
            // The role stored on the player's own member entry overrides the local role. This
            // includes overriding the Leader value just set above.
            foreach (var d in gameData.club.members)
            {
                if (d.info.gameID == gameData.gameID)
                {
                    if (gameData.role != d.role)
                    {
                        gameData.role = d.role;
                    }

                }
            }
        }

        Debug.Log("Club data change");
        bool s = false;
        // s ends up true when any member entry carries the player's gameID; it drives the kick and
        // leave handling below.
        foreach (var m in gameData.club.members)
        {
            if (m.info.gameID == gameData.gameID)
            {
                s = true;
            }
        }


        // The kicked panel appears only when the player believed they were in a club and the
        // snapshot no longer lists them.
        if (gameData.joinedClubs && !s)
        {
            Debug.Log("You has been kicked from the club");
            EventController2.instance.kikPanel.gameObject.SetActive(true);
        }


        // Not being listed clears the joined and chat flags, even when no kick panel was shown.
        if (!s)
        {
            gameData.joinedClubs = false;
            gameData.isInChatClub = false;
            instance.ListLastedMessage(interLastest);
        }


        // Runs after joinedClubs may have been cleared above, so the open in-club panel closes in
        // the same update.
        if (!gameData.joinedClubs && EventController.instance.inClubPanel.activeInHierarchy)
        {
            EventController.instance.inClubPanel.gameObject.SetActive(false);
        }

        UpdateMyClubUI(tmpClub, mainInfoClub);
        GetMembersOfClubOn(tmpClub, contentMemberYourclub);
        EventController2.instance.UpdateBosnusClubStadium1();
        EventController2.instance.UpdateBosnusClubStadium2();
        EventController2.instance.UpdateResourcesClub();
        SaveGameData();
    }

    /// <summary>
    /// Overwrites gameData.legendCoach with the snapshot, then redraws through UpdateLegendCoach.
    /// </summary>
    public void HandleLegendCoachValueChange(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }


        LegendTennisCoach tmpCoach = JsonUtility.FromJson<LegendTennisCoach>(args.Snapshot.Value.ToString());

        gameData.legendCoach = tmpCoach;

        UpdateLegendCoach();

    }

    /// <summary>
    /// Appends an event-log entry crediting energy to the online player whose id is idx, with
    /// damage fixed at 0. Push() makes a new unique child, so entries pile up instead of
    /// overwriting each other.
    /// </summary>
    public void PushEnergy(float energy, int idx)
    {
        // The position lookup is done once for the gameId and again for the name.
        string mID = MultiplayerManager.instance.playersOnlineObject.playersInfos[MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(idx)].gameId;
        MemberDamage md = new MemberDamage();
        md.gameID = mID;
        md.n = MultiplayerManager.instance.playersOnlineObject.playersInfos[MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(idx)].name;
        Debug.Log("Damaged " + md.n + " " + md.gameID);
        md.damage = 0;
        md.energy = (int)energy;

        // The time is a UTC file-time string, the same format that LegendCoachWaitProcessCR parses
        // with long.Parse and FromFileTimeUtc.
        md.t = System.DateTime.UtcNow.ToFileTimeUtc().ToString();
        getDBRmessage().Child("clubID").Child(gameData.club.id).Child("eventlog").Push().SetValueAsync(JsonUtility.ToJson(md));
    }

    /// <summary>
    /// The damage counterpart of PushEnergy; the cast truncates, so an amount of 12.9 is logged as
    /// 12.
    /// </summary>
    public void PushRating(float amount, int idx)
    {
        string mID = MultiplayerManager.instance.playersOnlineObject.playersInfos[MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(idx)].gameId;
        MemberDamage md = new MemberDamage();
        md.gameID = mID;
        md.n = MultiplayerManager.instance.playersOnlineObject.playersInfos[MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(idx)].name;
        Debug.Log("Push " + amount);
        md.damage = (int)amount;
        md.energy = 0;

        md.t = System.DateTime.UtcNow.ToFileTimeUtc().ToString();
        getDBRmessage().Child("clubID").Child(gameData.club.id).Child("eventlog").Push().SetValueAsync(JsonUtility.ToJson(md));
    }

    public void HandleEventLogLegendCoachValueChange(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }

        Debug.Log("handled log event");
        // Hands over the whole eventlog snapshot, with every pushed entry, rather than only the
        // newest one.
        EventController2.instance.ListEventLogsDamages(args.Snapshot);
    }

    /// <summary>
    /// Shows another club without touching gameData. The parsed club goes to tmpInfoClub and to the
    /// info-panel UI targets, not to the player's own club panel.
    /// </summary>
    public void HandleClubInfoValueChange(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }

        Club tmpClub = JsonUtility.FromJson<Club>(args.Snapshot.Value.ToString());
        tmpInfoClub = tmpClub;
        UpdateMyClubUI(tmpClub, mainInfoClubInfo);
        GetMembersOfClubOn(tmpClub, contentMembersClubInfo);
    }

    #endregion

    #region ------ SAVE CLUB INFO ----------

    /// <summary>
    /// Does nothing outside a club. Otherwise it replaces the player's own member info,
    /// recalculates club totals and saves the full club.
    /// </summary>
    public void UpdateMyAvatarClub()
    {
        if (!gameData.joinedClubs)
        {
            return;
        }
        gameData.club.UpdateInfoMembers(gameData.gameID, EventController.instance.GetMySimpleInfo());
        gameData.club.Recalculate();
        SaveClubInfo(gameData.club);
    }

    /// <summary>
    /// Copies the current mmr into the player's own member entry before Recalculate, so club totals
    /// include the new value.
    /// </summary>
    public void UpdateMyTrophies()
    {
        if (!gameData.joinedClubs)
        {
            return;
        }

        foreach (var m in gameData.club.members)
        {
            if (m.info.gameID == gameData.gameID)
            {
                m.info.MMR = gameData.mmr;
            }
        }

        gameData.club.Recalculate();
        SaveClubInfo(gameData.club);


    }

    /// <summary>
    /// Writes the full club JSON under clubID/&lt;id&gt;/data and flat fields under
    /// clubSearchID/&lt;id&gt;. The SetValueAsync tasks are not awaited, so their completion order
    /// is not fixed.
    /// </summary>
    public void SaveClubInfo(Club tmpClub)
    {
        Debug.Log("Save Club Data");
        DatabaseReference db = getDBRmessage();
        //save to club info
        db.Child("clubID").Child(tmpClub.id).Child("data").SetValueAsync(JsonUtility.ToJson(tmpClub));
        db.Child("clubSearchID").Child(tmpClub.id).Child("name").SetValueAsync(tmpClub.name);
        db.Child("clubSearchID").Child(tmpClub.id).Child("id").SetValueAsync(tmpClub.id);
        db.Child("clubSearchID").Child(tmpClub.id).Child("trophies").SetValueAsync(tmpClub.requiredTrophies);
        // Region is stored as its integer value here, while the leaderboard paths use the enum
        // name.
        db.Child("clubSearchID").Child(tmpClub.id).Child("region").SetValueAsync((int)tmpClub.region);
        db.Child("clubSearchID").Child(tmpClub.id).Child("numMembers").SetValueAsync(tmpClub.numMember);
        db.Child("clubSearchID").Child(tmpClub.id).Child("des").SetValueAsync(tmpClub.describe);
        db.Child("clubSearchID").Child(tmpClub.id).Child("score").SetValueAsync(tmpClub.score);
        db.Child("clubSearchID").Child(tmpClub.id).Child("leader").SetValueAsync(tmpClub.leader);
        db.Child("clubSearchID").Child(tmpClub.id).Child("avatar").SetValueAsync(tmpClub.avatar);

        // Saving club info also pushes the club's leaderboard entries.
        UploadClubHighScore();

    }


    #endregion


    #region ------- CREATE CLUB -----------


    public void AddHandleBonus()
    {
        // Listens on Bonus/<gameID>, the node SendBonusLegendCoachCR writes when a legend-coach
        // reward is handed out.
        getDBRmessage().Child("Bonus").Child(gameData.gameID).ValueChanged += HandleBonusChange;
    }

    public void HandleBonusChange(object sender, ValueChangedEventArgs args)
    {
        if (args == null)
        {
            return;
        }
        // A missing Bonus node gives a null Value and is ignored.
        if (args.DatabaseError != null || args.Snapshot.Value == null)
        {
            return;
        }

        Debug.Log("received new bonus" + args.Snapshot.ChildrenCount);
        LegendCoachBonus tmp = JsonUtility.FromJson<LegendCoachBonus>(args.Snapshot.Value.ToString());

        // R of 0 marks a claimed record. LegendCoachWaitProcessCR writes the record back with R
        // zeroed, and that write fires this handler again but starts nothing.
        if (tmp.R != 0)
        {
            StartCoroutine(LegendCoachWaitProcessCR(tmp));
        }

    }


    /// <summary>
    /// Maps a finishing position to a grade and, as a side effect, sets
    /// EventController2.instance.performance. 1 gives A+ and 4, 2 gives A and 3, 3 gives B and 2, 4
    /// and 5 give C and 1, and anything else gives D and 1. Zero or negative ranks also fall into
    /// C.
    /// </summary>
    string ToPerformace(int rank)
    {
        EventController2.instance.performance = 1;
        if (rank == 1)
        {
            EventController2.instance.performance = 4;
            return "A+";
        }
        if (rank == 2)
        {
            EventController2.instance.performance = 3;
            return "A";
        }

        if (rank == 3)
        {
            EventController2.instance.performance = 2;
            return "B";
        }
        if (rank < 6)
        {
            return "C";
        }

        return "D";
    }


    /// <summary>
    /// Applies a legend-coach bonus once the coach's defeat processing time has passed. It then
    /// fills the reward panel and writes the record back as claimed.
    /// </summary>
    public IEnumerator LegendCoachWaitProcessCR(LegendCoachBonus tmp)
    {

        if (tmp.R == 0)
        {
            yield break;
        }
        else
        {
            // While the coach status is 1, the loop yields one frame at a time until
            // timeProcessTennisCoach seconds have passed since timeDefeat. For example, with a
            // window of 30 and a defeat 10 seconds ago, it waits about 20 seconds. Any other
            // status goes on at once.
            while (true)
            {


                if (gameData.legendCoach.sts == 1)
                {

                    if ((System.DateTime.UtcNow - System.DateTime.FromFileTimeUtc(long.Parse(gameData.legendCoach.timeDefeat))).TotalSeconds < EventController2.instance.timeProcessTennisCoach)
                    {
                        yield return null;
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

        // OkClaim reads this flag to pick the claim sound and then clears it.
        rewardLegend = true;
        DatabaseReference db = getDBRmessage();
        // The same R is added to two bonus counters and to mmr. tmpR keeps it for display in the
        // panel below.
        gameData.ratingBonusLegendCoach += tmp.R;
        gameData.trophiesBonusLegendCoach += tmp.R;
        gameData.mmr += tmp.R;
        gameData.tmpR = tmp.R;
        EventController.instance.UpdateTrophy();

        // Leaderboards, club member info and the cloud save run after mmr has changed, so they
        // upload the new value.
        UpdateHighScore();
        UpdateInfoInClub();
        SaveOnCloud(true);

        gameData.resultLegend = new ResultLegend();

        EventController2.instance.bonusTennisCoach.gameObject.SetActive(true); // info
        // The panel is reached through fixed child indices. Reordering the panel's hierarchy
        // changes which objects these lines write to.
        EventController2.instance.bonusTennisCoach.transform.GetChild(1).GetChild(1).GetComponent<UnityEngine.UI.Text>().text = "LOOT TRAIN TIE " + instance.gameData.legendCoach.currentLevel;

        GameObject matchInfo = EventController2.instance.bonusTennisCoach.transform.GetChild(2).gameObject;
        matchInfo.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text = Generation.instance.staffs[gameData.legendCoach.indx].name;
        matchInfo.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = Generation.instance.staffs[gameData.legendCoach.indx].av;

        matchInfo.transform.GetChild(5).GetComponent<UnityEngine.UI.Text>().text = "Level " + gameData.legendCoach.currentLevel;




        gameData.resultLegend.index = gameData.legendCoach.indx;
        gameData.resultLegend.lvl = gameData.legendCoach.currentLevel;
        // end info

        // update result


        GameObject result = EventController2.instance.bonusTennisCoach.transform.GetChild(0).gameObject;

        // ToPerformace sets EventController2.instance.performance here, before
        // RewardLegendCoachTrain runs below.
        result.transform.GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.Text>().text = ToPerformace(tmp.Tie);

        result.transform.GetChild(3).GetChild(1).GetComponent<UnityEngine.UI.Text>().text = gameData.tmpR.ToString();

        // Summed damage is shown scaled by 0.1 and energy unscaled; damage 1234 with energy 56
        // shows as "123.4" and "56.0", each wrapped in a colour tag.
        result.transform.GetChild(1).GetChild(1).GetComponent<UnityEngine.UI.Text>().text = ColorText(codeWin, (FindMyRating() * 0.1f).ToString("0.0")) + "  " + ColorText(codeLose, FindMyEnergy().ToString("0.0"));

        // end result




        tmp.R = 0;
        // R has already been zeroed, so the record written back is ignored by HandleBonusChange
        // and cannot be applied twice.
        EventController2.instance.RewardLegendCoachTrain();


        db.Child("Bonus").Child(gameData.gameID).SetValueAsync(JsonUtility.ToJson(tmp));

        // save results

        gameData.resultLegend.perfomace = result.transform.GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.Text>().text;
        // The saved result is the panel text itself, including the rich-text colour tags from
        // ColorText.
        gameData.resultLegend.yourDamage = result.transform.GetChild(1).GetChild(1).GetComponent<UnityEngine.UI.Text>().text;
    }


    /// <summary>
    /// Plays the claim sound only when a legend reward was just applied, then resets the flag for
    /// the next dialog.
    /// </summary>
    public void OkClaim()
    {
        if (rewardLegend)
        {
            SoundController.instance.PlayClaimItems();
        }
        else
        {
            SoundController.instance.PlayPos();
        }
        rewardLegend = false;
    }

    /// <summary>
    /// The legend coach's members, one entry a player, with the damage and energy of all their
    /// entries summed.
    /// </summary>
    public MemberDamage[] LegendCoachMembersByPlayer()
    {
        // GroupBy keeps the order of first appearance, and name and eA come from each player's
        // first entry. For example, entries A/10, B/7 and A/5 become A/15 and B/7.
        return gameData.legendCoach.members
            .GroupBy(m => m.gameID)
            .Select(g => new MemberDamage { gameID = g.Key, n = g.First().n, eA = g.First().eA, damage = g.Sum(m => m.damage), energy = g.Sum(m => m.energy) })
            .ToArray();
    }

    /// <summary>
    /// Sums the damage of every event entry with the player's gameID; with no entries the result is
    /// 0.
    /// </summary>
    int FindMyRating()
    {
        int s = 0;

        foreach (MemberDamage m in gameData.legendCoach.members)
        {
            if (m.gameID == gameData.gameID)
            {
                s += m.damage;
            }
        }

        return s;

    }

    /// <summary>
    /// The energy counterpart of FindMyRating; it also gives 0 when the player has no entries.
    /// </summary>
    int FindMyEnergy()
    {
        int s = 0;
        foreach (MemberDamage m in gameData.legendCoach.members)
        {

            if (m.gameID == gameData.gameID)
            {
                s += m.energy;
            }
        }

        return s;

    }

    public void SetInitClubMessage()
    {
        // Sets the counter to 1 to account for the creation system message sent next.
        getDBRmessage().Child("clubID").Child(gameData.club.id).Child("totalMsg").SetValueAsync(1);
        SendSystemMessage(ColorText(codeVersion, instance.gameData.myNickName) + " has created the clan.");
    }

    public void SaveTotalMessagesClub()
    {
        getDBRmessage().Child("clubID").Child(gameData.club.id).Child("totalMsg").SetValueAsync(instance.gameData.currentTotalMsg);
    }


    /// <summary>
    /// Nothing yields before the end, so the whole body runs within the StartCoroutine call.
    /// gameData.club must be assigned before SetInitClubMessage, because that method reads
    /// gameData.club.id for its path.
    /// </summary>
    public IEnumerator CreateClubCR(Club tmpClub)
    {
        JoinClubAs(tmpClub, RoleClub.Leader);
        gameData.club = tmpClub;
        SetInitClubMessage();
        LegendTennisCoach tmpLegend = new LegendTennisCoach();
        tmpLegend.currentLevel = 1;
        tmpLegend.score = 200;
        tmpLegend.ratting = 50;
        tmpLegend.maxRating = 50;
        tmpLegend.energy = 350;
        tmpLegend.maxEnergy = 350;
        // The int overload of Random.Range excludes its upper bound, so indx is 0 to 14; it later
        // indexes Generation.instance.staffs.
        tmpLegend.indx = Random.Range(0, 15);
        tmpLegend.sts = 0;
        tmpLegend.clubID = tmpClub.id;
        tmpLegend.timeCreated = System.DateTime.UtcNow.ToFileTimeUtc().ToString();
        // Setting tmpClubInfoID makes SubHandleClubInfoChange target the new club.
        tmpClubInfoID = tmpClub.id;
        SaveLegendTennisCoachInfo(tmpLegend);


        gameData.clubTotalWinning = new ClubTotalWinDetail();

        gameData.joinedClubs = true;
        gameData.club = tmpClub;
        Debug.Log("1x");

        ResetClubTotalWin();
        yield break;
    }



    public void CreateClub(Club tmpClub)
    {
        StartCoroutine(CreateClubCR(tmpClub));

    }

    public void SaveLegendTennisCoachInfo(LegendTennisCoach legendCoach)
    {
        // The path uses the coach's own clubID field, not gameData.club.id, so the coach object
        // must carry its club id.
        getDBRmessage().Child("clubID").Child(legendCoach.clubID).Child("legendcoach").SetValueAsync(JsonUtility.ToJson(legendCoach));
        Debug.Log("Saved tennis coach");

    }




    //----------------
    #region query
    public void Top100Players()
    {
        // In the editor, the default app gets an explicit database URL before a reference is
        // resolved from it.
        if (Application.isEditor)
        {
            Firebase.Unity.Editor.FirebaseEditorExtensions.SetEditorDatabaseUrl(Firebase.FirebaseApp.DefaultInstance, "https://game-database.example/");
        }
        var result = Firebase.Database.FirebaseDatabase.DefaultInstance.GetReferenceFromUrl("https://game-database.example/").Child("usersID").OrderByChild("score").LimitToLast(100);

    }
    #endregion

    public ClubInfoSimple GetMyClubSimpleInfo()
    {
        return new ClubInfoSimple(gameData.club);
    }

    public void UploadClubHighScore()
    {
        // The same editor URL setup appears before each leaderboard upload method.
        if (Application.isEditor)
        {
            Firebase.Unity.Editor.FirebaseEditorExtensions.SetEditorDatabaseUrl(Firebase.FirebaseApp.DefaultInstance, "https://game-database.example/");
        }
        DatabaseReference db = getDBRmessage();
        // The reference is fetched before this check, but nothing is written when the player is in
        // no club.
        if (!gameData.joinedClubs)
        {
            return;
        }
        // Each leaderboard keeps the score as its own child beside a JSON summary under the same
        // club id.
        db.Child("highscoreT").Child(gameData.club.id).Child("score").SetValueAsync(gameData.club.score);
        db.Child("highscoreT").Child(gameData.club.id).Child("data").SetValueAsync(JsonUtility.ToJson(GetMyClubSimpleInfo()));

        // Country and continent keys are the enum names from ToString, with the continent taken
        // from FindContinent on the club's region.
        db.Child("highscoreTCountry").Child(gameData.club.region.ToString()).Child(gameData.club.id).Child("score").SetValueAsync(gameData.club.score);
        db.Child("highscoreTCountry").Child(gameData.club.region.ToString()).Child(gameData.club.id).Child("data").SetValueAsync(JsonUtility.ToJson(GetMyClubSimpleInfo()));

        db.Child("highscoreTContinent").Child(EventController.instance.FindContinent(gameData.club.region).ToString()).Child(gameData.club.id).Child("score").SetValueAsync(gameData.club.score);
        db.Child("highscoreTContinent").Child(EventController.instance.FindContinent(gameData.club.region).ToString()).Child(gameData.club.id).Child("data").SetValueAsync(JsonUtility.ToJson(GetMyClubSimpleInfo()));
    }

    public void UpdateClubWinning()
    {
        if (Application.isEditor)
        {
            Firebase.Unity.Editor.FirebaseEditorExtensions.SetEditorDatabaseUrl(Firebase.FirebaseApp.DefaultInstance, "https://game-database.example/");
        }
        DatabaseReference db = getDBRmessage();
        if (!gameData.joinedClubs)
        {
            return;
        }
        // Runs before the weekly writes that read gameData.clubTotalWinningValue.
        SaveMyClubTotalWinning();
        Debug.Log("UPDATE CLUB WINNING");
        db.Child("ThisWeekT").Child(gameData.club.id).Child("winning").SetValueAsync(gameData.clubTotalWinningValue);
        db.Child("ThisWeekT").Child(gameData.club.id).Child("data").SetValueAsync(JsonUtility.ToJson(GetMyClubSimpleInfo()));

        db.Child("ThisWeekTCountry").Child(gameData.club.region.ToString()).Child(gameData.club.id).Child("winning").SetValueAsync(gameData.clubTotalWinningValue);
        db.Child("ThisWeekTCountry").Child(gameData.club.region.ToString()).Child(gameData.club.id).Child("data").SetValueAsync(JsonUtility.ToJson(GetMyClubSimpleInfo()));

        db.Child("ThisWeekTContinent").Child(EventController.instance.FindContinent(gameData.club.region).ToString()).Child(gameData.club.id).Child("winning").SetValueAsync(gameData.clubTotalWinningValue);
        db.Child("ThisWeekTContinent").Child(EventController.instance.FindContinent(gameData.club.region).ToString()).Child(gameData.club.id).Child("data").SetValueAsync(JsonUtility.ToJson(GetMyClubSimpleInfo()));
    }

    public void UpdateHighScore()
    {
        if (Application.isEditor)
        {
            Firebase.Unity.Editor.FirebaseEditorExtensions.SetEditorDatabaseUrl(Firebase.FirebaseApp.DefaultInstance, "https://game-database.example/");
        }
        Debug.Log("Upload high score");
        DatabaseReference db = getDBRmessage();

        // Player entries use mmr as the score; the country key comes from myCountry and the
        // continent from FindMyContinent.
        db.Child("highscoreU").Child(gameData.gameID).Child("score").SetValueAsync(gameData.mmr);
        db.Child("highscoreU").Child(gameData.gameID).Child("data").SetValueAsync(JsonUtility.ToJson(EventController.instance.GetMySimpleInfo()));

        db.Child("highscoreUCountry").Child(gameData.myCountry.ToString()).Child(gameData.gameID).Child("score").SetValueAsync(gameData.mmr);
        db.Child("highscoreUCountry").Child(gameData.myCountry.ToString()).Child(gameData.gameID).Child("data").SetValueAsync(JsonUtility.ToJson(EventController.instance.GetMySimpleInfo()));

        db.Child("highscoreUContinent").Child(EventController.instance.FindMyContinent().ToString()).Child(gameData.gameID).Child("score").SetValueAsync(gameData.mmr);
        db.Child("highscoreUContinent").Child(EventController.instance.FindMyContinent().ToString()).Child(gameData.gameID).Child("data").SetValueAsync(JsonUtility.ToJson(EventController.instance.GetMySimpleInfo()));

        // Only club members also get their display info written under their club's member node.
        if (instance.gameData.joinedClubs)
        {
            db.Child("clubID").Child(gameData.club.id).Child("member").Child(gameData.gameID).SetValueAsync(JsonUtility.ToJson(instance.GetMyDisplayInfo()));
        }
    }

    public PlayerWinning GetMyWinning()
    {
        // Builds the weekly leaderboard summary from gameData, with the avatar passed through
        // EncodeAvatar.
        return new PlayerWinning
        {
            name = instance.gameData.myNickName,
            id = instance.gameData.gameID,
            totalWining = instance.gameData.weeklyTotalWinning,
            country = (int)instance.gameData.myCountry,
            encodedAvt = EncodeAvatar(instance.gameData.avatar)
        };
    }

    public void UpdateWinning()
    {
        // When isUpdatingLeague is 0, no weekly entries are written at all.
        if(isUpdatingLeague == 0)
        {
            return;
        }
        if (Application.isEditor)
        {
            Firebase.Unity.Editor.FirebaseEditorExtensions.SetEditorDatabaseUrl(Firebase.FirebaseApp.DefaultInstance, "https://game-database.example/");
        }
        DatabaseReference db = getDBRmessage();
        Debug.Log("Update winning");
        db.Child("ThisWeekU").Child(gameData.gameID).Child("winning").SetValueAsync(gameData.weeklyTotalWinning);
        db.Child("ThisWeekU").Child(gameData.gameID).Child("data").SetValueAsync(JsonUtility.ToJson(instance.GetMyWinning()));

        db.Child("ThisWeekUCountry").Child(gameData.myCountry.ToString()).Child(gameData.gameID).Child("winning").SetValueAsync(gameData.weeklyTotalWinning);
        db.Child("ThisWeekUCountry").Child(gameData.myCountry.ToString()).Child(gameData.gameID).Child("data").SetValueAsync(JsonUtility.ToJson(instance.GetMyWinning()));

        db.Child("ThisWeekUContinent").Child(EventController.instance.FindMyContinent().ToString()).Child(gameData.gameID).Child("winning").SetValueAsync(gameData.weeklyTotalWinning);
        db.Child("ThisWeekUContinent").Child(EventController.instance.FindMyContinent().ToString()).Child(gameData.gameID).Child("data").SetValueAsync(JsonUtility.ToJson(instance.GetMyWinning()));

    }

    public void ChangeCountry()
    {
        // Expects previousCountry to hold the old country and gameData.myCountry the new one.
        // Removals use previousCountry, and the re-uploads below write under myCountry.
        DatabaseReference db = getDBRmessage();
        db.Child("highscoreUCountry").Child(previousCountry.ToString()).Child(gameData.gameID).RemoveValueAsync();
        db.Child("highscoreUContinent").Child(EventController.instance.FindContinent(previousCountry).ToString()).Child(gameData.gameID).RemoveValueAsync();
        db.Child("ThisWeekUCountry").Child(previousCountry.ToString()).Child(gameData.gameID).RemoveValueAsync();
        db.Child("ThisWeekUContinent").Child(EventController.instance.FindContinent(previousCountry).ToString()).Child(gameData.gameID).RemoveValueAsync();
        UpdateHighScore();
        UpdateWinning();
    }

    //Delete highscore and league when change country
    public void DeleteScoreWhenChangeCountry()
    {
        // Removes only the country high-score entry under the current myCountry, so it must run
        // before myCountry is changed to delete the old entry.
        if (Application.isEditor)
        {
            Firebase.Unity.Editor.FirebaseEditorExtensions.SetEditorDatabaseUrl(Firebase.FirebaseApp.DefaultInstance, "https://game-database.example/");
        }
        FirebaseDatabase.DefaultInstance.GetReferenceFromUrl("https://game-database.example/").Child("highscoreUCountry").Child(gameData.myCountry.ToString()).Child(gameData.gameID).RemoveValueAsync();
    }
    #endregion

    /// <summary>
    /// Wraps text in a Unity rich-text colour tag; ColorText("red", "Win") gives
    /// &lt;color="red"&gt;Win&lt;/color&gt;.
    /// </summary>
    public string ColorText(string code, string text)
    {
        return "<color=\"" + code + "\">" + text + "</color>";
    }



    /// <summary>
    /// Ranks the legend coach's players by summed damage and builds the reward text. It also
    /// schedules a bonus for each player, so calling it sends rewards.
    /// </summary>
    public string BonusLegendCoachString()
    {
        string response = "\n\n Reward:";

        MemberDamage[] members = LegendCoachMembersByPlayer();


        // An exchange sort into descending damage order; equal damages are not guaranteed to keep
        // their order.
        for (int i = 0; i < members.Length - 1; i++)
        {
            for (int j = i + 1; j < members.Length; j++)
            {
                if (members[i].damage < members[j].damage)
                {
                    MemberDamage tmpMember = members[j];
                    members[j] = members[i];
                    members[i] = tmpMember;

                }
            }
        }


        for (int i = 0; i < members.Length; i++)
        {

            int bonus = 0;
            // Places 1 and 2 get 100 and 50 trophies and everyone else gets 25. Damages of 40, 90
            // and 60 give 90 a reward of 100, 60 a reward of 50 and 40 a reward of 25.
            if (i == 0)
            {
                bonus = 100;
            }
            if (i == 1)
            {
                bonus = 50;
            }

            if (i > 1)
            {
                bonus = 25;
            }
            string content = "[" + (i + 1) + "] " + members[i].n + "    trophies: x" + (bonus);

            response += "\n " + content;


            // The one-based place is sent as Tie, which ToPerformace turns into the grade on the
            // receiving side.
            StartCoroutine(SendBonusLegendCoachCR(members[i].gameID, bonus, i + 1));

        }

        return response;

    }

    public IEnumerator SendBonusLegendCoachCR(string gameID, int bonus, int tie)
    {
        // Waits 5 seconds, then replaces the player's whole Bonus node with the new R and Tie.
        yield return new WaitForSeconds(5);
        LegendCoachBonus tmpBonus = new LegendCoachBonus();
        tmpBonus.R = bonus;
        tmpBonus.Tie = tie;
        getDBRmessage().Child("Bonus").Child(gameID).SetValueAsync(JsonUtility.ToJson(tmpBonus));
    }



    /// <summary>
    /// Builds a system chat message for a finished match and sends it under match.keyMsg. The
    /// message has a club-train, a club-war and a friendly format.
    /// </summary>
    public void UpdateMessageMatchResultType(MessageMatch match, SelfMessageType type)
    {


        if (type == SelfMessageType.LegendCoach)
        {
            string response = ColorText("red", "Clan Train");

            int totalRat = 0;
            int r = 0;




            for (int i = 0; i < match.c.m.Length; i++)
            {

                // Only members flagged with fi of 1 are listed and numbered, but every member's
                // tennisLevel counts toward the total.
                if (match.c.fi[i] == 1)
                {
                    r++;

                    // Ratings are tennisLevel scaled by 0.1 and rounded to a whole number, so 437
                    // shows as 44.
                    response += "\n[" + r + "] " + match.c.m[i].name + " (rating " + ((float)(match.c.m[i].tennisLevel) * 0.1f).ToString("0") + ")";
                    totalRat += match.c.m[i].tennisLevel;


                }
                else
                {
                    totalRat += match.c.m[i].tennisLevel;

                }

            }

            // The total uses default float formatting without rounding, so 1234 shows as about
            // 123.4.
            response += "\n*total rating:" + ((float)totalRat * 0.1f).ToString();

            response += "\n";

            response += "\nLegend Coach";
            response += "\n" + Generation.instance.staffs[MultiplayerManager.instance.snapLegendTennisCoach.indx].name;
            response += "\nrating:" + MultiplayerManager.instance.ratingTennisCoach;
            response += "\nscore:" + instance.gameData.legendCoach.score;

            response += "\n";
            response += "\nResult: " + (match.ms.isP1Win ? ColorText(codeWin, "Win") : ColorText(codeLose, "Lose"));
            response += "\nScore: " + match.sC + " (" + (match.pA > 0 ? ColorText(codeWin, "+" + match.pA) : "+0") + ")";



            // On a win, the message gets the reward list, and BonusLegendCoachString also
            // dispatches the bonuses.
            if (instance.gameState == GameState.Win)
            {
                response += BonusLegendCoachString();
            }


            SendSystemMessage(response, match.keyMsg);
        }
        else
        if (type == SelfMessageType.ClubsWar)
        {


            // The club-war format repeats the listing for both clubs.
            string response = ColorText("red", "Clan War");

            int totalRat = 0;
            int r = 0;
            for (int i = 0; i < match.c.m.Length; i++)
            {

                if (match.c.fi[i] == 1)
                {
                    r++;

                    response += "\n[" + r + "] " + match.c.m[i].name + " (rating " + ((float)(match.c.m[i].tennisLevel) * 0.1f).ToString("0") + ")";
                    totalRat += match.c.m[i].tennisLevel;


                }
                else
                {
                    totalRat += match.c.m[i].tennisLevel;

                }

            }

            response += "\n*total rating:" + ((float)totalRat * 0.1f).ToString();

            response += "\n\nVs\n";

            // The total and the numbering reset so the second club's list starts again at [1].
            totalRat = 0;
            r = 0;
            for (int i = 0; i < match.c2.m.Length; i++)
            {

                if (match.c2.fi[i] == 1)
                {
                    r++;

                    response += "\n[" + r + "] " + match.c2.m[i].name + " (rating " + ((float)(match.c2.m[i].tennisLevel) * 0.1f).ToString("0") + ")";
                    totalRat += match.c2.m[i].tennisLevel;


                }
                else
                {
                    totalRat += match.c2.m[i].tennisLevel;

                }

            }
            response += "\n*total rating:" + ((float)totalRat * 0.1f).ToString();

            response += "\n";

            response += "\nResult :" + (match.ms.isP1Win ? ColorText(codeWin, "Win") : ColorText(codeLose, "Lose"));
            response += "\nScore: " + match.sC + " (" + (match.pA > 0 ? ColorText(codeWin, "+" + match.pA) : "+0") + ")";


            SendSystemMessage(response, match.keyMsg);
        }
        else
        {
            // A friendly match lists both players with ratings scaled by 0.1, and the result is
            // worded from p1's side.
            string response = "Friendly Match\n";

            response += "\n";

            response += match.p1.name + " (rating " + ((float)match.p1.tennisLevel * 0.1f).ToString("0") + ")\n";

            response += (match.ms.isP1Win ? ColorText(codeWin, "Win") : ColorText(codeLose, "Lose")) + " over\n";

            response += match.p2.name + " (rating " + ((float)(match.p2.tennisLevel) * 0.1f).ToString("0") + ")";




            SendSystemMessage(response, match.keyMsg);



        }
    }


}
