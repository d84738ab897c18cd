/*
 * Runs the all-round player challenge card. It reads the saved level for this challenge slot and
 * shows the wins on each of four surfaces against the targets in lvls[level]. Once all four
 * targets are met, the player can claim gold. Start wires updateNoticing so that UpdateDisplay
 * runs before ChallengeNoticing.instance.UpdateNoticing, and Claim2 invokes the same chain after
 * it moves to the next level. ToCollect opens the shared reward panel from EventController2 and
 * binds its claim button to Claim2, or retires the challenge when no level is left. In
 * multiplayer, Start returns before any of this is set up.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllAroundPlayer_Challenges : MonoBehaviour
{
	/// <summary>
	/// Signature for the refresh chain that Start builds and that Claim2 invokes.
	/// </summary>
	public delegate void UpdateNoticing();
	/// <summary>
	/// Assigned in both Awake and Start, so the last card to run either one is the one other code
	/// reaches.
	/// </summary>
	public static AllAroundPlayer_Challenges instance;
	/// <summary>
	/// Index into lvls. A value equal to or greater than lvls.Length means every level has been
	/// claimed.
	/// </summary>
	public int level;
	public GameObject display;
	/// <summary>
	/// Targets and gold reward for each level, in order of play.
	/// </summary>
	public AllRoundPlayer[] lvls;
	public UpdateNoticing updateNoticing;
	/// <summary>
	/// While true, UpdateDisplay returns without changing the card. Nothing in this class sets it.
	/// </summary>
	public bool isRungingCo;
	ChallengeType challengeType = ChallengeType.AllAroundPlayer;
	/// <summary>
	/// Mission text built by UpdateDisplay and reused by ToCollect as the reward panel's text.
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
		// The saved level comes from challengesLevel, indexed by the enum value of this challenge.
		level = GameManager.instance.gameData.challengesLevel[((int)challengeType)];
		UpdateDisplay();
		// UpdateDisplay goes in first, so the card is refreshed before ChallengeNoticing updates.
		updateNoticing = new UpdateNoticing(UpdateDisplay);
		updateNoticing += ChallengeNoticing.instance.UpdateNoticing;

		updateNoticing();
	}
	public void UpdateDisplay()
	{
		if (isRungingCo)
			return;
		// A retired challenge destroys its card. Later calls then find display null by Unity's
		// comparison and return here without touching it.
		if (GameManager.instance.gameData.deactiveChallenge[((int)challengeType)])
		{
			if (display != null)
				DestroyImmediate(display.gameObject);
			return;
		}
		// Every child is hidden first, and the branch below turns on only the ones this state
		// needs.
		for (int i = 0; i <= display.transform.childCount - 1; i++)
		{
			display.transform.GetChild(i).gameObject.SetActive(false);
		}
		display.transform.GetChild(0).gameObject.SetActive(false);
		// All levels claimed: child 11 is shown together with children 5, 8 and 9, and no level
		// data is read, since lvls[level] would be out of range.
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
		display.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = lvls[level].reward.ToString();
		display.transform.GetChild(9).GetComponent<Text>().text = mission = "Win " + lvls[level].winGrass + " Tournament each surfaces.";
		// Progress reads as current / target; for example, 2 grass wins against a target of 3
		// shows "2 / 3".
		display.transform.GetChild(6).GetChild(3).GetChild(0).GetComponent<Text>().text = GameManager.instance.gameData.challenge.allRoundPlayer.winGrass.ToString() + " / " + lvls[level].winGrass;
		display.transform.GetChild(6).GetChild(4).GetChild(0).GetComponent<Text>().text = GameManager.instance.gameData.challenge.allRoundPlayer.winClay.ToString() + " / " + lvls[level].winClay;
		display.transform.GetChild(6).GetChild(5).GetChild(0).GetComponent<Text>().text = GameManager.instance.gameData.challenge.allRoundPlayer.winHard.ToString() + " / " + lvls[level].winHard;
		display.transform.GetChild(6).GetChild(6).GetChild(0).GetComponent<Text>().text = GameManager.instance.gameData.challenge.allRoundPlayer.winIndoor.ToString() + " / " + lvls[level].winIndoor;
		// Claimable only when each of the four counts reaches its target; for example, clay 3
		// against 3 passes, but grass 2 against 3 blocks it. Child 10 replaces the progress child
		// 6, and the card moves to first sibling so it is listed first.
		if (GameManager.instance.gameData.challenge.allRoundPlayer.winClay >= lvls[level].winClay &&
			GameManager.instance.gameData.challenge.allRoundPlayer.winGrass >= lvls[level].winGrass &&
			GameManager.instance.gameData.challenge.allRoundPlayer.winIndoor >= lvls[level].winIndoor &&
			GameManager.instance.gameData.challenge.allRoundPlayer.winHard >= lvls[level].winHard)
		{
			display.transform.GetChild(10).gameObject.SetActive(true);
			display.transform.GetChild(6).gameObject.SetActive(false);
			display.transform.SetAsFirstSibling();
		}
	}
	/// <summary>
	/// Pays lvls[level].reward before level is incremented, so the gold comes from the level just
	/// completed. It then clears the waiting flag and advances both the saved level and the local
	/// level, so the two stay equal.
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
		// The chain redraws the card for the new level, or with the finished layout once level
		// reaches lvls.Length.
		updateNoticing();
	}
	public void ToCollect()
	{
		// Past the last level, the challenge is marked retired, and UpdateDisplay then destroys
		// the card.
		if (level >= lvls.Length)
		{
			GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
			UpdateDisplay();
			return;
		}
		// The same level targets as in UpdateDisplay.
		if (GameManager.instance.gameData.challenge.allRoundPlayer.winClay >= lvls[level].winClay &&
			GameManager.instance.gameData.challenge.allRoundPlayer.winGrass >= lvls[level].winGrass &&
			GameManager.instance.gameData.challenge.allRoundPlayer.winIndoor >= lvls[level].winIndoor &&
			GameManager.instance.gameData.challenge.allRoundPlayer.winHard >= lvls[level].winHard)
		{
			EventController2.instance.rewardMisstionPanel.gameObject.SetActive(true);
			EventController2.instance.contentSpecialRewardMission.gameObject.SetActive(false);
			EventController2.instance.contentNormalRewardMission.gameObject.SetActive(true);
			EventController2.instance.missionTxt.text = mission;
			EventController2.instance.contentNormalRewardMission.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "x " + lvls[level].reward;
			// claimBttn is shared by the challenge cards. Removing its Button drops earlier
			// listeners, and DestroyImmediate removes it at once, so the GetComponent after
			// AddComponent finds the new Button.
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
