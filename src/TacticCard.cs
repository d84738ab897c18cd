/*
 * Drives one tactic card whose role comes from the integer type field: a deck slot or collection
 * card in the tactic editor, a level or purchase lock, an empty slot, a card waiting on the
 * in-match bar, or a card whose effect is running. Start and GetAvatar bind the card to an entry
 * of Generation.instance.tactics and draw its art. The pointer handlers share drag state through
 * EventController.instance (firstCardDraged, secondCardDraged, onDrag), so OnPointerUp can either
 * swap deck slots in GameData or play a bar card into ActiveTacticController. When an effect
 * starts, CheckingContext picks default, favorable or unfavorable effect values from the match
 * state and doubles them on a counter-color bonus. Update then eases in-match cards toward their
 * target pose and runs down the cooldown or effect timer, which finishes in EndEffectCardCo.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Sits on a child of the card's root object, so most visuals are reached through fixed child
/// positions of this object or of transform.parent. Changing the prefab's child order changes what
/// every GetChild call here toggles.
/// </summary>
public class TacticCard : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IEndDragHandler, IPointerUpHandler, IPointerEnterHandler, IDragHandler, IPointerExitHandler
{
    public int x=1;
    public int type; // 0: Desk; 1: Box; 2: Hole; 3:Locking; 4:Lock Equipped, 5: On Using, 6: equipping, 7: On Using In Different Style
    /// <summary>
    /// For most types this is a position in Generation.instance.tactics. Start replaces it for desk
    /// cards (type 0) with the value stored in their deskTactics slot, and sets it to the sibling
    /// index for empty-slot cards (type 2).
    /// </summary>
    public int index;
    public int levelToUnlock;
    public int moneyToUnlocks;
    /// <summary>
    /// Set in OnPointerDown and cleared in OnPointerUp. OnDrag marks a drag as started only while
    /// it is set.
    /// </summary>
    public bool touchedDown;
    /// <summary>
    /// Counts down in Update while isRunningCover is true. sumTime keeps the starting value, so the
    /// bars can be scaled by the fraction that remains.
    /// </summary>
    public float timeActiveCard;
    public bool isRunningCover; 
    public int typeRunningCover; // 1: Run For Deactive; 2: Run For Active
    /// <summary>
    /// The local position that Update smooth-damps the parent toward for types 5, 6 and 7. It is
    /// assigned outside this class.
    /// </summary>
    public Vector3 target;
    public int remainingPoint;
    public float remainingTimeRunningOver = 0;
    public float sumTime = 0;
    /// <summary>
    /// Filled by CheckingContext from the tactic's default, favorable or unfavorable duration.
    /// RunForActiveCardInGame multiplies it by the game speed to get the effect time.
    /// </summary>
    public int duration = 0;
    /// <summary>
    /// Effect vectors for the card's own side (me) and the other side (op). They are reset to the
    /// tactic defaults on every CheckingContext and doubled when the counter bonus applies.
    /// </summary>
    public Vector2Int me = new Vector2Int(0, 0);
    public Vector2Int op = new Vector2Int(0, 0);

    /// <summary>
    /// Compared with the local team in IsOurTeam. It also decides which child Trap and ActiveTrapCR
    /// toggle: team 1 uses the third-from-last child and every other team uses the
    /// second-from-last.
    /// </summary>
    public int team = 0;
    public VectorEffectType meType;
    public VectorEffectType opType;
    public bool isEnergyAddedOnEffect;
    public bool isCalculated;
    public int typeToTarget = 0;
    public Vector3 previousTarget = Vector3.zero;
    /// <summary>
    /// While true, Update returns early, so the parent is not pulled back toward target.
    /// OnPointerUp clears it.
    /// </summary>
    public bool onDrag;
    public bool didFlip;
    public bool trap;
    /// <summary>
    /// Given the local MultiplayerManager id when a multiplayer card is played. OnPointerUp
    /// compares it to decide whether the bar goes on cooldown.
    /// </summary>
    public int id;
    
    public void DoFlip()
    {
        // Runs as a coroutine so the card can wait for the parent's flip rotation frame by frame.
        StartCoroutine(DoFlipCR());
    }
    public void ShowBonus()
    {
        // Shows the parent's child 8, the same badge that CheckingContext uses for the counter
        // bonus.
        transform.parent.GetChild(8).gameObject.SetActive(true);
    }
    IEnumerator DoFlipCR()
    {
        // localEulerAngles.y is reported in the range 0 to 360. The loop keeps waiting until the
        // parent has turned at least to 270 degrees, which is past edge-on.
        while(transform.parent.localEulerAngles.y<270)
        {
            yield return new WaitForEndOfFrame();
        }
        // The face-down cover is taken to be the third-from-last child, so adding children after
        // it would hide the wrong object.
        transform.GetChild(transform.childCount - 3).gameObject.SetActive(false);
    }
    public void ActiveTrap()
    {
        StartCoroutine(ActiveTrapCR());
    }
    /// <summary>
    /// Waits one frame first so the rotation set by the caller is visible before the checks run.
    /// </summary>
    IEnumerator ActiveTrapCR()
    {
        yield return new WaitForEndOfFrame();
        // A card already lying flat (z at most 1 degree) ends here and keeps its trap marker.
        if (transform.localEulerAngles.z <= 1f) yield break;
        // Unity reports the angle in 0 to 360, so a card turning back past zero reads as about
        // 359. The loop waits until z reaches 320 or more.
        while (transform.localEulerAngles.z < 320f)
        {
            yield return new WaitForEndOfFrame();
        }
        // Same child choice as Trap, so the marker that Trap shows is the one hidden here.
        if(team != 1)
        {
            transform.GetChild(transform.childCount - 2).gameObject.SetActive(false);
        }
        else
        {
            transform.GetChild(transform.childCount - 3).gameObject.SetActive(false);
        }
    }   
    public void Trap()
    {
        // Shows the trap marker: the second-from-last child for any team other than 1, and the
        // third-from-last for team 1.
        if (team != 1)
        {
            transform.GetChild(transform.childCount - 2).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(transform.childCount - 3).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Groups tactic kinds: the Increase family → 0, Decrease → 1, Neuter → 2,
    /// anything else → 3. The result names the "Type/" sprite and picks the text material in
    /// GetAvatar.
    /// </summary>
    public int TypeOfTypeTactic(TypePlayingTactic t)
    {
        if (t ==TypePlayingTactic.Increase1 || t == TypePlayingTactic.Increase2 || t == TypePlayingTactic.Increase3 || t == TypePlayingTactic.increase4 || t == TypePlayingTactic.Increase5 || t == TypePlayingTactic.Increase6 
        || t == TypePlayingTactic.Increase7)
        {
            return 0;
        }
        if (t == TypePlayingTactic.Decrease1 || t == TypePlayingTactic.Decrease2 || t == TypePlayingTactic.Decrease3 ||
            t == TypePlayingTactic.Decrease4 || t == TypePlayingTactic.Decrease5 || t == TypePlayingTactic.Decrease6 ||
            t == TypePlayingTactic.Decrease7)
        {
            return 1;
        }
        if (t == TypePlayingTactic.Neuter1 || t == TypePlayingTactic.Neuter2 || t == TypePlayingTactic.Neuter3 || t == TypePlayingTactic.Neuter4 || t == TypePlayingTactic.Neuter5 || t == TypePlayingTactic.Neuter6 || t == TypePlayingTactic.Neuter7)
        {
            return 2;
        }
        return 3;
    }
    /// <summary>
    /// Refreshes the card's face from the tactic at index: avatar, type icon, level badge, name
    /// text and its material, and lock or new markers. Start calls it for desk and collection
    /// cards, and OnPointerUp calls it for a freshly played card.
    /// </summary>
    public void GetAvatar()
    {
        // An index of -1 marks an empty binding, so the whole card root is hidden and nothing else
        // is drawn.
        if (type == -1 && index == -1)
        {
            transform.parent.gameObject.SetActive(false);
            return;
        }
        if (index == -1)
        {
            transform.parent.gameObject.SetActive(false);
            return;
        }      
         // The Button is destroyed and recreated so that repeated refreshes leave exactly one
         // ShowInfoCard listener on it. Adding a second listener to the old Button would open the
         // info panel twice.
         if (type == 0 || type == 1 || type == -1)
        {
            
            if (GetComponent<Button>() != null)
            {

                DestroyImmediate(gameObject.GetComponent<Button>());
            }
            gameObject.AddComponent<Button>();
            gameObject.GetComponent<Button>().onClick.AddListener(ShowInfoCard);
        }
        // Every child starts hidden. The lines that follow switch on only the ones this card
        // needs.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        // Only has an effect for types 7 and 5. CheckingContext then runs before the face children
        // are switched on again.
        CheckBonus();
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(2).gameObject.SetActive(true);
        transform.GetChild(4).gameObject.SetActive(true);
        transform.GetChild(5).gameObject.SetActive(true);
        // Avatar sprites are numbered from 1. A tactic whose nameTactic enum value is 4 loads
        // "avatar/5".
        transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load
                     <Sprite>("avatar/" + ((int)Generation.instance.tactics[index].nameTactic + 1));
        transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = Resources.Load
        <Sprite>("avatar/" + ((int)Generation.instance.tactics[index].nameTactic + 1));
        // The "_" suffix selects the alternate avatar sprite. For example, enum value 4 loads
        // "avatar/5_".
        transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load
                    <Sprite>("avatar/" + ((int)Generation.instance.tactics[index].nameTactic + 1) + "_");
        // Loads "Type/0" to "Type/3" according to the group returned by TypeOfTypeTactic.
        transform.GetChild(4).GetComponent<Image>().sprite = Resources.Load
                    <Sprite>("Type/" + TypeOfTypeTactic(Generation.instance.tactics[index].typePlayingTactic));
        // The name text gets the blue, green, red or pink font material from EventController2,
        // matching the four groups in order 0 to 3.
        if (TypeOfTypeTactic(Generation.instance.tactics[index].typePlayingTactic) == 0)
        {
            transform.GetChild(2).GetChild(1).GetComponent<TextMeshProUGUI>().fontSharedMaterial = EventController2.instance.blueTxtShader;
        }
        else if(TypeOfTypeTactic(Generation.instance.tactics[index].typePlayingTactic) == 1)
        {
            transform.GetChild(2).GetChild(1).GetComponent<TextMeshProUGUI>().fontSharedMaterial = EventController2.instance.greenTxtShader;
        }
        else if (TypeOfTypeTactic(Generation.instance.tactics[index].typePlayingTactic) == 2)
        {
            transform.GetChild(2).GetChild(1).GetComponent<TextMeshProUGUI>().fontSharedMaterial = EventController2.instance.redTxtShader;
        }
        else if (TypeOfTypeTactic(Generation.instance.tactics[index].typePlayingTactic) == 3)
        {
            transform.GetChild(2).GetChild(1).GetComponent<TextMeshProUGUI>().fontSharedMaterial = EventController2.instance.pinkTxtShader;
        }

        // Level sprites are also offset by one, so level 0 loads "level/1".
        transform.GetChild(5).GetComponent<Image>().sprite = Resources.Load
                 <Sprite>("level/" + ((int)Generation.instance.tactics[index].level +1));
        transform.GetChild(2).GetChild(1).GetComponent<TextMeshProUGUI>().text = NameTactic(Generation.instance.tactics[index].nameTactic);
        // Clears the favorable, unfavorable and bonus badges on the parent.
        transform.parent.GetChild(6).gameObject.SetActive(false);
        transform.parent.GetChild(7).gameObject.SetActive(false);
        transform.parent.GetChild(8).gameObject.SetActive(false);
        // A tactic flagged as just unlocked shows the highlight in child 8, but only on desk and
        // collection cards. OnPointerUp clears the flag once the card is moved.
        if (GameManager.instance.gameData.justUnlockTactics[index])
        {

            if (type == 0 || type == 1)
            {           
            transform.transform.GetChild(8).gameObject.SetActive(true);
            }
        }
        // A collection card the player has not unlocked uses the alternate sprite on all three
        // images and shows the lock marker in child 9.
        if (!GameManager.instance.gameData.unlockedTactic[index] && type == 1)
        {
            transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load
                    <Sprite>("avatar/" + ((int)Generation.instance.tactics[index].nameTactic + 1) + "_");
            transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = Resources.Load
                    <Sprite>("avatar/" + ((int)Generation.instance.tactics[index].nameTactic + 1) + "_");
            transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load
                    <Sprite>("avatar/" + ((int)Generation.instance.tactics[index].nameTactic + 1) + "_");
            transform.GetChild(9).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Maps each TacticName to the label printed on the card. The "\n" splits long names over two
    /// lines. Names not listed here return an empty string.
    /// </summary>
    public string NameTactic(TacticName type)
    {
        if (type == TacticName.Ace)
        {
            return "ACE";
        }else if(type == TacticName.AggressiveReturn)
        {
            return "Agressive\nReturn";
        }
        else if (type == TacticName.AllCourtAttack)
        {
            return "All Court\nAttack";
        }
        else if (type == TacticName.BuyingTime)
        {
            return "Buying\nTime";
        }
        else if (type == TacticName.Concentration)
        {
            return "Concentration";
        }
        else if (type == TacticName.DefendingBaseline)
        {
            return "Defending\nBaseline";
        }
        else if (type == TacticName.DropshotAttack)
        {
            return "Dropshot\nAttack";
        }
        else if (type == TacticName.ForehandMissile)
        {
            return "Forehand\nMissile";
        }
        else if (type == TacticName.Lobbing)
        {
            return "Lobbing";
        }
        else if (type == TacticName.LongRally)
        {
            return "Long\nRally";
        }
        else if (type == TacticName.LoudGrunting)
        {
            return "Loud\nGrunting";
        }
        else if (type == TacticName.LowFeetReturn)
        {
            return "Low Feet\nReturn";
        }
        else if (type == TacticName.MasteredBackhand)
        {
            return "Mastered\nBackhand";
        }
        else if (type == TacticName.ServeAndVolley)
        {
            return "Serve\nAnd Volley";
        }
        else if (type == TacticName.NetRushing)
        {
            return "Net\nRushing";
        }
        else if (type == TacticName.PaceControl)
        {
            return "Pace\nControl";
        }
        else if (type == TacticName.Passing)
        {
            return "Passing";
        }
        else if (type == TacticName.Smashing)
        {
            return "Smashing";
        }
        else if (type == TacticName.TalkingRisk)
        {
            return "Taking\nRisk";
        }
        else if (type == TacticName.WinningAttitude)
        {
            return "Winning\nAttitude";
        }
        else if (type == TacticName.DeepSlicing)
        {
            return "Deep\nSlicing";
        }
        else if (type == TacticName.NerverGiveUp)
        {
            return "Never\nGive Up";
        }
        else if (type == TacticName.PressureMaker)
        {
            return "Presure\nMaker";
        }
        else if (type == TacticName.CounterPucher)
        {
            return "Counter\nPucher";
        }
        return "";

    }
    /// <summary>
    /// Only collection (1), desk (0) and bar (7) cards react to a press. The press makes this card
    /// the drag source and clears any earlier drop target.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
      
        Debug.Log("Yes");
        if(type ==7 || type == 1 || type == 0)
        {
            // A card whose cooldown or effect cover is running cannot be picked up.
            if (isRunningCover) return;
            // Locked collection cards cannot be dragged onto the desk.
            if (type == 1 && !GameManager.instance.gameData.unlockedTactic[index]) return;
            EventController.instance.firstCardDraged = this;
            EventController.instance.secondCardDraged = null;
            // Runs after firstCardDraged has been set. At match start a bar card still becomes the
            // source, but touchedDown stays false, so OnPointerUp neither plays it nor swaps it.
            if (GamePlayController.instance.isJustStarting) if (type == 7) return;
            touchedDown = true;
            // During the tutorial, touching a card ends the drag prompt.
            if (TutorialController.instance.activing)
            {
                TutorialController.instance.DeactiveDraggingCard();
            }

        }
    }
    /// <summary>
    /// In multiplayer the local team number comes from MultiplayerManager. In single player team 1
    /// is always the player's side.
    /// </summary>
    public bool IsOurTeam()
    {
        if (GameManager.instance.gameMode == GameMode.Multiplayer)
        {
            return team == MultiplayerManager.instance.team;
        }
        else
        {
            return team == 1;
        }
    }
    /// <summary>
    /// Returns the icon for whichever favorable context of the tactic holds right now, or null when
    /// none does. Its checks mirror StringFavorableContext, so CheckingContext can pair this icon
    /// with that text.
    /// </summary>
    public Sprite ContextSprite()
    {
        // The rating checks use the card owner's point of view. For a card that is not ours,
        // "opponent" means p1 and OurTeamRating, while the card's own side is p2 and OpTeamRating.
        if (!IsOurTeam())
        {

            if (Generation.instance.tactics[index].favorableContext == Context.DuringFinalSet)
            {
                // The final set is set 3 in best-of-3 and set 5 in best-of-5. Set 3 of a best-of-5
                // match does not count.
                if ((GamePlayController.instance.currentSet == 3 &&GameManager.instance.matchFormat == MatchFormat.BestOf3) || (GamePlayController.instance.currentSet == 5 && GameManager.instance.matchFormat == MatchFormat.BestOf5))
                {
                    return EventController3.instance.duringFinalSet;
                }
            }
            if (Generation.instance.tactics[index].favorableContext == Context.DuringTieBreak && GamePlayController.instance.isOnTieBreak)
            {
                return EventController3.instance.duringTieBreak;
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OnClayCourt && GameManager.instance.matchSurface == Surface.Clay)
            {
                return EventController3.instance.onClayCourt;
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OnGrassCourt && GameManager.instance.matchSurface == Surface.Grass)
            {
                return EventController3.instance.onGrassCourt;
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OnHardCourt && GameManager.instance.matchSurface == Surface.Hard)
            {
                return EventController3.instance.onHardCourt;
            }
            // A 0.1 margin keeps small rating swings from counting. With OurTeamRating 3.0, a
            // running value of 2.85 is below 2.9 and counts as decreased, while 2.95 does not.
            if (Generation.instance.tactics[index].favorableContext == Context.OpponentTennisLevelDecreased && GamePlayController.instance.p1ExperienceLevelValueRunning < GamePlayController.instance.OurTeamRating() -0.1f)
            {
                return EventController3.instance.opponentRatingDecreased;
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OpponentTennisLevelIncreased && GamePlayController.instance.p1ExperienceLevelValueRunning > GamePlayController.instance.OurTeamRating() + 0.1f)
            {
                return EventController3.instance.opponentRatingIncreased;
            }
            if (Generation.instance.tactics[index].favorableContext == Context.TennisLevelDecreased && GamePlayController.instance.p2ExperienceLevelValueRunning < GamePlayController.instance.OpTeamRating()- 0.1f)
            {
                return EventController3.instance.ratingDecreased;
            }
            if (Generation.instance.tactics[index].favorableContext == Context.TennisLevelIncreased && GamePlayController.instance.p2ExperienceLevelValueRunning > GamePlayController.instance.OpTeamRating() + 0.1f)
            {
                return EventController3.instance.ratingIncreased;
            }
            // CheckSetMatchAndLosing receives whether the card is ours, so the game controller
            // decides which side is losing.
            if (Generation.instance.tactics[index].favorableContext == Context.DuringSetMatchAndLosing && (GamePlayController.instance.CheckSetMatchAndLosing(IsOurTeam())))
            {
                return EventController3.instance.duringFinalSetAndLosing;
            }
        } else
        {
            // For our own cards the p1 and p2 roles are swapped against the branch above: p2 is
            // the opponent and p1 is our side.
            if (Generation.instance.tactics[index].favorableContext == Context.DuringFinalSet)
            {
                if ((GamePlayController.instance.currentSet == 3 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (GamePlayController.instance.currentSet == 5 && GameManager.instance.matchFormat == MatchFormat.BestOf5))
                {
                    return EventController3.instance.duringFinalSet;
                }
            }
            if (Generation.instance.tactics[index].favorableContext == Context.DuringTieBreak && GamePlayController.instance.isOnTieBreak)
            {
                return EventController3.instance.duringTieBreak;
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OnClayCourt && GameManager.instance.matchSurface == Surface.Clay)
            {
                return EventController3.instance.onClayCourt;
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OnGrassCourt && GameManager.instance.matchSurface == Surface.Grass)
            {
                return EventController3.instance.onGrassCourt;
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OnHardCourt && GameManager.instance.matchSurface == Surface.Hard)
            {
                return EventController3.instance.onHardCourt;
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OpponentTennisLevelDecreased && GamePlayController.instance.p2ExperienceLevelValueRunning < GamePlayController.instance.OpTeamRating() - 0.1f)
            {
                return EventController3.instance.opponentRatingDecreased;
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OpponentTennisLevelIncreased && GamePlayController.instance.p2ExperienceLevelValueRunning > GamePlayController.instance.OpTeamRating() + 0.1f)
            {
                return EventController3.instance.opponentRatingIncreased;
            }
            if (Generation.instance.tactics[index].favorableContext == Context.TennisLevelDecreased && GamePlayController.instance.p1ExperienceLevelValueRunning < GamePlayController.instance.OurTeamRating() - 0.1f)
            {
                return EventController3.instance.ratingDecreased;
            }
            if (Generation.instance.tactics[index].favorableContext == Context.TennisLevelIncreased && GamePlayController.instance.p1ExperienceLevelValueRunning > GamePlayController.instance.OurTeamRating() + 0.1f)
            {
                return EventController3.instance.ratingIncreased;
            }
            if (Generation.instance.tactics[index].favorableContext == Context.DuringSetMatchAndLosing && (GamePlayController.instance.CheckSetMatchAndLosing(IsOurTeam())))
            {
                return EventController3.instance.duringFinalSetAndLosing;
            }
        }      
        // Null is returned when the tactic's favorable context does not hold right now.
        return null;
    }
    /// <summary>
    /// Returns the label of the tactic's favorable context when it holds right now, and "None"
    /// otherwise. IsFavorableContext depends on that exact sentinel.
    /// </summary>
    public string StringFavorableContext()
    {
        if (!IsOurTeam())
        {
            if (Generation.instance.tactics[index].favorableContext == Context.DuringFinalSet)
            {
                // Same final-set rule as in ContextSprite: set 3 of best-of-3 or set 5 of
                // best-of-5.
                if ((GamePlayController.instance.currentSet == 3 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (GamePlayController.instance.currentSet == 5 && GameManager.instance.matchFormat == MatchFormat.BestOf5))
                {
                    return "During Final Set";
                }
            }
            if (Generation.instance.tactics[index].favorableContext == Context.DuringTieBreak && GamePlayController.instance.isOnTieBreak)
            {
                return "During Tie Break";
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OnClayCourt && GameManager.instance.matchSurface == Surface.Clay)
            {
                return "On Clay Court";
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OnGrassCourt && GameManager.instance.matchSurface == Surface.Grass)
            {
                return "On Grass Court";
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OnHardCourt && GameManager.instance.matchSurface == Surface.Hard)
            {
                return "On Hard Court";
            }
            // Here the opponent of the card owner is p1, compared with OurTeamRating using the 0.1
            // margin.
            if (Generation.instance.tactics[index].favorableContext == Context.OpponentTennisLevelDecreased && GamePlayController.instance.p1ExperienceLevelValueRunning < GamePlayController.instance.OurTeamRating() - 0.1f)
            {
                return "Opponent Rating Decreased";
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OpponentTennisLevelIncreased && GamePlayController.instance.p1ExperienceLevelValueRunning > GamePlayController.instance.OurTeamRating() + 0.1f)
            {
                return "Opponent Rating Increased";
            }
            if (Generation.instance.tactics[index].favorableContext == Context.TennisLevelDecreased && GamePlayController.instance.p2ExperienceLevelValueRunning < GamePlayController.instance.OpTeamRating() - 0.1f)
            {
                Debug.Log("other runing " + GamePlayController.instance.p1ExperienceLevelValueRunning + " base " + GamePlayController.instance.OurTeamRating());
                return "Rating Decreased";
            }
            if (Generation.instance.tactics[index].favorableContext == Context.TennisLevelIncreased && GamePlayController.instance.p2ExperienceLevelValueRunning > GamePlayController.instance.OpTeamRating() + 0.1f)
            {
                Debug.Log("other runing " + GamePlayController.instance.p1ExperienceLevelValueRunning + " base " + GamePlayController.instance.OurTeamRating());
                return "Rating Increased";
            }
            if (Generation.instance.tactics[index].favorableContext == Context.DuringSetMatchAndLosing && (GamePlayController.instance.CheckSetMatchAndLosing(IsOurTeam())))
            {
                return "During Set Match And Losing";
            }
        } else
        {

            if (Generation.instance.tactics[index].favorableContext == Context.DuringFinalSet)
            {
                if ((GamePlayController.instance.currentSet == 3 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (GamePlayController.instance.currentSet == 5 && GameManager.instance.matchFormat == MatchFormat.BestOf5))
                {
                    return "During Final Set";
                }
            }
            if (Generation.instance.tactics[index].favorableContext == Context.DuringTieBreak && GamePlayController.instance.isOnTieBreak)
            {
                return "During Tie Break";
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OnClayCourt && GameManager.instance.matchSurface == Surface.Clay)
            {
                return "On Clay Court";
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OnGrassCourt && GameManager.instance.matchSurface == Surface.Grass)
            {
                return "On Grass Court";
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OnHardCourt && GameManager.instance.matchSurface == Surface.Hard)
            {
                return "On Hard Court";
            }
            // For our own cards the opponent is p2, compared with OpTeamRating.
            if (Generation.instance.tactics[index].favorableContext == Context.OpponentTennisLevelDecreased && GamePlayController.instance.p2ExperienceLevelValueRunning < GamePlayController.instance.OpTeamRating() - 0.1f)
            {
                return "Opponent Rating Decreased";
            }
            if (Generation.instance.tactics[index].favorableContext == Context.OpponentTennisLevelIncreased && GamePlayController.instance.p2ExperienceLevelValueRunning > GamePlayController.instance.OpTeamRating() + 0.1f)
            {
                return "Opponent Rating Increased";
            }
            if (Generation.instance.tactics[index].favorableContext == Context.TennisLevelDecreased && GamePlayController.instance.p1ExperienceLevelValueRunning < GamePlayController.instance.OurTeamRating() - 0.1)
            {
                Debug.Log("runing " + GamePlayController.instance.p1ExperienceLevelValueRunning + " base " + GamePlayController.instance.OurTeamRating());
                return "Rating Decreased";
            }
            if (Generation.instance.tactics[index].favorableContext == Context.TennisLevelIncreased && GamePlayController.instance.p1ExperienceLevelValueRunning > GamePlayController.instance.OurTeamRating() + 0.1)
            {
                Debug.Log("runing " + GamePlayController.instance.p1ExperienceLevelValueRunning + " base " + GamePlayController.instance.OurTeamRating());
                return "Rating Increased";
            }
            if (Generation.instance.tactics[index].favorableContext == Context.DuringSetMatchAndLosing && GamePlayController.instance.CheckSetMatchAndLosing(IsOurTeam()))
            {
                return "During Set Match And Losing";
            }
        }
     
        // "None" is the sentinel that IsFavorableContext compares against. Changing it here means
        // changing it there as well.
        return "None";


    }
    /// <summary>
    /// Returns the label of the tactic's unfavorable context (unfavorateContext) when it holds
    /// right now, and "None" otherwise. It is read through IsUnfavorableContext and
    /// CheckingContext.
    /// </summary>
    public string StringUnfavorableContext()
    {
        if (IsOurTeam())
        {

            if (Generation.instance.tactics[index].unfavorateContext == Context.DuringFinalSet)
            {
                if ((GamePlayController.instance.currentSet == 3 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (GamePlayController.instance.currentSet == 5 && GameManager.instance.matchFormat == MatchFormat.BestOf5))
                {
                    return "During Final Set";
                }
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.DuringTieBreak && GamePlayController.instance.isOnTieBreak)
            {
                return "During Tie Break";
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.OnClayCourt && GameManager.instance.matchSurface == Surface.Clay)
            {
                return "On Clay Court";
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.OnGrassCourt && GameManager.instance.matchSurface == Surface.Grass)
            {
                return "On Grass Court";
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.OnHardCourt && GameManager.instance.matchSurface == Surface.Hard)
            {
                return "On Hard Court";
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.OpponentTennisLevelDecreased && GamePlayController.instance.p1ExperienceLevelValueRunning < GamePlayController.instance.OurTeamRating() - 0.1f)
            {
                return "Opponent Rating Decreased";
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.OpponentTennisLevelIncreased && GamePlayController.instance.p1ExperienceLevelValueRunning > GamePlayController.instance.OurTeamRating() + 0.1f)
            {
                return "Opponent Rating Increased";
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.TennisLevelDecreased && GamePlayController.instance.p2ExperienceLevelValueRunning < GamePlayController.instance.OpTeamRating() - 0.1f)
            {
                return "Rating Decreased";
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.TennisLevelIncreased && GamePlayController.instance.p2ExperienceLevelValueRunning > GamePlayController.instance.OpTeamRating() + 0.1f)
            {
                return "Rating Increased";
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.DuringSetMatchAndLosing && (GamePlayController.instance.CheckSetMatchAndLosing(IsOurTeam())))
            {
                return "During Set Match And Losing";
            }
        } else
        {
            if (Generation.instance.tactics[index].unfavorateContext == Context.DuringFinalSet)
            {
                if ((GamePlayController.instance.currentSet == 3 && GameManager.instance.matchFormat == MatchFormat.BestOf3) || (GamePlayController.instance.currentSet == 5 && GameManager.instance.matchFormat == MatchFormat.BestOf5))
                {
                    return "During Final Set";
                }
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.DuringTieBreak && GamePlayController.instance.isOnTieBreak)
            {
                return "During Tie Break";
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.OnClayCourt && GameManager.instance.matchSurface == Surface.Clay)
            {
                return "On Clay Court";
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.OnGrassCourt && GameManager.instance.matchSurface == Surface.Grass)
            {
                return "On Grass Court";
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.OnHardCourt && GameManager.instance.matchSurface == Surface.Hard)
            {
                return "On Hard Court";
            }
            // The rating checks in this branch compare against the ratings directly, with no 0.1
            // margin.
            if (Generation.instance.tactics[index].unfavorateContext == Context.OpponentTennisLevelDecreased && GamePlayController.instance.p2ExperienceLevelValueRunning < GamePlayController.instance.OpTeamRating())
            {
                return "Opponent Rating Decreased";
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.OpponentTennisLevelIncreased && GamePlayController.instance.p2ExperienceLevelValueRunning > GamePlayController.instance.OpTeamRating())
            {
                return "Opponent Rating Increased";
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.TennisLevelDecreased && GamePlayController.instance.p1ExperienceLevelValueRunning < GamePlayController.instance.OurTeamRating())
            {
                return "Rating Decreased";
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.TennisLevelIncreased && GamePlayController.instance.p1ExperienceLevelValueRunning > GamePlayController.instance.OurTeamRating())
            {
                return "Rating Increased";
            }
            if (Generation.instance.tactics[index].unfavorateContext == Context.DuringSetMatchAndLosing && (GamePlayController.instance.CheckSetMatchAndLosing(IsOurTeam())))
            {
                return "During Set Match And Losing";
            }
        }   
        // Same "None" sentinel as StringFavorableContext.
        return "None";


    }
    public bool IsFavorableContext()
    {
        bool isOurTeam = IsOurTeam();
        // The favorable context holds when StringFavorableContext names it.
        return StringFavorableContext() != "None";
    }
    /// <summary>
    /// True whenever StringUnfavorableContext finds a matching context. CheckingContext asks this
    /// only after the favorable test has failed.
    /// </summary>
    public bool IsUnfavorableContext()
    {
        return StringUnfavorableContext() != "None";
    }
    /// <summary>
    /// StartCoroutine runs the body up to the first yield straight away, so CheckingContext has
    /// finished before CheckBonus returns. Callers can read duration, me and op immediately after
    /// it.
    /// </summary>
    public IEnumerator CheckBonusCR()
    {
        CheckingContext();
        yield return new WaitForSeconds(1);
        if (this == null)
        {
            yield break;
        }
    }
    /// <summary>
    /// Color group from the tactic index, with 24 tactics per cycle: 0–6 gives 1, 7–13 gives 2,
    /// 14–20 gives 3, and 21–23 gives 0. For example, index 30 gives 30 % 24 = 6, so group 1.
    /// </summary>
    public int TypeCard(int index)
    {
        if (index % 24 < 7)
        { 
            return 1;
        }
        else if (index % 24 < 14)
        {
            return 2;
        }
        else if (index % 24 < 21)
        {
            return 3;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// The group this tactic beats: 1 beats 2, 2 beats 3, and 3 beats 1. Indices 21–23 give 4,
    /// which TypeCard never returns, so those tactics never match as counters.
    /// </summary>
    public int CounterCard(int index)
    {
        if (index % 24 < 7)
        {
            return 2;
        }
        else if (index % 24 < 14)
        {
            return 3;
        }
        else if (index % 24 < 21)
        {
            return 1;
        }
        else
        {
            return 4;
        }
    }
    /// <summary>
    /// Linear search by name. A name that is not found returns 0, the same result as a match on the
    /// first tactic.
    /// </summary>
    public int FindCard(TacticName name)
    {
        for (int i = 0; i < Generation.instance.tactics.Length; i++)
        {
            if (Generation.instance.tactics[i].nameTactic == name)
            {
                return i;
            }
        }
        return 0;
    }
    /// <summary>
    /// Results of the last CheckingContext. isBonus22Percent is set when the counter bonus applied.
    /// </summary>
    public bool isFavorable, isunFavorable, isBonus22Percent;
    public bool isAI;
    /// <summary>
    /// Recomputes the effect values for the current match state in three steps. First, defaults are
    /// replaced by favorable values, or else by unfavorable ones. Second, me and op are doubled if
    /// this tactic counters any active tactic of the other side. Third, a favorable use counts
    /// toward the master-tactician challenge. Each shown case also raises the matching badge on the
    /// parent.
    /// </summary>
    public void CheckingContext()
    {
        // Defaults are loaded first so that a card checked again after the context has ended does
        // not keep old favorable or unfavorable values.
        me = Generation.instance.tactics[index].defaultMe;
        op = Generation.instance.tactics[index].defaultOpponent;
        meType = Generation.instance.tactics[index].meDefaultVector;
        opType = Generation.instance.tactics[index].opDefaultVector;
        duration = Generation.instance.tactics[index].defaultDuration;     
        // Parent children 6, 7 and 8 are the favorable, unfavorable and bonus badges. All three
        // start hidden on each check.
        transform.parent.GetChild(6).gameObject.SetActive(false);
        transform.parent.GetChild(7).gameObject.SetActive(false);
        transform.parent.GetChild(8).gameObject.SetActive(false);
        isFavorable = false;
        isunFavorable = false;
        isBonus22Percent = false;
        // The favorable test wins. When both contexts hold, only the favorable values and badge
        // are used.
        if (IsFavorableContext())
        {
            
            isFavorable = true;
            me = Generation.instance.tactics[index].favorableMe;
            op = Generation.instance.tactics[index].favorableOpponent;
            meType = Generation.instance.tactics[index].meFavorableVector;
            opType = Generation.instance.tactics[index].opFavorableVector;
            duration = Generation.instance.tactics[index].favorableDuration;
            transform.parent.GetChild(6).gameObject.SetActive(true);
            string text = StringFavorableContext();
            transform.parent.GetChild(6).GetChild(1).GetComponent<Text>().text = text;
            transform.parent.GetChild(6).GetChild(2).GetComponent<Image>().sprite = ContextSprite();
            // The badge object is handed to EventController.DeactiveObjectAfter with 1 as its
            // argument.
            EventController.instance.DeactiveObjectAfter(transform.parent.GetChild(6).gameObject, 1);
            Debug.Log("YAH");
        }
        else if (IsUnfavorableContext())
        {          
            isunFavorable = true;
            me = Generation.instance.tactics[index].unfavorableMe;
            op = Generation.instance.tactics[index].unfavorableOpponent;
            meType = Generation.instance.tactics[index].meUnfavorableVector;
            opType = Generation.instance.tactics[index].opUnfavorableVector;
            duration = Generation.instance.tactics[index].unfavorableDuration;
            string text = StringUnfavorableContext();
            transform.parent.GetChild(7).gameObject.SetActive(true);
            transform.parent.GetChild(7).GetChild(1).GetComponent<Text>().text = text;
            transform.parent.GetChild(7).GetChild(2).GetComponent<Image>().sprite = ContextSprite();
            EventController.instance.DeactiveObjectAfter(transform.parent.GetChild(7).gameObject, 1);
        }
        // Finds the card's side by checking whether its root is in ActiveTacticController's
        // tacticMe list. It then scans the other list's active tactics, reading each one's
        // TacticCard from child 5.
        if(ActiveTacticController.instance.tacticMe.Contains(transform.parent.gameObject))
        {
            foreach(GameObject x in ActiveTacticController.instance.tacticOpponent)
            {
                int index2 = x.transform.GetChild(5).GetComponent<TacticCard>().index;
                // Example: this index 3 is group 1 and counters group 2. An opposing index 10 is
                // group 2, so the bonus applies. The % 24 < 21 test leaves the 21–23 group out.
                if(CounterCard(index) == TypeCard(index2) && index % 24 < 21)
                {
                    isBonus22Percent = true;
                }
            }
        }
        else
        {
            foreach (GameObject x in ActiveTacticController.instance.tacticMe)
            {
                int index2 = x.transform.GetChild(5).GetComponent<TacticCard>().index;
                if (CounterCard(index) == TypeCard(index2) && index % 24 < 21)
                {
                    isBonus22Percent = true;
                }
            }
        }
      
        if(isBonus22Percent)
        {
            if(transform.parent.GetChild(6).gameObject.activeInHierarchy || transform.parent.GetChild(7).gameObject.activeInHierarchy)
            {
                // When a context badge is showing, the bonus badge is moved to y = 2·y7 + h8 − h7,
                // using child 7's anchored y and height and its own height. With y7 = 40 and both
                // heights 30, it lands at 80.
                transform.parent.GetChild(8).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, transform.parent.GetChild(7).GetComponent<RectTransform>().anchoredPosition.y +
                    transform.parent.GetChild(8).GetComponent<RectTransform>().rect.height + transform.parent.GetChild(7).GetComponent<RectTransform>().anchoredPosition.y - transform.parent.GetChild(7).GetComponent<RectTransform>().rect.height);
            }
            transform.parent.GetChild(8).gameObject.SetActive(true);
            EventController.instance.DeactiveObjectAfter(transform.parent.GetChild(8).gameObject, 1);
            // The bonus doubles both vectors. For example, me (3, −2) becomes (6, −4). It
            // multiplies whatever the context step chose.
            me = new Vector2Int(me.x * 2, me.y * 2);
            op = new Vector2Int(op.x * 2, op.y *2);
        }

        // Counts toward the challenge only when the card's root is in tacticEffectingMe.
        // UpdateNoticing is then invoked to refresh the challenge display.
        if(isFavorable)
        {
            if(ActiveTacticController.instance.tacticEffectingMe.Contains(transform.parent.gameObject))
            {
                GameManager.instance.gameData.challenge.masterTactician.numUsesFavorableContext++;
                MasterTactician_Challenges.instance.updateNoticing.Invoke();
            }
        }

    }

    /// <summary>
    /// Uses the same 24-cycle buckets as TypeCard. The color name is wrapped by
    /// GameManager.ColorText with the matching color code, except for the last bucket, which
    /// returns its text unwrapped.
    /// </summary>
    public string ColorOfTactic(int index)
    {
        if (index % 24 < 7)
        {
            return GameManager.instance.ColorText(GameManager.instance.codeBlue, "Blue");
        }
        else if (index % 24 < 14)
        {
            return GameManager.instance.ColorText(GameManager.instance.codeWin, "Green");
        }
        else if(index % 24 <21)
        {
            return GameManager.instance.ColorText(GameManager.instance.codeLose, "Red");
        }
        else
        {
            return "Purle";
        }
    }
    /// <summary>
    /// Context checks run only for cards in play: bar cards (7) and cards whose effect is running
    /// (5).
    /// </summary>
    public void CheckBonus()
    {
        if (type != 7 && type != 5)
        {
            return;
        }      
        if (this != null)
        {
            // Starting the coroutine runs CheckingContext synchronously. See CheckBonusCR.
            StartCoroutine(CheckBonusCR());
        }
    }

    /// <summary>
    /// Snaps the card onto the next sibling's slot and then glides it back, for a brief nudge
    /// animation.
    /// </summary>
    public void MoveToNextThenBack()
    {
        StartCoroutine(MoveToNextThenBackCo());
    }
    IEnumerator MoveToNextThenBackCo()
    {
        Vector2 tmpRefSmoothDamp = Vector2.zero;
        Vector2 orginalPosition = GetComponent<RectTransform>().anchoredPosition;
        // This needs a next sibling under the same parent. On the last sibling GetChild is given
        // an out-of-range index.
        Vector2 nextPosition = transform.parent.GetChild(transform.GetSiblingIndex() + 1).GetComponent<RectTransform>().anchoredPosition;
        GetComponent<RectTransform>().anchoredPosition = nextPosition;
        do
        {
            yield return new WaitForEndOfFrame();
            // Smooth-damps back with a 0.2 s smoothing time and stops once within 5 units of the
            // start. For example, it stops at 4.9 units away.
            GetComponent<RectTransform>().anchoredPosition = Vector2.SmoothDamp(GetComponent<RectTransform>().anchoredPosition,orginalPosition,ref tmpRefSmoothDamp,0.2f);
        } while (Vector2.Distance(GetComponent<RectTransform>().anchoredPosition, orginalPosition) >= 5);
    }

    /// <summary>
    /// Unity sends pointer-up to the object that received pointer-down, so this runs on the card
    /// where the drag began. It plays a dragged bar card onto the field, or applies a desk or
    /// collection drop recorded through secondCardDraged.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (TutorialController.instance.activing)
        {
            // The tutorial may have slowed time, so it is restored to normal speed here.
            Time.timeScale = 1;
            Debug.Log("yeah");
            TutorialController.instance.DeactiveDraggingCard();
        }
        onDrag = false;
        // Types 11 and 12 are the activate and flip drop zones. Releasing clears their highlight.
        if (type == 11 || type ==12)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        // Playing a bar card needs the drag source to be a type 7 card and this card to have been
        // pressed. The template object stands in for the card while it is dragged.
        if (EventController.instance.firstCardDraged != null && EventController.instance.firstCardDraged.type == 7 && touchedDown)
        {


            if (TutorialController.instance.activing)
            {
                Time.timeScale = 1;
                Debug.Log("yeah");
                TutorialController.instance.DeactiveDraggingCard();
            }
            EventController.instance.tacticTemplate.gameObject.SetActive(false);
            // The card is played only if the template moved further vertically than the card's own
            // height. With a height of 180, moving the template from y 150 to 400 (250 apart)
            // plays it, while moving it to 300 snaps it back.
            if (Mathf.Abs(EventController.instance.tacticTemplate.transform.localPosition.y - EventController.instance.PositionInSpecificTransform(EventController.instance.tacticTemplate.transform.parent, EventController.instance.firstCardDraged.transform.parent.gameObject).y) >
                 EventController.instance.firstCardDraged.GetComponent<RectTransform>().rect.height)
            {

                SoundController.instance.PlayCardUse();
                // The played copy is cloned from the template. Its child 5 TacticCard becomes a
                // running card (type 5) for the local team, with the same tactic, and grows toward
                // the size of the on-using slot.
                GameObject newA = GameManager.instance.InstantiateGameObjectUI(EventController.instance.tacticTemplate);
                // ignoreParentGroups keeps the new card's CanvasGroup from inheriting the alpha or
                // interactivity of parent groups.
                newA.transform.GetChild(5).GetComponent<CanvasGroup>().ignoreParentGroups = true;
                newA.gameObject.transform.GetChild(5).GetComponent<TacticCard>().index = EventController.instance.firstCardDraged.index;
                newA.gameObject.transform.GetChild(5).GetComponent<TacticCard>().type = 5;
                newA.gameObject.transform.GetChild(5).GetComponent<TacticCard>().team = MultiplayerManager.instance.team;
                newA.GetComponent<RectTransform>().sizeDelta = EventController.instance.firstCardDraged.transform.parent.GetComponent<RectTransform>().sizeDelta;
                newA.gameObject.transform.GetChild(5).GetComponent<TacticCard>().targetSizeDelta = ActiveTacticController.instance.tmpP1TacticsOnUSING.GetComponent<RectTransform>().sizeDelta;

                newA.gameObject.SetActive(true);


                // GetAvatar runs after type 5 is set, so CheckBonus inside it works out the effect
                // values at once.
                newA.gameObject.transform.GetChild(5).GetComponent<TacticCard>().GetAvatar();
                bool isOtherPlayerDeactive = false;
                if (GameManager.instance.gameMode == GameMode.Multiplayer)
                {
                    // In multiplayer the other player is told which tactic was thrown, and the
                    // copy is stamped with the local id.
                    MultiplayerManager.instance.CallRPCRpcP2Throw(newA.gameObject.transform.GetChild(5).GetComponent<TacticCard>().index, isOtherPlayerDeactive);
                    newA.gameObject.transform.GetChild(5).GetComponent<TacticCard>().id = MultiplayerManager.instance.id;
                }
                // Cards played here always get the local id in multiplayer, so the bar cooldown
                // starts in both modes.
                if (GameManager.instance.gameMode == GameMode.Singleplayer || newA.transform.GetChild(5).GetComponent<TacticCard>().id == MultiplayerManager.instance.id)
                {
                    EventController.instance.SetDeactiveTacticsFor3Second();
                }

                ActiveTacticController.instance.PushMe(newA);
                // The dragged bar card's root is removed at once so that UpdateP1TacticsOnBar
                // rebuilds the bar without it.
                DestroyImmediate(EventController.instance.firstCardDraged.transform.parent.gameObject);
                ActiveTacticController.instance.UpdateP1TacticsOnBar();
            }
            else
            {

                // On a short drag, the card's root returns to where the template last was,
                // converted into the root's parent space, and becomes fully opaque again.
                EventController.instance.onDrag = false;
                
                EventController.instance.firstCardDraged.transform.GetComponent<CanvasGroup>().alpha = 1f;
                EventController.instance.firstCardDraged.transform.parent.localPosition = EventController.instance.PositionInSpecificTransform(EventController.instance.firstCardDraged.transform.parent.parent, EventController.instance.tacticTemplate);
            }
        }
        // Applies a drop in the tactic editor, using firstCardDraged as the source and
        // secondCardDraged as the target. Desk cards map to deskTactics by sibling index minus
        // maxNumCardDesk. A slot set to −1 is hidden by Start.
        if (touchedDown)
        {




            touchedDown = false;
            EventController.instance.onDrag = false;
            TacticCard firstCard = EventController.instance.firstCardDraged;
            TacticCard secondScard = EventController.instance.secondCardDraged;
            if (firstCard != null && secondScard != null)
            {
                // A card dropped on another card with the same tactic changes nothing, unless an
                // empty slot is involved.
                if (secondScard.index == firstCard.index && secondScard.type != 2 && firstCard.type != 2)
                {
                    return;
                }
                // Swaps two desk slots. With maxNumCardDesk 6, cards at siblings 7 and 9 are slots
                // 1 and 3, and their tactic indices trade places.
                if (firstCard.type == 0 && secondScard.type == 0)
                {
                    int index = firstCard.index;
                    GameManager.instance.gameData.deskTactics[firstCard.transform.parent.GetSiblingIndex() - GameManager.instance.maxNumCardDesk] = secondScard.index;
                    GameManager.instance.gameData.deskTactics[secondScard.transform.parent.GetSiblingIndex() - GameManager.instance.maxNumCardDesk] = index;
                    // Start is run again so each desk card re-reads its slot and redraws itself.
                    firstCard.Start();
                    secondScard.Start();
                    GameManager.instance.gameData.justUnlockTactics[firstCard.index] = false;
                    GameManager.instance.gameData.justUnlockTactics[secondScard.index] = false;
                }
                else if (firstCard.type == 0 && secondScard.type == 1)
                {
                    // A collection tactic dropped on a desk card replaces that slot. Any other
                    // desk slot that already held the same tactic is cleared to −1, so a tactic is
                    // equipped only once.
                    GameManager.instance.gameData.deskTactics[firstCard.transform.parent.GetSiblingIndex() - GameManager.instance.maxNumCardDesk] = secondScard.index;
                    GameManager.instance.gameData.justUnlockTactics[secondScard.index] = false;
                    for (int i = 0; i < GameManager.instance.maxNumCardDesk; i++)
                    {
                        if (i != firstCard.transform.parent.GetSiblingIndex() - GameManager.instance.maxNumCardDesk)
                        {
                            if (GameManager.instance.gameData.deskTactics[i] == secondScard.index)
                            {
                                GameManager.instance.gameData.deskTactics[i] = -1;
                            }
                        }

                    }
                }
                else if (firstCard.type == 1 && secondScard.type == 0)
                {
                    // A desk card dropped on a collection card puts the collection tactic into the
                    // desk slot, with the same duplicate clearing as above.
                    GameManager.instance.gameData.deskTactics[secondScard.transform.parent.GetSiblingIndex() - GameManager.instance.maxNumCardDesk] = firstCard.index;
                    firstCard.Start();
                    secondScard.Start();
                    for (int i = 0; i < GameManager.instance.maxNumCardDesk; i++)
                    {
                        if (i != secondScard.transform.parent.transform.GetSiblingIndex() - GameManager.instance.maxNumCardDesk)
                        {
                            if (GameManager.instance.gameData.deskTactics[i] == firstCard.index)
                            {
                                GameManager.instance.gameData.deskTactics[i] = -1;
                            }
                        }

                    }
                    GameManager.instance.gameData.justUnlockTactics[firstCard.index] = false;
                }
                else if (firstCard.type == 0 && secondScard.type == 2)
                {
                    // An empty-slot card's index is its sibling index, set in Start, and is used
                    // directly as the deskTactics slot to fill.
                    GameManager.instance.gameData.deskTactics[secondScard.index] = firstCard.index;
                    GameManager.instance.gameData.deskTactics[firstCard.transform.parent.GetSiblingIndex() - 6] = -1;
                    GameManager.instance.gameData.justUnlockTactics[firstCard.index] = false;
                }
                else if (firstCard.type == 1 && secondScard.type == 2)
                {
                    // A collection tactic placed in an empty slot clears copies from the other
                    // slots among the first six.
                    GameManager.instance.gameData.deskTactics[secondScard.index] = firstCard.index;
                    GameManager.instance.gameData.justUnlockTactics[firstCard.index] = false;
                    for (int i = 0; i < 6; i++)
                    {
                        if(i != secondScard.index)
                        {
                            if(GameManager.instance.gameData.deskTactics[i] == firstCard.index)
                            {
                                GameManager.instance.gameData.deskTactics[i] = -1;
                            }
                        }
                    }
                }

                // After any change, the equipped state and both editor panels are refreshed from
                // GameData.
                GameManager.instance.AssignEquipped();
                EventController.instance.UpdateEquipped();
                EventController.instance.UpdateTacticPanel();

            }
        }
    }
   
    /// <summary>
    /// Public so that drop handling can rebind desk cards. Types 10, 11, 6, 5 and 7 are set up
    /// elsewhere, so they return before touching any children.
    /// </summary>
    public void Start()
    {
        if(type ==10)
        {
            return;
        }
        if(type == 11)
        {
            return;
        }
        if(type ==6)
        {
            return;
        }
        if (type == 5)
        {
            return;
        }
        if(type == 7)
        {
            return;
        }
        // Desk and collection cards need a Button for the info popup. A Button is added only if
        // missing, so a second Start does not stack listeners.
        if (type == 0 || type == 1 || type == -1)
        {
            if (GetComponent<Button>() == null)
            {
                gameObject.AddComponent<Button>();
                gameObject.GetComponent<Button>().onClick.AddListener(ShowInfoCard);
            }
        }
        if (type == 0)
        {
            // The desk slot is the root's sibling index minus maxNumCardDesk. For example, sibling
            // 8 with 6 cards is slot 2, and the tactic index is then read from that slot.
            index = transform.parent.GetSiblingIndex() - GameManager.instance.maxNumCardDesk;
            if (GameManager.instance.gameData.deskTactics[index] == -1)
            {
                transform.parent.gameObject.SetActive(false);
                return;
            }
            index = GameManager.instance.gameData.deskTactics[index];
            GetAvatar();
        }
        else if (type == 1)
        {
            GetAvatar();
        }
        else if (type == 3)
        {
            // Lock overlays are never shown on the in-game equipped panel.
            if (transform.parent.name == "Tactic Equipped In Game")
            {
                gameObject.SetActive(false);
                return;
            }
            // The level lock shows the required level until the player's expLevel reaches
            // levelToUnlock.
            if (GameManager.instance.gameData.expLevel < levelToUnlock)
            {
                gameObject.SetActive(true);
                transform.GetChild(1).GetComponent<Text>().text = levelToUnlock.ToString();

            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else if (type == 4)
        {
            if (transform.parent.name == "Tactic Equipped In Game")
            {
                gameObject.SetActive(false);
                return;
            }
            // The purchase lock shows until unlockedEquippedTactic for this index is true.
            if (GameManager.instance.gameData.unlockedEquippedTactic[index] == false)
            {
                gameObject.SetActive(true);
                // Reads levelToUnlock from the TacticCard under child 5 of the sibling three
                // places earlier. While the player's level is below it, the purchase lock stays
                // hidden.
                if(GameManager.instance.gameData.expLevel < transform.parent.GetChild(transform.GetSiblingIndex() - 3).gameObject.transform.GetChild(5).GetComponent<TacticCard>().levelToUnlock)
                {
                    gameObject.SetActive(false);
                }
                transform.GetChild(3).GetComponent<Text>().text = moneyToUnlocks.ToString();
                transform.GetChild(3).GetComponent<Text>().color = new Color(0.9f, 0.9f, 0.9f, 1);
                // The price turns red through a rich-text color tag when the player's cash is
                // below it. Otherwise it is drawn in light grey.
                if (GameManager.instance.gameData.cash < moneyToUnlocks)
                {
                    transform.GetChild(3).GetComponent<Text>().text = "<color=#ff0000ff>" + moneyToUnlocks + "</color>";
                }
            }
            else
            {
                gameObject.SetActive(false);
            }    

        }
        else if (type == 2)
        {
            if (transform.parent.name == "Tactic Equipped In Game")
            {
                gameObject.SetActive(false);
                return;
            }
            // An empty slot starts with both hover highlights off. Its index is its sibling
            // position, which OnPointerUp uses as the slot number.
            gameObject.SetActive(true);
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
            gameObject.transform.GetChild(1).gameObject.SetActive(false);
            index = transform.GetSiblingIndex();
        }
    }

    /// <summary>
    /// Shows n copies as "x" + n, adds them to the player's amountOfTactic count for this tactic,
    /// and disables the Button so the reward cannot be opened again.
    /// </summary>
    public void SetReward(int n)
    {
        transform.GetChild(6).gameObject.SetActive(true);
        transform.GetChild(5).gameObject.SetActive(true);
        transform.GetChild(7).gameObject.SetActive(false);
        transform.GetChild(6).GetComponent<Text>().text = "x" + n;
        GameManager.instance.gameData.amountOfTactic[index] += n;
        transform.GetComponent<Button>().enabled = false;
    }
    void UpdateAvatarCard()
    {

    }
    /// <summary>
    /// During a drag, marks this card as a valid or invalid drop target and lights the matching
    /// highlight. OnPointerExit undoes these effects.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("OnEnter");

        if (EventController.instance.onDrag)
        {
            // Hovering the activate (11) or flip (12) zone sets EventController's activeCard or
            // flipCard flag.
            if (type == 11)
            {
                EventController.instance.activeCard = true;
                transform.GetChild(0).gameObject.SetActive(true);
            }
            if (type == 12)
            {
                EventController.instance.flipCard = true;
                transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        if (EventController.instance.onDrag)
        {
            // The dragged card passing over itself is ignored.
            if (GetComponent<TacticCard>() == EventController.instance.firstCardDraged)
            {
                return;
            }
            if (GetComponent<TacticCard>().type == 1)
            {
                // A collection card rejects the drop when the source is also a collection card or
                // this tactic is locked. It shows child 11 and does not become secondCardDraged.
                if (EventController.instance.firstCardDraged.type == 1 || !GameManager.instance.gameData.unlockedTactic[index])
                {
                    transform.GetChild(11).gameObject.SetActive(true);
                }
                else
                {
                    EventController.instance.secondCardDraged = this;

                    transform.GetChild(10).gameObject.SetActive(true);
                } 
            }
            else if (GetComponent<TacticCard>().type == 0)
            {
                // Desk cards always accept a drop and become the target.
                EventController.instance.secondCardDraged = this;

                transform.GetChild(10).gameObject.SetActive(true);
            }
            else if (GetComponent<TacticCard>().type == 2)
            {
                // Empty slots accept a drop and light child 0.
                EventController.instance.secondCardDraged = this;

                transform.GetChild(0).gameObject.SetActive(true);
            }
            else if (GetComponent<TacticCard>().type == 3)
            {
                // Lock overlays only highlight. They never become secondCardDraged, so dropping on
                // them does nothing.
                transform.GetChild(3).gameObject.SetActive(true);
            }
            else if (GetComponent<TacticCard>().type == 4)
            {
                transform.GetChild(5).gameObject.SetActive(true);
            }
        }


    }
    
    /// <summary>
    /// Keeps the collection list scrollable and decides when a press turns into a card drag.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {

        // Cards inside "AllTactic" forward the drag to the ScrollRect four levels up, so the list
        // still scrolls under a finger on a card.
        if (transform.parent.parent.gameObject.name == "AllTactic")
        {
            transform.parent.parent.parent.parent.GetComponent<ScrollRect>().SendMessage("OnDrag", eventData);
        }
        if(type == 0 || type ==  7)
        {
            // Desk and bar cards start dragging on any touch movement after a press.
            if (Input.touches.Length > 0 && touchedDown)
            {             
                EventController.instance.onDrag = true;
            }
        } else if(type == 1)
        {
            if (Input.touches.Length > 0)
            {
                // Collection cards start dragging only on a mostly upward swipe of more than 5
                // units. A delta of (3, 8) has normalized y 0.94 and drags, while (12, 6) has 0.45
                // and only scrolls.
                if (Input.touches[0].deltaPosition.y > 5)
                {
                    if (Input.touches[0].deltaPosition.normalized.y > 0.5f && touchedDown)
                    {
                        EventController.instance.onDrag = true;
                    }
                }
               
            }
        }
    
    }
    /// <summary>
    /// Clears the highlight set in OnPointerEnter and drops this card as the target. Bar cards (7)
    /// ignore exit.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (type == 7)
        {
            return;
        }
        if (type == 11 || type == 12)
        {
            if (type == 11)
            {
                EventController.instance.activeCard = false;
                transform.GetChild(0).gameObject.SetActive(false);
            }
            if (type == 12)
            {
                EventController.instance.flipCard = false;
                transform.GetChild(0).gameObject.SetActive(false);
            }
            return;
        }
        // The drag source keeps its state. Only other cards clear their highlights and the target.
        if (GetComponent<TacticCard>() != EventController.instance.firstCardDraged)
        {
            if (type == 1 || type ==2 )
            {
                if(type == 2)
                {
                    transform.GetChild(0).gameObject.SetActive(false);
                    transform.GetChild(1).gameObject.SetActive(false);
                } else
                {
                    transform.GetChild(11).gameObject.SetActive(false);
                    transform.GetChild(10).gameObject.SetActive(false);
                }
                
            }
            else if (GetComponent<TacticCard>().type == 3)
            {
                transform.GetChild(3).gameObject.SetActive(false);
            }
            else if (type == 0)
            {
                transform.GetChild(10).gameObject.SetActive(false);
                transform.GetChild(11).gameObject.SetActive(false);
            }

            // Clearing the target here means a release outside every card leaves secondCardDraged
            // null, so OnPointerUp changes nothing.
            EventController.instance.secondCardDraged = null;
        }


    }
    /// <summary>
    /// Starts a cooldown cover lasting GameManager.coldownTime. Update counts it down, showing
    /// seconds in child 7 and a shrinking bar in child 6.
    /// </summary>
    public void RunDeactiveFor3Second()
    {
        isRunningCover = true;
        timeActiveCard = GameManager.instance.coldownTime;
        typeRunningCover = 1;
        transform.GetChild(6).gameObject.SetActive(true);
        transform.GetChild(7).gameObject.SetActive(true);
        sumTime = GameManager.instance.coldownTime;
    }
    /// <summary>
    /// Starts the running-effect timer (cover type 2) on a played card. The card is dimmed and
    /// child 1 shows the remaining time as a shrinking bar.
    /// </summary>
    public void RunForActiveCardInGame()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        // Multiplying white by 0.425 also scales alpha, so the card becomes both darker and partly
        // transparent.
        GetComponent<Image>().color = Color.white * 0.425f;
        isRunningCover = true;
        typeRunningCover = 2;
        transform.GetChild(1).gameObject.SetActive(true);
        // remainingPoint takes the tactic's default duration, not the context-adjusted one.
        remainingPoint = Generation.instance.tactics[index].defaultDuration;
        // Refreshes duration through CheckingContext before it is used just below.
        CheckBonus();
        // Effect time in seconds is duration times the game speed. A duration of 5 at speedGame 2
        // runs for 10 seconds.
        sumTime = duration * GamePlayController.instance.speedGame;
        timeActiveCard = sumTime;
    }
    public void EndEffect()
    {
        StartCoroutine(EndEffectCardCo());
    }
    /// <summary>
    /// Plays the end animation, removes the parent's badge children, then destroys the card's root
    /// after one real-time second.
    /// </summary>
    IEnumerator EndEffectCardCo()
    {
        GetComponent<Animator>().Play("EndEffect");
        // DestroyImmediate removes each child at once, so every following count check and index
        // sees the hierarchy left by the previous removal.
        if (transform.parent.childCount >= 7)
        {
            DestroyImmediate(transform.parent.GetChild(6).gameObject);
        }
        if (transform.parent.childCount >= 8)
        {
            DestroyImmediate(transform.parent.GetChild(7).gameObject);
        }
        if (transform.parent.childCount >= 9)
        {
            DestroyImmediate(transform.parent.GetChild(8).gameObject);
        }
        // Real time is used so the wait is not affected by the tutorial's changes to
        // Time.timeScale.
        yield return new WaitForSecondsRealtime(1);
        DestroyImmediate(transform.parent.gameObject);
        // In the tutorial, the drag prompt comes back only when no card on the player's bar still
        // has a running cover.
        if(team == 1 && TutorialController.instance.activing && ActiveTacticController.instance.p1TacticsOnBar.Count > 0)
        {
            bool checkLifeTactic = false;
            foreach(GameObject x in ActiveTacticController.instance.p1TacticsOnBar)
            {
                if(x.transform.GetChild(5).GetComponent<TacticCard>().isRunningCover)
                {
                    checkLifeTactic = true;
                }
            }
            if(checkLifeTactic == false)
            {
                TutorialController.instance.ActiveDraggingCard();
            }
        }
        
    }
    /// <summary>
    /// Velocity state for the SmoothDamp calls in Update. It persists between frames and must not
    /// be reset each frame.
    /// </summary>
    private Vector3 referVelocitySmoothDamp = Vector3.one;
    private Vector3 referVelocitySmoothDamp2 = Vector3.one;
    public float yRef;
    public float zRef;
    public float targetZAngle;
    public float targetYAngle;
    /// <summary>
    /// A zero vector means no size animation. OnPointerUp gives played cards the size of the
    /// on-using slot.
    /// </summary>
    public Vector2 targetSizeDelta = new Vector2(0, 0);
    public Vector2 sizeDeltaRef = new Vector2(0,0);
    /// <summary>
    /// Runs every frame: eases in-match cards toward their target pose, then advances any cooldown
    /// or effect timer.
    /// </summary>
    void Update()
    {
        // A card being dragged skips both the easing and the timer.
        if(onDrag)
        {
            return;
        }
        if (type == 5 || type == 6 || type == 7)
        {

            // Types 5, 6 and 7 glide their root toward target with a 0.25 s smoothing time. The
            // angles and size use 0.15 s.
            transform.parent.localPosition = Vector3.SmoothDamp(transform.parent.localPosition, target, ref referVelocitySmoothDamp, 0.25f);

            float zAngle = Mathf.SmoothDampAngle(transform.parent.localEulerAngles.z, targetZAngle, ref zRef, 0.15f);
            float yAngle = Mathf.SmoothDampAngle(transform.parent.localEulerAngles.y, targetYAngle, ref yRef, 0.15f);
            if (targetSizeDelta != Vector2.zero)
            {
                transform.parent.GetComponent<RectTransform>().sizeDelta = Vector2.SmoothDamp(transform.parent.GetComponent<RectTransform>().sizeDelta, targetSizeDelta, ref sizeDeltaRef, 0.15f);
            }
            // Only y and z are eased. x is copied from the current world euler angles.
            transform.parent.localEulerAngles = new Vector3(transform.parent.eulerAngles.x, yAngle, zAngle);
        }

        if (isRunningCover)
        {
            // Cards of type 5 and above pause their timers outside the Playing state. Editor types
            // 0–4 keep counting.
            if (GameManager.instance.gameState != GameState.Playing && type > 4)
            {
                return;
            }
            timeActiveCard -= Time.deltaTime;
            if (typeRunningCover == 1)
            {
                transform.GetChild(7).gameObject.SetActive(true);
                transform.GetChild(6).gameObject.SetActive(true);
                // Format "0" rounds to whole seconds, so 2.6 displays as "3".
                transform.GetChild(7).GetComponent<Text>().text = timeActiveCard.ToString("0");
                // The cooldown bar's height is the remaining fraction. At 1.5 of 3 seconds, its y
                // scale is 0.5.
                transform.GetChild(6).transform.localScale = new Vector3(1, timeActiveCard / sumTime, 1);
            }
            if (timeActiveCard >= 0 && typeRunningCover == 2)
            {
                transform.GetChild(1).transform.localScale = new Vector3(1, timeActiveCard / sumTime, 1);
                // The child is scaled by the inverse so its content keeps its size while the
                // parent bar shrinks. At 5 of 10 seconds, the bar is 0.5 and the child is 2.
                transform.GetChild(1).GetChild(0).transform.localScale = new Vector3(1, 1f / timeActiveCard * sumTime, 1);
            }
            // When time runs out, every cover child is hidden. Only a running effect (type 2) is
            // then removed from ActiveTacticController and finished with the end animation.
            if (timeActiveCard <= 0)
            {
                isRunningCover = false;
                transform.GetChild(6).gameObject.SetActive(false);
                transform.GetChild(7).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(false);
                if (typeRunningCover == 2)
                {
                    ActiveTacticController.instance.RemoveTacticUsing(transform.parent.gameObject);
                    StartCoroutine(EndEffectCardCo());
                }

            }
        }
    }
    /// <summary>
    /// Spends moneyToUnlocks and marks the equipped slot unlocked only if cash covers the price.
    /// Otherwise nothing changes.
    /// </summary>
    public void Unlock()
    {
        if(GameManager.instance.gameData.cash >= moneyToUnlocks)
        {
            GameManager.instance.gameData.cash -= moneyToUnlocks;
            GameManager.instance.gameData.unlockedEquippedTactic[index] = true;
            EventController.instance.UpdateEquipped();
        }
    }
    /// <summary>
    /// The info popup is blocked during play. Otherwise a click sound plays and EventController
    /// opens the details for this tactic.
    /// </summary>
    public void ShowInfoCard()
    {
        if (GameManager.instance.gameState == GameState.Playing )
            return;

        SoundController.instance.PlayPos();
        EventController.instance.ShowInfoCard(index);

    }
    /// <summary>
    /// Forwards drag start to the list's ScrollRect, as in OnDrag, so scrolling begins normally
    /// from a card.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {

        if (transform.parent.parent.gameObject.name == "AllTactic")
        {
            transform.parent.parent.parent.parent.GetComponent<ScrollRect>().SendMessage("OnBeginDrag", eventData);
        }
    }

    /// <summary>
    /// Forwards drag end to the ScrollRect so its inertia and release behavior complete.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {

        if (transform.parent.parent.gameObject.name == "AllTactic")
        {
            transform.parent.parent.parent.parent.GetComponent<ScrollRect>().SendMessage("OnEndDrag", eventData);
        }
    }
}
