/*
 * Keeps shared game and UI state on a MonoBehaviour that other code reaches through the static
 * instance field, and in this part handles analytics events, the club total-win counter in
 * Firebase Realtime Database, chat bubbles over match avatars and the latest-chat preview panels.
 * Club totals are written under ClubTotalWinning/{club id}, and a ValueChanged subscription copies
 * the stored number back into gameData and the club info text. SendMessageInGame and
 * SendIconInGame find the avatar slot whose match data id matches and hand it to
 * ApplyTextMessageToImage or ApplyIconMessageToImage, which spawn a bubble that is destroyed after
 * four seconds. Preview panels are filled from gameData.totalMsg through ApplyMessageOnObject,
 * which shortens each line and then lets ModifyString close any color tag the cut left open.
 * AddHandleMyClubTotalWin and SubHandleMyClubTotalWin must be paired, and each chat list is built
 * once, guarded by the initChat flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Facebook.Unity;
using System.Security.Cryptography;
using Firebase.Database;
using System;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using Random = UnityEngine.Random;
using UnityEngine.Advertisements;
using System.Linq;
using Photon.Realtime;
using Photon.Pun;
[System.Serializable]

public partial class GameManager : MonoBehaviour {
	public float timeScale;
	public string gameVersion = "CBG-2.3.29";
	/// <summary>
	/// Methods here call instance.InstantiateGameObjectUI and instance.gameData, so this must be
	/// assigned before any of them runs.
	/// </summary>
	public static GameManager instance;

	public GameData gameData;
	public GameState gameState;

	public float height;
	public bool isShowingRanking;
	bool[] isDestroyed;
	GameObject[] listGameObjects;

	public Surface matchSurface;

	bool initChatClub;
	bool initChatInter;

	public GameObject tournamentWeekPanels;
	public int remainStars;
	public int tacticToUnlock;


	public GameMode gameMode;
	public Side side;
	public int iMid;

	public GameObject facebookLoginPanel;
	public Sprite avatarFacebook;
	public Sprite[] friendsSprites;

	public bool reset;
	public bool tutorial;

	public bool isWordTourMain = false;
	public bool activeSpecialOffer = false;
	public bool hideAvatarWorldTour;

	public bool inTest;
	public bool useFavorableContext;
	public bool initFacebook;
	public bool shortTutorial;

	public bool isInClub;
	public GameObject prefabsClubsInSearchingClubs;
	public GameObject prefabsClubInMainSearch;
	public GameObject contentSearchInClubsClub;
	public InputField searchingClubsClubIP;
	public InputField descriptionClubIP;

	public GameObject yourClubPanel;
	public GameObject legendTennisPanel;

	public GameObject clubsCupPanel;
	public GameObject searchingClubsClubPanel;

	public GameObject mainInfoClub;
	public GameObject contentMemberYourclub;
	public GameObject prefabsMemberClub;

	public GameObject playerInfoPanel;
	public GameObject clubInfoPanel;

	public bool onlyClubsICanJoin;
	public GameObject advancedSeach1Panel;
	public GameObject advancedSeach2Panel;
	public Country locationClubSearch;
	public int trophiesRequiredSearch;
	public int memberMin;
	public int minimumPointSearchClub;


	public int count30;
	public GameObject locationsSearchPanel;
	public Text memberNeededTxt;

	public GameObject prefabsMessagesLegendTennis;
	public GameObject prefabsMessageFriendlyMatch1vs1;
	public GameObject prefabsMessageClubsWar;

	public GameObject contentMembersClubInfo;
	public GameObject mainInfoClubInfo;
	public string tmpClubInfoID;
	public int tmpNumMemberClubID;

	public GameObject team1Avatars;
	public GameObject team2Avatars;

	public Dictionary<int, int> posIdAvatarsTeam1 = new Dictionary<int, int>();
	public Dictionary<int, int> posIdAvatarsTeam2 = new Dictionary<int, int>();


	public GameObject joinClubFirst;

	public bool isLookingForMatchInClub;
	public bool iCreatedMatchFriendly;

	public Message tmpMsg;
	public MessageMatch tmpMsgMatch;

	public GameObject contentTrophiesRanking;
	public int currentLocalTrophies;
	public Club tmpInfoClub;
	public GameObject prefabsRank;
	public GameObject prefabsName;
	public GameObject prefabRating;
	public GameObject prefabFilledMemberClub;

	public int tmpAverageBest5;

	public GameObject fillNoticePanel;

	public bool joinedAMatch;

	public GameObject leaveBttn;

	public Country previousCountry;

	public GameObject rankMeGlobal, rankClubGlobal;
	public GameObject contentMeGlobal, contentClubGlobal;

	public bool isShowRankLeagueMeLastWeek;
	public int showWhich = 0;
	public int showWhichLeague = 0;
	public int showWhichLeagueLastWeek;

	public GameObject prefabsLoading;

	public bool isShowingTactic;
	public GameObject[] allTactics;
	public Sprite rS1, rS2, rS3, rS4;

	public bool didListMessageInter, didListMessageClub;
	public GameObject contentClubWar;

	public GameObject showRankImage;
	public GameObject graphRanking;
	public GameObject graphRankingMultiplayer;
	public Sprite normalRankPoint, highestRankPoint;
	public GameObject careertatisticsPanel;
	public GameObject rankedStatisticsPanel;
	public GameObject viewProfile;
	public GameObject settingChat;
	public GameObject blockPlayersPanel;
	public GameObject unblockPlayerPanel;

	public GameObject listBlockPlayer;
	public SimpleInfo tmpINFOPlayer;
	public GameObject infoPlayer;
	public PlayerInfo tmpPlayerInfo;

	public DataSnapshot userGlobalDataSnapshot;
	public DataSnapshot teamGlobalDataSnapshot;

	public DataSnapshot userGlobalLeagueDataSnapshot;
	public DataSnapshot teamGlobalLeagueDataSnapshot;

	public GameObject rankMeGlobalPanelRanking, rankClubGlobalPanelRanking;

	public bool firebaseReady = false;
	public GameObject tactic1Star, tactic2Star, tactic3Star, tactic4Star;
	public GameObject tactic5Star, tactic6Star, tactic7Star;
	public GameObject buyingItemPanel;

	public int currentItembuying;
	public int amountItemBuy;

	public GameObject prefabSystemMessage;
	public GameObject panelLegendCoach;
	public double timeLegendCoach;

	public string codeWin;
	public string codeLose;
	public string codeXPreNummber;
	public string codeBlue;
	public GameObject panelMatchInfo;
	public GameObject joinedAClub;

	public GameObject llRanking;
	public GameObject serverMessagePanel;

	public GameObject buttonServer;
	public GameObject forceReceiveButton;
	public int isReceivingMessage;
	public Text isReceivingMessageTxt;

	public InputField titleMSGC, detailMSGC;
	public Text typeCompanyMsgTxt;

	public Text gameVersionCompanyMsgTxt;
	public Text amountGift1Txt, amountGift2Txt, amountGift3Txt;
	public InputField amountGiftIP, amountGift2IP, amountGift3IP;
	public int amountGift, amountGift2, amountGift3;
	public int typeMsgCompany;

	public GameObject messageComanyPanel;
	public int currentBottom;
	public GameObject panel1, panel2;
	public GameObject dealBttn, rewardBttn;
	public GameObject freeCoinPanel, dealPanel;

	/// <summary>
	/// Callbacks for closing open panels. CalenderPress appends DeactiveCalender and
	/// DeactiveCalender removes it; LinkedList.Remove matches delegates by target and method, so a
	/// new method-group delegate finds the one that was added.
	/// </summary>
	public LinkedList<Action> actions = new LinkedList<Action>();
	public GameObject optionPanel, profilePanel;


	public PowerItem firstPowerItemDrag, secondPowerItemDrag;
	public bool onDrag;
	public GameObject prefabsPowerItem;
	public GameObject accessoriesPanel, accessoriesProfilePanel;

	public Vector3 smoothRefVelocity;

	public GameObject infoPowerfulItemPanel;
	public int tmpAmountGold, tmpUpgradeAmount, tmpCraftAmount, tmpUpgradeAmount2, tmpCraftAmount2;
	public int type, type2;
	public GameObject transactionPanel;

	public bool isStardium;
	public int tmpIndexPowerItem;
	public Acceessories refAcceessories;
	public int tmp2;
	public bool isBuy, isCraft, isUpgrade;
	public GameObject allAccessoriesPanel;
	public GameObject stadiumPanel;
	public List<Sprite> sprites = new List<Sprite>();
	public int tmpAds;

	public GameObject prefabsLockByLevel;
	public GameObject avatarPanel;
	public GameObject freeCoinToCollectNow;

	bool isShowingllRanking = false, isShowingllLeagueRanking;

	GameObject tmpRankingContent;
	public GameObject tmpPanelTap, equippedPanel;

	public GameObject lastedChatPanel;
	public DataSnapshot interLastest;
	public DataSnapshot clubLastest;
	public DataSnapshot clubMsgs;
	public DataSnapshot interMsgs;
	public GameObject calenderPanel;

	public GameObject onThisMatchPanel;

	public int run1, run2;
	public GameObject prefabMessageInGame;
	public int[] posIdAvatarT1, posIdAvatarT2;
	public int isUpdatingLeague;
	public bool rematch;
    public int multiply = 2;
    public bool ableToBack = true;

	public GameObject insufficentItem;

    bool rewardLegend;
    public Dictionary<string, Sprite> avatars = new Dictionary<string, Sprite>();

    /// <summary>
    /// Time.timeSinceLevelLoad is in seconds, so dividing by 60 gives fractional minutes; for
    /// example, 90 seconds is sent as 1.5.
    /// </summary>
    public void SendCustomEvent(string name, int parameter) {
		AnalyticsEvent.Custom(name,
			new Dictionary<string, object> {
				{ "secret_id", parameter },
				{ "time_elapsed(minuts)", (Time.timeSinceLevelLoad / 60) }
			});
	}
	/// <summary>
	/// Sends the event with an empty parameter dictionary, so neither secret_id nor the elapsed
	/// time is attached.
	/// </summary>
	public void SendCustomEvent(string name) {
		AnalyticsEvent.Custom(name, new Dictionary<string, object>());
	}
	/// <summary>
	/// Same as the int overload, except that secret_id carries a string.
	/// </summary>
	public void SendCustomEvent(string name, string parameter) {
		AnalyticsEvent.Custom(name,
			new Dictionary<string, object> {
			{ "secret_id", parameter },
			{ "time_elapsed(minuts)", (Time.timeSinceLevelLoad/60) }
			});
	}
	/// <summary>
	/// CodeMaterial indexes this with type % 10, so there must be an entry for each remainder
	/// callers can produce; for example, type 23 uses entry 3. In C# a negative type gives a
	/// negative remainder, which is not a valid index.
	/// </summary>
	public string[] codeMaterial;
	public int mmr100;
	public string CodeMaterial(int type, string s) {
		return ColorText(codeMaterial[type % 10], s);
	}
	public string CodeMaterial(int type, int s) {
		return CodeMaterial(type, s.ToString());
	}
	/// <summary>
	/// Sets the stored club total to 0 and deletes the per-member records. Both writes are started
	/// without awaiting, so nothing here waits for either to finish or checks whether it succeeded.
	/// </summary>
	public void ResetClubTotalWin() {
		DatabaseReference dbr = getDBRmessage();
		dbr.Child("ClubTotalWinning").Child(gameData.club.id).Child("winning").SetValueAsync(0);
		dbr.Child("ClubTotalWinning").Child(gameData.club.id).Child("members").RemoveValueAsync();
	}

	public void SaveMyClubTotalWinning() {
		DatabaseReference dbr = getDBRmessage();
		// The club total and this player's entry are written as two separate async calls. Each
		// member entry is stored as a JSON string, not as child nodes.
		dbr.Child("ClubTotalWinning").Child(gameData.club.id).Child("winning").SetValueAsync(gameData.clubTotalWinningValue);
		dbr.Child("ClubTotalWinning").Child(gameData.club.id).Child("members").Child(gameData.gameID).SetValueAsync(JsonUtility.ToJson(EventController.instance.GetMySimpleInfo()));
	}

	/// <summary>
	/// Wraps the local club win total and the last league index for callers that need only those
	/// two values.
	/// </summary>
	public VerySimpleClubTotalWin GetMyVerySimpleClubTotalWin() {
		VerySimpleClubTotalWin rs = new VerySimpleClubTotalWin();
		rs.totalWin = gameData.clubTotalWinningValue;
		rs.leagueID = gameData.lastLeagueIndx;
		return rs;
	}
	/// <summary>
	/// Subscribes only when the player is in a club. Each call adds one more subscription, so every
	/// call must be matched by one SubHandleMyClubTotalWin call, or the handler will run several
	/// times per change.
	/// </summary>
	public void AddHandleMyClubTotalWin() {
        if (!gameData.joinedClubs) {
			return;
		}
        getDBRmessage().Child("ClubTotalWinning").Child(gameData.club.id).Child("winning").ValueChanged += HandleClubTotalWin;
	}
	public void SubHandleMyClubTotalWin() { 
		// The path is built from the current club id, so this must run before gameData.club.id
		// changes, or it will target a different node than the one subscribed.
		getDBRmessage().Child("ClubTotalWinning").Child(gameData.club.id).Child("winning").ValueChanged -= HandleClubTotalWin;
	}
	/// <summary>
	/// A change event with a DatabaseError is ignored, leaving the local value as it was.
	/// </summary>
	public void HandleClubTotalWin(object sender, ValueChangedEventArgs args) {
		if(args.DatabaseError != null) {
			return;
		}
		var dataSnapshot = args.Snapshot;
		// This logs the value held before the update, because the assignment comes after it.
		Debug.Log("UPDATED CLUB TOTAL WIN: " + gameData.clubTotalWinningValue);
		// Expects the node to hold an integer; the parsed value replaces the local total and is
		// then shown in the club info panel.
		gameData.clubTotalWinningValue = int.Parse(dataSnapshot.Value.ToString());
		// Depends on the panel hierarchy: child 1 of mainInfoClub and its child 12 must carry the
		// Text that shows the total.
		mainInfoClub.transform.GetChild(1).GetChild(12).GetComponent<Text>().text = gameData.clubTotalWinningValue.ToString();
	}
	/// <summary>
	/// Both teams are searched, so a matching id on either side gets the bubble. Slots without
	/// match data are skipped, as in SendIconInGame.
	/// </summary>
	public void SendMessageInGame(string text, int id) {
		Debug.Log("Send message In Game");
		// Every child of the team containers must have a PlayerInGame component. The bubble is
		// attached to the slot's child(0).child(0), the same target SendIconInGame uses.
		for (int i = 0; i < team1Avatars.transform.childCount; i++) {
			if (team1Avatars.transform.GetChild(i).GetComponent<PlayerInGame>().mineMatchData != null && team1Avatars.transform.GetChild(i).GetComponent<PlayerInGame>().mineMatchData.id == id) {
				ApplyTextMessageToImage(team1Avatars.transform.GetChild(i).GetChild(0).GetChild(0).gameObject, text, true);
			}
		}
		for (int i = 0; i < team2Avatars.transform.childCount; i++) {
			if (team2Avatars.transform.GetChild(i).GetComponent<PlayerInGame>().mineMatchData != null && team2Avatars.transform.GetChild(i).GetComponent<PlayerInGame>().mineMatchData.id == id) {
				ApplyTextMessageToImage(team2Avatars.transform.GetChild(i).GetChild(0).GetChild(0).gameObject, text, true);
			}
		}
	}
	/// <summary>
	/// The flag is set only after ListMessageClub returns, so if that call throws, the next call
	/// tries again. clubMsgs must be assigned before the first call.
	/// </summary>
	public void CheckInitChatClub() {
		if (!initChatClub) {
			EventController.instance.ListMessageClub(clubMsgs, false);
			initChatClub = true;
		}
	}
	/// <summary>
	/// Builds the international chat list from interMsgs once; later calls do nothing until
	/// initChatInter is reset elsewhere.
	/// </summary>
	public void CheckInitChatInter() {
		if (!initChatInter) {
			EventController.instance.ListMessage(interMsgs);
			initChatInter = true;
		}
	}
	/// <summary>
	/// Matches slots the same way SendMessageInGame does, then scales the returned bubble to 0.75
	/// so icons look smaller than text bubbles.
	/// </summary>
	public void SendIconInGame(int w, int id) {
		Debug.Log("yah");
		for (int i = 0; i < team1Avatars.transform.childCount; i++) {
			if (team1Avatars.transform.GetChild(i).GetComponent<PlayerInGame>().mineMatchData != null) {
				if (team1Avatars.transform.GetChild(i).GetComponent<PlayerInGame>().mineMatchData.id == id) {
					ApplyIconMessageToImage(team1Avatars.transform.GetChild(i).GetChild(0).GetChild(0).gameObject, w, true).transform.localScale = new Vector3(0.75f, 0.75f, 1);
				}
			}
		}
		for (int i = 0; i < team2Avatars.transform.childCount; i++) {
			if (team2Avatars.transform.GetChild(i).GetComponent<PlayerInGame>().mineMatchData != null) {
				if (team2Avatars.transform.GetChild(i).GetComponent<PlayerInGame>().mineMatchData.id == id) {
					ApplyIconMessageToImage(team2Avatars.transform.GetChild(i).GetChild(0).GetChild(0).gameObject, w, true).transform.localScale = new Vector3(0.75f, 0.75f, 1);
				}
			}

		}
	}
	/// <summary>
	/// Any child whose name contains "Message" is destroyed first, so a new bubble replaces the
	/// earlier one instead of stacking on it. DestroyImmediate removes it at once rather than at
	/// the end of the frame.
	/// </summary>
	public void ApplyTextMessageToImage(GameObject obj, string s, bool ignoreRayCastTarget) {
		foreach(Transform t in obj.transform) {
			if (t.name.Contains("Message")) {
				DestroyImmediate(t.gameObject);
			}
		}
		GameObject go = instance.InstantiateGameObjectUI(prefabMessageInGame);
		go.gameObject.SetActive(true);
		go.transform.SetParent(obj.transform);
		go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		// The bubble takes the full size of the target's rect, so it covers the avatar image
		// exactly.
		go.GetComponent<RectTransform>().sizeDelta = new Vector2(obj.GetComponent<RectTransform>().rect.width, obj.GetComponent<RectTransform>().rect.height);
		go.transform.localScale = Vector3.one;
		// Child 0 is the text bubble; children 1 and 2 are the other bubble kinds and are hidden.
		go.transform.GetChild(0).gameObject.SetActive(true);
		go.transform.GetChild(1).gameObject.SetActive(false);
		go.transform.GetChild(2).gameObject.SetActive(false);
		go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = s;
		// The inner text container is rebuilt before the outer bubble, so the outer layout sizes
		// itself from the text's new size.
		LayoutRebuilder.ForceRebuildLayoutImmediate(go.transform.GetChild(0).GetComponent<RectTransform>());
		LayoutRebuilder.ForceRebuildLayoutImmediate(go.GetComponent<RectTransform>());
		// Turning off raycastTarget on every child Image lets clicks pass through the bubble to
		// the UI underneath.
		if (ignoreRayCastTarget) {
			for (int i = 0; i < go.transform.childCount; i++) {
				if (go.transform.GetChild(i).GetComponent<Image>() != null) {
					go.transform.GetChild(i).GetComponent<Image>().raycastTarget = false;
				}
			}
		}
		
		// The bubble removes itself after 4 seconds, unless a newer bubble on the same target
		// destroys it sooner.
		Destroy(go, 4);
	}
	/// <summary>
	/// Like ApplyTextMessageToImage, but shows one preset icon and returns the spawned object so
	/// the caller can adjust it. That reference turns null-equal once Unity destroys the object
	/// after 4 seconds.
	/// </summary>
	public GameObject ApplyIconMessageToImage(GameObject obj, int ii, bool ignoreRayCastTarget) {
		foreach (Transform t in obj.transform) {
			if (t.name.Contains("Message")) {
				DestroyImmediate(t.gameObject);
			}
		}
		GameObject go = instance.InstantiateGameObjectUI(prefabMessageInGame);
		go.gameObject.SetActive(true);
		go.transform.SetParent(obj.transform);
		go.transform.SetAsLastSibling();
		go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		go.GetComponent<RectTransform>().sizeDelta = new Vector2(obj.GetComponent<RectTransform>().rect.width, obj.GetComponent<RectTransform>().rect.height);
		go.transform.localScale = Vector3.one;
		// Indexes below 10 pick child ii of the icon group (child 1); for example, ii = 3 shows
		// icon 3. Indexes of 10 or more pick child ii - 9 of child 0; for example, ii = 12 shows
		// child 3. Index 0 of child 0, the Text used by text bubbles, can never be chosen this
		// way.
		if (ii < 10) {
			go.transform.GetChild(0).gameObject.SetActive(false);
			go.transform.GetChild(1).gameObject.SetActive(true);
			go.transform.GetChild(2).gameObject.SetActive(false);
			// All icons are hidden first, so exactly one stays visible.
			for (int i = 0; i < go.transform.GetChild(1).childCount; i++) {
				go.transform.GetChild(1).GetChild(i).gameObject.SetActive(false);
			}
			go.transform.GetChild(1).GetChild(ii).gameObject.SetActive(true);
			// Avatars under a parent named "p1" get a different bubble background sprite.
			if (obj.transform.parent.name == "p1") {
				go.transform.GetChild(1).GetComponent<Image>().sprite = EventController3.instance.spriteMssg1;
			}
		} else {
			go.transform.GetChild(0).gameObject.SetActive(true);
			go.transform.GetChild(1).gameObject.SetActive(false);
			go.transform.GetChild(2).gameObject.SetActive(false);
			for (int i = 0; i < go.transform.GetChild(0).childCount; i++) {
				go.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
			}
			go.transform.GetChild(0).GetChild(ii - 9).gameObject.SetActive(true);
            if (obj.transform.parent.name == "p1") {
                go.transform.GetChild(0).GetComponent<Image>().sprite = EventController3.instance.spriteMssg2;
            }
			// The first PlayerInGame sibling gets its bubble moved 50 units left. This applies
			// only to icons of 10 or more.
			if (obj.transform.parent.parent.name.Contains("PlayerInGame")) {
				if(obj.transform.parent.parent.GetSiblingIndex() == 0) {
					go.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(-50f, 0,0);
				}
			} 
		}
		if (ignoreRayCastTarget) {
			for (int i = 0; i < go.transform.childCount; i++) {
				if (go.transform.GetChild(i).GetComponent<Image>() != null) {
					go.transform.GetChild(i).GetComponent<Image>().raycastTarget = false;
				}
			}
		}
		Destroy(go, 4);
		return go;
	}

	/// <summary>
	/// Hides the main canvas while the calendar is open and registers DeactiveCalender to undo it.
	/// Pressing twice registers it twice, and each DeactiveCalender call removes only one entry.
	/// </summary>
	public void CalenderPress() {
		EventController.instance.mainCanvas.gameObject.SetActive(false);
		calenderPanel.gameObject.SetActive(true);
		actions.AddLast(DeactiveCalender);
	}
	/// <summary>
	/// Restores the main canvas and drops this callback from actions before hiding the calendar.
	/// </summary>
	public void DeactiveCalender() {
		EventController.instance.mainCanvas.gameObject.SetActive(true);
		actions.Remove(DeactiveCalender);
		calenderPanel.gameObject.SetActive(false);
	}
	/// <summary>
	/// Flips the stored chat preference and makes the latest-chat panel's visibility follow it.
	/// </summary>
	public void SwitchOnOff() {
		gameData.enableChat = !gameData.enableChat;
		if(gameData.enableChat == true) {
			lastedChatPanel.gameObject.SetActive(true);
		} else {
			lastedChatPanel.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Refreshes the international panel and the three club panels from the same gameData.totalMsg
	/// list.
	/// </summary>
	public void ListLastedMessageClub() {
		ListLastedMessageClubFinal(EventController3.instance.panelInter);
		ListLastedMessageClubFinal(EventController3.instance.panel1);
		ListLastedMessageClubFinal(EventController3.instance.panel2);
		ListLastedMessageClubFinal(EventController3.instance.panel3);
	}
	/// <summary>
	/// Returns s with one "&lt;/color&gt;" appended for each "&lt;color" tag that has no matching
	/// closing tag. This closes tags cut off by the truncation done before each call. The scan
	/// works on the copy tmp: each handled opening tag becomes "&lt;ncolor", and its pair becomes
	/// "&lt;/ncolor&gt;", so the loop ends once no "&lt;color" is left. For example,
	/// "&lt;color=red&gt;[A]&lt;/color&gt; &lt;color=red&gt;hi" first pairs the first tags; the
	/// second "&lt;color" then finds no "&lt;/color&gt;", so one closing tag is appended to s.
	/// </summary>
	public string ModifyString(string s) {
		string tmp = s;
		while (tmp.Contains("<color")) {
			if (!tmp.Contains("</color>")) {
				s += "</color>";
				for (int j = 0; j < tmp.Length; j++) {
					// The match is on '<' followed by 'c', so the first such pair in tmp is
					// treated as the next opening tag.
					if (tmp[j] == '<' && tmp[j + 1] == 'c') {
						tmp = tmp.Insert(j + 1, "n");
						break;
					}
				}
			} else {
				int tmpI = -1;
				for (int j = 0; j < tmp.Length; j++) {
					if (tmp[j] == '<' && tmp[j + 1] == 'c') {
						tmp = tmp.Insert(j + 1, "n");
						tmpI = j;
						break;
					}
				}
				// The closing-tag search starts at the opening tag just handled, so a "</color>"
				// that appears earlier in the string is not paired with it.
				for (int j = tmpI; j < tmp.Length; j++) {
					if (tmp[j] == '/' && tmp[j + 1] == 'c') {
						tmp = tmp.Insert(j + 1, "n");
						break;
					}
				}
			}
		}
		return s;
	}
	/// <summary>
	/// Only type 0 (member messages) and type 11 (system messages) are drawn; any other type leaves
	/// obj untouched and does not activate it.
	/// </summary>
	public void ApplyMessageOnObject(MessageClubFormat message, GameObject obj) {
		string s = "";
		Message tmpM;
		if(message.type == 0) {
			tmpM = message.message;
			s = ColorText(codeVersion, "[" + tmpM.n + "]") + " ";
			s += tmpM.message;
			// Ordinary lines are cut to 75 characters plus "..."; join, leave, create and donate
			// notices get 1200. The count includes the color markup added by ColorText, so a
			// 100-character line keeps its first 75 characters, markup included.
			int limit = 75;
			if(s.Contains("has left")) {
				limit = 1200;
			}
			if(s.Contains("has join")) {
				limit = 1200;
			}
			if(s.Contains("has crea")) {
				limit = 1200;
			}
			if(s.Contains("has donate")) {
				limit = 1200;
			}
			if (s.Length > limit) {
				s = s.Remove(limit);
				s += "...";
			}
			// Runs after truncation because the cut can drop a closing color tag.
			s = ModifyString(s);
			obj.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = EventController3.instance.clanIcon;
			obj.transform.GetChild(1).GetComponent<Text>().text = s;
			obj.gameObject.SetActive(true);
		} else if(message.type == 11) {
			tmpM = message.message;
			s = ColorText(codeVersion, "[" + "System" + "]") + " ";
			s += tmpM.message;
			// System messages show only their first line: everything from the first newline onward
			// is dropped before the length limit is applied.
			int idx = -1;
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\n') {
					idx = i;
					break;
				}
			}
			if (idx != -1) {
				s = s.Remove(idx);
			}
			int limit = 75;
			if (s.Contains("has left")) {
				limit = 1200;
			}
			if (s.Contains("has join")) {
				limit = 1200;
			}
			if (s.Contains("has crea")) {
				limit = 1200;
			}
			if (s.Contains("has donate")) {
				limit = 1200;
			}
			if (s.Length > limit) {
				s = s.Remove(limit);
				s += "...";
			}
			s = ModifyString(s);
			obj.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = EventController3.instance.clanIcon;
			obj.transform.GetChild(1).GetComponent<Text>().text = s;
			obj.gameObject.SetActive(true);
		}
		
	}

	

	/// <summary>
	/// tmpLinkedList is the same list object as gameData.totalMsg. Heads are removed to reach the
	/// second and third items, then put back with AddFirst in reverse order, so the list's order
	/// ends up unchanged. The first item goes into the highest-index slot. For example, with A, B,
	/// C, D: slot 2 shows A, slot 1 shows B and slot 0 shows C.
	/// </summary>
	public void ListLastedMessageClubFinal(GameObject panel) {
		LinkedList<MessageClubFormat> tmpLinkedList = instance.gameData.totalMsg;
		// The panel named "Inter" has two slots and is updated only while in club chat. Otherwise
		// it returns before hiding anything, so the old contents stay on screen.
		if (panel.name == "Inter") {
			if (instance.gameData.isInChatClub == false) {
				return;
			}
			panel.transform.GetChild(0).gameObject.SetActive(false);
			panel.transform.GetChild(1).gameObject.SetActive(false);
			if (tmpLinkedList.Count == 0) {
				return;
			}
			if (tmpLinkedList.Count == 1) {
				ApplyMessageOnObject(tmpLinkedList.First.Value, panel.transform.GetChild(0).gameObject);
				panel.transform.GetChild(0).gameObject.SetActive(true);
			} else {
				ApplyMessageOnObject(tmpLinkedList.First.Value, panel.transform.GetChild(1).gameObject);
				MessageClubFormat tmpMsg = tmpLinkedList.First.Value;
				tmpLinkedList.RemoveFirst();
				ApplyMessageOnObject(tmpLinkedList.First.Value, panel.transform.GetChild(0).gameObject);
				tmpLinkedList.AddFirst(tmpMsg);
				panel.transform.GetChild(0).gameObject.SetActive(true);
				panel.transform.GetChild(1).gameObject.SetActive(true);
			}
		} else {
			panel.transform.GetChild(0).gameObject.SetActive(false);
			panel.transform.GetChild(1).gameObject.SetActive(false);
			panel.transform.GetChild(2).gameObject.SetActive(false);
			if (tmpLinkedList.Count == 0) {
				return;
			}
			if (tmpLinkedList.Count == 1) {
				ApplyMessageOnObject(tmpLinkedList.First.Value, panel.transform.GetChild(0).gameObject);
				panel.transform.GetChild(0).gameObject.SetActive(true);
				panel.transform.GetChild(1).gameObject.SetActive(false);
				panel.transform.GetChild(2).gameObject.SetActive(false);
			} else if (tmpLinkedList.Count == 2) {
				ApplyMessageOnObject(tmpLinkedList.First.Value, panel.transform.GetChild(1).gameObject);
				MessageClubFormat tmpMsg = tmpLinkedList.First.Value;
				tmpLinkedList.RemoveFirst();
				ApplyMessageOnObject(tmpLinkedList.First.Value, panel.transform.GetChild(0).gameObject);
				tmpLinkedList.AddFirst(tmpMsg);
				panel.transform.GetChild(0).gameObject.SetActive(true);
				panel.transform.GetChild(1).gameObject.SetActive(true);
				panel.transform.GetChild(2).gameObject.SetActive(false);
			} else {
				ApplyMessageOnObject(tmpLinkedList.First.Value, panel.transform.GetChild(2).gameObject);
				MessageClubFormat tmpMSG = tmpLinkedList.First.Value;
				tmpLinkedList.RemoveFirst();

				ApplyMessageOnObject(tmpLinkedList.First.Value, panel.transform.GetChild(1).gameObject);
				MessageClubFormat tmpMSG2 = tmpLinkedList.First.Value;
				tmpLinkedList.RemoveFirst();

				ApplyMessageOnObject(tmpLinkedList.First.Value, panel.transform.GetChild(0).gameObject);

				tmpLinkedList.AddFirst(tmpMSG2);
				tmpLinkedList.AddFirst(tmpMSG);

				panel.transform.GetChild(0).gameObject.SetActive(true);
				panel.transform.GetChild(1).gameObject.SetActive(true);
				panel.transform.GetChild(2).gameObject.SetActive(true);
			}
		}
	}
	/// <summary>
	/// The snapshot is stored in interLastest even when the method returns early because club chat
	/// is active, so it can be redrawn later.
	/// </summary>
	public void ListLastedMessage(DataSnapshot data) {
		interLastest = data;
		int cnt = 0;
		print("List lasted");
		if (gameData.isInChatClub) {
			return;
		}
		// Only the first two slots are hidden here. Each snapshot child then fills slot cnt in
		// order, so the snapshot must not hold more children than lastedChatPanel has slots.
		lastedChatPanel.transform.GetChild(0).gameObject.SetActive(false);
		lastedChatPanel.transform.GetChild(1).gameObject.SetActive(false);
		foreach (DataSnapshot childs in data.Children) {
			string s = "";
			// Each child must hold a "data" node containing a Message as a JSON string. The
			// 75-character limit applies with no exception for notices, and ModifyString closes
			// any tag the cut split.
			Message message = JsonUtility.FromJson<Message>(childs.Child("data").Value.ToString());
			s = ColorText(codeName, "[" + message.n + "]") + " ";
			s += message.message;
			int limit = 75;
			if (s.Length > limit) {
				s = s.Remove(limit);
				s += "...";
			}
			s = ModifyString(s);
			lastedChatPanel.transform.GetChild(cnt).GetChild(0).gameObject.GetComponent<Image>().sprite = EventController3.instance.chatSprite();
			lastedChatPanel.transform.GetChild(cnt).GetChild(1).GetComponent<Text>().text = s;
			lastedChatPanel.transform.GetChild(cnt).gameObject.SetActive(true);
			cnt += 1;
		}
	}
	/// <summary>
	/// Changes the desk first and refreshes the equipped display afterwards, so the display
	/// reflects the new choice.
	/// </summary>
	public void ChangeDeskPress(int z) {
		EventController2.instance.ChangeDeskPress(z);
		EventController.instance.UpdateEquipped();
	}
}
