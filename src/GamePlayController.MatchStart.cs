/*
 * Runs the opening sequence of a match on the gameplay screen. SetupUIVS fills the versus panel:
 * the left half (child 0) shows the local side and the right half (child 1) shows the opposing
 * side, and each half picks one of four layouts for the current mode. StartGame starts
 * StartingMatchCo, which calls SetupUIVS, plays the loading transition and waits for the shared
 * ableStart flag. In Multiplayer mode WarmUpCo sets that flag; in other modes nothing in this file
 * sets it. StartingMatchCo then closes the panel and starts justStartingBar, which sets up the
 * card decks, moves the game state from WarmUp to Playing and slides the marker.
 * WaitToStartGameMultiplayer shows the court for the match surface and calls StartGame five
 * seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
public partial class GamePlayController : MonoBehaviour
{
    /// <summary>
    /// Each half is first fully hidden, then one layout is shown. The layout comes from the first
    /// condition that matches, in this order: WorldTour, the 1v1 modes, 2v2, legend, team. If no
    /// condition matches, that half stays empty. Every player slot uses the same child indices: 0
    /// holds the avatar and rating, 1 the country, 2 the name, 4 the rank or MMR text, and 5 and 6
    /// are two badges. Child 3 is always hidden.
    /// </summary>
    public void SetupUIVS()
    {
        EventController2.instance.ChangeDeskPress(GameManager.instance.gameData.nrDesk);
        EventController2.instance.UpdateTacticVs();
        GameObject background = null;
        // Hides all four left-side layouts so that a layout shown for an earlier match cannot stay
        // visible next to the one chosen below.
        EventController2.instance.vsPanel.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        EventController2.instance.vsPanel.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        EventController2.instance.vsPanel.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
        EventController2.instance.vsPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
        // In WorldTour the start and tactic-change buttons are shown and the warm-up bar is
        // hidden. In the online 1v1 modes below it is the other way round.
        if (GameManager.instance.gameMode == GameMode.WorldTour)
        {
            startBttn.gameObject.SetActive(true);
            warmUpPanel.gameObject.SetActive(false);
            changTTBttn.gameObject.SetActive(true);

            EventController2.instance.vsPanel.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            background = EventController2.instance.vsPanel.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
            EventController.instance.ApplyAvatarToImage(background.transform.GetChild(0).gameObject, GameManager.instance.gameData.avatar, true);
            EventController.instance.ApplyRatingToImage(background.transform.GetChild(0).gameObject, GameManager.instance.MyRating(), true);
            EventController.instance.ApplyCountry(background.transform.GetChild(1).gameObject, GameManager.instance.gameData.myCountry);
            // myRank is shown one-based in child 4, but the suffix lookup takes myRank - 1. For
            // myRank 1 the name gets RankOfRank(0) and child 4 reads "1". WorldTour shows badge 6
            // and hides badge 5; the online modes do the opposite.
            background.transform.GetChild(2).GetComponent<Text>().text = EventController.instance.FormatName(GameManager.instance.gameData.myName) + EventController.instance.RankOfRank(GameManager.instance.gameData.myRank - 1);
            background.transform.GetChild(4).GetComponent<Text>().text = GameManager.instance.gameData.myRank.ToString();
            background.transform.GetChild(6).gameObject.SetActive(true);
            background.transform.GetChild(5).gameObject.SetActive(false);
            background.transform.GetChild(3).gameObject.SetActive(false);
        }
        else if (MultiplayerManager.instance.is1vs1 || MultiplayerManager.instance.isTournament || MultiplayerManager.instance.isFriendly1vs1)
        {
            startBttn.gameObject.SetActive(false);
            warmUpPanel.gameObject.SetActive(true);
            changTTBttn.gameObject.SetActive(false);


            EventController2.instance.vsPanel.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            background = EventController2.instance.vsPanel.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
            EventController.instance.ApplyAvatarToImage(background.transform.GetChild(0).gameObject, GameManager.instance.gameData.avatar, true);
            EventController.instance.ApplyRatingToImage(background.transform.GetChild(0).gameObject, GameManager.instance.MyRating(), true);
            EventController.instance.ApplyCountry(background.transform.GetChild(1).gameObject, GameManager.instance.gameData.myCountry);
            background.transform.GetChild(2).GetComponent<Text>().text = EventController.instance.FormatName(GameManager.instance.gameData.myName);
            // When p1.remains is 0 or less, the text is "x " followed by the saved mmr. Otherwise
            // it shows the count, so remains 3 gives "---(3)".
            background.transform.GetChild(4).GetComponent<Text>().text = MultiplayerManager.instance.p1.remains <= 0 ? "x " + GameManager.instance.gameData.mmr : "---(" + MultiplayerManager.instance.p1.remains + ")";
            background.transform.GetChild(5).gameObject.SetActive(true);
            background.transform.GetChild(6).gameObject.SetActive(false);
            background.transform.GetChild(3).gameObject.SetActive(false);
        }
        else if (MultiplayerManager.instance.is2vs2 || MultiplayerManager.instance.isTournament2vs2)
        {
            // For 2v2 the left side fills two slots of layout 1 with p1 and p2 from
            // MultiplayerManager instead of gameData. Avatars are decoded from encodedAvt, and
            // tennisLevel is cast to int to become the rating.
            EventController2.instance.vsPanel.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            background = EventController2.instance.vsPanel.transform.GetChild(0).GetChild(1).GetChild(0).gameObject;
            EventController.instance.ApplyAvatarToImage(background.transform.GetChild(0).gameObject, GameManager.instance.DecodeAvatar(MultiplayerManager.instance.p1.encodedAvt), true);
            EventController.instance.ApplyRatingToImage(background.transform.GetChild(0).gameObject, (int)MultiplayerManager.instance.p1.tennisLevel, true);
            EventController.instance.ApplyCountry(background.transform.GetChild(1).gameObject, MultiplayerManager.instance.p1.country);
            background.transform.GetChild(2).GetComponent<Text>().text = EventController.instance.FormatShortName(MultiplayerManager.instance.p1.name);
            background.transform.GetChild(4).GetComponent<Text>().text = "x " + MultiplayerManager.instance.p1.MMR.ToString();
            background.transform.GetChild(5).gameObject.SetActive(true);
            background.transform.GetChild(6).gameObject.SetActive(false);
            background.transform.GetChild(3).gameObject.SetActive(false);
            background = EventController2.instance.vsPanel.transform.GetChild(0).GetChild(1).GetChild(1).gameObject;
            EventController.instance.ApplyAvatarToImage(background.transform.GetChild(0).gameObject, GameManager.instance.DecodeAvatar(MultiplayerManager.instance.p2.encodedAvt), true);
            EventController.instance.ApplyRatingToImage(background.transform.GetChild(0).gameObject, (int)MultiplayerManager.instance.p2.tennisLevel, true);
            EventController.instance.ApplyCountry(background.transform.GetChild(1).gameObject, MultiplayerManager.instance.p2.country);
            background.transform.GetChild(2).GetComponent<Text>().text = EventController.instance.FormatShortName(MultiplayerManager.instance.p2.name);
            background.transform.GetChild(4).GetComponent<Text>().text = "x " + MultiplayerManager.instance.p2.MMR.ToString();
            background.transform.GetChild(5).gameObject.SetActive(true);
            background.transform.GetChild(6).gameObject.SetActive(false);
            background.transform.GetChild(3).gameObject.SetActive(false);
        }
        else if (MultiplayerManager.instance.isLegendMatch)
        {
            // The number of filled slots is the room's MaxPlayers. playersInfos is read at i + 1,
            // so entry 0 is skipped and the list must hold at least MaxPlayers + 1 entries. For
            // example, MaxPlayers 3 fills slots 0 to 2 from entries 1 to 3.
            int currPlayer = PhotonNetwork.room.MaxPlayers;
            EventController2.instance.vsPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
            var parent = EventController2.instance.vsPanel.transform.GetChild(0).GetChild(3).gameObject;
            for (int i = 0; i < currPlayer; i++)
            {
                parent.transform.GetChild(i).gameObject.SetActive(true);
                background = parent.transform.GetChild(i).gameObject;
                EventController.instance.ApplyAvatarToImage(background.transform.GetChild(0).gameObject, GameManager.instance.DecodeAvatar(MultiplayerManager.instance.playersOnlineObject.playersInfos[i + 1].encodedAvt), true);
                EventController.instance.ApplyRatingToImage(background.transform.GetChild(0).gameObject, (int)MultiplayerManager.instance.playersOnlineObject.playersInfos[i + 1].tennisLevel, true);
                EventController.instance.ApplyCountry(background.transform.GetChild(1).gameObject, MultiplayerManager.instance.playersOnlineObject.playersInfos[i + 1].country);
                background.transform.GetChild(2).GetComponent<Text>().text = EventController.instance.FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[i + 1].name);
                background.transform.GetChild(4).GetComponent<Text>().text = "x " + MultiplayerManager.instance.playersOnlineObject.playersInfos[i + 1].MMR.ToString();
                background.transform.GetChild(5).gameObject.SetActive(true);
                background.transform.GetChild(6).gameObject.SetActive(false);
                background.transform.GetChild(3).gameObject.SetActive(false);
            }
            // Hides the slots that were not filled, then rebuilds the layout at once so the
            // visible slots are repositioned in this frame.
            for (int i = currPlayer; i < parent.transform.childCount; i++)
            {
                parent.transform.GetChild(i).gameObject.SetActive(false);
            }
            LayoutRebuilder.ForceRebuildLayoutImmediate(parent.GetComponent<RectTransform>());
        }
        else if (MultiplayerManager.instance.isTeamMatch)
        {
            EventController2.instance.vsPanel.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
            var parent = EventController2.instance.vsPanel.transform.GetChild(0).GetChild(2).gameObject;
            // posIdAvatarT1 is read from index 1 through run1 inclusive, so index 0 is not used.
            // Each ID is turned into a playersInfos index by PositionOfPlayerWithID. For example,
            // run1 = 2 fills slots 0 and 1 from posIdAvatarT1[1] and posIdAvatarT1[2].
            for (int i = 1; i <= GameManager.instance.run1; i++)
            {
                parent.transform.GetChild(i - 1).gameObject.SetActive(true);
                background = parent.transform.GetChild(i - 1).gameObject;
                var player = MultiplayerManager.instance.playersOnlineObject.playersInfos[MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(GameManager.instance.posIdAvatarT1[i])];
                EventController.instance.ApplyAvatarToImage(background.transform.GetChild(0).gameObject, GameManager.instance.DecodeAvatar(player.encodedAvt), true);
                EventController.instance.ApplyRatingToImage(background.transform.GetChild(0).gameObject, (int)player.tennisLevel, true);
                EventController.instance.ApplyCountry(background.transform.GetChild(1).gameObject, player.country);
                background.transform.GetChild(2).GetComponent<Text>().text = EventController.instance.FormatShortName(player.name);
                background.transform.GetChild(4).GetComponent<Text>().text = "x " + player.MMR.ToString();
                background.transform.GetChild(5).gameObject.SetActive(true);
                background.transform.GetChild(6).gameObject.SetActive(false);
                background.transform.GetChild(3).gameObject.SetActive(false);
            }
            // Starting at run1 is correct because the loop above filled slots 0 to run1 - 1.
            for (int i = GameManager.instance.run1; i < parent.transform.childCount; i++)
            {
                parent.transform.GetChild(i).gameObject.SetActive(false);
            }
            LayoutRebuilder.ForceRebuildLayoutImmediate(parent.GetComponent<RectTransform>());
        }
        // Clears the right half the same way before an opponent layout is chosen.
        EventController2.instance.vsPanel.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        EventController2.instance.vsPanel.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
        EventController2.instance.vsPanel.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
        EventController2.instance.vsPanel.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
        if (GameManager.instance.gameMode == GameMode.WorldTour)
        {

            EventController2.instance.vsPanel.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            background = EventController2.instance.vsPanel.transform.GetChild(1).GetChild(0).GetChild(0).gameObject;
            // gameData.opponent indexes gameData.players for the avatar, country and name. The
            // rating instead comes from Generation.instance.players, with the index clamped by
            // Mathf.Min, so an opponent index past the end of that array reuses its last entry.
            EventController.instance.ApplyAvatarToImage(background.transform.GetChild(0).gameObject, GameManager.instance.DecodeAvatar(GameManager.instance.gameData.players[GameManager.instance.gameData.opponent].encodedAvatar), true);
            EventController.instance.ApplyRatingToImage(background.transform.GetChild(0).gameObject, (int)Generation.instance.players[Mathf.Min(GameManager.instance.gameData.opponent, Generation.instance.players.Length - 1)].tennisLevel, true);
            EventController.instance.ApplyCountry(background.transform.GetChild(1).gameObject, GameManager.instance.gameData.players[GameManager.instance.gameData.opponent].country);
            // The opponent's rank is opponent + 1, so opponent 0 shows "1" with RankOfRank(0).
            // This follows the same zero-based suffix rule as the left side's myRank - 1.
            background.transform.GetChild(2).GetComponent<Text>().text = EventController.instance.FormatName(GameManager.instance.gameData.players[GameManager.instance.gameData.opponent].name) + EventController.instance.RankOfRank(GameManager.instance.gameData.opponent);
            background.transform.GetChild(4).GetComponent<Text>().text = (GameManager.instance.gameData.opponent + 1).ToString();
            background.transform.GetChild(6).gameObject.SetActive(true);
            background.transform.GetChild(5).gameObject.SetActive(false);
            background.transform.GetChild(3).gameObject.SetActive(false);
            background.transform.GetChild(4).gameObject.SetActive(true);
        }
        else if (MultiplayerManager.instance.is1vs1 || MultiplayerManager.instance.isTournament || MultiplayerManager.instance.isFriendly1vs1)
        {
            EventController2.instance.vsPanel.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            background = EventController2.instance.vsPanel.transform.GetChild(1).GetChild(0).GetChild(0).gameObject;
            EventController.instance.ApplyAvatarToImage(background.transform.GetChild(0).gameObject, GameManager.instance.DecodeAvatar(MultiplayerManager.instance.p2.encodedAvt), true);
            EventController.instance.ApplyRatingToImage(background.transform.GetChild(0).gameObject, (int)MultiplayerManager.instance.p2.tennisLevel, true);
            EventController.instance.ApplyCountry(background.transform.GetChild(1).gameObject, MultiplayerManager.instance.p2.country);
            background.transform.GetChild(2).GetComponent<Text>().text = MultiplayerManager.instance.p2.name;
            background.transform.GetChild(4).GetComponent<Text>().text = "x " + MultiplayerManager.instance.p2.MMR.ToString();
            background.transform.GetChild(5).gameObject.SetActive(true);
            background.transform.GetChild(6).gameObject.SetActive(false);
            background.transform.GetChild(3).gameObject.SetActive(false);
            background.transform.GetChild(4).gameObject.SetActive(true);
        }
        else if (MultiplayerManager.instance.is2vs2 || MultiplayerManager.instance.isTournament2vs2)
        {
            // The 2v2 right side fills its two slots from p3 and p4, in the same way the left side
            // uses p1 and p2.
            EventController2.instance.vsPanel.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
            background = EventController2.instance.vsPanel.transform.GetChild(1).GetChild(1).GetChild(0).gameObject;
            EventController.instance.ApplyAvatarToImage(background.transform.GetChild(0).gameObject, GameManager.instance.DecodeAvatar(MultiplayerManager.instance.p3.encodedAvt), true);
            EventController.instance.ApplyRatingToImage(background.transform.GetChild(0).gameObject, (int)MultiplayerManager.instance.p3.tennisLevel, true);
            EventController.instance.ApplyCountry(background.transform.GetChild(1).gameObject, MultiplayerManager.instance.p3.country);
            background.transform.GetChild(2).GetComponent<Text>().text = EventController.instance.FormatShortName(MultiplayerManager.instance.p3.name);
            background.transform.GetChild(4).GetComponent<Text>().text = "x " + MultiplayerManager.instance.p3.MMR.ToString();
            background.transform.GetChild(5).gameObject.SetActive(true);
            background.transform.GetChild(6).gameObject.SetActive(false);
            background.transform.GetChild(3).gameObject.SetActive(false);
            background = EventController2.instance.vsPanel.transform.GetChild(1).GetChild(1).GetChild(1).gameObject;
            EventController.instance.ApplyAvatarToImage(background.transform.GetChild(0).gameObject, GameManager.instance.DecodeAvatar(MultiplayerManager.instance.p4.encodedAvt), true);
            EventController.instance.ApplyRatingToImage(background.transform.GetChild(0).gameObject, (int)MultiplayerManager.instance.p4.tennisLevel, true);
            EventController.instance.ApplyCountry(background.transform.GetChild(1).gameObject, MultiplayerManager.instance.p4.country);
            background.transform.GetChild(2).GetComponent<Text>().text = EventController.instance.FormatShortName(MultiplayerManager.instance.p4.name);
            background.transform.GetChild(4).GetComponent<Text>().text = "x " + MultiplayerManager.instance.p4.MMR.ToString();
            background.transform.GetChild(5).gameObject.SetActive(true);
            background.transform.GetChild(6).gameObject.SetActive(false);
            background.transform.GetChild(3).gameObject.SetActive(false);
        }
        else if (MultiplayerManager.instance.isLegendMatch)
        {
            // In a legend match the right side shows one coach entry taken from
            // Generation.instance.staffs at snapLegendTennisCoach.indx. The avatar's children are
            // deleted and its sprite is set directly. The rating is ratingTennisCoach times 10,
            // truncated to int, so 7.45 becomes 74. Children 3 to 6 are hidden, so no rank or MMR
            // text appears.
            EventController2.instance.vsPanel.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            background = EventController2.instance.vsPanel.transform.GetChild(1).GetChild(0).GetChild(0).gameObject;
            EventController.instance.DeleteAllChild(background.transform.GetChild(0).gameObject);
            background.transform.GetChild(0).GetComponent<Image>().sprite = Generation.instance.staffs[MultiplayerManager.instance.snapLegendTennisCoach.indx].av;
            EventController.instance.ApplyCountry(background.transform.GetChild(1).gameObject, Generation.instance.staffs[MultiplayerManager.instance.snapLegendTennisCoach.indx].country);
            EventController.instance.ApplyRatingToImageLegend(background.transform.GetChild(0).gameObject, (int)(MultiplayerManager.instance.ratingTennisCoach * 10), true);
            background.transform.GetChild(2).GetComponent<Text>().text = Generation.instance.staffs[MultiplayerManager.instance.snapLegendTennisCoach.indx].name;
            background.transform.GetChild(3).gameObject.SetActive(false);
            background.transform.GetChild(4).gameObject.SetActive(false);
            background.transform.GetChild(5).gameObject.SetActive(false);
            background.transform.GetChild(6).gameObject.SetActive(false);
        }
        else if (MultiplayerManager.instance.isTeamMatch)
        {
            EventController2.instance.vsPanel.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
            var parent = EventController2.instance.vsPanel.transform.GetChild(1).GetChild(2).gameObject;
            // Mirrors the left team layout, using run2 and posIdAvatarT2 (indices 1 through run2)
            // to fill slots 0 to run2 - 1.
            for (int i = 1; i <= GameManager.instance.run2; i++)
            {
                parent.transform.GetChild(i - 1).gameObject.SetActive(true);
                background = parent.transform.GetChild(i - 1).gameObject;
                var player = MultiplayerManager.instance.playersOnlineObject.playersInfos[MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(GameManager.instance.posIdAvatarT2[i])];
                EventController.instance.ApplyAvatarToImage(background.transform.GetChild(0).gameObject, GameManager.instance.DecodeAvatar(player.encodedAvt), true);
                EventController.instance.ApplyRatingToImage(background.transform.GetChild(0).gameObject, (int)player.tennisLevel, true);
                EventController.instance.ApplyCountry(background.transform.GetChild(1).gameObject, player.country);
                background.transform.GetChild(2).GetComponent<Text>().text = EventController.instance.FormatShortName(player.name);
                background.transform.GetChild(4).GetComponent<Text>().text = "x " + player.MMR.ToString();
                background.transform.GetChild(5).gameObject.SetActive(true);
                background.transform.GetChild(6).gameObject.SetActive(false);
                background.transform.GetChild(3).gameObject.SetActive(false);
            }
            for (int i = GameManager.instance.run2; i < parent.transform.childCount; i++)
            {
                parent.transform.GetChild(i).gameObject.SetActive(false);
            }
            LayoutRebuilder.ForceRebuildLayoutImmediate(parent.GetComponent<RectTransform>());
        }
    }
    /// <summary>
    /// Counts 4 seconds down using frame time. The bar's x scale is (4 - time) / 4, so 1 second
    /// left gives 0.75. The scale is updated only on frames where a random roll falls below 0.1, so
    /// the bar moves in jumps. After the loop it is set to full scale, ableStart is set so
    /// StartingMatchCo can continue, and the start sound plays.
    /// </summary>
    IEnumerator WarmUpCo()
    {
        float time = 4;
        while (time > 0)
        {
            time -= Time.deltaTime;
            // Clamping to 0 means that, if the random update fires on the last frame, the scale
            // becomes exactly 1 before the loop breaks.
            if (time <= 0)
            {
                time = 0;
            }
            if (UnityEngine.Random.Range(0f, 1f) < 0.1f)
            {
                warmUpPanel.transform.GetChild(0).transform.localScale = new Vector3((4 - time) / 4, 1, 1);
            }
            if (time <= 0)
            {
                break;
            }
            yield return null;
        }
        warmUpPanel.transform.GetChild(0).transform.localScale = Vector3.one;
        ableStart = true;
        SoundController.instance.PlayStartGameActualGame();
        yield return null;
    }
    /// <summary>
    /// SetupUIVS runs first so the panel is filled before it appears. ableStart and withdrawCard
    /// are reset before any waiting, so a true value left from an earlier match cannot skip the
    /// wait below.
    /// </summary>
    IEnumerator StartingMatchCo()
    {
        SetupUIVS();
        ableStart = false; withdrawCard = false;


        // Yielding on the nested coroutine holds this sequence until the loading transition has
        // finished, and only then plays the applause.
        yield return StartCoroutine(LoadingInOutGame(true));
        SoundController.instance.PlayApplause();
        // The panel is switched off and on in the same frame so it goes through its enable again,
        // including its Animator's entry state.
        EventController2.instance.vsPanel.gameObject.SetActive(false);
        EventController2.instance.vsPanel.gameObject.SetActive(true);
        scoreboard.gameObject.SetActive(false);
        // The start-game tutorial step runs only while the tutorial is active and only in
        // tournament round 1.
        if (TutorialController.instance.activing && GameManager.instance.gameData.currentRoundTournament == 1)
        {
            TutorialController.instance.ActiveStartGame();
        }
        // In Multiplayer mode both buttons are hidden and WarmUpCo is run to completion. Because
        // WarmUpCo sets ableStart, the wait loop after it normally passes on its first check.
        if (GameManager.instance.gameMode == GameMode.Multiplayer)
        {
            changTTBttn.gameObject.SetActive(false);
            startBttn.gameObject.SetActive(false);
            yield return StartCoroutine(WarmUpCo());

            while (!ableStart)
                yield return null;
        }
        else
        {

            changTTBttn.gameObject.SetActive(true);
            startBttn.gameObject.SetActive(true);
            // No warm-up runs in this branch, so the loop waits frame by frame until ableStart is
            // set outside this coroutine.
            while (!ableStart)
                yield return null;
        }
        // Each half and the desk area play their closing animations. The 0.3 s and 0.15 s waits
        // let the close and fade-out animations play before the panel is deactivated.
        UpdateStatsState();
        EventController2.instance.vsPanel.transform.GetChild(0).GetComponent<Animator>().Play("CLOSE");
        EventController2.instance.vsPanel.transform.GetChild(1).GetComponent<Animator>().Play("CLOSEVS2");
        EventController2.instance.vsPanel.transform.GetChild(1).GetComponent<Animator>().Play("CLOSEVS2");
        EventController2.instance.vsPanel.transform.GetChild(2).GetComponent<Animator>().Play("CLOSEDESKVS");
        yield return new WaitForSeconds(0.3f);
        EventController2.instance.vsPanel.GetComponent<Animator>().Play("VSFADEOUT");
        yield return new WaitForSeconds(0.15f);
        EventController2.instance.vsPanel.gameObject.SetActive(false);
        // justStartingBar is started without yielding, so it runs alongside the rest of this
        // coroutine.
        StartCoroutine(justStartingBar());
        scoreboard.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        startingMatch.GetComponent<Animator>().Play("close");
        yield return new WaitForSeconds(.5f);
        startingMatch.gameObject.SetActive(false);
        // These resets happen about 1.5 s after justStartingBar starts. The AI clock is set to
        // AIUpdateTime() plus 2, and the list of used cards starts empty.
        p2cooldown = 0;
        clockAIUpdate = AIUpdateTime() + 2;
        usedCards = new List<int>();
    }
    /// <summary>
    /// In WorldTour this sets the opponent's deck count and so replaces the 15 that StartGame
    /// assigned. Random.Range with integer bounds excludes the upper bound: (5, 7) gives 5 or 6,
    /// and (6, 7) always gives 6. Rounds 1 and 2 behave the same, as do round 3 and later. In other
    /// modes the value stays 15.
    /// </summary>
    IEnumerator justStartingBar()
    {

        if (GameManager.instance.gameMode == GameMode.WorldTour)
        {
            // The top bar for player 2 is shown when hideAvatarWorldTour is true and hidden when
            // it is false.
            if (GameManager.instance.hideAvatarWorldTour)
            {
                ActiveTacticController.instance.topBarP2.gameObject.SetActive(true);
            }
            else
            {
                ActiveTacticController.instance.topBarP2.gameObject.SetActive(false);
            }
            if (GameManager.instance.gameData.currentRoundTournament <= 1)
            {
                ActiveTacticController.instance.numDeskCardOp = UnityEngine.Random.Range(5, 7);
            }
            else if (GameManager.instance.gameData.currentRoundTournament <= 2)
            {
                ActiveTacticController.instance.numDeskCardOp = UnityEngine.Random.Range(5, 7);
            }
            else if (GameManager.instance.gameData.currentRoundTournament <= 3)
            {
                ActiveTacticController.instance.numDeskCardOp = UnityEngine.Random.Range(6, 7);
            }
            else
            {
                ActiveTacticController.instance.numDeskCardOp = UnityEngine.Random.Range(6, 7);
            }
        }
        // InitCardsForPlayers runs after the deck counts are set, so it uses the values chosen
        // above together with StartGame's numDeskCardMe.
        ActiveTacticController.instance.InitCardsForPlayers();
        yield return new WaitForSeconds(1);
        // After 1 s the state changes only if it is WarmUp; any other state is left as it is. Two
        // seconds later isJustStarting is cleared, the in-game music starts and the marker slides
        // to s1.
        if (GameManager.instance.gameState == GameState.WarmUp)
        {
            GameManager.instance.gameState = GameState.Playing;
        }
        yield return new WaitForSeconds(2);
        isJustStarting = false;
        SoundController.instance.PlayInGame();
        StartCoroutine(MoveS(s1));
        if (TutorialController.instance.activing && GameManager.instance.shortTutorial && GameManager.instance.gameData.matchPvp >= 4)
        {
            // Invoke calls the method by its string name, so renaming CallTutorial would silently
            // stop this delayed call from happening.
            Invoke("CallTutorial", 3);
        }

    }
    public void CallTutorial()
    {
        TutorialController.instance.ActiveDraggingCard();
    }
    /// <summary>
    /// Each frame the marker's x moves toward the target's x by a fraction of deltaTime * 5, and y
    /// stays the same. At 60 fps that fraction is about 0.083, so a 100-unit gap becomes about 91.7
    /// after one frame. The loop ends once the gap is under 1 unit, without snapping to the target.
    /// It makes no progress while Time.deltaTime is 0.
    /// </summary>
    public IEnumerator MoveS(GameObject s)
    {
        s.gameObject.SetActive(true);
        moveS.gameObject.SetActive(true);
        while (true)
        {
            moveS.GetComponent<RectTransform>().anchoredPosition = new Vector2(Mathf.Lerp(moveS.GetComponent<RectTransform>().anchoredPosition.x, s.GetComponent<RectTransform>().anchoredPosition.x, Time.deltaTime * 5), moveS.GetComponent<RectTransform>().anchoredPosition.y);
            if (Mathf.Abs(moveS.GetComponent<RectTransform>().anchoredPosition.x - s.GetComponent<RectTransform>().anchoredPosition.x) < 1)
                break;
            yield return null;
        }
    }
    /// <summary>
    /// isJustStarting is set before the coroutine starts. StartCoroutine runs StartingMatchCo up to
    /// its first yield right away, so SetupUIVS and the loading start happen before the deck counts
    /// below are assigned.
    /// </summary>
    public void StartGame()
    {
        isJustStarting = true;
        StartCoroutine(StartingMatchCo());
        ActiveTacticController.instance.numDeskCardMe = 10;
        ActiveTacticController.instance.numDeskCardOp = 15;
        EventController.instance.scoreboard.gameObject.SetActive(true);
        StartCoroutine(DeactiveVsPanelCo());
        EventController.instance.bottomBar.gameObject.SetActive(true);
        // The deck counts are reset to 10 for the local player and 15 for the opponent;
        // justStartingBar may change the opponent's count later in WorldTour. The ball simulation
        // clock starts at -3.
        BallSimulating.instance.time = -3;
        speedGame = speed2;
        if (GameManager.instance.gameMode == GameMode.Multiplayer)
        {
            // Only the client that calculates picks who serves; other clients keep their current
            // whoTurn. Range(0, 2) gives 0 or 1. whoTurn 1 shows p1serve, and any other value
            // shows p2serve.
            if (MultiplayerManager.instance.amITheOneToCalculate)
            {
                whoTurn = UnityEngine.Random.Range(0, 2);


            }
            speedGame = speed2;
        }
        else
        {
            whoTurn = UnityEngine.Random.Range(0, 2);
        }
        if (whoTurn == 1)
        {
            p1serve.gameObject.SetActive(true);
            p2serve.gameObject.SetActive(false);
        }
        else
        {
            p2serve.gameObject.SetActive(true);
            p1serve.gameObject.SetActive(false);
        }


    }
    /// <summary>
    /// Shows the serve marker for whoTurn, with 1 meaning p1serve and anything else p2serve. It
    /// only activates a marker and leaves the other marker's state unchanged.
    /// </summary>
    public void UpdateWhoServe()
    {
        if (whoTurn == 1)
        {
            p1serve.gameObject.SetActive(true);
        }
        else
        {
            p2serve.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Works on EventController.instance.vsPanel, not on the EventController2 panel used above. It
    /// plays a disable animation on four children and closes the header, which belongs to
    /// EventController in WorldTour and to MultiplayerManager otherwise. After 1 s the panel is
    /// deactivated.
    /// </summary>
    IEnumerator DeactiveVsPanelCo()
    {
        EventController.instance.vsPanel.transform.GetChild(0).GetComponent<Animator>().Play("Disable");
        EventController.instance.vsPanel.transform.GetChild(1).GetComponent<Animator>().Play("DisableVSBottom");
        EventController.instance.vsPanel.transform.GetChild(2).GetComponent<Animator>().Play("DisableTopVS");
        EventController.instance.vsPanel.transform.GetChild(3).GetComponent<Animator>().Play("CloseVStext");
        if (GameManager.instance.gameMode == GameMode.WorldTour)
        {
            EventController.instance.headerTournament.GetComponent<Animator>().Play("CloseHeader");

        }
        else
        {
            MultiplayerManager.instance.header.GetComponent<Animator>().Play("CloseHeader");
        }
        yield return new WaitForSeconds(1);
        EventController.instance.vsPanel.SetActive(false);
    }
    /// <summary>
    /// Activates the court child for matchSurface: Clay is 0, Grass is 1, Indoor is 2 and Hard is
    /// 3. Courts are only turned on here, never turned off. The two waits total 5 s before the
    /// energy bar is updated and StartGame is called.
    /// </summary>
    IEnumerator WaitToStartGameMultiplayer()
    {
        if (GameManager.instance.matchSurface == Surface.Clay)
        {
            EventController.instance.courts.transform.GetChild(0).gameObject.SetActive(true);
        }
        if (GameManager.instance.matchSurface == Surface.Grass)
        {
            EventController.instance.courts.transform.GetChild(1).gameObject.SetActive(true);
        }
        if (GameManager.instance.matchSurface == Surface.Indoor)
        {
            EventController.instance.courts.transform.GetChild(2).gameObject.SetActive(true);
        }
        if (GameManager.instance.matchSurface == Surface.Hard)
        {
            EventController.instance.courts.transform.GetChild(3).gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(2);
        yield return new WaitForSeconds(3);
        UpdateEnergyBar();

        StartGame();
    }
}
