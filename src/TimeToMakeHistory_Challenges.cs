/*
 * Runs one tiered challenge whose goal is a number of won official matches. The level stored in
 * game data picks the current tier from lvls, and UpdateDisplay draws that tier's progress, reward
 * and mission. ToCollect opens the shared reward panel once the target is reached. Claim2 pays the
 * tier's gold, advances the level, and refreshes both this display and the challenge badges
 * through updateNoticing. Past the last tier a finished view is shown, and a further ToCollect
 * deactivates the challenge, which destroys the display.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Random = UnityEngine.Random;
public class TimeToMakeHistory_Challenges : MonoBehaviour {
    public static TimeToMakeHistory_Challenges instance;
    public int level;
    public GameObject display;
    public TimeToMakeHistory[] lvls;
    private ChallengeType challengeType;
    public delegate void UpdateNoticing();
    /// <summary>
    /// Built in Start as UpdateDisplay followed by ChallengeNoticing's UpdateNoticing, so one call
    /// refreshes both.
    /// </summary>
    public UpdateNoticing updateNoticing;
    public bool isRungingCo;
    /// <summary>
    /// Written by UpdateDisplay and read by ToCollect for the reward panel. The display must
    /// therefore be drawn for the current level before ToCollect runs.
    /// </summary>
    private string mission;
    void Start() {
        // In multiplayer nothing below runs, so instance, level and updateNoticing stay unset.
        if (GameManager.instance.gameMode == GameMode.Multiplayer) return;
        instance = this;
        level = GameManager.instance.gameData.challengesLevel[(int)challengeType];
        UpdateDisplay();
        updateNoticing = UpdateDisplay;
        updateNoticing += ChallengeNoticing.instance.UpdateNoticing;
        updateNoticing();
    }
    public void UpdateDisplay() {
        if (isRungingCo) return;
        if (GameManager.instance.gameData.deactiveChallenge[(int)challengeType]) {
            if (display != null) DestroyImmediate(display.gameObject);
            return;
        }
        for (int i = 0; i <= display.transform.childCount - 1; i++) {
            display.transform.GetChild(i).gameObject.SetActive(false);
        }
        display.transform.GetChild(0).gameObject.SetActive(false);
        // When the level is past the last tier, children 11, 5, 8 and 9 form the finished view,
        // and no progress, reward or mission text is written.
        if (level >= lvls.Length) {
            display.transform.GetChild(11).gameObject.SetActive(true);
            display.transform.GetChild(5).gameObject.SetActive(true);
            display.transform.GetChild(8).gameObject.SetActive(true);
            display.transform.GetChild(9).gameObject.SetActive(true);
            return;
        }
        display.transform.GetChild(5).gameObject.SetActive(true);
        display.transform.GetChild(0).gameObject.SetActive(false);
        display.transform.GetChild(6).gameObject.SetActive(true);
        display.transform.GetChild(7).gameObject.SetActive(true);
        display.transform.GetChild(8).gameObject.SetActive(true);
        display.transform.GetChild(9).gameObject.SetActive(true);
        // Progress reads wins so far over the tier target; for example, 3 wins against 5 gives "3
        // / 5" and a percent of 0.6.
        display.transform.GetChild(6).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.challenge.timeToMakeHistory.numberWinOfficialMatches + " / " + lvls[level].numberWinOfficialMatches.ToString();
        display.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = lvls[level].reward.ToString();
        mission = "Win " + lvls[level].numberWinOfficialMatches.ToString() + " official matches";
        display.transform.GetChild(9).GetComponent<Text>().text = mission;
        display.GetComponent<PercentOfAccomplishment>().percent = (float)GameManager.instance.gameData.challenge.timeToMakeHistory.numberWinOfficialMatches / (float)lvls[level].numberWinOfficialMatches;
        // Reaching the target swaps the progress entry (child 6) for child 10.
        if (GameManager.instance.gameData.challenge.timeToMakeHistory.numberWinOfficialMatches >= lvls[level].numberWinOfficialMatches) {
            display.transform.GetChild(10).gameObject.SetActive(true);
            display.transform.GetChild(6).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Pays lvls[level].reward before level is incremented, so the reward belongs to the tier just
    /// finished. The stored challenge level and the local field are raised together so they stay
    /// equal.
    /// </summary>
    public void Claim2() {
        SoundController.instance.PlayClaimItems();
        GameManager.instance.gameData.missonsCompleted++;
        EventController2.instance.rewardMisstionPanel.gameObject.SetActive(false);
        // Turned off and on again so the collected notice is freshly activated even if it was
        // still showing; it is then hidden after 2 seconds.
        EventController2.instance.itemCollected.gameObject.SetActive(false);
        EventController2.instance.itemCollected.gameObject.SetActive(true);
        EventController.instance.DeactiveObjectAfter(EventController2.instance.itemCollected, 2f);
        GameManager.instance.gameData.gold += lvls[level].reward;
        GameManager.instance.gameData.waitToCollectChallenge[(int)challengeType] = false;
        GameManager.instance.gameData.challengesLevel[(int)challengeType]++;
        level++;
        EventController.instance.UpdateGoldCash();
        updateNoticing();
    }
    public void ToCollect() {
        // With all tiers done, the challenge is flagged deactivated, and UpdateDisplay then
        // destroys the display object.
        if (level >= lvls.Length) {
            GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
            UpdateDisplay();
            return;
        }

        if (GameManager.instance.gameData.challenge.timeToMakeHistory.numberWinOfficialMatches >= lvls[level].numberWinOfficialMatches) {
            EventController2.instance.rewardMisstionPanel.gameObject.SetActive(true);
            EventController2.instance.contentSpecialRewardMission.gameObject.SetActive(false);
            EventController2.instance.contentNormalRewardMission.gameObject.SetActive(true);
            EventController2.instance.missionTxt.text = mission;
            EventController2.instance.contentNormalRewardMission.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x " + lvls[level].reward;
            // The Button component is destroyed and re-added so that listeners left on the shared
            // claim button by earlier uses are dropped and only this challenge's Claim2 runs.
            if (EventController2.instance.claimBttn.GetComponent<Button>() != null) DestroyImmediate(EventController2.instance.claimBttn.GetComponent<Button>());
            EventController2.instance.claimBttn.AddComponent<Button>();
            EventController2.instance.claimBttn.GetComponent<Button>().onClick.AddListener(() => { Claim2(); });
        }
    }
}

[System.Serializable]
public class TimeToMakeHistory {
    public int numberWinOfficialMatches;
    public int reward;
}
