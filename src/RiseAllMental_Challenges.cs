/*
 * Tracks a challenge that counts how many practise skills at indices 12 to 17 have reached level
 * 26. It saves that count and draws a challenge card showing progress toward the current tier in
 * lvls. The tier index comes from the saved challengesLevel entry for MentalBeast. ToCollect opens
 * the reward panel with a freshly built claim Button, or deactivates the challenge once every tier
 * is done. Claim2 pays the tier's gold, advances the level and fires updateNoticing. After Start,
 * updateNoticing runs UpdateDisplay followed by ChallengeNoticing's handler.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RiseAllMental_Challenges : MonoBehaviour
{
    private ChallengeType challengeType = ChallengeType.MentalBeast;
    public static RiseAllMental_Challenges instance;
    public delegate void UpdateNoticing();
    public int level;
    public GameObject display;
    public RiseAllMental[] lvls;
    public UpdateNoticing updateNoticing;
    public bool isRungingCo;
    private string mission;

    void Awake() {
        instance = this;
        // Training that ends before Start (IconTiming, Practise) already refreshes this card.
        updateNoticing = UpdateDisplay;
    }

    public void Start()
    {
        // In multiplayer, Start stops here, so level keeps its default and updateNoticing stays as
        // Awake set it.
        if (GameManager.instance.gameMode == GameMode.Multiplayer) return;
        level = GameManager.instance.gameData.challengesLevel[(int)challengeType];
        UpdateDisplay();
        // Assigning the delegate replaces the one from Awake instead of adding to it, so
        // UpdateDisplay runs only once per notice.
        updateNoticing = UpdateDisplay;
        updateNoticing += ChallengeNoticing.instance.UpdateNoticing;
        updateNoticing();
    }

    public void UpdateDisplay()
    {
        // Calculate num
        int x = 0;
        // For example, if levelPractise[12..17] is 26, 30, 10, 26, 5, 26, then x = 4.
        for(int i = 12 ; i < 18 ; i++)
        {
            if(GameManager.instance.gameData.levelPractise[i] >= 26) x++;
        }
        // The count is stored before the early returns below, so saved progress stays current even
        // when the card is not redrawn.
        GameManager.instance.gameData.challenge.riseAllMental.num = x;

        if (isRungingCo) return;
        if (GameManager.instance.gameData.deactiveChallenge[(int)challengeType])
        {
            if(display != null) {
                // Unity's overloaded null check treats a destroyed object as null, so later calls
                // skip the destroy.
                DestroyImmediate(display.gameObject);
            }
            return;
        }
        display.transform.GetChild(8).GetComponent<Text>().text = "Metal Beast";
        // Every child is hidden first and then only the ones needed for the current state are
        // turned back on.
        for(int i = 0; i <= display.transform.childCount-1; i++){
            display.transform.GetChild(i).gameObject.SetActive(false);
        }
        display.transform.GetChild(0).gameObject.SetActive(false);
        display.transform.GetChild(6).transform.GetChild(3).gameObject.SetActive(false);
        display.transform.GetChild(6).transform.GetChild(4).gameObject.SetActive(false);
        display.transform.GetChild(6).transform.GetChild(5).gameObject.SetActive(false);
        display.transform.GetChild(6).transform.GetChild(6).gameObject.SetActive(false);
        display.transform.GetChild(6).transform.GetChild(1).gameObject.SetActive(true);
        // A level at or past the last tier shows the finished-state children instead of progress
        // and reward.
        if (level >= lvls.Length)
        {
            display.transform.GetChild(11).gameObject.SetActive(true);
            display.transform.GetChild(5).gameObject.SetActive(true);
            display.transform.GetChild(8).gameObject.SetActive(true);
            display.transform.GetChild(9).gameObject.SetActive(true);
        }
        else
        {
            display.transform.GetChild(5).gameObject.SetActive(true);
            display.transform.GetChild(6).gameObject.SetActive(true);
            display.transform.GetChild(7).gameObject.SetActive(true);
            display.transform.GetChild(8).gameObject.SetActive(true);
            display.transform.GetChild(9).gameObject.SetActive(true);
            display.transform.GetChild(6).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.challenge.riseAllMental.num.ToString() + " / " + lvls[level].num.ToString();
            display.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = lvls[level].reward.ToString();
            display.transform.GetChild(9).GetComponent<Text>().text = mission = "Rise all your metal skill to max level before 35 yo.";
            // Multiplying by 1.0f forces float division. For example, 4 of 6 gives 0.667, whereas
            // integer division would give 0.
            display.GetComponent<PercentOfAccomplishment>().percent = GameManager.instance.gameData.challenge.riseAllMental.num *1.0f / lvls[level].num;
            if(GameManager.instance.gameData.challenge.riseAllMental.num >= lvls[level].num)
            {
                // Once the goal is reached, the progress row is swapped for child 10, and the card
                // moves to the top of its list.
                display.transform.GetChild(10).gameObject.SetActive(true);
                display.transform.GetChild(6).gameObject.SetActive(false);
                display.transform.SetAsFirstSibling();
            }
        }
    }

    public void Claim2()
    {
        SoundController.instance.PlayClaimItems();
        GameManager.instance.gameData.missonsCompleted++;
        EventController2.instance.rewardMisstionPanel.gameObject.SetActive(false);
        EventController2.instance.itemCollected.gameObject.SetActive(false);
        // Turning the object off and then on restarts it even if it was already active.
        // DeactiveObjectAfter then turns it off again.
        EventController2.instance.itemCollected.gameObject.SetActive(true);
        EventController.instance.DeactiveObjectAfter(EventController2.instance.itemCollected, 2);
        // The reward is read from lvls[level] before level is incremented, so the player gets the
        // tier just completed. The saved level and the local level are both advanced to keep them
        // in step.
        GameManager.instance.gameData.gold += lvls[level].reward;
        GameManager.instance.gameData.waitToCollectChallenge[(int)challengeType] = false;
        GameManager.instance.gameData.challengesLevel[(int)challengeType]++;
        level++;
        EventController.instance.UpdateGoldCash();
        updateNoticing();

    }

    public void ToCollect()
    {
        if (level >= lvls.Length)
        {
            GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
            UpdateDisplay();
        }
        else
        {
            if(GameManager.instance.gameData.challenge.riseAllMental.num >= lvls[level].num)
            {
                EventController2.instance.rewardMisstionPanel.gameObject.SetActive(true);
                EventController2.instance.contentSpecialRewardMission.gameObject.SetActive(false);
                EventController2.instance.contentNormalRewardMission.gameObject.SetActive(true);
                // mission is only filled in by UpdateDisplay's in-progress branch, so the panel
                // text depends on that branch having run for this tier.
                EventController2.instance.missionTxt.text = mission;
                EventController2.instance.contentNormalRewardMission.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x " + lvls[level].reward;
                if(EventController2.instance.claimBttn.GetComponent<Button>() != null)
                {
                    // The claim button is shared with other challenges. Removing it and adding a
                    // new Button drops any earlier listeners, so one click claims only this
                    // challenge. DestroyImmediate makes sure GetComponent below returns the new
                    // component and not the old one.
                    DestroyImmediate(EventController2.instance.claimBttn.GetComponent<Button>());
                }
                EventController2.instance.claimBttn.AddComponent<Button>();
                EventController2.instance.claimBttn.GetComponent<Button>().onClick.AddListener(()=>{
                    Claim2();
                });
            }
        }
    }
}

/// <summary>
/// Serializable so each tier can be set in the inspector: num is the count of maxed skills needed
/// and reward is the gold added on claim.
/// </summary>
[System.Serializable]
public class RiseAllMental
{
    public int num;
    public int reward;
}
