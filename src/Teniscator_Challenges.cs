/*
 * Drives one single-player challenge card that counts sets won without dropping a game against a
 * ladder of levels in lvls, each with a target and a gold reward. Start reads the saved level,
 * draws the card and chains UpdateDisplay with ChallengeNoticing into updateNoticing, which Claim2
 * calls again after each claim. ToCollect opens the shared reward panel when the target is met and
 * wires its claim button to Claim2. Once level passes the last entry, ToCollect marks the
 * challenge inactive and the next UpdateDisplay destroys the card. level mirrors
 * gameData.challengesLevel, and both always move together.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tennisator_Challenges : MonoBehaviour
{
    public static Tennisator_Challenges instance;
    public int level;
    public GameObject display;
    public  Tennisator[] lvls;
    public delegate void UpdateNoticing();
    public UpdateNoticing updateNoticing;
    public bool isRungingCo;
    ChallengeType challengeType = ChallengeType.TennisSator;
    string mission;
    public void Awake()
    {       
        // instance is set in Awake, before the multiplayer check in Start, so it is assigned in
        // every game mode.
        instance = this; 
    }
    public void Start()
    {

        if (GameManager.instance.gameMode == GameMode.Multiplayer)
        {
            return;
        }
        // The ChallengeType value is the index into each per-challenge array in gameData.
        level = GameManager.instance.gameData.challengesLevel[(int)challengeType];
        UpdateDisplay();
        // The card is drawn once here, and then updateNoticing() runs UpdateDisplay a second time
        // together with ChallengeNoticing.
        updateNoticing = UpdateDisplay;
        updateNoticing += ChallengeNoticing.instance.UpdateNoticing;
        updateNoticing();
    }

    public void UpdateDisplay()
    {
        // While isRungingCo is set, the card is left exactly as it is.
        if (isRungingCo) return;

        if(GameManager.instance.gameData.deactiveChallenge[(int)challengeType])
        {
            if(display != null)   DestroyImmediate(display.gameObject);
            return;
        }
        
        // Every child is hidden first, and each state below turns on only the children it needs.
        for (int i = 0; i <= display.transform.childCount-1;i++)
        {
            display.transform.GetChild(i).gameObject.SetActive(false);
        }

        display.transform.GetChild(0).gameObject.SetActive(false);
        

        // Past the last level, children 11, 5, 8 and 9 show a finished card without the progress,
        // reward and claim parts.
        if(level >= lvls.Length)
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

        display.transform.GetChild(6).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.challenge.tennisator.setWonWithoutDropping.ToString()
            + " / " + lvls[level].setWonWithoutDropping.ToString();
        display.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = lvls[level].reward.ToString();
        mission = "Win " + lvls[level].setWonWithoutDropping.ToString() + " sets without dropping a game.";
        display.transform.GetChild(9).GetComponent<Text>().text = mission;


        // Multiplying by 1f forces float division: 3 of 5 gives 0.6, where integer division would
        // give 0.
        display.GetComponent<PercentOfAccomplishment>().percent = GameManager.instance.gameData.challenge.tennisator.setWonWithoutDropping * 1f / lvls[level].setWonWithoutDropping;

        // When the target is met, the claim child replaces the progress child and the card moves
        // to the top of its parent.
        if (GameManager.instance.gameData.challenge.tennisator.setWonWithoutDropping >= lvls[level].setWonWithoutDropping)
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

        // Turning itemCollected off and then on makes it re-enable even if it was still showing
        // from an earlier claim.
        EventController2.instance.itemCollected.gameObject.SetActive(false);

        EventController2.instance.itemCollected.gameObject.SetActive(true);
        EventController.instance.DeactiveObjectAfter(EventController2.instance.itemCollected, 2f);

        // The reward is read before level is raised, so the gold comes from the level just
        // finished.
        GameManager.instance.gameData.gold += lvls[level].reward;

        GameManager.instance.gameData.waitToCollectChallenge[(int)challengeType] = false;

        GameManager.instance.gameData.challengesLevel[(int)challengeType]++;
        level++;
        EventController.instance.UpdateGoldCash();

        updateNoticing();

       

    }

    public void ToCollect()
    {
        // This is guarded because lvls[level] would be out of range once every level is done.
        if (level < lvls.Length)
            Debug.Log("zzzz0 " + level + " " + lvls[level].setWonWithoutDropping + " " + GameManager.instance.gameData.challenge.tennisator.setWonWithoutDropping.ToString());

        if (level >= lvls.Length)
        {
            Debug.Log("zzzz1");
            GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
            UpdateDisplay();
            return;
        }
        


        if (GameManager.instance.gameData.challenge.tennisator.setWonWithoutDropping >= lvls[level].setWonWithoutDropping)
        {
            EventController2.instance.rewardMisstionPanel.gameObject.SetActive(true);

            EventController2.instance.contentSpecialRewardMission.gameObject.SetActive(false);
            EventController2.instance.contentNormalRewardMission.gameObject.SetActive(true);
            // mission holds the text from the last UpdateDisplay, so the card must already have
            // been drawn at the current level.
            EventController2.instance.missionTxt.text = mission;
            EventController2.instance.contentNormalRewardMission.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x " + lvls[level].reward;

            // The old Button is removed with DestroyImmediate rather than Destroy, so it is gone
            // before the new one is added and looked up. Removing it also drops listeners left by
            // earlier calls, so a click claims only this challenge.
            if(EventController2.instance.claimBttn.GetComponent<Button>() != null)        DestroyImmediate(EventController2.instance.claimBttn.GetComponent<Button>());
            EventController2.instance.claimBttn.AddComponent<Button>();
            EventController2.instance.claimBttn.GetComponent<Button>().onClick.AddListener(() => { Claim2(); });
        }
    }
}

/// <summary>
/// Serializable, so each level's target and reward can be set in the Inspector through lvls.
/// </summary>
[System.Serializable]
public class Tennisator
{
    public int setWonWithoutDropping; public int reward;
}
