/*
 * Runs one single-player challenge card that tracks the player's count of powerful three-star
 * items against a list of tiers, each with a target and a gold reward. Start reads the saved tier
 * index, draws the card with UpdateDisplay, then builds and invokes a delegate that chains
 * UpdateDisplay with the ChallengeNoticing refresh. ToCollect opens the shared reward panel once
 * the current target is met and points its claim button at Claim2. Claim2 pays the tier's gold,
 * advances the tier in both saved data and the local field, and reruns the delegate. In
 * multiplayer, Start returns before any of this setup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;
/// <summary>
/// Serializable so the tier array can be filled in the Inspector, one entry per tier.
/// </summary>
[System.Serializable]
public class PowerfulThreeStar
{
    public int number;
    public int reward;

}
public class GettingBetterThreeStar_Challenges : MonoBehaviour
{
    ChallengeType challengeType = ChallengeType.PowerfulThreeStar;
    /// <summary>
    /// Set in Awake so other scripts can reach it before Start runs.
    /// </summary>
    public static GettingBetterThreeStar_Challenges instance;
    [Header("Level")]
    public int level;
    public GameObject display;
    public PowerfulThreeStar[] lvls;
    public UpdateNoticing updateNoticing;
    public delegate void UpdateNoticing();
    public bool isRungingCo;
    string mission;
    void Awake()
    {
        instance = this;
    }
    public void Start()
    {
        if (GameManager.instance.gameMode == GameMode.Multiplayer)
        {
            return;
        }
        instance = this;
        // The enum cast to int indexes the per-challenge arrays in gameData: challengesLevel,
        // deactiveChallenge and waitToCollectChallenge.
        level = GameManager.instance.gameData.challengesLevel[(int)challengeType];
        UpdateDisplay();
        // Plain assignment replaces any earlier invocation list, so UpdateDisplay always runs
        // first and ChallengeNoticing is refreshed after it.
        updateNoticing = UpdateDisplay;
        updateNoticing += ChallengeNoticing.instance.UpdateNoticing;
        updateNoticing.Invoke();
    }
    public void UpdateDisplay()
    {
        // While isRungingCo is true, redraws are skipped entirely.
        if (isRungingCo)
        {
            return;
        }
        // Once the challenge is flagged as deactivated, the card object is destroyed; the null
        // check keeps later calls from touching it again.
        if (GameManager.instance.gameData.deactiveChallenge[(int)challengeType])
        {
            if (display != null)
            {
                DestroyImmediate(display.gameObject);
            }
            return;
        }
        // Every child is hidden first, then only the subset that fits the current state is shown.
        for (int i = 0; i <= display.transform.childCount - 1; i++)
        {
            display.transform.GetChild(i).gameObject.SetActive(false);
        }
        display.transform.GetChild(0).gameObject.SetActive(false);

        // A level equal to or past the tier count means every tier has been claimed, so the method
        // returns before lvls[level] is read out of range.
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

        // Shows progress such as "3 / 10".
        display.transform.GetChild(6).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.challenge.powerfulThreeStar.number.ToString() + " / "
            + lvls[level].number.ToString() + "";

        display.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = lvls[level].reward.ToString();
        // Kept in a field because ToCollect copies it into the reward panel, so the panel shows
        // the text from the most recent redraw.
        mission = "Get " + lvls[level].number.ToString() + " powerful 3 star items";
        display.transform.GetChild(9).GetComponent<Text>().text = mission;
        // Example: 3 items against a target of 10 gives 0.3; 12 against 10 gives 1.2, because the
        // value is not clamped here.
        display.GetComponent<PercentOfAccomplishment>().percent = (GameManager.instance.gameData.challenge.powerfulThreeStar.number*1f) / lvls[level].number;
        if (GameManager.instance.gameData.challenge.powerfulThreeStar.number >= lvls[level].number)
        {
            display.transform.GetChild(10).gameObject.SetActive(true);
            display.transform.GetChild(6).gameObject.SetActive(false);
            // A claimable card is moved to the front of its parent's child order.
            display.transform.SetAsFirstSibling();
        }

    }

    public void Claim2()
    {
        SoundController.instance.PlayClaimItems();
        GameManager.instance.gameData.missonsCompleted++;
        EventController2.instance.rewardMisstionPanel.gameObject.SetActive(false);
        // Turning the object off and back on makes it re-activate even if it is still shown from
        // an earlier claim.
        EventController2.instance.itemCollected.gameObject.SetActive(false);
        EventController2.instance.itemCollected.gameObject.SetActive(true);
        EventController.instance.DeactiveObjectAfter(EventController2.instance.itemCollected, 2f);
        // The reward is read before level is incremented, so the player is paid for the tier just
        // completed.
        GameManager.instance.gameData.gold += lvls[level].reward;
        GameManager.instance.gameData.waitToCollectChallenge[(int)challengeType] = false;

        // The saved level and the local field are both advanced so they stay in step; Start
        // reloads from the saved value.
        GameManager.instance.gameData.challengesLevel[(int)challengeType]++;
        level++;

        EventController.instance.UpdateGoldCash();
        // Relies on Start having built the delegate.
        updateNoticing();

    }



    public void ToCollect()
    {
        // Calling ToCollect past the last tier deactivates the challenge, and UpdateDisplay then
        // destroys the card.
        if (level >= lvls.Length)
        {
            GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
            UpdateDisplay();
            return;
        }


        if (GameManager.instance.gameData.challenge.powerfulThreeStar.number >= lvls[level].number) {
            EventController2.instance.rewardMisstionPanel.gameObject.SetActive(true);
            EventController2.instance.contentSpecialRewardMission.gameObject.SetActive(false);
            EventController2.instance.contentNormalRewardMission.gameObject.SetActive(true);

            EventController2.instance.missionTxt.text = mission;
            EventController2.instance.contentNormalRewardMission.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x "+lvls[level].reward;
            // The other challenge cards rewire this same button, so the old Button is removed to
            // drop their listeners. DestroyImmediate is used because a deferred Destroy would
            // leave the old Button in place for the GetComponent call below.
            if (EventController2.instance.claimBttn.GetComponent<Button>() != null)
            {
                DestroyImmediate(EventController2.instance.claimBttn.GetComponent<Button>());

            }
            EventController2.instance.claimBttn.AddComponent<Button>();

            EventController2.instance.claimBttn.GetComponent<Button>().onClick.AddListener(delegate { Claim2(); });


        }

    }


}
