/*
 * Drives the Master Tactician challenge card. It compares the saved count of tactics used in a
 * favourable context with the goal of the current entry in lvls, shows progress and reward on the
 * display object, and lets the player claim gold once the goal is met. The level is read from game
 * data in Start, and claiming raises both the saved level and the local copy. updateNoticing
 * chains UpdateDisplay with ChallengeNoticing so that one call refreshes both. The card is not set
 * up in multiplayer mode and is destroyed once the challenge is marked deactivated.
 */
using System;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;

public class MasterTactician_Challenges : MonoBehaviour
{
    public static MasterTactician_Challenges instance;
    ChallengeType challengeType = ChallengeType.MasterTactician;
    public int level;
    public GameObject display;
    public MasterTactician[] lvls;
    public delegate void UpdateNoticing();
    public UpdateNoticing updateNoticing;
    /// <summary>
    /// While this is true, UpdateDisplay returns at once and leaves the card as it is.
    /// </summary>
    public bool isRungingCo;
    string mission;
    void Awake(){
        instance = this;
    }
    public void Start()
    {
		// In multiplayer, Start returns before reading the level or building updateNoticing.
		if (GameManager.instance.gameMode == GameMode.Multiplayer)
		{
			return;
		}
        instance = this;
        level = GameManager.instance.gameData.challengesLevel[(int)challengeType];
        UpdateDisplay();
        updateNoticing = UpdateDisplay;
        updateNoticing += ChallengeNoticing.instance.UpdateNoticing;
        updateNoticing();
    }

    public void UpdateDisplay()
    {
        if (isRungingCo)
        {
            return;
        }
        if (GameManager.instance.gameData.deactiveChallenge[(int)challengeType])
        {
            if (display != null)
            {
                DestroyImmediate(display.gameObject);
            }
            return;
        }
        for (int i = 0; i <= display.transform.childCount - 1; i++)
        {
            display.transform.GetChild(i).gameObject.SetActive(false);
        }
        display.transform.GetChild(0).gameObject.SetActive(false);
        // hide all child, display something when comlete challenge.
        if (level >= lvls.Length)
        {
            //display complete gameobject.
            display.transform.GetChild(11).gameObject.SetActive(true);
            // Past the last level there is no goal to show, so description and reward stay hidden
            // and lvls is never indexed out of range.
            display.transform.GetChild(5).gameObject.SetActive(true);//Title
            display.transform.GetChild(8).gameObject.SetActive(true);//Avatar
            display.transform.GetChild(9).gameObject.SetActive(true);//Mission
            return;
        }

        display.transform.GetChild(5).gameObject.SetActive(true);//Title
        display.transform.GetChild(6).gameObject.SetActive(true);//desc
        display.transform.GetChild(7).gameObject.SetActive(true);//reward
        display.transform.GetChild(8).gameObject.SetActive(true);//Avatar
        display.transform.GetChild(9).gameObject.SetActive(true);//Mission

        display.transform.GetChild(6).GetChild(1).GetComponent<Text>().text =
                GameManager.instance.gameData.challenge.masterTactician.numUsesFavorableContext +
                " / " + lvls[level].numUsesFavorableContext;
        display.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = lvls[level].reward.ToString();
        mission = "Use " + lvls[level].numUsesFavorableContext + " Tactics in a favourable context.";
        display.transform.GetChild(9).GetComponent<Text>().text = mission;
        // Progress is a float ratio. The 1f factor avoids integer division, so 3 uses against a
        // goal of 10 gives 0.3 rather than 0.
        display.GetComponent<PercentOfAccomplishment>().percent =
                GameManager.instance.gameData.challenge.masterTactician.numUsesFavorableContext * 1f / lvls[level].numUsesFavorableContext;

        // Once the goal is reached, the card shows the completed marker in place of the
        // description and moves to the top of its parent.
        if (GameManager.instance.gameData.challenge.masterTactician.numUsesFavorableContext >= lvls[level].numUsesFavorableContext)
        {
            display.transform.GetChild(10).gameObject.SetActive(true);//Mission complete;
            display.transform.GetChild(6).gameObject.SetActive(false);
            display.transform.SetAsFirstSibling();
        }
    }

    public void Claim2()
    {
        SoundController.instance.PlayClaimItems();
        GameManager.instance.gameData.missonsCompleted++;
        EventController2.instance.rewardMisstionPanel.gameObject.SetActive(false);
        EventController2.instance.itemCollected.gameObject.SetActive(false);
        // Turning itemCollected off and then on again restarts it even if it was still showing. It
        // is switched off again after two seconds.
        EventController2.instance.itemCollected.gameObject.SetActive(true);
        EventController.instance.DeactiveObjectAfter(EventController2.instance.itemCollected, 2f);
        // The reward is read before level is incremented, so the gold paid belongs to the level
        // just finished. The saved level and the local field are raised together so they stay in
        // step.
        GameManager.instance.gameData.gold += lvls[level].reward;
        GameManager.instance.gameData.waitToCollectChallenge[(int)challengeType] = false;
        GameManager.instance.gameData.challengesLevel[(int)challengeType] += 1;
        level++;
        EventController.instance.UpdateGoldCash();
        updateNoticing();
    }

    public void ToCollect()
    {
        // With all levels done, collecting marks the challenge deactivated and refreshes, which
        // destroys the card.
        if (level >= lvls.Length)
        {
            GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
            UpdateDisplay();
            return;
        }
        if (GameManager.instance.gameData.challenge.masterTactician.numUsesFavorableContext >= lvls[level].numUsesFavorableContext)
        {
            EventController2.instance.rewardMisstionPanel.gameObject.SetActive(true);
            EventController2.instance.contentSpecialRewardMission.gameObject.SetActive(false);
            EventController2.instance.contentNormalRewardMission.gameObject.SetActive(true);
            EventController2.instance.missionTxt.text = mission;
            EventController2.instance.contentNormalRewardMission.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x " + lvls[level].reward;
            // The claim button's Button component is replaced rather than reused. Listeners added
            // by earlier panels go away with the old component, so only Claim2 runs on click.
            if (EventController2.instance.claimBttn.GetComponent<Button>() != null)
            {
                DestroyImmediate(EventController2.instance.claimBttn.GetComponent<Button>());
            }
            EventController2.instance.claimBttn.AddComponent<Button>();
            EventController2.instance.claimBttn.GetComponent<Button>().onClick.AddListener(() => { Claim2(); });
        }
    }
}

[Serializable]
public class MasterTactician
{
    public int numUsesFavorableContext;
    public int reward;
}
