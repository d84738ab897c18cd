/*
 * Holds one player's whole saved profile as a single serializable object. Most arrays and nested
 * objects are created by Init rather than by field initialisers, so a new instance has null arrays
 * until Init runs. Init builds the default profile: it calls RandomName for a 20-character ID and
 * then prefixes nrDatabase to it. It also reads GameManager.instance, so that instance must exist
 * first. Init resets only the fields it assigns; the others keep whatever values they already
 * held. MessageClubFormat and MissionMenu are small serializable records that the profile stores
 * in its lists and mission fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;
using System.Diagnostics;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;


/// <summary>
/// Many array fields here are parallel tables indexed by the same slot number (for example the 18
/// gym slots or the staff slots), so changing one array's size in Init usually means changing its
/// loops and partner arrays too.
/// </summary>
[Serializable]
public class GameData
{
    public Name myName;
    public string myNickName;
    public Country myCountry;
    public int myAge;
    public int myPoint;
    public int myAvatar;
    public float myTennisLevel;

    public float energy;//of player
    public int cash; //of player
    public int globalRank; //of player
    public int myRank;
    public int currentExp;
    public int expLevel;
    public int gold;
    public AvatarInfo avatar;
    public long previousLoginTime; //of player
    public int[] levelPractise; //from gym
    public bool[] isInTheProcessTraining;//from gym
    public long[] previousLoginTrain;//from gym
    public double[] remainingTrainingTime;//from gym
    public int[] staff;

    public bool[] isOnNegotiating;//market of staff
    public int[] remainingNegotiatingTime;//market
    public int[] remainingContractWeek;//market
    public bool[] isHiredStaff;//market of staff

    public bool[] unlockedEquippedTactic;
    public int[] equippedTacticIndex;
    public int[] tmpEquippedTacticIndex;

    public bool[] unlockedTactic;
    public bool[] unlockedPowerItem;
    public int[] amountOfTactic;
    public int[] accessories;
    public int week;
    public int season; //index from 1-> 99

    public bool[] unlockedAvatar;

    public Player[] players;

    public int[][] participantsOfRounds;

    public double[] remainingBagBuyingTime;

    public int myPositionStartingInTournament;
    public int totalRoundTournament;
    public int currentRoundTournament;
    public Tournament tournament;
    public MatchResult[] matches;

    public float[] tmpTennisLevelPlayers;

    public bool[] justUnlockTactics;
    public bool[] showedNewTactics;
    public int[] totalTrainTypeSpeedIncreased;

    public int[] falcilitiesLevel;
    public int[] totalNegotiatingIncreased;

    public int[] materialAmount;
    public int[] craftAmount;

    public int tournamentRoundResult;
    public TournamentIcon tournamentIconInfo;

    public int[] seasonOfWeekToUnlock;

    public WeekResult weekResult;

    /// <summary>
    /// Indexed by season number: Init allocates 100 slots and fills only 1 through 99, leaving slot
    /// 0 null, so loops over it must start at 1.
    /// </summary>
    public Season[] seasons;

    public int mmr;

    public int maxEnergy;
    public int energyBottle;

    public bool longtermCoachShop;
    public bool sportAgencyShop;
    public bool dailyTacticShop;
    /// <summary>
    /// These field defaults apply only to a freshly constructed object; Init then replaces them
    /// with Defender and Right.
    /// </summary>
    public PlayingStyle playingStyle = PlayingStyle.None;
    public MainHand mainHand = MainHand.None;

    public int[] challengesLevel;
    public bool[] waitToCollectChallenge;
    public bool[] deactiveChallenge;

    [Serializable]
    public class Challenge
    {
        public TimeToMakeHistory timeToMakeHistory;
        public NoTimeToWait noTimeToWait;
        public RoadToTheTop roadToTheTop;
        public MasterTactician masterTactician;
        public GreatServe greatServe;
        public Tennisator tennisator;
        public Unbreakable unbreakable;
        public TieBreakWon tieBreakWon;
        public AllRoundPlayer allRoundPlayer;
        public KingOfClay kingOfClay;
        public KingOfGrass kingOfGrass;
        public KingOfAmerica kingOfAmerica;
        public KingOfAustralia kingOfAustralia;
        public RiseAllTechinical riseAllTechinical;
        public RiseAllPhysical riseAllPhysical;
        public RiseAllMental riseAllMental;
        public RiseAllSkills riseAllSkills;
        public BecomeWorldNumberOne BecomeWorldNumberOne;
        public PowerfulOneStar powerfulOneStar;
        public PowerfulTwoStar powerfulTwoStar;
        public PowerfulThreeStar powerfulThreeStar;
        public PowerfulFourStar powerfulFourStar;
        public PowerfulFiveStar powerfulFiveStar;
        public PowerfulSixStar powerfulSixStar;
        /// <summary>
        /// Creates all 24 challenge records up front, so Init and other callers can write their
        /// fields directly without null checks.
        /// </summary>
        public Challenge()
        {
            timeToMakeHistory = new TimeToMakeHistory();
            noTimeToWait = new NoTimeToWait();
            roadToTheTop = new RoadToTheTop();
            masterTactician = new MasterTactician();
            greatServe = new GreatServe();
            tennisator = new Tennisator();
            unbreakable = new Unbreakable();
            tieBreakWon = new TieBreakWon();
            allRoundPlayer = new AllRoundPlayer();
            kingOfClay = new KingOfClay();
            kingOfGrass = new KingOfGrass();
            kingOfAmerica = new KingOfAmerica();
            kingOfAustralia = new KingOfAustralia();
            riseAllTechinical = new RiseAllTechinical();
            riseAllPhysical = new RiseAllPhysical();
            riseAllMental = new RiseAllMental();
            riseAllSkills = new RiseAllSkills();
            BecomeWorldNumberOne = new BecomeWorldNumberOne();
            powerfulOneStar = new PowerfulOneStar();
            powerfulTwoStar = new PowerfulTwoStar();
            powerfulThreeStar = new PowerfulThreeStar();
            powerfulFourStar = new PowerfulFourStar();
            powerfulFiveStar = new PowerfulFiveStar();
            powerfulSixStar = new PowerfulSixStar();
        }
    }

    public Challenge challenge;

    public int[][] previousWinner;

    public int[] pointAward;

    public bool isFirstMatch;
    public bool[][] sawTrain;
    public bool[] sawStaff;

    public int id1;
    public int id2;
    public int opponent;
    public int celebratingGamesRemaining;

    public int[] deskTactics;
    public int[] powerItems;
    public bool LoggedWithFacebook;
    public string gameID;
    public string facebookID;
    public string facebookAvatarJson;
    public string facebookName;

    public LinkedList<ResultMatchMultiplayer> multiplayerMatches;
    public string nrDatabase;
    public int highestMMR;

    public List<TournamentIcon> titleWin;

    public int totalWinPrizeTournament;
    public int totalWinPrizeMMR;

    public List<string> friendList;

    public bool joinedClubs;
    public string clubName;
    public float bonusFinalSet;
    public float bonusTiebreak;
    public float bonusEffectTactic;

    public float bonusMatch;
    public int clubCountry;
    public int clubTL;
    public Club club;
    public LegendTennisCoach legendCoach;
    public RoleClub role;
    public string timeJoinedClub;

    /// <summary>
    /// Init creates a Boost and sets four counters to zero; drainEnergySpeedReduction keeps its
    /// default of zero.
    /// </summary>
    [Serializable]
    public class Boost
    {
        public int matchRevenueBoost;
        public int sponsorBoost;
        public int recoveryEnergySpeedBoost;
        public int trainingSpeedReduction;
        public int drainEnergySpeedReduction;
    }
    public Boost personalStadium;

    public bool isVip;
    public bool isMale;

    public string timeBecameVip;
    public double timeLeftVip;

    public int typeMultiplayer;

    public League league;
    public int lastLeagueIndx;
    public int totalWinning;
    public int weeklyTotalWinning;
    public int lastWeekTotalWinning;
    public int clubTotalWinningValue;
    public ClubTotalWinDetail clubTotalWinning;

    public List<Vector5int> rankWeeks;

    public List<Vector3TrophiesInfo> trophyMatches;

    public List<MessageMatch> matchesClub;

    public List<SimpleInfo> bloPlayers;
    public Statistic careerStats, allArenaStats, arenaSingleStats, arenaDoubleStats, arenaClubWStats, arenaTennisCoachStats;
    public List<PrivateMessage> companyMsgs;



    [Serializable]
    public class Deal
    {
        public GameManager.PackageDeal whichPackage;
        public int[] sts;
        public float waitTime = -1;
        public float[] timeRemaining;
        public float[] dealTime;

        /// <summary>
        /// Each array is sized to the number of PackageDeal values and indexed by casting the enum
        /// to int, which assumes the values run from 0 upward without gaps. Each listed package
        /// gets the same duration, in seconds, for both its full length and its remaining time; for
        /// example Atp250 gets 15 * 3600 = 54000. Any package not listed keeps 0.
        /// </summary>
        public Deal()
        {
            sts = new int[Enum.GetValues(typeof(GameManager.PackageDeal)).Length];
            dealTime = new float[Enum.GetValues(typeof(GameManager.PackageDeal)).Length];
            timeRemaining = new float[Enum.GetValues(typeof(GameManager.PackageDeal)).Length];
            whichPackage = GameManager.PackageDeal.Atp250;
            timeRemaining[(int)GameManager.PackageDeal.Atp250] = dealTime[(int)GameManager.PackageDeal.Atp250] =  15 * 3600;
            timeRemaining[(int)GameManager.PackageDeal.Atp500] = dealTime[(int)GameManager.PackageDeal.Atp500] =  48 * 3600;
            timeRemaining[(int)GameManager.PackageDeal.Atp1000] = dealTime[(int)GameManager.PackageDeal.Atp1000] =  24 * 3600;
            timeRemaining[(int)GameManager.PackageDeal.GrandSlam] = dealTime[(int)GameManager.PackageDeal.GrandSlam] =  27 * 3600;
            timeRemaining[(int)GameManager.PackageDeal.Olympic] = dealTime[(int)GameManager.PackageDeal.Olympic] =  34 * 3600;
            timeRemaining[(int)GameManager.PackageDeal.StarterPack] = dealTime[(int)GameManager.PackageDeal.StarterPack] =  48 * 3600;
        }
    }

    public Deal deal;

    [Serializable]
    public class FreeReward
    {
        public float timeLengthReward1;
        public float timeLengthRewardRest;
        public int sts1;
        public float remainingTime1;
        public float remainingTime2;
        public int sts2;
        public int sts3;
        public int sts4;

        /// <summary>
        /// All four sts flags start at 1.
        /// </summary>
        public FreeReward()
        {
            sts1 = 1;
            sts2 = 1;
            sts3 = 1;
            sts4 = 1;
            remainingTime1 = timeLengthReward1;
            remainingTime2 = timeLengthRewardRest;
            // The first reward period is 2 hours (7200 seconds) and each later one is 24 hours
            // (86400 seconds).
            timeLengthReward1 = 2 * 60 * 60; //sec
            timeLengthRewardRest = 24 * 60 * 60; //sec
        }
    }

    public FreeReward freeReward;

    public MissionMenu missionllTour;
    public MissionMenu missionPvP;
    public MissionMenu missionClubWar;
    public MissionMenu missionLegendCoach;

    public int nrDesk;
    public int[] desk1, desk2, desk3;


    public bool popUpTrain;

    public int chatRoom;

    public bool isInChatClub;

    public List<PrivateMessage> privateMessages;

    public bool hideStats;
    public bool isTutorial;

    public bool sfx;
    public bool music;

    public bool pushnotification;

    public float remainingTimeRefresh;
    public int matchPvp;
    public int pvpLostStreak;
    public int winStreak;
    public int pvpWinStreak;
    public int bestWinStreak;
    public int missonsCompleted;

    public bool enableChat = true;
    public string today = "";

    /// <summary>
    /// Builds a 20-character string of mixed letters and digits, which Init uses as the base of
    /// gameID.
    /// </summary>
    public string RandomName()
    {
        string name = "";
        
        // Casting the 64-bit file time to int keeps only its low 32 bits. The extra random offset
        // keeps two calls made in the same tick from starting at the same seed.
        Random.seed = ((int)DateTime.UtcNow.ToFileTimeUtc()) + Random.Range(1, 19999999);        
        Debug.Log(DateTime.UtcNow.ToFileTimeUtc() + " ; " + ((int)DateTime.UtcNow.ToFileTimeUtc()));
        // The seed is bumped before every draw, so each draw comes from a fresh seed rather than
        // from one continuing sequence.
        for (int i = 0; i < 20; i++)
        {
            Random.seed++;
            // About 33% of characters are uppercase. The remaining 67% split evenly, so lowercase
            // letters and digits each come out at roughly 33.5%.
            if (Random.Range(0.0f, 1.0f) < 0.33f)
            {
                Random.seed++;
                // Unity's integer Range excludes its upper bound, so 65..90 gives 'A' to 'Z'.
                // Likewise 97..122 below gives 'a' to 'z', and 0..9 gives one digit.
                int ch = Random.Range(65, 91);

                name += "" + (char)ch;
            }
            else
            {
                Random.seed++;
                if (Random.Range(0.0f, 1.0f) < 0.5f)
                {
                    Random.seed++;
                    int ch = Random.Range(97, 123);
                    name += "" + (char)ch;
                }
                else
                {
                    Random.seed++;
                    name += "" + Random.Range(0, 10);
                }
            }
        }

        return name;
    }

    public int title;

    /// <summary>
    /// Resets this object to a new player's starting profile. Because it overwrites arrays and
    /// lists wholesale, calling it on a loaded profile discards that data. Fields it does not
    /// assign, such as the reward flags and win streaks, are left as they were.
    /// </summary>
    public void Init()
    {
        // Unlike the other fields, title is incremented rather than reset, so it counts how many
        // times Init has run on this instance.
        title++;
        vote5Star = false;
        chatPressed = false;
        openedChampionLeague = false;
        dragCard = dragPowerItem = 2;
        previousCoach = -1;
        totalMsg = new LinkedList<MessageClubFormat>();
        initNrChatClub = 0;
        currentTotalMsg = 0;
        lastedWin = new TournamentIcon(-1, -1, TournamentType.Rookie) { i = -1 };
        isMale = true;
        popUpTrain = true;
        languageChat = 0;
        roomChat = 0;
        boughtStarter = false;
        trainingPass = 3;
        remainFreeUpdateLicense = 2;
        totalWinning =  0;
        lastLeagueIndx =  -1;
        typeMultiplayer =  0;
        league = null;
        // Thirty days in seconds: 30 * 24 * 3600 = 2,592,000.
        timeLeftVip =  30 * 24 * 3600;
        isVip =  false;
        
        personalStadium = new Boost();
        matchPvp = 4;
        mainHand = MainHand.Right;
        playingStyle = PlayingStyle.Defender;
        sfx =  true;
        music =  true;
        pushnotification =  true;
        hideStats =  true;
        desk1 =  new int[10];
        desk2 =  new int[10];
        desk3 =  new int[10];
        cupsWon =  new int[8];
        chatRoom =  0;
        isInChatClub = false;
        missionllTour = new MissionMenu();
        missionPvP = new MissionMenu();
        missionClubWar = new MissionMenu();
        missionLegendCoach = new MissionMenu();

        missionllTour.numberMatches = 50;
        missionPvP.numberMatches = 50;
        missionClubWar.numberMatches = 5;
        missionLegendCoach.numberMatches = 10;

        personalStadium.matchRevenueBoost = 0;
        personalStadium.sponsorBoost = 0;
        personalStadium.recoveryEnergySpeedBoost = 0;
        personalStadium.trainingSpeedReduction = 0;
        deal = new Deal();
        freeReward = new FreeReward();
        careerStats = new Statistic();
        allArenaStats = new Statistic();
        arenaDoubleStats = new Statistic();
        arenaSingleStats = new Statistic();
        arenaTennisCoachStats = new Statistic();
        arenaClubWStats = new Statistic();
        bloPlayers = new List<SimpleInfo>();
        matchesClub = new List<MessageMatch>();
        trophyMatches = new List<Vector3TrophiesInfo>();
        matchesClub.Clear();
        clubName = "";
        myNickName = "";

        // These arrays get one slot more than ChallengeType has values, so an index equal to the
        // value count stays in range.
        challengesLevel = new int[Enum.GetValues(typeof(ChallengeType)).Length + 1];
        waitToCollectChallenge = new bool[Enum.GetValues(typeof(ChallengeType)).Length + 1];
        deactiveChallenge = new bool[Enum.GetValues(typeof(ChallengeType)).Length + 1];
        multiplayerMatches = new LinkedList<ResultMatchMultiplayer>();
        // The 18 rows match the 18 gym slots used by the training arrays below, and each row holds
        // 27 flags.
        sawTrain = new bool[18][];
        sawStaff = new bool[100];

        // Integer Range excludes the maximum, so each id falls in 100000..9999999 and has 6 or 7
        // digits.
        id1 = Random.Range(100000, 10000000);
        id2 = Random.Range(100000, 10000000);

        // gameID receives its "A" prefix from nrDatabase further down, so its final length is 21.
        gameID = RandomName();

        for (int i = 0; i < 18; i++)
        {
            sawTrain[i] = new bool[27];
            for (int j = 0; j < 27; j++)
            {
                sawTrain[i][j] = false;
            }
        }

        avatar = new AvatarInfo();
        avatar.SetDefaultMale();
        avatar.h = 0;

        for (int i = 0; i < 100; i++)
        {
            sawStaff[i] = false;
        }

        for (int i = 0; i < challengesLevel.Length; i++)
        {
            challengesLevel[i] = 0;
            waitToCollectChallenge[i] = false;
            deactiveChallenge[i] = false;
        }

        isFirstMatch = true;

        challenge = new Challenge();
        challenge.timeToMakeHistory.numberWinOfficialMatches = 0;
        challenge.noTimeToWait.machchesWinInStraightSet = 0;
        challenge.roadToTheTop.rankRequired = 1000;
        challenge.greatServe.fastestServe = 0;
        challenge.powerfulOneStar.number = 4;

        myName = new Name();
        myName.firstName = "Player";
        // This gives 99999..999998, so the default last name has 5 or 6 digits.
        int tmp = Random.Range(99999, 999999);
        myName.lastName = tmp.ToString();
        myNickName = "";
        // Picks a country value from 5 to 179, which assumes the Country enum covers that range.
        myCountry = (Country)Random.Range(5, 180);
        myAge = 16;
        myPoint = 0;
        myAvatar = 0;
        myTennisLevel = 250;
        cash = 2000;
        gold = 100;
        expLevel = 1;
        myRank = -1;

        energy = 100;
        mmr = 0;
        celebratingGamesRemaining = 0;
        currentRoundTournament = 0;
        currentExp = 15;

        isInTheProcessTraining = new bool[18];
        remainingTrainingTime = new double[18];
        levelPractise = new int[18];
        previousLoginTrain = new long[18];
        isHiredStaff = new bool[80];
        // Only the first of the four tactic equip slots starts unlocked.
        unlockedEquippedTactic = new bool[] { true, false, false, false };
        tmpEquippedTacticIndex = new int[4];

        unlockedTactic = new bool[400];
        unlockedPowerItem = new bool[150];
        amountOfTactic = new int[100];
        accessories = new int[8];
        unlockedAvatar = new bool[42];
        unlockedAvatar[0] = true;
        staff = new int[6];
        isOnNegotiating = new bool[75];
        remainingNegotiatingTime = new int[80];
        remainingContractWeek = new int[80];

        // Each of the 18 gym slots starts at level 1, idle, with one hour (3600 seconds) of
        // training time.
        for (int i = 0; i < 18; i++)
        {
            isInTheProcessTraining[i] = false;
            levelPractise[i] = 1;
            remainingTrainingTime[i] = 1 * 3600;
        }

        for (int i = 0; i < 6; i++)
        {
            staff[i] = 0;
        }

        // This loop covers the 75 negotiation slots. Entries 75 to 79 of remainingNegotiatingTime
        // therefore stay 0, and entries 75 to 79 of isHiredStaff stay false.
        for (int i = 0; i < 75; i++)
        {
            isOnNegotiating[i] = false;
            remainingNegotiatingTime[i] = 12;
            isHiredStaff[i] = false;
        }

        isOnNegotiating[1] = false;
        isOnNegotiating[2] = false;
        isOnNegotiating[3] = false;

        // Staff slot 1 starts hired with 6 weeks left on the contract.
        remainingContractWeek[1] = 6;
        isHiredStaff[1] = true;
        previousLoginTime = DateTime.UtcNow.ToFileTimeUtc();
        currentExp = 0;

        for (int i = 0; i < unlockedTactic.Length; i++)
        {
            unlockedTactic[i] = false;
        }
        // Tactics 0 to 7 start unlocked, which covers every tactic index the starting desks below
        // refer to (0 to 7).
        for (int i = 0; i < 8; i++)
        {
            unlockedTactic[i] = true;
        }
        // Every accessory slot starts empty (-1) except slot 0, which is filled with item 0.
        for (int i = 0; i < 8; i++)
        {
            accessories[i] = -1;
        }
        accessories[0] = 0;
        for (int i = 0; i < 4; i++)
        {
            unlockedPowerItem[i] = true;
        }

        week = 1;
        season =  1;

        matches = new MatchResult[150];

        tmpTennisLevelPlayers = new float[1007];

        justUnlockTactics = new bool[400];
        showedNewTactics = new bool[400];

        for (int i = 0; i < 400; i++)
        {
            justUnlockTactics[i] = false;
            showedNewTactics[i] = false;
        }

        totalTrainTypeSpeedIncreased = new int[12];
        for (int i = 0; i < 12; i++)
        {
            totalTrainTypeSpeedIncreased[i] = 0;
        }

        falcilitiesLevel = new int[10];
        for (int i = 0; i < 10; i++)
        {
            falcilitiesLevel[i] = 0;
        }

        totalNegotiatingIncreased = new int[6];
        for (int i = 0; i < 6; i++)
        {
            totalNegotiatingIncreased[i] = 0;
        }

        materialAmount = new int[12];
        craftAmount = new int[12];
        for (int i = 0; i < 12; i++)
        {
            materialAmount[i] = 0;
            craftAmount[i] = 0;
        }

        // Indexed by week from 1 to 23, with slot 0 unused. Each week needs season 1 except week
        // 3, which needs season 5, and week 5, which needs season 7.
        seasonOfWeekToUnlock = new int[24];

        for (int i = 1; i <= 23; i++)
        {
            seasonOfWeekToUnlock[i] = 1;
        }

        seasonOfWeekToUnlock[3] = 5;
        seasonOfWeekToUnlock[5] = 7;


        weekResult = new WeekResult(week);

        seasons = new Season[100];

        for (int i = 1; i <= 99; i++)
        {
            seasons[i] = new Season(i);
        }

        remainingBagBuyingTime = new double[7];

        for (int i = 1; i <= 6; i++)
        {
            remainingBagBuyingTime[i] = 0;
        }

        maxEnergy = 0;
        energyBottle = 0;

        longtermCoachShop = false;
        sportAgencyShop = false;
        dailyTacticShop = false;

        pointAward = new int[1000];

        deskTactics = new int[100];
        powerItems = new int[100];

        // Slots 0 to 9 are first marked empty (-1) in each desk and in deskTactics. The next loop
        // then fills slots 0 to 5, so slots 6 to 9 stay -1. Slots 10 to 99 of deskTactics are not
        // touched and stay 0.
        for (int i = 0; i < 10; i++)
        {
            deskTactics[i] = -1;
            desk1[i] = -1;
            desk2[i] = -1;
            desk3[i] = -1;
        }

        nrDesk = 1;

        // The three desks hold consecutive tactic runs offset by one each: desk1 gets 0–5, desk2
        // gets 1–6 and desk3 gets 2–7.
        for (int i = 0; i < 6; i++)
        {
            desk1[i] = i;
            desk2[i] = i + 1;
            desk3[i] = i + 2;
            deskTactics[i] = i;
        }

        // Power item slots 0 to 17 start empty, and slot 0 then receives item 0, one of the four
        // power items unlocked above.
        for (int i = 0; i < 18; i++)
        {
            powerItems[i] = -1;
        }

        powerItems[0] = 0;

        nrDatabase = "A";

        gameID = nrDatabase + gameID;

        titleWin = new List<TournamentIcon>();

        totalWinPrizeMMR = 0;
        totalWinPrizeTournament = 0;
        facebookID = "";

        friendList = new List<string>();

        rankWeeks = new List<Vector5int>();

        // Seeds rankWeeks with one entry, so code reading its first or last element does not find
        // an empty list.
        rankWeeks.Add(new Vector5int(1, 1, 1000, 0, -1));
        privateMessages = new List<PrivateMessage>();
        // Reads the tutorial flag from the GameManager singleton, so Init throws if
        // GameManager.instance is still null.
        isTutorial = GameManager.instance.tutorial;
    }

    void Start()
    {

    }

    void Update()
    {
        
    }

    /// <summary>
    /// Init never resets these reward flags, so they keep their values across re-initialisation; a
    /// new object starts with them false.
    /// </summary>
    public bool gotGlobalRewarded;
    public bool gotLocalRewarded;
    public bool gotAmericaRewared;
    public bool gotAsiaRewarded;
    public bool gotEuropeRewarded;
    public bool gotOceanaRewarded;
    public bool gotAfricaRewarded;

    public bool gotClubGlobalRewarded;
    public bool gotClubLocalRewarded;
    public bool gotClubAmericaRewared;
    public bool gotClubAsiaRewarded;
    public bool gotClubEuropeRewarded;
    public bool gotClubOceanaRewarded;
    public bool gotClubAfricaRewarded;
    public float ratingBonusLegendCoach;
    public int trophiesBonusLegendCoach;
    public ResultLegend resultLegend;

    /// <summary>
    /// Init gives a new profile 2 free license updates and 3 training passes.
    /// </summary>
    public int remainFreeUpdateLicense;
    public int trainingPass;
    public long timeUseTrainingPass;
    public bool boughtStarter;
    public int languageChat;
    public int roomChat;


    public int[] cupsWon;
    public bool[] unlockMtpAvatar;
    public bool[] unlockWtpAvatar;


    public TournamentIcon lastedWin;
    public long timeJoinedGame;
    public int initNrChatClub;

    /// <summary>
    /// Init replaces this with an empty list and sets currentTotalMsg and initNrChatClub to zero.
    /// </summary>
    public LinkedList<MessageClubFormat> totalMsg;
    public int currentTotalMsg;

    public int[] rankInTournament;
    /// <summary>
    /// Init sets both of these to 2.
    /// </summary>
    public int dragCard;
    public int dragPowerItem;

    public int tmpR;

    /// <summary>
    /// Init sets this to -1, the only assigned value in this class.
    /// </summary>
    public int previousCoach;

    public bool openedChampionLeague;

    public bool chatPressed;
    public bool vote5Star;
}


[Serializable]
public class MessageClubFormat {
    public int type;
    public Message message;
    public string key;

    /// <summary>
    /// Stores the three values as given, with no validation; a null message or key is kept as null.
    /// </summary>
    public MessageClubFormat(int type_, Message msg_, string key_) {
        type = type_;
        message = msg_;
        key = key_;
    }
}

[Serializable]
public class MissionMenu
{
    public bool status;
    private float timeWaitRemaining;
    public int numberMatches;
    public int currentWin;
    public float multiply;

    /// <summary>
    /// Defaults the multiplier to 1. Init then sets numberMatches to 50 for the tour and PvP menus,
    /// 5 for club war and 10 for the legend coach menu.
    /// </summary>
    public MissionMenu() {
        multiply = 1;
    }

}
