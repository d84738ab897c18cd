/*
 * Declares the game's content vocabulary as plain enums with no behavior: challenges, crafting
 * materials, countries and continents, staff and trainers, tactics, training, tournaments,
 * surfaces, cards and ranking panels. A member without an explicit value takes its position
 * counting from zero, so inserting or reordering members shifts the value of every later member.
 * EffectType, GameMode and StaffBonusType give extra names to an existing value, so those names
 * are equal rather than distinct.
 */
using System;
using UnityEngine;

public enum ChallengeType
{
    TimeToMakeHistory, RoadToTheTop, MasterTactician, GreatServe, TennisSator, NoTimeToWait, Unbreakable, UnbreakableTop10, SerialBreaker,
    SerialBreakerTop10, TiebreakWon, EarlyBloomer, FutureGOAT, SurpassTheMaster, AllAroundPlayer, KingOfClay, KingOfGrass, KingOfAmerica, 
    KingOfAustrallia, llTour, GrandFinal, Win10MajorTournament, WinMIIFFuture, WinGrandFinal, Qualify5TimeForMTFFinal, Win10CareerTitles, 
    WiningMachine, KeepYourCareerSafe, FriendshipIsImportant, BussinessOfLoyalty, UltimateTeamI, UltimateTeamIII, UltimateTeamV, TeachnicalBeast, 
    PhysicalBeast, MentalBeast, IdealTennisPlayer, TennisStar, DynastyOfChampions, KingOfTheNorth, WinterLegend, ChristmasCollector, 
    DefeatTheGiants, OldiesCollector, AustralianHallOfFame, PowerfulOneStar, PowerfulTwoStar, PowerfulThreeStar, 
    PowerfulFourStar, PowerfulFiveStar, PowerfulSixStar, BecomeWorldNumberOne
}

public enum CraftMaterial
{
    GreyGem, PurpleCrystal, OrangeCrystal, RedCrystal, GreenCrystal, WhiteGem, RedGem,YellowGem, PurpleGem, GreenGem
}

/// <summary>
/// The first six members are regions rather than countries, at values 0 to 5, so the first real
/// country is Afghanistan at value 6.
/// </summary>
public enum Country
{
    International, America, Asian, Europe, Oceania, Africa,
    Afghanistan, Albania, Algeria, Andorra, Angola, AntiguaAndBarbuda, Argentina, Armenia, Aruba, Australia,
    Austria, Azerbaijan, Bahamas, Bahrain, Bangladesh, Barbados, Belarus, Belgium, Belize, Benin, Bermuda,
    Bhutan, Bolivia, BosniaAndHerzegovina, Botswana, Brazil, Brunei, Bulgaria, BurkinaFaso, Burundi, Cambodia,
    Cameroon, Canada, CapeVerde, CentralAfricanRepublic, Chad, Chile, China, Taiwan, CookIslands, Colombia, Comoros, Congo, CostaRica,
    Cote, Croatia, Cuba, Cyprus, Czech, Denmark,
    Djibouti, Dominica, Dominican, EastTimor, Ecuador, Egypt,
    ElSalvador, EquatorialGuinea, Eritrea, Estonia, Ethiopia, Fiji,
    Finland, France, Gabon, Gambia, Georgia, Germany, Ghana, Greece,
    Grenada, Guatemala, Guinea, GuineaBissau, Guyana, Haiti, HolySee, Honduras, Hungary, Iceland, India, Indonesia,
    /// <summary>
    /// Ivory and Coast are two separate members with consecutive values, distinct from Cote
    /// declared above.
    /// </summary>
    Iran, Iraq, Ireland, Israel, Italy, Ivory, Coast, Jamaica, Japan, Jordan, Kazakhstan, Kenya, Kiribati, Kuwait, Kyrgyzstan, Laos,
    Latvia, Lebanon, Lesotho, Liberia, Libya, Liechtenstein, Lithuania, Luxembourg, Macedonia, Madagascar,
    Malawi, Malaysia, Maldives, Mali, Malta, MarshallIslands, Mauritania, Mauritius, Mexico,
    FederatedStatesofMicronesia, Moldova, Monaco, Mongolia, Montenegro, Morocco,
    Mozambique, Myanmar, Namibia, Nauru, Nepal, Netherlands, NewZealand,
    Nicaragua, Niger, Nigeria, Niue, NorthKorea, Norway,
    Oman, Pakistan, Palau, Panama, PapuaNewGuinea, Paraguay, Peru,
    Philippines, Poland, Portugal, Qatar, Romania, Russia, Rwanda,
    SaintKittsandNevis, SaintLucia, SaintVincentandtheGrenadines, Samoa, SanMarino, SãoToméandPríncipe, SaudiArabia,
    Senegal, Serbia, Seychelles, SierraLeone, Singapore, Slovakia, Slovenia, SolomonIslands,
    Somalia, SouthAfrica, SouthKorea, SouthSudan, Spain, SriLanka, Sudan, Suriname, Swaziland, Sweden,
    Switzerland, Syria, Tajikistan, Tanzania, Thailand, Togo, Tonga, TrinidadandTobago, Tunisia, Turkey,
    Turkmenistan, Tuvalu, Uganda, Ukraine, UnitedArabEmirates, UnitedKingdom, UnitedStates, Uruguay,
    /// <summary>
    /// None comes last, so its value grows whenever a country is added anywhere above it.
    /// </summary>
    Uzbekistan, Vanuatu, VaticanCity, Venezuela, Vietnam, Yemen, Zambia, Zimbabwe, None
}

/// <summary>
/// Regions here are shifted against Country: Continent.America is 2 while Country.America is 1, so
/// converting one enum to the other through its integer would not match regions.
/// </summary>
public enum Continent
{
    Global, Local, America, Asia, Europe, Oceania, Africa
}

public enum DifficultAI
{
    VeryEasy, Easy, Intermediate, Hard
}

public enum EffectType
{
    /// <summary>
    /// ServeAces has the same value as TennisLevel (0), so the two compare equal, and None is 2.
    /// </summary>
    TennisLevel,Energy,None, ServeAces = TennisLevel
}

public enum GameMode
{
    Normal, Multiplayer,
    /// <summary>
    /// Every alias here equals Normal, so GameMode has only two distinct values, 0 and 1. A switch
    /// cannot list two of these names as separate cases because their constants collide, and which
    /// name ToString returns for 0 is not fixed.
    /// </summary>
    MyCareer = Normal, WorldTour = Normal, single = Normal, SinglePlayer = Normal, Singleplayer = Normal, Offline = Normal,
    Tournament = Normal, OUT = Normal, World = Normal
}
public enum Gift
{
    /// <summary>
    /// None is 0, so a default Gift is None.
    /// </summary>
    None, Gold, Cash, Trophies
}
public enum MainHand
{
    Left,Right,None
}
public enum MatchFormat
{
    /// <summary>
    /// The values are 0, 1 and 2, not the number of sets.
    /// </summary>
    BestOf3, BestOf5, BestOf7
}
public enum MaterialUpgradeType
{
    Wire, Axe, Iron, Aluminum, MagicWater, Plastic
}
public enum NamePowerItem
{
    Belt, Bracelet, Glove, Hammer, Hood, LeatherBracelet, LeatherGrove, LightArmor, LightBelt, LightBoot, LightHelm, 
    LightPants, Pants, Robe, Shoes, Sword, Wand, WizardBelt, WizardBracelet, WizardGrove, WizardHat, WizardPants, WizardRobe, WizardShoe
}
public enum PlayingStyle
{
    Defender,Attacker,None
}
public enum PRACTISE
{
    /// <summary>
    /// None is 18, one past the eighteen practice areas before it.
    /// </summary>
    Serve, Return, Forehand, Backhand, Control, Volley, Power, Speed, Edurance, Footwork, Recovery, Explosiveness, Concentration , FightingSpirit, Momentum, PressureManagement, TacticalAwareness, HardWorker, None
}
/// <summary>
/// Yes is 0, so an unassigned field of this type reads as Yes.
/// </summary>
public enum ReadMessage
{
    Yes,No
}
public enum RewardType
{
    Tactic, Cash, Gold, Material, Energy
}
public enum StaffBonusType
{
    TennisLevel, EnergyLossSpeedPercent, TennisLevelFinalSet, TennisLevelIndoorCourt, TennisLevelHardCourt, TennisLevelDuringTieBreak, goldBarPercent, TennisLevelClayCourt, TennisLevelGlassCourt, TacticEffectPercent, None,
    /// <summary>
    /// Rating and TennisLevelAll both equal TennisLevel (0). None is 10, after the ten bonuses
    /// declared before it.
    /// </summary>
    Rating = TennisLevel, TennisLevelAll = TennisLevel
}
public enum StaffType
{
    /// <summary>
    /// These five share positions with the first five Trainer members, from TennisCoach and Coach
    /// at 0 to Doctor at 4.
    /// </summary>
    TennisCoach, FitnessTrainer, MassageTherapist, Psychologist, Doctor
}
public enum Surface
{
    Hard, Indoor, Clay, Grass
}
public enum TacticName
{
    Ace, DefendingBaseline, Concentration, PaceControl, AllCourtAttack, WinningAttitude, DropshotAttack, NetRushing, 
    LoudGrunting, AggressiveReturn, ServeAndVolley, MasteredBackhand, TalkingRisk, Lobbing, LongRally, 
    /// <summary>
    /// None is 24, one past the 24 tactics before it.
    /// </summary>
    ForehandMissile, BuyingTime, LowFeetReturn, Passing, Smashing, NerverGiveUp, CounterPucher, PressureMaker, DeepSlicing, None
}
public enum TournamentType
{
    /// <summary>
    /// Values run from Rookie at 0 to ATPFinals at 7 in declaration order.
    /// </summary>
    Rookie, Contender, ATP100, ATP250, ATP500, ATP1000, GrandSlam, ATPFinals
}
public enum TrainType
{
    Ace, Serve, Return, Forehand, Backhand, HardShot, Strength, Speed, Stamina, Footwork, Recovery, Running, Focusing, 
    Momentum, UnderPressure, Brainstorming, PositiveThinking, None
}
public enum Trainer
{
    /// <summary>
    /// None at 5 has no StaffType counterpart.
    /// </summary>
    Coach, Fitness, MassageTherapist, Psychologist, Doctor, None
}
public enum UpgradeMaterial
{
    RacketUpgrading, SmartphoneUpgrading, RingUpgrading, ClockUpgrading, MotorbyteUpgrading, MotorUpgrading, HouseUpgrading, 
    SuperyatchUpgrading, PlanUpgrading, SpaceshipUpgrading
}
public enum TypeAccessory
{
    Seats, FoodandDrink, Parking, MerchandiseStore, VIPBooth, Pitch, Roof, Floodlights, MedicalCenter, Gym
}
public enum TypeCard
{
    /// <summary>
    /// SpellIncrease is 1 and SpellDecrease is 2 here, while TypeSpell.Increase is 0 and Decrease
    /// is 1, so the two enums are offset by one.
    /// </summary>
    Normal, SpellIncrease, SpellDecrease, Special
}
public enum TypeSpell
{
    Increase, Decrease
}
public enum TypeTrap
{
    None, Destroy
}
public enum TypeFinish
{
    Staff, Train
}
public enum TypeIncrease
{
    /// <summary>
    /// None sits in the middle at 5, so the members after it have values larger than None.
    /// </summary>
    Revenue,Sponsor,Recovery,TrainingSpeed, DrainingEnergy,None,SponsorClub,clubBon, troBon, legenBon, Bon
}
public enum TypePanel
{
    International, Club, 
    /// <summary>
    /// Each block of seven ranking entries follows the Continent order, so within a block the
    /// offset from its Global entry equals the Continent value: RankMeEurope (6) minus RankMeGlobal
    /// (2) gives 4, which is Continent.Europe.
    /// </summary>
    RankMeGlobal,RankMeLocal, RankMeAmerica, RankMeAsia, RankMeEurope, RankMeOceania, RankMeAfrica,
    RankClubGlobal, RankClubLocal, RankClubAmeria, RankClubAsia, RankClubEurope, RankClubOceania, RankClubAfrica,
    RankMeGlobalLeague, RankMeLocalLeague, RankMeAmericaLeague, RankMeAsiaLeague, RankMeEuropeLeague, RankMeOceaniaLeague, RankMeAfricaLeague,
    RankClubGlobalLeague, RankClubLocalLeague, RankClubAmeriaLeague, RankClubAsiaLeague, RankClubEuropeLeague, RankClubOceaniaLeague, RankClubAfricaLeague,
    RankMeGlobalLeagueLastWeek, RankMeLocalLeagueLastWeek, RankMeAmericaLeagueLastWeek, RankMeAsiaLeagueLastWeek, RankMeEuropeLeagueLastWeek, RankMeOceaniaLeagueLastWeek, 
    RankMeAfricaLeagueLastWeek,RankClubGlobalLeagueLastWeek, RankClubLocalLeagueLastWeek, RankClubAmeriaLeagueLastWeek, RankClubAsiaLeagueLastWeek, 
    RankClubEuropeLeagueLastWeek, RankClubOceaniaLeagueLastWeek, RankClubAfricaLeagueLastWeek,ClubWar
}
public enum TypePlayingTactic
{
    /// <summary>
    /// Values do not group by kind. Increase1 to Increase6 are 0 to 5, the Neuter members are 6 to
    /// 11, and the Decrease members are 12 to 17. Enegy1 is 18 and Energy2 is 19, while Increase7
    /// is 20 and Energy3 is 23.
    /// </summary>
    Increase1, Increase2, Increase3, increase4, Increase5, Increase6, 
    Neuter1, Neuter2, Neuter3, Neuter4, Neuter5, Neuter6,
    Decrease1, Decrease2, Decrease3, Decrease4, Decrease5, Decrease6, Enegy1, 
    Energy2, Increase7, Neuter7, Decrease7, Energy3
}
public enum TournamentOnlineType
{
    Single, Double
}
public enum Context
{
    /// <summary>
    /// None is 0, so it is the value of an unset Context.
    /// </summary>
    None, OnClayCourt, OnGrassCourt, OpponentTennisLevelDecreased, DuringTieBreak, DuringFinalSet, 
    TennisLevelIncreased, TennisLevelDecreased, OnHardCourt, OpponentTennisLevelIncreased, DuringSetMatchAndLosing
}
public enum CounterCard
{
    /// <summary>
    /// As with ReadMessage, Yes is 0 and is therefore also the default value.
    /// </summary>
    Yes, No
}
