/*
 * Shows and advances a single-player challenge that counts saved French tournament wins against
 * the thresholds in lvls and pays gold per level. Start loads the level, draws the card and chains
 * the redraw with ChallengeNoticing's refresh. ToCollect fills the shared reward panel with the
 * mission text UpdateDisplay stored and binds the claim button to Claim2. Claim2 pays the reward,
 * bumps both level counters and fires the chain so the card shows the next level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.Advertisements;
using System;
using System.Security.Cryptography;


/// <summary>
/// Threshold and gold reward for one level; serializable so lvls is set in the Inspector.
/// </summary>
[System.Serializable]
public class KingOfClay
{
	public int winFrenchGranslam;
	public int reward;
}
public class KingOfClay_Challenges : MonoBehaviour
{
	public static KingOfClay_Challenges instance;
	public int level;
	public GameObject display;
	public KingOfClay[] lvls;
	public UpdateNoticing updateNoticing;
	public delegate void UpdateNoticing();
	public bool isRungingCo;
	/// <summary>
	/// Indexes the shared challengesLevel, deactiveChallenge and waitToCollectChallenge arrays in
	/// gameData.
	/// </summary>
	ChallengeType challengeType = ChallengeType.KingOfClay;
	void Awake()
	{
		instance = this;
	}
	public void Start()
	{
		// Multiplayer skips all setup, so updateNoticing is never built.
		if (GameManager.instance.gameMode == GameMode.Multiplayer) return;
		instance = this;
		level = GameManager.instance.gameData.challengesLevel[(int)challengeType];
		UpdateDisplay ();
		updateNoticing = new UpdateNoticing (UpdateDisplay);
		// The redraw runs first and ChallengeNoticing's refresh second, in the order they were
		// added.
		updateNoticing += new UpdateNoticing(ChallengeNoticing.instance.UpdateNoticing);
		updateNoticing ();
	}
	public void UpdateDisplay()
	{
		if (isRungingCo)
			return;
		// Once the challenge is retired, the card is destroyed immediately. Later calls see
		// display as null and return.
		if (GameManager.instance.gameData.deactiveChallenge[(int)challengeType])
		{
			if (display != null)
				DestroyImmediate (display.gameObject);
			return;
		}
		// Starting from all children hidden means each branch shows exactly its own set.
		for (int i = 0; i <= display.transform.childCount - 1; i++)
			display.transform.GetChild (i).gameObject.SetActive (false);
		display.transform.GetChild (0).gameObject.SetActive (false);
		if (level >= lvls.Length)
		{
			display.transform.GetChild (11).gameObject.SetActive (true);
			display.transform.GetChild (5).gameObject.SetActive (true);
			display.transform.GetChild (8).gameObject.SetActive (true);
			display.transform.GetChild (9).gameObject.SetActive (true);
			return;
		}
		else 
		{
			display.transform.GetChild (5).gameObject.SetActive (true);
			display.transform.GetChild (6).gameObject.SetActive (true);
			display.transform.GetChild (7).gameObject.SetActive (true);
			display.transform.GetChild (8).gameObject.SetActive (true);
			display.transform.GetChild (9).gameObject.SetActive (true);
			// The saved count is never reset on claim, so the text compares one running total with
			// each level's threshold, for example "1 / 3".
			display.transform.GetChild (6).GetChild (1).GetComponent<Text> ().text = GameManager.instance.gameData.challenge.kingOfClay.winFrenchGranslam.ToString () + " / " + lvls [level].winFrenchGranslam.ToString ();
			display.transform.GetChild (7).GetChild (1).GetComponent<Text> ().text = lvls [level].reward.ToString ();
			display.transform.GetChild (9).GetComponent<Text>().text = mission = 
					"Win " + lvls [level].winFrenchGranslam.ToString () + " Tournoi De France.";
			// Float division via 1f: 1 of 3 gives about 0.33 instead of integer 0. A threshold of
			// 0 gives Infinity or NaN.
			display.GetComponent<PercentOfAccomplishment> ().percent = 
					GameManager.instance.gameData.challenge.kingOfClay.winFrenchGranslam * 1f/lvls [level].winFrenchGranslam;
			
			// When reached, the progress child gives way to child 10, and the card is moved to the
			// first sibling slot.
			if (GameManager.instance.gameData.challenge.kingOfClay.winFrenchGranslam 
				>= lvls [level].winFrenchGranslam) {
				display.transform.GetChild (10).gameObject.SetActive (true);
				display.transform.GetChild (6).gameObject.SetActive (false);
				display.transform.SetAsFirstSibling ();
			}
		}
	}
	string mission;
	public void Claim2 () 
	{
		SoundController.instance.PlayClaimItems ();
		GameManager.instance.gameData.missonsCompleted++;
		EventController2.instance.rewardMisstionPanel.gameObject.SetActive(false);
		EventController2.instance.itemCollected.gameObject.SetActive(false);
		EventController2.instance.itemCollected.gameObject.SetActive(true);
		EventController.instance.DeactiveObjectAfter(EventController2.instance.itemCollected, 2f);
		// The reward is read before level++ so the gold comes from the level just finished.
		GameManager.instance.gameData.gold += lvls[level].reward;
		GameManager.instance.gameData.waitToCollectChallenge[(int)challengeType] = false;
		GameManager.instance.gameData.challengesLevel[(int)challengeType]++;
		level++;
		EventController.instance.UpdateGoldCash();
		updateNoticing ();
	}
	public void ToCollect()
	{
		// With every level claimed, this retires the challenge, and the redraw then removes the
		// card.
		if (level >= lvls.Length) {
			GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
			UpdateDisplay ();
			return;
		}
		if (GameManager.instance.gameData.challenge.kingOfClay.winFrenchGranslam >= lvls [level].winFrenchGranslam) 
		{
			EventController2.instance.rewardMisstionPanel.gameObject.SetActive (true);
			EventController2.instance.contentSpecialRewardMission.gameObject.SetActive (false);
			EventController2.instance.contentNormalRewardMission.gameObject.SetActive (true);
			// The text comes from the last UpdateDisplay call for this level.
			EventController2.instance.missionTxt.text = mission;
			EventController2.instance.contentNormalRewardMission.transform.GetChild (0).GetChild (0).GetChild (1).GetComponent<Text> ().text 
						= "x " + lvls[level].reward;
			// Rebuilding the Button clears any listener left by another challenge. The immediate
			// destroy ensures the old Button is gone before AddComponent runs.
			if (EventController2.instance.claimBttn.GetComponent<Button> () != null)
				DestroyImmediate (EventController2.instance.claimBttn.GetComponent<Button> ());
			EventController2.instance.claimBttn.AddComponent<Button>();
			EventController2.instance.claimBttn.GetComponent<Button>().onClick.AddListener(()=>
		                            {
			                            Claim2();
		                            });
		}
	}
}
