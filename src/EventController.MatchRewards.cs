/*
 * Runs the single-player end-of-match flow and a few menu handlers that share the same
 * `GameManager.instance.gameData` save state. `RewardMatch` ends active tactic card effects and
 * passes multiplayer matches to `MultiplayerManager`. In single player it looks up base cash in
 * the `MoneyReward` table, applies stadium and VIP boosts, and credits cash only on a win. On a
 * win it also rolls random craft materials into slots under `contentMaterialReward`, which
 * `AnimateMaterialsCR` and `MoveRectMaterialsDeltaX` reveal one at a time while scrolling, and
 * then it saves. `NextOnRewardMatch` runs afterwards to store the week result, advance the
 * tournament and count losses per surface. The remaining methods fill the accessory upgrade panel
 * and the tactic-unlock tip, toggle the 1vs1 panel and count the deck tactics in use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Linq;

using Firebase.Database;



public partial class EventController : MonoBehaviour
{
    public void RewardMatch()
    {
        // Before any reward UI appears, every tagged card except ones named exactly "Card" that
        // sits directly under an object named "Canvas" gets `EndEffect` called on the `TacticCard`
        // at its child index 5.
        foreach (GameObject card in GameObject.FindGameObjectsWithTag("Card"))
        {
            if(card.name != "Card" && card.transform.parent.name == "Canvas")
            {
                card.transform.GetChild(5).GetComponent<TacticCard>().EndEffect();
            }
        }

        // Multiplayer rewards are handled entirely by `MultiplayerManager`, so that path returns
        // here without touching `isFirstMatch`, the reward panels or the save.
        if(GameManager.instance.gameMode == GameMode.Multiplayer)
        {
            MultiplayerManager.instance.Reward();
            return;
        }
        // Because this flag is cleared here, the `isFirstMatch` checks further down always see
        // false. Both arms of those checks assign the same experience anyway: 30 on a win, 25 on a
        // defeat.
        GameManager.instance.gameData.isFirstMatch = false;

        //rewardRandomPanel
        headerTournament.gameObject.SetActive(true);

        UpdateHeaderTournament();

        randomRewardPanel.gameObject.SetActive(true);
        if(GameManager.instance.gameState == GameState.Win)
        {
            randomRewardPanel.transform.GetChild(0).GetComponent<Text>().text = "Match Reward of Victory";
        }
        else
        {
            randomRewardPanel.transform.GetChild(0).GetComponent<Text>().text = "Match Reward of Defeat";
        }

     
        int amountCash = 0;
        int amountGold = 0;
        int amountExp = 0;
        

        // Base cash comes from the fixed table in `MoneyReward`, keyed by tournament type, current
        // round and the win flag. An unlisted type or round gives 0.
        amountCash = MoneyReward(GameManager.instance.gameData.tournament.type, GameManager.instance.gameData.currentRoundTournament, GameManager.instance.gameState == GameState.Win);

        if (GameManager.instance.gameState == GameState.Win)
        {
            // The label shows the base amount before any boost. On a win, `MoneyRewardCR` is later
            // started with the boosted amount for this same label.
            cashReward.text = amountCash.ToString();

            amountGold = 1;
            goldReward.text = amountGold.ToString();

            expReward.text = "30";

            if (GameManager.instance.gameData.isFirstMatch)
            {
                amountExp = 30;

            }
            else
            {
                amountExp = 30;
            }
            
        }
        else
        {
            cashReward.text = amountCash.ToString();

            amountGold = 1;
            goldReward.text = amountGold.ToString();

            expReward.text = "25";
            if (GameManager.instance.gameData.isFirstMatch)
            {
                amountExp = 25;

            }
            else
            {
                amountExp = 25;
            }
        }

        // Each point of `matchRevenueBoost` adds one percent, and VIP adds a full 100 percent on
        // top. For example, base 160 with a boost of 25 and VIP gives 160 * 2.25 = 360, and 200
        // without VIP. The int cast truncates any fraction.
        amountCash = (int) (amountCash * (1f + GameManager.instance.gameData.personalStadium.matchRevenueBoost * 0.01f + (GameManager.instance.gameData.isVip ? 1 : 0)));
        // Only a win credits cash to the save and to the total winnings. A defeat displays its
        // amount but adds nothing. Gold and experience are only displayed by this method, never
        // added to `gameData`.
        if (GameManager.instance.gameState == GameState.Win)
        {
            GameManager.instance.gameData.cash += amountCash;
            GameManager.instance.AddTotalWinning(amountCash);
        }

        UpdateUIsMenu();

        goldReward.text = amountGold.ToString();
        expReward.text = amountExp.ToString();

        GameManager.instance.gameData.isFirstMatch = false;

        int num = 1;

        // Every existing slot is hidden first, so a defeat leaves the material area empty.
        for (int i = 0; i < contentMaterialReward.transform.childCount; i++)
        {
            contentMaterialReward.transform.GetChild(i).gameObject.SetActive(false);
        }

        // Children beyond the first four are the clones from an earlier call. `DestroyImmediate`
        // is required because `childCount` must drop inside this loop; a deferred `Destroy` would
        // leave the count unchanged and the loop would never end.
        while(contentMaterialReward.transform.childCount > 4)
        {
            DestroyImmediate(contentMaterialReward.transform.GetChild(4).gameObject);
        }

        SoundController.instance.PlayAfterMatch();

        if (GameManager.instance.gameState == GameState.Win)
        {
            // `Random.Range` with int bounds excludes the upper bound, so 3, 4 or 5 distinct
            // materials are rewarded.
            UnityEngine.Random.seed = System.DateTime.UtcNow.Millisecond + num + UnityEngine.Random.Range(0,1000);
            num = UnityEngine.Random.Range(3,6);

            // Each `CraftMaterial` value is one index in `quantity` and the material index given
            // to a slot. The pick loop below needs at least `num` enum values to finish.
            int totalType = Enum.GetValues(typeof(CraftMaterial)).Length;

            // Adding half the width of child 0 to its anchored x gives the horizontal step between
            // slots. For example, with x = 60 and width 100, the step is 110 and slot i sits at
            // 110 * (i + 1) - 50, so the slots land at 60, 170, 280 and so on.
            float distance = contentMaterialReward.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x + contentMaterialReward.transform.GetChild(0).GetComponent<RectTransform>().rect.width / 2f;

            // The loop runs `num` + 1 times. Pass 0 repositions the existing child 3, and each
            // later pass copies child 3 through `InstantiateGameObjectUI` and places the copy one
            // step further right.
            for (int i = 0; i <= num; i++)
            {
                GameObject tg;
                if(i > 0)
                {
                    tg = GameManager.instance.InstantiateGameObjectUI(contentMaterialReward.transform.GetChild(3).gameObject);

                    tg.GetComponent<RectTransform>().anchoredPosition = new Vector2(distance * (i + 1) - contentMaterialReward.transform.GetChild(0).GetComponent<RectTransform>().rect.width / 2f, tg.GetComponent<RectTransform>().anchoredPosition.y);
                }
                else
                {
                    tg = contentMaterialReward.transform.GetChild(3).gameObject;
                    tg.GetComponent<RectTransform>().anchoredPosition = new Vector2(distance * (1) - contentMaterialReward.transform.GetChild(0).GetComponent<RectTransform>().rect.width / 2f, tg.GetComponent<RectTransform>().anchoredPosition.y);
                }
            }

            // The content width is `num` steps plus a third of a step, but never narrower than the
            // scroll viewport two levels up. With step 110 and 4 materials this is 440 + 36.7 =
            // 476.7. Resetting x to 0 starts the view at the left edge.
            contentMaterialReward.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(Mathf.Max(distance * num + distance / 3 ,  contentMaterialReward.transform.parent.parent.GetComponent<RectTransform>().rect.width), contentMaterialReward.transform.GetComponent<RectTransform>().sizeDelta.y);
            contentMaterialReward.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0 * distance, 0);

            int[] quantity = new int[totalType];

            for (int i = 0; i < totalType; i++)
            {
                quantity[i] = 0;
            }

            // Only an index that is still empty consumes one of the `num` picks, so the chosen
            // materials are distinct. Each gets an amount from 1 up to `maxRewardPerItem` - 1,
            // because the int upper bound is exclusive.
            while(true)
            {
                if (num == 0) break;

                // The seed is reset on every try from the current millisecond, the remaining count
                // and a draw from the previous seed.
                UnityEngine.Random.seed = System.DateTime.UtcNow.Millisecond + num + UnityEngine.Random.Range(0, 1000);
                int val = UnityEngine.Random.Range(0, totalType);

                if (quantity[val] <= 0)
                {
                    quantity[val] = UnityEngine.Random.Range(1, GameManager.instance.maxRewardPerItem);
                    num -= 1;
                    if (num == 0) break;
                }
            }

            // Slots are filled from child 3 onward in enum order, not in pick order. Each slot's
            // child 0 `MaterialUpgrade` gets its material index and amount before `FromReward`
            // runs.
            int runNum = 3;

            for (int i = 0; i < totalType; i++)
            {
                if (quantity[i] > 0)
                {
                    contentMaterialReward.transform.GetChild(runNum).gameObject.SetActive(true);
                    contentMaterialReward.transform.GetChild(runNum).GetChild(0).GetComponent<MaterialUpgrade>().index = i;
                    contentMaterialReward.transform.GetChild(runNum).GetChild(0).GetComponent<MaterialUpgrade>().amountReward = quantity[i];
                    contentMaterialReward.transform.GetChild(runNum).GetChild(0).GetComponent<MaterialUpgrade>().FromReward();
                    runNum++;
                }
            }

            // After the fill loop, `runNum` - 1 is the child index of the last filled slot. For
            // example, 4 materials fill children 3 to 6 and pass 6. The cash animation below
            // starts in the same frame and runs alongside it.
            StartCoroutine(AnimateMaterialsCR(runNum - 1));

            //cash
            StartCoroutine(MoneyRewardCR(amountCash, cashReward.gameObject));
        }

        // Single-player results are saved after both wins and defeats.
        GameManager.instance.SaveGameData();
    }

    /// <summary>
    /// Destroys all children of `obj` from the last index down, so each remaining child keeps its
    /// index while earlier ones are removed immediately.
    /// </summary>
    public void DeleteAllChild(GameObject obj)
    {
        for (int i = obj.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(obj.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// After half a second, pops in the first three children of `contentTacticReward` one by one,
    /// half a second apart. Each is switched off and on before its "Appear" animation and pop sound
    /// play.
    /// </summary>
    public IEnumerator AnimateAnotherRewardCR()
    {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 3; i++)
        {
            contentTacticReward.transform.GetChild(i).gameObject.SetActive(false);
            contentTacticReward.transform.GetChild(i).gameObject.SetActive(true);
            contentTacticReward.transform.GetChild(i).GetChild(0).GetComponent<Animator>().Play("Appear");
            SoundController.instance.PlayItemPop();
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// When the tutorial is running, it is told immediately that the after-match continue step is
    /// reached, before any slot appears.
    /// </summary>
    public IEnumerator AnimateMaterialsCR(int run)
    {
        if (TutorialController.instance.activing)
        {
            TutorialController.instance.ActiveContinueAfterMatch();
        }

        // Hides children 0 up to `run`, including the three children before the first material
        // slot; only slots 3 to `run` are shown again below.
        for (int i = 0; i <= run; i++)
        {
            contentMaterialReward.transform.GetChild(i).gameObject.SetActive(false);
        } 
        
        yield return new WaitForSeconds(0.5f);

        Debug.Log(run + " NUM");
        // Disabling the `ScrollRect` stops user dragging from fighting the automatic scrolling; it
        // is enabled again once the last slot has appeared.
        contentMaterialReward.transform.parent.parent.GetComponent<ScrollRect>().enabled = false;
        for (int i = 0; i <= run; i++)
        {
            contentMaterialReward.transform.GetChild(i).gameObject.SetActive(false);
        }

        float widthRect = contentMaterialReward.transform.parent.parent.GetComponent<RectTransform>().rect.width;
        float widthMe = contentMaterialReward.transform.GetChild(0).GetComponent<RectTransform>().rect.width;
        // The pause between slots is 0.85 - 0.035 * `run` seconds, the same for every slot. For
        // example, `run` = 7 (five materials) gives 0.605 s, and `run` = 5 gives 0.675 s.
        float accel = 0.035f;
        for (int i = 3; i <= run; i++)
        {
            //scroll view right to that index i've play
            contentMaterialReward.transform.GetChild(i).gameObject.SetActive(true);
            contentMaterialReward.transform.GetChild(i).GetChild(0).GetComponent<Animator>().Play("Appear");

            // Negating the content's x gives how far it is already scrolled left, so `distance` +
            // `widthRect` is the right edge of the visible area in content coordinates.
            float distance = -1 * contentMaterialReward.transform.GetComponent<RectTransform>().anchoredPosition.x;

            // When a slot's right edge passes the visible edge, the content is scrolled by exactly
            // the overflow. For example, a slot at x = 390 with width 100 ends at 440; with view
            // width 300 and no scroll, the overflow is 140. The scroll runs as its own coroutine,
            // without waiting for it.
            if (contentMaterialReward.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition.x + widthMe / 2f > distance + widthRect)
            {
                StartCoroutine(MoveRectMaterialsDeltaX(contentMaterialReward.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition.x + widthMe / 2f - (distance + widthRect)));
            }

            SoundController.instance.PlayItemPop();
            yield return new WaitForSeconds(0.85f - accel * run);
        }
        contentMaterialReward.transform.parent.parent.GetComponent<ScrollRect>().enabled = true;
    }

    /// <summary>
    /// Computes the target once from the current position minus `x`, then eases toward it each
    /// frame with `SmoothDamp` (smooth time 0.075 s). It stops once within 1 unit, leaving the last
    /// eased position rather than snapping to the target.
    /// </summary>
    public IEnumerator MoveRectMaterialsDeltaX(float x)
    {
        Vector2 target = new Vector2(contentMaterialReward.transform.GetComponent<RectTransform>().anchoredPosition.x - x, contentMaterialReward.transform.GetComponent<RectTransform>().anchoredPosition.y);
        Vector2 refVelocity = Vector2.one;
        while (true)
        {
            contentMaterialReward.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.SmoothDamp(contentMaterialReward.transform.GetComponent<RectTransform>().anchoredPosition, target, ref refVelocity, 0.075f);
            if (Vector2.Distance(contentMaterialReward.transform.GetComponent<RectTransform>().anchoredPosition, target) < 1)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Fixed cash table by tournament type, round and result. Any round or type not listed returns
    /// 0. The listed rounds are 1 to 4 for Rookie, Contender and ATP100, 1 to 5 for ATP250, 1 to 6
    /// for ATP500 and ATP1000, 1 to 7 for GrandSlam, and 1 to 3 for ATPFinals.
    /// </summary>
    public int MoneyReward(TournamentType tt, int round, bool isWin)
    {
        // For Rookie, a win pays 160 to 480 and a defeat pays 60, 120, 160 or 240 by round; most
        // types share these defeat amounts in rounds 1 to 4.
        if (tt == TournamentType.Rookie)
        {
            if (round == 1)
            {
                if (isWin)
                {
                    return 160;
                }
                else
                {
                    return 60;
                }
            }
            if (round == 2)
            {
                if (isWin)
                {
                    return 240;
                }
                else
                {
                    return 120;
                }
            }
            if (round == 3)
            {
                if (isWin)
                {
                    return 320;
                }
                else
                {
                    return 160;
                }
            }
            if (round == 4)
            {
                if (isWin)
                {
                    return 480;
                }
                else
                {
                    return 240;
                }
            }
        }
        if (tt == TournamentType.Contender)
        {

            if (round == 1)
            {
                if (isWin)
                {
                    return 220;
                }
                else
                {
                    return 60;
                }

            }
            if (round == 2)
            {
                if (isWin)
                {
                    return 330;
                }
                else
                {
                    return 120;
                }
            }
            if (round == 3)
            {
                if (isWin)
                {
                    return 440;
                }
                else
                {
                    return 160;
                }
            }
            if (round == 4)
            {
                if (isWin)
                {
                    return 550;
                }
                else
                {
                    return 240;
                }
            }
        }
        // ATP100 win amounts rise from 320 to 800 across rounds 1 to 4.
        if (tt == TournamentType.ATP100)
        {
            if (round == 1)
            {
                if (isWin)
                {
                    return 320;
                }
                else
                {
                    return 60;
                }
            }
            if (round == 2)
            {
                if (isWin)
                {
                    return 480;
                }
                else
                {
                    return 120;
                }
            }
            if (round == 3)
            {
                if (isWin)
                {
                    return 520;
                }
                else
                {
                    return 160;
                }
            }
            if (round == 4)
            {
                if (isWin)
                {
                    return 800;
                }
                else
                {
                    return 240;
                }
            }
        }

        // ATP250 is the first type with a round 5, paying 1700 for a win and 320 for a defeat.
        if (tt == TournamentType.ATP250)
        {
            if (round == 1)
            {
                if (isWin)
                {
                    return 660;
                }
                else
                {
                    return 60;
                }

            }
            if (round == 2)
            {
                if (isWin)
                {
                    return 880;
                }
                else
                {
                    return 120;
                }
            }
            if (round == 3)
            {
                if (isWin)
                {
                    return 1100;
                }
                else
                {
                    return 160;
                }
            }
            if (round == 4)
            {
                if (isWin)
                {
                    return 1400;
                }
                else
                {
                    return 240;
                }
            }

            if (round == 5)
            {
                if (isWin)
                {
                    return 1700;
                }
                else
                {
                    return 320;
                }
            }

        }

        // ATP500 reaches round 6, where a win pays 3500 and a defeat 500.
        if (tt == TournamentType.ATP500)
        {
            if (round == 1)
            {
                if (isWin)
                {
                    return 700;
                }
                else
                {
                    return 60;
                }
            }
            if (round == 2)
            {
                if (isWin)
                {
                    return 1000;
                }
                else
                {
                    return 120;
                }
            }
            if (round == 3)
            {
                if (isWin)
                {
                    return 1400;
                }
                else
                {
                    return 160;
                }
            }
            if (round == 4)
            {
                if (isWin)
                {
                    return 1750;
                }
                else
                {
                    return 240;
                }
            }

            if (round == 5)
            {
                if (isWin)
                {
                    return 2500;
                }
                else
                {
                    return 350;
                }
            }

            if (round == 6)
            {
                if (isWin)
                {
                    return 3500;
                }
                else
                {
                    return 500;
                }
            }
        }

        // From round 5 on, ATP1000 defeats stay at 240 while win amounts jump to 3000 and 5500.
        if (tt == TournamentType.ATP1000)
        {
            if (round == 1)
            {
                if (isWin)
                {
                    return 900;
                }
                else
                {
                    return 60;
                }
            }
            if (round == 2)
            {
                if (isWin)
                {
                    return 1100;
                }
                else
                {
                    return 120;
                }
            }
            if (round == 3)
            {
                if (isWin)
                {
                    return 1500;
                }
                else
                {
                    return 160;
                }
            }
            if (round == 4)
            {
                if (isWin)
                {
                    return 1900;
                }
                else
                {
                    return 240;
                }
            }

            if (round == 5)
            {
                if (isWin)
                {
                    return 3000;
                }
                else
                {
                    return 240;
                }
            }

            if (round == 6)
            {
                if (isWin)
                {
                    return 5500;
                }
                else
                {
                    return 240;
                }
            }
        }

        // GrandSlam win amounts go from 1000 in round 1 up to 8000 in round 7, while defeats from
        // round 4 onward stay at 240.
        if (tt == TournamentType.GrandSlam)
        {
            if (round == 1)
            {
                if (isWin)
                {
                    return 1000;
                }
                else
                {
                    return 60;
                }
            }
            if (round == 2)
            {
                if (isWin)
                {
                    return 2000;
                }
                else
                {
                    return 120;
                }
            }
            if (round == 3)
            {
                if (isWin)
                {
                    return 3000;
                }
                else
                {
                    return 160;
                }
            }
            if (round == 4)
            {
                if (isWin)
                {
                    return 4000;
                }
                else
                {
                    return 240;
                }
            }

            if (round == 5)
            {
                if (isWin)
                {
                    return 5000;
                }
                else
                {
                    return 240;
                }
            }

            if (round == 6)
            {
                if (isWin)
                {
                    return 6000;
                }
                else
                {
                    return 240;
                }
            }

            if (round == 7)
            {
                if (isWin)
                {
                    return 8000;
                }
                else
                {
                    return 240;
                }
            }
        }
        else if (tt == TournamentType.ATPFinals)
        {
            // ATPFinals is the only type where a defeat pays half the win amount in each round;
            // for example, round 3 pays 20000 or 10000.
            if (round == 1)
            {
                if (isWin)
                {
                    return 4000;
                }
                else
                {
                    return 2000;
                }
            }

            if (round == 2)
            {
                if (isWin)
                {
                    return 12000;
                }
                else
                {
                    return 6000;
                }
            }

            if (round == 3)
            {
                if (isWin)
                {
                    return 20000;
                }
                else
                {
                    return 10000;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Half a second after being started, hides the defeat panel, the reward panel and the
    /// tournament header. It also switches off the header's child 5, so that child stays off the
    /// next time the header is shown.
    /// </summary>
    public IEnumerator WaitAbitOnLoadingOut()
    {
        yield return new WaitForSeconds(0.5f);
        defeatPanel.gameObject.SetActive(false);
        randomRewardPanel.gameObject.SetActive(false);

        headerTournament.gameObject.SetActive(false);
        headerTournament.transform.GetChild(5).gameObject.SetActive(false);
    }

    public void SaveRecord()
    {
        GamePlayController.instance.SaveRecord();
    }

    /// <summary>
    /// Saves the match record first, then writes the week result. On a win, `toRound` is the next
    /// round and the tournament advances once. The point award always comes from
    /// `EvaluatePointAward` for the recorded round.
    /// </summary>
    public void NextOnRewardMatch()
    {
        SaveRecord();
        if (GameManager.instance.gameState == GameState.Win)
        {
            GameManager.instance.gameData.weekResult.toRound = GameManager.instance.gameData.currentRoundTournament + 1;
            GameManager.instance.gameData.weekResult.pointAward = EvaluatePointAward(GameManager.instance.gameData.weekResult.tournament.type, GameManager.instance.gameData.weekResult.toRound, false);
            instance.UpdateTournamentAfterMatch();
            instance.UpdateScoreboardTournamentPanel();
        }
        else
        {
            GameManager.instance.gameData.weekResult.toRound = GameManager.instance.gameData.currentRoundTournament;
            GameManager.instance.gameData.weekResult.pointAward = EvaluatePointAward(GameManager.instance.gameData.weekResult.tournament.type, GameManager.instance.gameData.weekResult.toRound, false);
            // After a defeat, `UpdateTournamentAfterMatch` is called repeatedly until the current
            // round passes the total, so the loop relies on that call advancing
            // `currentRoundTournament`. For example, losing in round 2 of 4 ends once the round
            // reaches 5.
            while (GameManager.instance.gameData.currentRoundTournament <= GameManager.instance.gameData.totalRoundTournament)
            {
                instance.UpdateTournamentAfterMatch();
            }

            instance.UpdateScoreboardTournamentPanel();
            // Only defeats are counted here, overall and once for the matching surface; a surface
            // outside these four adds only to the overall count.
            GameManager.instance.gameData.careerStats.lose++;
            if (GameManager.instance.matchSurface == Surface.Clay)
            {
                GameManager.instance.gameData.careerStats.loseClay++;
            }
            if (GameManager.instance.matchSurface == Surface.Grass)
            {
                GameManager.instance.gameData.careerStats.loseGrass++;
            }
            if (GameManager.instance.matchSurface == Surface.Hard)
            {
                GameManager.instance.gameData.careerStats.loseHard++;
            }
            if (GameManager.instance.matchSurface == Surface.Indoor)
            {
                GameManager.instance.gameData.careerStats.loseIndoor++;
            }

        }

        // Both branches finish with `ContinueAfterMatch` on the static instance.
        instance.ContinueAfterMatch();

    }

    public void UpgradeAccessoryClick(TypeAccessory t)
    {
        Debug.Log("ACCESSORIES!");

        // Accessories outside the club fill `accessoriesUpgradePanel` from the level stored for
        // type `t`. Club accessories use the panel on `EventController2` and a level from
        // `LevelFalcilites()`, and `t` is not used on that path.
        if(!refAccessoryClick.inClub)
        {
            accessoriesUpgradePanel.transform.GetChild(2).GetComponent<Text>().text = refAccessoryClick.description;
            GameManager.instance.ResetTransactionVar();
            int num = GameManager.instance.gameData.falcilitiesLevel[(int)t];

            // Level 5 or higher hides both the action row and child 4, so no crafting or upgrade
            // cost is offered.
            if(num >= 5)
            {
                accessoriesUpgradePanel.transform.GetChild(3).gameObject.SetActive(false);
                accessoriesUpgradePanel.transform.GetChild(4).gameObject.SetActive(false);
            }
            else
            {
                accessoriesUpgradePanel.transform.GetChild(3).gameObject.SetActive(true);
                accessoriesUpgradePanel.transform.GetChild(4).gameObject.SetActive(false);

                // Level 0 marks the transaction as a craft, and any higher level marks it as an
                // upgrade. These flags are set right after `ResetTransactionVar`. The material
                // sprites are the same in both cases.
                if (GameManager.instance.gameData.falcilitiesLevel[(int)t] == 0)
                {
                    GameManager.instance.isCraft = true;
                    accessoriesUpgradePanel.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "Craft";

                    accessoriesUpgradePanel.transform.GetChild(3).GetChild(1).GetComponent<Image>().sprite = GameManager.instance.LoadSpriteCraft(refAccessoryClick.accessoryLvl[num].materialType1);
                    accessoriesUpgradePanel.transform.GetChild(3).GetChild(2).GetComponent<Image>().sprite = GameManager.instance.LoadSpriteCraft(refAccessoryClick.accessoryLvl[num].materialType2);
                }
                else
                {
                    GameManager.instance.isUpgrade = true;
                    accessoriesUpgradePanel.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "Upgrade";

                    accessoriesUpgradePanel.transform.GetChild(3).GetChild(1).GetComponent<Image>().sprite = GameManager.instance.LoadSpriteCraft(refAccessoryClick.accessoryLvl[num].materialType1);
                    accessoriesUpgradePanel.transform.GetChild(3).GetChild(2).GetComponent<Image>().sprite = GameManager.instance.LoadSpriteCraft(refAccessoryClick.accessoryLvl[num].materialType2);
                }

                // The amounts and cost come from `accessoryLvl[num]`, the entry for the current
                // level.
                accessoriesUpgradePanel.transform.GetChild(3).GetChild(1).GetChild(0).GetComponent<Text>().text = refAccessoryClick.accessoryLvl[num].amountMaterial1.ToString();
                accessoriesUpgradePanel.transform.GetChild(3).GetChild(2).GetChild(0).GetComponent<Text>().text = refAccessoryClick.accessoryLvl[num].amountMaterial2.ToString();

                accessoriesUpgradePanel.transform.GetChild(4).GetChild(2).GetComponent<Text>().text = refAccessoryClick.accessoryLvl[num].cost.ToString();
            }
        }
        else
        {
            EventController2.instance.accessoriesUpgradePanel2.transform.GetChild(2).GetComponent<Text>().text = refAccessoryClick.description;
            GameManager.instance.ResetTransactionVar();
            // This branch has no level cap, so `accessoryLvl` must have an entry at whatever level
            // `LevelFalcilites` returns. It also leaves `isCraft` and `isUpgrade` untouched.
            int num = GameManager.instance.LevelFalcilites();
            Debug.Log("LEVEL " + num);
            if (num <= 0)
            {
                EventController2.instance.accessoriesUpgradePanel2.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Text>().text = "Craft";
            }
            else
            {
                EventController2.instance.accessoriesUpgradePanel2.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Text>().text = "Upgrade";
            }

            EventController2.instance.accessoriesUpgradePanel2.transform.GetChild(3).GetChild(1).GetComponent<Image>().sprite = GameManager.instance.LoadSpriteCraft(refAccessoryClick.accessoryLvl[num].materialType1);
            EventController2.instance.accessoriesUpgradePanel2.transform.GetChild(3).GetChild(2).GetComponent<Image>().sprite = GameManager.instance.LoadSpriteCraft(refAccessoryClick.accessoryLvl[num].materialType2);

            EventController2.instance.accessoriesUpgradePanel2.transform.GetChild(3).GetChild(1).GetChild(0).GetComponent<Text>().text = refAccessoryClick.accessoryLvl[num].amountMaterial1.ToString();
            EventController2.instance.accessoriesUpgradePanel2.transform.GetChild(3).GetChild(2).GetChild(0).GetComponent<Text>().text = refAccessoryClick.accessoryLvl[num].amountMaterial2.ToString();

            // The cost here goes to child 5 of the club panel, while the other panel uses child 4.
            EventController2.instance.accessoriesUpgradePanel2.transform.GetChild(5).GetChild(2).GetComponent<Text>().text = refAccessoryClick.accessoryLvl[num].cost.ToString();

        }
    }

    IEnumerator GameSetCo()
    {
        yield return new WaitForSeconds(2f);
    }

    public void MapPress()
    {
        mapTournament.gameObject.SetActive(true);
    }

    public void RankedPress()
    {

    }

    /// <summary>
    /// Counts the deck slots that hold a tactic, treating -1 as an empty slot. For example,
    /// `deskTactics` {3, -1, 7, -1} gives 2.
    /// </summary>
    public int NumDeskCards()
    {
        int num = 0;
        for(int i = 0; i < GameManager.instance.gameData.deskTactics.Length; i++)
        {
            if(GameManager.instance.gameData.deskTactics[i] != -1)
            {
                num++;
            }
        }
        return num;
    }

    public void Switch()
    {
        // The check uses `activeInHierarchy`, so while a parent is inactive the panel always reads
        // as hidden and the call only sets it active.
        if(panel1vs1.gameObject.activeInHierarchy)
        {
            panel1vs1.gameObject.SetActive(false);
        }
        else
        {
            panel1vs1.gameObject.SetActive(true);
        }
    }

    public void Search()
    {
    }

    /// <summary>
    /// Activates `panel1vs1` fully transparent for 0.7 s, then makes it visible. It then parents a
    /// new `multiplayerObjects` instance as the panel's first sibling, so the new object is drawn
    /// behind the other children. Finally it sets `isOn1vs1` and clears `isMoving`.
    /// </summary>
    IEnumerator MoveToLeft()
    {
        panel1vs1.gameObject.SetActive(true);
        panel1vs1.GetComponent<CanvasGroup>().alpha = 0;
        yield return new WaitForSeconds(0.7f);
        panel1vs1.GetComponent<CanvasGroup>().alpha = 1;

        GameObject tg = Instantiate(multiplayerObjects, Vector3.zero, Quaternion.identity);
        tg.transform.SetParent(panel1vs1.transform);
        tg.transform.SetSiblingIndex(0);

        isOn1vs1 = true;
        isMoving = false;
    }

    /// <summary>
    /// `ShowTipUnlockTactic2` runs first, and the field is then pointed at `tipToUnlockTactic2`, so
    /// everything below fills that second tip panel.
    /// </summary>
    public void ShowTipUnlockTactic()
    {
        ShowTipUnlockTactic2();
        tipToUnlockTactic = tipToUnlockTactic2;

        tipToUnlockTactic.gameObject.SetActive(true);
        int index = -1;
        // Picks the first tactic, in array order, that still is locked and has either requirement
        // matching `typeTrain`.
        for (int i = 0; i < Generation.instance.tactics.Length; i++)
        {
            if ((int)Generation.instance.tactics[i].requireTrain1 == typeTrain || (int)Generation.instance.tactics[i].requireTrain2 == typeTrain) 
            { 
                if(GameManager.instance.gameData.unlockedTactic[i] == false)
                {
                    index = i;
                    break;
                }
            }
        }

        // With no such tactic the method returns here, leaving the panel active with its previous
        // contents.
        if (index == -1) return;

        // The card at child 5 of child 3 shows the chosen tactic, using type 10, before
        // `GetAvatar` loads its picture.
        tipToUnlockTactic.transform.GetChild(3).gameObject.transform.GetChild(5).GetComponent<TacticCard>().index = index;
        tipToUnlockTactic.transform.GetChild(3).gameObject.transform.GetChild(5).GetComponent<TacticCard>().type = 10;
        tipToUnlockTactic.transform.GetChild(3).gameObject.transform.GetChild(5).GetComponent<TacticCard>().GetAvatar();

        // All three requirement rows start hidden. Rows 0 and 1 are used when the tactic has two
        // training requirements, and row 2 when it has one.
        tipToUnlockTactic.transform.GetChild(0).gameObject.SetActive(false);
        tipToUnlockTactic.transform.GetChild(1).gameObject.SetActive(false);
        tipToUnlockTactic.transform.GetChild(2).gameObject.SetActive(false);

        if (Generation.instance.tactics[index].requireTrain1 != TrainType.None && Generation.instance.tactics[index].requireTrain2 != TrainType.None)
        {
            tipToUnlockTactic.transform.GetChild(0).gameObject.SetActive(true);
            tipToUnlockTactic.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = Generation.instance.tactics[index].requireTrain1.ToString();
            tipToUnlockTactic.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Level " + Generation.instance.tactics[index].required1TrainLevel.ToString();

            int requireVal = Generation.instance.tactics[index].required1TrainLevel;
            // The stored practise level is one above the level compared here, so a requirement is
            // met when `levelPractise` - 1 is at least the required level. For example, stored 4
            // meets level 3 but not level 4.
            if(GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[index].requireTrain1] - 1 >= requireVal)
            {
                tipToUnlockTactic.transform.GetChild(0).GetComponent<Image>().sprite = okBg;
                tipToUnlockTactic.transform.GetChild(0).GetChild(3).GetComponent<Image>().sprite = okCheckMark;
            }
            else
            {
                tipToUnlockTactic.transform.GetChild(0).GetComponent<Image>().sprite = notOkBg;
                tipToUnlockTactic.transform.GetChild(0).GetChild(3).GetComponent<Image>().sprite = notOKCheckMark;
            }

            tipToUnlockTactic.transform.GetChild(1).gameObject.SetActive(true);
            tipToUnlockTactic.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = Generation.instance.tactics[index].requireTrain2.ToString();
            tipToUnlockTactic.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = "Level " + Generation.instance.tactics[index].required2TrainLevel.ToString();

            int requireVal2 = Generation.instance.tactics[index].required2TrainLevel;
            if (GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[index].requireTrain2] - 1 >= requireVal2)
            {
                tipToUnlockTactic.transform.GetChild(1).GetComponent<Image>().sprite = okBg;
                tipToUnlockTactic.transform.GetChild(1).GetChild(3).GetComponent<Image>().sprite = okCheckMark;
            }
            else
            {
                tipToUnlockTactic.transform.GetChild(1).GetComponent<Image>().sprite = notOkBg;
                tipToUnlockTactic.transform.GetChild(1).GetChild(3).GetComponent<Image>().sprite = notOKCheckMark;
            }

            // Each row's icon is the training sprite indexed by its `TrainType` value.
            tipToUnlockTactic.transform.GetChild(0).GetChild(2).GetComponent<Image>().sprite = Generation.instance.spriteTrain[(int)Generation.instance.tactics[index].requireTrain1];
            tipToUnlockTactic.transform.GetChild(1).GetChild(2).GetComponent<Image>().sprite = Generation.instance.spriteTrain[(int)Generation.instance.tactics[index].requireTrain2];
        }
        else
        { 
            // The single-requirement row always shows `requireTrain1` and its level.
            tipToUnlockTactic.transform.GetChild(2).gameObject.SetActive(true);
            tipToUnlockTactic.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = Generation.instance.tactics[index].requireTrain1.ToString();
            tipToUnlockTactic.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = "Level " + Generation.instance.tactics[index].required1TrainLevel.ToString();

            int requireVal = Generation.instance.tactics[index].required1TrainLevel;
            if (GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[index].requireTrain1] - 1 >= requireVal)
            {
                tipToUnlockTactic.transform.GetChild(2).GetComponent<Image>().sprite = okBg;
                tipToUnlockTactic.transform.GetChild(2).GetChild(3).GetComponent<Image>().sprite = okCheckMark;
            }
            else
            {
                tipToUnlockTactic.transform.GetChild(2).GetComponent<Image>().sprite = notOkBg;
                tipToUnlockTactic.transform.GetChild(2).GetChild(3).GetComponent<Image>().sprite = notOKCheckMark;
            }

            tipToUnlockTactic.transform.GetChild(2).GetChild(2).GetComponent<Image>().sprite = Generation.instance.spriteTrain[(int)Generation.instance.tactics[index].requireTrain1];

        }
    }
}
