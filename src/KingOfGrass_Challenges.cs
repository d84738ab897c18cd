/*
 * Manages a single-player challenge card that measures saved British tournament wins against level
 * thresholds and hands out gold. Start restores the saved level, draws the card and links the
 * redraw with ChallengeNoticing's refresh in one delegate. UpdateDisplay computes progress text, a
 * completion fraction and the mission line that ToCollect later places in the shared reward panel.
 * Claim2, bound to that panel's claim button, pays out, advances both level counters and refreshes
 * everything through the delegate.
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
/// Wins needed and gold paid for one level; serializable for editing lvls in the Inspector.
/// </summary>
[System.Serializable]
public class KingOfGrass
{
	public int winBritish;
	public int reward;
}
public class KingOfGrass_Challenges : MonoBehaviour
{
	public static KingOfGrass_Challenges instance;
	public int level;
	public GameObject display;
	public KingOfGrass[] lvls;
	public UpdateNoticing updateNoticing;
	public delegate void UpdateNoticing();
	/// <summary>
	/// While set, UpdateDisplay returns without change. Nothing in this class assigns the flag.
	/// </summary>
	public bool isRungingCo;
	ChallengeType challengeType = ChallengeType.KingOfGrass;
	void Awake()
	{
		instance = this;
	}
	public void Start()
	{
		// Returns before updateNoticing is created when playing multiplayer.
		if (GameManager.instance.gameMode == GameMode.Multiplayer) return;
		instance = this;
		level = GameManager.instance.gameData.challengesLevel[(int)challengeType];
		UpdateDisplay ();
		updateNoticing = new UpdateNoticing (UpdateDisplay);
		// The chain calls UpdateDisplay first and then ChallengeNoticing's refresh.
		updateNoticing += new UpdateNoticing(ChallengeNoticing.instance.UpdateNoticing);
		updateNoticing ();
	}
	public void UpdateDisplay()
	{
		if (isRungingCo)
			return;
		// A retired challenge destroys its card. Unity then treats display as null, so later calls
		// skip the destroy.
		if (GameManager.instance.gameData.deactiveChallenge[(int)challengeType])
		{
			if (display != null)
				DestroyImmediate (display.gameObject);
			return;
		}
		// All children are hidden up front so each state enables only its own children.
		for (int i = 0; i <= display.transform.childCount - 1; i++)
			display.transform.GetChild (i).gameObject.SetActive (false);
		display.transform.GetChild (0).gameObject.SetActive (false);
		display.transform.GetChild (6).transform.GetChild (3).gameObject.SetActive (false);
		display.transform.GetChild (6).transform.GetChild (4).gameObject.SetActive (false);
		display.transform.GetChild (6).transform.GetChild (5).gameObject.SetActive (false);
		display.transform.GetChild (6).transform.GetChild (6).gameObject.SetActive (false);
		display.transform.GetChild (6).transform.GetChild (1).gameObject.SetActive (true);
		// Beyond the last level, a fixed set of children is shown and no numbers are filled in.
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
			display.transform.GetChild (0).gameObject.SetActive (false);
			display.transform.GetChild (6).gameObject.SetActive (true);
			display.transform.GetChild (7).gameObject.SetActive (true);
			display.transform.GetChild (8).gameObject.SetActive (true);
			display.transform.GetChild (9).gameObject.SetActive (true);
			// Shows the cumulative saved count over the current target, for example 4 wins of a
			// 6-win level shows "4 / 6".
			display.transform.GetChild (6).GetChild (1).GetComponent<Text> ().text = GameManager.instance.gameData.challenge.kingOfGrass.winBritish.ToString () + " / " + lvls [level].winBritish.ToString ();
			display.transform.GetChild (7).GetChild (1).GetComponent<Text> ().text = lvls [level].reward.ToString ();
			display.transform.GetChild (9).GetComponent<Text>().text = mission = 
					"Win " + lvls [level].winBritish.ToString () + " British Open.";
			// The 1f gives float division, so 4 of 6 gives about 0.67 instead of 0. A 0 target
			// produces Infinity or NaN.
			display.GetComponent<PercentOfAccomplishment> ().percent = 
					GameManager.instance.gameData.challenge.kingOfGrass.winBritish * 1f/lvls [level].winBritish;
			// Reaching the target shows child 10, hides progress child 6 and lifts the card to the
			// first sibling slot.
			if (GameManager.instance.gameData.challenge.kingOfGrass.winBritish 
				>= lvls [level].winBritish) {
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
		// The gold comes from the current level before level++ moves on. The saved and local
		// counters rise together.
		GameManager.instance.gameData.gold += lvls[level].reward;
		GameManager.instance.gameData.waitToCollectChallenge[(int)challengeType] = false;
		GameManager.instance.gameData.challengesLevel[(int)challengeType]++;
		level++;
		EventController.instance.UpdateGoldCash();
		// Redraws for the next level and refreshes the notice through the delegate.
		updateNoticing ();
	}
	public void ToCollect()
	{
		// When nothing is left to claim, this flags the challenge retired, and UpdateDisplay then
		// destroys the card.
		if (level >= lvls.Length) {
			GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
			UpdateDisplay ();
			return;
		}
		if (GameManager.instance.gameData.challenge.kingOfGrass.winBritish >= lvls [level].winBritish) 
		{
			EventController2.instance.rewardMisstionPanel.gameObject.SetActive (true);
			EventController2.instance.contentSpecialRewardMission.gameObject.SetActive (false);
			EventController2.instance.contentNormalRewardMission.gameObject.SetActive (true);
			// mission was last set by UpdateDisplay, which must already have run for this level.
			EventController2.instance.missionTxt.text = mission;
			EventController2.instance.contentNormalRewardMission.transform.GetChild (0).GetChild (0).GetChild (1).GetComponent<Text> ().text 
						= "x " + lvls[level].reward;
			// A fresh Button ensures that only this Claim2 responds. DestroyImmediate clears the
			// old Button before AddComponent, which a deferred Destroy would not.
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
