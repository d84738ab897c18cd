/*
 * Declares shared enums for character movement, game and connection state, messaging, clubs, UI
 * touch targets and matches. It also declares InfoMatch, a serializable value struct that holds
 * match score fields and tie-break flags.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public enum CharacterState
{
    /// <summary>
    /// Explicit values 0 to 4 match PickupCharacterState member for member, so converting between
    /// the two through the integer keeps each state.
    /// </summary>
    Idle = 0,
    Walking = 1,
    Trotting = 2,
    Running = 3,
    Jumping = 4,
}

[Serializable]
public enum GameState
{
    Menu,
    Playing,
    Pause,
    Win,
    Lose,
    WarmUp,
    Wait
}

public enum ServerConnection
{
    MasterServer, GameServer, NameServer
}

public enum SelfMessageType
{
    NormalText, LegendCoach, FriendlyMatchRequest, FriendlyMatchRequest2vs2, MatchRequest, Face, 
    InviteToClub, GoldSend, RequestFriend, RequestJoinClub, ClubsWar, System,
    /// <summary>
    /// Normal, Notification and Personal all equal NormalText (0), so a message tagged with any of
    /// them cannot be told apart by value.
    /// </summary>
    Normal = NormalText, Notification = NormalText, Personal = NormalText
}

public enum CompanyMessasgeType
{
    Info, InfoAndGift, Update, Invite
}    

public enum ConnectionState
{
    Disconnected, 
    Connecting,
    Connected, 
    Disconnecting,
    InitializingApplication
}

public enum SexType
{
    Male,Female,None
}

[Serializable]
public enum ClubType
{
    Open, InviteOnly, RequestToJoin
}

public enum RoleClub
{
    Leader, CoLeader, Elder, Member, None
}

public enum TouchDownOn
{
    TournamentSumary, TacticPackage, ViewProfile, Block, Report, ListBo, ChatRoom, None, 
    CoLeader, Elder, Member, 
    CalenderllTour,RankingEvolutionllTour, StatisticllTour,FAQllTour, 
    HistoryPvp,RankingEvolutionPvp, StatisticPvp,FAQPvp,RefreshPvp,FriendPvp ,vs11, vs22, 
    tournamentSingle, tournamentDouble, RewardTournament
}

public enum PairStatus
{
    notEstablished, notMatched, Matched, Playing
}

public enum MatchStatus
{
    NotReached, NotStart, Loading, Playing, Finished
}

public enum Side
{
    Host, Client
}

public enum PlayerDevelopment
{
    KeepRank, RisingStar
}

[Serializable]
public struct InfoMatch
{
    public int p1s1;
    public int p1s2;
    public int p1s3;
    public int p2s1;
    public int p2s2;
    public int p2s3;
    //--Tie
    public int p1t1;
    public int p1t2;
    public int p1t3;
    public int p2t1;
    public int p2t2;
    public int p2t3;
    public int currentSet;
    public bool isS1Tie;
    public bool isS2Tie;
    public bool isS3Tie;
    public bool isOnTieBreak;
}
