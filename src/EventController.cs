/*
 * Drives a large set of Unity UI panels from inspector-assigned references, and in the code shown
 * handles two areas: the tactic card panels and club searches against a Firebase Realtime
 * Database. The tactic methods find, move and refresh card objects by fixed child indexes, so the
 * order of children under tacticsDesk, tacticsSpecial and contentAllTacticsPanel is part of the
 * contract. The search methods build a query from the search text and the filter values held on
 * GameManager. They parse each returned club record and keep those that pass the member, score,
 * trophy and region checks. The kept list goes to a method that rebuilds the result rows. Results
 * arrive through ContinueWithOnMainThread, so the UI work in the callbacks runs on Unity's main
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Database;
using Firebase;
using Firebase.Extensions;

public partial class EventController : MonoBehaviour {
    /// <summary>
    /// Static reference of this type; the methods below reach the other systems through the
    /// matching static instance fields of GameManager, Generation, TacticNoticing and
    /// EventController3.
    /// </summary>
    public static EventController instance;

    //panels
    public GameObject tournamentPanel;
    public GameObject tournamentWeekPanels;
    public GameObject DetailTournament;
    public GameObject inGamePanel;
    public GameObject inTournamentPanel;
    public GameObject vsPanel;
    public GameObject winPanel, losePanel;
    public GameObject nextButtonInTournament;
    public GameObject playButtonInTournament;
    public GameObject loseTournament;
    public GameObject winTournament;
    public GameObject tournamentResultPanel;
    public GameObject mainCanvas;
    public GameObject trainedSkillPanel;
    public GameObject tacticPanel;
    public GameObject tictacToUnlock;
    public GameObject remainStarsTxt;
    public GameObject gotTacticPanel;
    public GameObject newTactic;
    public GameObject staffsPanel;
    public GameObject coachPanel;
    public GameObject contentCoach;
    public GameObject practisePanelPressed;
    public GameObject practiseToFinishPanelPressed;
    public GameObject backgroundRankingList;
    public GameObject shopPanel;
    public GameObject trainingPanel;
    public GameObject addStaffPanel;
    public GameObject addStaffPanelContent;
    public GameObject infoStaffPanel;
    public GameObject extendContractPanel;
    public GameObject terminalContractPanel;
    public GameObject gotoShopPanel;
    public GameObject tacticContentPanel;
    public GameObject equippedTacticPanel;
    public GameObject contentTacticStartingGamePanel;
    public GameObject equippedTacticStarting;
    public GameObject contentTacticInGamePanel;
    public GameObject inGameTacticUsingPanel;
    public GameObject tacticInfoPanel;
    public GameObject loadingPanel;
    public GameObject scoreboard;
    public GameObject bottomBar;
    public int star;
    public StaffType staffType;
    public int indexInfoStaffPressed;
    public HiringStaff referToStaffPressed;
    public UpdatePanelHired referToWhichPanelHiredPressAdd;
    public int terminalMoney;
    public int extendMoney;

    public Text goldTxt;
    public Text cashTxt;
    public Text tennisLevelTxt;
    public Text levelTxt;
    public Text energyTxt;
    public Text mmrMenuTxt, rankMenuTxt;
    public EquippedTactics referToEquippedPanel;
    public TacticCard firstCardDraged;
    public TacticCard secondCardDraged;
    public GameObject tacticTemplate;
    public bool onDrag;
    public int activeTacticsMe;
    public int activeTacticsOpponent;
    public Image myAvatarImage;
    public Text expTxt, myNameTxt;
    public InputField nameInpTxt;
    public Image tennisLevelBar, expBar, tennisLevelBarInProfile, expBarInProfile, bigAvatar, infoMenu;
    public GameObject renamePanel;
    public Text seasonWeekTxt;

    //tournament
    public Text seasonTxtTournamentResult, weekTxtTournamentResult, cityTxtTournamentResult, tourNameTournamentResult, resultTournamentResult,
        pointAwardedTournamentResult,variationCompareToLastSeasonTournamentResult,rankNowTournamentResult,rankVariationTournamentResult,moneyGotTournamentResult,goldGotTournamentResult,energyGotTournamentResult;

    public GameObject nextWeekPanel;
    public Sprite[][] tournamentSprites;
    public int[] numberTournamentsOfWeek;

    //panel tournament click
    public Image iconTournamentTypePanelTournamentClick, iconTournamentPanelTournamentClick, spriteCountryPreviousWinnerPanelTournamentClick, spriteStarPanelTournamentClick;
    public Text cityCountryTxtPanelTournamentClick, nameTournamentTxtPanelTournamentClick, previousWinnerTxtPanelTournamentClick,
              totalRoundPanelTournamentClick, requiredRankTxtPanelTournamentClick, surfaceTxtPanelTournamentClick, formatTxtPanelTournamentClick, prizeWinnerPanelTournamentClick;

    //panel tictac to unlock

    public GameObject justUnlockTacticsPanel;
    public GameObject tipToUnlockTactic;
    public GameObject tipToUnlockTactic1;
    public GameObject tipToUnlockTactic2;
    public int typeTrain;
    public Sprite okBg, notOkBg;
    public Sprite okCheckMark, notOKCheckMark;
    public GameObject accessoriesUpgradePanel;
    public Accessories refAccessoryClick;
    public RectTransform mapTournament;
    public RectTransform panel1vs1;
    bool isOn1vs1 = false;
    bool isMoving = false;
    public GameObject TopBarBottomButtons;
    public LinkedList<int> lsTacticsJustUnlock;
    public RuntimeAnimatorController newTacticAC;
    public GameObject randomRewardPanel;
    public GameObject contentMaterialReward;
    public GameObject contentTacticReward;
    public Text cashReward, goldReward, expReward, matchRevenueIncrease, negotiatingTimePercentReduce;
    public GameObject selectCountryPanel;
    public GameObject tacticBackground;
    /// <summary>
    /// Its first four children are fixed card slots. InstantiateCard reuses them for indexes up to
    /// 3 and clones them for higher ones, and DeleteTacticsPanelAll removes every child after them.
    /// </summary>
    public GameObject contentAllTacticsPanel;
    public Image spriteCountryMenu;
    public Text seasonTS, pointAwardTS, poinVariTS, rankNowTS, upTxTS, downTxTs, remainRankTxt;
    public Image remainPointVariTS, upRankNowTS, downRankNowTS, remainRankNowTS, upPointVariTS, downPointVariTS, tournamentRewardTxtBg, rotateBgReward;
    int pointAward;
    public Sprite atpFinalSprite;
    public GameObject around;
    public GameObject newSeasonPanel;
    public GameObject multiplayerObjects;
    public GameObject mapButton, rankedButton;
    public GameObject rewardPanelClick;
    public LinkedList<Reward> rewardLs;

    public GameObject bottomRewardTournament;

    public GameObject bagBuyingPanel;
    public GameObject contentBagBuying;
    public GameObject cashBuyingPanel;
    public GameObject buyEnergyBottlePanel;
    public GameObject buy3MaxEnergyBottlePanel;
    public GameObject buy10MaxEnergyBottlePanel;
    public Text goldShopTxt;
    public Text cashShopTxt;
    public GameObject energyShopBar;
    public GameObject longtermCoach, sportAgency, dailyTactic;

    public GameObject updateLicencesPanel, getLicencesPanel;
    public bool isUpdateLicences, isGetLicences;
    public PlayingStyle tmpPlayingStyle;
    public MainHand tmpMainHand;
    public SexType tmpGenre;
    public Country tmpCountry;
    public string tmpFirstName, tmpLastName, tmpNickName;

    public Text nameOnProfileTxt, yearsOld, playingStyleTxt, mainedHandTxt,
        tableTennisLevelTxt, rankMTTFTxt, mmrTxt, firstNameGetLicense, lastNameGetLicense,
        firstNameUpdateLicense, lastNameUpdateLicense, nickNameTxt;
    public Image countryOnProfile;
    public GameObject buyMax3Energy2, buyMax10Enerygy2, getMoreEnergyPanel;
    public Text framePerSecondTxt;
    public GameObject materialsPanel;
    public GameObject inGameBarTacticUsingPanelP2;
    public Vector3 smoothRefVelocity, smoothRefVelocity2;
    public GameObject newLevelPanel, defeatPanel;
    public GameObject noticeTraining;
    public GameObject headerTournament;
    public GameObject loadingPanel2;
    public float z1OutRandom, z2OutRandom;
    public Sprite clayLoadBg, hardLoadBg, indoorLoadBg, grassLoadBg;
    public GameObject courts;
    public bool isRuningFinish;
    public GameObject staffFinshPanel;
    public GameObject trainingFinishPanel;
    public LinkedList<TypeFinish> lsF;
    public LinkedList<Vector2> lsFV;
    public GameObject iconsTimingPanels, resultWeekPanel, bonusPanel, toSeeBonusMatch, inGameTennisLevelBonusPanel,
            inGameTennisLevelBonusPanelP2, selectCountryContentPanel, refreshMMRPanel, multiplayerPanel;
    public GameObject mmrPVP;
    public GameObject remainingMatchesCelabrating;
    public GameObject medal;
    public Sprite iconClay, iconGrass, iconIndoor, iconHard;
    public GameObject avatarPrabs;

    public GameObject onlineTournamentRoundsPanel;
    public bool[] didLoad;
    public bool didWinOnlineTournament, didLoseOnlineTournament;
    public GameObject buttonsMultiplayerTypePanel;
    public GameObject pvpEventsPanel;
    public GameObject mapMultiplayerPanel;
    public bool flipCard, activeCard;
    public Sprite iconTennisLevel, iconEnergy;
    public GameObject pvp2vs2EventsPanel;
    public GameObject profileButton;


    public GameObject inClubPanel, notInClubPanel, Panel;
    public GameObject internationalClubPanel;
    public GameObject clubsCupEvent;
    public GameObject chatPanel;
    public GameObject internationalChatPanel, clubChatPanel, chooseRoomChatPanel;
    public GameObject joinedAClubFirstPanel;
    public GameObject clubsPanelInClubPanel;
    public InputField clubName_CreateClubTxt;
    public Text typeClubCreateTxt, requiredTrophiesCreateClubTxt, locationCreateClubTxt;
    public Text goldCreateClubTxt;
    public int trophiesRequiredCreateClub, avatarCreateClub;
    public Country locationCreateClub;
    public ClubType typeCreateClub;
    public GameObject contentSearchingClubs, mainInfoClub;
    /// <summary>
    /// searchingClubIP holds the text for SearchingClub, while SearchClubsClub reads its text from
    /// GameManager.searchingClubsClubIP instead.
    /// </summary>
    public InputField searchingClubIP, chatIP;
    public GameObject contentClubMessage, contentInternationalMessage, previewMessagePrefabs,
     prefabsTextMessage, prefabsRequestMatchMessage;
    public bool initedOnlineTournament;

    GameObject[][] tmpEntitiesArray;
    /// <summary>
    /// tacticsDesk needs at least twice maxNumCardDesk children, because UpdateTacticPanelPress
    /// works on the second half of them; tacticsSpecial needs at least three.
    /// </summary>
    public GameObject tacticsDesk, tacticsSpecial;
    public bool bug = false;
    int scroll;
    bool isScrolling;

    /// <summary>
    /// Opens the tactic panel after refreshing it. It first runs CheckForJustUnlockedTactic, then
    /// re-anchors and restarts the desk cards, then lets GameManager select star tab 0 and the
    /// stored desk. dragCard drops by one on every open, so the drag hint shows only while the
    /// counter is still zero or more. For example, a stored 2 shows it on the first two opens (1,
    /// then 0) and not on the third (-1).
    /// </summary>
    public void TacTicPress(){
        CheckForJustUnlockedTactic();
        UpdateTacticPanelPress();
        GameManager.instance.PressTacticStar(0);
        GameManager.instance.ChangeDeskPress(GameManager.instance.gameData.nrDesk);
        GameManager.instance.gameData.dragCard--;
        if(GameManager.instance.gameData.dragCard >= 0){
            EventController3.instance.dragCard.gameObject.SetActive(true);
        }
        tacticPanel.gameObject.SetActive(true);
    }



    /// <summary>
    /// Does the same refresh and opening as TacTicPress, but skips the unlock check and the
    /// drag-hint counter, so gameData.dragCard is left unchanged.
    /// </summary>
    public void TacticPress2(){
        UpdateTacticPanelPress();
        GameManager.instance.PressTacticStar(0);
        GameManager.instance.ChangeDeskPress(GameManager.instance.gameData.nrDesk);
        tacticPanel.gameObject.SetActive(true);
    }



    /// <summary>
    /// Hides the tactic panel, then calls TacticNoticing.UpdateNoticing on every close.
    /// </summary>
    public void CloseTacticPanel(){
        tacticPanel.gameObject.SetActive(false);
        TacticNoticing.instance.UpdateNoticing();
    }



    /// <summary>
    /// Removes every card added after the four fixed slots. It always removes index 4 because
    /// DestroyImmediate detaches the child at once, which shifts the next card into that index and
    /// lowers childCount. With a deferred Destroy the count would not drop and the loop would never
    /// end.
    /// </summary>
    public void DeleteTacticsPanelAll()
    {
        while (contentAllTacticsPanel.transform.childCount > 4)
        {
            DestroyImmediate(contentAllTacticsPanel.transform.GetChild(4).gameObject);
        }

    }


    /// <summary>
    /// Returns the card object for tactic index i and binds its TacticCard (child 5) to that index.
    /// Indexes 0 to 3 reuse the existing slot children. Larger indexes clone slot i % 3 and shift
    /// the clone right by i / 3 column widths, where one column width is the x distance from slot 0
    /// to slot 3.
    /// </summary>
    public GameObject InstantiateCard(int i)
    {
        // For example, slot 0 at x = 100 and slot 3 at x = 400 give width = 300.
        float width  = contentAllTacticsPanel.transform.GetChild(3).GetComponent<RectTransform>().anchoredPosition.x - contentAllTacticsPanel.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x;

        GameObject go;

        if (i>3){
            // With width 300, i = 7 clones slot 1 (7 % 3) and places it at slot 1's x plus 2 × 300
            // (7 / 3 is 2 in integer division), keeping slot 1's y.
            go = GameManager.instance.InstantiateGameObjectUI(contentAllTacticsPanel.transform.GetChild(i%3).gameObject);
            // Moving the clone to the end keeps it after the four fixed slots, which
            // DeleteTacticsPanelAll relies on when it clears cards from index 4 onward.
            go.transform.SetAsLastSibling();
            go.GetComponent<RectTransform>().anchoredPosition  = new Vector2(contentAllTacticsPanel.transform.GetChild(i % 3).GetComponent<RectTransform>().anchoredPosition.x + (i/3)*width ,
                                                           contentAllTacticsPanel.transform.GetChild(i % 3).GetComponent<RectTransform>().anchoredPosition.y ); 
         }else{
            // For these indexes no object is created, so a repeat call for the same index rebinds
            // the same slot.
            go = contentAllTacticsPanel.transform.GetChild(i).gameObject;
        }

        // Every card object must carry a TacticCard on child 5. The index is set before GetAvatar
        // is called, so GetAvatar sees the new index.
        go.transform.GetChild(5).GetComponent<TacticCard>().index = i;
        go.transform.GetChild(5).GetComponent<TacticCard>().GetAvatar();

        return go;
    }




    /// <summary>
    /// Pins obj's anchors to the left-middle of its parent while keeping its size and position; it
    /// also activates the object.
    /// </summary>
    public void ReAnchor(GameObject obj){


        // The size is read before the anchors change, because after anchorMin and anchorMax move,
        // the same sizeDelta would describe a different rect. With both anchors on one point,
        // sizeDelta equals the rect size, so writing the saved size back keeps, for example, a 200
        // × 300 card at 200 × 300.
        Vector2  temp = obj.GetComponent<RectTransform>().rect.size;
        obj.gameObject.SetActive(true);
        // localPosition is saved here and restored after the anchor change, so the object does not
        // move on screen.
        Vector3 tempPos = obj.transform.localPosition ;
        obj.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0.5f);
        obj.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.5f);
        obj.GetComponent<RectTransform>().sizeDelta = temp;
        obj.transform.localPosition = tempPos;

    }

    /// <summary>
    /// Refreshes the desk and special card layouts before the panel is shown. For each i below
    /// maxNumCardDesk it works on desk child i + maxNumCardDesk: it re-anchors and shows the card,
    /// resets its TacticCard type to 0 and calls Start directly, so the card reruns its Start setup
    /// with that type. For example, with maxNumCardDesk = 5, children 5 to 9 are refreshed and
    /// children 0 to 4 are left alone.
    /// </summary>
    public void UpdateTacticPanelPress()
    {
        for (int i = 0; i < GameManager.instance.maxNumCardDesk; i++)
        {
            ReAnchor(tacticsDesk.transform.GetChild(i + GameManager.instance.maxNumCardDesk).gameObject);
            tacticsDesk.transform.GetChild(i + GameManager.instance.maxNumCardDesk).gameObject.SetActive(true);

            tacticsDesk.transform.GetChild(i + GameManager.instance.maxNumCardDesk).GetChild(5).GetComponent<TacticCard>().type = 0;
            tacticsDesk.transform.GetChild(i + GameManager.instance.maxNumCardDesk).GetChild(5).GetComponent<TacticCard>().Start();
        }
        // Only the first three special slots are handled, and they are only re-anchored, not reset
        // or restarted like the desk cards.
        for (int i = 0; i < 3; i++)
        {
            ReAnchor(tacticsSpecial.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Linear search through Generation.instance.tactics for the first entry with the given name. A
    /// name that is not found returns 0, which is also the result for a match at index 0.
    /// </summary>
    public int FindIndexNameCard(TacticName name)
    {
        for (int i = 0; i < Generation.instance.tactics.Length; i++)
        {
            if (Generation.instance.tactics[i].nameTactic == name)
            {
                return i;
            }
        }
        return 0;
    }




    /// <summary>
    /// Hides both advanced search panels, then starts one of two database reads whose results go to
    /// CreateListClubsInClubSearched. With no name text and both the minimum score and the trophy
    /// requirement at 0, it reads the first 30 clubSearchID entries in key order. Otherwise it runs
    /// a name-prefix query. Each branch returns as soon as its read starts, so the list is filled
    /// later by the callback.
    /// </summary>
    public void SearchClubsClub()
    {

        // A new list is made on each call and captured by whichever callback runs, so results from
        // separate searches never share a list.
        List<Club> clubs = new List<Club>();
        GameManager.instance.advancedSeach1Panel.gameObject.SetActive(false);
        GameManager.instance.advancedSeach2Panel.gameObject.SetActive(false);
        if (GameManager.instance.searchingClubsClubIP.text == ""
            && GameManager.instance.minimumPointSearchClub == 0
            && GameManager.instance.trophiesRequiredSearch == 0)
        {

            // In this branch the trophy and score filters are both 0, so only the member range and
            // region checks below can drop a club.
            FirebaseDatabase.DefaultInstance
             .GetReferenceFromUrl("https://your-project.firebaseio.example/")
       .Child("clubSearchID").LimitToFirst(30).GetValueAsync().ContinueWithOnMainThread(task => {
           // A failed read does nothing, so the previous result rows stay on screen.
           if (task.IsFaulted)
           {
           }
           else if (task.IsCompleted)
           {

               DataSnapshot snapShot = task.Result;
               foreach (var clubId in snapShot.Children)
               {
                    // Every field is read through Value.ToString, and the numeric ones through
                    // int.Parse. Each record therefore needs id, trophies, region, score,
                    // numMembers, des, leader, name and avatar, with integer text in the numeric
                    // fields.
                    string id = (clubId.Child("id").Value).ToString();

                    int re = int.Parse((clubId.Child("trophies").Value).ToString());
                    int reg = int.Parse((clubId.Child("region").Value).ToString());
                    int sco = int.Parse((clubId.Child("score").Value).ToString());
                    int numMemberss = int.Parse((clubId.Child("numMembers").Value).ToString());
                    string des = (clubId.Child("des").Value).ToString();
                    string lead = (clubId.Child("leader").Value).ToString();
                   string nam = (clubId.Child("name").Value).ToString();
                    int api = int.Parse((clubId.Child("avatar").Value).ToString());
                    // A club is kept when trophies ≥ trophiesRequiredSearch, memberMin ≤ members ≤
                    // memberMax, and score ≥ minimumPointSearchClub. For example, with memberMin
                    // 5, memberMax 30 and minimum score 100, a club with 12 members and score 150
                    // passes, while one with 40 members does not.
                    if (re >= GameManager.instance.trophiesRequiredSearch
                        && numMemberss >= GameManager.instance.memberMin
                        && numMemberss <= GameManager.instance.memberMax
                        && sco >= GameManager.instance.minimumPointSearchClub)
                   {

                       // A locationClubSearch value of 0 accepts any region; any other value must
                       // equal the stored region number exactly.
                       if ((int)GameManager.instance.locationClubSearch == 0 || (int)GameManager.instance.locationClubSearch == reg)
                       {
                           

                           Club clb = new Club();
                           clb.name = nam;
                           clb.id = id;
                           clb.region = (Country)reg;
                           clb.score = sco;
                           clb.numMember = numMemberss;
                           clb.leader = lead;
                           clb.describe = des;
                           clb.avatar = api;
                           clubs.Add(clb);
                       }
                   }
               }




               // Called only after a successful read; an empty list still clears the old rows.
               CreateListClubsInClubSearched(clubs);

           }
            
           return;
       });
            return;
        }

        FirebaseDatabase.DefaultInstance.GetReferenceFromUrl("https://your-project.firebaseio.example/")
        .Child("clubSearchID").OrderByChild("name")
        .StartAt(GameManager.instance.searchingClubsClubIP.text).EndAt(GameManager.instance.searchingClubsClubIP.text + "\uf8ff")
 
       .LimitToLast(100).GetValueAsync().ContinueWithOnMainThread(task => {
           if (task.IsFaulted)
           {
           }
           else if (task.IsCompleted)
           {

               DataSnapshot snapShot = task.Result;
               foreach (var clubId in snapShot.Children)
               {
                   
                   string id = (clubId.Child("id").Value).ToString();

                   int re = int.Parse((clubId.Child("trophies").Value).ToString());
                   int reg = int.Parse((clubId.Child("region").Value).ToString()); 
                   int sco = int.Parse((clubId.Child("score").Value).ToString());
                   int numMemberss = int.Parse((clubId.Child("numMembers").Value).ToString());
                   string des = (clubId.Child("des").Value).ToString();
                   string lead = (clubId.Child("leader").Value).ToString();
                   string nam = (clubId.Child("name").Value).ToString();
                   int api = int.Parse((clubId.Child("avatar").Value).ToString());
                   // These are the same client-side checks as in the first branch, but here a
                   // non-zero trophy or score filter can also drop clubs.
                   if (re >= GameManager.instance.trophiesRequiredSearch
                    && numMemberss >= GameManager.instance.memberMin
                         && numMemberss <= GameManager.instance.memberMax
                    && sco >= GameManager.instance.minimumPointSearchClub)
                   {

                       if ((int)GameManager.instance.locationClubSearch == 0 || (int)GameManager.instance.locationClubSearch == reg)
                       {
                           Club clb = new Club();
                           clb.name = nam;
                           clb.id = id;
                           clb.region = (Country)reg;
                           clb.score = sco;
                           clb.numMember = numMemberss;
                           clb.leader = lead;
                           clb.describe = des;
                           clb.avatar = api;
                           clubs.Add(clb);
                       }
                   }
               }


               

               CreateListClubsInClubSearched(clubs);

           }

           return;
       });

    }

    /// <summary>
    /// Club search used outside a club. Here the unfiltered branch depends only on the name field
    /// and the minimum score, not on the trophy requirement. It takes the 30 highest-scored clubs
    /// (listed in ascending score order), and the client-side filters then apply as in
    /// SearchClubsClub.
    /// </summary>
    public void SearchingClub()
    {
        GameManager.instance.advancedSeach1Panel.gameObject.SetActive(false);
        GameManager.instance.advancedSeach2Panel.gameObject.SetActive(false);
        Debug.Log("1xx");
        List<Club> clubs = new List<Club>();
        Debug.Log("result2 zz " + contentSearchingClubs.name);
        if (searchingClubIP.text == "" 
            && GameManager.instance.minimumPointSearchClub == 0)
        {
            Debug.Log("2xx");
            // Reads through the reference returned by GameManager.getDBRmessage instead of the
            // fixed database reference used in SearchClubsClub.
            GameManager.instance.getDBRmessage()
           .Child("clubSearchID")
           .OrderByChild("score").LimitToLast(30).GetValueAsync().ContinueWithOnMainThread(task => {
               // On failure only a log line is written, and the list call after this block still
               // runs.
               if (task.IsFaulted)
               {
                   Debug.Log("error in search");
               }
               else if (task.IsCompleted)
               {

                   DataSnapshot snapShot = task.Result;
                   Debug.Log("result1 " + snapShot.ChildrenCount);
                   foreach (var clubId in snapShot.Children)
                   {

                       string  id = (clubId.Child("id").Value).ToString();
                       int re = int.Parse((clubId.Child("trophies").Value).ToString());
                       int reg = int.Parse((clubId.Child("region").Value).ToString());
                       int sco = int.Parse((clubId.Child("score").Value).ToString());
                       int numMemberss = int.Parse((clubId.Child("numMembers").Value).ToString());
                       string des = (clubId.Child("des").Value).ToString();
                       string lead = (clubId.Child("leader").Value).ToString();
                       int api = int.Parse((clubId.Child("avatar").Value).ToString());
                       string nam = (clubId.Child("name").Value).ToString();

                       if (re >= GameManager.instance.trophiesRequiredSearch
                         && numMemberss >= GameManager.instance.memberMin
                         && numMemberss <= GameManager.instance.memberMax
                         && sco >= GameManager.instance.minimumPointSearchClub )
                       {
                            if ((int)GameManager.instance.locationClubSearch == 0 || (int)GameManager.instance.locationClubSearch == reg)
                            {
                                Club clb = new Club();
                                clb.name = nam;
                                clb.id = id;
                                clb.region = (Country)reg;
                                clb.leader = lead;
                                clb.describe = des;
                                clb.score = sco;
                                clb.numMember = numMemberss;
                                clb.avatar = api;
                                clubs.Add(clb);
                            }
                       }
                   }
                   Debug.Log("result2 " + clubs.Count);
                }

               Debug.Log(contentSearchingClubs.name + " zzp");
               // This call sits outside the success branch, so it also runs after a failed read,
               // and then receives an empty list.
               CreateListClubSearched(clubs);
              

           });

            return;
        }

        // Uses the same prefix range as SearchClubsClub, but keeps the first 1000 matches in name
        // order instead of the last 100.
        GameManager.instance.getDBRmessage()
.Child("clubSearchID")
 .OrderByChild("name")
.StartAt(searchingClubIP.text).EndAt(searchingClubIP.text + "\uf8ff")
 .LimitToFirst(1000).GetValueAsync().ContinueWithOnMainThread(task => {
     if (task.IsFaulted)
     {


     }
     else if (task.IsCompleted)
     {

        DataSnapshot snapShot = task.Result;
        foreach (var clubId in snapShot.Children)
        {
                
                string id = (clubId.Child("id").Value).ToString();

                int re = int.Parse((clubId.Child("trophies").Value).ToString());
                int reg = int.Parse((clubId.Child("region").Value).ToString());
                int sco = int.Parse((clubId.Child("score").Value).ToString());
                int numMemberss = int.Parse((clubId.Child("numMembers").Value).ToString());
                string des = (clubId.Child("des").Value).ToString();
                string lead = (clubId.Child("leader").Value).ToString();
                int api = int.Parse((clubId.Child("avatar").Value).ToString());
                // The same checks as SearchClubsClub: trophies, member range, minimum score, then
                // region, where 0 means any region.
                if (re >= GameManager.instance.trophiesRequiredSearch
                    && numMemberss >= GameManager.instance.memberMin
                         && numMemberss <= GameManager.instance.memberMax
                    && sco >= GameManager.instance.minimumPointSearchClub)
                {
                   
                    if ((int)GameManager.instance.locationClubSearch == 0 || (int)GameManager.instance.locationClubSearch == reg)
                    {
                        Club clb = new Club();
                        clb.name = (clubId.Child("name").Value).ToString();
                        clb.id = id;
                        clb.describe = des;
                        clb.region = (Country)reg;
                        clb.leader = lead;
                        clb.score = sco;
                        clb.numMember = numMemberss;
                        clb.avatar = api;
                        clubs.Add(clb);
                    }
                }
            }




            // Unlike the top-scored branch, this branch shows results only when the read succeeds.
            CreateListClubSearched(clubs);
        }

        return;
}) ;
    }

    /// <summary>
    /// Clears contentSearchInClubsClub and creates one row per club, in list order, so an empty
    /// list leaves the container empty. The loop always removes child 0 because DestroyImmediate
    /// takes effect at once and lowers childCount. With Destroy the count would stay the same and
    /// the loop would never end.
    /// </summary>
    public void CreateListClubsInClubSearched(List<Club> clubs)
    {
        int countListClubs = clubs.Count;
        while (GameManager.instance.contentSearchInClubsClub.transform.childCount > 0)
        {
            DestroyImmediate(GameManager.instance.contentSearchInClubsClub.transform.GetChild(0).gameObject);
        }

        Club[] tempClubs = clubs.ToArray();
        for (int i = 0; i < countListClubs; i++)
        {
            GameObject go = GameManager.instance.InstantiateGameObjectUI(GameManager.instance.prefabsClubsInSearchingClubs);
            // Each row is parented under the result container, and its ListClub gets its club
            // before UpdateDisplay is called, so UpdateDisplay runs with the club already set.
            go.transform.SetParent(GameManager.instance.contentSearchInClubsClub.transform);
           
            go.GetComponent<ListClub>().club = tempClubs[i];

            go.GetComponent<ListClub>().UpdateDisplay();
        }
    }

}
