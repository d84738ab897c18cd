/*
 * Drives a set of menu screens: tab bars for the shop, inventory, inbox, stats, rankings,
 * settings, chat and club, plus a vote panel, a quit dialog, an out-of-currency prompt and a hint
 * card for the locked tactic closest to unlocking. Most methods follow one pattern: hide every
 * panel and every tab's child 1 marker, then show only the one picked by an index argument or by a
 * value kept in GameManager or EventController2. State is read from GameManager.instance,
 * Generation.instance, EventController and EventController2, and a few settings are written back
 * into GameManager's game data, which some paths then save. Awake sets the static instance, and
 * Start picks the default club tabs and fills the version and account labels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;


public class EventController3 : MonoBehaviour {

	/// <summary>
	/// Static handle to this component, assigned in Awake; if more than one copy wakes, the last
	/// one to run Awake is the one kept.
	/// </summary>
	public static EventController3 instance;

	/// <summary>
	/// Shown with buildGame in the version label that Start builds.
	/// </summary>
	public string versionGame;
	public int buildGame;


    #region Play Panel
    public GameObject b1Train, b2Train, b3Train, b1DeskTT, b2DeskTT, b3DeskTT, popUpTrainYes, popUpTrainNo;

	#endregion

	#region rank button
    public GameObject playBttn, clubBttn;
    public GameObject contentBttns;
    public GameObject playBttnLL, clubBttnLL;
    public GameObject contentBttnsLL;
    public GameObject playBttnLLLW, clubBttnLLLW;
    public GameObject contentBttnsLLLW;
    public GameObject desk1Bttn, desk2Bttn, desk3Bttn, desk1BttnVS, desk2BttnVS, desk3BttnVS;
    #endregion

    #region Match Details Panel
    public GameObject statsBttn, pbpBttns, contentBttnPbp;
    #endregion

    #region Career/Arena Stats
    public GameObject singleCareerStat, doubleCareerStat, otherCareerStat, panelSingleCareer, panelDoubleCareer, panelOtherCareer;
    public GameObject singleArenaStat, doubleArenaStat, otherArenaStat, panelSingleArena, panelDoubleArena, panelOtherArena, allArena, singleArena, doubleArena, clubwArena, legendCoachArena;
    public Text nextPass1, nextPass2, nextPass3;
	#endregion

	#region Tactic Bttns
	public GameObject s1, s2, s3, s4, s5, s6, s7;
	#endregion

	#region Powers and Items UI
	public GameObject allPWBttn, craftPWBttn, upgradePWBttn, allPwPanel, craftPwPanel, upgradePwPanel;
	#endregion

	#region shop and private store
	public GameObject goldShopBttn, cashShopBttn, energyShopBttn, pwItemsShopBttn, goldPanel, vipPanel, cashPanel, eneryPanel, pwItemPanel;
	public GameObject multiply1, multiply10, multiply100;
	public GameObject multiply1Donate, multiply10Donate, multiply100Donate;
	#endregion

	#region Cups, Inbox, Quitting Panel
	public GameObject cupWorldTourWonPanel, inboxPanel, msgInbox, socialInbox, msgPanel, socialPanel;
	public GameObject quitGamePanel;
	#endregion

	#region Avatar Panel
	public GameObject avatarPanel, contentAvatar, avatarProfile;
	#endregion

	#region Out of Energy/Gold/Experience
	public GameObject outOfCurrency;
	/// <summary>
	/// Index passed to the last OfOut call; OpenShopWith reuses it as the shop tab index, so 0
	/// opens the gold tab and 1 the cash tab.
	/// </summary>
	public int outOf;
	#endregion

	//UI training inshop for ios
	public Text trainingPassShopTxt;
	public Image cup1, cup2;

	// Club buttons 
	public GameObject clanWarMaintain, clanActive;
	public GameObject mostUnlockable, cupsInProfile;
	public GameObject buttonUpdateMessageInter, buttonUpdateMessageClub;
	public Sprite spriteMssg1, spriteMssg2;
	public Sprite duringFinalSet, duringTieBreak, onClayCourt, onGrassCourt, onHardCourt, onIndoorCourt, opponentRatingDecreased, opponentRatingIncreased, ratingDecreased, ratingIncreased, duringFinalSetAndLosing;
    // chat
    public GameObject chatInterBttn, chatClubBttn;

	// Setting button option
    public GameObject setting, support, about;
    public GameObject settingPanel, supportPanel, aboutPanel;
    public GameObject signInFacebookAvt, avt0, signInFacebookAvtSetting; public Text signToFacebook; public Sprite clanIcon;

    public GameObject panel1, panel2, panel3;
    public GameObject panelInter;
    /// <summary>
    /// Count shown on the badge of each of panel1, panel2 and panel3 by UpdateNewMsg; zero or less
    /// hides the badges.
    /// </summary>
    public int newMsg;
    public Sprite small, medium, large;
    public GameObject goldVip;
    public ScrollRectSnap_CS worldTourScrollRect;
    public Sprite anonymousIcon, mtp, wtp;
    public GameObject dragCard, dragPowerItem, dragCard2, report;

    /// <summary>
    /// HTML color strings read by RatingColor, which indexes entries 0 to 6, so the array needs at
    /// least seven entries.
    /// </summary>
    public string[] colorCode;

    public GameObject buttonJoin, buttonCreate;
    public GameObject bttn1, bttn2, bttn3, bttn4, bttn5;
    public Text account, version;
    public GameObject tmpMsgParent, loadMSG;
    public GameObject buttonLeague;
    public Text playerProfileTxt;

    public Sprite cash, gold, energy;
    public GameObject tutoChat;
    #region Vote Star Panel

    /// <summary>
    /// Resets the vote dialog: only the star row is shown, the follow-up panels and the confirm
    /// button stay hidden, and every star is dimmed to 0.3 alpha.
    /// </summary>
    public void InitVotePanel()
    {
        votePanel.gameObject.SetActive(true);
        sendRespondPanel.gameObject.SetActive(false);
        rateOnStorePanel.gameObject.SetActive(false);
        rateNowButton.gameObject.SetActive(false);

        // Each child of buttonVotes must carry a CanvasGroup, or GetComponent returns null and the
        // alpha write throws.
        foreach(Transform button in buttonVotes.transform)
        {
            button.GetComponent<CanvasGroup>().alpha = 0.3f;
        }
    }

    /// <summary>
    /// i is the child index of the pressed star in buttonVotes; it is stored in rateStar and
    /// decides which panel RateNowPress opens.
    /// </summary>
    public void StarPress(int i)
    {
        rateNowButton.gameObject.SetActive(true);
        SoundController.instance.PlayPos();
        rateStar = i;
        // All stars are dimmed first (0.24 here, not the 0.3 used by InitVotePanel) so that only
        // the pressed one ends up at full alpha.
        foreach (Transform button in buttonVotes.transform)
        {
            button.GetComponent<CanvasGroup>().alpha = 0.24f;
        }
        buttonVotes.transform.GetChild(i).GetComponent<CanvasGroup>().alpha = 1f;
    }

    /// <summary>
    /// Low ratings go to the feedback panel and higher ones to the store panel; with rateStar as a
    /// child index, 0 to 2 take the first path and 3 and up the second.
    /// </summary>
    public void RateNowPress()
    {
        if (rateStar <= 2) sendRespondPanel.gameObject.SetActive(true);
        else rateOnStorePanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Closes the whole vote flow by hiding the vote, feedback and store panels together.
    /// </summary>
    public void SendRespone()
    {
        sendRespondPanel.gameObject.SetActive(false);
        votePanel.gameObject.SetActive(false);
        rateOnStorePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the store listing through Application.OpenURL, closes the vote flow and sets vote5Star
    /// in the game data; nothing is saved here, so the flag persists only when a later save runs.
    /// </summary>
    public void RateOnStore()
    {
        Application.OpenURL("market://details?id=com.fensavo.tennismanager");
        sendRespondPanel.gameObject.SetActive(false);
        votePanel.gameObject.SetActive(false);
        rateOnStorePanel.gameObject.SetActive(false);
        GameManager.instance.gameData.vote5Star = true;
    }
    #endregion

    #region   tour league
    /// <summary>
    /// Open during the first 15 minutes of every UTC hour divisible by 3 (0, 3, 6, ... 21); for
    /// example 06:10 UTC returns true, while 06:15 and 07:10 return false.
    /// </summary>
    public bool isOpenChampionLeague()
    {
        if (System.DateTime.UtcNow.Hour % 3 == 0)
        {
            if (System.DateTime.UtcNow.Minute < 15) return true;
        }
        return false;
    }

    public string CooldownLeague()
    {
        // Whole hours left until the next hour divisible by 3, minus one because the partial
        // current hour is counted in min; at 07:20 UTC this gives 3 - 1 - 1 = 1.
        int hour = (3 - System.DateTime.UtcNow.Hour % 3) - 1;
        // Minutes left in the current hour; at 07:20 this is 40, so the result is "1h 40m", which
        // reaches 09:00.
        int min = 60 - System.DateTime.UtcNow.Minute;
        return hour.ToString() + "h " + min.ToString() + "m";
    } 
    
    /// <summary>
    /// Minutes left in the open 15-minute window; at 06:10 UTC it returns "5m". The result is only
    /// meaningful while isOpenChampionLeague is true.
    /// </summary>
    public string CooldownLeague2()
    {
        int min = 15 - System.DateTime.UtcNow.Minute;
        return min.ToString() + "m";
    }
    #endregion


    /// <summary>
    /// Marks the club tab i, from 0 to 4 for bttn1 to bttn5; any other value leaves all five
    /// markers hidden.
    /// </summary>
    public void UpdateButtonClub(int i)
    {
        bttn1.transform.GetChild(1).gameObject.SetActive(false);
        bttn2.transform.GetChild(1).gameObject.SetActive(false);
        bttn3.transform.GetChild(1).gameObject.SetActive(false);
        bttn4.transform.GetChild(1).gameObject.SetActive(false);
        bttn5.transform.GetChild(1).gameObject.SetActive(false);

        if (i == 0)
        {
            bttn1.transform.GetChild(1).gameObject.SetActive(true);
        }
        else if (i == 1)
        {
            bttn2.transform.GetChild(1).gameObject.SetActive(true);
        }
        else if (i == 2)
        {
            bttn3.transform.GetChild(1).gameObject.SetActive(true);
        }
        else if (i == 3)
        {
            bttn4.transform.GetChild(1).gameObject.SetActive(true);
        }
        else if (i == 4)
        {
            bttn5.transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Marks join for 0 and create for every other value, so one of the two markers is always
    /// shown.
    /// </summary>
    public void UpdateButtonsNotInClan(int i)
    {
        buttonJoin.transform.GetChild(1).gameObject.SetActive(false);
        buttonCreate.transform.GetChild(1).gameObject.SetActive(false);

        if (i == 0) buttonJoin.transform.GetChild(1).gameObject.SetActive(true);
        else buttonCreate.transform.GetChild(1).gameObject.SetActive(true);
    }
    /// <summary>
    /// Picks a color band from rating / 10 with integer division: below 40, 60, 100, 120, 150 and
    /// 180 map to colorCode 0 to 5, and anything higher maps to 6. For example 455 gives 45, which
    /// lands in band 1; negative ratings fall into band 0.
    /// </summary>
    public Color RatingColor(int rating)
    {
        Color color = Color.white;
        if(rating/10 <40)
            ColorUtility.TryParseHtmlString(colorCode[0], out color);
        else if(rating/10 < 60)
            ColorUtility.TryParseHtmlString(colorCode[1], out color);
        else if(rating/10 < 100)
            ColorUtility.TryParseHtmlString(colorCode[2], out color);
        else if(rating/10 < 120)
            ColorUtility.TryParseHtmlString(colorCode[3], out color);
        else if(rating/10 < 150)
            ColorUtility.TryParseHtmlString(colorCode[4], out color);
        else if(rating/10 < 180)
            ColorUtility.TryParseHtmlString(colorCode[5], out color);
        else
            ColorUtility.TryParseHtmlString(colorCode[6], out color);
        // Every branch passes color as the out argument, so the white starting value is always
        // replaced by what TryParseHtmlString assigns.
        return color;
    }
    public void MoreMessage(long z)
    {
    }
    /// <summary>
    /// Child 3 of each panel is the new-message badge and its child 0 holds the count text; all
    /// three panels are kept in step.
    /// </summary>
    public void UpdateNewMsg()
    {
        if(newMsg > 0)
        {
            panel1.transform.GetChild(3).gameObject.SetActive(true);
            panel2.transform.GetChild(3).gameObject.SetActive(true);
            panel3.transform.GetChild(3).gameObject.SetActive(true);
            panel1.transform.GetChild(3).transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = newMsg.ToString();
            panel2.transform.GetChild(3).transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = newMsg.ToString();
            panel3.transform.GetChild(3).transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = newMsg.ToString();
        }
        else
        {
            panel1.transform.GetChild(3).gameObject.SetActive(false);
            panel2.transform.GetChild(3).gameObject.SetActive(false);
            panel3.transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Follows a fixed child path inside EventController2's chat room chooser and takes the child
    /// at the saved languageChat index, so that hierarchy and the language order must match; the
    /// sprite comes from that entry's child 1 Image.
    /// </summary>
    public Sprite chatSprite()
    {
        return EventController2.instance.chooseChatRoomPanel.transform.GetChild(0).GetChild(6).GetChild(0).GetChild
            (0).GetChild(GameManager.instance.gameData.languageChat).GetChild(1).GetComponent<Image>().sprite;
    }

	/// <summary>
	/// With the login service initialised, the sign-in prompts are shown only while not logged in
	/// and the label shows the current state; the main menu avatar is refreshed in both states.
	/// </summary>
	public void UpdateLoginFacebook()
	{
        if (GameManager.instance.initFacebook)
        {
            if (!GameManager.instance.gameData.LoggedWithFacebook)
            {
                signInFacebookAvt.gameObject.SetActive(true);
                signInFacebookAvtSetting.gameObject.SetActive(true);
                signToFacebook.text = "Signed out to facebook";
            }
            else
            {
                signInFacebookAvt.gameObject.SetActive(false);
                signInFacebookAvtSetting.gameObject.SetActive(false);
                signToFacebook.text = "Signed in to facebook";

            }
            EventController.instance.UpdateAvatarMainMenu();
        }
        else
        {
            // Without initialisation the prompts and the status label are hidden, together with
            // the sibling placed just before signInFacebookAvtSetting under the same parent.
            EventController.instance.UpdateAvatarMainMenu();
            signInFacebookAvt.gameObject.SetActive(false);
            signInFacebookAvtSetting.gameObject.SetActive(false);
            signToFacebook.gameObject.SetActive(false);
            signInFacebookAvtSetting.transform.parent.GetChild(signInFacebookAvtSetting.transform.GetSiblingIndex()-1).gameObject.SetActive(false);
        }
	}
    public void UpdatePanelOption()
    {
        // The toggles show the saved flags (after a restart too). The sound system already runs
        // with them, so it is not restarted here.
        EventController2.instance.onSFX.gameObject.SetActive(GameManager.instance.gameData.sfx);
        EventController2.instance.offSFX.gameObject.SetActive(!GameManager.instance.gameData.sfx);
        EventController2.instance.onMusic.gameObject.SetActive(GameManager.instance.gameData.music);
        EventController2.instance.offMusic.gameObject.SetActive(!GameManager.instance.gameData.music);
        // EventController2 refreshes its push notification toggle from its own state.
        EventController2.instance.UpdatePushnotification();
    }

    /// <summary>
    /// Settings tabs: 0 settings, 1 support, 2 about. Each branch shows its panel and its marker;
    /// any other value leaves all three hidden.
    /// </summary>
    public void UpdateButtonOptions(int i)
	{
        settingPanel.gameObject.SetActive(false);
        supportPanel.gameObject.SetActive(false);
        aboutPanel.gameObject.SetActive(false);
        setting.transform.GetChild(1).gameObject.SetActive(false);
        support.transform.GetChild(1).gameObject.SetActive(false);
        about.transform.GetChild(1).gameObject.SetActive(false);

        if (i == 0)
        {
            setting.transform.GetChild(1).gameObject.SetActive(true);
            settingPanel.gameObject.SetActive(true);
        }
        if (i == 1)
        {
            support.transform.GetChild(1).gameObject.SetActive(true);
            supportPanel.gameObject.SetActive(true);

        }
        if (i == 2)
        {
            about.transform.GetChild(1).gameObject.SetActive(true);
            aboutPanel.gameObject.SetActive(true);
        }
        
    }

    /// <summary>
    /// Marks the international chat tab for 0 and the club chat tab for every other value.
    /// </summary>
    public void UpdateButtonChat(int i)
    {
        chatInterBttn.transform.GetChild(1).gameObject.SetActive(false);
        chatClubBttn.transform.GetChild(1).gameObject.SetActive(false);

        if (i == 0) chatInterBttn.transform.GetChild(1).gameObject.SetActive(true);
        else chatClubBttn.transform.GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Finds the locked tactic with the fewest trainings left and shows it on the mostUnlockable
    /// card, or hides the card when no tactic is locked.
    /// </summary>
    public void CheckForMostUnlockableTactic()
    {
        // trainingLeft is indexed like Generation.instance.tactics and is filled only for locked
        // tactics.
        int[] trainingLeft = new int[Generation.instance.tactics.Length];
        // minTraining holds the index of the best candidate so far, and -1 means none has been
        // found yet.
        int minTraining = -1;

        // The loop runs from the last tactic down to the first. Because the swap below needs a
        // strictly smaller count, ties keep the higher index; for example, if tactics 2 and 5 both
        // need 3, tactic 5 is kept.
        for (int i =  Generation.instance.tactics.Length -1; i>=0;i--)
        {
            if(!GameManager.instance.gameData.unlockedTactic[i])
            {
                int minTrain = 0;

                // The two-requirement branch runs only when both train types are set; otherwise
                // only requirement 1 is counted.
                if(Generation.instance.tactics[i].requireTrain1 != TrainType.None && Generation.instance.tactics[i].requireTrain2 != TrainType.None)
                {
                    int requiredtraining =  Generation.instance.tactics[i].required1TrainLevel;
                    // A stored practise level, minus one, is compared with the required level, and
                    // only a shortfall is added. For example, required 4 with levelPractise 3
                    // gives 3 - 1 = 2, so 2 trainings are added.
                    if (GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[i].requireTrain1] - 1 < 
                       requiredtraining)
                       minTrain += requiredtraining  - (GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[i].requireTrain1] - 1);

                    requiredtraining =  Generation.instance.tactics[i].required2TrainLevel;
                    if (GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[i].requireTrain2] - 1 < 
                       requiredtraining)
                       minTrain += requiredtraining  - (GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[i].requireTrain2] - 1);
                } else
                {
                        // Here the difference is added without the shortfall check used in the
                        // branch above.
                        int requiredtraining =  Generation.instance.tactics[i].required1TrainLevel;
                        minTrain +=  requiredtraining  - (GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[i].requireTrain1] - 1);
                }
                trainingLeft[i] = minTrain;

                // The first locked tactic found is always taken, and a later one replaces it only
                // if its count is strictly lower.
                if(minTraining == -1 || trainingLeft[minTraining] > minTrain)
                    minTraining = i;
            }
        }

        if(minTraining != -1)
        {
            int i = minTraining;
            mostUnlockable.gameObject.SetActive(true);
            // Uses "trains" when the count is above 1 and "train" otherwise.
            mostUnlockable.transform.GetChild(2).GetComponent<UnityEngine.UI.Text>().text = trainingLeft[minTraining] 
                + (trainingLeft[minTraining] > 1 ?  " trains to unlock" : " train to unlock");

            // tmp holds the requirement rows: children 0 and 1 are used for two requirements,
            // child 2 for a single one, and child 3 holds the tactic card at its child 5.
            GameObject tmp = mostUnlockable.transform.GetChild(1).gameObject;

            (tmp.transform.GetChild(3).gameObject.transform.GetChild(5)).GetComponent<TacticCard>().index = i;
            (tmp.transform.GetChild(3).gameObject.transform.GetChild(5)).GetComponent<TacticCard>().type = 10;
            (tmp.transform.GetChild(3).gameObject.transform.GetChild(5)).GetComponent<TacticCard>().GetAvatar();

            // All three rows are hidden first so that no row from an earlier tactic stays visible.
            tmp.transform.GetChild(0).gameObject.SetActive(false);
            tmp.transform.GetChild(1).gameObject.SetActive(false);
            tmp.transform.GetChild(2).gameObject.SetActive(false);

            if(Generation.instance.tactics[i].requireTrain1 != TrainType.None && Generation.instance.tactics[i].requireTrain2 != TrainType.None)
            {
                // Each row's child 0 shows the train type name, child 1 the required level, child
                // 2 the train sprite and child 3 the check mark.
                tmp.transform.GetChild(0).gameObject.SetActive(true);
                tmp.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = Generation.instance.tactics[i].requireTrain1.ToString();
                tmp.transform.GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.Text>().text = "Level " + Generation.instance.tactics[i].required1TrainLevel.ToString();

                int requiredtraining = Generation.instance.tactics[i].required1TrainLevel;
                // The met test uses the same rule as the count (level minus one compared with the
                // required level), so the check marks agree with the number shown.
                if (GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[i].requireTrain1] - 1 >= 
                    requiredtraining)
                {
                    tmp.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = EventController.instance.okBg;
                    tmp.transform.GetChild(0).GetChild(3).GetComponent<UnityEngine.UI.Image>().sprite = EventController.instance.okCheckMark;
                }
                else
                {
                    tmp.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = EventController.instance.notOkBg;
                    tmp.transform.GetChild(0).GetChild(3).GetComponent<UnityEngine.UI.Image>().sprite = EventController.instance.notOKCheckMark;
                }

                tmp.transform.GetChild(1).gameObject.SetActive(true);
                tmp.transform.GetChild(1).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = Generation.instance.tactics[i].requireTrain2.ToString();
                tmp.transform.GetChild(1).GetChild(1).GetComponent<UnityEngine.UI.Text>().text = "Level " + Generation.instance.tactics[i].required2TrainLevel.ToString();
                
                requiredtraining = Generation.instance.tactics[i].required2TrainLevel;
                if (GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[i].requireTrain2] - 1 >= 
                    requiredtraining)
                {
                    tmp.transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().sprite = EventController.instance.okBg;
                    tmp.transform.GetChild(1).GetChild(3).GetComponent<UnityEngine.UI.Image>().sprite = EventController.instance.okCheckMark;
                }
                else
                {
                    tmp.transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().sprite = EventController.instance.notOkBg;
                    tmp.transform.GetChild(1).GetChild(3).GetComponent<UnityEngine.UI.Image>().sprite = EventController.instance.notOKCheckMark;
                }
                tmp.transform.GetChild(0).GetChild(2).GetComponent<UnityEngine.UI.Image>().sprite = Generation.instance.spriteTrain[(int)Generation.instance.tactics[i].requireTrain1];
                tmp.transform.GetChild(1).GetChild(2).GetComponent<UnityEngine.UI.Image>().sprite = Generation.instance.spriteTrain[(int)Generation.instance.tactics[i].requireTrain2];
            } else
            {
                // A single requirement uses row 2, styled like the rows above.
                tmp.transform.GetChild(2).gameObject.SetActive(true);
                tmp.transform.GetChild(2).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = Generation.instance.tactics[i].requireTrain1.ToString();
                tmp.transform.GetChild(2).GetChild(1).GetComponent<UnityEngine.UI.Text>().text = "Level " + Generation.instance.tactics[i].required1TrainLevel.ToString();
                int requiredtraining = Generation.instance.tactics[i].required1TrainLevel;
                if (GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[i].requireTrain1] - 1 >= 
                    requiredtraining)
                {
                    tmp.transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().sprite = EventController.instance.okBg;
                    tmp.transform.GetChild(2).GetChild(3).GetComponent<UnityEngine.UI.Image>().sprite = EventController.instance.okCheckMark;
                }
                else
                {
                    tmp.transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().sprite = EventController.instance.notOkBg;
                    tmp.transform.GetChild(2).GetChild(3).GetComponent<UnityEngine.UI.Image>().sprite = EventController.instance.notOKCheckMark;
                }
                tmp.transform.GetChild(2).GetChild(2).GetComponent<UnityEngine.UI.Image>().sprite = Generation.instance.spriteTrain[(int)Generation.instance.tactics[i].requireTrain1];
            }
        } else
        {
            // No locked tactic is left, so the hint card is hidden.
            mostUnlockable.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Both cup images load "cup/" plus the tournament type's enum value plus one from Resources,
    /// so type 0 maps to "cup/1".
    /// </summary>
    public void UpdateCupsOfTournament()
    {
        cup1.sprite = Resources.Load<Sprite>("cup/" + ((int)GameManager.instance.gameData.tournament.type + 1).ToString());
        cup2.sprite = Resources.Load<Sprite>("cup/" + ((int)GameManager.instance.gameData.tournament.type + 1).ToString());
    }

	#region OutOfCurrency

	/// <summary>
	/// Shows the out-of-currency popup with only child i visible (0 or 1) and remembers i in outOf
	/// for OpenShopWith.
	/// </summary>
	public void OfOut(int i)
	{
        SoundController.instance.PlayOutOff();
        outOf = i;
		outOfCurrency.transform.transform.GetChild(0).gameObject.SetActive(false);
		outOfCurrency.transform.transform.GetChild(1).gameObject.SetActive(false);
		outOfCurrency.transform.transform.GetChild(i).gameObject.SetActive(true);

        outOfCurrency.gameObject.SetActive(true);
	}

	/// <summary>
	/// Closes the popup, opens the shop, then selects the shop tab given by outOf; the tab is
	/// chosen after OpenShop has run.
	/// </summary>
	public void OpenShopWith()
	{
		outOfCurrency.gameObject.SetActive(false);
		EventController.instance.OpenShop();
		UpdateShopPress(outOf);
	}

    #endregion

    public void ConfirmBuyAvatar()
    {

    }

    /// <summary>
    /// Calls Start on every AvatarIcon under contentAvatar directly, so each icon runs its setup
    /// again with the current data.
    /// </summary>
    public void UpdateAllAvatar()
    {
        for (int i = 0; i < contentAvatar.transform.childCount; i++)
        {
            contentAvatar.transform.GetChild(i).GetComponent<AvatarIcon>().Start();
        }
    }

    /// <summary>
    /// The club avatar is updated and the game data saved before the panel closes, so the choice is
    /// kept even if the app is quit from here.
    /// </summary>
    public void DeactiveAvatarPanel()
    {
        GameManager.instance.UpdateMyAvatarClub();
        GameManager.instance.SaveGameData();
        avatarPanel.gameObject.SetActive(false);
    }

    public void ActiveAvatarPanel()
    {
        avatarPanel.gameObject.SetActive(true);

    }


    /// <summary>
    /// Pauses the game with a time scale of 0 and cancels any pending match request before showing
    /// the quit dialog; DeactiveQuitPanel restores the time scale.
    /// </summary>
    public void ActiveQuitPanel()
    {
        Time.timeScale = 0;
        if (GameManager.instance.iCreatedMatchFriendly || GameManager.instance.isLookingForMatchInClub)
        {
            // A friendly match this player created is cancelled unless its status is 2; the
            // request is deleted, both flags cleared and the entry removed from matchesClub.
            if (GameManager.instance.iCreatedMatchFriendly)
            {
                if (GameManager.instance.tmpMsgMatch.sts != 2)
                {
                    GameManager.instance.DeleteMatchRequest();
                    GameManager.instance.isLookingForMatchInClub = false;
                    GameManager.instance.iCreatedMatchFriendly = false;
                    GameManager.instance.gameData.matchesClub.Remove(GameManager.instance.tmpMsgMatch);
                }
            }
            else
            {
                // While looking for a club match, status 1 also leaves the Photon room and clears
                // the team match flag before the same cleanup; status 0 gets only the cleanup, and
                // any other status is left as it is.
                if (GameManager.instance.tmpMsgMatch.sts == 1)
                {
                    PhotonNetwork.LeaveRoom(true);
                    MultiplayerManager.instance.isTeamMatch = false;
                    GameManager.instance.DeleteMatchRequest();
                    GameManager.instance.isLookingForMatchInClub = false;
                    GameManager.instance.iCreatedMatchFriendly = false;
                    GameManager.instance.gameData.matchesClub.Remove(GameManager.instance.tmpMsgMatch);
                }
                else if (GameManager.instance.tmpMsgMatch.sts == 0)
                {
                    GameManager.instance.DeleteMatchRequest();
                    GameManager.instance.isLookingForMatchInClub = false;
                    GameManager.instance.iCreatedMatchFriendly = false;
                    GameManager.instance.gameData.matchesClub.Remove(GameManager.instance.tmpMsgMatch);
                }
            }
        }

        // Marks the first run as done, ends the tutorial and stores the current UTC time as a file
        // time (100-nanosecond ticks) in previousLoginTime, then saves, all before the dialog
        // appears.
        PlayerPrefs.SetInt("FirstTime", 1);

        GameManager.instance.gameData.isTutorial = false;
        GameManager.instance.gameData.previousLoginTime = System.DateTime.UtcNow.ToFileTimeUtc();
        GameManager.instance.SaveGameData();
        quitGamePanel.gameObject.SetActive(true);

        Debug.Log("active panel");
    }


    /// <summary>
    /// Resumes the game by setting the time scale back to 1, undoing ActiveQuitPanel.
    /// </summary>
    public void DeactiveQuitPanel()
    {
        Time.timeScale = 1;
        quitGamePanel.gameObject.SetActive(false);
    }

    public void QuitTheGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Inbox tabs: 0 messages, 1 social; any other value hides both panels.
    /// </summary>
    public void UpdateInboxButton(int i)
    {
        msgInbox.transform.GetChild(1).gameObject.SetActive(false);
        socialInbox.transform.GetChild(1).gameObject.SetActive(false);
        msgPanel.gameObject.SetActive(false);
        socialPanel.gameObject.SetActive(false);

        if (i == 0)
        {
            msgInbox.transform.GetChild(1).gameObject.SetActive(true);
            msgPanel.gameObject.SetActive(true);
        }
        if (i == 1)
        {
            socialInbox.transform.GetChild(1).gameObject.SetActive(true);
            socialPanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Opening the inbox always starts on the messages tab.
    /// </summary>
    public void InboxPress()
    {
        inboxPanel.gameObject.SetActive(true);

        UpdateInboxButton(0);
    }

    public void DeactiveInbox()
    {
        inboxPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the panel and appends its close method to GameManager's action list, so the panel can
    /// be closed from there.
    /// </summary>
    public void CupWorldTourWonPress()
    {
        cupWorldTourWonPanel.gameObject.SetActive(true);
        GameManager.instance.actions.AddLast(DeactiveCupWorldTourWon);
    }

    /// <summary>
    /// Removes the first entry equal to this method's delegate, which matches what
    /// CupWorldTourWonPress added, so each open and close pair leaves the list as it was.
    /// </summary>
    public void DeactiveCupWorldTourWon()
    {
        GameManager.instance.actions.Remove(DeactiveCupWorldTourWon);
        cupWorldTourWonPanel.gameObject.SetActive(false);
    }

    #region ShopPanel

    /// <summary>
    /// Stores the buy multiplier in GameManager and marks the matching button; only 1, 10 and 100
    /// have markers, and other values are still stored.
    /// </summary>
    public void UpdateMultiply(int i)
    {
        GameManager.instance.multiply = i;
        multiply1.transform.GetChild(1).gameObject.SetActive(false);
        multiply10.transform.GetChild(1).gameObject.SetActive(false);
        multiply100.transform.GetChild(1).gameObject.SetActive(false);
        if (GameManager.instance.multiply == 1) multiply1.transform.GetChild(1).gameObject.SetActive(true);
        else if (GameManager.instance.multiply == 10) multiply10.transform.GetChild(1).gameObject.SetActive(true);
        else if (GameManager.instance.multiply == 100) multiply100.transform.GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Same as UpdateMultiply but for the donate buttons; both write the same GameManager.multiply.
    /// </summary>
    public void UpdateMultiplyDonate(int i)
    {
        GameManager.instance.multiply = i;
        multiply1Donate.transform.GetChild(1).gameObject.SetActive(false);
        multiply10Donate.transform.GetChild(1).gameObject.SetActive(false);
        multiply100Donate.transform.GetChild(1).gameObject.SetActive(false);
        if (GameManager.instance.multiply == 1) multiply1Donate.transform.GetChild(1).gameObject.SetActive(true);
        else if (GameManager.instance.multiply == 10) multiply10Donate.transform.GetChild(1).gameObject.SetActive(true);
        else if (GameManager.instance.multiply == 100) multiply100Donate.transform.GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// UpdateShopPress hides vipPanel along with the other panels, so the VIP panel must be shown
    /// after that call, not before.
    /// </summary>
    public void VipPress()
    {
        UpdateShopPress(0);
        vipPanel.gameObject.SetActive(true);
    }
    /// <summary>
    /// Shop tabs: 0 gold, 1 cash, 2 energy, 3 power items. The VIP panel is hidden here on every
    /// call, and only VipPress shows it.
    /// </summary>
    public void UpdateShopPress(int i)
    {
        goldShopBttn.transform.GetChild(1).gameObject.SetActive(false);
        cashShopBttn.transform.GetChild(1).gameObject.SetActive(false);
        energyShopBttn.transform.GetChild(1).gameObject.SetActive(false);
        pwItemsShopBttn.transform.GetChild(1).gameObject.SetActive(false);

        goldPanel.gameObject.SetActive(false);
        vipPanel.gameObject.SetActive(false);
        cashPanel.gameObject.SetActive(false);
        eneryPanel.gameObject.SetActive(false);
        pwItemPanel.gameObject.SetActive(false);

        if (i == 0)
        {
            goldShopBttn.transform.GetChild(1).gameObject.SetActive(true);
            goldPanel.gameObject.SetActive(true);
        }
        else if (i == 1)
        {
            cashShopBttn.transform.GetChild(1).gameObject.SetActive(true);
            cashPanel.gameObject.SetActive(true);
        }
        else if (i == 2)
        {
            energyShopBttn.transform.GetChild(1).gameObject.SetActive(true);
            eneryPanel.gameObject.SetActive(true);
        }
        else if (i == 3)
        {
            pwItemsShopBttn.transform.GetChild(1).gameObject.SetActive(true);
            pwItemPanel.gameObject.SetActive(true);
        }
    }

    #endregion

    #region Power and Item

    /// <summary>
    /// Inventory tabs: 0 all, 1 craft, 2 upgrade. Only tab 0 also starts the accessory animations
    /// in GameManager.
    /// </summary>
    public void InventoryBttnPress(int i)
    {
        allPWBttn.transform.GetChild(1).gameObject.SetActive(false);
        craftPWBttn.transform.GetChild(1).gameObject.SetActive(false);
        upgradePWBttn.transform.GetChild(1).gameObject.SetActive(false);

        allPwPanel.gameObject.SetActive(false);
        craftPwPanel.gameObject.SetActive(false);
        upgradePwPanel.gameObject.SetActive(false);

        if (i == 0)
        {
            allPWBttn.transform.GetChild(1).gameObject.SetActive(true);
            allPwPanel.gameObject.SetActive(true);

            GameManager.instance.AnimateAllAccessory();
            GameManager.instance.AnimateMainAccessories();


        }
        else if (i == 1)
        {
            craftPWBttn.transform.GetChild(1).gameObject.SetActive(true);
            craftPwPanel.gameObject.SetActive(true);

        }
        else if (i == 2)
        {
            upgradePWBttn.transform.GetChild(1).gameObject.SetActive(true);
            upgradePwPanel.gameObject.SetActive(true);

        }
    }
    #endregion

    /// <summary>
    /// The fields s1 to s7 are selected by 1-based values 1 to 7, unlike the 0-based tabs
    /// elsewhere; 0 or any other value leaves all seven markers hidden.
    /// </summary>
    public void UpdateTacticStarBttn(int i)
    {
        s1.transform.GetChild(1).gameObject.SetActive(false); s2.transform.GetChild(1).gameObject.SetActive(false);
        s3.transform.GetChild(1).gameObject.SetActive(false); s4.transform.GetChild(1).gameObject.SetActive(false);
        s5.transform.GetChild(1).gameObject.SetActive(false); s6.transform.GetChild(1).gameObject.SetActive(false);
        s7.transform.GetChild(1).gameObject.SetActive(false); 

        if (i == 1) s1.transform.GetChild(1).gameObject.SetActive(true);
        else if (i == 2) s2.transform.GetChild(1).gameObject.SetActive(true);
        else if (i == 3) s3.transform.GetChild(1).gameObject.SetActive(true);
        else if (i == 4) s4.transform.GetChild(1).gameObject.SetActive(true);
        else if (i == 5) s5.transform.GetChild(1).gameObject.SetActive(true);
        else if (i == 6) s6.transform.GetChild(1).gameObject.SetActive(true);
        else if (i == 7) s7.transform.GetChild(1).gameObject.SetActive(true);

    }

    public GameObject chatSmallPanel, votePanel, buttonVotes, rateNowButton, sendRespondPanel, rateOnStorePanel;
    public int rateStar;

    /// <summary>
    /// Instantiates a new copy of chatSmallPanel through GameManager on every call, parents it
    /// under tutoChat, then shows tutoChat.
    /// </summary>
    public void ActiveChatPress()
    {
        GameManager.instance.InstantiateGameObjectUI(chatSmallPanel).transform.SetParent(tutoChat.transform);
        tutoChat.gameObject.SetActive(true);
    }

    #region Arenar Stat and Career stat
    /// <summary>
    /// i picks the single, double or other arena stats tab (0 to 2). The second marker row is set
    /// independently from EventController2.viewArenaStats: 0 all, 1 single, 2 double, 3 club, 4
    /// legend coach.
    /// </summary>
    public void UpdateBttnArenaStat(int i)
    {
        singleArenaStat.transform.GetChild(1).gameObject.SetActive(false);
        doubleArenaStat.transform.GetChild(1).gameObject.SetActive(false);
        otherArenaStat.transform.GetChild(1).gameObject.SetActive(false);

        panelSingleArena.gameObject.SetActive(false);
        panelDoubleArena.gameObject.SetActive(false);
        panelOtherArena.gameObject.SetActive(false);

        if (i == 0)
        {
            panelSingleArena.gameObject.SetActive(true);
            singleArenaStat.transform.GetChild(1).gameObject.SetActive(true);

        }
        if (i == 1)
        {
            panelDoubleArena.gameObject.SetActive(true);
            doubleArenaStat.transform.GetChild(1).gameObject.SetActive(true);

        }
        if (i == 2)
        {
            panelOtherArena.gameObject.SetActive(true);
            otherArenaStat.transform.GetChild(1).gameObject.SetActive(true);
        }

        allArena.transform.GetChild(1).gameObject.SetActive(false);
        singleArena.transform.GetChild(1).gameObject.SetActive(false);
        doubleArena.transform.GetChild(1).gameObject.SetActive(false);
        clubwArena.transform.GetChild(1).gameObject.SetActive(false);
        legendCoachArena.transform.GetChild(1).gameObject.SetActive(false);

        if (EventController2.instance.viewArenaStats == 0) allArena.transform.GetChild(1).gameObject.SetActive(true);
        else if (EventController2.instance.viewArenaStats == 1) singleArena.transform.GetChild(1).gameObject.SetActive(true);
        else if (EventController2.instance.viewArenaStats == 2) doubleArena.transform.GetChild(1).gameObject.SetActive(true);
        else if (EventController2.instance.viewArenaStats == 3) clubwArena.transform.GetChild(1).gameObject.SetActive(true);
        else if (EventController2.instance.viewArenaStats == 4) legendCoachArena.transform.GetChild(1).gameObject.SetActive(true);
    }


    /// <summary>
    /// Career stats tabs: 0 single, 1 double, 2 other; any other value hides all three panels.
    /// </summary>
    public void UpdateBttnCareerStat(int i)
    {
        singleCareerStat.transform.GetChild(1).gameObject.SetActive(false);
        doubleCareerStat.transform.GetChild(1).gameObject.SetActive(false);
        otherCareerStat.transform.GetChild(1).gameObject.SetActive(false);

        panelSingleCareer.gameObject.SetActive(false);
        panelDoubleCareer.gameObject.SetActive(false);
        panelOtherCareer.gameObject.SetActive(false);

        if (i == 0)
        {
            panelSingleCareer.gameObject.SetActive(true);
            singleCareerStat.transform.GetChild(1).gameObject.SetActive(true);

        }
        if (i == 1)
        {
            panelDoubleCareer.gameObject.SetActive(true);
            doubleCareerStat.transform.GetChild(1).gameObject.SetActive(true);

        }
        if (i == 2)
        {
            panelOtherCareer.gameObject.SetActive(true);
            otherCareerStat.transform.GetChild(1).gameObject.SetActive(true);
        }
    }
    #endregion
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// isViewDetail equal to 1 marks the stats button, and any other value marks the point-by-point
    /// button.
    /// </summary>
    public void UpdateDetailsBttns()
    {
        statsBttn.transform.GetChild(1).gameObject.SetActive(false);
        pbpBttns.transform.GetChild(1).gameObject.SetActive(false);
        if (EventController2.instance.isViewDetail == 1) statsBttn.transform.GetChild(1).gameObject.SetActive(true);
        else pbpBttns.transform.GetChild(1).gameObject.SetActive(true);
        
        // Every set button is cleared first, then the one at currentSetView is marked, which needs
        // currentSetView to be below the child count.
        for (int i = 0; i < contentBttnPbp.transform.childCount; i++) contentBttnPbp.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
        contentBttnPbp.transform.GetChild(EventController2.instance.currentSetView).GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// nrDesk 1 to 3 marks the same desk on both the normal and the VS button sets; any other value
    /// leaves all six unmarked.
    /// </summary>
    public void UpdateButtonsDesk()
    {
        desk1Bttn.transform.GetChild(1).gameObject.SetActive(false);
        desk2Bttn.transform.GetChild(1).gameObject.SetActive(false);
        desk3Bttn.transform.GetChild(1).gameObject.SetActive(false);
        desk1BttnVS.transform.GetChild(1).gameObject.SetActive(false);
        desk2BttnVS.transform.GetChild(1).gameObject.SetActive(false);
        desk3BttnVS.transform.GetChild(1).gameObject.SetActive(false);

        if (GameManager.instance.gameData.nrDesk == 1)
        {
            desk1Bttn.transform.GetChild(1).gameObject.SetActive(true);
            desk1BttnVS.transform.GetChild(1).gameObject.SetActive(true);
        }
        if (GameManager.instance.gameData.nrDesk == 2)
        {
            desk2Bttn.transform.GetChild(1).gameObject.SetActive(true);
            desk2BttnVS.transform.GetChild(1).gameObject.SetActive(true);
        }
        if (GameManager.instance.gameData.nrDesk == 3)
        {
            desk3Bttn.transform.GetChild(1).gameObject.SetActive(true);
            desk3BttnVS.transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Clears the seven filter buttons under contentBttns, marks playBttn or clubBttn from
    /// isShowRankMe, then marks the filter at showWhich, which must be 0 to 6.
    /// </summary>
    public void UpdatellRankButtons()
    {
        playBttn.transform.GetChild(1).gameObject.SetActive(false);
        clubBttn.transform.GetChild(1).gameObject.SetActive(false);
        contentBttns.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        contentBttns.transform.GetChild(1).GetChild(1).gameObject.SetActive(false); contentBttns.transform.GetChild(2).GetChild(1).gameObject.SetActive(false);
        contentBttns.transform.GetChild(3).GetChild(1).gameObject.SetActive(false); contentBttns.transform.GetChild(4).GetChild(1).gameObject.SetActive(false);
        contentBttns.transform.GetChild(5).GetChild(1).gameObject.SetActive(false); contentBttns.transform.GetChild(6).GetChild(1).gameObject.SetActive(false);

        if (GameManager.instance.isShowRankMe) playBttn.transform.GetChild(1).gameObject.SetActive(true);
        else clubBttn.transform.GetChild(1).gameObject.SetActive(true);

        contentBttns.transform.GetChild(GameManager.instance.showWhich).transform.GetChild(1).gameObject.SetActive(true);

    }

    /// <summary>
    /// The same layout as UpdatellRankButtons, driven by the league fields isShowRankLeagueMe and
    /// showWhichLeague.
    /// </summary>
    public void UpdatellRankButtonsLL()
    {
        playBttnLL.transform.GetChild(1).gameObject.SetActive(false);
        clubBttnLL.transform.GetChild(1).gameObject.SetActive(false);
        contentBttnsLL.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        contentBttnsLL.transform.GetChild(1).GetChild(1).gameObject.SetActive(false); contentBttnsLL.transform.GetChild(2).GetChild(1).gameObject.SetActive(false);
        contentBttnsLL.transform.GetChild(3).GetChild(1).gameObject.SetActive(false); contentBttnsLL.transform.GetChild(4).GetChild(1).gameObject.SetActive(false);
        contentBttnsLL.transform.GetChild(5).GetChild(1).gameObject.SetActive(false); contentBttnsLL.transform.GetChild(6).GetChild(1).gameObject.SetActive(false);

        if (GameManager.instance.isShowRankLeagueMe) playBttnLL.transform.GetChild(1).gameObject.SetActive(true);
        else clubBttnLL.transform.GetChild(1).gameObject.SetActive(true);

        contentBttnsLL.transform.GetChild(GameManager.instance.showWhichLeague).transform.GetChild(1).gameObject.SetActive(true);

    }

    /// <summary>
    /// The same layout for last week's league ranking, driven by isShowRankLeagueMeLastWeek and
    /// showWhichLeagueLastWeek.
    /// </summary>
    public void UpdatellRankButtonsLLLW()
    {
        playBttnLLLW.transform.GetChild(1).gameObject.SetActive(false);
        clubBttnLLLW.transform.GetChild(1).gameObject.SetActive(false);
        contentBttnsLLLW.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        contentBttnsLLLW.transform.GetChild(1).GetChild(1).gameObject.SetActive(false); contentBttnsLLLW.transform.GetChild(2).GetChild(1).gameObject.SetActive(false);
        contentBttnsLLLW.transform.GetChild(3).GetChild(1).gameObject.SetActive(false); contentBttnsLLLW.transform.GetChild(4).GetChild(1).gameObject.SetActive(false);
        contentBttnsLLLW.transform.GetChild(5).GetChild(1).gameObject.SetActive(false); contentBttnsLLLW.transform.GetChild(6).GetChild(1).gameObject.SetActive(false);

        if (GameManager.instance.isShowRankLeagueMeLastWeek) playBttnLLLW.transform.GetChild(1).gameObject.SetActive(true);
        else clubBttnLLLW.transform.GetChild(1).gameObject.SetActive(true);

        contentBttnsLLLW.transform.GetChild(GameManager.instance.showWhichLeagueLastWeek).transform.GetChild(1).gameObject.SetActive(true);

    }

    /// <summary>
    /// Flips the saved popUpTrain flag and refreshes its toggle; nothing is saved here.
    /// </summary>
    public void SwitchPopUp()
    {
        GameManager.instance.gameData.popUpTrain = !GameManager.instance.gameData.popUpTrain;
        UpdatePopUpTrain();
    }

    /// <summary>
    /// Only popUpTrainNo is switched, visible while the flag is false; popUpTrainYes is not touched
    /// here.
    /// </summary>
    public void UpdatePopUpTrain()
    {
        if (GameManager.instance.gameData.popUpTrain) popUpTrainNo.gameObject.SetActive(false);
        else popUpTrainNo.gameObject.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        // Starts the club screens on the join tab and the first club tab.
        UpdateButtonsNotInClan(0);
        UpdateButtonClub(0);
        version.text = "Version: " + GameManager.instance.ColorText(GameManager.instance.codeVersion, versionGame) +" Build "+ GameManager.instance.ColorText(GameManager.instance.codeVersion, buildGame.ToString());

        // Drops the first 10 characters of gameID, so the ID must be at least 10 characters long
        // or Substring throws.
        account.text = "Account: " + GameManager.instance.ColorText(GameManager.instance.codeVersion, GameManager.instance.gameData.gameID.Substring(10));
    }

    // Update is called once per frame
    void Update()
    {

    }
}
