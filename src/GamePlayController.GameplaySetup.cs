/*
 * Sets up the tennis match screen before play starts and provides helpers that draw the scoreboard
 * and rating bars. LoadUIsGameplay runs a fixed order of steps. It resets the general UI, shows
 * the court for the match surface and hides every name plate. It then fills plates, experience
 * levels, bonuses and energy according to the game mode and multiplayer variant. Finally it puts
 * the match into WarmUp and zeroes all scores. UpdateBarExperience turns the target and running
 * experience values into bar widths, and WonGameCo flashes a per-set animation and forwards it to
 * the other client. The T1/T2 methods expose the ratings and practise levels held in the shared
 * fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;
using Firebase.Database;

//Game Loading UI Tennis Score
public partial class GamePlayController : MonoBehaviour
{

    /// <summary>
    /// Prepares a fresh match and must run before play begins. Later steps depend on earlier ones:
    /// the experience values and bonuses set in the mode branches are read by the bar and score
    /// code. The score fields are zeroed only at the very end.
    /// </summary>
    public void LoadUIsGameplay()
    {

        p1Increase.gameObject.SetActive(false);
        p2Decrease.gameObject.SetActive(false);
        instance.tiredGameObj.gameObject.SetActive(false);


        // The gameplay UI lives under the main canvas, so it is turned on here if another screen
        // left it hidden.
        if (EventController.instance.mainCanvas.activeInHierarchy == false)
        {
            EventController.instance.mainCanvas.SetActive(true);
        }
        SoundController.instance.music.Pause();
        ActiveTacticController.instance.Restart();
        ActiveTacticController.instance.topBarP2.gameObject.SetActive(false);
        // UpdateScore and UpdateBarExperience here draw with whatever the fields hold at this
        // moment. The experience values are assigned further down and the scores are zeroed at the
        // end, which is why UpdateScore runs a second time after the reset.
        ResetValues();
        UpdateScore();
        UpdateBarExperience();
        SetSomeUIsToStart();
        EventController.instance.winPanel.gameObject.SetActive(false);
        EventController.instance.losePanel.gameObject.SetActive(false);





        // The courts object has four children, one per surface: 0 clay, 1 grass, 2 indoor, 3 hard.
        // All four are hidden first so a court from an earlier match never stays visible. A
        // surface value outside these four leaves no court shown.
        EventController.instance.courts.transform.GetChild(0).gameObject.SetActive(false);
        EventController.instance.courts.transform.GetChild(1).gameObject.SetActive(false);
        EventController.instance.courts.transform.GetChild(2).gameObject.SetActive(false);
        EventController.instance.courts.transform.GetChild(3).gameObject.SetActive(false);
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

        isP2EnergyMax = false;

        // Each name plate has three child layouts, judging by how they are filled below. Child 0
        // holds one name with a flag, child 1 holds two short names with two flags for doubles,
        // and child 2 holds a clan name with a club logo. All are hidden here, and each mode turns
        // on only the ones it fills. The stats plates never use child 2.
        p1NameScoreBoard.transform.GetChild(0).gameObject.SetActive(false);
        p1NameScoreBoard.transform.GetChild(1).gameObject.SetActive(false);
        p1NameScoreBoard.transform.GetChild(2).gameObject.SetActive(false);

        p1NameStats.transform.GetChild(0).gameObject.SetActive(false);
        p1NameStats.transform.GetChild(1).gameObject.SetActive(false);
        p1NameStats.transform.GetChild(2).gameObject.SetActive(false);

        p2NameScoreBoard.transform.GetChild(0).gameObject.SetActive(false);
        p2NameScoreBoard.transform.GetChild(1).gameObject.SetActive(false);
        p2NameScoreBoard.transform.GetChild(2).gameObject.SetActive(false);

        p2NameStats.transform.GetChild(0).gameObject.SetActive(false);
        p2NameStats.transform.GetChild(1).gameObject.SetActive(false);
        p2NameStats.transform.GetChild(2).gameObject.SetActive(false);

        // The staff bonuses that the match reads from gameData follow the staff hired now and this
        // match's surface.
        EventController.instance.CalculateBonusesFromStaffs();

        // Career mode is single player against a generated opponent. The opponent's level and
        // energy are computed locally instead of being received from another client.
        if (GameManager.instance.gameMode == GameMode.MyCareer)
        {
            // single player

            p1NameScoreBoard.transform.GetChild(0).gameObject.SetActive(true);
            p1NameStats.transform.GetChild(0).gameObject.SetActive(true);

            p2NameScoreBoard.transform.GetChild(0).gameObject.SetActive(true);
            p2NameStats.transform.GetChild(0).gameObject.SetActive(true);
            // set name

            p1NameScoreBoard.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = EventController.instance.FormatName(GameManager.instance.gameData.myName) + EventController.instance.RankOfRank((GameManager.instance.gameData.myRank - 1));
            p1NameStats.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = EventController.instance.FormatName(GameManager.instance.gameData.myName) + EventController.instance.RankOfRank((GameManager.instance.gameData.myRank - 1));
            EventController.instance.ApplyCountry(p1NameScoreBoard.transform.GetChild(0).GetChild(0).gameObject, GameManager.instance.gameData.myCountry);
            EventController.instance.ApplyCountry(p1NameStats.transform.GetChild(0).GetChild(0).gameObject, GameManager.instance.gameData.myCountry);


            // set experience level

            p1ExperienceLevelValue = GameManager.instance.MyRating();
            ActiveTacticController.instance.p1BonnusEffect = EventController.instance.BonusEffect();
            p1FinalSetBonus = EventController.instance.BonusFinalSet();
            p1TiebreakBonus = EventController.instance.BonusTieBreak();

            // Generation.players is a rank-to-level table with one entry fewer than the ranking
            // (the player's own place), so the last rank reads its last entry.
            var x = Generation.instance.players[Mathf.Min(GameManager.instance.gameData.opponent, Generation.instance.players.Length - 1)].tennisLevel;
            Debug.Log(x + " OPPONENTOPPONENT " + GameManager.instance.gameData.opponent);
            // In the first tournament round with the tutorial running, the opponent's level is
            // forced to 100. It still goes through the pull-up step below.
            if (GameManager.instance.gameData.currentRoundTournament == 1 && TutorialController.instance.activing) x = 100;
            // A weaker opponent is moved 40% of the gap toward the player, so the gap shrinks but
            // the order never flips. For example, player 500 and opponent 300 gives 300 + 200 ×
            // 0.4 = 380. A stronger or equal opponent keeps its level unchanged.
            if (x < p1ExperienceLevelValue)
            {
                x = x + ((p1ExperienceLevelValue - x) * 0.4f);
            }

            p2ExperienceLevelValue = x;

            p2NameScoreBoard.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = EventController.instance.FormatName(GameManager.instance.gameData.players[GameManager.instance.gameData.opponent].name) + EventController.instance.RankOfRank((GameManager.instance.gameData.opponent));
            p2NameStats.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = EventController.instance.FormatName(GameManager.instance.gameData.players[GameManager.instance.gameData.opponent].name) + EventController.instance.RankOfRank((GameManager.instance.gameData.opponent));
            EventController.instance.ApplyCountry(p2NameScoreBoard.transform.GetChild(0).GetChild(0).gameObject, GameManager.instance.gameData.players[GameManager.instance.gameData.opponent].country);
            EventController.instance.ApplyCountry(p2NameStats.transform.GetChild(0).GetChild(0).gameObject, GameManager.instance.gameData.players[GameManager.instance.gameData.opponent].country);

            // The player's energy drain comes from the endurance table, indexed by practise level
            // 8. The opponent uses a fixed drain of -0.25.
            p1SpeedEnergyDrain = Generation.instance.endurance[GameManager.instance.gameData.levelPractise[8]];
            p2SpeedEnergyDrain = -0.25f;

            // The bonus-match indicator is hidden first. It is switched on with a delay only when
            // BonusMatch reports a positive bonus, so the indicator from a previous match never
            // carries over.
            EventController.instance.toSeeBonusMatch.gameObject.SetActive(false);
            if (EventController.instance.BonusMatch() > 0)
            {

                EventController.instance.ActiveObjectAfter(EventController.instance.toSeeBonusMatch, 3);
            }
            else
            {
                EventController.instance.toSeeBonusMatch.gameObject.SetActive(false);
            }

            // The career opponent starts each match with 80 energy and one card. The match format
            // is copied from the current tournament so the scoring rules follow it.
            p2Energy = 80f;
            p2NumbersOfCards = 1;
            GameManager.instance.matchFormat = GameManager.instance.gameData.tournament.matchFormat;
            chatBttn.gameObject.SetActive(false);
        }
        else
        {

            // In a legend match, only the client that calculates takes the opponent's energy from
            // the legend coach snapshot. That opponent gets the same -0.25 drain as the career
            // opponent.
            if ((MultiplayerManager.instance.isLegendMatch) && MultiplayerManager.instance.amITheOneToCalculate)
            {
                p2Energy = MultiplayerManager.instance.snapLegendTennisCoach.energy;
                p2SpeedEnergyDrain = -0.25f;
            }

            // The entry fee is charged once. It is zeroed right after being deducted, so calling
            // this method again for the same match does not charge twice. The new cash is shown
            // and saved at once.
            if (MultiplayerManager.instance.entryFee > 0)
            {
                GameManager.instance.gameData.cash = GameManager.instance.gameData.cash - MultiplayerManager.instance.entryFee;
                MultiplayerManager.instance.entryFee = 0;
                EventController.instance.UpdateGoldCash();
                GameManager.instance.SaveGameData();
            }

            // The local bonuses are applied to this side and then sent to the other client through
            // the three calls below, so both clients use the same values for this player.
            ActiveTacticController.instance.p1BonnusEffect = EventController.instance.BonusEffect();
            p1FinalSetBonus = EventController.instance.BonusFinalSet();
            p1TiebreakBonus = EventController.instance.BonusTieBreak();
            MultiplayerManager.instance.CallSendBonusEffect(EventController.instance.BonusEffect());
            MultiplayerManager.instance.CallRpcSendBonusFinalSet(EventController.instance.BonusFinalSet());
            MultiplayerManager.instance.CallRpcSendbonusTieBreak(EventController.instance.BonusTieBreak());



            // The one-on-one modes fill child 0 of both sides from the multiplayer player records.
            // The flag sprite is indexed directly by the stored country value, and each side's
            // experience target is that player's tennis level.
            if (MultiplayerManager.instance.is1vs1 || MultiplayerManager.instance.isTournament || MultiplayerManager.instance.isFriendly1vs1)
            {
                p1NameScoreBoard.transform.GetChild(0).gameObject.SetActive(true);
                p1NameStats.transform.GetChild(0).gameObject.SetActive(true);
                p1NameScoreBoard.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = MultiplayerManager.instance.p1.name;
                p1NameStats.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = MultiplayerManager.instance.p1.name;
                p1NameScoreBoard.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.p1.country];
                p1NameStats.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.p1.country];

                p2NameScoreBoard.transform.GetChild(0).gameObject.SetActive(true);
                p2NameStats.transform.GetChild(0).gameObject.SetActive(true);
                p2NameScoreBoard.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = MultiplayerManager.instance.p2.name;
                p2NameStats.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = MultiplayerManager.instance.p2.name;
                p2NameScoreBoard.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.p2.country];
                p2NameStats.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.p2.country];

                p1ExperienceLevelValue = MultiplayerManager.instance.p1.tennisLevel;
                p2ExperienceLevelValue = MultiplayerManager.instance.p2.tennisLevel;
            }

            // A legend match shows the club on the player's clan plate and the legend coach,
            // marked "(Coach)", on the opponent's child 0. If a one-on-one flag is also set, these
            // lines overwrite the opponent name and flag written above.
            if (MultiplayerManager.instance.isLegendMatch)
            {
                p1NameScoreBoard.transform.GetChild(2).gameObject.SetActive(true);
                p1NameScoreBoard.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.club.name + "(Clan)";
                p1NameScoreBoard.transform.GetChild(2).GetChild(0).GetComponent<Image>().sprite = Generation.instance.clubSprites[GameManager.instance.gameData.club.avatar];

                p2NameScoreBoard.transform.GetChild(0).gameObject.SetActive(true);
                p2NameScoreBoard.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = Generation.instance.staffs[GameManager.instance.gameData.legendCoach.indx].name + "(Coach)";
                p2NameScoreBoard.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Generation.SpriteCountry(Generation.instance.staffs[GameManager.instance.gameData.legendCoach.indx].country);

            }


            // Team matches show both clubs. The player's own club comes from gameData, while the
            // rival club's name and logo come from the multiplayer club records.
            if (MultiplayerManager.instance.isTeamMatch)
            {

                p1NameScoreBoard.transform.GetChild(2).gameObject.SetActive(true);
                p1NameScoreBoard.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.club.name + "(Clan)";
                p1NameScoreBoard.transform.GetChild(2).GetChild(0).GetComponent<Image>().sprite = Generation.instance.clubSprites[GameManager.instance.gameData.club.avatar];
                // When this client is on team 1 the rival club is c2; otherwise it is c1. This
                // keeps the player's own side on the left.
                if (MultiplayerManager.instance.team == 1)
                {
                    p2NameScoreBoard.transform.GetChild(2).gameObject.SetActive(true);
                    p2NameScoreBoard.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = MultiplayerManager.instance.c2.n + "(Clan)";
                    p2NameScoreBoard.transform.GetChild(2).GetChild(0).GetComponent<Image>().sprite = Generation.instance.clubSprites[MultiplayerManager.instance.c2.av]; // club logo
                }
                else
                {
                    p2NameScoreBoard.transform.GetChild(2).gameObject.SetActive(true);
                    p2NameScoreBoard.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = MultiplayerManager.instance.c1.n + "(Clan)";
                    p2NameScoreBoard.transform.GetChild(2).GetChild(0).GetComponent<Image>().sprite = Generation.instance.clubSprites[MultiplayerManager.instance.c1.av];
                }
            }


            // Doubles fill child 1 with two short names per side: p1 and p2 on the player's side,
            // p3 and p4 on the opponent's. Each side's experience target is the sum of its two
            // players' levels, e.g. 300 + 400 gives 700.
            if (MultiplayerManager.instance.is2vs2 || MultiplayerManager.instance.isTournament2vs2)
            {
                p1NameScoreBoard.transform.GetChild(1).gameObject.SetActive(true);
                p1NameStats.transform.GetChild(1).gameObject.SetActive(true);
                p1NameScoreBoard.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = EventController.instance.FormatShortName(MultiplayerManager.instance.p1.name);
                p1NameStats.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = EventController.instance.FormatShortName(MultiplayerManager.instance.p1.name);
                p1NameScoreBoard.transform.GetChild(1).GetChild(3).GetComponent<Text>().text = EventController.instance.FormatShortName(MultiplayerManager.instance.p2.name);
                p1NameStats.transform.GetChild(1).GetChild(3).GetComponent<Text>().text = EventController.instance.FormatShortName(MultiplayerManager.instance.p2.name);
                p1NameScoreBoard.transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.p1.country];
                p1NameStats.transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.p1.country];
                p1NameScoreBoard.transform.GetChild(1).GetChild(2).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.p2.country];
                p1NameStats.transform.GetChild(1).GetChild(2).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.p2.country];

                p2NameScoreBoard.transform.GetChild(1).gameObject.SetActive(true);
                p2NameStats.transform.GetChild(1).gameObject.SetActive(true);
                p2NameScoreBoard.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = EventController.instance.FormatShortName(MultiplayerManager.instance.p3.name);
                p2NameStats.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = EventController.instance.FormatShortName(MultiplayerManager.instance.p3.name);
                p2NameScoreBoard.transform.GetChild(1).GetChild(3).GetComponent<Text>().text = EventController.instance.FormatShortName(MultiplayerManager.instance.p4.name);
                p2NameStats.transform.GetChild(1).GetChild(3).GetComponent<Text>().text = EventController.instance.FormatShortName(MultiplayerManager.instance.p4.name);
                p2NameScoreBoard.transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.p3.country];
                p2NameStats.transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.p3.country];
                p2NameScoreBoard.transform.GetChild(1).GetChild(2).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.p4.country];
                p2NameStats.transform.GetChild(1).GetChild(2).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.p4.country];


                p1ExperienceLevelValue = (MultiplayerManager.instance.p1.tennisLevel + MultiplayerManager.instance.p2.tennisLevel);
                p2ExperienceLevelValue = (MultiplayerManager.instance.p3.tennisLevel + MultiplayerManager.instance.p4.tennisLevel);
            }
            // The chat button appears only in multiplayer; the career branch hides it.
            chatBttn.gameObject.SetActive(true);
        }

        // The match warms up from here; justStartingBar moves WarmUp on to Playing once the cards
        // are dealt.
        GameManager.instance.gameState = GameState.WarmUp;


        // Break tracking and the match clock start from zero for the new match.
        isJustStarting = false;
        justBreak = false;
        countBreaks = 0;
        timeClock = 0f;

        p1Point = 0;
        p2Point = 0;

        // Play starts in set 1. Game scores are cleared for all seven possible sets, and the set
        // counters are cleared below.
        currentSet = 1;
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

        // Tiebreak scores exist for five sets, while game scores exist for seven sets.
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

        // No set starts in a tiebreak. Each per-set flag and the global isOnTieBreak flag are
        // cleared so a tiebreak from a previous match cannot carry over.
        isOnTieBreak = false;
        isSet1Tie = false;
        isSet2Tie = false;
        isSet3Tie = false;
        isSet4Tie = false;
        isSet5Tie = false;
        p1Set = 0;
        p2Set = 0;

        // This second UpdateScore redraws the board with the zeroed values. The first call ran
        // before the reset.
        UpdateScore();
        speed1 = 0.1f;
        speed2 = 0.2f;
        speed3 = 0.4f;
    }


    /// <summary>
    /// Converts a point count within a game to its tennis display: 0→"0", 1→"15", 2→"30", 3→"40",
    /// 4→"A" for advantage. Any other value, including negatives, shows "0".
    /// </summary>
    private string PointFormat(int j)
    {
        if (j == 0)
        {
            return "0";
        }
        if (j == 1)
        {
            return "15";
        }
        if (j == 2)
        {
            return "30";
        }
        if (j == 3)
        {
            return "40";
        }
        if (j == 4)
        {
            return "A";//advantage
        }
        return "0";
    }


    /// <summary>
    /// Each side has three overlapping bars (green, blue, red), sized on the x axis as a fraction
    /// of maxRatingInGame. The running value moves toward the target value, and the bars show by
    /// how much it is above or below that target.
    /// </summary>
    private void UpdateBarExperience()
    {
        // While the match is just starting, all three bars show the running value, so the gap
        // colours are not visible yet.
        if (isJustStarting)
        {
            // update bar experience level
            p1ExperienceLevelGreen.transform.localScale = new Vector3((p1ExperienceLevelValueRunning / maxRatingInGame), 1, 1);
            p1ExperienceLevelBlue.transform.localScale = new Vector3((p1ExperienceLevelValueRunning / maxRatingInGame), 1, 1);
            p1ExperienceLevelRed.transform.localScale = new Vector3((p1ExperienceLevelValueRunning / maxRatingInGame), 1, 1);
            p2ExperienceLevelGreen.transform.localScale = new Vector3((p2ExperienceLevelValueRunning / maxRatingInGame), 1, 1);
            p2ExperienceLevelBlue.transform.localScale = new Vector3((p2ExperienceLevelValueRunning / maxRatingInGame), 1, 1);
            p2ExperienceLevelRed.transform.localScale = new Vector3((p2ExperienceLevelValueRunning / maxRatingInGame), 1, 1);
        }
        else
        {

            if (GameManager.instance.gameMode == GameMode.MyCareer)
            {
                // With a near-zero maximum the fractions would explode, so every bar is collapsed
                // to zero width and drawing stops.
                if (maxRatingInGame <= 0.1)
                {
                    // update bar experience level
                    p1ExperienceLevelGreen.transform.localScale = new Vector3((0), 1, 1);
                    p1ExperienceLevelBlue.transform.localScale = new Vector3((0), 1, 1);
                    p1ExperienceLevelRed.transform.localScale = new Vector3((0), 1, 1);
                    p2ExperienceLevelGreen.transform.localScale = new Vector3((0), 1, 1);
                    p2ExperienceLevelBlue.transform.localScale = new Vector3((0), 1, 1);
                    p2ExperienceLevelRed.transform.localScale = new Vector3((0), 1, 1);
                    return;
                }

                // When running is above the target, green shows the running value and blue and red
                // show the target, so the green overshoot is visible. For example, with max 1000,
                // target 600 and running 700, green is 0.7 and blue and red are 0.6.
                if (p1ExperienceLevelValueRunning > p1ExperienceLevelValue)
                {
                    p1ExperienceLevelGreen.transform.localScale = new Vector3((p1ExperienceLevelValueRunning / maxRatingInGame), 1, 1);
                    p1ExperienceLevelBlue.transform.localScale = new Vector3((p1ExperienceLevelValue / maxRatingInGame), 1, 1);
                    p1ExperienceLevelRed.transform.localScale = new Vector3((p1ExperienceLevelValue / maxRatingInGame), 1, 1);
                }
                else
                {
                    // When running is at or below the target, green and red show the target and
                    // blue shows the running value. For example, with max 1000, target 600 and
                    // running 500, green is 0.6, blue 0.5 and red 0.6.
                    p1ExperienceLevelGreen.transform.localScale = new Vector3((p1ExperienceLevelValue / maxRatingInGame), 1, 1);
                    p1ExperienceLevelBlue.transform.localScale = new Vector3((p1ExperienceLevelValueRunning / maxRatingInGame), 1, 1);
                    p1ExperienceLevelRed.transform.localScale = new Vector3((p1ExperienceLevelValue / maxRatingInGame), 1, 1);
                }
                if (p2ExperienceLevelValueRunning > p2ExperienceLevelValue)
                {
                    p2ExperienceLevelGreen.transform.localScale = new Vector3((p2ExperienceLevelValueRunning / maxRatingInGame), 1, 1);
                    p2ExperienceLevelBlue.transform.localScale = new Vector3((p2ExperienceLevelValue / maxRatingInGame), 1, 1);
                    p2ExperienceLevelRed.transform.localScale = new Vector3((p2ExperienceLevelValue / maxRatingInGame), 1, 1);
                }
                else
                {
                    p2ExperienceLevelGreen.transform.localScale = new Vector3((p2ExperienceLevelValue / maxRatingInGame), 1, 1);
                    p2ExperienceLevelBlue.transform.localScale = new Vector3((p2ExperienceLevelValueRunning / maxRatingInGame), 1, 1);
                    p2ExperienceLevelRed.transform.localScale = new Vector3((p2ExperienceLevelValue / maxRatingInGame), 1, 1);
                }
            }
            else
            {
                //**********   multiplayer updating experience bar

                if (MultiplayerManager.instance.team == 1)
                {
                    // In multiplayer the targets are refreshed on every call from the team totals.
                    // They are swapped for team 2 so that p1 always means this client's own team.
                    p1ExperienceLevelValue = (MultiplayerManager.instance.team1TotalTennisLevel);
                    p2ExperienceLevelValue = (MultiplayerManager.instance.team2TotalTennisLevel);
                }
                else
                {
                    p1ExperienceLevelValue = (MultiplayerManager.instance.team2TotalTennisLevel);
                    p2ExperienceLevelValue = (MultiplayerManager.instance.team1TotalTennisLevel);
                }

                // This is the same near-zero guard as in career mode, applied after the targets
                // are refreshed.
                if (maxRatingInGame <= 0.1)
                {
                    // update bar experience level
                    p1ExperienceLevelGreen.transform.localScale = new Vector3((0), 1, 1);
                    p1ExperienceLevelBlue.transform.localScale = new Vector3((0), 1, 1);
                    p1ExperienceLevelRed.transform.localScale = new Vector3((0), 1, 1);
                    p2ExperienceLevelGreen.transform.localScale = new Vector3((0), 1, 1);
                    p2ExperienceLevelBlue.transform.localScale = new Vector3((0), 1, 1);
                    p2ExperienceLevelRed.transform.localScale = new Vector3((0), 1, 1);
                    return;
                }

                // These are the same overshoot and shortfall rules as in career mode, applied to
                // the team-based targets.
                if (p1ExperienceLevelValueRunning > p1ExperienceLevelValue)
                {
                    p1ExperienceLevelGreen.transform.localScale = new Vector3((p1ExperienceLevelValueRunning / maxRatingInGame), 1, 1);
                    p1ExperienceLevelBlue.transform.localScale = new Vector3((p1ExperienceLevelValue / maxRatingInGame), 1, 1);
                    p1ExperienceLevelRed.transform.localScale = new Vector3((p1ExperienceLevelValue / maxRatingInGame), 1, 1);
                }
                else
                {
                    p1ExperienceLevelGreen.transform.localScale = new Vector3((p1ExperienceLevelValue / maxRatingInGame), 1, 1);
                    p1ExperienceLevelBlue.transform.localScale = new Vector3((p1ExperienceLevelValueRunning / maxRatingInGame), 1, 1);
                    p1ExperienceLevelRed.transform.localScale = new Vector3((p1ExperienceLevelValue / maxRatingInGame), 1, 1);
                }
                if (p2ExperienceLevelValueRunning > p2ExperienceLevelValue)
                {
                    p2ExperienceLevelGreen.transform.localScale = new Vector3((p2ExperienceLevelValueRunning / maxRatingInGame), 1, 1);
                    p2ExperienceLevelBlue.transform.localScale = new Vector3((p2ExperienceLevelValue / maxRatingInGame), 1, 1);
                    p2ExperienceLevelRed.transform.localScale = new Vector3((p2ExperienceLevelValue / maxRatingInGame), 1, 1);
                }
                else
                {
                    p2ExperienceLevelGreen.transform.localScale = new Vector3((p2ExperienceLevelValue / maxRatingInGame), 1, 1);
                    p2ExperienceLevelBlue.transform.localScale = new Vector3((p2ExperienceLevelValueRunning / maxRatingInGame), 1, 1);
                    p2ExperienceLevelRed.transform.localScale = new Vector3((p2ExperienceLevelValue / maxRatingInGame), 1, 1);
                }


            }
        }
    }

    /// <summary>
    /// Flashes the set-score animation for the side that won a game. i is the winning side (1 is
    /// the player, any other value is the opponent) and cur is the current set, 1 to 5. Run it as a
    /// coroutine, because it waits one second before hiding the animations.
    /// </summary>
    public IEnumerator WonGameCo(int i, int cur)
    {
        if (i == 1)
        {
            // Only the calculating client forwards the event. The side number it sends is mirrored
            // (2 when side 1 won), so the receiving client animates the same winner from its own
            // point of view.
            if (GameManager.instance.gameMode == GameMode.Multiplayer && MultiplayerManager.instance.amITheOneToCalculate)
            {
                MultiplayerManager.instance.CallRpcGameWonCo(2, cur);
            }
            // A set number outside 1 to 5 shows no animation, but the one-second wait still
            // happens.
            if (cur == 1)
            {
                p1s1ani.gameObject.SetActive(true);
            }
            else if (cur == 2)
            {
                p1s2ani.gameObject.SetActive(true);
            }
            else if (cur == 3)
            {
                p1s3ani.gameObject.SetActive(true);
            }
            else if (cur == 4)
            {
                p1s4ani.gameObject.SetActive(true);
            }
            else if (cur == 5)
            {
                p1s5ani.gameObject.SetActive(true);
            }
            // After one second every set animation of this side is hidden, not only the one that
            // was shown.
            yield return new WaitForSeconds(1);
            p1s5ani.gameObject.SetActive(false);
            p1s4ani.gameObject.SetActive(false);
            p1s3ani.gameObject.SetActive(false);
            p1s2ani.gameObject.SetActive(false);
            p1s1ani.gameObject.SetActive(false);
        }
        else
        {
            if (GameManager.instance.gameMode == GameMode.Multiplayer && MultiplayerManager.instance.amITheOneToCalculate)
            {
                MultiplayerManager.instance.CallRpcGameWonCo(1, cur);
            }

            if (cur == 1)
            {
                p2s1ani.gameObject.SetActive(true);
            }
            else if (cur == 2)
            {
                p2s2ani.gameObject.SetActive(true);
            }
            else if (cur == 3)
            {
                p2s3ani.gameObject.SetActive(true);
            }
            else if (cur == 4)
            {
                p2s4ani.gameObject.SetActive(true);
            }
            else if (cur == 5)
            {
                p2s5ani.gameObject.SetActive(true);
            }
            yield return new WaitForSeconds(1);
            p2s5ani.gameObject.SetActive(false);
            p2s4ani.gameObject.SetActive(false);
            p2s3ani.gameObject.SetActive(false);
            p2s2ani.gameObject.SetActive(false);
            p2s1ani.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// The rating used in career mode is the running experience value divided by 10, e.g. 700
    /// becomes 70. Every other mode returns a fixed 250.
    /// </summary>
    public float T1Rating()
    {
        if (GameManager.instance.gameMode == GameMode.MyCareer)
        {
            return (p1ExperienceLevelValueRunning / 10);
        }
        else return (250);
    }
    /// <summary>
    /// The opponent's counterpart to T1Rating: in career mode its running value divided by 10,
    /// otherwise a fixed 250.
    /// </summary>
    public float T2Rating()
    {
        if (GameManager.instance.gameMode == GameMode.MyCareer)
        {
            return (p2ExperienceLevelValueRunning / 10);
        }
        else return (250);
    }
    /// <summary>
    /// Practise level 0 in career mode, and 0 in any other mode.
    /// </summary>
    public float T1ACE()
    {
        if (GameManager.instance.gameMode == GameMode.MyCareer)
        {
            return (GameManager.instance.gameData.levelPractise[0]);
        }
        else return (0);
    }
    /// <summary>
    /// Practise level 1 in career mode, and 0 in any other mode.
    /// </summary>
    public float T1SERVE()
    {
        if (GameManager.instance.gameMode == GameMode.MyCareer)
        {
            return (GameManager.instance.gameData.levelPractise[1]);
        }
        else return (0);
    }

}
