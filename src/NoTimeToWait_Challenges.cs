/*
 * Tracks a chain of challenge levels for winning matches in straight sets and shows progress on a
 * display object. Start loads the saved level and builds a delegate that redraws the display and
 * then calls ChallengeNoticing's update. When the saved win count reaches the current goal,
 * ToCollect opens the shared reward panel and wires its claim button to Claim2. Claim2 pays gold,
 * advances the level and redraws.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoTimeToWait_Challenges : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it is null until this component's Start has run.
    /// </summary>
    public static NoTimeToWait_Challenges instance;
    public int level;

    public GameObject display;
    /// <summary>
    /// Indexed by level; a level equal to the length means every level is done.
    /// </summary>
    public NoTimeToWait[] lvls;

    /// <summary>
    /// UpdateDisplay sets this and ToCollect reuses it as panel text, so UpdateDisplay must run
    /// first for the text to match the current level.
    /// </summary>
    string mission;

    public delegate void UpdateNoticing();

    public UpdateNoticing updateNoticing;

    ChallengeType challengeType = ChallengeType.NoTimeToWait;
    public bool isRungingCo;
    void Start()
    {
        instance = this;
        level = GameManager.instance.gameData.challengesLevel[(int)challengeType];
        // The delegate runs in the order its parts were added: this display redraws first, then
        // the notice update runs.
        updateNoticing = new UpdateNoticing(UpdateDisplay);
        updateNoticing += ChallengeNoticing.instance.UpdateNoticing;

        updateNoticing();
    }

    void Update()
    {
    }

    public void Claim2()
    {
        SoundController.instance.PlayClaimItems();

        GameManager.instance.gameData.missonsCompleted++;

        EventController2.instance.rewardMisstionPanel.gameObject.SetActive(false);

        EventController2.instance.itemCollected.gameObject.SetActive(false);

        // Disabled and then enabled again so the collected effect restarts even if it is still
        // showing.
        EventController2.instance.itemCollected.gameObject.SetActive(true);

        EventController.instance.DeactiveObjectAfter(EventController2.instance.itemCollected, 2);

        // The reward uses the current level, before the increment below.
        GameManager.instance.gameData.gold += lvls[level].reward;

        GameManager.instance.gameData.waitToCollectChallenge[(int)challengeType] = false;
        // The saved and local levels go up together, so the next redraw reads the next goal.
        GameManager.instance.gameData.challengesLevel[(int)challengeType]++;
        level++;
        EventController.instance.UpdateGoldCash();
        updateNoticing();
    }

    public void UpdateDisplay()
    {
        // A deactivated challenge removes its display and draws nothing.
        if (GameManager.instance.gameData.deactiveChallenge[(int)challengeType])
        {
            if (display != null)
            {
                DestroyImmediate(display.gameObject);
            }
            return;
        }

        // Everything is hidden first, and only the children for the current state are turned back
        // on.
        for (int i = 0; i <= display.transform.childCount - 1; i++)
        {
            display.transform.GetChild(i).gameObject.SetActive(false);
        }

        display.transform.GetChild(0).gameObject.SetActive(false);

        // Once all levels are done, only the finished marker 11 and children 5, 8 and 9 stay
        // visible.
        if (level >= lvls.Length)
        {
            display.transform.GetChild(11).gameObject.SetActive(true);   // your best done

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

        display.transform.GetChild(6).GetChild(1).GetComponent<Text>().text
            =
            GameManager.instance.gameData.challenge.noTimeToWait.machchesWinInStraightSet
            + " / " + lvls[level].machchesWinInStraightSet;

        // Multiplying by 1.0f makes this a float division, so 3 wins out of 5 gives 0.6 rather
        // than 0.
        display.GetComponent<PercentOfAccomplishment>().percent =
            (GameManager.instance.gameData.challenge.noTimeToWait.machchesWinInStraightSet * 1.0f) / lvls[level].machchesWinInStraightSet;

        display.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = lvls[level].reward.ToString();

        mission = "Win " + lvls[level].machchesWinInStraightSet + " matches in straight sets";
        display.transform.GetChild(9).GetComponent<Text>().text = mission;


        // When the goal is reached, the collect marker replaces the progress child.
        if (GameManager.instance.gameData.challenge.noTimeToWait.machchesWinInStraightSet >= lvls[level].machchesWinInStraightSet)
        {
            display.transform.GetChild(10).gameObject.SetActive(true);   // to collect

            display.transform.GetChild(6).gameObject.SetActive(false);
        }
    }
    public void ToCollect()
    {
        // Past the last level, a press marks the challenge deactivated, and the redraw then
        // destroys the display.
        if (level >= lvls.Length)
        {
            GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
            UpdateDisplay();
            return;
        }


        if (GameManager.instance.gameData.challenge.noTimeToWait.machchesWinInStraightSet >= lvls[level].machchesWinInStraightSet)
        {
            EventController2.instance.rewardMisstionPanel.gameObject.SetActive(true);
            EventController2.instance.contentSpecialRewardMission.gameObject.SetActive(false);
            EventController2.instance.contentNormalRewardMission.gameObject.SetActive(true);

            EventController2.instance.missionTxt.text = mission;
            EventController2.instance.contentNormalRewardMission.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x " + lvls[level].reward;

            // Replacing the Button drops every listener added by earlier calls, so a click runs
            // only this Claim2.
            if (EventController2.instance.claimBttn.GetComponent<Button>() != null)
            {
                DestroyImmediate(EventController2.instance.claimBttn.GetComponent<Button>());
            }

            EventController2.instance.claimBttn.AddComponent<Button>();

            EventController2.instance.claimBttn.GetComponent<Button>().onClick.AddListener(() => { Claim2(); });
        }
    }
}

/// <summary>
/// One level entry holds the straight-set wins it needs and the gold it pays.
/// </summary>
[System.Serializable]
public class NoTimeToWait
{
    public int machchesWinInStraightSet;
    public int reward;
    public NoTimeToWait()
    {
        machchesWinInStraightSet = 0;
        reward = 0;
    }
}
