/*
 * Runs the tactic-card side of a match. It fills the local deck from saved desk data and, in World
 * mode, generates a deck for the opponent. Coroutines deal cards onto each side's hand bar. Played
 * cards go through PushMeCo or PushOpponent, which register them in shared lists, animate them
 * into the play area, re-lay the rows and call CalcualteEffect. CalcualteEffect grants energy once
 * per card and rebuilds the serve-ace totals from whatever cards are still listed. Every card
 * object is a copy of tacticTemplate whose child 5 carries TacticCard, CanvasGroup and Animator.
 * Start must run first because it sets instance and the lists; InitCardsForPlayers calls it
 * itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActiveTacticController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start. CalcualteBefore reads its own lists through this reference rather than
    /// through this.
    /// </summary>
    public static ActiveTacticController instance;
    //thẻ chiến thuật của bạn
    public List<GameObject> tacticMe;
    //thẻ chiến thuật của đối thủ
    public List<GameObject> tacticOpponent;
    //thẻ chiến thuật hiệu ứng chỉ số lên bạn
    public List<GameObject> tacticEffectingMe;

    // Vị trí của các card bạn thả ra
    public GameObject meDefaultPositionRoot;

    // Vị trí của các card đối phương thả ra
    public GameObject opponentDefaultPositionRoot;

    public GameObject opTrapPositionRoot;
    public GameObject meTrapPositionRoot;
    //animator
    public RuntimeAnimatorController runtimeAnimatorController;

    // Canvas chính
    public GameObject mainCanvas;

    /// <summary>
    /// Serve-ace totals for each side. CalcualteEffect rebuilds them from zero on every call,
    /// scales them, and finally multiplies them by 0.1. Start and Restart reset them to zero.
    /// </summary>
    public float amountMeEffect = 0f;
    public float amountOpEffect = 0f;

    /// <summary>
    /// Unscaled serve-ace sums taken only from cards in ourTeamAIs and opTeamAIs. They are rebuilt
    /// on every CalcualteEffect call.
    /// </summary>
    public float meAIEffect = 0f;
    public float opAIEffect = 0f;

    // Mảng các thẻ chiến thuật mà phe PLAYER 1 có thể sử dụng trên thanh chiến thuật đã sắp xếp
    public List<GameObject> p1TacticsOnBar;

    // Mảng các thẻ chiến thuật mà phe PLAYER 2 có thể sử dụng trên thanh chiến thuật đã sắp xếp
    public List<GameObject> p2TacticsOnBar;

    // Mảng các thẻ chiến thuật mà phe PLAYER 3 có thể sử dụng trên thanh chiến thuật đã sắp xếp
    public List<GameObject> p3TacticsOnBar;

    // Mảng các thẻ chiến thuật mà phe PLAYER 4 có thể sử dụng trên thanh chiến thuật đã sắp xếp
    public List<GameObject> p4TacticsOnBar;

    // Mảng các thẻ chiến thuật mà phe đội ta được AI sử dụng
    public List<GameObject> ourTeamAIs;

    // Mảng các thẻ chiến thuật mà phe đối phương được AI sử dụng
    public List<GameObject> opTeamAIs;

    // Bản sao của card chưa chạm giữ trên thanh chiến thuật đã sắp xếp
    public GameObject tmpP1TacticsOnBar;

    // Bản sao của card chưa chạm giữ trên thanh chiến thuật đã sắp xếp
    public GameObject tmpP2TacticsOnBar;

    // vị trí card trên bàn của người chơi khi nhấn bốc bài
    public GameObject tmpP1TacticsOnDesk;
    /// <summary>
    /// Sets where and how large an opponent card appears when OpWithdrawACard deals it.
    /// </summary>
    public GameObject tmpP2TacticsOnDesk;

    /// <summary>
    /// Only its sizeDelta is read: it becomes the size a card played by our team grows towards.
    /// </summary>
    public GameObject tmpP1TacticsOnUSING;

    public GameObject tmpP2TacticsOnUSING;

    /* paren transform position do player 2 card */
    public GameObject positionsTacticsP2OnBar;

    /* paren transform position do player 1 card */
    public GameObject positionsTacticsP1OnBar;

    public GameObject tmpP4TacticOnBar;
    public GameObject positionTacticsP4OnBar;

    public GameObject tmpP3OnBar;
    public GameObject positionTacticsP3OnBar;

    /// <summary>
    /// Child 2 of each panel holds the Text that shows the side's bonus as a percentage.
    /// </summary>
    public GameObject bonusP1EffectPanel;
    public GameObject bonusP2EffectPanel;

    /// <summary>
    /// numDeskCardOp is the number of cards generated for the World-mode opponent. AIThrowCard
    /// lowers it after each play, and ThrowAt uses it to choose the bar layout row.
    /// </summary>
    public int numDeskCardMe = 0;
    public int numDeskCardOp= 0;

    public int numDeskCardP3 = 0;
    public int numDeskCardP4 = 0;

    public GameObject deskCardMe;
    public GameObject deskCardOp;
    public GameObject deskCardP3;
    public GameObject deskCardP4;

    /// <summary>
    /// Fractional bonus for a side. Energy from that side's cards is multiplied by 1 plus this
    /// value, and the panel shows it as a percentage, so 0.25 displays "+25".
    /// </summary>
    public float p1BonnusEffect = 0;
    public float p2BonnusEffect = 0;


    /// <summary>
    /// Queues of tactic indexes still to be dealt. Cards are taken from the front, so insertion
    /// order is dealing order.
    /// </summary>
    public LinkedList<int> p1SetCards;
    public LinkedList<int> p2SetCards;

    public LinkedList<int> p4SetCards;

    /// <summary>
    /// Prefab copied for each flight effect in MoveEffectCardCR.
    /// </summary>
    public GameObject particleSystem;

    //biến chính để lưu trữ card_p1 đang thả và đang nằm trong vòng quay.
    public GameObject p1ActiveCard;
    /// <summary>
    /// Shared visual for each side's play area. It is moved onto each newly activated card and
    /// re-enabled there.
    /// </summary>
    public GameObject p2ActiveCard;

    /// <summary>
    /// Outputs of CalcualteBefore for the dragged card. p1 and p2 are serve-ace amounts, and p1e
    /// and p2e are energy amounts, for the player and the opponent.
    /// </summary>
    public float p1 = 0f;
    public float p2 = 0f;

    public float p1e = 0f;
    public float p2e = 0f;

    /// <summary>
    /// Tactic index of the card last evaluated by CalcualteBefore.
    /// </summary>
    [SerializeField] private int index = 0;

    public GameObject topBarP2;

    /// <summary>
    /// Asks the dragged card whether its favorable context holds now.
    /// </summary>
    public bool IsFavorableContext ()
    {
        bool isOurTeam = IsOurTeam();

        // Hands the question to the card being dragged, so
        // EventController.instance.firstCardDraged must be set before this is called.
        return EventController.instance.firstCardDraged.IsFavorableContext();
    }

    /// <summary>
    /// Returns true on every call; it never inspects a card or a side.
    /// </summary>
    public bool IsOurTeam ()
    {
        return true;
    }

    public bool IsUnfavorableContext ()
    {
        // Needs the same dragged card as IsFavorableContext.
        return EventController.instance.firstCardDraged.IsUnfavorableContext();
    }
    /// <summary>
    /// Previews what the dragged card would do. It first clears the four outputs. It then picks the
    /// card's default, favorable or unfavorable values from Generation. It doubles them if any
    /// opponent card in play is of the type this card counters. Finally it splits each amount into
    /// energy or serve aces according to its effect slot.
    /// </summary>
    public void CalcualteBefore () {
        p1 = 0f; p2 = 0f;
        p1e = 0f; p2e = 0f;
        // lấy ra giá trị chỉ số thuần túy của từng chiến thuật được thả ra

        index = EventController.instance.firstCardDraged.index;

        // Each Vector2Int carries two amounts. x belongs to the First effect type of the matching
        // VectorEffectType, and y belongs to the Second.
        Vector2Int meValue = Generation.instance.tactics [index].defaultMe;

        Vector2Int opValue = Generation.instance.tactics [index].defaultOpponent;

        VectorEffectType meVectorEffectType = Generation.instance.tactics[index].meDefaultVector;

        VectorEffectType opVectorEffectType = Generation.instance.tactics[index].opDefaultVector;

        float meDuration = Generation.instance.tactics[index].defaultDuration;

        // LOGIC BEFORE CARD

        bool isCounterCard = false;

        // Favorable is tested first, so when both contexts hold, the favorable values win.
        if (IsFavorableContext ())
        {
            meValue = Generation.instance.tactics [index].favorableMe;

            opValue = Generation.instance.tactics [index].favorableOpponent;

            meVectorEffectType = Generation.instance.tactics[index].meFavorableVector;

            opVectorEffectType = Generation.instance.tactics[index].opFavorableVector;

            meDuration = Generation.instance.tactics[index].favorableDuration;
        }
        else if (IsUnfavorableContext ())
        {
            meValue = Generation.instance.tactics [index].unfavorableMe;

            opValue = Generation.instance.tactics [index].unfavorableOpponent;

            meVectorEffectType = Generation.instance.tactics[index].meUnfavorableVector;

            opVectorEffectType = Generation.instance.tactics[index].opUnfavorableVector;

            meDuration = Generation.instance.tactics[index].unfavorableDuration;
        }

        // KIỂM TRA XEM PLAYER 2 CÓ THẢ CARD COUNTER HAY KHÔNG

        foreach (GameObject item in instance.tacticOpponent) {
            // Child 5 of each played card holds its TacticCard, where the tactic index is stored.
            int index2 = item.transform.GetChild (5).GetComponent<TacticCard> ().index;
            // Example: dragged index 3 gives 3 % 24 = 3, so CounterCard returns 2. An opponent
            // card with index 10 is type 2, so the dragged card counts as a counter. Dragged
            // indexes with a remainder of 21 to 23 never qualify.
            if (CounterCard(index) == TypeCard(index2) && index % 24 < 21)
            {
                // A boolean is set here, so several matching opponent cards still double the
                // values only once.
                isCounterCard = true;
            }
        }

        // NẾU LÀ CARD COUNTER THÌ X2 SỨC MẠNH HIỆU ỨNG
        if (isCounterCard)
        {
            // Both components are scaled: (3, -1) becomes (6, -2).
            meValue *= 2;
            opValue *= 2;
        }

        // Each amount goes to energy or serve aces only when its own slot's type matches. Amounts
        // of any other effect type are left out of the preview.
        if (meVectorEffectType.First == EffectType.Energy && meValue.x != 0) {
            p1e += meValue.x;
        }

        if (meVectorEffectType.Second == EffectType.Energy && meValue.y != 0) {
            p1e += meValue.y;
        }

        if (meVectorEffectType.First == EffectType.ServeAces && meValue.x != 0) {
            p1 += meValue.x;
        }

        if (meVectorEffectType.Second == EffectType.ServeAces && meValue.y != 0) {
            p1 += meValue.y;
        }

        // The opponent-side amounts are split the same way into p2e and p2.
        if (opVectorEffectType.First == EffectType.Energy && opValue.x != 0) {
            p2e += opValue.x;
        }

        if (opVectorEffectType.Second == EffectType.Energy && opValue.y != 0) {
            p2e += opValue.y;
        }

        if (opVectorEffectType.First == EffectType.ServeAces && opValue.x != 0) {
            p2 += opValue.x;
        }

        if (opVectorEffectType.Second == EffectType.ServeAces && opValue.y != 0) {
            p2 += opValue.y;
        }

    }

    #region CHECK CARD COUNTER

    // 1: Attacker, 2: Defenders, 3: Servers, 0: UltiMate

    public int TypeCard (int index)
    {
        // The remainder mod 24 is the card's place inside its 24-card block. 0 to 6 is type 1, 7
        // to 13 type 2, 14 to 20 type 3, and 21 to 23 type 0. For example, 50 gives remainder 2,
        // so type 1.
        if (index % 24 < 7)
        {
            return 1;
        }

        if (index % 24 < 14)
        {
            return 2;
        }

        if (index % 24 < 21)
        {
            return 3;
        }

        return 0;
    }

    // 1: Attacker, 2: Defenders, 3: Servers, 4: không khắc chế loại nào
    public int CounterCard (int index)
    {
        // The mapping is circular: type 1 counters 2, type 2 counters 3, and type 3 counters 1.
        // The value 4 returned for remainders 21 to 23 matches nothing TypeCard can return.
        if (index % 24 < 7)
        {
            return 2;
        }

        if (index % 24 < 14)
        {
            return 3;
        }

        if (index % 24 < 21)
        {
            return 1;
        }

        return 4;
    }
    #endregion

    /// <summary>
    /// Plays the cast sound at once. The landing sound comes from the coroutine when the flight
    /// ends.
    /// </summary>
    public void CreateEffect (GameObject a, GameObject b)
    {
        SoundController.instance.PlaySpell();
        StartCoroutine(MoveEffectCardCR(a, b));
    }

    /// <summary>
    /// Flies a particle copy from a to b over 0.5 seconds with a random sideways bend, spinning as
    /// it goes, then destroys it. Both ends are measured in mainCanvas space, so the copy's
    /// localPosition must be in that space as well.
    /// </summary>
    IEnumerator MoveEffectCardCR(GameObject a, GameObject b)
    {
        // diem xuat phat
        var from = EventController.instance.PositionInSpecificTransform(mainCanvas.transform, a);
        var to = EventController.instance.PositionInSpecificTransform(mainCanvas.transform, b);

        float totalTime = 0.5f;

        // Keyframes at time 0 and at totalTime make each curve run straight from the start
        // coordinate to the end coordinate.
        var curveX = new AnimationCurve (new Keyframe (0, from.x), new Keyframe (totalTime, to.x));
        var curveY = new AnimationCurve (new Keyframe (0, from.y), new Keyframe (totalTime, to.y));

        // This value is a time on the curve, between 0.1 and 0.4 seconds. The extra key placed
        // there shifts only the x curve, by up to 200 units either way, which bends the path.
        float height = totalTime * UnityEngine.Random.Range (0.2f, 0.8f);

        curveX.AddKey (height, curveX.Evaluate (height) + UnityEngine.Random.Range (-200f, 200f));

        float speed = 1;

        float distCovered = 0f;

        float startTime = Time.time;

        GameObject tmp = GameManager.instance.InstantiateGameObjectUI(particleSystem);

        tmp.gameObject.SetActive (true);
        
        // distCovered is elapsed seconds times a speed of 1. The loop stops on the first frame
        // after 0.5 seconds, so the last position can be sampled slightly past the final key.
        while (distCovered < totalTime)
        {
            distCovered = (Time.time - startTime) * speed;
            tmp.transform.localPosition = new Vector3(curveX.Evaluate (distCovered), curveY.Evaluate (distCovered), 0);
            // Spins at 1000 degrees per second around the screen axis.
            tmp.transform.Rotate (Vector3.back, Time.deltaTime * 1000);
            yield return new WaitForEndOfFrame();
        }

        // The copy is removed at once, before the landing sound plays.
        DestroyImmediate (tmp);

        SoundController.instance.PlayOnSpell();
    }

    /// <summary>
    /// Sets instance, creates empty play lists and parks both active-card visuals on slot 0 of the
    /// one-card layout. InitCardsForPlayers calls this again, so a new deal also empties tacticMe,
    /// tacticOpponent and tacticEffectingMe.
    /// </summary>
    public void Start()
    {
        instance = this;
        tacticMe = new List<GameObject>();
        tacticOpponent = new List<GameObject>();
        tacticEffectingMe = new List<GameObject>();

        amountMeEffect = 0;
        amountOpEffect = 0;

        foreach (var item in tacticMe) {
        }

        // Child 0 of the root is the layout for a single card, and its child 0 is that card's
        // slot. This matches the GetChild(count - 1).GetChild(i) scheme used by
        // UpdateMeTacticUsing.
        p1ActiveCard.transform.localPosition = EventController.instance.PositionInSpecificTransform (mainCanvas.transform, meDefaultPositionRoot.transform.GetChild (0).GetChild (0).gameObject);

        p2ActiveCard.transform.localPosition = EventController.instance.PositionInSpecificTransform (mainCanvas.transform, opponentDefaultPositionRoot.transform.GetChild (0).GetChild (0).gameObject);
    }

    public void PushMeOnTrap ()
    {

    }

    public void PushMeOnActive ()
    {

    }

    /// <summary>
    /// Deals up to maxNumCardDesk cards, 0.4 seconds apart. Once p1SetCards is empty, further calls
    /// to MeWithdrawACard return without dealing. The tutorial's dragging step starts only after
    /// the last iteration.
    /// </summary>
    IEnumerator InitCardsForPlayersP1()
    {
        for (int i=0; i < GameManager.instance.maxNumCardDesk; i++)
        {
            MeWithdrawACard();

            yield return new WaitForSeconds(0.4f);
        }
        if (TutorialController.instance.activing)
        {
            TutorialController.instance.ActiveDraggingCard();
        }
        yield return null;
    }

    /// <summary>
    /// OpWithdrawACard does not take from p2SetCards, so the count stays fixed. This loop creates
    /// one hidden bar card per generated opponent card.
    /// </summary>
    IEnumerator InitCardsForPlayersP2()
    {
        for (int i = 0; i < p2SetCards.Count; i++)
        {
            OpWithdrawACard();

            yield return new WaitForSeconds(0.4f);
        }
        yield return null;
    }

    /// <summary>
    /// Picks a tactic index of the given type inside [begin, end). num1 is the number of whole
    /// 24-card blocks in the range. With 10% chance it returns an ultimate card (offset 21 to 23);
    /// otherwise it returns offset type*7 plus 0 to 6. Example: type 1 over 24 to 48 gives num1 =
    /// 1, so the result lies in 31 to 37.
    /// </summary>
    public int TypedCardInRange (int type, int begin, int end)
    {
        int num1 = (end - begin) / 24;

        // Advancing the seed before drawing re-seeds the generator, so repeated calls in the same
        // state give new results.
        UnityEngine.Random.seed += 1;

        if (UnityEngine.Random.Range (0f, 1f) < 0.1f)
        {
            return begin + UnityEngine.Random.Range(0, 3) + 21 + UnityEngine.Random.Range (0, num1) * 24;
        }

        // For the range 96 to 148, num1 is 52 / 24 = 2, so the block base is 96 or 120.
        return begin + UnityEngine.Random.Range(0, 7) + type * 7 + UnityEngine.Random.Range (0, num1) * 24;
    }
    //Hàm khỏi tạo 7 thẻ cho hai người chơi p1,p2
    public void InitCardsForPlayers()
    {
        this.Start();
        // Set or Random 7 Card For Player 1
        p1SetCards = new LinkedList<int>();
        p2SetCards = new LinkedList<int>();

        // Add Desk Card

        for (int i = 0; i < GameManager.instance.maxNumCardDesk; i++)
        {
            // A value of -1 marks an empty desk slot, which is skipped, so the deck can be shorter
            // than maxNumCardDesk.
            if (GameManager.instance.gameData.deskTactics[i] != -1)
            {
                p1SetCards.AddLast(GameManager.instance.gameData.deskTactics[i]);
            }
        }

        StartCoroutine(InitCardsForPlayersP1());

        if (GameManager.instance.gameMode == GameMode.World)
        {
            int type = UnityEngine.Random.Range(0, 3);

            if (GameManager.instance.gameData.isFirstMatch)
            {
                type = 1;
            }
            for (int i = 0; i < numDeskCardOp; i++)
            {
                int seed = UnityEngine.Random.seed;

                UnityEngine.Random.seed = seed + 1;

                UnityEngine.Random.seed = seed;

                int k;

                if (GameManager.instance.gameData.tournament.type == TournamentType.Rookie)
                {
                    k = TypedCardInRange(type, 0, 24);
                }
                else
                if (GameManager.instance.gameData.tournament.type == TournamentType.Contender)
                {
                    k = TypedCardInRange(type, 24, 48);
                }
                else
                if (GameManager.instance.gameData.tournament.type == TournamentType.ATP100)
                {
                    k = TypedCardInRange(type, 48, 72);
                }
                else
                if (GameManager.instance.gameData.tournament.type == TournamentType.ATP250)
                {
                    k = TypedCardInRange(type, 72, 96);
                }
                else
                if (GameManager.instance.gameData.tournament.type == TournamentType.ATP500)
                {
                    k = TypedCardInRange(type, 96, 120);
                }
                else
                {
                    k = TypedCardInRange(type, 96, 148);
                }
                
                // Keeps redrawing with a bumped seed until k is not already in the opponent deck,
                // so every generated index is distinct.
                while (p2SetCards.Contains(k))
                {
                    UnityEngine.Random.seed++;
                    if (GameManager.instance.gameData.tournament.type == TournamentType.Rookie)
                    {
                        k = TypedCardInRange(type, 0, 24);
                    }
                    else
                    if (GameManager.instance.gameData.tournament.type == TournamentType.Contender)
                    {
                        k = TypedCardInRange(type, 24, 48);
                    }
                    else
                    if (GameManager.instance.gameData.tournament.type == TournamentType.ATP100)
                    {
                        k = TypedCardInRange(type, 48, 72);
                    }
                    else
                    if (GameManager.instance.gameData.tournament.type == TournamentType.ATP250)
                    {
                        k = TypedCardInRange(type, 72, 96);
                    }
                    else
                    if (GameManager.instance.gameData.tournament.type == TournamentType.ATP500)
                    {
                        k = TypedCardInRange(type, 96, 120);
                    }
                    else
                    {
                        k = TypedCardInRange(type, 96, 148);
                    }
                }
                // Appended in order, so AIThrowCard plays them in the order they were generated.
                p2SetCards.AddLast(k);

            }
            // Opponent bar cards are dealt only in World mode; other modes leave p2SetCards empty.
            StartCoroutine(InitCardsForPlayersP2());
        }
        
    }

    // Module để lấy một thẻ được đặt trên cộng đồng chiến thuật của đội bạn
    public void MeWithdrawACard()
    {
        if (p1SetCards.Count == 0)
        {
            return;
        }

        SoundController.instance.PlayWithdrawCard();
        GameObject tmp = GameManager.instance.InstantiateGameObjectUI(EventController.instance.tacticTemplate);
        tmp.transform.GetChild (5).GetComponent<CanvasGroup>().ignoreParentGroups = true;
        tmp.gameObject.SetActive (true);
        // The card is parented next to the bar's layout root, and its start position is read in
        // that same parent's space.
        tmp.transform.SetParent(positionsTacticsP1OnBar.transform.parent);
        tmp.GetComponent<RectTransform>().sizeDelta = tmpP1TacticsOnDesk.GetComponent<RectTransform>().sizeDelta;
        tmp.transform.localPosition = EventController.instance.PositionInSpecificTransform(tmp.transform.parent, tmpP1TacticsOnDesk);

        tmp.gameObject.transform.GetChild(5).GetComponent<CanvasGroup>().ignoreParentGroups = true;
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().index = p1SetCards.First.Value;
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().type = 7; // TYPE_WITHDRAW
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().targetSizeDelta = tmpP1TacticsOnBar.GetComponent<RectTransform>().sizeDelta;
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().GetAvatar();

        // Turns on the third-from-last child of the card face.
        tmp.gameObject.transform.GetChild(5).transform.GetChild(tmp.gameObject.transform.GetChild(5).transform.childCount - 3).gameObject.SetActive(true);

        // A Y angle of 180 starts the card face down. DoFlip1 turns it once it is visible.
        tmp.transform.localEulerAngles = new Vector3(tmp.transform.localEulerAngles.x, 180, tmp.transform.localEulerAngles.z);

        StartCoroutine(DoFlip1(tmp));

        // The index is dequeued only after it has been copied into the card, so the next call
        // deals the following entry.
        p1SetCards.RemoveFirst();
        p1TacticsOnBar.Add(tmp);

        //Sự kiện để di chuyển thẻ đến vị trí trên thanh công cụ
        //do PLAYER 1
        UpdateP1TacticsOnBar();
    }

    IEnumerator DoFlip1 (GameObject tmp)
    {
        // DoFlip is called only once the card is active in the hierarchy, which may be several
        // frames later.
        while (!tmp.activeInHierarchy)
        {
            yield return null;
        }

        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().DoFlip();
    }

    //Module để loop một thẻ trên cộng đồng chiến thuật của đối thủ để lấy
    //rồi move một thẻ lên thanh công cụ
    public void OpWithdrawACard()
    {
        GameObject tmp = GameManager.instance.InstantiateGameObjectUI(EventController.instance.tacticTemplate);
        tmp.gameObject.SetActive (true);
        tmp.GetComponent<RectTransform>().sizeDelta = tmpP2TacticsOnDesk.GetComponent<RectTransform>().sizeDelta;
        tmp.transform.SetParent (positionsTacticsP2OnBar.transform.parent);

        tmp.transform.localPosition = EventController.instance.PositionInSpecificTransform(tmp.transform.parent, tmpP2TacticsOnDesk);
       
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().targetSizeDelta = tmpP2TacticsOnBar.GetComponent<RectTransform>().sizeDelta;
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().team = 1;
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().type = 7; // TYPE_WITHDRAW HIDING FOR OP

        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().Trap();

        tmp.gameObject.transform.GetChild(5).GetComponent<CanvasGroup>().ignoreParentGroups = true;

        p2TacticsOnBar.Add(tmp);
        //Sự kiện để di chuyển thẻ đến vị trí trên thanh công cụ
        //do PLAYER 2

        UpdateP2TacticsOnBar();
    }

    /// <summary>
    /// Removes the card from all five play lists it may be in, then re-lays both rows and
    /// recalculates. Serve-ace totals drop the card because they are rebuilt from the lists. Energy
    /// it already granted stays, since CalcualteEffect only ever adds energy for cards it has not
    /// flagged yet.
    /// </summary>
    public void RemoveTacticUsing (GameObject tmp)
    {
         if (tacticMe.Contains (tmp))
            {
                tacticMe.Remove (tmp);
            }

            if (tacticEffectingMe.Contains (tmp))
            {
                tacticEffectingMe.Remove (tmp);
            }

            if (ourTeamAIs.Contains (tmp))
            {
                ourTeamAIs.Remove (tmp);
            }

            if (tacticOpponent.Contains (tmp))
            {
                tacticOpponent.Remove (tmp);
            }

            if (opTeamAIs.Contains (tmp))
            {
                opTeamAIs.Remove (tmp);
            }
            UpdateMeTacticUsing ();
            UpdateOpTacticUsing ();
            CalcualteEffect();
    }

    /// <summary>
    /// Builds three placeholder opponent bar cards, whatever n is passed. It clears earlier copies
    /// first, places each new copy on a slot of the three-card layout, re-lays the bar and shows
    /// the opponent's tactic panel.
    /// </summary>
    public void SetupCardsP2 (int n)
    {
        n = 3;
        p2TacticsOnBar = new List<GameObject>();

        // Destroys the last sibling after the template until the template is last.
        // DestroyImmediate is required because Destroy only takes effect at the end of the frame,
        // so childCount would not fall and this loop would not end.
        while (tmpP2TacticsOnBar.transform.parent.childCount > tmpP2TacticsOnBar.transform.GetSiblingIndex() + 1)
        {
            DestroyImmediate(tmpP2TacticsOnBar.transform.parent.GetChild(tmpP2TacticsOnBar.transform.parent.childCount - 1).gameObject);
        }

        for (int i = 0; i < n; i++)
        {
            
                GameObject tmp = Instantiate(tmpP2TacticsOnBar, PositionInSpecificTransform(tmpP2TacticsOnBar.transform.parent, positionsTacticsP2OnBar.transform.GetChild(n - 1).GetChild(i).gameObject), tmpP2TacticsOnBar.GetComponent<RectTransform>().rotation);
                tmp.GetComponent<RectTransform>().SetParent(tmpP2TacticsOnBar.transform.parent);
                tmp.GetComponent<RectTransform>().offsetMin = tmpP2TacticsOnBar.GetComponent<RectTransform>().offsetMin;
                tmp.GetComponent<RectTransform>().offsetMax = tmpP2TacticsOnBar.GetComponent<RectTransform>().offsetMax;
                tmp.GetComponent<RectTransform>().localScale = tmpP2TacticsOnBar.GetComponent<RectTransform>().localScale;
                tmp.gameObject.SetActive(true);
                p2TacticsOnBar.Add(tmp);
            
        }

        UpdateP2TacticsOnBar();

        EventController.instance.inGameBarTacticUsingPanelP2.gameObject.SetActive(true);
    }

    /// <summary>
    /// Entry point for a card the local side plays.
    /// </summary>
    public void PushMe (GameObject tmp)
    {
        StartCoroutine(PushMeCo (tmp));
    }

    /// <summary>
    /// Registers the card in tacticMe. It also goes into tacticEffectingMe in World mode or when
    /// its id is the local multiplayer id, and into ourTeamAIs when isAI is set. A normal card
    /// waits until it is near the play area, plays its activation and effects, then rows and totals
    /// are refreshed. A trap card only gets Trap() before that refresh.
    /// </summary>
    IEnumerator PushMeCo (GameObject tmp)
    {
        tmp.gameObject.SetActive (true);
        tacticMe.Add (tmp);

        if (GameManager.instance.gameMode == GameMode.World || tmp.transform.GetChild(5).GetComponent<TacticCard>().id == MultiplayerManager.instance.id)
        {
            tacticEffectingMe.Add (tmp);
        }

        if (tmp.transform.GetChild(5).GetComponent<TacticCard>().isAI)
        {
            ourTeamAIs.Add (tmp);
        }

        if (GameManager.instance.gameMode == GameMode.World)
        {
            tmp.transform.GetChild(5).GetComponent<TacticCard>().team = 1;
        }

        // Raising the sibling index draws later cards over earlier ones.
        tmp.transform.SetSiblingIndex (tacticMe.Count);

        if (tmp.transform.GetChild(5).GetComponent<Animator>() == null)
        {
            tmp.transform.GetChild(5).gameObject.AddComponent<Animator>();
        }

        tmp.transform.GetChild(5).gameObject.GetComponent<Animator>().runtimeAnimatorController = runtimeAnimatorController;

        if (!tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().trap)
        {
            Vector3 target = PositionInSpecificTransform(mainCanvas.transform, meDefaultPositionRoot.transform.GetChild(0).GetChild(0).gameObject);

            // This temporary target is the one-card slot. UpdateMeTacticUsing replaces it with the
            // card's slot in the row for the current count.
            tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().target = target;

            //Chờ đến khi thẻ tới đúng khoảng cách để chạy hiệu ứng focus thẻ
            while (Vector3.Distance(tmp.transform.localPosition, target) > 350)
            {
                // Waits frame by frame until the card is within 350 units of its target, and then
                // starts the focus animation.
                yield return new WaitForEndOfFrame();
            }

            tmp.transform.GetChild(5).gameObject.GetComponent<Animator>().Play("ActiveCard");

            // The two half-second waits give a full second of animation before the card's in-game
            // action runs.
            yield return new WaitForSeconds(0.5f);

            yield return new WaitForSeconds(0.5f);

            tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().RunForActiveCardInGame();

            // If the game left the Playing state during the waits, the coroutine ends here. In
            // that case the row update and CalcualteEffect below are skipped for this card.
            if (GameManager.instance.gameState != GameState.Playing)
            {
                yield break;
            }

            // tạo 1 instance để thực hiện animation trong khu vực active
            p1ActiveCard.gameObject.SetActive(false);
            // Turning the shared visual off and on again makes components that act on enable run
            // again for each new card. It is then placed over this card.
            p1ActiveCard.gameObject.SetActive(true);
            p1ActiveCard.GetComponent<RectTransform>().anchoredPosition = EventController.instance.PositionInSpecificTransform(p1ActiveCard.transform.parent, tmp.gameObject);
            // active animation

            SoundController.instance.PlayEffectOnActive();

            // nếu là tutorial phien đau thi bat end turn
            if (TutorialController.instance.activing)
            {
                GamePlayController.instance.tutorialIncreased.gameObject.SetActive (true);
                EventController.instance.DeactiveObjectAfter (GamePlayController.instance.tutorialIncreased.gameObject, 2);
            }

            // The bonus panel is opened only if it is not already showing. A bonus of 0.15 shows
            // "+15".
            if (p1BonnusEffect > 0f && !bonusP1EffectPanel.activeInHierarchy)
            {
                bonusP1EffectPanel.transform.GetChild (2).GetComponent <Text> ().text = "+" + (p1BonnusEffect*100).ToString ("0");

                EventController.instance.ActiveObjectAfter (bonusP1EffectPanel, 0);
            }
        }
        else
        {
            tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().Trap();
        }

        UpdateMeTacticUsing();

        CalcualteEffect();
    }

    /// <summary>
    /// Kiểm tra card để tìm target phù hợp
    /// </summary>
    /// <param name="cardToCheck"></param>
    public void CheckForEnemyTrap(GameObject cardToCheck)
    {
        // Activates every face-down trap card the opponent has in play, whatever card is passed.
        // Each trap is stood upright and plays its animation, then ActiveTrap runs and a particle
        // flies from the trap to cardToCheck.
        foreach (var opponentComponent in tacticOpponent)
        {
            if (opponentComponent.gameObject.transform.GetChild(5).GetComponent<TacticCard>().trap)
            {
                int index1 = cardToCheck.gameObject.transform.GetChild(5).GetComponent<TacticCard>().index;
                int index2 = opponentComponent.gameObject.transform.GetChild(5).GetComponent<TacticCard>().index;

                opponentComponent.transform.GetChild(5).GetComponent<TacticCard>().targetZAngle = 0;
                opponentComponent.transform.localEulerAngles = new Vector3(0, 0, 0);
                opponentComponent.transform.GetChild(5).gameObject.GetComponent<Animator>().Play("ActiveTrap");
                opponentComponent.transform.GetChild(5).gameObject.GetComponent<TacticCard>().ActiveTrap();
                CreateEffect(opponentComponent, cardToCheck);
            }    
        }
    }

    /// <summary>
    /// CaculateEffect
    /// </summary>
    /// <returns></returns>
    public void CalcualteEffect()
    {
        amountMeEffect = 0;
        amountOpEffect = 0;

        meAIEffect = 0;
        opAIEffect = 0;

        float meX = 0f;
        float opX = 0f;

        // meX and opX collect only energy that is new in this call.
        foreach (var componentTemp in tacticMe)
        {
            // This card's share of the opponent's energy, which a legend match sends on its own.
            float opCardX = 0f;
            if (componentTemp != null && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>() != null)
            {
                // tinh me
                // kiem tra secondaryType xem co add energy khong
                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().meType.First == EffectType.Energy && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.x != 0 && !componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isEnergyAddedOnEffect)
                {
                    meX += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.x * (1 + p1BonnusEffect);
                }

                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().meType.Second == EffectType.Energy && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.y != 0 && !componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isEnergyAddedOnEffect)
                {
                    meX += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.y * (1 + p1BonnusEffect);
                }

                // tinh opp
                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().opType.First == EffectType.Energy && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.x != 0 && !componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isEnergyAddedOnEffect)
                {
                    opCardX += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.x * (1 + p1BonnusEffect);

                }

                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().opType.Second == EffectType.Energy && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.y != 0 && !componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isEnergyAddedOnEffect)
                {
                    opCardX += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.y * (1 + p1BonnusEffect);
                }
                // The flag is set for every card that was checked, even one with no energy
                // amounts, so no card can grant energy twice.
                componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isEnergyAddedOnEffect = true;
            }

            opX += opCardX;
            // In a legend match, only the master client reports each card's share of opponent
            // energy, tagged with that card's id.
            if (opCardX != 0 && MultiplayerManager.instance.isLegendMatch && PhotonNetwork.isMasterClient)
            {
                MultiplayerManager.instance.SendEnergyEffectOfPlayer(opCardX, componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().id);
            }
        }

        // Opponent cards mirror the loop above: their own energy goes to opX and the energy they
        // give us goes to meX, both scaled by 1 plus p2BonnusEffect.
        foreach (var componentTemp in tacticOpponent)
        {
            if (componentTemp != null && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>() != null)
            {
                // tinh me
                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().meType.First == EffectType.Energy && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.x != 0 && !componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isEnergyAddedOnEffect)
                {
                    opX += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.x * (1 + p2BonnusEffect);
                }

                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().meType.Second == EffectType.Energy && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.y != 0 && !componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isEnergyAddedOnEffect)
                {
                    opX += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.y * (1 + p2BonnusEffect);
                }
                // tinh opp

                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().opType.First == EffectType.Energy && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.x != 0 && !componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isEnergyAddedOnEffect)
                {
                    meX += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.x * (1 + p2BonnusEffect);
                }

                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().opType.Second == EffectType.Energy && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.y != 0 && !componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isEnergyAddedOnEffect)
                {
                    meX += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.y * (1 + p2BonnusEffect);
                }
            }
            // Marks the opponent card as counted, so its energy is added once.
            componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isEnergyAddedOnEffect = true;
        }
        // In World mode, the opponent's gain goes straight to GamePlayController's p2Energy.
        if (GameManager.instance.gameMode == GameMode.World)
        {
            GameManager.instance.gameData.energy += meX;
            GamePlayController.instance.p2Energy += opX;
        }
        else
        {
            GameManager.instance.gameData.energy += meX;

            // Only the client chosen to calculate updates AI players. Every Player-tagged AI in
            // this match receives the same meX if it shares the local team and opX otherwise.
            if (MultiplayerManager.instance.amITheOneToCalculate)
            {
                GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

                foreach (GameObject player in players)
                {
                    if (MultiplayerManager.instance.IsOnThisMatch(player.GetComponent<MatchData>().id) && player.GetComponent<MatchData>().isAI)
                    {
                        if (player.GetComponent<MatchData>().team == MultiplayerManager.instance.team)
                        {
                            player.GetComponent<MatchData>().energy += meX;
                        }
                        else
                        {
                            player.GetComponent<MatchData>().energy += opX;
                        }
                    }
                    
                }
            }

            

        }

        // These collect serve-ace amounts only from cards not yet marked isCalculated, so each
        // card's damage is counted once.
        float dx = 0;
        float dy = 0;

        // Cập nhật đòn đánh
        foreach (var componentTemp in tacticEffectingMe)
        {
            // Unlike energy, amountMeEffect and amountOpEffect sum every card still in
            // tacticEffectingMe on every call.
            if (componentTemp != null && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>() != null)
            {
                // tinh me
                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().meType.First == EffectType.ServeAces && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.x != 0)
                {
                    amountMeEffect += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.x;

                    if (!componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isCalculated)
                    {
                        dx +=  componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.x;
                    }
                }

                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().meType.Second == EffectType.ServeAces && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.y != 0)
                {
                    amountMeEffect += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.y;

                    if (!componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isCalculated)
                    {
                        dx += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.y;
                    }
                }

                // tinh opp
                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().opType.First == EffectType.ServeAces && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.x != 0)
                {
                    amountOpEffect += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.x;

                    if (!componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isCalculated)
                    {
                        dy += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.x;
                    }
                }

                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().opType.Second == EffectType.ServeAces && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.y != 0)
                {
                    amountOpEffect += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.y;

                    if (!componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isCalculated)
                    {
                        dy += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.y;
                    }
                }

                // Set after both checks, so the card adds nothing to dx or dy on later calls.
                componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isCalculated = true;
            }
        }

        // Online legend matches send only the new damage in dy, once, after all cards are summed.
        if (GameManager.instance.gameMode != GameMode.World && MultiplayerManager.instance.isLegendMatch && dy != 0)
        {
            MultiplayerManager.instance.SendDamagedOfPlayer(dy);
        }

        // Example: an own card with op.x = 20 and bonusEffectTactic = 0.1 gives amountOpEffect =
        // 22 at this point.
        amountMeEffect *= 1 + GameManager.instance.gameData.bonusEffectTactic;
        amountOpEffect *= 1 + GameManager.instance.gameData.bonusEffectTactic;

        // Trong world mode -> kiểm tra bot
        if (GameManager.instance.gameMode == GameMode.World)
        {
            // In World mode, opponent cards' serve aces are added after the player bonus, so that
            // bonus does not scale them. Continuing the example, an opponent me.x of 10 gives 32.
            // With p2BonnusEffect = 0.5 that becomes 48, and after the 0.1 factor it is 4.8.
            foreach (var componentTemp in tacticOpponent)
            {
                if (componentTemp != null && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>() != null)
                {
                    // tinh me
                    if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().meType.First == EffectType.ServeAces && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.x != 0)
                    {
                        amountOpEffect += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.x;
                    }

                    if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().meType.Second == EffectType.ServeAces && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.y != 0)
                    {
                        amountOpEffect += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.y;
                    }

                    // tinh opp
                    if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().opType.First == EffectType.ServeAces && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.x != 0)
                    {
                        amountMeEffect += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.x;
                    }

                    if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().opType.Second == EffectType.ServeAces && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.y != 0)
                    {
                        amountMeEffect += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.y;
                    }

                }
            }

            // This multiplies the whole opponent total, including the share that came from our own
            // cards' op amounts.
            amountOpEffect *= 1 + p2BonnusEffect;
        }

        // The final factor scales both totals down tenfold: 38 becomes 3.8.
        amountMeEffect *= 0.1f;
        amountOpEffect *= 0.1f;

        // Cập nhật mục tiêu AI
        // AI đội ta
        foreach (var componentTemp in ourTeamAIs)
        {
            // Our AI cards' me amounts go to meAIEffect and their op amounts to opAIEffect. These
            // totals get none of the bonus factors.
            if (componentTemp != null && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>() != null)
            {
                // tinh me
                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().meType.First == EffectType.ServeAces && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.x != 0)
                {
                    meAIEffect += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.x;
                }
                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().meType.Second == EffectType.ServeAces && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.y != 0)
                {
                    meAIEffect += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.y;
                }

                // tinh opp
                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().opType.First == EffectType.ServeAces && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.x != 0)
                {
                    opAIEffect += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.x;
                }

                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().opType.Second == EffectType.ServeAces && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.y != 0)
                {
                    opAIEffect += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.y;
                }
            }
        }

        // AI đội khác
        foreach (var componentTemp in opTeamAIs)
        {
            // Opponent AI cards are counted the other way round: their me amounts raise opAIEffect
            // and their op amounts raise meAIEffect.
            if (componentTemp != null && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>() != null)
            {
                // tinh me
                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().meType.First == EffectType.ServeAces && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.x != 0)
                {
                    opAIEffect += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.x;
                }

                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().meType.Second == EffectType.ServeAces && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.y != 0)
                {
                    opAIEffect += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().me.y;
                }

                // tinh opp
                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().opType.First == EffectType.ServeAces && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.x != 0)
                {
                    meAIEffect += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.x;
                }

                if (componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().opType.Second == EffectType.ServeAces && componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.y != 0)
                {
                    meAIEffect += componentTemp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().op.y;
                }
            }
        }

    }

    /// <summary>
    /// Hides both active visuals, destroys every card object held in any list, and replaces the
    /// five play lists with empty ones. p1TacticsOnBar and p2TacticsOnBar keep their entries; the
    /// next bar update drops them because destroyed objects compare equal to null.
    /// </summary>
    public void Restart ()
    {
        p1ActiveCard.gameObject.SetActive (false);
        p2ActiveCard.gameObject.SetActive (false);
        foreach (var item in tacticEffectingMe)
        {
             DestroyImmediate (item);
        }

        foreach (var item in tacticMe)
        {
             DestroyImmediate (item);
        }

        foreach (var item in tacticOpponent)
        {
             DestroyImmediate (item);
        }

        foreach (var item in p1TacticsOnBar)
        {
            DestroyImmediate (item);
        }

        foreach (var item in p2TacticsOnBar) {
             DestroyImmediate (item);
        }
        foreach (var item in opTeamAIs) {
             DestroyImmediate (item);
        }
        foreach (var item in ourTeamAIs)
        {
             DestroyImmediate (item);
        }

        tacticMe = new List<GameObject> ();
        tacticEffectingMe = new List<GameObject> ();
        ourTeamAIs = new List<GameObject> ();
        tacticOpponent = new List<GameObject> ();
        opTeamAIs = new List<GameObject> ();

        meAIEffect = 0;
        opAIEffect = 0;
        amountMeEffect = amountOpEffect = 0;
    }
    /// <summary>
    /// Returns gm's position expressed in tr's local space. It does this by reparenting gm under
    /// tr, reading localPosition and then restoring the old parent. The sibling index is restored
    /// as well, because reparenting moves the object to the end of its parent's children, which
    /// would change draw order and any layout based on child order.
    /// </summary>
    public Vector3 PositionInSpecificTransform (Transform tr, GameObject gm)
    {
        int indexTmp = gm.transform.GetSiblingIndex ();
        Transform parent = gm.transform.parent;
        gm.transform.SetParent (tr);
        Vector3 v = gm.transform.localPosition;
        gm.transform.SetParent (parent);
        gm.transform.SetSiblingIndex (indexTmp);
        return v;
    }

    /// <summary>
    /// Drops destroyed or null entries from tacticEffectingMe and tacticMe. It then gives each
    /// remaining card the target of its slot in the row for the current count. Example: three cards
    /// use layout child 2 and slots 0, 1 and 2. meDefaultPositionRoot therefore needs one layout
    /// per possible count.
    /// </summary>
    public void UpdateMeTacticUsing ()
    {
        // update arrangement of tacticEffectingMe
        List<GameObject> tmp = new List<GameObject> ();

        foreach (var item in tacticEffectingMe)
        {
            if (item != null)
            {
                tmp.Add (item);
            }
        }

        int i = 0;

        tacticEffectingMe = tmp;

        // update arrangement of tacticMe
        tmp = new List<GameObject> ();

        foreach (var item in tacticMe)
        {
            if (item != null)
            {
                tmp.Add (item);
            }
        }

        i = 0;

        tacticMe = tmp;

        int count = tacticMe.Count;

        foreach (var item in tacticMe)
        {
            // Set target for every card
            item.gameObject.transform.GetChild(5).GetComponent<TacticCard>().target = PositionInSpecificTransform(EventController.instance.tacticTemplate.transform.parent, meDefaultPositionRoot.transform.GetChild(count - 1).GetChild(i).gameObject);
            i++;
        }

        // return to panel 

        if (count == 0 && p1BonnusEffect > 0 && bonusP1EffectPanel.activeInHierarchy)
        {
            // Once no own card is left in play, an open bonus panel plays its closing animation
            // and is switched off after a delay.
            bonusP1EffectPanel.GetComponent<Animator>().Play("CloseActive");
            EventController.instance.DeactiveObjectAfter(bonusP1EffectPanel, 2);
        }
    }

    /// <summary>
    /// Compacts the opponent bar and retargets each card to slot i of layout n - 1. Setting
    /// typeToTarget to 0 is part of each card's move settings.
    /// </summary>
    public void UpdateP2TacticsOnBar()
    {
        List<GameObject> tmp = new List<GameObject>();

        foreach (var item in p2TacticsOnBar)
        {
            if (item != null)
            {
                tmp.Add(item);
            }
        }

        p2TacticsOnBar = tmp;

        int n = p2TacticsOnBar.Count;

        int i = 0;

        foreach (var item in p2TacticsOnBar)
        {
            item.gameObject.transform.GetChild(5).GetComponent<TacticCard>().target = PositionInSpecificTransform(item.transform.parent, positionsTacticsP2OnBar.transform.GetChild(n - 1).GetChild(i).gameObject);
            item.gameObject.transform.GetChild(5).GetComponent<TacticCard>().typeToTarget = 0;
            i++;
        }
    }

    /// <summary>
    /// The same compaction and retargeting for the local bar. MeWithdrawACard calls it after each
    /// deal.
    /// </summary>
    public void UpdateP1TacticsOnBar()
    {
        List<GameObject> tmp = new List<GameObject>();

        foreach (var item in p1TacticsOnBar)
        {
            if (item != null)
            {
                tmp.Add(item);
            }
        }

        p1TacticsOnBar = tmp;

        int n = p1TacticsOnBar.Count;

        int i = 0;

        foreach (var item in p1TacticsOnBar)
        {
            item.gameObject.transform.GetChild(5).GetComponent<TacticCard>().target = PositionInSpecificTransform(item.transform.parent, positionsTacticsP1OnBar.transform.GetChild(n - 1).GetChild(i).gameObject);
            item.gameObject.transform.GetChild(5).GetComponent<TacticCard>().typeToTarget = 0;
            i++;
        }
    }

    /// <summary>
    /// Avatar positions in posIdAvatarsTeam2 start at 1, hence the minus one. The card is thrown
    /// from that avatar towards the opponent's play area.
    /// </summary>
    public void Team2UseCard (int index, int playerID, bool isAI)
    {
        ThrowAt (PositionInSpecificTransform (mainCanvas.transform, GameManager.instance.team2Avatars.transform.GetChild (GameManager.instance.posIdAvatarsTeam2 [playerID] - 1).gameObject), index, playerID, isAI);
    }

    public void OurTeamUseCard (int index, int playerID, bool isAI)
    {
        // Starts from the caller's avatar on our side, looked up the same way in
        // posIdAvatarsTeam1.
        OurTeamThrowAt (PositionInSpecificTransform (mainCanvas.transform, GameManager.instance.team1Avatars.transform.GetChild (GameManager.instance.posIdAvatarsTeam1 [playerID] - 1).gameObject), index, playerID, isAI);
    }

    /// <summary>
    /// Builds a face-up played card at the given position, with the local team and the player's id,
    /// and hands it straight to PushMeCo. It starts at the bar card size and grows towards the size
    /// of tmpP1TacticsOnUSING.
    /// </summary>
    public void OurTeamThrowAt (Vector3 position, int ind, int playerId, bool isAI)
    {
        SoundController.instance.PlayCardUse();

        GameObject tmp = GameManager.instance.InstantiateGameObjectUI(EventController.instance.tacticTemplate);
        tmp.transform.GetChild(5).GetComponent<CanvasGroup>().ignoreParentGroups = true;
        tmp.transform.SetAsFirstSibling();
        tmp.transform.localPosition = position;
        tmp.GetComponent<RectTransform>().sizeDelta = tmpP2TacticsOnBar.GetComponent<RectTransform>().sizeDelta;
        tmp.gameObject.SetActive(true);
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().type = 5; // TYPE_USING
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().index = ind;
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().GetAvatar();
        tmp.gameObject.transform.GetChild (5).GetComponent <TacticCard>().targetSizeDelta = tmpP1TacticsOnUSING.GetComponent <RectTransform> ().sizeDelta;
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().team = MultiplayerManager.instance.team;
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().id = playerId;
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isAI = isAI;
        StartCoroutine(PushMeCo(tmp));
    }

    /// <summary>
    /// Only re-lays the opponent bar; the index argument is not read.
    /// </summary>
    public void P2UseCard (int index)
    {
        // update player's card
        UpdateP2TacticsOnBar();
    }

	// Module đánh card của Player 2 (dựa vào trí tuệ nhân tạo)
	// loop for available card in their desk and get that infor for calculate
	public void AIThrowCard()
	{
		if(p2SetCards.Count >= 1)
		{
            int ind = p2SetCards.First.Value;

			// Vị trí để xuất hiện thẻ khi bắt đầu

			ThrowAt (EventController.instance.PositionInSpecificTransform (mainCanvas.transform, GameManager.instance.team2Avatars.transform.GetChild (0).gameObject), ind, 0, false);

			numDeskCardOp--;

			p2SetCards.RemoveFirst();
		}
	}

    /// <summary>
    /// Builds an opponent card and sends it to PushOpponent. team is set to 3 minus the local team,
    /// so team 1 becomes 2 and team 2 becomes 1. When World mode hides avatars, the card starts
    /// from a random hidden bar card instead, and that bar card is destroyed.
    /// </summary>
    public void ThrowAt (Vector3 position, int ind, int playerId, bool isAI)
    {
        SoundController.instance.PlayCardUse();
        if (!GameManager.instance.hideAvatarWorldTour || GameManager.instance.gameMode == GameMode.Multiplayer)
        {
                GameObject tmp = GameManager.instance.InstantiateGameObjectUI(EventController.instance.tacticTemplate);
                tmp.transform.GetChild(5).GetComponent<CanvasGroup>().ignoreParentGroups = true;
                tmp.transform.localPosition = position;
                tmp.GetComponent<RectTransform>().sizeDelta = tmpP2TacticsOnBar.GetComponent<RectTransform>().sizeDelta;
                tmp.gameObject.SetActive(true);
                tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().type = 5; // TYPE_USING
                tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().index = ind;
                tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().GetAvatar();
                tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().targetSizeDelta = tmpP2TacticsOnUSING.GetComponent<RectTransform>().sizeDelta;
                tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().team = 3 - MultiplayerManager.instance.team;
                tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().id = playerId;
                tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isAI = isAI;

                StartCoroutine(PushOpponent(tmp));
        }
        else
        {
            // The range's upper bound is exclusive, so n is a valid slot of the row for
            // numDeskCardOp cards. That count must be at least 1 for the layout child lookup.
            int n = UnityEngine.Random.Range(0, numDeskCardOp);
            // The slot position is read before the bar is changed, so the played card appears
            // where the hidden card was.
            Vector3 posOrigin = EventController.instance.PositionInSpecificTransform(mainCanvas.transform, positionsTacticsP2OnBar.transform.GetChild(numDeskCardOp - 1).GetChild(n).gameObject);
            GameObject tmp = GameManager.instance.InstantiateGameObjectUI(EventController.instance.tacticTemplate);
            int i = 0;
            List<GameObject> tmp2 = new List<GameObject>();
            // Rebuilds the bar without the n-th card instead of removing it in place.
            foreach (var item in p2TacticsOnBar)
            {
                if (i == n)
                {
                    DestroyImmediate(item);
                }
                else
                {
                    tmp2.Add(item);
                }

                i++;
            }

            p2TacticsOnBar = tmp2;

            UpdateP2TacticsOnBar();

            tmp.transform.GetChild(5).GetComponent<CanvasGroup>().ignoreParentGroups = true;
            tmp.transform.localPosition = posOrigin;
            tmp.GetComponent<RectTransform>().sizeDelta = tmpP2TacticsOnBar.GetComponent<RectTransform>().sizeDelta;
            tmp.gameObject.SetActive(true);
            tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().type = 5; // TYPE_USING
            tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().index = ind;
            tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().GetAvatar();
            tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().targetSizeDelta = tmpP2TacticsOnUSING.GetComponent<RectTransform>().sizeDelta;
            tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().team = 3 - MultiplayerManager.instance.team;
            tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().id = playerId;
            tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().isAI = isAI;

            StartCoroutine(PushOpponent(tmp));
        }
    }

    /// <summary>
    /// Sends a face-down trap card to the opponent's area: trap is set, targetZAngle is 90 and team
    /// is 1. PushOpponent then applies Trap() without playing the activation. CheckForEnemyTrap
    /// later finds it through tacticOpponent.
    /// </summary>
    public void TrapThrowAt (Vector3 position, int ind, int playerId)
    {
        SoundController.instance.PlayWithdrawCard();
        GameObject tmp = GameManager.instance.InstantiateGameObjectUI(EventController.instance.tacticTemplate);
        tmp.transform.GetChild(5).GetComponent<CanvasGroup>().ignoreParentGroups = true;
        tmp.transform.SetAsFirstSibling();
        tmp.transform.localPosition = position;
        tmp.GetComponent<RectTransform>().sizeDelta = tmpP2TacticsOnBar.GetComponent<RectTransform>().sizeDelta;
        tmp.gameObject.SetActive(true);
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().type = 5;
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().index = ind;
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().GetAvatar();
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().targetSizeDelta = tmpP2TacticsOnUSING.GetComponent<RectTransform>().sizeDelta;
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().team = 1;
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().trap = true;
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().targetZAngle = 90;
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().id = playerId;
        StartCoroutine(PushOpponent(tmp));
    }
    /// <summary>
    /// Mirrors PushMeCo for the other side. It never adds to tacticEffectingMe, and it puts the
    /// card first among its siblings so that it draws beneath other UI. A game that stops during
    /// the waits skips the row update and CalcualteEffect in the same way.
    /// </summary>
    IEnumerator PushOpponent (GameObject tmp)
    {
        tacticOpponent.Add(tmp);
        tmp.transform.SetAsFirstSibling();

        Vector3 target = PositionInSpecificTransform(mainCanvas.transform, opponentDefaultPositionRoot.transform.GetChild(0).GetChild(0).gameObject);
        tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().target = target;
        if (tmp.transform.GetChild(5).GetComponent<TacticCard>().isAI)
        {
            opTeamAIs.Add(tmp);
        }

        if (tmp.transform.GetChild(5).gameObject.GetComponent<Animator>() == null)
        {
            tmp.transform.GetChild(5).gameObject.AddComponent<Animator>();
        }

        tmp.transform.GetChild(5).gameObject.GetComponent<Animator>().runtimeAnimatorController = runtimeAnimatorController;
        
        if (!tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().trap)
        { 
            while (Vector3.Distance(tmp.transform.localPosition, target) > 350)
            {
                yield return new WaitForEndOfFrame();
            }

            tmp.transform.GetChild(5).gameObject.GetComponent<Animator> ().Play ("ActiveCard");

            yield return new WaitForSeconds(0.5f);

            yield return new WaitForSeconds(0.5f);

            // Re-enables the card before its in-game action runs.
            tmp.gameObject.SetActive(true);

            tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().RunForActiveCardInGame();

            if (GameManager.instance.gameState != GameState.Playing)
            {
                yield break;
            }

            // tạo 1 instance để thực hiện animation trong khu vực active

            p2ActiveCard.gameObject.SetActive(false);
            p2ActiveCard.gameObject.SetActive(true);

            p2ActiveCard.GetComponent<RectTransform>().anchoredPosition = EventController.instance.PositionInSpecificTransform(p2ActiveCard.transform.parent, tmp.gameObject);

            SoundController.instance.PlayEffectOnActive();
            // active animation

            if (p2BonnusEffect > 0f && !bonusP2EffectPanel.activeInHierarchy)
            {
                bonusP2EffectPanel.transform.GetChild(2).GetComponent<Text>().text = "+" + (p2BonnusEffect*100).ToString("0");

                EventController.instance.ActiveObjectAfter(bonusP2EffectPanel, 0);
            }
        }
        else
        {
            tmp.gameObject.transform.GetChild(5).GetComponent<TacticCard>().Trap();
        }

        UpdateOpTacticUsing();

        CalcualteEffect();
    }

    /// <summary>
    /// Mirrors UpdateMeTacticUsing for tacticOpponent, using opponentDefaultPositionRoot's layouts.
    /// It also resets typeToTarget, and it closes the opponent bonus panel after a shorter delay
    /// once no opponent card is left.
    /// </summary>
    public void UpdateOpTacticUsing()
    {
        // update arrangement of tacticOpponent
        List<GameObject> tmp = new List<GameObject>();
        foreach (var item in tacticOpponent)
        {
            if (item != null)
            {
                tmp.Add(item);
            }
        }
        int i = 0;
        tacticOpponent = tmp;
        int count = tacticOpponent.Count;
        foreach (var item in tacticOpponent)
        {
            // Set target for every card
            item.gameObject.transform.GetChild(5).GetComponent<TacticCard>().target = PositionInSpecificTransform(EventController.instance.tacticTemplate.transform.parent, opponentDefaultPositionRoot.transform.GetChild(count - 1).GetChild(i).gameObject);
            item.gameObject.transform.GetChild(5).GetComponent<TacticCard>().typeToTarget = 0;
            i++;
        }

        if (count == 0 && p2BonnusEffect > 0 && bonusP2EffectPanel.activeInHierarchy)
        {
            bonusP2EffectPanel.GetComponent<Animator>().Play("CloseActive");
            EventController.instance.DeactiveObjectAfter(bonusP2EffectPanel, 1);
        }
    }

    // Update  is called once per frame
    void Update()
    {

    }
}
