/*
 * Tracks the Unbreakable challenge, a ladder of levels in lvls where each level needs a count of
 * break points saved in one set and pays a gold reward. Start reads the level from
 * gameData.challengesLevel, does nothing in multiplayer, and builds updateNoticing from
 * UpdateDisplay plus ChallengeNoticing's refresh. UpdateDisplay switches display children by fixed
 * index to show progress, a completed state or an all-levels-done state. ToCollect opens the
 * shared reward panel once the target is met and wires its claim button to Claim2, which pays
 * gold, advances the level and refreshes through updateNoticing.
 */
using UnityEngine;
[System.Serializable]
public class Unbreakable {
	public int savedBreakingPointInSingleSet;
	public int reward;

}
public class Unbreakable_Challenges : MonoBehaviour {
	/// <summary>
	/// Cast to int to index challengesLevel, deactiveChallenge and waitToCollectChallenge.
	/// </summary>
	ChallengeType challengeType = ChallengeType.Unbreakable;
	public static 	Unbreakable_Challenges instance;
	public int level;
	public GameObject display;
	public Unbreakable[] lvls;
	public delegate void UpdateNoticing();
	public 	UpdateNoticing updateNoticing;
	/// <summary>
	/// When true, UpdateDisplay returns at once; nothing in this class sets it.
	/// </summary>
	public bool isRungingCo;
	void Awake () {
		instance = this;
	}
	public void Start(){
		if (GameManager.instance.gameMode == GameMode.Multiplayer) {
			return;
		}
		level = GameManager.instance.gameData.challengesLevel [(int)challengeType];
		UpdateDisplay ();
		updateNoticing = UpdateDisplay;
		// In multiplayer, Start returns before this point and updateNoticing stays null, yet
		// Claim2 invokes it.
		updateNoticing += ChallengeNoticing.instance.UpdateNoticing;
		updateNoticing ();
	}
	public void UpdateDisplay(){
		if (isRungingCo) {
			return;
		}
		if (GameManager.instance.gameData.deactiveChallenge [(int)challengeType]) {
			if (display != null)
				DestroyImmediate (display.gameObject);
			return;
		}
		for (int i = 0; i <= display.transform.childCount - 1; i++) {
			display.transform.GetChild (i).gameObject.SetActive (false);
		}
		display.transform.GetChild (0).gameObject.SetActive (false);
		// Once every level is done, shows a fixed finished layout (children 11, 5, 8 and 9) and
		// skips the progress text.
		if (level >= lvls.Length) {
			display.transform.GetChild (11).gameObject.SetActive (true);
			display.transform.GetChild (5).gameObject.SetActive (true);
			display.transform.GetChild (8).gameObject.SetActive (true);
			display.transform.GetChild (9).gameObject.SetActive (true);
			return;
		}
		display.transform.GetChild (5).gameObject.SetActive (true);
		display.transform.GetChild (6).gameObject.SetActive (true);
		display.transform.GetChild (7).gameObject.SetActive (true);
		display.transform.GetChild (8).gameObject.SetActive (true);
		display.transform.GetChild (9).gameObject.SetActive (true);
		display.transform.GetChild (6).GetChild (1).GetComponent<UnityEngine.UI.Text> ().text = GameManager.instance.gameData.challenge.unbreakable.savedBreakingPointInSingleSet.ToString () + " / " + lvls [level].savedBreakingPointInSingleSet.ToString ();
		display.transform.GetChild (7).GetChild (1).GetComponent<UnityEngine.UI.Text> ().text = lvls [level].reward.ToString ();
		// The text is also kept in mission, so ToCollect shows whatever UpdateDisplay last built.
		display.transform.GetChild (9).GetComponent<UnityEngine.UI.Text> ().text = mission = "Save " + lvls [level].savedBreakingPointInSingleSet.ToString () + " in a single set";
		// Progress as a float: 3 saved out of a target of 4 gives 0.75, and the value goes past 1
		// once the count exceeds the target.
		display.GetComponent<PercentOfAccomplishment> ().percent =( GameManager.instance.gameData.challenge.unbreakable.savedBreakingPointInSingleSet*1f) / lvls [level].savedBreakingPointInSingleSet;
		// When the target is met, child 10 replaces the progress child 6 and the display moves to
		// the top of its siblings.
		if (GameManager.instance.gameData.challenge.unbreakable.savedBreakingPointInSingleSet >= lvls [level].savedBreakingPointInSingleSet) {
			display.transform.GetChild (10).gameObject.SetActive (true);
			display.transform.GetChild (6).gameObject.SetActive (false);
			display.transform.SetAsFirstSibling ();
		}
	}
	public void Claim2(){
		SoundController.instance.PlayClaimItems ();
		GameManager.instance.gameData.missonsCompleted++;
		EventController2.instance.rewardMisstionPanel.gameObject.SetActive (false);
		EventController2.instance.itemCollected.gameObject.SetActive (false);
		EventController2.instance.itemCollected.gameObject.SetActive (true);
		EventController.instance.DeactiveObjectAfter (EventController2.instance.itemCollected, 2);
		GameManager.instance.gameData.gold += lvls [level].reward;
		GameManager.instance.gameData.waitToCollectChallenge [(int)challengeType] = false;
		// The saved level and the in-memory level both advance, which keeps them equal.
		GameManager.instance.gameData.challengesLevel [(int)challengeType]++;
		level++;
		EventController.instance.UpdateGoldCash ();
		updateNoticing ();
	}
	public void ToCollect(){
		// With no level left, the challenge is marked deactive and UpdateDisplay then destroys
		// display.
		if (level >= lvls.Length) {
			GameManager.instance.gameData.deactiveChallenge [(int)challengeType] = true;
			UpdateDisplay ();
			return;
		}
		if (GameManager.instance.gameData.challenge.unbreakable.savedBreakingPointInSingleSet >= lvls [level].savedBreakingPointInSingleSet) {
			EventController2.instance.rewardMisstionPanel.gameObject.SetActive (true);
			EventController2.instance.contentSpecialRewardMission.gameObject.SetActive (false);
			EventController2.instance.contentNormalRewardMission.gameObject.SetActive (true);
			EventController2.instance.missionTxt.text = mission;
			EventController2.instance.contentNormalRewardMission.transform.GetChild (0).GetChild (0).GetChild (1).GetComponent<UnityEngine.UI.Text> ().text = "x " + lvls [level].reward;
			// Removing the old Button and adding a new one leaves the claim button with only this
			// challenge's Claim2 listener.
			if (EventController2.instance.claimBttn.GetComponent<UnityEngine.UI.Button> () != null) {
				DestroyImmediate (EventController2.instance.claimBttn.GetComponent<UnityEngine.UI.Button> ());
			}
			EventController2.instance.claimBttn.AddComponent<UnityEngine.UI.Button> ();
			EventController2.instance.claimBttn.GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (
				() => {
					Claim2 ();
				});
		}
	}
	string mission;
}
