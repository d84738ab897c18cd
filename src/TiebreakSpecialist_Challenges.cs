/*
 * Runs the tie-break challenge card, measuring gameData.challenge.tieBreakWon.tiebreakWon against
 * the target of the current entry in lvls. Start skips all setup in multiplayer; otherwise it
 * loads the level, draws the card and builds updateNoticing from UpdateDisplay and
 * ChallengeNoticing. ToCollect shows the reward panel with a claim button bound to Claim2, which
 * pays gold, advances level and refreshes through updateNoticing. After the last level, ToCollect
 * flags the challenge inactive and UpdateDisplay removes the card.
 */
using UnityEngine;
using UnityEngine.UI;

public class TiebreakSpecialist_Challenges : MonoBehaviour
{
    public static TiebreakSpecialist_Challenges instance;

    public int level;
    public GameObject display;
    public TieBreakWon[] lvls;
    public delegate void UpdateNoticing();
    public UpdateNoticing updateNoticing;
    public bool isRungingCo;
    ChallengeType challengeType = ChallengeType.TiebreakWon;
    string mission;

    // Start is called before the first frame update
    void Start()
    {
        if (GameManager.instance.gameMode == GameMode.Multiplayer)
        {
            return;
        }
        // instance is set only here, after the multiplayer return, so it stays unassigned in
        // multiplayer mode.
        instance = this;
        level = GameManager.instance.gameData.challengesLevel[(int)challengeType];
        UpdateDisplay();
        // updateNoticing is built after the first UpdateDisplay, so the card is drawn twice on
        // start.
        updateNoticing = UpdateDisplay;
        updateNoticing += ChallengeNoticing.instance.UpdateNoticing;
        updateNoticing();
    }



    public void UpdateDisplay()
    {
        // When isRungingCo is set, every change below is skipped, including the destroy.
        if (isRungingCo) return;
        if (GameManager.instance.gameData.deactiveChallenge[(int)challengeType])
        {
            // DestroyImmediate removes the card at once, and the null check covers any later call
            // after the card is gone.
            if (display != null) DestroyImmediate(display.gameObject);
            return;
        }


        


        for (int i = 0; i <= display.transform.childCount - 1; i++)
        {
            display.transform.GetChild(i).gameObject.SetActive(false);
        }

        display.transform.GetChild(0).gameObject.SetActive(false);

        // A completed ladder shows only children 11, 5, 8 and 9.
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

        display.transform.GetChild(6).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.challenge.tieBreakWon.tiebreakWon.ToString() 
            + " / " + lvls[level].tiebreakWon.ToString();

        display.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = lvls[level].reward.ToString();
        mission = "Win " + lvls[level].tiebreakWon.ToString() + " tie-breaks (official matches).";
        display.transform.GetChild(9).GetComponent<Text>().text = mission;

        // For a target of 10 with 4 won, the bar gets 0.4; the 1f keeps the division from rounding
        // down to 0.
        display.GetComponent<PercentOfAccomplishment>().percent = GameManager.instance.gameData.challenge.tieBreakWon.tiebreakWon * 1f / lvls[level].tiebreakWon;

        // A met target swaps the progress child for the claim child and puts the card first among
        // its siblings.
        if (GameManager.instance.gameData.challenge.tieBreakWon.tiebreakWon >= lvls[level].tiebreakWon)
        {
            display.transform.GetChild(10).gameObject.SetActive(true);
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

        EventController2.instance.itemCollected.gameObject.SetActive(true);
        EventController.instance.DeactiveObjectAfter(EventController2.instance.itemCollected, 2f);

        // Gold is added from the current level's reward before level moves on.
        GameManager.instance.gameData.gold += lvls[level].reward;


        GameManager.instance.gameData.waitToCollectChallenge[(int)challengeType] = false;

        // The saved level and the local copy rise together, so Start reads the same level next
        // time.
        GameManager.instance.gameData.challengesLevel[(int)challengeType]++;
        level++;
        EventController.instance.UpdateGoldCash();

        updateNoticing();

    }

    public void ToCollect()
    {
        // When every level is done, this only deactivates the challenge; the following
        // UpdateDisplay call destroys the card.
        if (level >= lvls.Length)
        {
            GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
            UpdateDisplay();
            return;
        }


        if (GameManager.instance.gameData.challenge.tieBreakWon.tiebreakWon >= lvls[level].tiebreakWon)
        {
            EventController2.instance.rewardMisstionPanel.gameObject.SetActive(true);

            EventController2.instance.contentSpecialRewardMission.gameObject.SetActive(false);
            EventController2.instance.contentNormalRewardMission.gameObject.SetActive(true);
            EventController2.instance.missionTxt.text = mission;
            EventController2.instance.contentNormalRewardMission.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x " + lvls[level].reward;

            // Swapping the Button clears old onClick listeners, so one click runs only this
            // Claim2. DestroyImmediate ensures that the GetComponent after AddComponent finds the
            // new Button.
            if (EventController2.instance.claimBttn.GetComponent<Button>() != null) DestroyImmediate(EventController2.instance.claimBttn.GetComponent<Button>());
            EventController2.instance.claimBttn.AddComponent<Button>();
            EventController2.instance.claimBttn.GetComponent<Button>().onClick.AddListener(() => { Claim2(); });
        }
    }
}

/// <summary>
/// One level of the ladder: the tie-breaks needed and the gold paid.
/// </summary>
[System.Serializable]
public class TieBreakWon
{
    public int tiebreakWon; public int reward;
}
