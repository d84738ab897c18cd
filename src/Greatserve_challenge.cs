/*
 * Runs a single-player challenge card that compares the player's fastest recorded serve with a
 * tiered speed target and pays gold per tier. Start loads the saved tier, draws the card, and
 * builds a delegate that redraws it and refreshes ChallengeNoticing. ToCollect opens the shared
 * reward panel when the record meets the current target and binds the claim button to Claim2.
 * Claim2 pays the gold and advances the tier. There is no Awake, so instance is assigned only in
 * Start after the multiplayer check.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;

/// <summary>
/// Serializable so each tier's speed target and gold reward can be set in the Inspector.
/// </summary>
[System.Serializable]
public class GreatServe
{
    public int fastestServe;
    public int reward;

}
public class GreatServe_Challenge : MonoBehaviour
{
    ChallengeType challengeType = ChallengeType.GreatServe;
    public static GreatServe_Challenge instance;
    [Header("Level")]
    public int level;
    public GameObject display;
    public GreatServe[] lvls;
    public UpdateNoticing updateNoticing;
    public delegate void UpdateNoticing();
    public bool isRungingCo;
    string mission;
    void Start()
    {
        if (GameManager.instance.gameMode == GameMode.Multiplayer)
        {
            return;
        }
        // Assigned only in single-player mode, because the multiplayer branch returns first.
        instance = this;
        level = GameManager.instance.gameData.challengesLevel[(int)challengeType];
        UpdateDisplay();
        updateNoticing = UpdateDisplay;
        updateNoticing += ChallengeNoticing.instance.UpdateNoticing;
        updateNoticing.Invoke();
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

        // Once level reaches the tier count, the completed-state children are shown and nothing in
        // lvls is read.
        if (level >= lvls.Length)
        {
            display.transform.GetChild(11).gameObject.SetActive(true);
            display.transform.GetChild(5).gameObject.SetActive(true);
            display.transform.GetChild(8).gameObject.SetActive(true);
            display.transform.GetChild(9).gameObject.SetActive(true);

            return;
        }

        display.transform.GetChild(5).gameObject.SetActive(true);
        display.transform.GetChild(6).gameObject.SetActive(true);
        display.transform.GetChild(7).gameObject.SetActive(true);
        display.transform.GetChild(8).gameObject.SetActive(true);
        display.transform.GetChild(9).gameObject.SetActive(true);

        // Unlike the star cards, this shows the best recorded speed, not a count against the
        // target.
        display.transform.GetChild(6).GetChild(1).GetComponent<Text>().text = "Fastest: "+GameManager.instance.gameData.challenge.greatServe.fastestServe.ToString() + " mph";
        display.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = lvls[level].reward.ToString();
        // Example: a target of 100 gives "Serve at over 100mph (161 km/h).", since 100 × 1.60934 =
        // 160.934 rounds to 161.
        mission = "Serve at over "+ToKMH(lvls[level].fastestServe).ToString("0")+"" + "mph ("+Mathf.RoundToInt(lvls[level].fastestServe*1.60934f)+" km/h).";
        display.transform.GetChild(9).GetComponent<Text>().text = mission;
        // Example: a record of 80 against a target of 100 gives 0.8.
        display.GetComponent<PercentOfAccomplishment>().percent = (GameManager.instance.gameData.challenge.greatServe.fastestServe*1f) / lvls[level].fastestServe;
        if (GameManager.instance.gameData.challenge.greatServe.fastestServe >= lvls[level].fastestServe)
        {
            display.transform.GetChild(10).gameObject.SetActive(true);
            display.transform.GetChild(6).gameObject.SetActive(false);
            display.transform.SetAsFirstSibling();
        }

    }

    /// <summary>
    /// Multiplies by 1, so the mission text shows the tier's fastestServe value unchanged,
    /// formatted with no decimals.
    /// </summary>
    public float ToKMH(float mph)
    {
		return mph* 1f;
    }

    public void Claim2()
    {
        SoundController.instance.PlayClaimItems();
        GameManager.instance.gameData.missonsCompleted++;
        EventController2.instance.rewardMisstionPanel.gameObject.SetActive(false);
        EventController2.instance.itemCollected.gameObject.SetActive(false);
        EventController2.instance.itemCollected.gameObject.SetActive(true);
        EventController.instance.DeactiveObjectAfter(EventController2.instance.itemCollected, 2f);
        // Paid from the current tier before level advances.
        GameManager.instance.gameData.gold += lvls[level].reward;
        GameManager.instance.gameData.waitToCollectChallenge[(int)challengeType] = false;

        // The saved tier index and the local level are both incremented so a later Start resumes
        // at the next tier.
        GameManager.instance.gameData.challengesLevel[(int)challengeType]++;
        level++;

        EventController.instance.UpdateGoldCash();
        // Requires the delegate built in Start.
        updateNoticing();

    }



    public void ToCollect()
    {
        if (level >= lvls.Length)
        {
            // Flags the challenge as deactivated in saved data; the UpdateDisplay call then
            // destroys the card.
            GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
            UpdateDisplay();
            return;
        }


        // Completed when the best serve is at least the target; a record exactly equal to the
        // target qualifies.
        if (GameManager.instance.gameData.challenge.greatServe.fastestServe >= lvls[level].fastestServe)
        {
            EventController2.instance.rewardMisstionPanel.gameObject.SetActive(true);
            EventController2.instance.contentSpecialRewardMission.gameObject.SetActive(false);
            EventController2.instance.contentNormalRewardMission.gameObject.SetActive(true);

            // Uses the mission text cached by the last UpdateDisplay.
            EventController2.instance.missionTxt.text = mission;
            EventController2.instance.contentNormalRewardMission.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x "+lvls[level].reward;
            if (EventController2.instance.claimBttn.GetComponent<Button>() != null)
            {
                // Removed immediately so the GetComponent call below finds the newly added Button
                // rather than the old one with other challenges' listeners.
                DestroyImmediate(EventController2.instance.claimBttn.GetComponent<Button>());

            }
            EventController2.instance.claimBttn.AddComponent<Button>();

            EventController2.instance.claimBttn.GetComponent<Button>().onClick.AddListener(delegate { Claim2(); });


        }

    }


}
