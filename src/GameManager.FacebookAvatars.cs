/*
 * Handles Unity Ads playback, Facebook login and avatar download, local binary save and load of
 * game data, and per-match setup of team avatar rows and rating caps, as part of the GameManager
 * MonoBehaviour. Awake runs first: it starts ads, sets the static instance, builds a fresh
 * GameData on first launch, loads the save file, then starts the Facebook SDK and an asynchronous
 * Firebase dependency check. Login results copy the Facebook id into gameData.avatar and persist
 * it both locally and through SaveOnCloud, while downloaded pictures are cached in the shared
 * avatars dictionary keyed by Facebook id. Avatar looks travel as a space-separated string written
 * by EncodeAvatar and read back by DecodeAvatar, so both must keep the same token order.
 * ArangeAvatarPlayers reads MultiplayerManager mode flags and player lists, so that state must be
 * set before it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;

using Facebook.Unity;
using Firebase;
using Firebase.Database;
using Firebase.Extensions;
using UnityEngine.Purchasing;

using UnityEngine.Advertisements;

public partial class GameManager : MonoBehaviour
{
    #region AD
    /// <summary>
    /// An empty zone is turned into null so the call is made without a named placement. If Unity
    /// Ads does not report the placement ready, nothing is shown and AdCallbackhandler never runs.
    /// </summary>
    public void ShowAd(string zone = "")
    {
        if (zone == "")
            zone = null;
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
        }
    }

    /// <summary>
    /// A finished ad serves a pending rematch first: Play2 starts it and the flag is cleared, so
    /// the next finished ad counts as a reward video for tmpAds instead. Skipped and Failed both
    /// set tmpAds to -6 and grant nothing.
    /// </summary>
    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (rematch)
                {
                    EventController.instance.Play2();
                    rematch = false;
                }
                else
                {
                    SuccessfulVideoForFreeCoin(tmpAds);
                }
                break;
            case ShowResult.Skipped:
                tmpAds = -6;
                break;
            case ShowResult.Failed:
                tmpAds = -6;
                break;
        }
    }

    /// <summary>
    /// The time scale is saved and restored rather than reset to 1, so an earlier slow-down
    /// survives the ad. Null yields advance every frame even at time scale zero, so the loop keeps
    /// polling isShowing while the game is paused.
    /// </summary>
    IEnumerator WaitForAd()
    {
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;
        yield return null;

        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;
    }

    #endregion
    public void Awake()
    {
        // Logging is switched off right after this event, so every later Debug.Log in this method
        // produces no output.
        SendCustomEvent("game started");
        Debug.unityLogger.logEnabled = false;
        Debug.Log("Gamemanager Awake 0");
        Advertisement.Initialize(gameAdID, true);
        // Methods in this class reach shared state through instance, so they depend on Awake
        // having set it.
        instance = this;

        Debug.Log("Gamemanager Awake 1");
        // reset forces the first-launch path below, which replaces any existing save with a fresh
        // GameData.
        if (reset)
        {
            PlayerPrefs.SetInt("FirstTime", 0);
        }
        // An unset FirstTime key reads as 0. The join time is stored as UTC file time
        // (100-nanosecond ticks since 1601), and saving here gives LoadGameData a file to read
        // right after.
        if (PlayerPrefs.GetInt("FirstTime") == 0)
        {
            gameData = new GameData();

            gameData.Init();


            gameData.timeJoinedGame = DateTime.UtcNow.ToFileTimeUtc();
            SaveGameData();
        }
        // When the save file exists its contents replace gameData; otherwise the in-memory
        // gameData is kept.
        LoadGameData();

        Debug.Log("Gamemanager Awake 2");
        InitFaceBook();
        //CODE CHECK FIREBASE
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWithOnMainThread(task => {
            // The continuation runs on the main thread, so setting firebaseReady and sending
            // events here touches Unity state safely from the callback; firebaseReady becomes true
            // only for Available and stays false for any other status.
            var dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available)
            {
                Debug.Log("ready to used firebase");
                firebaseReady = true;
                SendCustomEvent("firebase ready");
            }
            else
            {
                SendCustomEvent("firebase failed");
                Debug.LogError(String.Format(
                  "Could not resolve all Firebase dependencies: {0}",
                  dependencyStatus));
            }
        });
        facebookLoginPanel.gameObject.SetActive(false);
        // The match surface is restored only when a saved tournament exists.
        if (gameData.tournament != null)
            matchSurface = gameData.tournament.surface;
    }
    /// <summary>
    /// Does nothing while initFacebook is off. The first call initialises the SDK with no
    /// callbacks; later calls, once initialised, only log an app activation.
    /// </summary>
    public void InitFaceBook()
    {
        if (!initFacebook) { return; }
        if (!FB.IsInitialized)
        {
            FB.Init(null, null, null);
        }
        else
        {
            FB.ActivateApp();
        }
    }
    /// <summary>
    /// Closes the login panel without logging in and starts the first-time tutorial only when the
    /// tutorial controller is active.
    /// </summary>
    public void ContinuesAsGuest()
    {
        facebookLoginPanel.gameObject.SetActive(false);
        if (TutorialController.instance.activing)
        {
            TutorialController.instance.ActiveFirstTimeInGame();
        }
    }
    public void LoginSuccessed()
    {
    }
    public void GetImage(string idF, GameObject obj)
    {
        StartCoroutine(GetFbAvatarOnObject(idF, obj));
    }
    /// <summary>
    /// A cached sprite is applied at once and the coroutine ends without a network request. On a
    /// miss the Graph API picture is downloaded at 128x128 and cached by id; two calls for the same
    /// id that start before either finishes both download, and the later one to finish overwrites
    /// the cache entry.
    /// </summary>
    public IEnumerator GetFbAvatarOnObject(string id, GameObject image)
    {

        if (instance.avatars.ContainsKey(id))
        {
            Debug.Log("Contains");
            image.GetComponent<Image>().sprite = instance.avatars[id];
            image.gameObject.SetActive(true);
            yield break;
        }
        WWW url = new WWW("https://graph.facebook.com/" + id + "/picture?type=large&redirect=true&width=128&height=128");
        Texture2D textFb2 = new Texture2D(128, 128, TextureFormat.DXT1, false);
        yield return url;
        // The sprite rectangles below read the texture width and height after loading, so they
        // cover the downloaded image's own size.
        url.LoadImageIntoTexture(textFb2);
        image.gameObject.SetActive(true);
        // Three separate Sprite objects are built over the same texture: one shown now, one cached
        // in avatars, and one appended to sprites.
        image.GetComponent<Image>().sprite = Sprite.Create(textFb2, new Rect(0f, 0f, textFb2.width, textFb2.height), new Vector2(.5f, .5f));
        instance.avatars[id] = Sprite.Create(textFb2, new Rect(0f, 0f, textFb2.width, textFb2.height), new Vector2(.5f, .5f));
        instance.sprites.Add(Sprite.Create(textFb2, new Rect(0f, 0f, textFb2.width, textFb2.height), new Vector2(.5f, .5f)));
    }
    /// <summary>
    /// Asks for public_profile and email read permissions; AuthCallback receives the result whether
    /// the user accepts or cancels.
    /// </summary>
    public void LogInWithPermission()
    {
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("email");

        FB.LogInWithReadPermissions(permissions, AuthCallback);
    }
    /// <summary>
    /// Clears the Facebook flags, pushes the change to the cloud, refreshes the login UI and club
    /// avatar, then saves to disk. facebookID and avatar.idF keep their values.
    /// </summary>
    public void LogOut()
    {
        FB.LogOut();
        gameData.avatar.iF = false;
        gameData.LoggedWithFacebook = false;
        instance.SaveOnCloud(true);
        EventController3.instance.UpdateLoginFacebook();
        UpdateMyAvatarClub();
        SaveGameData();
    }
    void AuthCallback2(ILoginResult result)
    {
    }
    /// <summary>
    /// On success the token's user id becomes both facebookID and the avatar id, the login is saved
    /// to cloud and disk, and the name and picture are requested. The panel closes whatever the
    /// outcome, so a cancelled login also closes it.
    /// </summary>
    void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            var aToken = AccessToken.CurrentAccessToken;
            gameData.facebookID = aToken.UserId;
            gameData.avatar.idF = gameData.facebookID;
            gameData.avatar.iF = true;
            gameData.LoggedWithFacebook = true;
            instance.SaveOnCloud(true);
            EventController3.instance.UpdateLoginFacebook();
            UpdateMyAvatarClub();
            SaveGameData();

            foreach (string perm in aToken.Permissions)
            {
            }
        }
        // Both Graph requests answer asynchronously after the save above, so a name set by
        // DispName stays in memory until a later SaveGameData.
        if (FB.IsLoggedIn)
        {
            FB.API("/me?fields=name", HttpMethod.GET, DispName);

            FB.API("me/picture?type=square&height=128&width=128", HttpMethod.GET, GetPicture);
        }
        facebookLoginPanel.gameObject.SetActive(false);
    }
    /// <summary>
    /// Reads the name key only when there is no error; on error facebookName keeps its earlier
    /// value.
    /// </summary>
    void DispName(IResult result)
    {
        if (result.Error == null)
        {
            var dict = result.ResultDictionary;
            gameData.facebookName = dict["name"].ToString();
        }
    }
    /// <summary>
    /// The texture itself is not kept; a successful response with a texture only copies facebookID
    /// into avatar.idF again.
    /// </summary>
    void GetPicture(IGraphResult result)
    {
        if (result.Error == null && result.Texture != null)
        {
            if (result.Texture != null)
            {
                gameData.avatar.idF = gameData.facebookID;
            }

        }
    }
    /// <summary>
    /// Logs an app activation once the SDK reports initialised and does nothing otherwise.
    /// </summary>
    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
    }
    /// <summary>
    /// Pauses the game while the SDK overlay hides Unity and sets time scale to exactly 1 when it
    /// returns, replacing any other scale in effect.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// The int cast truncates toward zero; for example a level of 812.7 plus 40 from power items
    /// gives 852.
    /// </summary>
    public int MyRating()
    {
        return (int)(gameData.myTennisLevel + TotalRatingPowerItems());
    }

    /// <summary>
    /// Both rows are hidden first, then shown again in either branch. In multiplayer the mode flags
    /// are checked in order, so when several are set the last true one decides nrPlayer; team
    /// matches use the online list length plus one and legend matches the room's MaxPlayers plus
    /// one.
    /// </summary>
    public void ArangeAvatarPlayers()
    {
        team1Avatars.gameObject.SetActive(false);
        team2Avatars.gameObject.SetActive(false);
        if (GameManager.instance.gameMode == GameMode.Multiplayer)
        {
            team1Avatars.gameObject.SetActive(true);
            team2Avatars.gameObject.SetActive(true);
            int nrPlayer = 0;
            if (MultiplayerManager.instance.is1vs1)
            {
                nrPlayer = 2;
            }
            if (MultiplayerManager.instance.is2vs2)
            {
                nrPlayer = 4;
            }
            if (MultiplayerManager.instance.isFriendly1vs1)
            {
                nrPlayer = 2;
            }
            if (MultiplayerManager.instance.isFriendly2vs2)
            {
                nrPlayer = 4;
            }
            if (MultiplayerManager.instance.isTournament)
            {
                nrPlayer = 2;
            }
            if (MultiplayerManager.instance.isTournament2vs2)
            {
                nrPlayer = 4;
            }
            if (MultiplayerManager.instance.isTeamMatch)
            {
                nrPlayer = MultiplayerManager.instance.playersOnlineObject.available.Length + 1;
            }
            if (MultiplayerManager.instance.isLegendMatch)
            {
                nrPlayer = PhotonNetwork.room.MaxPlayers + 1;
            }

            float avatarDistancetoTop = instance.team1Avatars.transform.GetChild(0).GetComponent<RectTransform>().rect.width;
            run1 = 0;
            run2 = 0;
            // Arrays are sized nrPlayer + 1 because slot 0 stays unused: run1 and run2 are
            // pre-incremented, so the first player of each team lands at index 1. The dictionaries
            // map a player id to that 1-based slot.
            posIdAvatarT1 = new int[nrPlayer + 1];
            posIdAvatarT2 = new int[nrPlayer + 1];
            posIdAvatarsTeam1 = new Dictionary<int, int>();
            posIdAvatarsTeam2 = new Dictionary<int, int>();
            // Entry 0 of the online list is skipped. Since && binds tighter than ||, the test
            // reads as (team or legend match and available[i] is false) or (any other mode and
            // IsOnThisMatch is true); players on the local team go to the team 1 row, all others
            // to team 2.
            for (int i = 1; i < MultiplayerManager.instance.playersOnlineObject.available.Length; i++)
            {
                if ((MultiplayerManager.instance.isTeamMatch || MultiplayerManager.instance.isLegendMatch) && MultiplayerManager.instance.playersOnlineObject.available[i] == false
                    ||
                    ((!MultiplayerManager.instance.isTeamMatch && !MultiplayerManager.instance.isLegendMatch) && MultiplayerManager.instance.IsOnThisMatch(MultiplayerManager.instance.playersOnlineObject.playersInfos[i].id) == true)
                        )
                {
                    if (MultiplayerManager.instance.playersOnlineObject.playersInfos[i].team == MultiplayerManager.instance.team)
                    {
                        //team1Avatars
                        posIdAvatarT1[++run1] = MultiplayerManager.instance.playersOnlineObject.playersInfos[i].id;
                        posIdAvatarsTeam1[MultiplayerManager.instance.playersOnlineObject.playersInfos[i].id] = run1;
                    }
                    else
                    {
                        //team2Avatars
                        posIdAvatarT2[++run2] = MultiplayerManager.instance.playersOnlineObject.playersInfos[i].id;
                        posIdAvatarsTeam2[MultiplayerManager.instance.playersOnlineObject.playersInfos[i].id] = run2;
                    }
                }
            }

            Debug.Log("nr member of team: " + run1 + " " + run2);
            // All children except the template at index 0 are removed. DestroyImmediate drops
            // childCount at once, which lets the while loop end; Destroy would defer removal to
            // the end of the frame and childCount would not change inside the loop.
            while (instance.team1Avatars.transform.childCount > 1)
            {
                UnityEngine.GameObject.DestroyImmediate(instance.team1Avatars.transform.GetChild(1).gameObject);
            }
            while (instance.team2Avatars.transform.childCount > 1)
            {
                UnityEngine.GameObject.DestroyImmediate(instance.team2Avatars.transform.GetChild(1).gameObject);
            }
            // Slot 1 reuses the template child, and each further slot clones it and moves it last,
            // so on-screen order follows slot order.
            for (int i = 1; i <= run1; i++)
            {
                GameObject go;
                if (i > 1)
                {
                    go = InstantiateGameObjectUI(instance.team1Avatars.transform.GetChild(0).gameObject);
                    go.transform.SetAsLastSibling();
                }
                else
                {
                    go = instance.team1Avatars.transform.GetChild(0).gameObject;
                }
                go.GetComponent<PlayerInGame>().GettingStarted(posIdAvatarT1[i]);
            }
            for (int i = 1; i <= run2; i++)
            {
                GameObject go;
                if (i > 1)
                {
                    go = InstantiateGameObjectUI(instance.team2Avatars.transform.GetChild(0).gameObject);
                    go.transform.SetAsLastSibling();
                }
                else
                {
                    go = instance.team2Avatars.transform.GetChild(0).gameObject;
                }
                go.GetComponent<PlayerInGame>().GettingStarted(posIdAvatarT2[i]);
            }

            // In a legend match the first opponent slot is forced active, its avatar image
            // children are cleared and replaced by the coach's staff sprite, and it is marked as
            // team 2.
            if (GameManager.instance.gameMode == GameMode.Multiplayer && MultiplayerManager.instance.isLegendMatch)
            {
                instance.team2Avatars.transform.GetChild(0).gameObject.SetActive(true);
                EventController.instance.DeleteAllChild(instance.team2Avatars.transform.GetChild(0).GetChild(0).GetChild(0).gameObject);
                instance.team2Avatars.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = Generation.instance.staffs[instance.gameData.legendCoach.indx].av;
                instance.team2Avatars.transform.GetChild(0).GetComponent<PlayerInGame>().team = 2;
                GamePlayController.instance.maxRatingInGame = instance.gameData.legendCoach.maxRating;
            }
            // Caps are built from 2500 per player. Legend: 25000 in total, team 1 gets room
            // players times 2500 (3 players give 7500) and team 2 the coach's maxRating. Team
            // match: 12500, each side its member count times 2500. One-on-one styles: 2500 each.
            // Any other mode, such as 2v2: 5000 each.
            if (MultiplayerManager.instance.isLegendMatch)
            {
                GamePlayController.instance.maxRatingInGame = 25000f;
                GamePlayController.instance.maxRatingP1 = PhotonNetwork.room.PlayerCount * 2500f;
                GamePlayController.instance.maxRatingP2 = instance.gameData.legendCoach.maxRating;
            }
            else if (MultiplayerManager.instance.isTeamMatch)
            {
                GamePlayController.instance.maxRatingInGame = 12500f;
                GamePlayController.instance.maxRatingP1 = MultiplayerManager.instance.c1.Count() * 2500f;
                GamePlayController.instance.maxRatingP2 = MultiplayerManager.instance.c2.Count() * 2500f;
            }
            else if (MultiplayerManager.instance.is1vs1 || MultiplayerManager.instance.isTournament || MultiplayerManager.instance.isFriendly1vs1)
            {
                GamePlayController.instance.maxRatingInGame = 2500;
                GamePlayController.instance.maxRatingP1 = 2500;
                GamePlayController.instance.maxRatingP2 = 2500;
            }
            else
            {
                GamePlayController.instance.maxRatingInGame = 5000;
                GamePlayController.instance.maxRatingP1 = 5000;
                GamePlayController.instance.maxRatingP2 = 5000;
            }
        }
        else
        {
            // Outside multiplayer there is one avatar per side: the local player on team 1 and the
            // decoded opponent from gameData.players[opponent] on team 2. Child 3 of each slot
            // holds the energy indicator, which gets the same team number as the slot.
            GamePlayController.instance.maxRatingInGame = 2500;

            team1Avatars.gameObject.SetActive(true);
            team2Avatars.gameObject.SetActive(true);
            while (instance.team1Avatars.transform.childCount > 1)
            {
                UnityEngine.GameObject.DestroyImmediate(instance.team1Avatars.transform.GetChild(1).gameObject);
            }
            while (instance.team2Avatars.transform.childCount > 1)
            {
                UnityEngine.GameObject.DestroyImmediate(instance.team2Avatars.transform.GetChild(1).gameObject);
            }
            int nrPlayer = 1;
            int[] posIdAvatarT1 = new int[nrPlayer + 1];
            int[] posIdAvatarT2 = new int[nrPlayer + 1];
            posIdAvatarsTeam1 = new Dictionary<int, int>();
            posIdAvatarsTeam2 = new Dictionary<int, int>();

            instance.team2Avatars.transform.GetChild(0).GetComponent<PlayerInGame>().team = 2;
            instance.team2Avatars.transform.GetChild(0).GetChild(3).GetComponent<EnergyInsufficeint>().team = 2;
            instance.team1Avatars.transform.GetChild(0).GetComponent<PlayerInGame>().team = 1;
            instance.team1Avatars.transform.GetChild(0).GetChild(3).GetComponent<EnergyInsufficeint>().team = 1;
            EventController.instance.ApplyAvatarToImage(instance.team1Avatars.transform.GetChild(0).GetChild(0).GetChild(0).gameObject, instance.gameData.avatar, false);
            // Children tagged Rating are removed walking backwards, since DestroyImmediate shifts
            // the indices of later siblings at once.
            for (int j = instance.team1Avatars.transform.GetChild(0).GetChild(0).GetChild(0).childCount - 1;
                    j >= 0; j--)
            {
                if (instance.team1Avatars.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(j).tag == "Rating")
                    UnityEngine.GameObject.DestroyImmediate(
                        instance.team1Avatars.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(j).gameObject
                        );
            }

            EventController.instance.ApplyAvatarToImage(instance.team2Avatars.transform.GetChild(0).GetChild(0).GetChild(0).gameObject,
                DecodeAvatar(instance.gameData.players[instance.gameData.opponent].encodedAvatar),
                false);
            for (int j = instance.team2Avatars.transform.GetChild(0).GetChild(0).GetChild(0).childCount - 1;
                    j >= 0; j--)
            {
                if (instance.team2Avatars.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(j).tag == "Rating")
                    UnityEngine.GameObject.DestroyImmediate(
                        instance.team2Avatars.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(j).gameObject
                        );
            }
            // The opponent row is fully set up before being hidden, so it already holds the right
            // avatar if shown again.
            if (hideAvatarWorldTour)
            {
                team2Avatars.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// These share, request and invite calls pass null callbacks, so their results are never
    /// observed here.
    /// </summary>
    public void FacebookShare()
    {
        FB.ShareLink(
            new System.Uri("https://tutorials.example"),
            "Check it out!",
            "Good programming tutorials lol!",
            new System.Uri("https://tutorials.example/wp-content/uploads/2017/01/logoRound512.png"),
            callback: null);
    }
    public void FacebookGameRequest()
    {
        FB.AppRequest(
            "Hey! Come and play this awesome game!",
            null, null, null, null, "", "Demo Tutorial",
            callback: null);
    }
    public void FacebookInvite()
    {
        FB.Mobile.AppInvite(
            new System.Uri("https://play.google.com/store/apps/details?id=com.example.sampleapp"),
            null,
            callback: null);
    }
    public void GetFriendsPlayingThisGame()
    {
        string tmpTxt;
        // The raw JSON is cast on the assumption that data is a list of objects each holding a
        // name key; a response with no data key throws KeyNotFoundException inside the callback.
        // Names are joined with no separator.
        FB.API("/me/friends", HttpMethod.GET, result =>
        {
            var dictionary = (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(result.RawResult);
            var friendsList = (List<object>)dictionary["data"];
            tmpTxt = string.Empty;
            foreach (var dict in friendsList)
                tmpTxt += ((Dictionary<string, object>)dict)["name"];
        });
    }
    /// <summary>
    /// File.Create truncates any existing save, and LoadGameData reads the same path, so both must
    /// use the same file name. BinaryFormatter needs GameData and everything it references to be
    /// serializable.
    /// </summary>
    public void SaveGameData()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/savedGames.gd");
        bf.Serialize(file, gameData);
        file.Close();
        Debug.Log("Saved");
    }

    /// <summary>
    /// The old Button is removed with DestroyImmediate so the GetComponent call after AddComponent
    /// finds the new one; the object then carries a single click listener for the id captured in
    /// this call, and earlier listeners are gone.
    /// </summary>
    public void ApplyViewInfoPlayerWithId(GameObject obj,
         int id)
    {
        if (obj.GetComponent<Button>() != null)
        {
            GameObject.DestroyImmediate(obj.GetComponent<Button>());
        }
        obj.AddComponent<Button>();
        obj.GetComponent<Button>().onClick.AddListener(() =>
        {
            ViewInfoPlayer(id);
        });
    }
    /// <summary>
    /// Takes the lowest tactic level in the deck, where -1 marks an empty slot, starting from 7 so
    /// an empty deck yields 7. Two or more multiplayer losses in a row lower it by one, it is
    /// clamped at 0, then scaled by 24. Levels 3 and 5 give 72, or 48 with the loss streak.
    /// </summary>
    public int MinTie(float rating)
    {
        int r = 7;
        for (int i = 0; i < maxNumCardDesk; i++)
        {
            if (gameData.deskTactics[i] != -1 && r > (int)Generation.instance.tactics[gameData.deskTactics[i]].level)
            {
                r = (int)Generation.instance.tactics[gameData.deskTactics[i]].level;
            }
        }
        if(instance.gameMode == GameMode.Multiplayer)
        {
            if(instance.gameData.pvpLostStreak >= 2)
            {
                r -= 1;
            }
        }
        if (r <= 0)
        {
            r = 0;
        }
        return r * 24;
    }
    /// <summary>
    /// Takes the highest deck level starting from -1, lowers it by one on a two-loss streak, clamps
    /// -1 and below to 0, and returns one band above it. Levels 3 and 5 give 144, or 120 with the
    /// streak; an empty deck gives 24.
    /// </summary>
    public int MaxTie(float rating)
    {
        int r = -1;
        for (int i = 0; i < maxNumCardDesk; i++)
        {
            if (gameData.deskTactics[i] != -1 && r < (int)Generation.instance.tactics[gameData.deskTactics[i]].level)
            {
                r = (int)Generation.instance.tactics[gameData.deskTactics[i]].level;
            }
        }
        if (instance.gameMode == GameMode.Multiplayer)
        {
            if (instance.gameData.pvpLostStreak >= 2)
            {
                r -= 1;
            }
        }
        if (r <= -1)
        {
            r = 0;
        }
        return (r + 1) * 24;
    }
    /// <summary>
    /// Rating bands are below 800, 800 to 1599, and 1600 or more; MaxTiePowerItems uses the same
    /// bands, so a rating of 1200 gets a range of 12 to 36.
    /// </summary>
    public int MinTiePowerItems(float rating)
    {
        if (rating < 800)
        {
            return 0;
        }else if(rating < 1600)
        {
            return 12;
        }
        return 24;
    }
    public int MaxTiePowerItems(float rating)
    {
        if (rating < 800)
        {
            return 24;
        }
        else if (rating < 1600)
        {
            return 36;
        }
        return 60;
    }
    /// <summary>
    /// WaitForSeconds counts scaled time, so while time scale is zero the ranks are not filled.
    /// </summary>
    IEnumerator RandoomRanks(PlayerInfo tmp)
    {
        yield return new WaitForSeconds(1f);
        tmp.rankWeeks = MultiplayerManager.instance.RandomRanks(tmp.FTFRank, tmp.MMR);
    }
    /// <summary>
    /// AI players open the local info panel, showing its child 2 and hiding child 0. Missing ranks
    /// are generated a second later, so UpdatePlayerInfo runs first with empty ranks. Human players
    /// are shown by game id through ShowInfoPlayer.
    /// </summary>
    public void ViewInfoPlayer(int id)
    {
        var tmpINDEX = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(id);
        if (MultiplayerManager.instance.playersOnlineObject.playersInfos[
            tmpINDEX
            ].isAI)
        {
            Debug.Log("View Info");
            infoPlayer.gameObject.SetActive(true);
            infoPlayer.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
            infoPlayer.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);

            var tmp = MultiplayerManager.instance.playersOnlineObject.playersInfos[
                       tmpINDEX
            ];
            if (tmp.rankWeeks == null || tmp.rankWeeks.Count == 0)
            {
                StartCoroutine(RandoomRanks(tmp));
            }
            UpdatePlayerInfo(
                     tmp
            );
        }
        else
        {
            tmpINFOPlayer = new SimpleInfo();
            tmpINFOPlayer.gameID = MultiplayerManager.instance.playersOnlineObject.playersInfos[tmpINDEX].gameId;
            ShowInfoPlayer();
        }
    }
    /// <summary>
    /// Without the save file gameData is left as it was; with it, the whole object is replaced.
    /// </summary>
    public void LoadGameData()
    {
        Debug.Log("loading data from disk");
        if (File.Exists(Application.persistentDataPath + "/savedGames.gd"))
        {
            Debug.Log("loading data from disk start");
            // We need to deserialize
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/savedGames.gd", FileMode.Open);
            gameData = (GameData)bf.Deserialize(file);
            file.Close();
            Debug.Log("loading data from disk end");
        }
    }
    public void LoadScence(int i)
    {
        SceneManager.LoadScene(i);
    }

    /// <summary>
    /// Players are sorted by point, highest first, since p2 is compared with p1. The rank scan
    /// reads indices 0 to 999, so it needs at least 1000 players. It does not stop at the first
    /// hit, so myRank ends as the last position whose formatted name contains the player's
    /// formatted name, and stays unchanged when none does.
    /// </summary>
    public void SortingPlayers()
    {
        Debug.Log("333");
        List<Player> tmp = new List<Player>();
        for (int i = 0; i <= gameData.players.Length - 1; i++)
        {
            tmp.Add(gameData.players[i]);
        }
        tmp.Sort(delegate (Player p1, Player p2) {
            return p2.point.CompareTo(p1.point);
        });
        gameData.players = tmp.ToArray();

        Debug.Log("444");
        for (int i = 0; i <= 999; i++)
        {
            if (EventController.instance.FormatName(gameData.players[i].name).Contains(
                EventController.instance.FormatName(gameData.myName)
                ))
            {
                gameData.myRank = i + 1;
            }
        }
        Debug.Log("555");
        EventController.instance.UpdateUIsMenu();
        HiringNoticing.instance.UpdateNoticing();
        Debug.Log("666");
    }
    /// <summary>
    /// The message is stored as a JSON string under clubID, the club id, messages and its key,
    /// overwriting any value already there; the write is not awaited.
    /// </summary>
    public void UpdateMessageResult(MessageMatch msg)
    {
        getDBRmessage().Child("clubID").Child(gameData.club.id).Child("messages").Child(msg.keyMsg).SetValueAsync(JsonUtility.ToJson(msg));
    }
    /// <summary>
    /// Expects at least 31 space-separated tokens in EncodeAvatar's order: Facebook flag, Facebook
    /// id, sex, then 28 integers. "1" alone sets iF, and "0" alone gives Male, with any other sex
    /// token giving Female. Fewer tokens throw IndexOutOfRangeException and a non-numeric integer
    /// token throws FormatException.
    /// </summary>
    public AvatarInfo DecodeAvatar(string s)
    {
        AvatarInfo avt = new AvatarInfo();
        var tmpS = s.Split(' ');
        if (tmpS[0] == "1")
        {
            avt.iF = true;
        }
        else
        {
            avt.iF = false;
        }
        avt.idF = tmpS[1];
        if (tmpS[2] == "0")
        {
            avt.sexType = SexType.Male;
        }
        else
        {
            avt.sexType = SexType.Female;
        }
        avt.f = int.Parse(tmpS[3]);
        avt.fC = int.Parse(tmpS[4]);
        avt.h = int.Parse(tmpS[5]);
        avt.hC = int.Parse(tmpS[6]);
        avt.e = int.Parse(tmpS[7]);
        avt.eC = int.Parse(tmpS[8]);
        avt.eb = int.Parse(tmpS[9]);
        avt.ebC = int.Parse(tmpS[10]);
        avt.n = int.Parse(tmpS[11]);
        avt.nC = int.Parse(tmpS[12]);
        avt.m = int.Parse(tmpS[13]);
        avt.mC = int.Parse(tmpS[14]);
        avt.fH = int.Parse(tmpS[15]);
        avt.fHC = int.Parse(tmpS[16]);
        avt.j = int.Parse(tmpS[17]);
        avt.jC = int.Parse(tmpS[18]);
        avt.ha = int.Parse(tmpS[19]);
        avt.haC = int.Parse(tmpS[20]);
        avt.s = int.Parse(tmpS[21]);
        avt.sC = int.Parse(tmpS[22]);
        avt.nL = int.Parse(tmpS[23]);
        avt.nLC = int.Parse(tmpS[24]);
        avt.er = int.Parse(tmpS[25]);
        avt.erC = int.Parse(tmpS[26]);
        avt.nT = int.Parse(tmpS[27]);
        avt.nTC = int.Parse(tmpS[28]);
        avt.fT = int.Parse(tmpS[29]);
        avt.fTC = int.Parse(tmpS[30]);
        return avt;
    }
    /// <summary>
    /// A player without Facebook gets "--" as the id token, so the count stays at 31 and
    /// DecodeAvatar reads idF as "--"; for example "0 -- 0 3 1 ..." . Since DecodeAvatar maps only
    /// "0" to Male, the sex survives a round trip only when Male casts to 0.
    /// </summary>
    public string EncodeAvatar(AvatarInfo avt)
    {
        string s = "";
        if (avt.iF)
        {
            s = "1";
        }
        else
        {
            s = "0";
        }
        if (avt.iF == true)
        {
            s += " " + avt.idF;
        }
        else
        {
            s += " " + "--";
        }
        s += " " + ((int)avt.sexType).ToString();
        s += " " + avt.f.ToString();
        s += " " + avt.fC.ToString();
        s += " " + avt.h.ToString();
        s += " " + avt.hC.ToString();
        s += " " + avt.e.ToString();
        s += " " + avt.eC.ToString();
        s += " " + avt.eb.ToString();
        s += " " + avt.ebC.ToString();
        s += " " + avt.n.ToString();
        s += " " + avt.nC.ToString();
        s += " " + avt.m.ToString();
        s += " " + avt.mC.ToString();
        s += " " + avt.fH.ToString();
        s += " " + avt.fHC.ToString();
        s += " " + avt.j.ToString();
        s += " " + avt.jC.ToString();
        s += " " + avt.ha.ToString();
        s += " " + avt.haC.ToString();
        s += " " + avt.s.ToString();
        s += " " + avt.sC.ToString();
        s += " " + avt.nL.ToString();
        s += " " + avt.nLC.ToString();
        s += " " + avt.er.ToString();
        s += " " + avt.erC.ToString();
        s += " " + avt.nT.ToString();
        s += " " + avt.nTC.ToString();
        s += " " + avt.fT.ToString();
        s += " " + avt.fTC.ToString();
        return s;
    }
    public void UpdateNewNameInPlayers()
    {
    }
}
