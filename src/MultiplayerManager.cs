using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The online side of the game: finds or makes the Photon room of a mode, seats the players (the
/// master pushes them into playersOnlineObject, and fills the seats nobody takes with the game's AI
/// players), gives each match its host and teams, enters the match, relays the match events
/// between the clients, and pays the result out. Every mode flag is false in single player.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class MultiplayerManager : Photon.MonoBehaviour
{
    public static MultiplayerManager instance;

    //Lobby: written by the mode buttons
    public int typeMatch;
    public int totalPrize;
    public int entryFee;
    public string city;
    public string country;
    public Sprite icon;
    public Surface surface;
    public MatchFormat format;
    public int p1Win;
    public int p2Win;
    public int totalRoundOnlineTournament;
    public TournamentOnlineType onlineTypeTournament;

    //Modes: one at a time
    public bool is1vs1;
    public bool is2vs2;
    public bool isTournament;
    public bool isTournament2vs2;
    public bool isFriendly1vs1;
    public bool isFriendly2vs2;
    public bool isTeamMatch;
    public bool isLegendMatch;
    public int numberPlayersOfTeam;
    public bool quit;
    public bool p2Disconnected;

    //This player and the current match
    public int id;
    public int team;
    public bool amITheOneToCalculate;
    public int opponentID;
    public int opponentID2;
    public int idP2;
    /// <summary>
    /// p1 is this player, p2 the opponent of a singles match or the partner in doubles, p3 and p4
    /// the doubles opponents.
    /// </summary>
    public PlayerInfo p1;
    public PlayerInfo p2;
    public PlayerInfo p3;
    public PlayerInfo p4;
    public PlayersOnline playersOnlineObject;
    public ClubWarInfo c1;
    public ClubWarInfo c2;
    public int nrMatch;
    public MultiplayerMatchOnTournamentData tmpMatchTournament;

    //Per seat, written every frame by the MatchData of the seat's player
    public float[] playersTennisLevel;
    public float[] playersBonusMatch;
    public float[] playersBonusEffectTactic;
    public float[] playersBonusTiebreak;
    public float[] playersBonusFinalSet;
    public float[] playersEnergy;
    public float[] playersMeBonusTennisLevel;
    public float[] playersOpponentSubtractTenisLevel;
    public int[] teamPlayers;
    public bool[] playersIsMaxEnergy;

    public float team1TotalTennisLevel;
    public float team2TotalTennisLevel;
    public float team1TotalBonus;
    public float team2TotalBonus;

    //Legend coach
    public LegendTennisCoach snapLegendTennisCoach;
    public float ratingTennisCoach;
    public float energyTennisCoach;

    //Matches from the club chat
    public MessageMatch msgMatch;
    public MessageInfo referMsg;
    public bool found1vs1FriendlyMatch;
    public bool foundTeamMatch;

    //UI
    public GameObject in1vs1Panel;
    public GameObject in2vs2Panel;
    public GameObject p1Panel;
    public GameObject p2Panel;
    public Vector3 originalPositionP1;
    public GameObject header;
    public GameObject inMultiplayer;
    public GameObject quitPanel;
    public GameObject tmpMoney;
    public GameObject tmpGold;

    // Seconds the master waits for other players before the game's AI players take the free seats.
    const float waitForPlayers = 5f;
    // AI ids sit above the players' Photon ids: the AI of seat k is 1000 + k.
    const int aiIdBase = 1000;

    // The room that the current search looks for: its filter, its size, a name to join or create.
    string roomKey;
    int roomSeats;
    string roomName;
    bool createRoom;
    bool isSearching;

    MatchData myMatchData;
    // Players who found a tournament room full; a tournament AI gives its seat up to them.
    List<PlayerInfo> waitingPlayers = new List<PlayerInfo>();

    void Awake()
    {
        instance = this;
        InitSeats(0);
    }

    void Start()
    {
        originalPositionP1 = p1Panel.transform.localPosition;
    }

    /// <summary>
    /// Team totals from the seats of this match, the same on every client. A side's level is its
    /// players' levels with their own card effects, plus the effects the other side's cards have on
    /// it; its bonus adds the final-set and tie-break bonuses when they apply.
    /// </summary>
    void Update()
    {
        if (GameManager.instance.gameMode != GameMode.Multiplayer)
        {
            return;
        }
        bool isFinalSet = (GameManager.instance.matchFormat == MatchFormat.BestOf3 && GamePlayController.instance.currentSet == 3)
                          || (GameManager.instance.matchFormat == MatchFormat.BestOf5 && GamePlayController.instance.currentSet == 5);
        bool isTieBreak = GamePlayController.instance.isOnTieBreak;
        float level1 = 0, level2 = 0, bonus1 = 0, bonus2 = 0;
        for (int k = 1; k < playersOnlineObject.pos.Length; k++)
        {
            if (!IsOnThisMatch(playersOnlineObject.pos[k]))
            {
                continue;
            }
            float level = playersTennisLevel[k] + playersMeBonusTennisLevel[k] * 10;
            float bonus = playersBonusMatch[k] + (isFinalSet ? playersBonusFinalSet[k] : 0) + (isTieBreak ? playersBonusTiebreak[k] : 0);
            if (teamPlayers[k] == 1)
            {
                level1 += level;
                bonus1 += bonus;
                level2 += playersOpponentSubtractTenisLevel[k] * 10;
            }
            else if (teamPlayers[k] == 2)
            {
                level2 += level;
                bonus2 += bonus;
                level1 += playersOpponentSubtractTenisLevel[k] * 10;
            }
        }
        // The club's fillers on the card (no player behind them) play with their rating.
        if ((isTeamMatch || isLegendMatch) && c1 != null)
        {
            level1 += c1.TotalRattingNotByMember();
        }
        if (isTeamMatch && c2 != null)
        {
            level2 += c2.TotalRattingNotByMember();
        }
        // Team 2 of a legend match is the coach alone; the damage of the cards is already taken off
        // its rating (SendDamagedOfPlayer).
        if (isLegendMatch)
        {
            level2 = ratingTennisCoach * 10;
            bonus2 = 0;
        }
        team1TotalTennisLevel = level1;
        team2TotalTennisLevel = level2;
        team1TotalBonus = bonus1;
        team2TotalBonus = bonus2;
    }

    #region Find and join

    public void Find1vs1()
    {
        ResetModes();
        is1vs1 = true;
        in1vs1Panel.gameObject.SetActive(true);
        // Searching: the opposite of the "busy" state that the panel shows when a search fails.
        in1vs1Panel.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
        in1vs1Panel.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        p1Panel.gameObject.SetActive(true);
        p2Panel.gameObject.SetActive(false);
        p2Panel.transform.GetChild(0).GetChild(8).gameObject.SetActive(false);
        StartSearch("1vs1/" + typeMatch, 2, null, false);
    }

    /// <summary>
    /// All 2vs2 players of a button share one room of 16 seats: seats 2k-1 and 2k form team k, and
    /// DoubleVSDoubleController (on the master) pairs the teams and starts their matches through
    /// Start2vs2Match.
    /// </summary>
    public void Find2vs2()
    {
        ResetModes();
        is2vs2 = true;
        DoubleVSDoubleController.instance.Init();
        in2vs2Panel.gameObject.SetActive(true);
        StartSearch("2vs2/" + typeMatch, 16, null, false);
    }

    /// <summary>
    /// One room per tournament: 2^R players, one per team.
    /// </summary>
    public void FindOnlineTournament()
    {
        ResetModes();
        isTournament = true;
        numberPlayersOfTeam = 1;
        InitTournament();
        StartSearch("tournament/" + typeMatch, 1 << totalRoundOnlineTournament, null, false);
    }

    /// <summary>
    /// One room per tournament: 2^R teams of two, seats 2k-1 and 2k forming team k.
    /// </summary>
    public void FindOnlineDoubleTournament()
    {
        ResetModes();
        isTournament2vs2 = true;
        numberPlayersOfTeam = 2;
        InitTournament();
        StartSearch("tournament2vs2/" + typeMatch, 1 << (totalRoundOnlineTournament + 1), null, false);
    }

    void InitTournament()
    {
        TournamentOnlineController.instance.Init();
        EventController.instance.didLoad = new bool[(1 << totalRoundOnlineTournament) - 1];
        EventController.instance.didWinOnlineTournament = false;
        EventController.instance.didLoseOnlineTournament = false;
    }

    /// <summary>
    /// The creator of a ready club war looks for another club's war room, or makes one; its
    /// members then join it by name (msgMatch.roomName). The room creator's club is c1 (team 1),
    /// the other club c2 (team 2).
    /// </summary>
    public void FindTeamMatch()
    {
        ResetModes();
        isTeamMatch = true;
        c1 = msgMatch.c;
        StartSearch("clubwar", 10, null, false);
    }

    public void JoinTeamMatch(string room)
    {
        // Called on every redraw of the card: one join at a time.
        if (isTeamMatch)
        {
            return;
        }
        ResetModes();
        isTeamMatch = true;
        StartSearch(null, 10, room, false);
    }

    /// <summary>
    /// The creator of a friendly request makes its room; the card, now marked join, brings the
    /// other player in.
    /// </summary>
    public void CreateMatchFriendly()
    {
        ResetModes();
        isFriendly1vs1 = true;
        StartSearch(null, 2, msgMatch.roomName, true);
    }

    /// <summary>
    /// From Accept. Same as JoinFriendlyMatch: if the creator's room is not made yet, the join fails
    /// and the card's next redraw tries again.
    /// </summary>
    public void JoinMatchFriendly(string room)
    {
        JoinFriendlyMatch(room);
    }

    public void JoinFriendlyMatch(string room)
    {
        // Called on every redraw of the card: one join at a time.
        if (isFriendly1vs1)
        {
            return;
        }
        ResetModes();
        isFriendly1vs1 = true;
        StartSearch(null, 2, room, false);
    }

    /// <summary>
    /// The creator of a ready legend-coach card makes a room with a seat per member on the card;
    /// the members join it by name. They all play on team 1 against the coach.
    /// </summary>
    public void CreateLegendMatch()
    {
        ResetModes();
        isLegendMatch = true;
        SnapLegendCoach();
        c1 = msgMatch.c;
        // The coach's side of the card: no member, every slot empty.
        c2 = new ClubWarInfo();
        StartSearch(null, msgMatch.c.Count(), null, true);
    }

    public void JoinLegendMatch(string room)
    {
        // Called on every redraw of the card: one join at a time.
        if (isLegendMatch)
        {
            return;
        }
        ResetModes();
        isLegendMatch = true;
        SnapLegendCoach();
        StartSearch(null, 0, room, false);
    }

    void SnapLegendCoach()
    {
        snapLegendTennisCoach = JsonUtility.FromJson<LegendTennisCoach>(JsonUtility.ToJson(GameManager.instance.gameData.legendCoach));
        ratingTennisCoach = snapLegendTennisCoach.ratting;
        energyTennisCoach = snapLegendTennisCoach.energy;
    }

    /// <summary>
    /// Connects, then looks for the room once on the master server (OnConnectedToMaster). A player
    /// still in a room leaves it first; PUN comes back to the master server after that.
    /// </summary>
    void StartSearch(string key, int seats, string room, bool create)
    {
        roomKey = key;
        roomSeats = seats;
        roomName = room;
        createRoom = create;
        isSearching = true;
        if (!PhotonNetwork.connected)
        {
            PhotonNetwork.ConnectUsingSettings("1." + SceneManagerHelper.ActiveSceneBuildIndex);
        }
        else if (PhotonNetwork.inRoom)
        {
            LeaveMatchRoom();
        }
        else
        {
            OnConnectedToMaster();
        }
    }

    /// <summary>
    /// Clears the mode of the last match, so single-player code reads every flag false again.
    /// </summary>
    void ResetModes()
    {
        StopAllCoroutines();
        is1vs1 = false;
        is2vs2 = false;
        isTournament = false;
        isTournament2vs2 = false;
        isFriendly1vs1 = false;
        isTeamMatch = false;
        isLegendMatch = false;
        amITheOneToCalculate = false;
        p2Disconnected = false;
        isSearching = false;
        opponentID = 0;
        opponentID2 = 0;
        idP2 = 0;
        p1 = new PlayerInfo();
        p2 = new PlayerInfo();
        p3 = new PlayerInfo();
        p4 = new PlayerInfo();
        c2 = null;
        waitingPlayers.Clear();
        InitSeats(0);
    }

    /// <summary>
    /// n seats, slot 0 unused; the per-seat arrays must exist before any MatchData does.
    /// </summary>
    void InitSeats(int n)
    {
        playersOnlineObject = new PlayersOnline();
        playersOnlineObject.Init(n);
        InitSeatArrays(n + 1);
    }

    void InitSeatArrays(int length)
    {
        playersTennisLevel = new float[length];
        playersBonusMatch = new float[length];
        playersBonusEffectTactic = new float[length];
        playersBonusTiebreak = new float[length];
        playersBonusFinalSet = new float[length];
        playersEnergy = new float[length];
        playersMeBonusTennisLevel = new float[length];
        playersOpponentSubtractTenisLevel = new float[length];
        teamPlayers = new int[length];
        playersIsMaxEnergy = new bool[length];
    }

    /// <summary>
    /// Takes the seat table that the master sent.
    /// </summary>
    void ReadSeats(string json)
    {
        playersOnlineObject = JsonUtility.FromJson<PlayersOnline>(json);
        if (teamPlayers.Length != playersOnlineObject.pos.Length)
        {
            InitSeatArrays(playersOnlineObject.pos.Length);
        }
    }

    void LeaveMatchRoom()
    {
        // Its MatchData goes with the room; it no longer stands for a seat of what comes next.
        if (myMatchData != null)
        {
            myMatchData.id = -1;
        }
        PhotonNetwork.LeaveRoom();
    }

    #endregion

    #region Photon callbacks

    void OnConnectedToMaster()
    {
        // PUN also comes back here after leaving a room, when no search is on.
        if (!isSearching)
        {
            return;
        }
        if (createRoom)
        {
            PhotonNetwork.CreateRoom(roomName, NewRoomOptions(), null);
        }
        else if (roomName != null)
        {
            PhotonNetwork.JoinRoom(roomName);
        }
        else
        {
            ExitGames.Client.Photon.Hashtable filter = new ExitGames.Client.Photon.Hashtable();
            filter["m"] = roomKey;
            PhotonNetwork.JoinRandomRoom(filter, (byte)roomSeats);
        }
    }

    void OnPhotonRandomJoinFailed()
    {
        if (isSearching)
        {
            PhotonNetwork.CreateRoom(null, NewRoomOptions(), null);
        }
    }

    void OnPhotonJoinRoomFailed()
    {
        // The room is not there (yet): the card's next redraw tries again.
        if (isSearching)
        {
            ResetModes();
        }
    }

    RoomOptions NewRoomOptions()
    {
        RoomOptions options = new RoomOptions();
        options.MaxPlayers = (byte)roomSeats;
        if (roomKey != null)
        {
            options.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable();
            options.CustomRoomProperties["m"] = roomKey;
            options.CustomRoomPropertiesForLobby = new string[] { "m" };
        }
        return options;
    }

    /// <summary>
    /// Every player of the room has a seat as large as the room, its own MatchData, and sends its
    /// info to the master, which seats it. The master then waits for the others and fills the rest
    /// with AI.
    /// </summary>
    void OnJoinedRoom()
    {
        isSearching = false;
        InitSeats(PhotonNetwork.room.MaxPlayers);
        id = PhotonNetwork.player.ID;
        p1 = GameManager.instance.GetMyPlayerInfo();
        if (GameManager.instance.gameData.joinedClubs)
        {
            p1.clubID = GameManager.instance.gameData.club.id;
        }
        myMatchData = NewMatchData(id);

        bool isCardCreator = (isFriendly1vs1 || isTeamMatch || isLegendMatch) && msgMatch.gameID == GameManager.instance.gameData.gameID;
        // The creator of the card tells its club which room to join.
        if (isCardCreator)
        {
            msgMatch.roomName = PhotonNetwork.room.Name;
            msgMatch.join = true;
            GameManager.instance.tmpMsgMatch = msgMatch;
            GameManager.instance.UpdateMatchResult();
        }
        // In a club war the creator of each club's card brings its club's line-up.
        string club = isCardCreator && isTeamMatch ? JsonUtility.ToJson(msgMatch.c) : "";
        photonView.RPC("RpcPushPlayer", PhotonTargets.MasterClient, JsonUtility.ToJson(p1), club);

        if (PhotonNetwork.isMasterClient)
        {
            StartCoroutine(FillSeatsCR());
        }
        if (isTournament || isTournament2vs2)
        {
            StartCoroutine(TournamentPanelCR());
        }
    }

    void OnLeftRoom()
    {
        if (!isSearching)
        {
            ResetModes();
        }
    }

    /// <summary>
    /// As the old UNET layer did: an opponent who leaves a singles match during play loses it.
    /// </summary>
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if ((is1vs1 || isFriendly1vs1) && otherPlayer.ID == p2.id && GameManager.instance.gameState == GameState.Playing)
        {
            p2Disconnected = true;
            GameManager.instance.gameState = GameState.Win;
            Reward();
        }
    }

    /// <summary>
    /// The master owns the scene views: it writes the seat table and the coach, the others read them.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(JsonUtility.ToJson(playersOnlineObject));
            stream.SendNext(energyTennisCoach);
            stream.SendNext(ratingTennisCoach);
        }
        else
        {
            ReadSeats((string)stream.ReceiveNext());
            energyTennisCoach = (float)stream.ReceiveNext();
            ratingTennisCoach = (float)stream.ReceiveNext();
        }
    }

    #endregion

    #region Seats (master)

    [PunRPC]
    void RpcPushPlayer(string player, string club)
    {
        PlayerInfo p = JsonUtility.FromJson<PlayerInfo>(player);
        if (club != "")
        {
            ClubWarInfo clubInfo = JsonUtility.FromJson<ClubWarInfo>(club);
            if (clubInfo.id != c1.id)
            {
                c2 = clubInfo;
                foundTeamMatch = true;
            }
        }
        if (playersOnlineObject.PositionOfPlayerWithID(p.id) != 0)
        {
            return;
        }
        if (playersOnlineObject.GetSmallestAvailablePosition() == -1)
        {
            waitingPlayers.Add(p);
            return;
        }
        playersOnlineObject.Push(p);
    }

    /// <summary>
    /// Master only: waits for the other players, then seats the game's AI players in the free seats
    /// and starts the match (tournaments: the bracket; 2vs2: DoubleVSDoubleController pairs the
    /// teams).
    /// </summary>
    IEnumerator FillSeatsCR()
    {
        if (is2vs2)
        {
            while (is2vs2 && PhotonNetwork.inRoom)
            {
                yield return new WaitForSeconds(waitForPlayers);
                FillPairs();
            }
            yield break;
        }
        float time = waitForPlayers;
        while (time > 0 && playersOnlineObject.GetSmallestAvailablePosition() != -1)
        {
            time -= Time.deltaTime;
            yield return null;
        }
        if (isTournament || isTournament2vs2)
        {
            // The AI players register one by one; the bracket is drawn a moment after the last.
            while (playersOnlineObject.GetSmallestAvailablePosition() != -1)
            {
                playersOnlineObject.Push(NewAIPlayer(null, ""));
                yield return new WaitForSeconds(1);
            }
            yield return new WaitForSeconds(3);
            PhotonNetwork.room.IsOpen = false;
            TournamentOnlineController.instance.InitForTheTournament();
            TournamentOnlineController.instance.onlineObject.isTournamentStarted = true;
            yield break;
        }
        if (isFriendly1vs1)
        {
            // The player who accepted the request stands in as AI.
            if (playersOnlineObject.GetSmallestAvailablePosition() != -1)
            {
                playersOnlineObject.Push(NewAIPlayer(msgMatch.p2, p1.clubID));
            }
        }
        else if (isLegendMatch)
        {
            FillAbsentMembers(c1, c1.id);
        }
        else if (isTeamMatch)
        {
            if (c2 == null)
            {
                c2 = NewAIClub();
            }
            FillAbsentMembers(c1, c1.id);
            FillAbsentMembers(c2, c2.id);
        }
        while (playersOnlineObject.GetSmallestAvailablePosition() != -1 && !isTeamMatch)
        {
            playersOnlineObject.Push(NewAIPlayer(null, ""));
        }
        // The AI players hold no Photon seat: the room is closed so nobody joins a match in play.
        PhotonNetwork.room.IsOpen = false;
        photonView.RPC("RpcStartMatch", PhotonTargets.All, JsonUtility.ToJson(playersOnlineObject),
            isTeamMatch ? JsonUtility.ToJson(c1) : "", isTeamMatch ? JsonUtility.ToJson(c2) : "");
    }

    /// <summary>
    /// Completes every team of two that holds a human with an AI partner, then, if an odd number of
    /// such teams wait for a match, seats a whole AI team for the last of them.
    /// </summary>
    void FillPairs()
    {
        PlayersOnline seats = playersOnlineObject;
        int waitingTeams = 0;
        for (int k = 1; k <= 8; k++)
        {
            bool hasHuman = (!seats.available[2 * k - 1] && !seats.playersInfos[2 * k - 1].isAI) || (!seats.available[2 * k] && !seats.playersInfos[2 * k].isAI);
            if (!hasHuman)
            {
                continue;
            }
            // Push takes the smallest free seat, which is this team's while the teams fill in order.
            if (seats.available[2 * k - 1] || seats.available[2 * k])
            {
                seats.Push(NewAIPlayer(null, ""));
            }
            if (DoubleVSDoubleController.instance.doubleOnlineObject.pairs[k].status != PairStatus.Matched)
            {
                waitingTeams++;
            }
        }
        if (waitingTeams % 2 == 1)
        {
            for (int k = 1; k <= 8; k++)
            {
                if (seats.available[2 * k - 1] && seats.available[2 * k] && seats.GetSmallestAvailablePosition() == 2 * k - 1)
                {
                    seats.Push(NewAIPlayer(null, ""));
                    seats.Push(NewAIPlayer(null, ""));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The members on the club's card who did not come play as AI with their own name and rating.
    /// </summary>
    void FillAbsentMembers(ClubWarInfo club, string clubID)
    {
        for (int i = 0; i < club.m.Length; i++)
        {
            if (club.fi[i] != 1 || IsSeated(club.m[i].gameID) || playersOnlineObject.GetSmallestAvailablePosition() == -1)
            {
                continue;
            }
            playersOnlineObject.Push(NewAIPlayer(club.m[i], clubID));
        }
    }

    bool IsSeated(string gameID)
    {
        for (int k = 1; k < playersOnlineObject.pos.Length; k++)
        {
            if (!playersOnlineObject.available[k] && playersOnlineObject.playersInfos[k].gameId == gameID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An AI player for the next free seat: like the given member, or else one of the career's
    /// players near this player's rating.
    /// </summary>
    PlayerInfo NewAIPlayer(SimpleInfo like, string clubID)
    {
        PlayerInfo ai = new PlayerInfo();
        if (like == null)
        {
            like = NewAIMember(out ai.ag);
        }
        ai.isAI = true;
        ai.id = aiIdBase + playersOnlineObject.GetSmallestAvailablePosition();
        ai.name = like.name;
        ai.nickName = like.name;
        ai.encodedAvt = like.encodedAvt;
        ai.tennisLevel = like.tennisLevel;
        ai.MMR = like.MMR;
        ai.country = like.country;
        ai.gameId = like.gameID;
        ai.remains = like.remains;
        ai.FTFRank = Random.Range(1, 1000);
        ai.clubID = clubID;
        // What a profile shows (GameManager.UpdatePlayerInfo), in the shapes of GetMyPlayerInfo: hand and style
        // unknown, no power items, no cups, no win; the deck is the match's (RpcStartAI).
        ai.hd = (int)MainHand.None;
        ai.st = (int)PlayingStyle.None;
        ai.desk = new int[] { -1, -1, -1, -1, -1, -1, -1, -1 };
        ai.powerItems = new int[] { -1, -1, -1, -1, -1 };
        ai.cups = new int[8];
        ai.lastedWin = new TournamentIcon(-1, -1, TournamentType.Rookie) { i = -1 };
        return ai;
    }

    SimpleInfo NewAIMember(out int age)
    {
        Player[] players = GameManager.instance.gameData.players;
        int k = Random.Range(0, players.Length);
        // 999 marks this player's own entry.
        if (players[k].orginalPosition == 999)
        {
            k = (k + 1) % players.Length;
        }
        SimpleInfo member = new SimpleInfo();
        member.name = EventController.instance.FormatName(players[k].name);
        member.encodedAvt = players[k].encodedAvatar;
        member.country = (int)players[k].country;
        member.gameID = EventController.instance.RandomName();
        member.tennisLevel = (int)(p1.tennisLevel * Random.Range(0.9f, 1.1f));
        member.MMR = Mathf.Max(0, p1.MMR + Random.Range(-150, 151));
        age = players[k].age + GameManager.instance.gameData.season - 1;
        return member;
    }

    /// <summary>
    /// The other club of a club war when no club came: five AI members.
    /// </summary>
    ClubWarInfo NewAIClub()
    {
        ClubWarInfo club = new ClubWarInfo();
        club.id = EventController.instance.RandomName();
        club.n = GameManager.instance.gameData.players[Random.Range(0, GameManager.instance.gameData.players.Length)].name.lastName + " Club";
        club.av = Random.Range(0, Generation.instance.clubSprites.Length);
        for (int i = 0; i < club.m.Length; i++)
        {
            club.Push(i, NewAIMember(out _));
        }
        return club;
    }

    /// <summary>
    /// Until the bracket is drawn, a tournament AI gives its seat up to a human who found the room
    /// full.
    /// </summary>
    public void StartLoopChangePosAI(int aiId)
    {
        StartCoroutine(ChangePosAICR(aiId));
    }

    IEnumerator ChangePosAICR(int aiId)
    {
        while ((isTournament || isTournament2vs2) && !TournamentOnlineController.instance.onlineObject.isTournamentStarted)
        {
            yield return new WaitForSeconds(1);
            if (waitingPlayers.Count > 0)
            {
                int seat = playersOnlineObject.PositionOfPlayerWithID(aiId);
                playersOnlineObject.available[seat] = true;
                playersOnlineObject.playersInfos[seat] = new PlayerInfo();
                playersOnlineObject.Push(waitingPlayers[0]);
                waitingPlayers.RemoveAt(0);
                yield break;
            }
        }
    }

    #endregion

    #region Match start

    /// <summary>
    /// The seats are full: every player of the room takes its match.
    /// </summary>
    [PunRPC]
    void RpcStartMatch(string seats, string club1, string club2)
    {
        if (!PhotonNetwork.isMasterClient)
        {
            ReadSeats(seats);
        }
        if (isTeamMatch)
        {
            c1 = JsonUtility.FromJson<ClubWarInfo>(club1);
            c2 = JsonUtility.FromJson<ClubWarInfo>(club2);
            foundTeamMatch = true;
        }
        int me = playersOnlineObject.PositionOfPlayerWithID(id);
        p1 = playersOnlineObject.playersInfos[me];
        if (is1vs1 || isFriendly1vs1)
        {
            for (int k = 1; k < playersOnlineObject.pos.Length; k++)
            {
                if (k != me && !playersOnlineObject.available[k])
                {
                    p2 = playersOnlineObject.playersInfos[k];
                }
            }
            opponentID = p2.id;
            found1vs1FriendlyMatch = isFriendly1vs1;
        }
        AssignTeamToPlayers();
        if (is1vs1)
        {
            SearchingMap.Stop();
            SearchingMap.instance.StartCoroutine("AnimateP2Panel");
        }
        StartCoroutine(EnterGameCR());
    }

    IEnumerator EnterGameCR()
    {
        // Lets the opponent's panel come in before the match screen.
        yield return new WaitForSeconds(2);
        EnterGame();
    }

    /// <summary>
    /// Sent four times by DoubleVSDoubleController, once per member of the two matched teams.
    /// </summary>
    [PunRPC]
    void Start2vs2Match(int playerId)
    {
        if (playerId != id)
        {
            return;
        }
        Pair[] pairs = DoubleVSDoubleController.instance.doubleOnlineObject.pairs;
        Pair mine = pairs[DoubleVSDoubleController.instance.PairOfMineId(id)];
        Pair other = pairs[mine.pairToMatchWith];
        idP2 = mine.x == id ? mine.y : mine.x;
        opponentID = other.x;
        opponentID2 = other.y;
        PlayersOnline seats = playersOnlineObject;
        p1 = seats.playersInfos[seats.PositionOfPlayerWithID(id)];
        p2 = seats.playersInfos[seats.PositionOfPlayerWithID(idP2)];
        p3 = seats.playersInfos[seats.PositionOfPlayerWithID(opponentID)];
        p4 = seats.playersInfos[seats.PositionOfPlayerWithID(opponentID2)];
        AssignTeamToPlayers();
        EnterGame();
    }

    /// <summary>
    /// True for the players of the current match: p1 to p4, or everyone seated in a club war or a
    /// legend match. False for 0 and for empty seats.
    /// </summary>
    public bool IsOnThisMatch(int playerId)
    {
        if (playerId == 0 || playersOnlineObject.PositionOfPlayerWithID(playerId) == 0)
        {
            return false;
        }
        if (isTeamMatch || isLegendMatch)
        {
            return true;
        }
        return playerId == p1.id || playerId == p2.id || playerId == p3.id || playerId == p4.id;
    }

    /// <summary>
    /// The host of a match is its human with the lowest seat, the same on every client. It
    /// calculates the match and its side is team 1, since the host's view is the one that reaches
    /// the others (GamePlayController.AssignValues writes it as p1).
    /// </summary>
    int HostId(int exceptId)
    {
        for (int k = 1; k < playersOnlineObject.pos.Length; k++)
        {
            int playerId = playersOnlineObject.pos[k];
            if (!playersOnlineObject.available[k] && !playersOnlineObject.playersInfos[k].isAI && playerId != exceptId && IsOnThisMatch(playerId))
            {
                return playerId;
            }
        }
        return 0;
    }

    /// <summary>
    /// 1 for p1's side (p1 and, in doubles, p2), 2 for the other.
    /// </summary>
    int SideOf(int playerId)
    {
        bool isDoubles = is2vs2 || isTournament2vs2;
        return playerId == p1.id || (isDoubles && playerId == p2.id) ? 1 : 2;
    }

    int TeamOf(int playerId)
    {
        if (isLegendMatch)
        {
            return 1;
        }
        if (isTeamMatch)
        {
            // The room creator's club is c1, and the creator has the lowest seat.
            return playersOnlineObject.playersInfos[playersOnlineObject.PositionOfPlayerWithID(playerId)].clubID == c1.id ? 1 : 2;
        }
        return SideOf(playerId) == SideOf(HostId(0)) ? 1 : 2;
    }

    public void AssignTeamToPlayers()
    {
        for (int k = 1; k < playersOnlineObject.pos.Length; k++)
        {
            if (IsOnThisMatch(playersOnlineObject.pos[k]))
            {
                playersOnlineObject.playersInfos[k].team = TeamOf(playersOnlineObject.pos[k]);
            }
        }
        p1.team = TeamOf(p1.id);
        p2.team = TeamOf(p2.id);
        p3.team = TeamOf(p3.id);
        p4.team = TeamOf(p4.id);
        team = p1.team;
        myMatchData.team = team;
        amITheOneToCalculate = HostId(0) == id;
    }

    /// <summary>
    /// Starts the match as the career's Play does (LoadUIsGameplay, then LoadingInGamePlay), except
    /// that the versus screen comes after WaitToStartGameMultiplayer's wait, so all clients start
    /// together. LoadUIsGameplay charges the entry fee and sends the bonuses.
    /// </summary>
    public void EnterGame()
    {
        in1vs1Panel.gameObject.SetActive(false);
        in2vs2Panel.gameObject.SetActive(false);
        EventController.instance.onlineTournamentRoundsPanel.gameObject.SetActive(false);

        GameManager.instance.gameMode = GameMode.Multiplayer;
        GameManager.instance.matchFormat = format;
        GameManager.instance.matchSurface = surface;
        GamePlayController.instance.targetMatchData = amITheOneToCalculate ? myMatchData : MatchDataOf(HostId(0));

        EventController.instance.DisableMenuUIs();
        GamePlayController.instance.LoadUIsGameplay();

        // The host has the master run the AI players of its match.
        if (amITheOneToCalculate)
        {
            for (int k = 1; k < playersOnlineObject.pos.Length; k++)
            {
                if (playersOnlineObject.playersInfos[k].isAI && IsOnThisMatch(playersOnlineObject.pos[k]))
                {
                    photonView.RPC("RpcStartAI", PhotonTargets.MasterClient, playersOnlineObject.pos[k], TeamOf(playersOnlineObject.pos[k]));
                }
            }
        }

        EventController.instance.headerTournament.gameObject.SetActive(false);
        EventController.instance.inGamePanel.gameObject.SetActive(true);
        EventController.instance.scoreboard.gameObject.SetActive(false);
        EventController.instance.bottomBar.gameObject.SetActive(false);
        EventController.instance.vsPanel.transform.GetChild(1).gameObject.SetActive(false);
        GameManager.instance.ArangeAvatarPlayers();
        if (isLegendMatch)
        {
            GameManager.instance.team2Avatars.transform.GetChild(0).GetComponent<PlayerInGame>().StartLegendCoach();
        }
        GamePlayController.instance.StartCoroutine("WaitToStartGameMultiplayer");
    }

    /// <summary>
    /// Master only: the AI player's MatchData, made once, and its loop of cards and icons.
    /// </summary>
    [PunRPC]
    void RpcStartAI(int aiId, int aiTeam)
    {
        MatchData ai = MatchDataOf(aiId);
        if (ai == null)
        {
            ai = NewMatchData(aiId);
            ai.isAI = true;
            ai.tennisLevel = playersOnlineObject.playersInfos[playersOnlineObject.PositionOfPlayerWithID(aiId)].tennisLevel;
            ai.energy = 100;
            ai.team = aiTeam;
            ai.StartCoroutine(ai.AILOOP(aiId, aiTeam));
            // The cards the AI draws for the match are the deck its profile shows.
            ai.aiSetCard.CopyTo(playersOnlineObject.playersInfos[playersOnlineObject.PositionOfPlayerWithID(aiId)].desk, 0);
        }
        ai.team = aiTeam;
    }

    MatchData NewMatchData(int playerId)
    {
        GameObject go = PhotonNetwork.Instantiate("MatchData", Vector3.zero, Quaternion.identity, 0);
        // The players' MatchData are found by this tag (PlayerInGame, ActiveTacticController).
        go.tag = "Player";
        MatchData matchData = go.GetComponent<MatchData>();
        matchData.id = playerId;
        return matchData;
    }

    MatchData MatchDataOf(int playerId)
    {
        foreach (MatchData matchData in FindObjectsOfType<MatchData>())
        {
            if (matchData.id == playerId)
            {
                return matchData;
            }
        }
        return null;
    }

    /// <summary>
    /// Runs on every client when the host of the match leaves: the calculating role passes on by
    /// the same rule that picked the host.
    /// </summary>
    public void ChangeHost(int leavingId)
    {
        int host = HostId(leavingId);
        amITheOneToCalculate = host != 0 && host == id;
        GamePlayController.instance.targetMatchData = amITheOneToCalculate ? myMatchData : MatchDataOf(host);
    }

    #endregion

    #region Online tournament

    /// <summary>
    /// Redraws the bracket every second while this player is in the tournament's room; the redraw
    /// also brings this player's matches in (EventController.LoadingMatchCR). The room is left once
    /// the final is played.
    /// </summary>
    IEnumerator TournamentPanelCR()
    {
        bool isCentered = false;
        MultiplayerMatchOnTournamentData[] matches = TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches;
        while (matches[matches.Length - 1].matchStatus != MatchStatus.Finished)
        {
            EventController.instance.UpdateScoreboardOnlineTournamentPanel();
            if (!isCentered && TournamentOnlineController.instance.onlineObject.isTournamentStarted)
            {
                EventController.instance.UpdateCenterOnTournament();
                isCentered = true;
            }
            yield return new WaitForSeconds(1);
            matches = TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches;
        }
        EventController.instance.UpdateScoreboardOnlineTournamentPanel();
        LeaveMatchRoom();
    }

    /// <summary>
    /// Master only: the result of a played match, from its host's view (p1/p2 team 1, p2/p3/p4 the
    /// others as in RandomResultMatch), goes into the bracket, and the winner moves on.
    /// </summary>
    [PunRPC]
    void RpcTournamentResult(string json, int match)
    {
        TournamentOnlineObject tournament = TournamentOnlineController.instance.onlineObject;
        MultiplayerMatchOnTournamentData result = JsonUtility.FromJson<MultiplayerMatchOnTournamentData>(json);
        result.posI = tournament.onlineMatchesStatus.listMatches[match].posI;
        result.posJ = tournament.onlineMatchesStatus.listMatches[match].posJ;
        result.matchStatus = MatchStatus.Finished;
        tournament.onlineMatchesStatus.listMatches[match] = result;

        int winnerId = result.ms.isP1Win ? result.p1.id : (numberPlayersOfTeam == 1 ? result.p2.id : result.p3.id);
        Pair position = tournament.teamsPosition.tournamentTeamsPosition[TournamentOnlineController.instance.TeamPositionWithId(winnerId)];
        position.x++;
        position.y /= 2;
        // Past the final there is no match to reach.
        if (position.x < totalRoundOnlineTournament)
        {
            TournamentOnlineController.instance.MarkMatchReached(position.x, position.y);
        }
    }

    #endregion

    #region Match events

    // The host sends its own view (side 1 = team 1). A receiver on team 2 sees it mirrored, which
    // the callers already did; a receiver on team 1 turns it back.
    int MySide(int side)
    {
        return team == 2 ? side : 3 - side;
    }

    public void CallRpcGameWonCo(int side, int set)
    {
        photonView.RPC("RpcGameWonCo", PhotonTargets.Others, side, set, id);
    }

    [PunRPC]
    void RpcGameWonCo(int side, int set, int senderId)
    {
        if (!IsOnThisMatch(senderId) || amITheOneToCalculate)
        {
            return;
        }
        GamePlayController.instance.StartCoroutine(GamePlayController.instance.WonGameCo(MySide(side), set));
    }

    public void CallRpcRpcBreakPoint(int side)
    {
        photonView.RPC("RpcBreakPoint", PhotonTargets.Others, side, id);
    }

    [PunRPC]
    void RpcBreakPoint(int side, int senderId)
    {
        if (!IsOnThisMatch(senderId) || amITheOneToCalculate)
        {
            return;
        }
        GamePlayController.instance.StartCoroutine(GamePlayController.instance.BreakCo(MySide(side)));
    }

    public void CallRPCRpcSetWin(int side, int currentSet)
    {
        photonView.RPC("RpcSetWin", PhotonTargets.Others, side, currentSet, id);
    }

    [PunRPC]
    void RpcSetWin(int side, int currentSet, int senderId)
    {
        if (!IsOnThisMatch(senderId) || amITheOneToCalculate)
        {
            return;
        }
        GamePlayController.instance.currentSet = currentSet;
        GamePlayController.instance.StartCoroutine(GamePlayController.instance.SetWinCo(MySide(side)));
    }

    public void CallRPCRpcMatchWin(int side)
    {
        photonView.RPC("RpcMatchWin", PhotonTargets.Others, side, id);
    }

    [PunRPC]
    void RpcMatchWin(int side, int senderId)
    {
        if (!IsOnThisMatch(senderId) || amITheOneToCalculate)
        {
            return;
        }
        GamePlayController.instance.StartCoroutine(GamePlayController.instance.MatchWin(MySide(side)));
    }

    /// <summary>
    /// The host's statistics and play-by-play, so the others record the same match.
    /// </summary>
    public void SendMatchDetail(MatchFact fact)
    {
        photonView.RPC("RpcMatchDetail", PhotonTargets.Others, JsonUtility.ToJson(fact), id);
    }

    [PunRPC]
    void RpcMatchDetail(string json, int senderId)
    {
        if (!IsOnThisMatch(senderId) || amITheOneToCalculate)
        {
            return;
        }
        MatchFact fact = JsonUtility.FromJson<MatchFact>(json);
        GamePlayController game = GamePlayController.instance;
        game.currentSet = fact.currentSet;
        game.totalTime = fact.totalTime;
        game.set1PBP = fact.set1PBP;
        game.set2PBP = fact.set2PBP;
        game.set3PBP = fact.set3PBP;
        game.set4PBP = fact.set4PBP;
        game.set5PBP = fact.set5PBP;
        if (team == 2)
        {
            game.set1PBP.Invert();
            game.set2PBP.Invert();
            game.set3PBP.Invert();
            game.set4PBP.Invert();
            game.set5PBP.Invert();
            game.s1StatsP1 = fact.s1StatsP2;
            game.s2StatsP1 = fact.s2StatsP2;
            game.s3StatsP1 = fact.s3StatsP2;
            game.s4StatsP1 = fact.s4StatsP2;
            game.s5StatsP1 = fact.s5StatsP2;
            game.s1StatsP2 = fact.s1StatsP1;
            game.s2StatsP2 = fact.s2StatsP1;
            game.s3StatsP2 = fact.s3StatsP1;
            game.s4StatsP2 = fact.s4StatsP1;
            game.s5StatsP2 = fact.s5StatsP1;
            game.matchStatsP1 = fact.matchStatP2;
            game.matchStatP2 = fact.matchStatsP1;
        }
        else
        {
            game.s1StatsP1 = fact.s1StatsP1;
            game.s2StatsP1 = fact.s2StatsP1;
            game.s3StatsP1 = fact.s3StatsP1;
            game.s4StatsP1 = fact.s4StatsP1;
            game.s5StatsP1 = fact.s5StatsP1;
            game.s1StatsP2 = fact.s1StatsP2;
            game.s2StatsP2 = fact.s2StatsP2;
            game.s3StatsP2 = fact.s3StatsP2;
            game.s4StatsP2 = fact.s4StatsP2;
            game.s5StatsP2 = fact.s5StatsP2;
            game.matchStatsP1 = fact.matchStatsP1;
            game.matchStatP2 = fact.matchStatP2;
        }
    }

    /// <summary>
    /// A card this player threw. The others show it on its thrower's side.
    /// </summary>
    public void CallRPCRpcP2Throw(int cardIndex, bool isOtherPlayerDeactive)
    {
        photonView.RPC("RpcP2Throw", PhotonTargets.Others, cardIndex, isOtherPlayerDeactive, id, team);
    }

    [PunRPC]
    void RpcP2Throw(int cardIndex, bool isOtherPlayerDeactive, int senderId, int senderTeam)
    {
        if (!IsOnThisMatch(senderId))
        {
            return;
        }
        ThrowCard(cardIndex, senderId, senderTeam, false);
    }

    /// <summary>
    /// A card of an AI player. Sent to all: the master running the AI has not played it either.
    /// </summary>
    public void CallRPCRpcAIThrow(int card, bool isAI, int aiTeam, int aiId)
    {
        photonView.RPC("RpcAIThrow", PhotonTargets.All, card, isAI, aiTeam, aiId);
    }

    [PunRPC]
    void RpcAIThrow(int card, bool isAI, int aiTeam, int aiId)
    {
        if (!IsOnThisMatch(aiId))
        {
            return;
        }
        ThrowCard(card, aiId, aiTeam, isAI);
    }

    void ThrowCard(int card, int playerId, int playerTeam, bool isAI)
    {
        if (playerTeam == team)
        {
            ActiveTacticController.instance.OurTeamUseCard(card, playerId, isAI);
        }
        else
        {
            ActiveTacticController.instance.Team2UseCard(card, playerId, isAI);
            GamePlayController.instance.P2Throw();
        }
    }

    // This player's bonuses, which the other side applies to its p2.
    public void CallSendBonusEffect(float bonus)
    {
        photonView.RPC("RpcBonusEffect", PhotonTargets.Others, bonus, id, team);
    }

    [PunRPC]
    void RpcBonusEffect(float bonus, int senderId, int senderTeam)
    {
        if (IsOnThisMatch(senderId) && senderTeam != team)
        {
            ActiveTacticController.instance.p2BonnusEffect = bonus;
        }
    }

    public void CallRpcSendBonusFinalSet(float bonus)
    {
        photonView.RPC("RpcBonusFinalSet", PhotonTargets.Others, bonus, id, team);
    }

    [PunRPC]
    void RpcBonusFinalSet(float bonus, int senderId, int senderTeam)
    {
        if (IsOnThisMatch(senderId) && senderTeam != team)
        {
            GamePlayController.instance.p2FinalSetBonus = bonus;
        }
    }

    public void CallRpcSendbonusTieBreak(float bonus)
    {
        photonView.RPC("RpcBonusTieBreak", PhotonTargets.Others, bonus, id, team);
    }

    [PunRPC]
    void RpcBonusTieBreak(float bonus, int senderId, int senderTeam)
    {
        if (IsOnThisMatch(senderId) && senderTeam != team)
        {
            GamePlayController.instance.p2TiebreakBonus = bonus;
        }
    }

    public void AiSendIcon(int icon, int playerId)
    {
        photonView.RPC("RpcSendIcon", PhotonTargets.All, icon, playerId);
    }

    [PunRPC]
    void RpcSendIcon(int icon, int playerId)
    {
        if (IsOnThisMatch(playerId))
        {
            GameManager.instance.SendIconInGame(icon, playerId);
        }
    }

    /// <summary>
    /// From the master: a card's energy effect on the coach. The master logs it for the club; the
    /// host, which keeps the coach's energy, applies it.
    /// </summary>
    public void SendEnergyEffectOfPlayer(float energy, int playerId)
    {
        photonView.RPC("RpcEnergyEffect", PhotonTargets.All, energy, playerId);
    }

    [PunRPC]
    void RpcEnergyEffect(float energy, int playerId)
    {
        if (PhotonNetwork.isMasterClient)
        {
            GameManager.instance.PushEnergy(energy, playerId);
        }
        if (amITheOneToCalculate)
        {
            energyTennisCoach = Mathf.Max(0, energyTennisCoach + energy);
        }
    }

    /// <summary>
    /// This player's cards' effect on the coach's rating. The master logs it for the club and takes
    /// it off the coach, in the units a card's effect has on a player (a tenth of the rating shown
    /// x10).
    /// </summary>
    public void SendDamagedOfPlayer(float damage)
    {
        photonView.RPC("RpcDamaged", PhotonTargets.MasterClient, damage, id);
    }

    [PunRPC]
    void RpcDamaged(float damage, int playerId)
    {
        GameManager.instance.PushRating(damage, playerId);
        ratingTennisCoach = Mathf.Max(0, ratingTennisCoach + damage * 0.1f);
    }

    #endregion

    #region Result

    /// <summary>
    /// Pays the match out when it ends (EventController.RewardMatch, or an opponent who left); the
    /// state is already Win or Lose.
    /// - Ranked 1vs1 and 2vs2: the prize on a win (the entry fee of half the prize was taken when
    ///   the match loaded), a row in the history, then the MMR moves, unless the refresh's
    ///   celebration games are still running.
    /// - Tournaments: the host reports the result into the bracket; a loss ends this player's run.
    /// - Club matches: the card's creator writes the result into the club's message.
    /// Then this player goes back to where the match was found.
    /// </summary>
    public void Reward()
    {
        GameData data = GameManager.instance.gameData;
        bool isWin = GameManager.instance.gameState == GameState.Win;

        if (is1vs1 || is2vs2)
        {
            if (isWin)
            {
                data.cash += totalPrize;
                GameManager.instance.AddTotalWinning(totalPrize);
            }
            p1.money = data.cash;
            // The row shows the rating the match was played at, and the change that follows.
            EventController.instance.AddedMatchToDatabase();
            if (data.celebratingGamesRemaining > 0)
            {
                data.celebratingGamesRemaining--;
            }
            else
            {
                data.mmr = Mathf.Max(0, data.mmr + (isWin ? 1 : -1) * EvaluateMmrAdding(p1.MMR));
            }
            p1.MMR = data.mmr;
            p1.remains = data.celebratingGamesRemaining;
            // The first ranked matches are easier: the AI plays a fixed kind of card (MatchData.AILOOP)
            // while this counts down.
            if (data.matchPvp > 0)
            {
                data.matchPvp--;
            }
            GameManager.instance.UpdateHighScore();
            EventController.instance.UpdateTrophy();
        }

        if (isTournament || isTournament2vs2)
        {
            if (amITheOneToCalculate)
            {
                MultiplayerMatchOnTournamentData result = new MultiplayerMatchOnTournamentData();
                result.ms = EventController.instance.CurrentMatchResult();
                result.ms.isP1Win = isWin;
                result.p1 = p1;
                result.p2 = p2;
                result.p3 = p3;
                result.p4 = p4;
                photonView.RPC("RpcTournamentResult", PhotonTargets.MasterClient, JsonUtility.ToJson(result), nrMatch);
            }
            if (!isWin)
            {
                EventController.instance.didLoseOnlineTournament = true;
            }
        }

        if (isFriendly1vs1 || isTeamMatch || isLegendMatch)
        {
            if (msgMatch.gameID == data.gameID)
            {
                WriteClubResult(isWin);
            }
            GameManager.instance.isLookingForMatchInClub = false;
            GameManager.instance.iCreatedMatchFriendly = false;
        }

        // A friendly has no record of its own (GamePlayController.SaveRecord keeps one per mode).
        if (isFriendly1vs1)
        {
            GameManager.instance.SaveGameData();
        }
        else
        {
            GamePlayController.instance.SaveRecord();
        }

        EventController.instance.inGamePanel.gameObject.SetActive(false);
        EventController.instance.scoreboard.gameObject.SetActive(false);
        EventController.instance.bottomBar.gameObject.SetActive(false);
        EventController.instance.TopBarBottomButtons.gameObject.SetActive(true);
        // The bracket first: a won final pays its prize as it is drawn.
        if (isTournament || isTournament2vs2)
        {
            EventController.instance.onlineTournamentRoundsPanel.gameObject.SetActive(true);
            EventController.instance.UpdateScoreboardOnlineTournamentPanel();
        }
        EventController.instance.UpdateUIsMenu();
        EventController.instance.UpdateGoldCash();
        if (is1vs1 || is2vs2)
        {
            EventController.instance.ShowHistoryMultiplayer();
        }
        if (isFriendly1vs1 || isTeamMatch || isLegendMatch)
        {
            EventController.instance.chatPanel.gameObject.SetActive(true);
            referMsg.Display();
        }
        // A tournament's room stays until its final (TournamentPanelCR).
        if (!isTournament && !isTournament2vs2)
        {
            LeaveMatchRoom();
        }
    }

    /// <summary>
    /// The card's result, from its club's view (this player's side): the score, the points won for
    /// the club, the other side's line-up; then the club's system message.
    /// </summary>
    void WriteClubResult(bool isWin)
    {
        GameData data = GameManager.instance.gameData;
        msgMatch.sts = 2;
        msgMatch.ms = EventController.instance.CurrentMatchResult();
        msgMatch.ms.isP1Win = isWin;
        if (isTeamMatch)
        {
            ClubWarInfo ourClub = team == 1 ? c1 : c2;
            msgMatch.c2 = team == 1 ? c2 : c1;
            msgMatch.pA = isWin ? EventController.instance.CalculateRewardPointTeamMatch(ourClub.sum, team) : 0;
            data.club.scoreWar += msgMatch.pA;
            msgMatch.sC = data.club.scoreWar;
        }
        else if (isLegendMatch)
        {
            // The coach keeps the energy and rating it ended with; beaten, it waits for the next one.
            data.legendCoach.energy = (int)energyTennisCoach;
            data.legendCoach.ratting = (int)ratingTennisCoach;
            if (isWin)
            {
                data.legendCoach.sts = 1;
                data.legendCoach.timeDefeat = System.DateTime.UtcNow.ToFileTimeUtc().ToString();
            }
            GameManager.instance.SaveLegendTennisCoachInfo(data.legendCoach);
            msgMatch.c2 = c2;
            msgMatch.pA = isWin ? data.legendCoach.score : 0;
            data.club.scoreTitan += msgMatch.pA;
            msgMatch.sC = data.club.scoreTitan;
        }
        if (msgMatch.pA > 0)
        {
            data.club.Recalculate();
            GameManager.instance.SaveClubInfo(data.club);
        }
        GameManager.instance.tmpMsgMatch = msgMatch;
        GameManager.instance.UpdateMatchResult();
        GameManager.instance.UpdateMessageMatchResultType(msgMatch, msgMatch.messageType);
    }

    /// <summary>
    /// How far a ranked match moves the MMR (a magnitude: up on a win, down on a loss): Elo with
    /// K = 30 against the other side, so beating a stronger side gains more than losing to it costs.
    /// </summary>
    public int EvaluateMmrAdding(int mmr)
    {
        float opponentMMR = is2vs2 || isTournament2vs2 ? (p3.MMR + p4.MMR) * 0.5f : p2.MMR;
        float expected = 1f / (1f + Mathf.Pow(10f, (opponentMMR - mmr) / 400f));
        float score = GameManager.instance.gameState == GameState.Win ? 1f : 0f;
        return Mathf.RoundToInt(30 * Mathf.Abs(score - expected));
    }

    /// <summary>
    /// A made-up weekly history for an AI player's profile (GenerateGraphRanking): 1 to 3 seasons
    /// of 22 weeks, the last one cut short, in order, climbing to its world rank and MMR now. Ranks
    /// stay within 1-1000 and trophies within 0-7000, the graph's scale.
    /// </summary>
    public List<Vector5int> RandomRanks(int ftfRank, int mmr)
    {
        List<Vector5int> ranks = new List<Vector5int>();
        int rank = Mathf.Clamp(ftfRank, 1, 1000);
        int trophies = Mathf.Clamp(mmr, 0, 7000);
        int startRank = Random.Range(rank, 1001);
        int startTrophies = Random.Range(0, trophies + 1);
        int weeks = Random.Range(0, 3) * 22 + Random.Range(1, 23);
        for (int i = 0; i < weeks; i++)
        {
            float t = weeks == 1 ? 1 : (float)i / (weeks - 1);
            int weekRank = Mathf.Clamp(Mathf.RoundToInt(Mathf.Lerp(startRank, rank, t)) + Random.Range(-20, 21), 1, 1000);
            int weekTrophies = Mathf.Clamp(Mathf.RoundToInt(Mathf.Lerp(startTrophies, trophies, t)) + Random.Range(-50, 51), 0, 7000);
            if (i == weeks - 1)
            {
                weekRank = rank;
                weekTrophies = trophies;
            }
            // The global rank follows the trophies: 7000 is first.
            ranks.Add(new Vector5int(i / 22 + 1, i % 22 + 1, weekRank, weekTrophies, 1 + (7000 - weekTrophies) / 7));
        }
        return ranks;
    }

    #endregion
}
