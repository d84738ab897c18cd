/*
 * Records a finished match into persistent statistics, resets the controller's per-match scoring
 * state, and fills the match-details panel with each side's player rows. SaveRecord chooses its
 * target by game mode: normal mode updates career stats and the best single-set count of saved
 * break points, while other modes update the arena-wide aggregate and one mode-specific Statistic,
 * and both paths then persist through GameManager.SaveGameData. ResetValues replaces the per-set
 * and per-match objects with new ones, zeroes the scores and copies zeros into targetMatchData
 * when it exists. SetSomeUIsToStart returns scoreboard widgets to their opening visibility.
 * UpdateAvatarDetail finds its widgets by child index under detailsMatch, so it depends on the
 * order of that UI hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GamePlayController : MonoBehaviour {

    /// <summary>
    /// Reads matchStatsP1, the per-set P1 stats, gameState and matchSurface. It has to run before
    /// ResetValues, because ResetValues replaces those fields with new empty Statistic objects and
    /// a later save would then record an empty match.
    /// </summary>
    public void SaveRecord()
    {
        if (GameManager.instance.gameMode == GameMode.Normal)
        {
            Debug.Log("SAVE RECORD NORMAL");
            // Passes the match's P1 statistics into careerStats through SaveStatactis. The match
            // count, win count and surface counters are not set by that call; they are raised by
            // hand in the lines that follow.
            SaveStatactis(GameManager.instance.gameData.careerStats, this.matchStatsP1);
            // totalMatch rises by one on every normal-mode save, while win rises only when
            // gameState is Win, so a loss or any other state still counts as a played match.
            GameManager.instance.gameData.careerStats.totalMatch++;
            
            if (GameManager.instance.gameState == GameState.Win)
            {
                GameManager.instance.gameData.careerStats.win++;
            }
            // The four surface checks are separate ifs rather than an else chain, but matchSurface
            // can equal only one of them, so at most one tt/win pair changes. A surface outside
            // these four changes no surface counter, though totalMatch has already risen.
            if (GameManager.instance.matchSurface == Surface.Clay)
            {
                GameManager.instance.gameData.careerStats.ttClay++;
                if (GameManager.instance.gameState == GameState.Win)
                {
                    GameManager.instance.gameData.careerStats.winClay++;
                }
            }
            if (GameManager.instance.matchSurface == Surface.Grass)
            {
                GameManager.instance.gameData.careerStats.ttGrass++;
                if (GameManager.instance.gameState == GameState.Win)
                {
                    GameManager.instance.gameData.careerStats.winGrass++;
                }
            }
            if (GameManager.instance.matchSurface == Surface.Hard)
            {
                GameManager.instance.gameData.careerStats.ttHard++;
                if (GameManager.instance.gameState == GameState.Win)
                {
                    GameManager.instance.gameData.careerStats.winHard++;
                }
            }
            if (GameManager.instance.matchSurface == Surface.Indoor)
            {
                GameManager.instance.gameData.careerStats.ttIndoor++;
                if (GameManager.instance.gameState == GameState.Win)
                {
                    GameManager.instance.gameData.careerStats.winIndoor++;
                }
            }
            
            // Each set whose number is at most currentSet is compared against the stored best,
            // using the controller reached through instance rather than this. Example: best 1, set
            // 1 saved 3, set 2 saved 4, currentSet 2 gives best 3 and then best 4, and
            // updateNoticing fires twice in one call. With set 2 at 2 instead, the second check
            // fails because 3 < 2 is false.
            if(instance.currentSet >= 1 && GameManager.instance.gameData.challenge.unbreakable.savedBreakingPointInSingleSet < instance.s1StatsP1.breakingPointSaved)
            {
                GameManager.instance.gameData.challenge.unbreakable.savedBreakingPointInSingleSet = instance.s1StatsP1.breakingPointSaved;
                Unbreakable_Challenges.instance.updateNoticing.Invoke();
            }
            // Sets are checked in order, so the stored value ends as the largest among the played
            // sets and the old best, never lower.
            if(instance.currentSet >= 2 && GameManager.instance.gameData.challenge.unbreakable.savedBreakingPointInSingleSet < instance.s2StatsP1.breakingPointSaved)
            {
                GameManager.instance.gameData.challenge.unbreakable.savedBreakingPointInSingleSet = instance.s2StatsP1.breakingPointSaved;
                Unbreakable_Challenges.instance.updateNoticing.Invoke();
            }
            if(instance.currentSet >= 3 && GameManager.instance.gameData.challenge.unbreakable.savedBreakingPointInSingleSet < instance.s3StatsP1.breakingPointSaved)
            {
                GameManager.instance.gameData.challenge.unbreakable.savedBreakingPointInSingleSet = instance.s3StatsP1.breakingPointSaved;
                Unbreakable_Challenges.instance.updateNoticing.Invoke();
            }
            if(instance.currentSet >= 4 && GameManager.instance.gameData.challenge.unbreakable.savedBreakingPointInSingleSet < instance.s4StatsP1.breakingPointSaved)
            {
                GameManager.instance.gameData.challenge.unbreakable.savedBreakingPointInSingleSet = instance.s4StatsP1.breakingPointSaved;
                Unbreakable_Challenges.instance.updateNoticing.Invoke();
            }
            if(instance.currentSet >= 5 && GameManager.instance.gameData.challenge.unbreakable.savedBreakingPointInSingleSet < instance.s5StatsP1.breakingPointSaved)
            {
                GameManager.instance.gameData.challenge.unbreakable.savedBreakingPointInSingleSet = instance.s5StatsP1.breakingPointSaved;
                Unbreakable_Challenges.instance.updateNoticing.Invoke();
            }
        }
        else
        {
            Debug.Log("SAVE RECORD DOUBLE");
            // tmp stays null unless one of the four mode flags below is true, and the counter
            // updates after the chain dereference it, so a non-normal save needs one of those
            // flags to be set.
            Statistic tmp = null;
            // allArenaStats receives the match stats in every non-normal match, whichever specific
            // mode bucket is also chosen.
            SaveStatactis(GameManager.instance.gameData.allArenaStats, this.matchStatsP1);
            // The else-if order decides the bucket. If isTournament and a later flag are both
            // true, the match is filed under arenaSingleStats only.
            if (MultiplayerManager.instance.is1vs1 || MultiplayerManager.instance.isTournament)
            {
                //save 1v1
                SaveStatactis(GameManager.instance.gameData.arenaSingleStats, this.matchStatsP1);
                tmp = GameManager.instance.gameData.arenaSingleStats;
            }
            else if (MultiplayerManager.instance.is2vs2 || MultiplayerManager.instance.isTournament2vs2)
            {
                //save 2v2
                SaveStatactis(GameManager.instance.gameData.arenaDoubleStats, this.matchStatsP1);
                tmp = GameManager.instance.gameData.arenaDoubleStats;
            }
            else if (MultiplayerManager.instance.isLegendMatch)
            {
                //save ettc
                SaveStatactis(GameManager.instance.gameData.arenaTennisCoachStats, this.matchStatsP1);
                tmp = GameManager.instance.gameData.arenaTennisCoachStats;
            }
            else if (MultiplayerManager.instance.isTeamMatch)
            {
                //save clb_w
                SaveStatactis(GameManager.instance.gameData.arenaClubWStats, this.matchStatsP1);
                tmp = GameManager.instance.gameData.arenaClubWStats;
            }

            // tmp holds the same Statistic object stored in gameData, since it is assigned
            // straight from those fields, so these increments change the saved record directly.
            tmp.totalMatch++;
            if (GameManager.instance.gameState == GameState.Win)
            {
                tmp.win++;
            }
            if (GameManager.instance.matchSurface == Surface.Clay)
            {
                tmp.ttClay++;
                if (GameManager.instance.gameState == GameState.Win)
                {
                    tmp.winClay++;
                }
            }
            if (GameManager.instance.matchSurface == Surface.Grass)
            {
                tmp.ttGrass++;
                if (GameManager.instance.gameState == GameState.Win)
                {
                    tmp.winGrass++;
                }
            }
            if (GameManager.instance.matchSurface == Surface.Hard)
            {
                tmp.ttHard++;
                if (GameManager.instance.gameState == GameState.Win)
                {
                    tmp.winHard++;
                }
            }
            if (GameManager.instance.matchSurface == Surface.Indoor)
            {
                tmp.ttIndoor++;
                if (GameManager.instance.gameState == GameState.Win)
                {
                    tmp.winIndoor++;
                }
            }

            // The same count, win and surface updates are applied again to the aggregate. Example:
            // a won clay match in 2vs2 raises totalMatch, win, ttClay and winClay by one in both
            // arenaDoubleStats and allArenaStats.
            var allArenaRef = GameManager.instance.gameData.allArenaStats;
            allArenaRef.totalMatch++;
            if (GameManager.instance.gameState == GameState.Win)
            {
                allArenaRef.win++;
            }
            if (GameManager.instance.matchSurface == Surface.Clay)
            {
                allArenaRef.ttClay++;
                if (GameManager.instance.gameState == GameState.Win)
                {
                    allArenaRef.winClay++;
                }
            }
            if (GameManager.instance.matchSurface == Surface.Grass)
            {
                allArenaRef.ttGrass++;
                if (GameManager.instance.gameState == GameState.Win)
                {
                    allArenaRef.winGrass++;
                }
            }
            if (GameManager.instance.matchSurface == Surface.Hard)
            {
                allArenaRef.ttHard++;
                if (GameManager.instance.gameState == GameState.Win)
                {
                    allArenaRef.winHard++;
                }
            }
            if (GameManager.instance.matchSurface == Surface.Indoor)
            {
                allArenaRef.ttIndoor++;
                if (GameManager.instance.gameState == GameState.Win)
                {
                    allArenaRef.winIndoor++;
                }
            }
        }

        // Runs once after either branch, so each SaveRecord call writes the game data a single
        // time, after all counters have been updated.
        GameManager.instance.SaveGameData();
    }

    /// <summary>
    /// Allocates new Set, Statistic and Game objects instead of clearing the old ones. Any
    /// reference kept elsewhere to an old object keeps its old values and no longer tracks this
    /// controller.
    /// </summary>
    public void ResetValues () {
        set1PBP = new Set();
        set2PBP = new Set();
        set3PBP = new Set();
        set4PBP = new Set();
        set5PBP = new Set();
        
        // Both players get fresh statistics for each of the five sets and for the whole match, and
        // all of them start from default values.
        s1StatsP1 = new Statistic();
        s1StatsP2 = new Statistic();
        s2StatsP1 = new Statistic();
        s2StatsP2 = new Statistic();
        s3StatsP1 = new Statistic();
        s3StatsP2 = new Statistic();
        s4StatsP1 = new Statistic();
        s4StatsP2 = new Statistic();
        s5StatsP1 = new Statistic();
        s5StatsP2 = new Statistic();
        matchStatsP1 = new Statistic();
        matchStatP2 = new Statistic();

        currentGame = new Game();
        
        isJustStarting = false;
        justBreak = false;

        // The running experience values and their labels go back to zero together.
        // SetSomeUIsToStart later sizes the experience bars from these running values.
        p1ExperienceLevelValueRunning = 0;
        p2ExperienceLevelValueRunning = 0;
        p1ExperienceLevel.text = "0";
        p2ExperienceLevel.text = "0";

        // The break counter and both clocks restart, so timing and break counting begin fresh for
        // the next match.
        countBreaks = 0;

        timeClock = 0;
        totalTime = 0;
        
        p1Point = 0;
        p2Point = 0;

        previousPointP1 = 0;
        previousPointP2 = 0;

        // currentSet restarts at 1, the first set, whereas targetMatchData.currentSet below is set
        // to 0.
        currentSet = 1;
        // Game scores are kept for seven set slots (S1 to S7), but tie-break scores and tie flags
        // below cover only five.
        p1S1Score = 0;
        p2S1Score = 0;
        p1S2Score = 0;
        p2S2Score = 0;
        p1S3Score = 0;
        p2S3Score = 0;
        p1S4Score = 0;
        p2S4Score = 0;
        p1S5Score = 0;
        p2S5Score = 0;
        p1S6Score = 0;
        p2S6Score = 0;
        p1S7Score = 0;
        p2S7Score = 0;
        p1S1Tie = 0;
        p1S2Tie = 0;
        p1S3Tie = 0;
        p2S1Tie = 0;
        p2S2Tie = 0;
        p2S3Tie = 0;
        p1S4Tie = 0;
        p2S4Tie = 0;
        p1S5Tie = 0;
        p2S5Tie = 0;
        isOnTieBreak = false;
        isSet1Tie = false;
        isSet2Tie = false;
        isSet3Tie = false;
        isSet4Tie = false;
        isSet5Tie = false;
        p1Set = 0;
        p2Set = 0;
        
        // Further per-match counters are cleared by these two helpers, after the fields above.
        ResetVarStat();
        ResetTmpStat();

        // targetMatchData is optional. When it is present, only the first three sets' scores,
        // tie-break scores and tie flags are mirrored into it.
        if (targetMatchData != null)
        {
            targetMatchData.p1s1 = 0;
            targetMatchData.p1s2 = 0;
            targetMatchData.p1s3 = 0;

            targetMatchData.p2s1 = 0;
            targetMatchData.p2s2 = 0;
            targetMatchData.p2s3 = 0;
            
            targetMatchData.p1t1 = 0;
            targetMatchData.p1t2 = 0;
            targetMatchData.p1t3 = 0;

            targetMatchData.p2t1 = 0;
            targetMatchData.p2t2 = 0;
            targetMatchData.p2t3 = 0;
            
            targetMatchData.p1Set = 0;
            targetMatchData.p2Set = 0;
            
            targetMatchData.p1Point = 0;
            targetMatchData.p2Point = 0;

            targetMatchData.isS1Tie = false;
            targetMatchData.isS2Tie = false;
            targetMatchData.isS3Tie = false;
            targetMatchData.isOnTieBreak = false;
            
            targetMatchData.currentSet = 0;
            // The tactic effect amounts are copied from ActiveTacticController rather than zeroed,
            // so the mirror carries whatever values that controller holds at reset time.
            targetMatchData.p1AmountEffect = ActiveTacticController.instance.amountMeEffect;
            targetMatchData.p2AmountEffect = ActiveTacticController.instance.amountOpEffect;
            
            // whoServe takes the current whoTurn, so whoTurn must already hold the opening server
            // when ResetValues runs if the mirror is to show it.
            targetMatchData.whoServe = whoTurn;
        }
    }

    /// <summary>
    /// Sets scoreboard widgets to the state shown at the start of a match: serve markers, set
    /// animations, score highlights and both bT objects are hidden.
    /// </summary>
    void SetSomeUIsToStart () {
        p1serve.gameObject.SetActive(false);
        p2serve.gameObject.SetActive(false);
        moveS.gameObject.SetActive(false);
        
        // s1 is switched off and then on, so OnDisable and then OnEnable run on its components. Of
        // the set indicators s1 to s7, only s1 ends up visible.
        s1.gameObject.SetActive(false);
        s1.gameObject.SetActive(true);
        s2.gameObject.SetActive(false);
        s3.gameObject.SetActive(false);
        s4.gameObject.SetActive(false);
        s5.gameObject.SetActive(false);
        s6.gameObject.SetActive(false);
        s7.gameObject.SetActive(false);

        p1s1ani.gameObject.SetActive(false);
        p1s2ani.gameObject.SetActive(false);
        p1s3ani.gameObject.SetActive(false);
        p2s1ani.gameObject.SetActive(false);
        p2s2ani.gameObject.SetActive(false);
        p2s3ani.gameObject.SetActive(false);
        p1serve.gameObject.SetActive(false);
        p2serve.gameObject.SetActive(false);

        p1s2ani.gameObject.SetActive(false);
        p1s4ani.gameObject.SetActive(false);
        p2s4ani.gameObject.SetActive(false);
        p2s5ani.gameObject.SetActive(false);
        p1s5ani.gameObject.SetActive(false);

        // Each score text's first child is hidden. Unity's GetChild throws when a text has no
        // children, so each of these objects must keep at least one child.
        p1S1Txt.transform.GetChild(0).gameObject.SetActive(false);
        p1S2Txt.transform.GetChild(0).gameObject.SetActive(false);
        p1S3Txt.transform.GetChild(0).gameObject.SetActive(false);

        p2S1.transform.GetChild(0).gameObject.SetActive(false);
        p2S2.transform.GetChild(0).gameObject.SetActive(false);
        p2S3.transform.GetChild(0).gameObject.SetActive(false);

        bT1.gameObject.SetActive(false);
        bT2.gameObject.SetActive(false);

        // multiplie rises by one on every call and is never reset in this code.
        multiplie++;
        // Each bar's x scale is the running experience value divided by 1000, and y and z stay at
        // 1. After ResetValues the running values are 0, so all six red, blue and green bars
        // collapse to zero width.
        p1ExperienceLevelRed.transform.localScale = new Vector3(p1ExperienceLevelValueRunning / 1000, 1, 1);
        p2ExperienceLevelRed.transform.localScale = new Vector3(p2ExperienceLevelValueRunning / 1000, 1, 1);
        p1ExperienceLevelBlue.transform.localScale = new Vector3(p1ExperienceLevelValueRunning / 1000, 1, 1);
        p2ExperienceLevelBlue.transform.localScale = new Vector3(p2ExperienceLevelValueRunning / 1000, 1, 1);
        p1ExperienceLevelGreen.transform.localScale = new Vector3(p1ExperienceLevelValueRunning / 1000, 1, 1);
        p2ExperienceLevelGreen.transform.localScale = new Vector3(p2ExperienceLevelValueRunning / 1000, 1, 1);
    }

    /// <summary>
    /// Fills the P1 row (child 2) and the P2 row (child 3) of detailsMatch. In each row, child 0 is
    /// the single-player layout and child 1 the two-player layout. Inside a player block, child 0
    /// takes the avatar and rating, child 1 the country, child 2 the name and child 4 the rank or
    /// MMR text.
    /// </summary>
    public void UpdateAvatarDetail()
    {
        var rowP1 = EventController2.instance.detailsMatch.transform.GetChild(2).gameObject;
        // Both layouts are hidden first, so when no branch below matches, the row stays empty.
        rowP1.transform.GetChild(0).gameObject.SetActive(false);//Theses config is apply for 1vs1
        rowP1.transform.GetChild(1).gameObject.SetActive(false);//Theses config is apply for 2vs2

        if (GameManager.instance.gameMode == GameMode.Normal)
        {
            // Normal mode shows the local player from saved game data. The name gets a RankOfRank
            // suffix computed from myRank - 1, a zero-based rank, while the rank text shows myRank
            // as stored.
            rowP1.transform.GetChild(0).gameObject.SetActive(true);
            EventController.instance.ApplyAvatarToImage(rowP1.transform.GetChild(0).GetChild(0).GetChild(0).gameObject,
                GameManager.instance.gameData.avatar);
            EventController.instance.ApplyRatingToImage(
                rowP1.transform.GetChild(0).GetChild(0).GetChild(0).gameObject, GameManager.instance.MyRating());
            EventController.instance.ApplyCountry(rowP1.transform.GetChild(0).GetChild(0).GetChild(1).gameObject,
                GameManager.instance.gameData.myCountry);
            rowP1.transform.GetChild(0).GetChild(0).GetChild(4).GetComponent<Text>().text =
                GameManager.instance.gameData.myRank.ToString();
            rowP1.transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<Text>().text =
                EventController.instance.FormatName(GameManager.instance.gameData.myName) +
                EventController.instance.RankOfRank((GameManager.instance.gameData.myRank - 1));
            rowP1.transform.GetChild(0).GetChild(0).GetChild(5)
                .gameObject.SetActive(false); //Color code Txt 2vs2 normal mode
            rowP1.transform.GetChild(0).GetChild(0).GetChild(6)
                .gameObject.SetActive(true); //Color code Txt 1vs1 normal mode
            rowP1.transform.GetChild(0).GetChild(0).GetChild(3)
                .gameObject.SetActive(false); //Luxury Star arena and Ranking
        }
        else if (MultiplayerManager.instance.is1vs1)
        {
            // 1vs1 shows p1's data from MultiplayerManager, with the rank slot showing MMR after
            // an "x " prefix. The name is shown unformatted, and the colour texts are swapped
            // relative to normal mode.
            rowP1.transform.GetChild(0).gameObject.SetActive(true);
            EventController.instance.ApplyAvatarToImage(rowP1.transform.GetChild(0).GetChild(0).GetChild(0).gameObject,
                GameManager.instance.DecodeAvatar((MultiplayerManager.instance.p1.encodedAvt)));
            EventController.instance.ApplyRatingToImage(
                rowP1.transform.GetChild(0).GetChild(0).GetChild(0).gameObject,
                (int)MultiplayerManager.instance.p1.tennisLevel);
            EventController.instance.ApplyCountry(rowP1.transform.GetChild(0).GetChild(0).GetChild(1).gameObject,
                MultiplayerManager.instance.p1.country);
            rowP1.transform.GetChild(0).GetChild(0).GetChild(4).GetComponent<Text>().text =
                "x " + MultiplayerManager.instance.p1.MMR.ToString();
            rowP1.transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<Text>().text =
                MultiplayerManager.instance.p1.name;
            rowP1.transform.GetChild(0).GetChild(0).GetChild(6)
                .gameObject.SetActive(false); //Color code Txt 1vs1 normal mode
            rowP1.transform.GetChild(0).GetChild(0).GetChild(5)
                .gameObject.SetActive(true);  //Color code Txt 2vs2 normal mode
            rowP1.transform.GetChild(0).GetChild(0).GetChild(3)
                .gameObject.SetActive(false); //Luxury Star arena and Ranking
        }

        else if (MultiplayerManager.instance.is2vs2)
        {
            // 2vs2 uses the two-player layout, with p1 in sub-block 0 and p2 in sub-block 1. Both
            // names go through FormatShortName, unlike the full names in 1vs1.
            rowP1.transform.GetChild(1).gameObject.SetActive(true);
            EventController.instance.ApplyAvatarToImage(rowP1.transform.GetChild(1).GetChild(0).GetChild(0).gameObject,
                GameManager.instance.DecodeAvatar((MultiplayerManager.instance.p1.encodedAvt)));
            EventController.instance.ApplyRatingToImage(
                rowP1.transform.GetChild(1).GetChild(0).GetChild(0).gameObject,
                (int)MultiplayerManager.instance.p1.tennisLevel);
            EventController.instance.ApplyCountry(rowP1.transform.GetChild(1).GetChild(0).GetChild(1).gameObject,
                MultiplayerManager.instance.p1.country);
            rowP1.transform.GetChild(1).GetChild(0).GetChild(4).GetComponent<Text>().text =
                "x " + MultiplayerManager.instance.p1.MMR.ToString();
            rowP1.transform.GetChild(1).GetChild(0).GetChild(2).GetComponent<Text>().text =
                EventController.instance.FormatShortName(MultiplayerManager.instance.p1.name);
            rowP1.transform.GetChild(1).GetChild(0).GetChild(6)
                .gameObject.SetActive(false); //Color code Txt 1vs1 normal mode
            rowP1.transform.GetChild(1).GetChild(0).GetChild(5)
                .gameObject.SetActive(true);  //Color code Txt 2vs2 normal mode
            rowP1.transform.GetChild(1).GetChild(0).GetChild(3)
                .gameObject.SetActive(false); //Luxury Star arena and Ranking

            // The second sub-block repeats the same child-index layout for p2.
            EventController.instance.ApplyAvatarToImage(rowP1.transform.GetChild(1).GetChild(1).GetChild(0).gameObject,
                GameManager.instance.DecodeAvatar((MultiplayerManager.instance.p2.encodedAvt)));
            EventController.instance.ApplyRatingToImage(
                rowP1.transform.GetChild(1).GetChild(1).GetChild(0).gameObject,
                (int)MultiplayerManager.instance.p2.tennisLevel);
            EventController.instance.ApplyCountry(rowP1.transform.GetChild(1).GetChild(1).GetChild(1).gameObject,
                MultiplayerManager.instance.p2.country);
            rowP1.transform.GetChild(1).GetChild(1).GetChild(4).GetComponent<Text>().text =
                "x " + MultiplayerManager.instance.p2.MMR.ToString();
            rowP1.transform.GetChild(1).GetChild(1).GetChild(2).GetComponent<Text>().text =
                EventController.instance.FormatShortName(MultiplayerManager.instance.p2.name);
            rowP1.transform.GetChild(1).GetChild(1).GetChild(6)
                .gameObject.SetActive(false); //Color code Txt 1vs1 normal mode
            rowP1.transform.GetChild(1).GetChild(1).GetChild(5)
                .gameObject.SetActive(true);  //Color code Txt 2vs2 normal mode
            rowP1.transform.GetChild(1).GetChild(1).GetChild(3)
                .gameObject.SetActive(false); //Luxury Star arena and Ranking
        }

        // The P2 row has a third layout (child 2), which is hidden here and not shown again by any
        // branch below.
        var rowP2 = EventController2.instance.detailsMatch.transform.GetChild(3).gameObject;
        rowP2.transform.GetChild(0).gameObject.SetActive(false);//Theses config is apply for 1vs1
        rowP2.transform.GetChild(1).gameObject.SetActive(false);//Theses config is apply for 2vs2
        rowP2.transform.GetChild(2).gameObject.SetActive(false);//Theses config is apply for tournament mode

        if (GameManager.instance.gameMode == GameMode.Normal)
        {
            rowP2.transform.GetChild(0).gameObject.SetActive(true);
            // The normal-mode opponent comes from gameData.players, indexed directly by
            // gameData.opponent, so that index must be within players.
            EventController.instance.ApplyAvatarToImage(rowP2.transform.GetChild(0).GetChild(0).GetChild(0).gameObject,
                GameManager.instance.DecodeAvatar((GameManager.instance.gameData.players[GameManager.instance.gameData.opponent]).encodedAvatar));
            // The rating comes from Generation's players list instead, with the index clamped to
            // its last entry. Example: opponent 120 with a list of length 100 reads entry 99.
            EventController.instance.ApplyRatingToImage(
                rowP2.transform.GetChild(0).GetChild(0).GetChild(0).gameObject,
                (int)(Generation.instance.players[Mathf.Min(GameManager.instance.gameData.opponent, Generation.instance.players.Length - 1)].tennisLevel));
            EventController.instance.ApplyCountry(rowP2.transform.GetChild(0).GetChild(0).GetChild(1).gameObject,
                GameManager.instance.gameData.players[GameManager.instance.gameData.opponent].country);
            // opponent is a zero-based index, so the rank shown is opponent + 1, for example index
            // 0 shows 1. RankOfRank receives the index unchanged, which matches the myRank - 1
            // passed for P1.
            rowP2.transform.GetChild(0).GetChild(0).GetChild(4).GetComponent<Text>().text =
                (GameManager.instance.gameData.opponent + 1).ToString();
            rowP2.transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<Text>().text =
                EventController.instance.FormatName(GameManager.instance.gameData.players[GameManager.instance.gameData.opponent].name) +
                EventController.instance.RankOfRank(GameManager.instance.gameData.opponent);
            rowP2.transform.GetChild(0).GetChild(0).GetChild(5)
                .gameObject.SetActive(false); //Color code Txt 2vs2 normal mode
            rowP2.transform.GetChild(0).GetChild(0).GetChild(6)
                .gameObject.SetActive(true); //Color code Txt 1vs1 normal mode
            rowP2.transform.GetChild(0).GetChild(0).GetChild(3)
                .gameObject.SetActive(false); //Luxury Star arena and Ranking
        }
        else if (MultiplayerManager.instance.is1vs1)
        {
            // The 1vs1 opponent is p2, shown like P1's 1vs1 row, with MMR and the full name.
            rowP2.transform.GetChild(0).gameObject.SetActive(true);
            EventController.instance.ApplyAvatarToImage(rowP2.transform.GetChild(0).GetChild(0).GetChild(0).gameObject,
                GameManager.instance.DecodeAvatar(MultiplayerManager.instance.p2.encodedAvt));
            EventController.instance.ApplyRatingToImage(
                rowP2.transform.GetChild(0).GetChild(0).GetChild(0).gameObject,
                (int)MultiplayerManager.instance.p2.tennisLevel);
            EventController.instance.ApplyCountry(rowP2.transform.GetChild(0).GetChild(0).GetChild(1).gameObject,
                MultiplayerManager.instance.p2.country);
            rowP2.transform.GetChild(0).GetChild(0).GetChild(4).GetComponent<Text>().text =
                "x " + MultiplayerManager.instance.p2.MMR.ToString();
            rowP2.transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<Text>().text =
                MultiplayerManager.instance.p2.name;
            rowP2.transform.GetChild(0).GetChild(0).GetChild(6)
                .gameObject.SetActive(false); //Color code Txt 1vs1 normal mode
            rowP2.transform.GetChild(0).GetChild(0).GetChild(5)
                .gameObject.SetActive(true); //Color code Txt 2vs2 normal mode
            rowP2.transform.GetChild(0).GetChild(0).GetChild(3)
                .gameObject.SetActive(false); //Luxury Star arena and Ranking
        }
        else if (MultiplayerManager.instance.is2vs2 && MultiplayerManager.instance.is2vs2)
        {
            // The opposing pair is p3 in sub-block 0 and p4 in sub-block 1, set up the same way as
            // P1's 2vs2 row.
            rowP2.transform.GetChild(1).gameObject.SetActive(true);
            EventController.instance.ApplyAvatarToImage(rowP2.transform.GetChild(1).GetChild(0).GetChild(0).gameObject,
                GameManager.instance.DecodeAvatar(MultiplayerManager.instance.p3.encodedAvt));
            EventController.instance.ApplyRatingToImage(
                rowP2.transform.GetChild(1).GetChild(0).GetChild(0).gameObject,
                (int)MultiplayerManager.instance.p3.tennisLevel);
            EventController.instance.ApplyCountry(rowP2.transform.GetChild(1).GetChild(0).GetChild(1).gameObject,
                MultiplayerManager.instance.p3.country);
            rowP2.transform.GetChild(1).GetChild(0).GetChild(4).GetComponent<Text>().text =
                "x " + MultiplayerManager.instance.p3.MMR.ToString();
            rowP2.transform.GetChild(1).GetChild(0).GetChild(2).GetComponent<Text>().text =
                EventController.instance.FormatShortName(MultiplayerManager.instance.p3.name);
            rowP2.transform.GetChild(1).GetChild(0).GetChild(6)
                .gameObject.SetActive(false); //Color code Txt 1vs1 normal mode
            rowP2.transform.GetChild(1).GetChild(0).GetChild(5)
                .gameObject.SetActive(true);  //Color code Txt 2vs2 normal mode
            rowP2.transform.GetChild(1).GetChild(0).GetChild(3)
                .gameObject.SetActive(false); //Luxury Star arena and Ranking

            // p4 fills the second sub-block with its avatar, rating, country, MMR and short name,
            // and its colour and star children are set as in p3's block.
            EventController.instance.ApplyAvatarToImage(rowP2.transform.GetChild(1).GetChild(1).GetChild(0).gameObject,
                GameManager.instance.DecodeAvatar((MultiplayerManager.instance.p4.encodedAvt)));
            EventController.instance.ApplyRatingToImage(
                rowP2.transform.GetChild(1).GetChild(1).GetChild(0).gameObject,
                (int)MultiplayerManager.instance.p4.tennisLevel);
            EventController.instance.ApplyCountry(rowP2.transform.GetChild(1).GetChild(1).GetChild(1).gameObject,
                MultiplayerManager.instance.p4.country);
            rowP2.transform.GetChild(1).GetChild(1).GetChild(4).GetComponent<Text>().text =
                "x " + MultiplayerManager.instance.p4.MMR.ToString();
            rowP2.transform.GetChild(1).GetChild(1).GetChild(2).GetComponent<Text>().text =
                EventController.instance.FormatShortName(MultiplayerManager.instance.p4.name);
            rowP2.transform.GetChild(1).GetChild(1).GetChild(6)
                .gameObject.SetActive(false); //Color code Txt 1vs1 normal mode
            rowP2.transform.GetChild(1).GetChild(1).GetChild(5)
                .gameObject.SetActive(true);  //Color code Txt 2vs2 normal mode
            rowP2.transform.GetChild(1).GetChild(1).GetChild(3)
                .gameObject.SetActive(false); //Luxury Star arena and Ranking
        }
    }
}
