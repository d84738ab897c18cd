/*
 * Runs the Road To The Top challenge card, where the player must reach a rank at or above a tier's
 * threshold, and a lower number is better. UpdateDisplay shows the best rank stored in game data
 * against the current tier of lvls, which is loaded from challengesLevel in Start. ToCollect binds
 * the shared claim button to Claim2 when the rank is reached. Claim2 pays gold, advances the tier
 * and runs the updateNoticing chain. Unlike the skill challenges, it has no Awake, so the delegate
 * stays null until Start has run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class RoadToTheTop_challenges : MonoBehaviour
{
    public static RoadToTheTop_challenges instance;
    ChallengeType challengeType = ChallengeType.RoadToTheTop;
    public int level;
    public GameObject display;
    public RoadToTheTop[] lvls;
    /// <summary>
    /// Assigned only in Start, as UpdateDisplay plus ChallengeNoticing. Claim2 relies on it being
    /// set.
    /// </summary>
    public UpdateNoticing updateNoticing;

    public delegate void UpdateNoticing();

    /// <summary>
    /// When true, UpdateDisplay returns at once and leaves the card unchanged.
    /// </summary>
    public bool isRungingCo;
    /// <summary>
    /// Returns early in multiplayer, leaving instance, level and the delegate unset by this method.
    /// </summary>
    void Start()
    {
        if (GameManager.instance.gameMode == GameMode.Multiplayer)
            return;
        instance = this;
        level = GameManager.instance.gameData.challengesLevel[(int)challengeType];
        UpdateDisplay();
        updateNoticing = UpdateDisplay;
        // Needs ChallengeNoticing.instance to exist already.
        updateNoticing += ChallengeNoticing.instance.UpdateNoticing;
        updateNoticing();
    }

    string mission;

    /// <summary>
    /// Unlike the skill challenges, nothing is recomputed here. The player's rank is only read from
    /// game data.
    /// </summary>
    public void UpdateDisplay()
    {
        if (isRungingCo)
            return;
        // A deactivated challenge has its card destroyed, and later calls find it null and return.
        if (GameManager.instance.gameData.deactiveChallenge[(int)challengeType])
        {
            if (display != null)
                DestroyImmediate(display.gameObject);
            return;
        }
        for (int i = 0; i <= display.transform.childCount - 1; i++)
        {
            display.transform.GetChild(i).gameObject.SetActive(false);
        }
        display.transform.GetChild(0).gameObject.SetActive(false);
        // With every tier claimed, only the finished children 11, 5, 8 and 9 are shown.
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

        // The progress row shows the player's best rank, not a count against a target.
        display.transform.GetChild(6).GetChild(1).GetComponent<Text>().text = "Highest: " + GameManager.instance.gameData.challenge.roadToTheTop.rankRequired.ToString();
        display.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = lvls[level].reward.ToString();
        // Cached for ToCollect's reward panel text.
        mission = "Reach to top " + lvls[level].rankRequired.ToString() + ".";
        display.transform.GetChild(9).GetComponent<Text>().text = mission;

        // The ratio is inverted because a lower rank is better. A tier of 10 with a best rank of
        // 40 gives 0.25, and reaching rank 10 gives 1.
        display.GetComponent<PercentOfAccomplishment>().percent = (lvls[level].rankRequired * 1f) / GameManager.instance.gameData.challenge.roadToTheTop.rankRequired;

        // Met when the player's rank is equal to or better than (not above) the tier's rank. Rank
        // 8 meets a top-10 tier.
        if (GameManager.instance.gameData.challenge.roadToTheTop.rankRequired <= lvls[level].rankRequired)
        {
            display.transform.GetChild(10).gameObject.SetActive(true);
            display.transform.GetChild(6).gameObject.SetActive(false);
            display.transform.SetAsFirstSibling();
        }
    }

    /// <summary>
    /// The reward is taken from the current tier before level rises.
    /// </summary>
    public void Claim2()
    {
        SoundController.instance.PlayClaimItems();
        GameManager.instance.gameData.missonsCompleted++;
        EventController2.instance.rewardMisstionPanel.gameObject.SetActive(false);
        EventController2.instance.itemCollected.gameObject.SetActive(false);
        // Toggling off then on makes itemCollected activate anew. DeactiveObjectAfter is given two
        // seconds.
        EventController2.instance.itemCollected.gameObject.SetActive(true);
        EventController.instance.DeactiveObjectAfter(EventController2.instance.itemCollected, 2f);
        GameManager.instance.gameData.gold += lvls[level].reward;
        GameManager.instance.gameData.waitToCollectChallenge[(int)challengeType] = false;
        // Saved tier and local level advance together.
        GameManager.instance.gameData.challengesLevel[(int)challengeType]++;
        level++;

        EventController.instance.UpdateGoldCash();



        // Redraws the card for the next rank tier and refreshes the notice.
        updateNoticing();
    }


    /// <summary>
    /// Past the last tier, this marks the challenge deactivated and UpdateDisplay destroys the
    /// card. Otherwise it opens the panel only when the rank condition holds.
    /// </summary>
    public void ToCollect()
    {
        if (level >= lvls.Length)
        {
            GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
            UpdateDisplay();
            return;
        }

        // Same rank test as UpdateDisplay: a stored rank no higher than the tier's rank unlocks
        // the claim.
        if (GameManager.instance.gameData.challenge.roadToTheTop.rankRequired <= lvls[level].rankRequired)
        {
            EventController2.instance.rewardMisstionPanel.gameObject.SetActive(true);
            EventController2.instance.contentSpecialRewardMission.gameObject.SetActive(false);
            EventController2.instance.contentNormalRewardMission.gameObject.SetActive(true);
            EventController2.instance.missionTxt.text = mission;

            EventController2.instance.contentNormalRewardMission.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x " + lvls[level].reward;
            // Replacing the shared button's component clears listeners that other challenge cards
            // bound before Claim2 is attached.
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
/// Tier data: the rank the player must reach or beat, and the gold paid.
/// </summary>
[System.Serializable]
public class RoadToTheTop
{
    public int rankRequired;
    public int reward;
}
