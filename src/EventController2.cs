/*
 * Holds scene references for many UI panels and drives several of them: the chat language and room
 * picker, the club flag picker, the "my rank" rows in ranking lists, the sponsored reward amounts
 * and the loot list shown after a legend coach session. Methods read settings and results from
 * GameManager.instance.gameData and sprites from Generation.instance, then write them into child
 * objects found by fixed child indices, so the order of the prefab hierarchy is part of what the
 * code relies on. The chat picker works in steps: ChooseRoomPress builds the list and copies the
 * saved choices, ChooseLanguage and ChooseRoom change only the pending fields and the highlight,
 * and ConfirmChangeRoomChat stores them and resubscribes the chat handlers. ResultLegendPress
 * fills the coach summary and hands the loot grid to ShowAgainRewardLegendCoach, which can also be
 * called on its own to rebuild that grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Firebase.Database;


public partial class EventController2 : MonoBehaviour
{
    /// <summary>
    /// Static reference to the controller, read as EventController2.instance; ResultLegendPress
    /// reaches bonusTennisCoach through it rather than through this object.
    /// </summary>
    public static EventController2 instance;
    public GameObject connectingPanel;
    public GameObject contentCareerStatistic;
    public GameObject careerStatisticsPanel;
    public GameObject contentRankedStatistic;
    public GameObject rankedStatisticsPanel;
    public GameObject missionPanel;
    public GameObject scoreMyClubSmallPanel;
    public GameObject scoreInfoClubSmallPanel;
    public GameObject rulePlayerLeague;
    public GameObject ruleClubLeague;
    public GameObject createClubPanel;
    public GameObject setRolePanel;
    public GameObject clubInfoInInfoPanel;
    public GameObject inviteBttn;
    public GameObject kikPanel;
    public GameObject privateMessagePanel;
    public PrivateMessage tmpPrivateMessage;
    public GameObject invitedBttn;
    public GameObject messageBttn;
    public GameObject llTourRank;
    public GameObject contentllTour;
    public GameObject bttnLeague;
    public GameObject panelLeague;
    List<Reward> rewards;
    public GameObject moreOptionsllTour;
    public GameObject moreOptionPVP;
    public GameObject detailsMatch;
    public GameObject vsPanel;
    public GameObject loadingPanel;
    public GameObject deskBttn1;
    public GameObject deskBttn2;
    public GameObject deskBttn3;
    public GameObject onEyeMatch;
    public bool isShowingllTour;
    public float height;
    public bool isScroll;
    public GameObject rewardMisstionPanel;
    public GameObject freeCashPanel;
    public GameObject contentMaterialReward;
    public GameObject chooseLocaltionPanel;
    public GameObject chooseFlagPanel;
    public GameObject storyPanel;
    public GameObject mainCashIcon;
    public GameObject mainGoldIcon;
    public GameObject iconCashCollect;
    public GameObject iconCashCollect2;
    public GameObject iconCashCollect3;
    public GameObject iconGoldCollect;
    public GameObject iconGoldCollect2;
    public GameObject onSFX;
    public GameObject offSFX;
    public GameObject onMusic;
    public GameObject offMusic;
    public GameObject onPushnotification;
    public GameObject offPushnotification;
    public GameObject loggedInFB;
    public GameObject loggedOutFB;
    public GameObject textLoggedIn;
    public GameObject textLoggedOut;
    public GameObject multiplayer1vs1;
    public GameObject buttonsMultiplayerPanel;
    public GameObject faqProTourPanel;
    public GameObject faqArena;
    public GameObject refreshPvP;
    public GameObject sendingRequest;
    public GameObject leaveClub;
    public Material pinkTxtShader;
    public Material blueTxtShader;
    public Material greenTxtShader;
    public Material redTxtShader;
    public Text goldShopEnergyTxt;
    public Text cashShopEnergyTxt;
    public Text matchRevenuePersonalStadium;
    public Text trainingSpeedPersonalStadium;
    public Text sponsorBoostPersonalStadium;
    public Text recoveryEnerySpeedPersonalStadium;
    public Text drainEnergySpeedPersonalStadium;
    public GameObject clubStadiumStatPanel1;
    public GameObject clubStadiumStatPanel2;
    public GameObject clubStadiumInClub;
    public GameObject clubStadiumPanel;
    public GameObject clubResources1;
    public GameObject clubResources2;
    public GameObject accessoriesUpgradePanel2;
    public GameObject contentResources1;
    public GameObject contentResources2;
    public int typeDonate = 0;
    public int amountDonate;
    public bool isDonateClub;
    public GameObject donatePanel;
    public GameObject confirmDonatePanel;
    public GameObject vip;
    public GameObject activeVip1;
    public GameObject activeVip2;
    public GameObject contentPBP;
    public GameObject setBttns;
    public GameObject pBPPanel;
    public GameObject statisticPanel;
    public int isViewDetail;
    public int currentSetView;
    public Text goldInTrain;
    public Text cashInTrain;
    public Text cashIn1vs1;
    public Text cashIn2vs2;
    public Text textLevelCoach;
    public GameObject ratingTennisCoach;
    public GameObject energyTennisCoach;
    public GameObject contentNormalRewardMission;
    public GameObject contentSpecialRewardMission;
    public GameObject claimBttn;
    public Text missionTxt;
    public GameObject itemCollected;
    public GameObject vs11Panel;
    public GameObject vs22Panel;
    public GameObject tournamentSinglePanel;
    public GameObject tournamentDoublePanel;
    public GameObject moreTypeMultiplayers;
    public GameObject showRankllTour;
    public GameObject showRankHighestllTour;
    public GameObject showRankTrophies;
    public GameObject showRankHighestTrophies;
    public GameObject leaguePanel;
    public GameObject infoLeaguePanel;
    public Text txtRemainingTimeLL;
    public Text isUpdatingLeagueTxt;
    public GameObject rankMeGlobalLeague;
    public GameObject rankClubGlobalLeague;
    public GameObject contentMeGlobalLeague;
    public GameObject contentClubGlobalLeague;
    public GameObject RankMeLeagueGlobal;
    public GameObject RankMeClubLeagueGlobal;
    /// <summary>
    /// Firebase snapshots kept per ranking scope (global, local and each region), for the player
    /// and for the club, so lists can be redrawn without a new query.
    /// </summary>
    public DataSnapshot meGlobalLeagueDS;
    public DataSnapshot meLocalLeagueDS;
    public DataSnapshot meAmericaDS;
    public DataSnapshot meAsiaDS;
    public DataSnapshot meEuropeDS;
    public DataSnapshot meOceanaDS;
    public DataSnapshot meAfricaDS;
    public DataSnapshot clubGlobalDS;
    public DataSnapshot clubLocalDS;
    public DataSnapshot clubAmericaDS;
    public DataSnapshot clubAsiaDS;
    public DataSnapshot clubEuropeDS;
    public DataSnapshot clubOceanaDS;
    public DataSnapshot clubAfricaDS;
    public DataSnapshot tmpCountryDS;
    public Text doneSaveLastWeekResult;
    public Text percentSaving;
    public GameObject leaguePanelLastWeek;
    public GameObject infoLeaguePanelLastWeek;
    public GameObject rankMeGlobalLeagueLastWeek;
    public GameObject rankClubGlobalLeagueLastWeek;
    public GameObject contentMeGlobalLeagueLastWeek;
    public GameObject contentClubGlobalLeagueLastWeek;
    public GameObject RankMeLeagueGlobalLastWeek;
    public GameObject RankMeClubLeagueGlobalLastWeek;
    public GameObject leagueRewardPanel;
    public GameObject statsProfile;
    public GameObject tmpGetValues;
    public bool checkAndSaving;
    public int viewArenaStats = 0;
    public GameObject topTrainnerPanel;
    public GameObject contentTopTrainnerPanel;
    public GameObject topTrainerSmallPanel;
    public GameObject topTrainerSmallPanel2;
    public GameObject topTrainerSmallPanel3;
    public GameObject nextTennisCoach;
    public GameObject bonusTennisCoach;
    public GameObject detailTennisCoachPanel;
    public GameObject contentEventLog;
    public GameObject contentLootReward;
    public GameObject buttonResultTennisTrain;

    // training pass
    public Text remainUpdateLicenseTxt;
    public GameObject updateLicenseBttn;
    public Text trainingPassMenu;
    public GameObject trainingPassPanel;
    public Text nextPass;
    public Text goldToRefillPass;
    public Text goldToRefillPassShop;
    public Text trainPassClubTxt;
    public bool isFreeTrainingPass;
    /// <summary>
    /// Unscaled sponsor rewards; UpdateRewardsSponsored turns each baseRewardN into rewardN.
    /// </summary>
    public int baseReward1;
    public int baseReward2;
    public int baseReward3;
    public int baseReward4;
    /// <summary>
    /// Scaled results of UpdateRewardsSponsored, truncated to whole numbers.
    /// </summary>
    public int reward1;
    public int reward2;
    public int reward3;
    public int reward4;
    public Text baseRewardTxt1, baseRewardTxt2, baseRewardTxt3, baseRewardTxt4;
    /// <summary>
    /// Extra labels that mirror reward2, reward3 and reward4, so the same amount shows in several
    /// places.
    /// </summary>
    public Text baseRewardTxt22, baseRewardTxt23, baseRewardTxt32, baseRewardTxt33, baseRewardTxt42, baseRewardTxt43;
    public Sprite infoSpriteMsg, giftSpriteMsg, inviteSpriteMsg;
    public GameObject contentBttnLL, contentBttnLLLW, contentBttnWR, contentBttnLanguage, contentBttnRoom;
    public GameObject oneMoreTimeToQuit;
    public Image avatarCreateClub;

    /// <summary>
    /// Pending chat language and room; they differ from the saved gameData values until
    /// ConfirmChangeRoomChat writes them back.
    /// </summary>
    public int languageChoose;
    public int roomChoose;
    public GameObject chooseChatRoomPanel;
    public int prizeLeague;
    public Text textDetailPrize;
    public GameObject chatMessagePanel;

    public DataSnapshot clubWarDS;
    public DataSnapshot llGlobal, llLocal, llAmerica, llAsia, llEurope, llOceana, llAfrica;
    public DataSnapshot llClubGlobal, llClubLocal, llClubAmerica, llClubAsia, llClubEurope, llClubOceana, llClubAfrica, worldLocal, worldAmerica, worldAsia, worldEurope, worldOceana, worldAfrica, worldClubGlobal, worldClubLocal, worldClubAmerica, worldClubAsia, worldClubEurope, worldClubOceana, worldClubAfrica, lllwGlobal, lllwLocal, lllwAmerica, lllwAsia, lllwEurope, lllwOceana, lllwAfrica, lllwClubGlobal, lllwClubLocal, lllwClubAmerica, lllwClubAsia, lllwClubEurope, lllwClubOceana, lllwClubAfrica;
    public float timeUpdateActive;
    public GameObject insuffiientDonate;
    public int tmpAmountGold;
    /// <summary>
    /// Turns the collected-item effect off and then on so that anything on it that starts on enable
    /// runs again, then closes the league reward panel.
    /// </summary>
    public void ClaimPrizeLeague()
    {
        itemCollected.gameObject.SetActive(false);
        itemCollected.gameObject.SetActive(true);
        leagueRewardPanel.gameObject.SetActive(false);
    }
    /// <summary>
    /// Opens the chat room picker and starts the pending choice from the saved language and room,
    /// so closing without a change leaves both equal to gameData.
    /// </summary>
    public void ChooseRoomPress()
    {
        chooseChatRoomPanel.gameObject.SetActive(true);
        languageChoose = GameManager.instance.gameData.languageChat;
        roomChoose = GameManager.instance.gameData.roomChat;

        // One row per Country value; row i stands for the country whose enum value is i, so this
        // relies on the enum values running from 0 with no gaps.
        int countryCount = Enum.GetValues(typeof(Country)).Length;
        GameObject contentLanguageChoose = chooseChatRoomPanel.transform.GetChild(0).GetChild(6).GetChild(0).GetChild(0).gameObject;
        // Pads the list by cloning row 0 until there is a row for each country; existing rows are
        // reused, so a second opening adds nothing.
        while (contentLanguageChoose.transform.childCount < countryCount)
        {
            GameObject instan = GameManager.instance.InstantiateGameObjectUI(contentLanguageChoose.transform.GetChild(0).gameObject);
            instan.transform.SetAsLastSibling();
        }
        for (int i = 0; i < countryCount; i++)
        {
            // Six countries get no row in the picker; their rows stay in place but hidden, so each
            // visible row keeps the same child index as its enum value.
            if(i==(int)Country.Egypt)
            {
                contentLanguageChoose.transform.GetChild(i).gameObject.SetActive(false);
            }
            else if (i == (int)Country.Georgia)
            {
                contentLanguageChoose.transform.GetChild(i).gameObject.SetActive(false);
            }
            else if(i==(int)Country.SaudiArabia)
            {
                contentLanguageChoose.transform.GetChild(i).gameObject.SetActive(false);
            }
            else if (i == (int)Country.Canada)
            {
                contentLanguageChoose.transform.GetChild(i).gameObject.SetActive(false);
            }
            else if (i == (int)Country.Mexico)
            {
                contentLanguageChoose.transform.GetChild(i).gameObject.SetActive(false);
            }
            else if (i == (int)Country.Bolivia)
            {
                contentLanguageChoose.transform.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                contentLanguageChoose.transform.GetChild(i).gameObject.SetActive(true);
                // The label uses the enum name, except International, which gets a fixed display
                // string.
                contentLanguageChoose.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = ((Country)i).ToString();
                if (i==(int)Country.International)
                {
                    contentLanguageChoose.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = "International";
                }
                contentLanguageChoose.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = Generation.instance.countrySprites[i];
                // The row is told its own index so a press can report which language it stands
                // for.
                contentLanguageChoose.transform.GetChild(i).GetComponent<ChooseChatRoom>().i = i;

                // Child 2 is a second copy of the row with the same label, flag and index;
                // UpdateButtonsChatRoom shows it only on the chosen row.
                contentLanguageChoose.transform.GetChild(i).GetChild(2).GetChild(0).GetComponent<Text>().text = ((Country)i).ToString();
                if (i == (int)Country.International)
                {
                    contentLanguageChoose.transform.GetChild(i).GetChild(2).GetChild(0).GetComponent<Text>().text = "International";
                }
                contentLanguageChoose.transform.GetChild(i).GetChild(2).GetChild(1).GetComponent<Image>().sprite = Generation.instance.countrySprites[i];
                contentLanguageChoose.transform.GetChild(i).GetChild(2).GetComponent<ChooseChatRoom>().i = i;
                // Runs again for each visible row with the same value, so the highlight is right
                // once the loop ends.
                ChooseLanguage(languageChoose);
            }
        }
    }
    /// <summary>
    /// Stores the pending language and redraws the highlights; nothing is saved until
    /// ConfirmChangeRoomChat.
    /// </summary>
    public void ChooseLanguage(int i)
    {
        languageChoose = i;
        UpdateButtonsChatRoom();

    }
    /// <summary>
    /// Applies the pending choice only when the language or the room differs from the saved one;
    /// with no change it just closes the picker, and after a change this method leaves the panel
    /// open.
    /// </summary>
    public void ConfirmChangeRoomChat()
    {
        if (languageChoose != GameManager.instance.gameData.languageChat || roomChoose != GameManager.instance.gameData.roomChat)
        {
            
            // DestroyImmediate removes each message at once, so childCount falls on every pass and
            // the loop ends; with a deferred destroy the count would not drop during this loop.
            while (EventController.instance.contentInternationalMessage.transform.childCount > 0)
            {
                DestroyImmediate(EventController.instance.contentInternationalMessage.transform.GetChild(0).gameObject);
            }
            // The old chat handler is removed while gameData still holds the old language and
            // room, and the new handlers are added only after the new values are stored.
            GameManager.instance.SubHandleLastestChat();
            GameManager.instance.gameData.languageChat = languageChoose;
            GameManager.instance.gameData.roomChat = roomChoose;
            GameManager.instance.AddHandleInternational();
            GameManager.instance.AddHandleLastestChat();
        }
        else
        {
            chooseChatRoomPanel.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Stores the pending room and redraws the highlights, like ChooseLanguage.
    /// </summary>
    public void ChooseRoom(int i)
    {
        roomChoose = i;
        UpdateButtonsChatRoom();
    }
    /// <summary>
    /// Child index i of each list stands for value i; child 2 of a button is its selected marker,
    /// so at most one marker per list is shown, and none if the choice is beyond the list.
    /// </summary>
    public void UpdateButtonsChatRoom()
    {
        for (int i = 0; i < contentBttnLanguage.transform.childCount; i++)
        {
            if (i != languageChoose)
            {
                contentBttnLanguage.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                contentBttnLanguage.transform.GetChild(i).GetChild(2).gameObject.SetActive(true);
            }
        }
        for (int i = 0; i < contentBttnRoom.transform.childCount; i++)
        {
            if (i != roomChoose)
            {
                contentBttnRoom.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                contentBttnRoom.transform.GetChild(i).GetChild(2).gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Opens the flag picker and gives each slot the club sprite with the same index, so
    /// clubSprites needs at least as many entries as there are slots.
    /// </summary>
    public void ChooseClubFlagPress()
    {
        chooseFlagPanel.gameObject.SetActive(true);
        GameObject content = chooseFlagPanel.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(0).gameObject;
        for (int i = 0; i < content.transform.childCount; i++)
        {
            content.transform.GetChild(i).GetComponent<Image>().sprite = Generation.instance.clubSprites[i];
            // Declared inside the loop, so each listener captures the component of its own slot,
            // not the last one.
            ChooseFlagClub chooseFlagClub = content.transform.GetChild(i).GetComponent<ChooseFlagClub>();
            content.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(() => chooseFlagClub.Press());
        }
    }

    /// <summary>
    /// Child 1 of the world rank list is the player's own row: its flag follows myCountry and it is
    /// shown only when isShowRankMe is set.
    /// </summary>
    public void UpdateContentBttnllRank()
    {
        contentBttnWR.transform.GetChild(1).GetChild(2).GetComponent<Image>().sprite =
            Generation.SpriteCountry(GameManager.instance.gameData.myCountry);
        if (GameManager.instance.isShowRankMe)
        {
            contentBttnWR.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            contentBttnWR.transform.GetChild(1).gameObject.SetActive(false);
        }
        // Rebuilds the layout now so the list's size takes the toggled row into account in this
        // frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(contentBttnWR.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Same as UpdateContentBttnllRank for the league list, controlled by isShowRankLeagueMe.
    /// </summary>
    public void UpdateContentBttnLL()
    {
        contentBttnLL.transform.GetChild(1).GetChild(2).GetComponent<Image>().sprite =
         Generation.SpriteCountry(GameManager.instance.gameData.myCountry);
        if (GameManager.instance.isShowRankLeagueMe)
        {
            contentBttnLL.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            contentBttnLL.transform.GetChild(1).gameObject.SetActive(false);
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(contentBttnLL.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Same again for last week's league list, controlled by isShowRankLeagueMeLastWeek.
    /// </summary>
    public void UpdateContentBttnLLLW()
    {
        contentBttnLLLW.transform.GetChild(1).GetChild(2).GetComponent<Image>().sprite =
         Generation.SpriteCountry(GameManager.instance.gameData.myCountry);
        if (GameManager.instance.isShowRankLeagueMeLastWeek)
        {
            contentBttnLLLW.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            contentBttnLLLW.transform.GetChild(1).gameObject.SetActive(false);
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(contentBttnLLLW.GetComponent<RectTransform>());
    }


    /// <summary>
    /// Each reward is base × (1 + sponsorBoost% + club B.a%), the club term counting only when
    /// joinedClubs is set; for example base 100 with sponsorBoost 25 and B.a 25 gives 100 × 1.5 =
    /// 150, and the int cast drops any fraction.
    /// </summary>
    public void UpdateRewardsSponsored()
    {
        reward1 = (int)(baseReward1 * (1 + (GameManager.instance.gameData.personalStadium.sponsorBoost * 0.01f) + (GameManager.instance.gameData.joinedClubs?(GameManager.instance.gameData.club.B.a) : 0)*0.01f));
        baseRewardTxt1.text = "+" + reward1.ToString("");
        reward2 = (int)(baseReward2 * (1 + (GameManager.instance.gameData.personalStadium.sponsorBoost * 0.01f) + (GameManager.instance.gameData.joinedClubs?(GameManager.instance.gameData.club.B.a):0)*0.01f));
        // Reward 1 is shown with a plus sign; rewards 2 to 4 are shown as multipliers and copied
        // to their extra labels.
        baseRewardTxt2.text = baseRewardTxt22.text = baseRewardTxt23.text = "x" + reward2.ToString("");
        reward3 = (int)(baseReward3 * (1 + (GameManager.instance.gameData.personalStadium.sponsorBoost * 0.01f) + (GameManager.instance.gameData.joinedClubs?(GameManager.instance.gameData.club.B.a):0)*0.01f));
        baseRewardTxt3.text = baseRewardTxt32.text = baseRewardTxt33.text = "x" + reward3.ToString("");
        reward4 = (int)(baseReward4 * (1 + (GameManager.instance.gameData.personalStadium.sponsorBoost * 0.01f) + (GameManager.instance.gameData.joinedClubs?(GameManager.instance.gameData.club.B.a):0)*0.01f));
        baseRewardTxt4.text = baseRewardTxt42.text = baseRewardTxt43.text = "x" + reward4.ToString("");
    }
    /// <summary>
    /// Opens the legend coach result panel and fills it from the coach's staff entry, level and
    /// score, then rebuilds the loot grid and shows the performance and damage texts from
    /// resultLegend.
    /// </summary>
    public void ResultLegendPress()
    {
        instance.bonusTennisCoach.gameObject.SetActive(true);
        GameObject levelInfoAndMachine = instance.bonusTennisCoach.transform.GetChild(2).gameObject;
        levelInfoAndMachine.transform.GetChild(0).GetComponent<Image>().sprite = Generation.instance.staffs[GameManager.instance.gameData.legendCoach.indx].av;
        levelInfoAndMachine.transform.GetChild(1).GetComponent<Text>().text = Generation.instance.staffs[GameManager.instance.gameData.legendCoach.indx].name;
        levelInfoAndMachine.transform.GetChild(5).GetComponent<Text>().text = "Level " + GameManager.instance.gameData.legendCoach.currentLevel.ToString();
        levelInfoAndMachine.transform.GetChild(6).GetComponent<Text>().text = "Score " + GameManager.instance.gameData.legendCoach.score.ToString();
        GameObject perfomance = instance.bonusTennisCoach.transform.GetChild(0).gameObject;
        ShowAgainRewardLegendCoach();
        perfomance.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.resultLegend.perfomace;
        perfomance.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.resultLegend.yourDamage;
    }
    public void ShowAgainRewardLegendCoach()
    {
        // The title shows the coach's current level and the score field shows gameData.tmpR.
        bonusTennisCoach.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = "LOOT TRAIN TIE " + GameManager.instance.gameData.legendCoach.currentLevel;
        bonusTennisCoach.transform.GetChild(0).GetChild(3).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.tmpR.ToString();
        // Scrolls the grid back to its start before rebuilding it.
        contentLootReward.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        // All slots are hidden first; only slots that get a reward below are shown again.
        for (int i = 0; i < contentLootReward.transform.childCount; i++)
        {
            contentLootReward.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Keeps the two template slots and destroys the rest, since the positions of new slots are
        // measured from these two.
        while (contentLootReward.transform.childCount > 2)
        {
            DestroyImmediate(contentLootReward.transform.GetChild(2).gameObject);
        }
        int slot = 2;
        int count = GameManager.instance.gameData.resultLegend.rw.Length;
        // The step between slots is the x distance from slot 0 to slot 1.
        float add = contentLootReward.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition.x
            - contentLootReward.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x;
        // Clones slot 1 until there is one slot per entry of rw; slot k is placed at k × step +
        // half of slot 0's width, so with step 120 and width 100 the third slot sits at 290. With
        // two or fewer entries, nothing is cloned.
        while (contentLootReward.transform.childCount < count)
        {
            GameObject instan = GameManager.instance.InstantiateGameObjectUI(contentLootReward.transform.GetChild(1).gameObject);
            instan.transform.SetAsLastSibling();
            instan.GetComponent<RectTransform>().anchoredPosition = new Vector2(slot * add + contentLootReward.transform.GetChild(0).GetComponent<RectTransform>().rect.width / 2, 0);
            slot += 1;
        }

        // The grid gets one step per slot plus a third of a step, and is never narrower than its
        // viewport; for 5 slots at step 120 that is 640.
        contentLootReward.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(
                Mathf.Max(add * count + add / 3
                    , contentLootReward.transform.parent.parent.GetComponent<RectTransform>().rect.width),
                contentLootReward.transform.GetComponent<RectTransform>().sizeDelta.y);

        // Walks one index per CraftMaterial value and reads rw at that index, so rw must have at
        // least as many entries as CraftMaterial has values.
        int len = Enum.GetValues(typeof(CraftMaterial)).Length;
        int[] tmp = GameManager.instance.gameData.resultLegend.rw;
        int shown = 0;
        for (int i = 0; i < len; i++)
        {
            // Only materials with a positive amount take a slot, and they fill slots from the left
            // in material order, so empty materials leave no gap.
            if (tmp[i] > 0)
            {
                contentLootReward.transform.GetChild(shown).gameObject.SetActive(true);
                contentLootReward.transform.GetChild(shown).GetChild(0).GetComponent<MaterialUpgrade>().index = i;
                contentLootReward.transform.GetChild(shown).GetChild(0).GetComponent<MaterialUpgrade>().amountReward = tmp[i];
                contentLootReward.transform.GetChild(shown).GetChild(0).GetComponent<MaterialUpgrade>().notAdd = true;
                contentLootReward.transform.GetChild(shown).GetChild(0).GetComponent<MaterialUpgrade>().FromReward();
                shown += 1;
            }
        }
        // Sizes the grid again to the number of slots actually shown, which can be fewer than rw's
        // length.
        contentLootReward.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(
             Mathf.Max(add * shown + add / 3
                 , contentLootReward.transform.parent.parent.GetComponent<RectTransform>().rect.width),
             contentLootReward.transform.GetComponent<RectTransform>().sizeDelta.y);
    }
    public void Test()
    {
        bonusTennisCoach.gameObject.SetActive(true);
        RewardLegendCoachTrain();
    }
    public void RefillAllTrainPass()
    {

    }
}
