/*
 * Tracks a levelled challenge for collecting powerful one-star items, outside multiplayer. Start
 * reads the saved level and chains UpdateDisplay with ChallengeNoticing's refresh into
 * updateNoticing. UpdateDisplay draws the current target and reward. ToCollect opens the shared
 * reward panel and binds its button to Claim2. Claim2 pays gold, advances the level and fires
 * updateNoticing to redraw.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// One level: number is the item count required and reward is the gold paid.
/// </summary>
[System.Serializable]
public class PowerfulOneStar
{
    public int number;
    public int reward;
}
public class GettingBetterOneStar_Challenges : MonoBehaviour
{
    public static GettingBetterOneStar_Challenges instance;
    /// <summary>
    /// Index into lvls, kept equal to the saved challengesLevel entry.
    /// </summary>
    public int level = 0;
    public GameObject display;
    public PowerfulOneStar[] lvls;
    private void Awake()
    {
        instance = this;
    }
    public void Start()
    {
        // In multiplayer this returns early, so updateNoticing is never assigned.
        if (GameManager.instance.gameMode == GameMode.Multiplayer) return;
        instance = this;

        // check level 
        level = GameManager.instance.gameData.challengesLevel[(int)challengeType];
        UpdateDisplay();
        // Each invoke runs UpdateDisplay and then ChallengeNoticing.UpdateNoticing.
        updateNoticing = UpdateDisplay;
        updateNoticing += ChallengeNoticing.instance.UpdateNoticing;
        updateNoticing();
    }
    public delegate void UpdateNoticing();
    public UpdateNoticing updateNoticing;
    /// <summary>
    /// While this is true, UpdateDisplay leaves the display untouched.
    /// </summary>
    public bool isRungingCo = false;
    ChallengeType challengeType = ChallengeType.PowerfulOneStar;
    public void UpdateDisplay()
    {
        if(isRungingCo == true)
        {
            return;
        }
        // A deactivated challenge removes its display; the null check stops it being destroyed
        // twice.
        if (GameManager.instance.gameData.deactiveChallenge[(int)challengeType])
        {
            if (display != null)
            {
                DestroyImmediate(display.gameObject);
            }
            return;
        }
        else
        {
        // All children are hidden first, so each branch switches on only the children it needs.
        for (int i = 0; i <= display.transform.childCount - 1; i++)
            display.transform.GetChild(i).gameObject.SetActive(false);

        display.transform.GetChild(0).gameObject.SetActive(false);
        // True once every level is done. With 2 levels and level 2, the finished view shows and
        // lvls is not indexed.
        if (level + 1 > lvls.Length)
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
            display.transform.GetChild(6).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.challenge.powerfulOneStar.number.ToString() + " / " + lvls[level].number.ToString();
            display.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = lvls[level].reward.ToString();
            mission = "Get " + lvls[level].number.ToString() + " powerful 1 star items";
            display.transform.GetChild(9).GetComponent<Text>().text = mission;
            // Multiplying by 1.0f forces float division: 5 of 20 gives 0.25, where integer
            // division would give 0.
            display.GetComponent<PercentOfAccomplishment>().percent = GameManager.instance.gameData.challenge.powerfulOneStar.number * 1.0f / lvls[level].number;
            if (GameManager.instance.gameData.challenge.powerfulOneStar.number >= lvls[level].number)
            {
                display.transform.GetChild(10).gameObject.SetActive(true);
                display.transform.GetChild(6).gameObject.SetActive(false);
                display.transform.SetAsFirstSibling();
            }
        }
        }
    }
    string mission;

    public void Claim2()
    {
        SoundController.instance.PlayClaimItems();
        GameManager.instance.gameData.missonsCompleted++;
        EventController2.instance.rewardMisstionPanel.gameObject.SetActive(false);
        EventController2.instance.itemCollected.gameObject.SetActive(false);
        EventController2.instance.itemCollected.gameObject.SetActive(true);
        EventController.instance.DeactiveObjectAfter(EventController2.instance.itemCollected, 2f);
        // The reward is read before level++ so the gold paid is for the level just completed.
        GameManager.instance.gameData.gold += lvls[level].reward;
        GameManager.instance.gameData.waitToCollectChallenge[(int)challengeType] = false;
        // The saved level and the field advance together so they stay in step.
        GameManager.instance.gameData.challengesLevel[(int)challengeType]++;
        level++;
        EventController.instance.UpdateGoldCash();
        updateNoticing.Invoke();
    }

    public void ToCollect()
    {
        // With every level claimed, the challenge is marked deactivated and UpdateDisplay destroys
        // its display.
        if(level >= lvls.Length)
        {
            GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
            UpdateDisplay();
            return;
        }
        if (GameManager.instance.gameData.challenge.powerfulOneStar.number >= lvls[level].number)
        {
            EventController2.instance.rewardMisstionPanel.gameObject.SetActive(true);
            EventController2.instance.contentSpecialRewardMission.gameObject.SetActive(false);
            EventController2.instance.contentNormalRewardMission.gameObject.SetActive(true);
            // mission was built by the last UpdateDisplay call.
            EventController2.instance.missionTxt.text = mission;
            EventController2.instance.contentNormalRewardMission.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x " + lvls[level].reward;
            // claimBttn is shared with the other challenge classes, so the Button is replaced to
            // drop their listeners. DestroyImmediate makes sure GetComponent below finds the new
            // Button.
            if (EventController2.instance.claimBttn.GetComponent<Button>() != null)
            {
                DestroyImmediate(EventController2.instance.claimBttn.GetComponent<Button>());
            }
            EventController2.instance.claimBttn.AddComponent<Button>();
            EventController2.instance.claimBttn.GetComponent<Button>().onClick.AddListener(() =>
            {
                Claim2();
            });
        }
    }
}
