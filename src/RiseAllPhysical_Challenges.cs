/*
 * Runs the Physical Beast challenge card. It counts practise skills 6 to 11 that have reached
 * level 26 or more, shows that count against the current tier's target, and pays gold when the
 * player claims. The current tier comes from challengesLevel and indexes lvls. The updateNoticing
 * delegate chains UpdateDisplay with ChallengeNoticing so that every refresh also updates the
 * notice. ToCollect opens the shared reward panel and binds its claim button to Claim2, which
 * advances the tier. Once every tier is claimed, the challenge is marked deactivated and its card
 * is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RiseAllPhysical_Challenges : MonoBehaviour
{
    public static RiseAllPhysical_Challenges instance;
    ChallengeType challengeType = ChallengeType.PhysicalBeast;
    public int level;
    public GameObject display;
    public RiseAllPhysical[] lvls;
    /// <summary>
    /// Called after a claim. Awake gives it only UpdateDisplay, and Start replaces it with
    /// UpdateDisplay plus ChallengeNoticing.
    /// </summary>
    public UpdateNoticing updateNoticing;

    public delegate void UpdateNoticing();

    /// <summary>
    /// While true, UpdateDisplay still stores the skill count but leaves the card unchanged.
    /// </summary>
    public bool isRungingCo;

    void Awake()
    {
        instance = this;
        // Training that ends before Start (IconTiming, Practise) already refreshes this card.
        updateNoticing = UpdateDisplay;
    }
    /// <summary>
    /// In multiplayer this returns at once, so level keeps its serialized value and the delegate
    /// keeps only the UpdateDisplay that Awake assigned.
    /// </summary>
    public void Start()
    {
        if (GameManager.instance.gameMode == GameMode.Multiplayer)
            return;
        instance = this;
        level = GameManager.instance.gameData.challengesLevel[(int)challengeType];
        UpdateDisplay();
        updateNoticing = UpdateDisplay;
        // ChallengeNoticing.instance must already exist when this Start runs.
        updateNoticing += ChallengeNoticing.instance.UpdateNoticing;
        updateNoticing();
    }
    string mission;

    /// <summary>
    /// The count is written to game data before either early return, so the saved progress stays
    /// current even when the card is busy or removed.
    /// </summary>
    public void UpdateDisplay()
    {

        int num = 0;
        // Only practise slots 6 to 11 count. For example, levels 26, 30, 10, 26, 0, 26 give a
        // count of 4.
        for (int i = 6; i < 12; i++)
        {
            if (GameManager.instance.gameData.levelPractise[i] >= 26)
            {
                num++;
            }
        }
        GameManager.instance.gameData.challenge.riseAllPhysical.num = num;
        if (isRungingCo)
            return;
        // A deactivated challenge loses its card here. The null check lets repeat calls after
        // destruction pass quietly.
        if (GameManager.instance.gameData.deactiveChallenge[(int)challengeType])
        {
            if (display != null)
                DestroyImmediate(display.gameObject);
            return;
        }
        // The title is set while child 8 may be hidden. Both branches below show child 8 again.
        display.transform.GetChild(8).GetComponent<Text>().text = "Physical Beast";
        for (int i = 0; i <= display.transform.childCount - 1; i++)
        {
            display.transform.GetChild(i).gameObject.SetActive(false);
        }
        display.transform.GetChild(0).gameObject.SetActive(false);
        display.transform.GetChild(6).transform.GetChild(3).gameObject.SetActive(false);
        display.transform.GetChild(6).transform.GetChild(4).gameObject.SetActive(false);
        display.transform.GetChild(6).transform.GetChild(5).gameObject.SetActive(false);
        display.transform.GetChild(6).transform.GetChild(6).gameObject.SetActive(false);
        display.transform.GetChild(6).transform.GetChild(1).gameObject.SetActive(true);
        // Past the last tier, the card shows only children 11, 5, 8 and 9, with no progress,
        // reward or target.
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

        display.transform.GetChild(6).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.challenge.riseAllPhysical.num.ToString() + " / " + lvls[level].num.ToString();
        display.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = lvls[level].reward.ToString();
        // The mission string is cached here so that ToCollect can show it in the reward panel.
        display.transform.GetChild(9).GetComponent<Text>().text = mission = "Rise all your Physical skill to max level before 35 yo.";

        // The float multiply avoids integer division. A count of 4 against a target of 6 gives
        // about 0.667.
        display.GetComponent<PercentOfAccomplishment>().percent = GameManager.instance.gameData.challenge.riseAllPhysical.num * 1f / lvls[level].num;

        // When the target is met, the claimable marker (child 10) replaces the progress row and
        // the card moves to the top of its list.
        if (GameManager.instance.gameData.challenge.riseAllPhysical.num >= lvls[level].num)
        {
            display.transform.GetChild(10).gameObject.SetActive(true);
            display.transform.GetChild(6).gameObject.SetActive(false);
            display.transform.SetAsFirstSibling();
        }
    }

    /// <summary>
    /// The reward is read at the current tier before level advances, so the player gets the gold of
    /// the tier just completed.
    /// </summary>
    public void Claim2()
    {
        SoundController.instance.PlayClaimItems();
        GameManager.instance.gameData.missonsCompleted++;
        EventController2.instance.rewardMisstionPanel.gameObject.SetActive(false);
        EventController2.instance.itemCollected.gameObject.SetActive(false);
        // Turning itemCollected off first makes this a fresh activation even if it was still
        // showing from an earlier claim.
        EventController2.instance.itemCollected.gameObject.SetActive(true);
        EventController.instance.DeactiveObjectAfter(EventController2.instance.itemCollected, 2f);
        GameManager.instance.gameData.gold += lvls[level].reward;
        GameManager.instance.gameData.waitToCollectChallenge[(int)challengeType] = false;
        // The saved tier and the local level are raised together so that they stay equal.
        GameManager.instance.gameData.challengesLevel[(int)challengeType]++;
        level++;

        EventController.instance.UpdateGoldCash();

        // Redraws the card for the next tier and refreshes the challenge notice.
        updateNoticing();
    }


    /// <summary>
    /// Past the final tier, this marks the challenge deactivated, and UpdateDisplay then destroys
    /// the card. Otherwise it opens the reward panel only if the target is met and does nothing if
    /// not.
    /// </summary>
    public void ToCollect()
    {
        if (level >= lvls.Length)
        {
            GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
            UpdateDisplay();
            return;
        }
        if (GameManager.instance.gameData.challenge.riseAllPhysical.num >= lvls[level].num)
        {
            EventController2.instance.rewardMisstionPanel.gameObject.SetActive(true);
            EventController2.instance.contentSpecialRewardMission.gameObject.SetActive(false);
            EventController2.instance.contentNormalRewardMission.gameObject.SetActive(true);
            // Uses the mission text from the last UpdateDisplay run.
            EventController2.instance.missionTxt.text = mission;

            EventController2.instance.contentNormalRewardMission.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x " + lvls[level].reward;
            // The claim button is shared by every challenge card. Replacing its Button component
            // drops listeners that other cards added, so a click claims only this challenge.
            if (EventController2.instance.claimBttn.GetComponent<Button>() != null)
            {
                DestroyImmediate(EventController2.instance.claimBttn.GetComponent<Button>());
            }
            EventController2.instance.claimBttn.AddComponent<Button>();
            EventController2.instance.claimBttn.GetComponent<Button>().onClick.AddListener(delegate { Claim2(); });
        }
    }
}

/// <summary>
/// One tier: the number of maxed practise skills needed and the gold it pays.
/// </summary>
[System.Serializable]
public class RiseAllPhysical
{
    public int num;
    public int reward;
}
