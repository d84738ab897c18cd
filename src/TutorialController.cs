/*
 * Runs a step-by-step tutorial overlay in which each child of tutorialPanel is one step, selected
 * by the step field. Each Active method turns on its step's child, and the matching Deactive
 * method turns it off. Many steps take the object returned by
 * GameManager.instance.InstantiateGameObjectUI for a real UI element and parent it under the
 * step's child, so it is shown and hidden with that step. StartTutorial begins at step 0, and
 * Finish or SkipTutorial clear gameData.isTutorial and save it. ActiveDraggingCard and
 * ActiveMatchStats freeze Time.timeScale at 0, and DeactiveDraggingCard and DeactiveMatchStats set
 * it back to 1.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour {
	/// <summary>
	/// Set in Awake. StartTutorial reads activing and calls ActiveFirstTimeInGame through this
	/// static reference rather than through this.
	/// </summary>
	public static TutorialController instance;
	public GameObject tutorialPanel;
	/// <summary>
	/// Set true by StartTutorial and false by Finish and SkipTutorial.
	/// </summary>
	public bool activing;
	public GameObject firstTimeInGame;
	public GameObject tournamentBttn;
	/// <summary>
	/// Index of the tutorialPanel child for the current step. Several coroutines set it before a
	/// wait, so during that wait it names a step that is not shown yet.
	/// </summary>
	public int step;
	public GameObject statsButton;
	public GameObject continueBttn;
	public GameObject noThxBttn;
	public GameObject finishTournamentBttn;
	public GameObject gotoNextWeekBttn;
	public GameObject menuBttn;
	public GameObject trainingBttn;
	public GameObject startTrainBttn;
	public GameObject finishNowBttn;
	public GameObject backBttn;
	public GameObject collectRewardBttn;
	public GameObject collectCoinBttn;
	public GameObject claimBttn;
	public GameObject backClaimBttn;
	public GameObject multiplayerBttn;
	public GameObject ranked1vs1Panel;
	public GameObject firstEvent1vs1;
	/// <summary>
	/// Picks which bracket entry the tournament steps show, using integer division: the round-one
	/// step takes child 3 + pos/2 and the round-two step takes 7 + pos/4, so pos 5 gives children 5
	/// and 8.
	/// </summary>
	public int pos;
	public GameObject worldTourButton;
	public void Ranked1vs1Press(){
		StartCoroutine(Ranked1vs1PressCR());
	}
	/// <summary>
	/// The zero-second wait moves the rest of the setup to a later frame, after DeactiveAll has
	/// already hidden every step.
	/// </summary>
	IEnumerator Ranked1vs1PressCR(){
		DeactiveAll();
		yield return new WaitForSeconds(0f);
		step = 25;
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
		// Parenting the returned panel under step 25's child makes DeactiveAll hide it together
		// with that child.
		GameObject button = GameManager.instance.InstantiateGameObjectUI(ranked1vs1Panel);
		button.transform.SetParent(tutorialPanel.transform.GetChild(step).transform);
	}

	public void FirstEvent1vs1Press(){
		StartCoroutine(FirstEvent1vs1PressCR());
	}
	IEnumerator FirstEvent1vs1PressCR(){
		DeactiveAll();
		yield return new WaitForSeconds(0.5f);
		step = 26;
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
		GameObject button = GameManager.instance.InstantiateGameObjectUI(firstEvent1vs1);
		// The returned object must have a ScaleWithPositionParent component, or GetComponent
		// returns null and this line throws.
		button.GetComponent<ScaleWithPositionParent>().enabled = false;
		button.transform.SetParent(tutorialPanel.transform.GetChild(step).transform);
	}


	/// <summary>
	/// Step 27 has no button of its own; only the step child's existing content appears.
	/// </summary>
	public void ActiveFinishTutorial(){
		DeactiveAll();
		step = 27;
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
	}
	/// <summary>
	/// Ends the tutorial: isTutorial is cleared and saved, so it does not run again on the next
	/// launch.
	/// </summary>
	public void Finish(){
		// Unlike SkipTutorial, this hides only the step children and leaves tutorialPanel itself
		// active.
		DeactiveAll();
		activing = false;
		GameManager.instance.gameData.isTutorial = false;
		GameManager.instance.SaveGameData();
	}
	/// <summary>
	/// Hides tutorialPanel as a whole instead of each step, then clears and saves isTutorial just
	/// as Finish does.
	/// </summary>
	public void SkipTutorial(){
		activing = false;
		tutorialPanel.gameObject.SetActive(false);
		GameManager.instance.gameData.isTutorial = false;
		GameManager.instance.SaveGameData();
	}
	public void Awake () {
		instance = this;
	}
	public void BackFromClaimReward(){
		DeactiveAll();
		step = 23;
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
		GameObject button = GameManager.instance.InstantiateGameObjectUI(backClaimBttn);
		button.transform.SetParent(tutorialPanel.transform.GetChild(step).transform);
	}
	public void MultiplayerButtnPress(){
		DeactiveAll();
		step = 24;
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
		GameObject button = GameManager.instance.InstantiateGameObjectUI(multiplayerBttn);
		button.transform.SetParent(tutorialPanel.transform.GetChild(step).transform);
	}
	/// <summary>
	/// Step 22 only shows its child, with no button parented under it.
	/// </summary>
	public void JustClaimReward(){
		DeactiveAll();
		step = 22;
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
	}
	/// <summary>
	/// Hides whatever step currently names. If a coroutine has set step but is still waiting, this
	/// hides that pending step's child instead of the visible one.
	/// </summary>
	public void Deactive(){
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(false);
	}
	/// <summary>
	/// Hides every step child but leaves tutorialPanel active, and leaves objects parented under
	/// those children in place.
	/// </summary>
	public void DeactiveAll(){
		foreach (Transform c in tutorialPanel.transform) {
			c.gameObject.SetActive (false);
		}
	}
	public void CollectReward(){
		DeactiveAll();
		step = 19;
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
		GameObject button = GameManager.instance.InstantiateGameObjectUI(collectRewardBttn);
		button.transform.SetParent(tutorialPanel.transform.GetChild(step).transform);
	}
	public void CollectFreeCoin(){
		DeactiveAll();
		step = 20;
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
		GameObject button = GameManager.instance.InstantiateGameObjectUI(collectCoinBttn);
		button.transform.SetParent(tutorialPanel.transform.GetChild(step).transform);
		// Activates the returned button explicitly before the step shows.
		button.gameObject.SetActive (true);
	}
	public void ClaimReward(){
		DeactiveAll();
		step = 21;
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
		GameObject button = GameManager.instance.InstantiateGameObjectUI(claimBttn);
		button.transform.SetParent(tutorialPanel.transform.GetChild(step).transform);
	}

	/// <summary>
	/// Shows the panel, hides all step children, then opens step 0 through the static instance.
	/// </summary>
	public void StartTutorial (){
		activing = true;
		tutorialPanel.gameObject.SetActive(true);
		foreach (Transform c in tutorialPanel.transform) {
			c.gameObject.SetActive (false);
		}
		if (TutorialController.instance.activing) {
			instance.ActiveFirstTimeInGame ();
		}
	}
	/// <summary>
	/// Everything is hidden at once, but step 10 appears only after four seconds. During that wait
	/// no step is visible while step already reads 10.
	/// </summary>
	public	void ActiveClaimRewardTournament(){
		DeactiveAll();
		StartCoroutine (ActiveClaimRewardTournamentCR ());
	}
	IEnumerator ActiveClaimRewardTournamentCR(){
		step = 10;
		yield return new WaitForSeconds (4);
		tutorialPanel.transform.GetChild (step).gameObject.SetActive (true);
		GameObject button = GameManager.instance.InstantiateGameObjectUI (gotoNextWeekBttn);
		button.transform.SetParent (tutorialPanel.transform.GetChild (step).transform);
	}
	public	void ActiveFinishTournament(){
		StartCoroutine (ActiveFinishTournamentCR ());
	}
	/// <summary>
	/// Shows step 9 without hiding other steps first, and turns off the Animator on the returned
	/// button.
	/// </summary>
	IEnumerator ActiveFinishTournamentCR(){
		step = 9;
		tutorialPanel.transform.GetChild (step).gameObject.SetActive (true);
		GameObject button = GameManager.instance.InstantiateGameObjectUI (finishTournamentBttn);
		// The null check lets buttons without an Animator pass through.
		if(button.GetComponent<Animator>()!=null)
			button.GetComponent<Animator>().enabled = false;
		button.transform.SetParent (tutorialPanel.transform.GetChild (step).transform);
		yield break;
	}
	/// <summary>
	/// Runs in the same frame as the call, and uses the same step 6 that DeactiveWinMatch hides.
	/// </summary>
	public void ActiveContinueAfterMatch(){
		step = 6;
		tutorialPanel.transform.GetChild (step).gameObject.SetActive (true);
		GameObject button = GameManager.instance.InstantiateGameObjectUI (continueBttn);
		button.transform.SetParent (tutorialPanel.transform.GetChild (step).transform);
	}
	public IEnumerator ActiveContinueAfterMatchCR(){
	
		yield break;
	}
	public void DeactiveWinMatch(){
		step = 6;
		tutorialPanel.transform.GetChild (step).gameObject.SetActive (false);
	}
	public	void ActiveFirstTimeInGame(){
		step = 0;
		tutorialPanel.transform.GetChild (0).gameObject.SetActive (true);
	}
	/// <summary>
	/// Branches on GameManager flags: shortTutorial goes to step 26 via FirstEvent1vs1Press.
	/// Otherwise isWordTourMain goes to step 1 via ActiveFirstPressTournamentButton, and if neither
	/// flag is set it goes to step 28 via WorldTourPress.
	/// </summary>
	public void EndFirsTimeInGameTutorial(){
		step = 0;
		tutorialPanel.transform.GetChild (0).gameObject.SetActive (false);
		if (GameManager.instance.shortTutorial) {
			FirstEvent1vs1Press ();
		} else {
			if (GameManager.instance.isWordTourMain) {
				ActiveFirstPressTournamentButton ();
			} else {
				WorldTourPress ();
			}
		}
	}
	/// <summary>
	/// Hides nothing else first. When reached from EndFirsTimeInGameTutorial, step 0 has just been
	/// hidden.
	/// </summary>
	public void WorldTourPress(){
		step = 28;
		GameObject button = GameManager.instance.InstantiateGameObjectUI(worldTourButton);
		button.transform.SetParent(tutorialPanel.transform.GetChild(step).transform);
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
	}
	public	void ActiveDraggingCard(){
		StartCoroutine (ActiveDraggingCardCR ());
	}
	/// <summary>
	/// Exits without showing anything in the first set of tournament round 2, and whenever the game
	/// is not in GameState.Playing. Step is set to 2 before the state check, so that exit still
	/// leaves step at 2.
	/// </summary>
	IEnumerator ActiveDraggingCardCR(){
		if (GameManager.instance.gameData.currentRoundTournament == 2 && GamePlayController.instance.currentSet == 1){
			yield break;
		}
		step = 2;
		if(GameManager.instance.gameState != GameState.Playing){
				yield break;
		}
		tutorialPanel.transform.GetChild (step).gameObject.SetActive (true);
		// Loops backwards because DestroyImmediate removes a child at once, which would shift
		// later indices in a forward loop. This clears objects named with "Card" from an earlier
		// showing of this step.
		for (int i = tutorialPanel.transform.GetChild (step).transform.childCount -1  ; i >= 0;  i--) {
			if (tutorialPanel.transform.GetChild (step).GetChild (i).name.Contains ("Card")) {
				DestroyImmediate (tutorialPanel.transform.GetChild (step).GetChild (i).gameObject);
			}
		}
		// Each tactic in p1TacticsOnBar is placed under step 2 with its CanvasGroup made
		// interactable and raycast-blocking. The TacticCard on its sixth child then gets the
		// card's local position after reparenting as its target.
		if (ActiveTacticController.instance.p1TacticsOnBar.Count > 0) {
			foreach (GameObject go in ActiveTacticController.instance.p1TacticsOnBar) {
				Debug.Log (go.name+" x");
				GameObject tacticCard = GameManager.instance.InstantiateGameObjectUI (go);
				tacticCard.transform.SetParent (tutorialPanel.transform.GetChild (step).transform);
				tacticCard.GetComponent<CanvasGroup> ().interactable = true;
				tacticCard.GetComponent<CanvasGroup> ().blocksRaycasts = true;
				tacticCard.transform.GetChild (5).GetComponent<TacticCard> ().target = tacticCard.transform.localPosition;
			}
		}
		// Time freezes one frame after the cards are placed, and DeactiveDraggingCard restores
		// timeScale to 1.
		yield return null;
		Time.timeScale = 0f;
	}
	public void ActiveMatchStats(){
		StartCoroutine (ActiveMatchStatsCR ());
	}
	public void ActiveMenuPress(){
		StartCoroutine (ActiveMenuPressCR ());
	}
	/// <summary>
	/// Finishes in one call because of yield break. It shows step 11 without hiding other steps.
	/// </summary>
	IEnumerator ActiveMenuPressCR(){
		step = 11;
		GameObject button =GameManager.instance.InstantiateGameObjectUI (menuBttn);
		button.transform.SetParent(tutorialPanel.transform.GetChild (step).transform);
				tutorialPanel.transform.GetChild (step).gameObject.SetActive (true);
		yield break;
	}
	public void ActiveTrain(){
		DeactiveAll();

		StartCoroutine (ActiveTrainCR ());
	}
	/// <summary>
	/// ActiveTrain hides everything immediately, and step 12 appears half a second later.
	/// </summary>
	IEnumerator ActiveTrainCR(){
		yield return new WaitForSeconds (0.5f);
		step = 12;
		GameObject button =GameManager.instance.InstantiateGameObjectUI (trainingBttn);
		button.transform.SetParent (tutorialPanel.transform.GetChild (step).transform);
		tutorialPanel.transform.GetChild (step).gameObject.SetActive (true);
	}
	/// <summary>
	/// Shows step 5 after a zero-second wait and then freezes time. DeactiveMatchStats is the call
	/// that sets timeScale back to 1.
	/// </summary>
	IEnumerator ActiveMatchStatsCR(){
		step = 5;
		yield return new WaitForSeconds  (0f);
		GameObject button =GameManager.instance.InstantiateGameObjectUI (statsButton);
		button.transform.SetParent (tutorialPanel.transform.GetChild (step).transform);
		tutorialPanel.transform.GetChild (step).gameObject.SetActive (true);
		Time.timeScale = 0f;
	}
	public void DeactiveMatchStats(){
		Time.timeScale = 1f;
		step = 5;
		tutorialPanel.transform.GetChild (step).gameObject.SetActive (false);
	}
	/// <summary>
	/// Shows step 8 without hiding others; DeactiveNoThank hides it again.
	/// </summary>
	public	void ActiveNoThank(){
		step = 8;
		GameObject button =GameManager.instance.InstantiateGameObjectUI (noThxBttn);
		button.transform.SetParent (tutorialPanel.transform.GetChild (step).transform);
		tutorialPanel.transform.GetChild (step).gameObject.SetActive (true);
	}
	public void FinishTrainTutorial(){
		DeactiveAll();
		step = 17;
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
	}
	/// <summary>
	/// Step 18 parents backBttn's returned object before the step child is shown.
	/// </summary>
	public void BackFromTraining(){
		DeactiveAll();
		step = 18;
		GameObject button = GameManager.instance.InstantiateGameObjectUI(backBttn);
		button.transform.SetParent(tutorialPanel.transform.GetChild(step).transform);
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
	}

	public void ActiveFinishPress(){
		DeactiveAll();
		step = 16;
		GameObject button = GameManager.instance.InstantiateGameObjectUI(finishNowBttn);
		button.transform.SetParent(tutorialPanel.transform.GetChild(step).transform);
		button.gameObject.SetActive(true);
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
	}
	/// <summary>
	/// Step 14 hides every other step first and activates the returned startTrainBttn explicitly.
	/// </summary>
	public void ActiveStartTrain(){
		DeactiveAll();
		step = 14;
		GameObject button = GameManager.instance.InstantiateGameObjectUI(startTrainBttn);
		button.transform.SetParent(tutorialPanel.transform.GetChild(step).transform);
		button.gameObject.SetActive(true);
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
	}
	/// <summary>
	/// Step 15 shows the first child of the first entry in EventController.instance.trainingPanel,
	/// reached purely by child index. If any index in that chain is missing, GetChild throws.
	/// </summary>
	IEnumerator AvtiveFinishNowCR(){
		DeactiveAll();
		step = 15;
		yield return new WaitForSeconds(0f);
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
		GameObject button = null;
		button = EventController.instance.trainingPanel.transform.GetChild(0).GetChild(0).gameObject;
		GameObject o = GameManager.instance.InstantiateGameObjectUI(button.transform.GetChild(0).gameObject);
		o.transform.SetParent(tutorialPanel.transform.GetChild(step).transform);
	}
	public void AvtiveFinishNow(){
		StartCoroutine(AvtiveFinishNowCR());
	}
	public void DeactiveNoThank(){
		step = 8;
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(false);
	}
	public void ActiveTrainButtonPress(){
		StartCoroutine(ActiveTrainButtonPressCR());
	}
	/// <summary>
	/// Step 13 follows the same trainingPanel index path as step 15. It then moves the step's child
	/// at index 1 onto the returned object.
	/// </summary>
	IEnumerator ActiveTrainButtonPressCR(){
		DeactiveAll();
		step = 13;
		yield return new WaitForSeconds(0f);
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
		GameObject button = null;
			button = EventController.instance.trainingPanel.transform.GetChild (0).GetChild (0).gameObject;

		GameObject o = GameManager.instance.InstantiateGameObjectUI(button.transform.GetChild(0).gameObject);
		o.transform.SetParent(tutorialPanel.transform.GetChild(step).transform);
		o.transform.SetAsLastSibling();
		GameObject gui = tutorialPanel.transform.GetChild(step).GetChild(1).gameObject;
		gui.transform.SetParent(o.transform);
		gui.transform.SetAsLastSibling();
		// Places the moved child centred below the object: y = -(half object height + half guide
		// height + 50). With heights 200 and 100, y = -(100 + 50 + 50) = -200.
		gui.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -(o.GetComponent<RectTransform>().rect.height/2f + gui.GetComponent<RectTransform>().rect.height/2f+50f));
		yield return null;
	}

	/// <summary>
	/// Step 7 shows the round-two bracket entry at child 7 + pos/4 of a fixed child path inside
	/// EventController.instance.inTournamentPanel.
	/// </summary>
	public IEnumerator ActivePlay2RoundTournamentCR(){
		DeactiveAll();
		step = 7;
			yield return new WaitForSeconds(0f);
			tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
			GameObject button = null;
			button = EventController.instance.inTournamentPanel.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).gameObject;
			GameObject o = GameManager.instance.InstantiateGameObjectUI(button.transform.GetChild(7 + pos / 4).gameObject);
			o.transform.SetParent(tutorialPanel.transform.GetChild(step).transform);
			o.transform.SetAsLastSibling();
			// Child 23 of the returned entry must hold a Button. Play is added as a listener, so
			// pressing it runs EventController.instance.Play.
			o.transform.GetChild(23).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(EventController.instance.Play);
			// Counts from the end, so the last five children are hidden whatever the total is, as
			// long as there are at least five. The guide moved in afterwards becomes the last
			// child and stays visible.
			o.transform.GetChild(o.transform.childCount - 1).gameObject.SetActive(false);
			o.transform.GetChild(o.transform.childCount - 2).gameObject.SetActive(false);
			o.transform.GetChild(o.transform.childCount - 3).gameObject.SetActive(false);
			o.transform.GetChild(o.transform.childCount - 4).gameObject.SetActive(false);
			o.transform.GetChild(o.transform.childCount - 5).gameObject.SetActive(false);
			GameObject gui = tutorialPanel.transform.GetChild(step).GetChild(1).gameObject;
			gui.transform.SetParent(o.transform);
			gui.transform.SetAsLastSibling();
		gui.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -(o.GetComponent<RectTransform>().rect.height/2f + gui.GetComponent<RectTransform>().rect.height/2f+50f));
			o = button.transform.GetChild(7).gameObject;
		yield return null;
	}

	public void ActivePlay2RoundTournament(){
		StartCoroutine (ActivePlay2RoundTournamentCR());
	}
	public void DeactivePlay2RoundTournament(){
		step = 7;
		tutorialPanel.transform.GetChild (step).gameObject.SetActive (false);
	}
	public void ActivePlayRoundTournament(){
		StartCoroutine (ActivePlayRoundTournamentCR());
	}
	/// <summary>
	/// Round-one version of the step-7 setup: step 4, bracket entry 3 + pos/2, same child-23 Play
	/// listener, same hidden last five children and same guide placement.
	/// </summary>
	IEnumerator ActivePlayRoundTournamentCR(){
		step = 4;
		yield return new WaitForSeconds(0f);
		tutorialPanel.transform.GetChild (step).gameObject.SetActive (true);
		GameObject button = null;
		button = EventController.instance.inTournamentPanel.transform.GetChild (0).GetChild (1).GetChild (0).GetChild (0).gameObject;
		GameObject o = GameManager.instance.InstantiateGameObjectUI(button.transform.GetChild(3 + pos/2).gameObject);
		o.transform.SetParent (tutorialPanel.transform.GetChild (step).transform);
		o.transform.SetAsLastSibling();
		o.transform.GetChild(23).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(EventController.instance.Play);

		o.transform.GetChild(o.transform.childCount-1).gameObject.SetActive(false);
		o.transform.GetChild(o.transform.childCount-2).gameObject.SetActive(false);
		o.transform.GetChild(o.transform.childCount-3).gameObject.SetActive(false);
		o.transform.GetChild(o.transform.childCount-4).gameObject.SetActive(false);
		o.transform.GetChild(o.transform.childCount-5).gameObject.SetActive(false);
		GameObject gui = tutorialPanel.transform.GetChild (step).GetChild (1).gameObject;

		gui.transform.SetParent(o.transform);
		gui.transform.SetAsLastSibling();
		gui.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -(o.GetComponent<RectTransform>().rect.height/2f + gui.GetComponent<RectTransform>().rect.height/2f+50f));
		o = button.transform.GetChild(4).gameObject;
		yield return null;
	}
	public void DeactivePlayRoundTournament(){
		step = 4;
		tutorialPanel.transform.GetChild (step).gameObject.SetActive (false);
	}
	/// <summary>
	/// Waits 0.3 seconds, then shows step 3 with the object returned for
	/// GamePlayController.instance.startBttn.
	/// </summary>
	IEnumerator ActiveStartGameCR(){
		step = 3;
		yield return new WaitForSeconds(0.3f);
		tutorialPanel.transform.GetChild (step).gameObject.SetActive (true);
		GameObject button = GameManager.instance.InstantiateGameObjectUI (GamePlayController.instance.startBttn);
		button.transform.SetParent (tutorialPanel.transform.GetChild (step).transform);
		yield return null;
	}
	public void DeactiveStartGame(){
		step = 3;
		tutorialPanel.transform.GetChild (step).gameObject.SetActive (false);
	}
	public void ActiveStartGame(){
		StartCoroutine (ActiveStartGameCR());
	}
	public void DeactiveDraggingCard(){
		Time.timeScale = 1f;
		step = 2;
		tutorialPanel.transform.GetChild (step).gameObject.SetActive (false);
	}

	/// <summary>
	/// Step 1 shows the tournament button with ScaleWithPositionParent disabled.
	/// </summary>
	IEnumerator ActiveFirstPressTournamentButtonCR(){
		DeactiveAll();
		yield return new WaitForSeconds(0f);
		step = 1;
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(true);
		GameObject button = GameManager.instance.InstantiateGameObjectUI(tournamentBttn);
		button.GetComponent<ScaleWithPositionParent> ().enabled = false;
		// A CanvasGroup with ignoreParentGroups set makes this button ignore alpha, interactable
		// and raycast settings from CanvasGroups on its new parents.
		button.AddComponent<CanvasGroup>();
		button.GetComponent<CanvasGroup> ().ignoreParentGroups = true;
		button.transform.SetParent(tutorialPanel.transform.GetChild(step).transform);
	}
	public void ActiveFirstPressTournamentButton(){
		StartCoroutine(ActiveFirstPressTournamentButtonCR());
	}
	public void DeactiveFirstTimeTournament(){
		step = 1;
		tutorialPanel.transform.GetChild(step).gameObject.SetActive(false);
	}
	public void Active(){}
	void Start () {
		
	}
	
	void Update () {
		
	}

}
