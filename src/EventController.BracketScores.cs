/*
 * Shows match results and tournament progress in the event UI. Two methods write each set's game
 * counts and tiebreak points into prefab hierarchies and mark each set's winner in yellow. One
 * method scrolls the online bracket so the local player's match is in view. Two coroutines animate
 * the prize moving to the winner: AddMoneyToWinner starts twenty AnimateMoneyTo flights, one per
 * frame, while counting the source label down, and each flight removes its own coin and plays a
 * cash sound when it lands. All UI elements are reached by fixed child indices, so the prefab
 * hierarchies must keep the layout these indices assume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class EventController : MonoBehaviour
{
    static EventController()
    {
    }

    int numberOfStaffs = 10;
    /// <summary>
    /// Coroutine that splits the total prize into twenty coin flights from fromObj to toObj. It
    /// counts the amount shown on fromObj's child 1 label down one step per frame. The flights run
    /// on their own, so this coroutine finishes before most coins have landed.
    /// </summary>
    IEnumerator AddMoneyToWinner(GameObject fromObj, GameObject toObj)
    {
        // The countdown starts from the full prize and loses one twentieth of it on each pass.
        int moneyA = MultiplayerManager.instance.totalPrize;
        for (int i = 0; i < 20; i++)
        {
            StartCoroutine(AnimateMoneyTo(fromObj, toObj));
            // The step uses integer division, so a prize that is not a multiple of 20 leaves a
            // remainder. For example, 1010 gives a step of 50, and after twenty passes moneyA is
            // 10, not 0.
            moneyA -= MultiplayerManager.instance.totalPrize / 20;
            fromObj.transform.GetChild(1).GetComponent<Text>().text = "x" + moneyA.ToString();
            if (moneyA == 0)
            {
                fromObj.transform.GetChild(1).GetComponent<Text>().text = "x" + moneyA.ToString();
            }
            // Yielding null spreads the coins and label updates over twenty frames, so the coins
            // leave one after another instead of all at once.
            yield return null;
        }
        if (moneyA != 0)
        {
            moneyA = 0;
        }
        // The label is forced to "x0" after the loop, so any remainder left by the integer step
        // never stays on screen.
        fromObj.transform.GetChild(1).GetComponent<Text>().text = "x" + 0;
    }
    /// <summary>
    /// Flies one coin, a copy of MultiplayerManager's tmpMoney, across the main canvas from fromObj
    /// to toObj along a slightly random curved path. It then destroys the coin and plays the cash
    /// sound, so each of the twenty flights started by AddMoneyToWinner gives one sound.
    /// </summary>
    public IEnumerator AnimateMoneyTo(GameObject fromObj, GameObject toObj)
    {
        GameObject item1 = fromObj.gameObject;
        GameObject item2 = toObj;


        // Both end points are taken in mainCanvas space because the coin is parented to mainCanvas
        // and moved through localPosition, so both must use the same frame.
        Vector3 startPos = instance.PositionInSpecificTransform(instance.mainCanvas.transform, item1);
        Vector3 endpos = instance.PositionInSpecificTransform(instance.mainCanvas.transform, item2);
        // X reaches its target at time 0.4 and Y at 0.5. From 0.4 to 0.5, X holds its end value
        // while Y finishes, which bends the path instead of drawing a straight line.
        AnimationCurve curveX = new AnimationCurve(new Keyframe(0, startPos.x), new Keyframe(.4f, endpos.x));
        AnimationCurve curveY = new AnimationCurve(new Keyframe(0, startPos.y), new Keyframe(.5f, endpos.y));

        // An extra X key at time 0.2 shifts the midpoint by up to 50 units either way, so coins
        // flying at the same time spread apart.
        curveX.AddKey(0.2f, curveX.Evaluate(0.2f) + Random.Range(-50f, 50f));
        float startTime = Time.time;
        // The random speed sets the flight time as 0.5 / speed. A speed of 0.4 gives 1.25 seconds
        // and a speed of 0.6 gives about 0.83 seconds, so coins land at staggered moments.
        float speed = Random.Range(0.4f, 0.6f);
        float distCovered = 0f;
        GameObject tmp = GameManager.instance.InstantiateGameObjectUI(MultiplayerManager.instance.tmpMoney);
        tmp.transform.SetParent(instance.mainCanvas.transform);
        tmp.gameObject.SetActive(true);
        // Moving the coin to last sibling draws it above everything else on the main canvas.
        tmp.transform.SetAsLastSibling();

        // The loop ends once the curve parameter reaches 0.5, the time of the last Y key, so the
        // coin is at or near toObj when it is destroyed.
        while ((distCovered) < 0.5)
        {
            distCovered = (Time.time - startTime) * speed;
            tmp.transform.localPosition = new Vector3(curveX.Evaluate(distCovered),
                curveY.Evaluate(distCovered), 0);

            // The position is updated once per fixed update, not once per rendered frame.
            yield return new WaitForFixedUpdate();
        }
        DestroyImmediate(tmp.gameObject);

        SoundController.instance.PlayCash();
    }
    /// <summary>
    /// Scrolls the tournament rounds content so the button for the local player's current match
    /// sits near the centre of the view. Both offsets are clamped so the content is not pushed past
    /// its edges. The match is found through TournamentOnlineController from MultiplayerManager's
    /// id.
    /// </summary>
    public void UpdateCenterOnTournament()
    {
        // referenceObj is the scrolled content, four levels inside onlineTournamentRoundsPanel.
        // Its grandparent supplies the view size and its great-great-grandparent supplies the
        // height used for the vertical offset.
        GameObject referenceObj = onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).gameObject;

        // The base index is the first child of referenceObj that has children of its own. If no
        // child has any, counterc ends equal to childCount.
        int counterc = 0;
        for (; counterc < referenceObj.transform.childCount; counterc++)
        {
            if (referenceObj.transform.GetChild(counterc).childCount != 0)
            {
                break;
            }
        }

        // The match index comes from this player's bracket position, the x and y of this
        // player's team in tournamentTeamsPosition. It is added to the base index to pick the button.
        GameObject button = referenceObj.transform.GetChild(counterc + TournamentOnlineController.instance.MatchOfPos(TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[TournamentOnlineController.instance.TeamPositionWithId(MultiplayerManager.instance.id)].x, TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[TournamentOnlineController.instance.TeamPositionWithId(MultiplayerManager.instance.id)].y)).gameObject;

        float viewWidth, viewHeight, maxOffsetX, maxOffsetY, buttonOffsetY;
        // The visible area is the rect of referenceObj's grandparent. Its width and height are the
        // amounts subtracted when centring and clamping.
        viewWidth = referenceObj.transform.parent.parent.GetComponent<RectTransform>().rect.width;
        viewHeight = referenceObj.transform.parent.parent.GetComponent<RectTransform>().rect.height;

        // Despite its name, maxOffsetX is a vertical value: the outer panel height minus the view
        // height. It is used only to build maxOffsetY.
        maxOffsetX = referenceObj.transform.parent.parent.parent.parent.GetComponent<RectTransform>().rect.height - referenceObj.transform.parent.parent.GetComponent<RectTransform>().rect.height;
        // maxOffsetY is half the outer height minus the difference above. The button's Y position
        // is shifted by this amount before clamping.
        maxOffsetY = referenceObj.transform.parent.parent.parent.parent.GetComponent<RectTransform>().rect.height / 2 - maxOffsetX;


        // The horizontal offset puts the button at mid-view. For example, with a view width of
        // 800, a button at x 1500 and a content width of 3000: 1500 - 400 = 1100, clamped to
        // 0..2200 it stays 1100, and the content moved to -1100 shows the button at 400, the
        // view's centre.
        buttonOffsetY = button.transform.GetComponent<RectTransform>().anchoredPosition.x - viewWidth / 2;
        float x = Mathf.Clamp(buttonOffsetY, 0f, referenceObj.GetComponent<RectTransform>().rect.width - viewWidth);

        // The button's Y is negated because bracket buttons sit at negative anchored Y below the
        // content top. Applying a positive content Y then scrolls them into view.
        buttonOffsetY = -button.transform.GetComponent<RectTransform>().anchoredPosition.y - maxOffsetY;
        float y = Mathf.Clamp(buttonOffsetY, 0f, referenceObj.GetComponent<RectTransform>().rect.height - viewHeight);


        // X is applied negated and Y as is: content moves left to reveal buttons on the right and
        // up to reveal buttons lower down.
        referenceObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(-x, y);
    }
    /// <summary>
    /// Fills one bracket pair with a match result. Sets 1 and 2 go in child pairs 9/10 and 11/12,
    /// sets 3 to 5 go in 13/14, 15/16 and 17/18, and each cell's child 0 holds tiebreak points.
    /// This method only activates and colours elements. It never hides set cells or resets colours,
    /// so cells beyond numberOfSets keep whatever state the pair already had.
    /// </summary>
    public void ApplyScoreToPair(GameObject pair, MatchResult ms)
    {
        // Children 2 and 4 are switched on for every result, whatever the number of sets.
        pair.transform.GetChild(2).gameObject.SetActive(true);
        pair.transform.GetChild(4).gameObject.SetActive(true);
        pair.transform.GetChild(9).gameObject.SetActive(true);
        pair.transform.GetChild(10).gameObject.SetActive(true);
        // In each set pair the lower index shows the first side's games and the higher index shows
        // the second side's.
        pair.transform.GetChild(9).GetComponent<Text>().text = ms.s1.s1.ToString();
        pair.transform.GetChild(10).GetComponent<Text>().text = ms.s1.s2.ToString();
        pair.transform.GetChild(11).gameObject.SetActive(true);
        pair.transform.GetChild(12).gameObject.SetActive(true);
        pair.transform.GetChild(11).GetComponent<Text>().text = ms.s2.s1.ToString();
        pair.transform.GetChild(12).GetComponent<Text>().text = ms.s2.s2.ToString();

        // Tiebreak points appear only for sets flagged as tiebreaks. They are written into the
        // child text under each game count.
        if (ms.s1.tiebreak)
        {
            pair.transform.GetChild(9).GetChild(0).gameObject.SetActive(true);
            pair.transform.GetChild(10).GetChild(0).gameObject.SetActive(true);
            pair.transform.GetChild(9).GetChild(0).GetComponent<Text>().text = ms.s1.t1.ToString();
            pair.transform.GetChild(10).GetChild(0).GetComponent<Text>().text = ms.s1.t2.ToString();
        }
        // A set goes to the first side if it has more games, or equal games and more tiebreak
        // points. For example, 6-6 with a tiebreak of 7-5 goes to the first side, while 4-6, or a
        // full tie, goes to the second side. The winner's text and tiebreak text turn yellow even
        // when the tiebreak text is hidden.
        if (ms.s1.s1 > ms.s1.s2 || (ms.s1.s1 == ms.s1.s2 && ms.s1.t1 > ms.s1.t2))
        {
            pair.transform.GetChild(9).GetChild(0).GetComponent<Text>().color = Color.yellow;
            pair.transform.GetChild(9).GetComponent<Text>().color = Color.yellow;
        }
        else
        {
            pair.transform.GetChild(10).GetChild(0).GetComponent<Text>().color = Color.yellow;
            pair.transform.GetChild(10).GetComponent<Text>().color = Color.yellow;
        }

        if (ms.s2.tiebreak)
        {
            pair.transform.GetChild(11).GetChild(0).gameObject.SetActive(true);
            pair.transform.GetChild(12).GetChild(0).gameObject.SetActive(true);
            pair.transform.GetChild(11).GetChild(0).GetComponent<Text>().text = ms.s2.t1.ToString();
            pair.transform.GetChild(12).GetChild(0).GetComponent<Text>().text = ms.s2.t2.ToString();
        }
        if (ms.s2.s1 > ms.s2.s2 || (ms.s2.s1 == ms.s2.s2 && ms.s2.t1 > ms.s2.t2))
        {
            pair.transform.GetChild(11).GetChild(0).GetComponent<Text>().color = Color.yellow;
            pair.transform.GetChild(11).GetComponent<Text>().color = Color.yellow;
        }
        else
        {
            pair.transform.GetChild(12).GetChild(0).GetComponent<Text>().color = Color.yellow;
            pair.transform.GetChild(12).GetComponent<Text>().color = Color.yellow;
        }

        // Sets 3 to 5 are filled only when numberOfSets reaches them. With numberOfSets 2, only
        // children 9 to 12 are written, while sets 1 and 2 are always written.
        if (ms.numberOfSets >= 3)
        {
            pair.transform.GetChild(13).gameObject.SetActive(true);
            pair.transform.GetChild(14).gameObject.SetActive(true);
            pair.transform.GetChild(13).GetComponent<Text>().text = ms.s3.s1.ToString();
            pair.transform.GetChild(14).GetComponent<Text>().text = ms.s3.s2.ToString();
            if (ms.s3.tiebreak)
            {
                pair.transform.GetChild(13).GetChild(0).gameObject.SetActive(true);
                pair.transform.GetChild(14).GetChild(0).gameObject.SetActive(true);
                pair.transform.GetChild(13).GetChild(0).GetComponent<Text>().text = ms.s3.t1.ToString();
                pair.transform.GetChild(14).GetChild(0).GetComponent<Text>().text = ms.s3.t2.ToString();
            }
            if (ms.s3.s1 > ms.s3.s2 || (ms.s3.s1 == ms.s3.s2 && ms.s3.t1 > ms.s3.t2))
            {
                pair.transform.GetChild(13).GetChild(0).GetComponent<Text>().color = Color.yellow;
                pair.transform.GetChild(13).GetComponent<Text>().color = Color.yellow;
            }
            else
            {
                pair.transform.GetChild(14).GetChild(0).GetComponent<Text>().color = Color.yellow;
                pair.transform.GetChild(14).GetComponent<Text>().color = Color.yellow;
            }
        }
        if (ms.numberOfSets >= 4)
        {
            pair.transform.GetChild(15).gameObject.SetActive(true);
            pair.transform.GetChild(16).gameObject.SetActive(true);
            pair.transform.GetChild(15).GetComponent<Text>().text = ms.s4.s1.ToString();
            pair.transform.GetChild(16).GetComponent<Text>().text = ms.s4.s2.ToString();
            if (ms.s4.tiebreak)
            {
                pair.transform.GetChild(15).GetChild(0).gameObject.SetActive(true);
                pair.transform.GetChild(16).GetChild(0).gameObject.SetActive(true);
                pair.transform.GetChild(15).GetChild(0).GetComponent<Text>().text = ms.s4.t1.ToString();
                pair.transform.GetChild(16).GetChild(0).GetComponent<Text>().text = ms.s4.t2.ToString();
            }
            if (ms.s4.s1 > ms.s4.s2 || (ms.s4.s1 == ms.s4.s2 && ms.s4.t1 > ms.s4.t2))
            {
                pair.transform.GetChild(15).GetChild(0).GetComponent<Text>().color = Color.yellow;
                pair.transform.GetChild(15).GetComponent<Text>().color = Color.yellow;
            }
            else
            {
                pair.transform.GetChild(16).GetChild(0).GetComponent<Text>().color = Color.yellow;
                pair.transform.GetChild(16).GetComponent<Text>().color = Color.yellow;
            }
        }
        if (ms.numberOfSets >= 5)
        {
            pair.transform.GetChild(17).gameObject.SetActive(true);
            pair.transform.GetChild(18).gameObject.SetActive(true);
            pair.transform.GetChild(17).GetComponent<Text>().text = ms.s5.s1.ToString();
            pair.transform.GetChild(18).GetComponent<Text>().text = ms.s5.s2.ToString();
            if (ms.s5.tiebreak)
            {
                pair.transform.GetChild(17).GetChild(0).gameObject.SetActive(true);
                pair.transform.GetChild(18).GetChild(0).gameObject.SetActive(true);
                pair.transform.GetChild(17).GetChild(0).GetComponent<Text>().text = ms.s5.t1.ToString();
                pair.transform.GetChild(18).GetChild(0).GetComponent<Text>().text = ms.s5.t2.ToString();
            }
            if (ms.s5.s1 > ms.s5.s2 || (ms.s5.s1 == ms.s5.s2 && ms.s5.t1 > ms.s5.t2))
            {
                pair.transform.GetChild(17).GetChild(0).GetComponent<Text>().color = Color.yellow;
                pair.transform.GetChild(17).GetComponent<Text>().color = Color.yellow;
            }
            else
            {
                pair.transform.GetChild(18).GetChild(0).GetComponent<Text>().color = Color.yellow;
                pair.transform.GetChild(18).GetComponent<Text>().color = Color.yellow;
            }
        }

        // The match winner comes from isP1Win, not from counting set wins: child 5 turns yellow
        // for the first side, otherwise child 7 does.
        if (ms.isP1Win)
        {
            pair.transform.GetChild(5).GetComponent<Text>().color = Color.yellow;
        }
        else
        {
            pair.transform.GetChild(7).GetComponent<Text>().color = Color.yellow;
        }

    }

    /// <summary>
    /// Returns 1000 for any input; both arguments are ignored.
    /// </summary>
    public int CalculateRewardPointTeamMatch(int ourTeamMMR, int ourTeam)
    {
        int reWard = 1000;
        
        return reWard;

    }
    /// <summary>
    /// Fills a scoreboard with a match result. Child 0 is the first side's row and child 1 is the
    /// second side's row, and within each row children 0 to 4 are sets 1 to 5, each with a child 0
    /// for tiebreak points. This is the same data as ApplyScoreToPair with the layout turned from
    /// side-by-side pairs into rows.
    /// </summary>
    public void ApplyScoreToScoreboard(GameObject pair, MatchResult ms)
    {
        pair.gameObject.SetActive(true);
        // Every set cell and tiebreak cell in both rows is hidden first, so a reused scoreboard
        // shows no cells from an earlier result beyond this match's sets. Text colours are not
        // reset here.
        pair.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        pair.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
        pair.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        pair.transform.GetChild(0).GetChild(1).GetChild(0).gameObject.SetActive(false);
        pair.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
        pair.transform.GetChild(0).GetChild(2).GetChild(0).gameObject.SetActive(false);
        pair.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
        pair.transform.GetChild(0).GetChild(3).GetChild(0).gameObject.SetActive(false);
        pair.transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
        pair.transform.GetChild(0).GetChild(4).GetChild(0).gameObject.SetActive(false);

        pair.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        pair.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(false);
        pair.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
        pair.transform.GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(false);
        pair.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
        pair.transform.GetChild(1).GetChild(2).GetChild(0).gameObject.SetActive(false);
        pair.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
        pair.transform.GetChild(1).GetChild(3).GetChild(0).gameObject.SetActive(false);
        pair.transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
        pair.transform.GetChild(1).GetChild(4).GetChild(0).gameObject.SetActive(false);


        // Sets 1 and 2 are always shown. The later sets are shown only by the numberOfSets checks
        // below.
        pair.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        pair.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);

        pair.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
        pair.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);

        // Each set writes s1 into row 0 and s2 into row 1 in the same column, so the two rows line
        // up per set.
        pair.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Text>().text = ms.s1.s1.ToString();
        pair.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Text>().text = ms.s2.s1.ToString();

        pair.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = ms.s1.s2.ToString();
        pair.transform.GetChild(1).GetChild(1).gameObject.GetComponent<Text>().text = ms.s2.s2.ToString();

        if (ms.s1.tiebreak)
        {
            pair.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
            pair.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = ms.s1.t1.ToString();

            pair.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);
            pair.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = ms.s1.t2.ToString();
        }

        // The winner rule matches ApplyScoreToPair: more games, or equal games and more tiebreak
        // points, colours row 0's cell. Anything else, including a full tie, colours row 1's cell.
        if (ms.s1.s1 > ms.s1.s2 || (ms.s1.s1 == ms.s1.s2 && ms.s1.t1 > ms.s1.t2))
        {
            pair.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().color = Color.yellow;
            pair.transform.GetChild(0).GetChild(0).GetComponent<Text>().color = Color.yellow;
        }
        else
        {
            pair.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().color = Color.yellow;
            pair.transform.GetChild(1).GetChild(0).GetComponent<Text>().color = Color.yellow;
        }

        if (ms.s2.tiebreak)
        {
            pair.transform.GetChild(0).GetChild(1).GetChild(0).gameObject.SetActive(true);
            pair.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = ms.s2.t1.ToString();

            pair.transform.GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(true);
            pair.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = ms.s2.t2.ToString();
        }

        if (ms.s2.s1 > ms.s2.s2 || (ms.s2.s1 == ms.s2.s2 && ms.s2.t1 > ms.s2.t2))
        {
            pair.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().color = Color.yellow;
            pair.transform.GetChild(0).GetChild(1).GetComponent<Text>().color = Color.yellow;
        }
        else
        {
            pair.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().color = Color.yellow;
            pair.transform.GetChild(1).GetChild(1).GetComponent<Text>().color = Color.yellow;
        }

        // The columns for sets 3, 4 and 5 stay hidden unless numberOfSets is at least 3, 4 or 5,
        // in the same way as in ApplyScoreToPair.
        if (ms.numberOfSets >= 3)
        {
            pair.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
            pair.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
            pair.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = ms.s3.s1.ToString();
            pair.transform.GetChild(1).GetChild(2).GetComponent<Text>().text = ms.s3.s2.ToString();

            if (ms.s3.tiebreak)
            {
                pair.transform.GetChild(0).GetChild(2).GetChild(0).gameObject.SetActive(true);
                pair.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = ms.s3.t1.ToString();

                pair.transform.GetChild(1).GetChild(2).GetChild(0).gameObject.SetActive(true);
                pair.transform.GetChild(1).GetChild(2).GetChild(0).GetComponent<Text>().text = ms.s3.t2.ToString();
            }

            if (ms.s3.s1 > ms.s3.s2 || (ms.s3.s1 == ms.s3.s2 && ms.s3.t1 > ms.s3.t2))
            {
                pair.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().color = Color.yellow;
                pair.transform.GetChild(0).GetChild(2).GetComponent<Text>().color = Color.yellow;
            }
            else
            {
                pair.transform.GetChild(1).GetChild(2).GetChild(0).GetComponent<Text>().color = Color.yellow;
                pair.transform.GetChild(1).GetChild(2).GetComponent<Text>().color = Color.yellow;
            }

        }
        if (ms.numberOfSets >= 4)
        {
            pair.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
            pair.transform.GetChild(1).GetChild(3).gameObject.SetActive(true);
            pair.transform.GetChild(0).GetChild(3).GetComponent<Text>().text = ms.s4.s1.ToString();
            pair.transform.GetChild(1).GetChild(3).GetComponent<Text>().text = ms.s4.s2.ToString();

            if (ms.s4.tiebreak)
            {
                pair.transform.GetChild(0).GetChild(3).GetChild(0).gameObject.SetActive(true);
                pair.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = ms.s4.t1.ToString();

                pair.transform.GetChild(1).GetChild(3).GetChild(0).gameObject.SetActive(true);
                pair.transform.GetChild(1).GetChild(3).GetChild(0).GetComponent<Text>().text = ms.s4.t2.ToString();
            }


            if (ms.s4.s1 > ms.s4.s2 || (ms.s4.s1 == ms.s4.s2 && ms.s4.t1 > ms.s4.t2))
            {
                pair.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().color = Color.yellow;
                pair.transform.GetChild(0).GetChild(3).GetComponent<Text>().color = Color.yellow;
            }
            else
            {
                pair.transform.GetChild(1).GetChild(3).GetChild(0).GetComponent<Text>().color = Color.yellow;
                pair.transform.GetChild(1).GetChild(3).GetComponent<Text>().color = Color.yellow;
            }
        }

        if (ms.numberOfSets >= 5)
        {
            pair.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
            pair.transform.GetChild(1).GetChild(4).gameObject.SetActive(true);
            pair.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = ms.s5.s1.ToString();
            pair.transform.GetChild(1).GetChild(4).GetComponent<Text>().text = ms.s5.s2.ToString();

            if (ms.s5.tiebreak)
            {
                pair.transform.GetChild(0).GetChild(4).GetChild(0).gameObject.SetActive(true);
                pair.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Text>().text = ms.s5.t1.ToString();

                pair.transform.GetChild(1).GetChild(4).GetChild(0).gameObject.SetActive(true);
                pair.transform.GetChild(1).GetChild(4).GetChild(0).GetComponent<Text>().text = ms.s5.t2.ToString();
            }


            if (ms.s5.s1 > ms.s5.s2 || (ms.s5.s1 == ms.s5.s2 && ms.s5.t1 > ms.s5.t2))
            {
                pair.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Text>().color = Color.yellow;
                pair.transform.GetChild(0).GetChild(4).GetComponent<Text>().color = Color.yellow;
            }
            else
            {
                pair.transform.GetChild(1).GetChild(4).GetChild(0).GetComponent<Text>().color = Color.yellow;
                pair.transform.GetChild(1).GetChild(4).GetComponent<Text>().color = Color.yellow;
            }
        }
    }
}
