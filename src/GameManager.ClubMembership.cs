/*
 * Starts the game manager and runs its club, ranking and realtime-database features. Start seeds a
 * local player table on first launch, sorts and ranks it, recovers energy and rebuilds a
 * trophy-match history. It then starts a coroutine that waits for Firebase before saving the
 * profile and attaching database listeners. Other methods turn the top-100 rank and league queries
 * into estimated ranks and drive the club join, member list and club info panels. Shared state
 * includes gameData, the singleton instance, firebaseReady, tmpInfoClub and clubTotalWinningValue,
 * where -1 means not yet loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using UnityEngine.Advertisements;
using Facebook.Unity;
using Firebase.Database;
using Firebase;
using Firebase.Extensions;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public partial class GameManager : MonoBehaviour {
    /// <summary>
    /// Runs the startup sequence in a fixed order: first-launch player seeding, sorting, name
    /// switching, rank setup, energy, trophy history, tutorial, offers, and finally the Firebase
    /// coroutine and private messages. Several first-launch steps depend on the player array built
    /// in the first block.
    /// </summary>
    public void Start()
    {
        avatars = new Dictionary<string, Sprite>();
        // -1 means the club total has not been loaded yet; AddMyTotalWinningCR waits each frame
        // until something else replaces it.
        gameData.clubTotalWinningValue = -1;
        actions = new LinkedList<Action>();
        Debug.Log("YES0");
        currentLocalTrophies = 0;
        AvatarInfo avatarInfo = new AvatarInfo();
        avatarInfo.SetDefaultMale();
        // Round-trips a default male avatar through EncodeAvatar and DecodeAvatar; the decoded
        // result is not kept here.
        DecodeAvatar(EncodeAvatar(avatarInfo));
        Debug.Log("YES1");
        // PlayerPrefs.GetInt returns 0 for a missing key, so this block runs on a fresh install
        // and whenever FirstTime is still 0.
        if (PlayerPrefs.GetInt("FirstTime") == 0)
        {
            // One slot more than the generated players; the extra last slot holds the local
            // player. For example, 50 generated players give 51 slots, with indexes 0 to 49
            // generated and 50 for the local player.
            gameData.players = new Player[Generation.instance.players.Length + 1];
            for (int i = 0; i < Generation.instance.players.Length; i++)
            {
                gameData.players[i] = new Player(Generation.instance.players[i]);

                AvatarInfo avatar = new AvatarInfo();
                avatar.SetDefaultMale();

                // Random.Range with ints excludes the upper bound, so h is 0 to 29.
                avatar.h = UnityEngine.Random.Range(0, 30);
                gameData.players[i].encodedAvatar = EncodeAvatar(avatar);
                // Both halves of the Name get the same placeholder, such as "player 7" for index
                // 7.
                gameData.players[i].name = new Name(
                    "player " + i.ToString(),
                    "player " + i.ToString()
                );

            }
            gameData.players[gameData.players.Length - 1] = new Player(
                gameData.myName, gameData.myCountry,
                gameData.myAge, gameData.myPoint,EncodeAvatar(gameData.avatar)
            );
            // 999 is set only on the local player's entry, which keeps it apart from the generated
            // players.
            gameData.players[gameData.players.Length - 1].orginalPosition = 999;
        }
        if (gameData != null)
        {
            Debug.Log(gameData.players.Length + " yes 21");
        }
        else
        {
            Debug.Log("NULL game data");
        }


        Debug.Log("YES2");
        // The sort runs before UpdateAvatarWorldTour and the previousRank loop, because both read
        // players by array index.
        SortingPlayers();

        if (PlayerPrefs.GetInt("FirstTime") == 0)
        {
            UpdateAvatarWorldTour();
        }
        Debug.Log("YES2x");

        if (PlayerPrefs.GetInt("FirstTime") == 0)
        {
            EventController.instance.EvaluateRankAtBegining();
            Debug.Log("???");
            // On first launch each player's previousRank becomes its index after sorting, so the
            // first rank comparison starts from the sorted order.
            for (int i = 0; i < gameData.players.Length; i++)
            {
                if (PlayerPrefs.GetInt("FirstTime") == 0)
                {
                    instance.gameData.players[i].previousRank = i;
                }
            }

        }

        Debug.Log("Yes3");

        UpdateRanking();

        CheckForEnergy();

        Debug.Log("Yes4");
        // The history is rebuilt on every start: 100 entries, i from 1 to 100, with trophies from
        // 1000 to 6999 and a time 5 + 0.1*i hours in the past. For example, i = 10 is 6 hours ago.
        // ToFileTimeUtc converts the local time back to UTC, so the stored FILETIME string is
        // still now minus the offset.
        gameData.trophyMatches.Clear();
        for (int i = 1; i <= 100; i++)
        {


            gameData.trophyMatches.Add(new Vector3TrophiesInfo(i, UnityEngine.Random.Range(1000, 7000),
                (DateTime.UtcNow - System.TimeSpan.FromHours(5 + i * 0.1f)).ToLocalTime().ToFileTimeUtc().ToString()));
        }
        if (gameData.isTutorial)
        {

            TutorialController.instance.StartTutorial();
        }
        CheckForFreeReward();
        CheckForDeal();
        Debug.Log("4");

        // Everything that needs Firebase is deferred to this coroutine, because firebaseReady may
        // still be false here.
        StartCoroutine(WaitToUpdateScore());

        if (gameData.enableChat)
        {
            lastedChatPanel.gameObject.SetActive(true);
        }
        else
        {
            lastedChatPanel.gameObject.SetActive(false);
        }
        Debug.Log("6");
        EventController2.instance.SetupllTour();
        ListPrivateMessageVoid();
    }






    /// <summary>
    /// For every player except the one at index myRank - 1, copies the gender-matched name, country
    /// and age into the active fields. With myRank = 3, index 2 is left untouched. With myRank = 0,
    /// no index matches, so every entry is overwritten.
    /// </summary>
    public void UpdateAvatarWorldTour()
    {
        for (int i = 0; i < gameData.players.Length; i++)
        {
            if (i != gameData.myRank - 1)
            {
                if (gameData.isMale)
                {
                    gameData.players[i].name = gameData.players[i].name1;
                    gameData.players[i].country = gameData.players[i].country1;
                    gameData.players[i].age = gameData.players[i].age1;
                }
                else
                {
                    gameData.players[i].name = gameData.players[i].name2;
                    gameData.players[i].country = gameData.players[i].country2;
                    gameData.players[i].age = gameData.players[i].age2;
                }
            }


        }
    }
    public string FormatMoney(int m)
    {
        // Amounts below 1000 are returned as plain digits, for example 999 becomes "999".
        if (m < 1000)
        {
            return m.ToString();
        }
        return "";
    }
    /// <summary>
    /// Polls firebaseReady once per frame, then saves and subscribes in order. Club listeners are
    /// attached only when gameData.joinedClubs is set. Otherwise isInChatClub is cleared. The
    /// latest-chat handler and the hide-avatar check wait a further 2 seconds after the other
    /// handlers.
    /// </summary>
    IEnumerator WaitToUpdateScore()
    {
        while (!firebaseReady)
        {
            Debug.Log("waiting ready firebase!");
            yield return null;
        }
        UpdateHighScore();
        SaveOnCloud(true);
        SubcribeGlobalRank();
        CheckUpdateLeague();
        CheckGetMessage();
        if (instance.gameData.joinedClubs)
        {
            AddHandleClubDataChange();
            AddhandleLegendCoachChange();
            AddHandleMyClubTotalWin();

            AddHandleClubWarMessage();
            AddHandleTotalMessage();
        }
        else
        {
            gameData.isInChatClub = false;
        }

        AddHandlePrivateMessageInvites();
        AddHandleLeagueDataChange();
        AddHandleBonus();
        instance.AddHandleInternational();
        yield return new WaitForSeconds(2f);
        AddHandleLastestChat();
        CheckHideAvatarWorld();
    }

    public void CheckHideAvatarWorld()
    {
        // Any nonzero number turns activeSpecialOffer on and 0 turns it off. ContinueWith may run
        // the callback off Unity's main thread, so it only sets a field. A missing or non-numeric
        // value throws inside the continuation and leaves the flag unchanged.
        getDBRmessage().Child("hideAvatar").GetValueAsync().ContinueWith(task =>
        {
            if (!task.IsFaulted && task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                if (int.Parse(snapshot.Value.ToString()) == 0)
                {
                    instance.activeSpecialOffer = false;
                }
                else
                {
                    Debug.Log("hide: true");
                    instance.activeSpecialOffer = true;
                }
            }
        });
    }



    public void CheckShowLeagueButton()
    {
        // ContinueWithOnMainThread is used here because the callback toggles a GameObject, which
        // Unity allows only on the main thread. 0 hides the league button and any other number
        // shows it.
        getDBRmessage().Child("leaguebutton").GetValueAsync().ContinueWithOnMainThread(task =>
        {

            if (!task.IsFaulted && task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                int x = int.Parse(snapshot.Value.ToString());
                Debug.Log("league " + x);
                if (x == 0)
                {
                    EventController3.instance.buttonLeague.gameObject.SetActive(false);
                }
                else
                {
                    EventController3.instance.buttonLeague.gameObject.SetActive(true);
                }
            }
        });
    }
    public void SubcribeGlobalRank()
    {
        // Listens to the 100 highest entries by score; each change delivers a snapshot of up to
        // 100 children to HandleGlobalRankChange.
        getDBRmessage().Child("highscoreU").OrderByChild("score").LimitToLast(100).ValueChanged += HandleGlobalRankChange;
    }

    public void SubcribeGlobalLeague()
    {
        getDBRmessage().Child("ThisWeekU").OrderByChild("winning").LimitToLast(100).ValueChanged += HandleGlobalLeagueChange;
    }

    public void SubcribeGlobalLeagueLastWeek()
    {
        getDBRmessage().Child("LastWeekU").OrderByChild("winning").LimitToLast(100).ValueChanged += HandleGlobalLeagueChangeLastWeek;
    }

    /// <summary>
    /// Stores the snapshot and finds the lowest MMR among the top-100 entries, which then serves as
    /// the 100th-best MMR for CalculateRank. For example, entries with MMR 1500, 1200 and 1800 give
    /// mmr100 = 1200. An empty snapshot leaves the start value of 1000000. Each entry's data child
    /// must hold SimpleInfo JSON.
    /// </summary>
    public void HandleGlobalRankChange(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }
        // The value is reset on each event because the loop below only ever lowers it.
        mmr100 = 1000000;

        int c = (int)args.Snapshot.ChildrenCount;
        userGlobalDataSnapshot = args.Snapshot;

        foreach (var child in args.Snapshot.Children)
        {
            if (mmr100 > (JsonUtility.FromJson<SimpleInfo>(child.Child("data").Value.ToString())).MMR)
            {
                mmr100 = (JsonUtility.FromJson<SimpleInfo>(child.Child("data").Value.ToString())).MMR;
            }
        }
        Debug.Log("MMR 100 = " + mmr100);
        // The global list is redrawn only when its panel is visible; otherwise the stored snapshot
        // is used when it is opened.
        if (contentMeGlobal.activeInHierarchy)
        {
            UpdateRankTrophies(contentMeGlobal, userGlobalDataSnapshot);
        }
    }

    public void HandleGlobalLeagueChange(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }
        int c = (int)args.Snapshot.ChildrenCount;
        Debug.Log("League Global Changed");
        // The same snapshot is kept in three fields, and the league panels read it from
        // EventController2.
        userGlobalLeagueDataSnapshot = args.Snapshot;
        EventController2.instance.meGlobalLeagueDS = args.Snapshot;
        EventController2.instance.llGlobal = args.Snapshot;
        if (EventController2.instance.contentMeGlobalLeague.activeInHierarchy)
        {
            UpdateRankLeaguePlayer(EventController2.instance.contentMeGlobalLeague, EventController2.instance.llGlobal);
        }
    }

    public void HandleGlobalLeagueChangeLastWeek(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }
        int c = (int)args.Snapshot.ChildrenCount;
        Debug.Log("League Global Changed");
        // The visible panel is redrawn before the snapshot is stored. meGlobalLeagueDS is shared
        // with HandleGlobalLeagueChange, so it holds whichever week's snapshot arrived last.
        if (EventController2.instance.contentMeGlobalLeagueLastWeek.activeInHierarchy)
        {
            UpdateRankLeaguePlayerLastWeek(EventController2.instance.contentMeGlobalLeagueLastWeek, args.Snapshot);
        }
        EventController2.instance.lllwGlobal = args.Snapshot;
        EventController2.instance.meGlobalLeagueDS = args.Snapshot;
    }


    public int CalculateRank(int mmr100, int actualMMR, int unit)
    {
        // A zero MMR returns -1 instead of a rank.
        if (actualMMR == 0)
        {
            return -1;
        }
        // With no known 100th-best MMR, a random rank from 101 to unit - 1 is returned, which also
        // avoids dividing by zero below.
        if (mmr100 == 0)
        {
            return UnityEngine.Random.Range(101, unit);
        }
        // Scales the player's MMR against the 100th-best MMR. For example, mmr100=2000,
        // actualMMR=1000 and unit=2000000 give 1000*2000000*0.1/2000 = 100000. The product is
        // taken in float, as it passes the int range.
        return Mathf.RoundToInt(actualMMR * (float)unit * 0.1f / mmr100);
    }

    /// <summary>
    /// Returns the same count for every region.
    /// </summary>
    public int NumUserLeague(Country c)
    {
        return 1000000;
    }


    /// <summary>
    /// Fixed population estimates per region, used as the unit in rank scaling; any region not
    /// listed counts as 10000.
    /// </summary>
    public int NumUser(Country c)
    {
        if (c == Country.International)
        {
            return 2000000;
        }
        if (c == Country.Europe)
        {
            return 500000;
        }
        if (c == Country.America)
        {
            return 500000;
        }
        if (c == Country.Asian)
        {
            return 500000;
        }
        if (c == Country.Oceania)
        {
            return 100000;
        }
        if (c == Country.Africa)
        {
            return 100000;
        }
        if (c == Country.Russia)
        {
            return 100000;
        }
        if (c == Country.UnitedStates)
        {
            return 500000;
        }
        if (c == Country.UnitedKingdom)
        {
            return 100000;
        }
        if (c == Country.China)
        {
            return 50000;
        }
        return 10000;
    }

    /// <summary>
    /// Integer tenth of the user estimate, for example International gives 2000000 / 10 = 200000
    /// and an unlisted region gives 1000.
    /// </summary>
    public int NumClub(Country c)
    {
        return NumUser(c) / 10;
    }
    public int NumClubLeague(Country c)
    {
        return NumClub(c);
    }

    /// <summary>
    /// type 0 selects the single-player graph and ShowGraphRankMultiplayer uses type 1. pl is set
    /// before Show so the graph draws the current profile.
    /// </summary>
    public void ShowGraphRank()
    {
        graphRanking.gameObject.SetActive(true);
        graphRanking.GetComponent<GenerateGraphRanking>().type = 0;
        graphRanking.GetComponent<GenerateGraphRanking>().pl = GetMyPlayerInfo();
        graphRanking.GetComponent<GenerateGraphRanking>().Show();
    }

    public void ShowGraphRankMultiplayer()
    {
        graphRankingMultiplayer.gameObject.SetActive(true);
        graphRankingMultiplayer.GetComponent<GenerateGraphRanking>().type = 1;
        graphRankingMultiplayer.GetComponent<GenerateGraphRanking>().pl = GetMyPlayerInfo();
        graphRankingMultiplayer.GetComponent<GenerateGraphRanking>().Show();
    }
    void CheckForEnergy()
    {
        // Skipped on first launch.
        if (PlayerPrefs.GetInt("FirstTime") == 0)
        {
            return;
        }

        double d;
        DateTime date = DateTime.UtcNow;
        // Seconds since the last login, read from a UTC FILETIME. A login time later than now
        // makes d negative and lowers energy.
        d = ((date.Subtract(DateTime.FromFileTimeUtc(instance.gameData.previousLoginTime))).TotalSeconds);
        // recovery gives points per hour for the level at levelPractise[10], and the stadium boost
        // is a percentage. For example, a rate of 36, a boost of 10 and 1800 seconds give 36 /
        // 3600 * 1800 * 1.1 = 19.8 points.
        instance.gameData.energy += (float)(Generation.instance.recovery[gameData.levelPractise[10]] / 3600f * d * (1 + instance.gameData.personalStadium.recoveryEnergySpeedBoost * 0.01f));

        // Only the upper bound of 100 is enforced.
        if (instance.gameData.energy > 100)
        {
            instance.gameData.energy = 100f;
        }

    }

    public void UpdateWeek()
    {

    }

    public void OnApplicationQuit()
    {

        // A pending club match is withdrawn before saving. If this player created the match, any
        // status other than 2 is deleted. Otherwise status 1 also leaves the Photon room and
        // status 0 only deletes; other statuses are left as they are. In each case both flags are
        // cleared and the match is removed from matchesClub.
        if (instance.iCreatedMatchFriendly || instance.isLookingForMatchInClub)
        {
            if (instance.iCreatedMatchFriendly)
            {
                if (instance.tmpMsgMatch.sts != 2)
                {
                    instance.DeleteMatchRequest();
                    instance.isLookingForMatchInClub = false;
                    instance.iCreatedMatchFriendly = false;

                    instance.gameData.matchesClub.Remove(instance.tmpMsgMatch);
                }
            }
            else
            {
                if (instance.tmpMsgMatch.sts == 1)
                {


                    PhotonNetwork.LeaveRoom();
                    MultiplayerManager.instance.isTeamMatch = false;
                    instance.DeleteMatchRequest();
                    instance.isLookingForMatchInClub = false;
                    instance.iCreatedMatchFriendly = false;

                    instance.gameData.matchesClub.Remove(instance.tmpMsgMatch);


                }
                else if (instance.tmpMsgMatch.sts == 0)
                {
                    instance.DeleteMatchRequest();
                    instance.isLookingForMatchInClub = false;
                    instance.iCreatedMatchFriendly = false;

                    instance.gameData.matchesClub.Remove(instance.tmpMsgMatch);
                }
            }
        }
        // Runs on every quit, after any cleanup; activeNow is false here, unlike the call from
        // WaitToUpdateScore.
        SaveOnCloud(false);
    }

    public void UpdateScoreboardOnRankingChangeAfterWeek()
    {
        EventController2.instance.SetupllTour();
    }


    /// <summary>
    /// Clones a UI template as a sibling under the same parent. The offsets are copied after
    /// SetParent so they apply in that parent's space. The copied scale is then overridden to one.
    /// </summary>
    public GameObject InstantiateGameObjectUI(GameObject theGameObject)
    {
        GameObject otherObjects = GameObject.Instantiate(theGameObject, theGameObject.GetComponent<RectTransform>().anchoredPosition3D, theGameObject.GetComponent<RectTransform>().rotation);
        otherObjects.GetComponent<RectTransform>().SetParent(theGameObject.transform.parent);
        otherObjects.GetComponent<RectTransform>().offsetMin = theGameObject.GetComponent<RectTransform>().offsetMin;
        otherObjects.GetComponent<RectTransform>().offsetMax = theGameObject.GetComponent<RectTransform>().offsetMax;
        otherObjects.GetComponent<RectTransform>().localScale = theGameObject.GetComponent<RectTransform>().localScale;
        otherObjects.transform.localScale = Vector3.one;
        return otherObjects;
    }

    public void UpdateRanking()
    {
        if (isDestroyed == null)
        {
            return;
        }
    }




    public void SaveOnCloud(bool activeNow)
    {
        Debug.Log("UPDATE DATA ON CLOUD");
        // The profile is rebuilt from current gameData each time, so any change made before this
        // call is included in the save.
        SaveMyPlayerInfoOnCloud(GetMyPlayerInfo(), false, activeNow);
    }
    /// <summary>
    /// Every member whose gameID matches gets the role. The club is saved even when no member
    /// matches.
    /// </summary>
    public void SetRoleMember(string gameID, RoleClub role)
    {
        foreach (Member mb in gameData.club.members)
        {
            if (mb.info.gameID == gameID)
            {
                mb.role = role;
            }
        }

        SaveClubInfo(gameData.club);
    }

    public void JoinClub()
    {
        JoinClubAs(tmpInfoClub, RoleClub.Member);
    }

    /// <summary>
    /// Builds the public profile snapshot that is saved and shown to others. Age advances by one
    /// per season after the first, for example age 20 in season 3 gives 22.
    /// </summary>
    public PlayerInfo GetMyPlayerInfo()
    {
        PlayerInfo me = new PlayerInfo();


        me.name = instance.gameData.myNickName;
        me.nickName = EventController.instance.FormatName(gameData.myName);
        me.country = (int)instance.gameData.myCountry;
        me.ag = instance.gameData.myAge + instance.gameData.season - 1;
        me.st = (int)instance.gameData.playingStyle;
        me.hd = (int)instance.gameData.mainHand;

        me.tennisLevel = instance.MyRating();
        me.expLevel = instance.gameData.expLevel;
        me.encodedAvt = EncodeAvatar(instance.gameData.avatar);
        me.FTFRank = instance.gameData.myRank;
        me.MMR = instance.gameData.mmr;
        me.remains = gameData.celebratingGamesRemaining;
        me.id = PhotonNetwork.player.ID;
        me.numDeskCard = EventController.instance.NumDeskCards();
        me.nrDatabase = gameData.nrDatabase;

        me.globalRank = gameData.globalRank;

        me.gameId = gameData.gameID;
        me.ttw = gameData.totalWinning;
        me.wttw = gameData.weeklyTotalWinning;
        me.mss = gameData.missonsCompleted;
        me.ws = gameData.winStreak;
        me.bws = gameData.bestWinStreak;
        me.rankWeeks = gameData.rankWeeks;
        me.trophiesMatches = new List<Vector3TrophiesInfo>();

        me.lastedWin = gameData.lastedWin;
        // With fewer than 30 matches the profile shares the same list object as gameData.
        // Otherwise 30 entries are sampled below.
        if (gameData.trophyMatches.Count < 30)
        {
            me.trophiesMatches = gameData.trophyMatches;
        }
        else
        {
            // Picks 30 distinct entries in their original order. Each pick lies between one past
            // the previous pick and number - (30 - i), which leaves room for the picks still to
            // come. With 100 matches, the first pick is 1 to 71 and the 30th can reach 100. The
            // index is ran - 1.
            int lastRandom = 0;
            Vector3TrophiesInfo[] fullPlayer = new Vector3TrophiesInfo[gameData.trophyMatches.Count];
            gameData.trophyMatches.CopyTo(fullPlayer, 0);
            int number = fullPlayer.Length;
            for (int i = 1; i <= 30; i++)
            {
                lastRandom++;
                // Reseeding on every pass makes each pick depend on the current millisecond plus
                // i.
                UnityEngine.Random.seed = DateTime.UtcNow.Millisecond + i;
                int ran = UnityEngine.Random.Range(lastRandom, number - (30 - i) + 1);
                me.trophiesMatches.Add(fullPlayer[ran - 1]);
                lastRandom = ran;

            }
        }


        me.desk = new int[6];
        me.powerItems = new int[5];
        // desk ends as an 8-slot array; the loop fills slots 0 to 5, so slots 6 and 7 stay 0.
        me.desk = new int[8];
        me.cups = gameData.cupsWon;
        for (int i = 0; i < 6; i++)
        {
            me.desk[i] = gameData.deskTactics[i];
        }
        for (int i = 0; i < 5; i++)
        {
            me.powerItems[i] = gameData.powerItems[i];
        }
        // Club fields are filled only for members; a player outside a club sends an empty club
        // name.
        me.joinedClub = false;
        if (instance.gameData.joinedClubs)
        {
            me.joinedClub = true;
            me.nameClub = instance.gameData.club.name;
            me.clubID = instance.gameData.club.id;
            me.role = instance.gameData.role;
            me.timeJoined = instance.gameData.timeJoinedClub;
            me.avatarClub = instance.gameData.club.avatar;
        }
        else
        {
            me.nameClub = "";
        }
        return me;
    }

    public void ListMemberOnContent(string clubId, GameObject content)
    {
    }



    public void UpdateInfoInClub()
    {
        // Replaces the local player's entry in the club with fresh info, then saves the whole
        // club.
        instance.gameData.club.UpdateInfoMembers(instance.gameData.gameID, EventController.instance.GetMySimpleInfo());
        instance.SaveClub();
    }

    /// <summary>
    /// Fills the panel through fixed child indexes, so any change to the prefab hierarchy must
    /// follow these paths. The score shown is titan + team + war.
    /// </summary>
    public void UpdateMyClubUI(Club club, GameObject panel)
    {
        ActivePanelsClubInfo();
        panel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = club.name;
        panel.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = Generation.instance.clubSprites[club.avatar];
        panel.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = club.describe;
        panel.transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<Image>().sprite = Generation.instance.countrySprites[(int)(club.region)];

        Transform t = panel.transform.GetChild(1);
        t.GetChild(1).GetComponent<Text>().text = club.leader;
        t.GetChild(3).GetComponent<Text>().text = club.numMember + "/" + club.maximumMember;
        t.GetChild(5).GetComponent<Text>().text = (club.requiredTrophies).ToString();
        t.GetChild(7).GetComponent<Text>().text = (club.scoreTitan + club.scoreTeam + club.scoreWar).ToString();
        t.GetChild(9).GetComponent<Text>().text = EventController.instance.FormatFromEnum(club.clubType.ToString());


        // The join button is hidden first and shown only if a rule below allows it. An invite-only
        // club needs an Invite private message for this club id. An open club needs a free slot
        // and requiredTrophies no higher than the player's MMR.
        clubInfoPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
        if (!gameData.joinedClubs)
        {
            if (club.clubType == ClubType.InviteOnly)
            {
                clubInfoPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
                foreach (PrivateMessage pv in gameData.privateMessages)
                {
                    if (pv.type == CompanyMessasgeType.Invite)
                    {
                        if (pv.clubID == club.id)
                        {
                            clubInfoPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
                        }
                    }
                }
            }
            if (club.clubType == ClubType.Open && club.numMember < club.maximumMember && club.requiredTrophies <= instance.gameData.mmr)
            {
                clubInfoPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
            }
        }




        // The last child is shown only to a leader or co-leader viewing their own club in the
        // panel named "MyClubInfo"; every other case hides it.
        if (gameData.joinedClubs && club.id == gameData.club.id)
        {
            if (gameData.role == RoleClub.Leader || gameData.role == RoleClub.CoLeader)
            {
                if (panel.name == "MyClubInfo")
                {
                    panel.transform.GetChild(panel.transform.childCount - 1).gameObject.SetActive(true);
                }
                else
                {
                    panel.transform.GetChild(panel.transform.childCount - 1).gameObject.SetActive(false);
                }
                return;
            }
        }
        panel.transform.GetChild(panel.transform.childCount - 1).gameObject.SetActive(false);

    }

    public void GetMembersOfClubOn(Club club, GameObject panel)
    {
        // Keeps the template at index 0 and removes the rest. DestroyImmediate is needed because
        // Destroy is deferred, so childCount would never drop and the loop would not end.
        while (panel.transform.childCount > 1)
        {
            DestroyImmediate(panel.transform.GetChild(1).gameObject);
        }
        if (panel.name == "Content")
        {
            int facilityChildCount = (panel.transform.parent.childCount);
        }
        List<SimpleInfo> tmpClubmembers = new List<SimpleInfo>();
        List<RoleClub> tmpRoles = new List<RoleClub>();
        // Roles are collected in a parallel list so that index i of both arrays describes the same
        // member.
        foreach (Member mb in club.members)
        {

            tmpClubmembers.Add(mb.info);
            tmpRoles.Add(mb.role);
        }
        UpdateMembersClubOnPanel(tmpClubmembers.ToArray(), tmpRoles.ToArray(), panel);
    }

    public void UpdateMembersClubOnPanel(SimpleInfo[] array, RoleClub[] role, GameObject panel)
    {

        int n = array.Length;
        // Sorts by MMR, highest first, in place. Each swap also swaps the role at the same
        // indexes, so every role stays with its member.
        for (int j = 0; j < n - 1; j++)
        {
            for (int i = j + 1; i < n; i++)
            {
                if (array[i].MMR > array[j].MMR)
                {
                    SimpleInfo t = array[i];
                    array[i] = array[j];
                    array[j] = t;

                    RoleClub rcl = role[i];
                    role[i] = role[j];
                    role[j] = rcl;
                }

            }
        }
        // The template is hidden first, so an empty array leaves the list blank. Row 0 reuses the
        // template and later rows are clones.
        panel.transform.GetChild(0).gameObject.SetActive(false);
        for (int i = 0; i < array.Length; i++)
        {
            GameObject tmpContent;
            if (i > 0)
            {
                tmpContent = InstantiateGameObjectUI(panel.transform.GetChild(0).gameObject);
            }
            else
            {
                tmpContent = panel.transform.GetChild(0).gameObject;
            }

            tmpContent.gameObject.SetActive(true);
            tmpContent.transform.SetParent(panel.transform);
            tmpContent.GetComponent<SimplePlayerInfo>().simpleInfo = array[i];
            tmpContent.GetComponent<SimplePlayerInfo>().role = role[i];
            // nr is the 1-based position after sorting.
            tmpContent.GetComponent<SimplePlayerInfo>().nr = i + 1;
            tmpContent.GetComponent<SimplePlayerInfo>().UpdateDisplay();

        }
    }

    /// <summary>
    /// If the id is the player's own club, the best-5 average is also refreshed. The fetched club
    /// replaces gameData.club when it is the player's own; otherwise it goes to tmpInfoClub. The
    /// panel is updated on the main thread.
    /// </summary>
    public void GetMyClubWithId(string id, GameObject panel)
    {
        DatabaseReference tmpDataStore;
        Club resClub = new Club();
        if (id == gameData.club.id)
        {
            GetAverage5OfClub();
        }
        tmpDataStore = FirebaseDatabase.DefaultInstance
         .GetReferenceFromUrl("https://sample-project.example/")
        .Child("clubID").Child(id);
        tmpDataStore.GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (!task.IsFaulted && task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;

                resClub = JsonUtility.FromJson<Club>(snapshot.Child("data").Value.ToString());

                if (id == instance.gameData.club.id)
                {
                    instance.gameData.club = resClub;
                }
                else
                {
                    tmpInfoClub = resClub;
                }
                UpdateMyClubUI(resClub, panel);
            }
        });
    }


    /// <summary>
    /// Unlike GetMyClubWithId, always stores the result in tmpInfoClub and never replaces
    /// gameData.club.
    /// </summary>
    public void GetClubWithId(string id, GameObject panel)
    {
        DatabaseReference tmpDataStore;
        Club resClub = new Club();
        if (id == gameData.club.id)
        {
            GetAverage5OfClub();
        }
        tmpDataStore = FirebaseDatabase.DefaultInstance
         .GetReferenceFromUrl("https://sample-project.example/")
        .Child("clubID").Child(id);
        tmpDataStore.GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (!task.IsFaulted && task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                resClub = JsonUtility.FromJson<Club>(snapshot.Child("data").Value.ToString());

                tmpInfoClub = resClub;


                UpdateMyClubUI(resClub, panel);
            }
        });
    }

    public IEnumerator AddMyTotalWinningCR()
    {
        // Waits frame by frame until the club total is loaded, so the weekly total is added to a
        // real value and not to -1.
        while (gameData.clubTotalWinningValue == -1)
        {
            yield return null;
        }
        gameData.clubTotalWinningValue += gameData.weeklyTotalWinning;

        SaveMyClubTotalWinning();
    }
    /// <summary>
    /// Updates local club state before saving, with a 1-second pause before SaveClubInfo. It then
    /// attaches the club listeners, saves the profile and opens the club view. The sending
    /// indicator is shown from the start and hidden after the final half-second wait. Non-leaders
    /// announce the join in chat.
    /// </summary>
    public IEnumerator JoinClubAsCR(Club tmpClub, RoleClub role)
    {
        EventController2.instance.sendingRequest.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        Member me = new Member();
        me.info = EventController.instance.GetMySimpleInfo();
        me.role = role;
        tmpClub.AddMember(me);
        tmpClub.Recalculate();
        clubInfoPanel.gameObject.SetActive(false);
        gameData.role = role;
        gameData.club = tmpClub;
        gameData.joinedClubs = true;
        AddHandleMyClubTotalWin();
        // This coroutine waits until clubTotalWinningValue leaves -1.
        StartCoroutine(AddMyTotalWinningCR());
        gameData.timeJoinedClub = DateTime.UtcNow.ToFileTimeUtc().ToString();
        UpdateMyClubUI(tmpClub, mainInfoClub);

        yield return new WaitForSeconds(1f);
        SaveClubInfo(tmpClub);

        AddHandleClubDataChange();
        tmpClubInfoID = tmpClub.id;
        AddhandleLegendCoachChange();


        SaveOnCloud(true);
        EventController.instance.ClubsClick();

        // matchesClub starts empty for the new club before its message handler is attached.
        gameData.matchesClub = new List<MessageMatch>();
        AddHandleTotalMessage();
        if (role != RoleClub.Leader)
        {
            SendSystemMessage(ColorText(codeVersion, gameData.myNickName)+" has joined the clan.");
        }
        SoundController.instance.JoinedAClub();
        yield return new WaitForSeconds(0.5f);
        EventController2.instance.sendingRequest.gameObject.SetActive(false);
        AddHandleClubWarMessage();


        // All regional club reward flags are set to true.
        gameData.gotClubLocalRewarded = gameData.gotClubGlobalRewarded = gameData.gotClubAmericaRewared = gameData.gotClubAsiaRewarded = gameData.gotClubEuropeRewarded = gameData.gotClubOceanaRewarded = gameData.gotClubAfricaRewarded = true;
    }

    public void PlayAccessoriesNumberOfTime(int times)
    {
        StartCoroutine(PlayAccessoriesNumOfTimes(times));
    }

    IEnumerator PlayAccessoriesNumOfTimes(int times)
    {
        // Plays once every 0.15 seconds; for example, times = 4 plays at 0, 0.15, 0.30 and 0.45
        // seconds.
        for (int i = 0; i < times; i++)
        {
            SoundController.instance.PlayChangedPowerItem();
            yield return new WaitForSeconds(0.15f);
        }
    }

    public void PlayCardNumberOfTime(int times)
    {
        StartCoroutine(PlayNumOfTimes(times));
    }

    IEnumerator PlayNumOfTimes(int times)
    {
        for (int i = 0; i < times; i++)
        {
            SoundController.instance.PlayChangedTactic();
            yield return new WaitForSeconds(0.15f);
        }
    }

    public void JoinClubAs(Club tmpClub, RoleClub role)
    {
        StartCoroutine(JoinClubAsCR(tmpClub, role));
    }

    /// <summary>
    /// Sorts the ratings ascending and sums the last five, which are the highest. The total is
    /// always divided by 5, so a club with ratings 60, 70 and 80 gives 210 / 5 = 42. The result is
    /// truncated to an int. The callback runs through ContinueWith and only sets a field.
    /// </summary>
    public void GetAverage5OfClub()
    {
        FirebaseDatabase.DefaultInstance
        .GetReferenceFromUrl("https://sample-project.example/")
      .Child("clubID").Child(gameData.club.id).Child("member").GetValueAsync().ContinueWith(task =>
      {
          if (!task.IsFaulted && task.IsCompleted)
          {
              DataSnapshot snapshot = task.Result;
              float avrg = 0;
              // Each member's entry is the InfoDisplayPlayers JSON that UpdateHighScore writes; the
              // five best ratings are summed.
              List<int> ratings = new List<int>();
              foreach (var child in snapshot.Children)
              {
                  ratings.Add(JsonUtility.FromJson<InfoDisplayPlayers>(child.Value.ToString()).rating);
              }
              ratings.Sort();
              for (int i = Math.Max(0, ratings.Count - 5); i < ratings.Count; i++)
              {
                  avrg += ratings[i];
              }
              avrg /= 5f;
              tmpAverageBest5 = (int)avrg;
          }
      });
    }

    public void AddHandleClubDataChange()
    {
        getDBRmessage().Child("clubID").Child(gameData.club.id).Child("data").ValueChanged += HandleClubValueChange;
    }
    public void SubHandleClubDataChange()
    {
        // Builds its path from the current gameData.club.id, so it detaches the listener added by
        // AddHandleClubDataChange only if that id has not changed since.
        getDBRmessage().Child("clubID").Child(gameData.club.id).Child("data").ValueChanged -= HandleClubValueChange;
    }

    public void CloseClubInfo()
    {
        clubInfoPanel.gameObject.SetActive(false);
        // The listener is removed along with hiding the panel, so a closed panel gets no more club
        // updates.
        SubHandleClubInfoChange();
    }
    public void AddhandleClubInfoChange()
    {
        // Watches the club chosen for the info panel by tmpClubInfoID, which can differ from the
        // player's own club.
        getDBRmessage().Child("clubID").Child(tmpClubInfoID).Child("data").ValueChanged += HandleClubInfoValueChange;
    }

    public void AddhandleLegendCoachChange()
    {
        getDBRmessage().Child("clubID").Child(gameData.club.id).Child("legendcoach").ValueChanged += HandleLegendCoachValueChange;
    }

    public void AddHandleEventLogLegendCoach()
    {
        getDBRmessage().Child("clubID").Child(gameData.club.id).Child("eventlog").ValueChanged += HandleEventLogLegendCoachValueChange;
    }
}
