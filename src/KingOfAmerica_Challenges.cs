/*
 * Runs one single-player challenge card that compares a saved win counter with per-level
 * thresholds and pays gold when a reached threshold is claimed. Start loads the saved level and
 * chains UpdateDisplay with ChallengeNoticing's refresh into one delegate. UpdateDisplay writes
 * the mission text that ToCollect later copies into the shared reward panel. Claim2 then advances
 * both the saved level and the local level and reruns the delegate.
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
/// One challenge level: the wins needed and the gold that Claim2 adds. It is serializable so the
/// lvls array can be filled in the Inspector.
/// </summary>
[System.Serializable]
public class KingOfAmerica
{
	public int winAmerica;
	public int reward;
}
public class KingOfAmerica_Challenges : MonoBehaviour
{
	public static KingOfAmerica_Challenges instance;
	public int level;
	public GameObject display;
	public KingOfAmerica[] lvls;
	public UpdateNoticing updateNoticing;
	public delegate void UpdateNoticing();
	public bool isRungingCo;
	ChallengeType challengeType = ChallengeType.KingOfAmerica;
	void Awake()
	{
		instance = this;
	}
	public void Start()
	{
		// In multiplayer nothing is loaded, and updateNoticing stays unassigned.
		if (GameManager.instance.gameMode == GameMode.Multiplayer) return;
		instance = this;
		level = GameManager.instance.gameData.challengesLevel[(int)challengeType];
		UpdateDisplay ();
		updateNoticing = new UpdateNoticing (UpdateDisplay);
		// Invoking the delegate runs the card redraw first, then ChallengeNoticing's refresh, in
		// the order they were added.
		updateNoticing += new UpdateNoticing(ChallengeNoticing.instance.UpdateNoticing);
		updateNoticing ();
	}
	public void UpdateDisplay()
	{
		if (isRungingCo)
			return;
		// A retired challenge destroys its card. On later calls Unity reports the destroyed
		// display as equal to null, so the method goes straight to return.
		if (GameManager.instance.gameData.deactiveChallenge[(int)challengeType])
		{
			if (display != null)
				DestroyImmediate (display.gameObject);
			return;
		}
		// Every child is hidden first, so each branch below turns on only the children it needs.
		for (int i = 0; i <= display.transform.childCount - 1; i++)
			display.transform.GetChild (i).gameObject.SetActive (false);
		display.transform.GetChild (0).gameObject.SetActive (false);
		display.transform.GetChild (6).transform.GetChild (3).gameObject.SetActive (false);
		display.transform.GetChild (0).gameObject.SetActive (false);
		display.transform.GetChild (6).transform.GetChild (4).gameObject.SetActive (false);
		display.transform.GetChild (6).transform.GetChild (5).gameObject.SetActive (false);
		display.transform.GetChild (6).transform.GetChild (6).gameObject.SetActive (false);
		display.transform.GetChild (6).transform.GetChild (1).gameObject.SetActive (true);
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
			// Shows the saved running total against this level's threshold, for example "3 / 5".
			// Claim2 never resets the total, so every level is measured against the same count.
			display.transform.GetChild (6).GetChild (1).GetComponent<Text> ().text = GameManager.instance.gameData.challenge.kingOfAmerica.winAmerica.ToString () + " / " + lvls [level].winAmerica.ToString ();
			display.transform.GetChild (7).GetChild (1).GetComponent<Text> ().text = lvls [level].reward.ToString ();
			display.transform.GetChild (9).GetComponent<Text>().text = mission = 
					"Win " + lvls [level].winAmerica.ToString () + " American Open.";
			// Multiplying by 1f forces float division: 3 wins of 5 gives 0.6, where integer
			// division would give 0. A threshold of 0 yields Infinity or NaN rather than an
			// exception.
			display.GetComponent<PercentOfAccomplishment> ().percent = 
					GameManager.instance.gameData.challenge.kingOfAmerica.winAmerica * 1f/lvls [level].winAmerica;
			
			// Once the threshold is reached, the claim child replaces the progress child, and the
			// card moves first among its siblings.
			if (GameManager.instance.gameData.challenge.kingOfAmerica.winAmerica 
				>= lvls [level].winAmerica) {
				display.transform.GetChild (10).gameObject.SetActive (true);
				display.transform.GetChild (6).gameObject.SetActive (false);
				display.transform.SetAsFirstSibling ();
			}
		}
	}
	string mission;
	/// <summary>
	/// Pays the current level's reward before bumping the saved and local level together, which
	/// keeps them in step. updateNoticing then redraws the card for the next level.
	/// </summary>
	public void Claim2 () 
	{
		SoundController.instance.PlayClaimItems ();
		GameManager.instance.gameData.missonsCompleted++;
		EventController2.instance.rewardMisstionPanel.gameObject.SetActive(false);
		EventController2.instance.itemCollected.gameObject.SetActive(false);
		EventController2.instance.itemCollected.gameObject.SetActive(true);
		EventController.instance.DeactiveObjectAfter(EventController2.instance.itemCollected, 2f);
		GameManager.instance.gameData.gold += lvls[level].reward;
		GameManager.instance.gameData.waitToCollectChallenge[(int)challengeType] = false;
		GameManager.instance.gameData.challengesLevel[(int)challengeType]++;
		level++;
		EventController.instance.UpdateGoldCash();
		updateNoticing ();
	}
	public void ToCollect()
	{
		// When every level has been claimed, this marks the challenge retired and redraws, and the
		// redraw destroys the card.
		if (level >= lvls.Length) {
			GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
			UpdateDisplay ();
			return;
		}
		if (GameManager.instance.gameData.challenge.kingOfAmerica.winAmerica >= lvls [level].winAmerica) 
		{
			EventController2.instance.rewardMisstionPanel.gameObject.SetActive (true);
			EventController2.instance.contentSpecialRewardMission.gameObject.SetActive (false);
			EventController2.instance.contentNormalRewardMission.gameObject.SetActive (true);
			// mission holds whatever UpdateDisplay last wrote, so UpdateDisplay must have run for
			// the current level.
			EventController2.instance.missionTxt.text = mission;
			EventController2.instance.contentNormalRewardMission.transform.GetChild (0).GetChild (0).GetChild (1).GetComponent<Text> ().text 
						= "x " + lvls[level].reward;
			// The Button is rebuilt so that only this challenge's Claim2 listener remains.
			// DestroyImmediate removes the old Button at once; a deferred Destroy would leave it
			// in place when AddComponent runs.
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
