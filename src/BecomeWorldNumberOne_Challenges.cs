/*
 * Runs the challenge card for becoming world number one. Completion is a single flag,
 * challenge.BecomeWorldNumberOne.complete, rather than win counts. Until that flag is set, the
 * card shows Incomplete and a percent of 0. Once it is set, the card shows its claim marker and
 * ToCollect opens the shared reward panel bound to Claim2. Start builds the refresh chain with
 * UpdateDisplay before ChallengeNoticing, and in multiplayer it returns before doing so.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Card for the become world number one challenge; it has its own slot and uses RiseAllMental
/// levels for its rewards.
/// </summary>
public class BecomeWorldNumberOne_Challenges : MonoBehaviour
{
	public delegate void UpdateNoticing();
	public static BecomeWorldNumberOne_Challenges instance;
	/// <summary>
	/// Index into lvls. A value equal to or greater than lvls.Length means every level has been
	/// claimed.
	/// </summary>
	public int level;
	public GameObject display;
	public RiseAllMental[] lvls;
	public UpdateNoticing updateNoticing;
	/// <summary>
	/// While true, UpdateDisplay returns without changing the card. Nothing in this class sets it.
	/// </summary>
	public bool isRungingCo;
	ChallengeType challengeType = ChallengeType.BecomeWorldNumberOne;
	/// <summary>
	/// Mission text set by UpdateDisplay and shown by ToCollect in the reward panel.
	/// </summary>
	string mission;
	void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	public void Start()
	{
		if (GameManager.instance.gameMode == GameMode.Multiplayer)
			return;
		instance = this;
		// The saved level comes from challengesLevel at this challenge's enum index.
		level = GameManager.instance.gameData.challengesLevel[((int)challengeType)];
		UpdateDisplay();
		updateNoticing = new UpdateNoticing(UpdateDisplay);
		updateNoticing += ChallengeNoticing.instance.UpdateNoticing;

		updateNoticing();
	}
	public void UpdateDisplay()
	{
		if (isRungingCo)
			return;
		if (GameManager.instance.gameData.deactiveChallenge[((int)challengeType)])
		{
			if (display != null)
				DestroyImmediate(display.gameObject);
			return;
		}
		// Written after the retired check, so a destroyed card is never touched.
		display.transform.GetChild(8).GetComponent<Text>().text = "Champion Dream";
		for (int i = 0; i <= display.transform.childCount - 1; i++)
		{
			display.transform.GetChild(i).gameObject.SetActive(false);
		}
		display.transform.GetChild(0).gameObject.SetActive(false);
		// Rows 3 to 6 under child 6 are hidden and row 1 is shown, so the progress area holds one
		// status line instead of counts.
		display.transform.GetChild(6).transform.GetChild(3).gameObject.SetActive(false);
		display.transform.GetChild(6).transform.GetChild(4).gameObject.SetActive(false);
		display.transform.GetChild(6).transform.GetChild(5).gameObject.SetActive(false);
		display.transform.GetChild(6).transform.GetChild(6).gameObject.SetActive(false);
		display.transform.GetChild(6).transform.GetChild(1).gameObject.SetActive(true);

		// All levels claimed: the finished layout is shown, and no level data is read.
		if (level >= lvls.Length)
		{
			display.transform.GetChild(11).gameObject.SetActive(true);
			display.transform.GetChild(5).gameObject.SetActive(true);
			display.transform.GetChild(8).gameObject.SetActive(true);
			display.transform.GetChild(9).gameObject.SetActive(true);
			return;
		}
		else
		{
			display.transform.GetChild(5).gameObject.SetActive(true);
			display.transform.GetChild(6).gameObject.SetActive(true);
			display.transform.GetChild(7).gameObject.SetActive(true);
			display.transform.GetChild(8).gameObject.SetActive(true);
			display.transform.GetChild(9).gameObject.SetActive(true);
		}
		display.transform.GetChild(6).GetChild(1).GetComponent<Text>().text = "Incomplete";
		display.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = lvls[level].reward.ToString();
		display.transform.GetChild(9).GetComponent<Text>().text = mission = "Become world number 1 in the world tour before 35 years old.";
		// Percent is set to 100 or 0 from the flag alone.
		display.GetComponent<PercentOfAccomplishment>().percent = GameManager.instance.gameData.challenge.BecomeWorldNumberOne.complete ? 100 : 0;
		// Completed: child 10 replaces the progress child, and the card moves to first sibling.
		if (GameManager.instance.gameData.challenge.BecomeWorldNumberOne.complete)
		{
			display.transform.GetChild(10).gameObject.SetActive(true);
			display.transform.GetChild(6).gameObject.SetActive(false);
			display.transform.SetAsFirstSibling();
		}
	}
	/// <summary>
	/// Pays lvls[level].reward before level++, so the gold comes from the level just completed. The
	/// complete flag is left set, so any later level counts as met at once.
	/// </summary>
	public void Claim2()
	{
		SoundController.instance.PlayClaimItems();
		GameManager.instance.gameData.missonsCompleted++;
		EventController2.instance.rewardMisstionPanel.gameObject.SetActive(false);
		EventController2.instance.itemCollected.gameObject.SetActive(false);
		EventController2.instance.itemCollected.gameObject.SetActive(true);
		EventController.instance.DeactiveObjectAfter(EventController2.instance.itemCollected, 2);
		GameManager.instance.gameData.gold += lvls[level].reward;
		GameManager.instance.gameData.waitToCollectChallenge[((int)challengeType)] = false;
		GameManager.instance.gameData.challengesLevel[((int)challengeType)]++;
		level++;
		EventController.instance.UpdateGoldCash();
		updateNoticing();
	}
	public void ToCollect()
	{
		// Past the last level, the challenge is marked retired, and UpdateDisplay destroys the
		// card.
		if (level >= lvls.Length)
		{
			GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
			UpdateDisplay();
			return;
		}
		if (GameManager.instance.gameData.challenge.BecomeWorldNumberOne.complete)
		{
			EventController2.instance.rewardMisstionPanel.gameObject.SetActive(true);
			EventController2.instance.contentSpecialRewardMission.gameObject.SetActive(false);
			EventController2.instance.contentNormalRewardMission.gameObject.SetActive(true);
			EventController2.instance.missionTxt.text = mission;
			EventController2.instance.contentNormalRewardMission.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x " + lvls[level].reward;
			// Replacing the shared Button drops listeners bound by earlier cards. DestroyImmediate
			// makes sure the GetComponent after AddComponent finds the new one.
			if (EventController2.instance.claimBttn.GetComponent<Button>() != null)
				DestroyImmediate(EventController2.instance.claimBttn.GetComponent<Button>());
			EventController2.instance.claimBttn.AddComponent<Button>();
			EventController2.instance.claimBttn.GetComponent<Button>().onClick.AddListener(() =>
			{
				Claim2();
			});
		}
	}
}
