/*
 * Runs the Technical Beast challenge card. Progress counts practise skills 0 to 5 at level 26 or
 * more against the current tier's target in lvls, and the tier is kept in challengesLevel. The
 * card shows progress and reward, and once the target is met it shows the claimable marker and
 * moves to the front. ToCollect opens the shared reward panel and binds its claim button to
 * Claim2, which pays gold, advances the tier and runs the updateNoticing chain. When no tiers
 * remain, the challenge is deactivated and the card destroyed. That differs from its sibling
 * cards, where the finished card is sent to the end of the list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RiseAllTechnical_Challenges : MonoBehaviour
{
    public static RiseAllTechnical_Challenges instance;
    ChallengeType challengeType = ChallengeType.TeachnicalBeast;
    public int level;
    public GameObject display;
    public RiseAllTechinical[] lvls;
    /// <summary>
    /// Chain run after each claim. Awake sets it to UpdateDisplay alone, and Start adds
    /// ChallengeNoticing.
    /// </summary>
    public UpdateNoticing updateNoticing;

    public delegate void UpdateNoticing();

    /// <summary>
    /// While true, UpdateDisplay stops after saving the count and leaves the card's children as
    /// they were.
    /// </summary>
    public bool isRungingCo;

    void Awake()
    {
        instance = this;
        // Training that ends before Start (IconTiming, Practise) already refreshes this card.
        updateNoticing = UpdateDisplay;
    }
    /// <summary>
    /// Does nothing in multiplayer. Otherwise it loads the saved tier, draws the card and then
    /// fires the full chain once, so UpdateDisplay runs twice here.
    /// </summary>
    public void Start()
    {
        if (GameManager.instance.gameMode == GameMode.Multiplayer)
            return;
        instance = this;
        level = GameManager.instance.gameData.challengesLevel[(int)challengeType];
        UpdateDisplay();
        updateNoticing = UpdateDisplay;
        // ChallengeNoticing.instance must exist before this Start.
        updateNoticing += ChallengeNoticing.instance.UpdateNoticing;
        updateNoticing();
    }
    string mission;

    /// <summary>
    /// The saved count is updated first so that game data is current even when the card is busy or
    /// deactivated.
    /// </summary>
    public void UpdateDisplay()
    {
        int num = 0;
        // Only the first six practise slots are technical here. Levels 26, 26, 26, 20, 30, 5 count
        // as 4.
        for (int i = 0; i < 6; i++)
        {
            if (GameManager.instance.gameData.levelPractise[i] >= 26)
            {
                num++;
            }
        }
        GameManager.instance.gameData.challenge.riseAllTechinical.num = num;
        if (isRungingCo)
            return;
        // Destroys the card of a deactivated challenge. The null check covers calls after it is
        // gone.
        if (GameManager.instance.gameData.deactiveChallenge[(int)challengeType])
        {
            if (display != null)
                DestroyImmediate(display.gameObject);
            return;
        }
        display.transform.GetChild(8).GetComponent<Text>().text = "Techincal Beast";
        // Hides all children so that each branch shows only its own set.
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
        // With every tier claimed, only the finished view (children 11, 5, 8, 9) is shown and the
        // card is sent to the end of its list.
        if (level >= lvls.Length)
        {
            display.transform.GetChild(11).gameObject.SetActive(true);
            display.transform.GetChild(5).gameObject.SetActive(true);
            display.transform.GetChild(8).gameObject.SetActive(true);
            display.transform.GetChild(9).gameObject.SetActive(true);
            display.transform.SetAsLastSibling();
            return;
        }
        display.transform.GetChild(5).gameObject.SetActive(true);
        display.transform.GetChild(6).gameObject.SetActive(true);
        display.transform.GetChild(7).gameObject.SetActive(true);
        display.transform.GetChild(8).gameObject.SetActive(true);
        display.transform.GetChild(9).gameObject.SetActive(true);

        display.transform.GetChild(6).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.challenge.riseAllTechinical.num.ToString() + " / " + lvls[level].num.ToString();
        display.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = lvls[level].reward.ToString();
        // The mission string is saved for ToCollect's reward panel.
        display.transform.GetChild(9).GetComponent<Text>().text = mission = "Rise all your technical skills to max level before 35 yo.";

        // Float division gives the progress fraction. A count of 3 against a target of 6 is 0.5.
        display.GetComponent<PercentOfAccomplishment>().percent = GameManager.instance.gameData.challenge.riseAllTechinical.num * 1f / lvls[level].num;

        // Reaching the target shows child 10 instead of the progress row and lifts the card to the
        // top.
        if (GameManager.instance.gameData.challenge.riseAllTechinical.num >= lvls[level].num)
        {
            display.transform.GetChild(10).gameObject.SetActive(true);
            display.transform.GetChild(6).gameObject.SetActive(false);
            display.transform.SetAsFirstSibling();
        }
    }

    /// <summary>
    /// Pays lvls[level].reward before level is raised, so the reward belongs to the tier just met.
    /// </summary>
    public void Claim2()
    {
        SoundController.instance.PlayClaimItems();
        GameManager.instance.gameData.missonsCompleted++;
        EventController2.instance.rewardMisstionPanel.gameObject.SetActive(false);
        EventController2.instance.itemCollected.gameObject.SetActive(false);
        // Re-enabling after disabling restarts itemCollected even if it was still visible. The
        // two-second value goes to DeactiveObjectAfter.
        EventController2.instance.itemCollected.gameObject.SetActive(true);
        EventController.instance.DeactiveObjectAfter(EventController2.instance.itemCollected, 2f);
        GameManager.instance.gameData.gold += lvls[level].reward;
        GameManager.instance.gameData.waitToCollectChallenge[(int)challengeType] = false;
        // The saved tier and the local copy both advance by one, so they stay equal.
        GameManager.instance.gameData.challengesLevel[(int)challengeType]++;
        level++;

        EventController.instance.UpdateGoldCash();

        // Redraws the card for the next tier and refreshes the notice.
        updateNoticing();
    }


    /// <summary>
    /// When past the last tier, this deactivates the challenge and UpdateDisplay removes the card.
    /// Otherwise it opens the panel only when the target is met.
    /// </summary>
    public void ToCollect()
    {
        if (level >= lvls.Length)
        {
            GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
            UpdateDisplay();
            return;
        }
        if (GameManager.instance.gameData.challenge.riseAllTechinical.num >= lvls[level].num)
        {
            EventController2.instance.rewardMisstionPanel.gameObject.SetActive(true);
            EventController2.instance.contentSpecialRewardMission.gameObject.SetActive(false);
            EventController2.instance.contentNormalRewardMission.gameObject.SetActive(true);
            EventController2.instance.missionTxt.text = mission;

            // Reward amount text in the form "x " followed by the reward.
            EventController2.instance.contentNormalRewardMission.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x " + lvls[level].reward;
            // Because claimBttn is shared, replacing its Button drops listeners that other cards
            // bound, so the click reaches only this Claim2.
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
/// Tier data: how many technical skills must be maxed, and the gold paid.
/// </summary>
[System.Serializable]
public class RiseAllTechinical
{
    public int num;
    public int reward;
}
