/*
 * Keeps a single-player challenge card in step with a saved Australian win total, walking through
 * the thresholds in lvls one level at a time. Start reads the saved level, draws the card and
 * builds a delegate that redraws the card and then refreshes ChallengeNoticing. ToCollect opens
 * the shared reward panel and wires its claim button to Claim2, which pays gold, advances the
 * level and fires the delegate again. The mission text travels from UpdateDisplay to ToCollect
 * through a private field.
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
/// Per-level settings: the Australian wins required and the gold paid on claim. It is serializable
/// for Inspector editing.
/// </summary>
[System.Serializable]
public class KingOfAustralia
{
	public int winAustralia;
	public int reward;
}
public class KingOfAustralia_Challenges : MonoBehaviour
{
	public static KingOfAustralia_Challenges instance;
	public int level;
	public GameObject display;
	public KingOfAustralia[] lvls;
	/// <summary>
	/// Built in Start; it stays null if Start returned early for multiplayer.
	/// </summary>
	public UpdateNoticing updateNoticing;
	public delegate void UpdateNoticing();
	/// <summary>
	/// When true, UpdateDisplay leaves the card untouched. This class only reads the flag.
	/// </summary>
	public bool isRungingCo;
	ChallengeType challengeType = ChallengeType.KingOfAustrallia;
	void Awake()
	{
		instance = this;
	}
	public void Start()
	{
		if (GameManager.instance.gameMode == GameMode.Multiplayer) return;
		instance = this;
		// The saved level indexes lvls directly, so level 0 is the first entry.
		level = GameManager.instance.gameData.challengesLevel[(int)challengeType];
		UpdateDisplay ();
		updateNoticing = new UpdateNoticing (UpdateDisplay);
		updateNoticing += new UpdateNoticing(ChallengeNoticing.instance.UpdateNoticing);
		updateNoticing ();
	}
	public void UpdateDisplay()
	{
		if (isRungingCo)
			return;
		// Retired challenges lose their card. Because Unity compares a destroyed object equal to
		// null, repeat calls skip the destroy.
		if (GameManager.instance.gameData.deactiveChallenge[(int)challengeType])
		{
			if (display != null)
				DestroyImmediate (display.gameObject);
			return;
		}
		// The title is written after the retired check, so a destroyed card is never touched.
		display.transform.GetChild (8).GetComponent<Text>().text = "King of Australia";
		// The title child written above is hidden here too, and both branches turn it back on.
		for (int i = 0; i <= display.transform.childCount - 1; i++)
			display.transform.GetChild (i).gameObject.SetActive (false);
		display.transform.GetChild (0).gameObject.SetActive (false);
		display.transform.GetChild (6).transform.GetChild (3).gameObject.SetActive (false);
		display.transform.GetChild (6).transform.GetChild (4).gameObject.SetActive (false);
		display.transform.GetChild (6).transform.GetChild (5).gameObject.SetActive (false);
		display.transform.GetChild (6).transform.GetChild (6).gameObject.SetActive (false);
		display.transform.GetChild (6).transform.GetChild (1).gameObject.SetActive (true);
		// Every level is done: only the fixed children are shown, and no numbers are written.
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
			// Progress text pairs the cumulative saved count with the current target, for example
			// 2 wins against 4 shows "2 / 4".
			display.transform.GetChild (6).GetChild (1).GetComponent<Text> ().text = GameManager.instance.gameData.challenge.kingOfAustralia.winAustralia.ToString () + " / " + lvls [level].winAustralia.ToString ();
			display.transform.GetChild (7).GetChild (1).GetComponent<Text> ().text = lvls [level].reward.ToString ();
			display.transform.GetChild (9).GetComponent<Text>().text = mission = 
					"Win " + lvls [level].winAustralia.ToString () + " Australian Tennis Cup.";
			// The 1f makes this float division, so 2 of 4 gives 0.5. A target of 0 gives Infinity
			// or NaN and no exception.
			display.GetComponent<PercentOfAccomplishment> ().percent = 
					GameManager.instance.gameData.challenge.kingOfAustralia.winAustralia * 1f/lvls [level].winAustralia;
			// With the target met, child 10 replaces the progress child, and SetAsFirstSibling
			// moves this card above the others under the same parent.
			if (GameManager.instance.gameData.challenge.kingOfAustralia.winAustralia 
				>= lvls [level].winAustralia) {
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
		// The saved level and the local level are incremented together so the next redraw reads
		// the following entry of lvls.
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
		// Runs the redraw for the new level and then the notice refresh.
		updateNoticing ();
	}
	public void ToCollect()
	{
		// Past the last level, this sets the retired flag, and the redraw that follows destroys
		// the card.
		if (level >= lvls.Length) {
			GameManager.instance.gameData.deactiveChallenge[(int)challengeType] = true;
			UpdateDisplay ();
			return;
		}
		if (GameManager.instance.gameData.challenge.kingOfAustralia.winAustralia >= lvls [level].winAustralia) 
		{
			EventController2.instance.rewardMisstionPanel.gameObject.SetActive (true);
			EventController2.instance.contentSpecialRewardMission.gameObject.SetActive (false);
			EventController2.instance.contentNormalRewardMission.gameObject.SetActive (true);
			// Uses the text last stored by UpdateDisplay, so the card must have been drawn for the
			// current level.
			EventController2.instance.missionTxt.text = mission;
			EventController2.instance.contentNormalRewardMission.transform.GetChild (0).GetChild (0).GetChild (1).GetComponent<Text> ().text 
						= "x " + lvls[level].reward;
			// Replacing the Button drops listeners from any earlier challenge that used the same
			// claim button. DestroyImmediate makes the removal take effect before AddComponent.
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
