/*
 * Keeps the shared bracket of an online knockout tournament and plays out matches in which every
 * player is AI. Teams are numbered from 1 and each has a position (round x, slot y); MatchOfPos
 * turns a position into a match index, pairing adjacent slots. Init creates the state and
 * InitForTheTournament seeds teams and first-round matches from MultiplayerManager's player list.
 * On the master client, Update periodically calls CheckForAvailableMatch, which finds two teams
 * sharing a match, marks it Loading and, for all-AI matches, starts RandomResultMatch; that
 * coroutine writes a random result after a delay, moves the winner up and opens the next match.
 * OnPhotonSerializeView sends the state to other clients as JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RequireComponent keeps a PhotonView on this object; the bracket state is synchronized through it
/// in OnPhotonSerializeView.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class TournamentOnlineController : Photon.MonoBehaviour
{
    
    /// <summary>
    /// Set to this component in Awake; RandomResultMatch reaches the bracket through it, so only
    /// one such component should be active.
    /// </summary>
    public static TournamentOnlineController instance;


    /// <summary>
    /// Holds the started flag, team positions, team rosters and match statuses, which are exactly
    /// what OnPhotonSerializeView sends; on receiving clients the last three are replaced whole on
    /// every update.
    /// </summary>
    public TournamentOnlineObject onlineObject;
    public string json;
    /// <summary>
    /// Carried as the last value of each serialization; this class does nothing else with it.
    /// </summary>
    public int a;
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns the index of the team whose ids contain id, searching from 1 because slot 0 of teams
    /// is unused. Returns 0 when no team matches or when neither tournament flag is set; both
    /// branches search the same way.
    /// </summary>
    public int TeamPositionWithId(int id)
    {
        if (MultiplayerManager.instance.isTournament)
        {
            for (int i = 1; i < onlineObject.teamsTournamentInfo.teams.Length; i++)
            {
                foreach (var item in onlineObject.teamsTournamentInfo.teams[i].ids)
                {
                    if (item == id)
                    {
                        return i;
                    }
                }
            }
        }
        else if (MultiplayerManager.instance.isTournament2vs2)
        {
            for (int i = 1; i < onlineObject.teamsTournamentInfo.teams.Length; i++)
            {
                foreach (var item in onlineObject.teamsTournamentInfo.teams[i].ids)
                {
                    if (item == id)
                    {
                        return i;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Seeds 2^N teams, N being totalRoundOnlineTournament, from the matchmaking order in
    /// playersOnlineObject.pos, puts each in round 0 and opens the first-round matches. With N = 3,
    /// teams 1 to 8 start at slots 0 to 7 and matches 0 to 3 become NotStart. Arrays are indexed
    /// from 1, so teams and positions need 2^N + 1 entries, and onlineObject must already exist,
    /// for example through Init.
    /// </summary>
    public void InitForTheTournament()
    {
        if (MultiplayerManager.instance.numberPlayersOfTeam == 1)
        {
            for (int i = 1; i <= (1 << MultiplayerManager.instance.totalRoundOnlineTournament); ++i)
            {
                onlineObject.teamsTournamentInfo.teams[i] = new Team(MultiplayerManager.instance.playersOnlineObject.pos[i]);
            }
            for (int i = 1; i <= (1 << MultiplayerManager.instance.totalRoundOnlineTournament); ++i)
            {
                onlineObject.teamsPosition.tournamentTeamsPosition[i] = new Pair();
                onlineObject.teamsPosition.tournamentTeamsPosition[i].x = 0;
                onlineObject.teamsPosition.tournamentTeamsPosition[i].y = i - 1;
            }
            for (int i = 1; i <= (1 << (MultiplayerManager.instance.totalRoundOnlineTournament - 1)); ++i)
            {
                onlineObject.onlineMatchesStatus.listMatches[i - 1].matchStatus = MatchStatus.NotStart;
            }
        }
        else
        {
            // Doubles pair consecutive entries: with N = 2, i runs 1, 3, 5, 7 and team (i+1)/2
            // gets pos[i] and pos[i+1]. So teams 1 to 4 hold players 1-2, 3-4, 5-6 and 7-8, and
            // pos needs 2^(N+1) + 1 entries.
            for (int i = 1; i <= (1 << MultiplayerManager.instance.totalRoundOnlineTournament)*2; i += 2)
            {
                onlineObject.teamsTournamentInfo.teams[(i + 1) / 2] = new Team(MultiplayerManager.instance.playersOnlineObject.pos[i], MultiplayerManager.instance.playersOnlineObject.pos[i + 1]);
            }
            for (int i = 1; i <= (1 << MultiplayerManager.instance.totalRoundOnlineTournament); ++i)
            {
                onlineObject.teamsPosition.tournamentTeamsPosition[i] = new Pair();
                onlineObject.teamsPosition.tournamentTeamsPosition[i].x = 0;
                onlineObject.teamsPosition.tournamentTeamsPosition[i].y = i - 1;
            }
            for (int i = 1; i <= (1 << (MultiplayerManager.instance.totalRoundOnlineTournament - 1)); ++i)
            {
                onlineObject.onlineMatchesStatus.listMatches[i - 1].matchStatus = MatchStatus.NotStart;
            }
        }
        
    }

    /// <summary>
    /// Maps round x, slot y to a match index by counting all slots of earlier rounds plus y, then
    /// halving, so slots 2k and 2k+1 share a match. With N = 2, round 0 slots 0 to 3 give matches
    /// 0, 0, 1, 1, and round 1 slots 0 and 1 give t = 4 and 5, which is match 2, the final. A
    /// position outside the bracket, such as x = N after winning the final, falls through and
    /// returns 0.
    /// </summary>
    public int MatchOfPos(int x, int y)
    {
        int t = 0;
        for (int i = 0; i < MultiplayerManager.instance.totalRoundOnlineTournament; ++i)
        {
            for (int j = 0; j < (1 << (MultiplayerManager.instance.totalRoundOnlineTournament - i)); ++j)
            {
                if (i == x && j == y)
                {
                    return t / 2;
                }
                t++;
            }
        }
        return 0;
    }

    /// <summary>
    /// Opens the match at this position so that CheckForAvailableMatch can pair its teams.
    /// </summary>
    public void MarkMatchReached(int x, int y)
    {
        onlineObject.onlineMatchesStatus.listMatches[MatchOfPos(x, y)].matchStatus = MatchStatus.NotStart;
    }

    /// <summary>
    /// Compares every ordered pair of teams; two teams whose positions map to the same match index
    /// are its two sides. A NotStart match is set to Loading before the AI check, so the reverse
    /// pair (j, i) cannot start it a second time, and a match with any human player is left at
    /// Loading here. Teams that lost keep their old position, whose match is Finished, so they are
    /// not paired again.
    /// </summary>
    public void CheckForAvailableMatch()
    {
        if (!onlineObject.isTournamentStarted)
        {
            return;
        }
        for (int i = 1; i < onlineObject.teamsPosition.tournamentTeamsPosition.Length; ++i)
        {
            for(int j = 1; j < onlineObject.teamsPosition.tournamentTeamsPosition.Length; ++j)
            {
                if(i != j)
                {
                    if(MatchOfPos(onlineObject.teamsPosition.tournamentTeamsPosition[i].x, onlineObject.teamsPosition.tournamentTeamsPosition[i].y) ==
                        MatchOfPos(onlineObject.teamsPosition.tournamentTeamsPosition[j].x, onlineObject.teamsPosition.tournamentTeamsPosition[j].y))
                    {
                        int m = MatchOfPos(onlineObject.teamsPosition.tournamentTeamsPosition[j].x, onlineObject.teamsPosition.tournamentTeamsPosition[j].y);
                        if(onlineObject.onlineMatchesStatus.listMatches[m].matchStatus == MatchStatus.NotStart)
                        {
                            onlineObject.onlineMatchesStatus.listMatches[m].matchStatus = MatchStatus.Loading;
                            if(MultiplayerManager.instance.numberPlayersOfTeam == 1)
                            {
                                // Teams store player ids; PositionOfPlayerWithID turns them into
                                // indices into playersInfos.
                                int playerAPos = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(onlineObject.teamsTournamentInfo.teams[i].ids[0]);
                                int playerBPos = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(onlineObject.teamsTournamentInfo.teams[j].ids[0]);
                                if (MultiplayerManager.instance.playersOnlineObject.playersInfos[playerAPos].isAI && MultiplayerManager.instance.playersOnlineObject.playersInfos[playerBPos].isAI)
                                {
                                    StartCoroutine(RandomResultMatch(m, i, j));
                                }
                            }
                            else
                            {
                                int player1A = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(onlineObject.teamsTournamentInfo.teams[i].ids[0]);
                                int player2A = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(onlineObject.teamsTournamentInfo.teams[i].ids[1]);
                                int player1B = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(onlineObject.teamsTournamentInfo.teams[j].ids[0]);
                                int player2B = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(onlineObject.teamsTournamentInfo.teams[j].ids[1]);
                                if(MultiplayerManager.instance.playersOnlineObject.playersInfos[player1A].isAI
                                    && MultiplayerManager.instance.playersOnlineObject.playersInfos[player2A].isAI
                                    && MultiplayerManager.instance.playersOnlineObject.playersInfos[player1B].isAI
                                    && MultiplayerManager.instance.playersOnlineObject.playersInfos[player2B].isAI)
                                {
                                    StartCoroutine(RandomResultMatch(m, i, j));
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Simulates all-AI match p between teams i and j. It waits 30 to 59 whole seconds, since
    /// integer Random.Range excludes 60, then marks p Finished, stores a random score and the
    /// players, and moves the winner up.
    /// </summary>
    IEnumerator RandomResultMatch(int p, int i, int j)
    {
        // The flag selects singles; otherwise each team is read as doubles with two ids.
        if(MultiplayerManager.instance.isTournament)
        {
            int playerAPos = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(onlineObject.teamsTournamentInfo.teams[i].ids[0]);
            int playerBPos = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(onlineObject.teamsTournamentInfo.teams[j].ids[0]);
            // Player indices are looked up before the wait, and the real-time wait keeps running
            // while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(30, 60));

            onlineObject.onlineMatchesStatus.listMatches[p].matchStatus = MatchStatus.Finished;
            onlineObject.onlineMatchesStatus.listMatches[p].ms = EventController.instance.RandomMatchResult(
                MultiplayerManager.instance.format,
                (int)MultiplayerManager.instance.playersOnlineObject.playersInfos[playerAPos].tennisLevel,
                (int)MultiplayerManager.instance.playersOnlineObject.playersInfos[playerBPos].tennisLevel);
            onlineObject.onlineMatchesStatus.listMatches[p].p1 = MultiplayerManager.instance.playersOnlineObject.playersInfos[playerAPos];
            onlineObject.onlineMatchesStatus.listMatches[p].p2 = MultiplayerManager.instance.playersOnlineObject.playersInfos[playerBPos];
            int winner;
            if (onlineObject.onlineMatchesStatus.listMatches[p].ms.isP1Win)
            {
                // The winner moves one round up and its slot is halved: a team at (0, 3) goes to
                // (1, 1), which MatchOfPos maps to match 2 when N = 2. The loser keeps its old
                // position.
                TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[i].x++;
                TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[i].y /= 2;
                winner = i;
            }
            else
            {
                TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[j].x++;
                TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[j].y /= 2;
                winner = j;
            }

            // Opens the winner's next match only if no team had reached it yet; if the opponent
            // arrived first it is already NotStart and stays so. After the final, MatchOfPos
            // returns 0 for the champion, match 0 is Finished, and nothing changes.
            if (TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[TournamentOnlineController.instance.MatchOfPos(
                TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[winner].x,
                TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[winner].y)].matchStatus == MatchStatus.NotReached)
            {
                TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[TournamentOnlineController.instance.MatchOfPos(
                    TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[winner].x,
                    TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[winner].y)].matchStatus = MatchStatus.NotStart;
            }
        }
        else
        {
            int player1B = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(onlineObject.teamsTournamentInfo.teams[i].ids[0]);
            int player2B = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(onlineObject.teamsTournamentInfo.teams[i].ids[1]);
            int player3B = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(onlineObject.teamsTournamentInfo.teams[j].ids[0]);
            int player4B = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(onlineObject.teamsTournamentInfo.teams[j].ids[1]);
            yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(30, 60));

            onlineObject.onlineMatchesStatus.listMatches[p].matchStatus = MatchStatus.Finished;
            // Each side's strength is the sum of its two players' tennis levels, for example 3 + 5
            // = 8 against 4 + 4 = 8.
            onlineObject.onlineMatchesStatus.listMatches[p].ms = EventController.instance.RandomMatchResult(
                MultiplayerManager.instance.format,
                (int)MultiplayerManager.instance.playersOnlineObject.playersInfos[player1B].tennisLevel + (int)MultiplayerManager.instance.playersOnlineObject.playersInfos[player2B].tennisLevel,
                (int)MultiplayerManager.instance.playersOnlineObject.playersInfos[player3B].tennisLevel + (int)MultiplayerManager.instance.playersOnlineObject.playersInfos[player4B].tennisLevel);
            onlineObject.onlineMatchesStatus.listMatches[p].p1 = MultiplayerManager.instance.playersOnlineObject.playersInfos[player1B];
            onlineObject.onlineMatchesStatus.listMatches[p].p2 = MultiplayerManager.instance.playersOnlineObject.playersInfos[player2B];
            onlineObject.onlineMatchesStatus.listMatches[p].p3 = MultiplayerManager.instance.playersOnlineObject.playersInfos[player3B];
            onlineObject.onlineMatchesStatus.listMatches[p].p4 = MultiplayerManager.instance.playersOnlineObject.playersInfos[player4B];
            int winner;
            if (onlineObject.onlineMatchesStatus.listMatches[p].ms.isP1Win)
            {
                TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[i].x++;
                TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[i].y /= 2;
                winner = i;
            }
            else
            {
                TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[j].x++;
                TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[j].y /= 2;
                winner = j;
            }

            if (TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[TournamentOnlineController.instance.MatchOfPos(
                TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[winner].x,
                TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[winner].y)].matchStatus == MatchStatus.NotReached)
            {
                TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[TournamentOnlineController.instance.MatchOfPos(
                    TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[winner].x,
                    TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[winner].y)].matchStatus = MatchStatus.NotStart;
            }
        }
      
    }

    /// <summary>
    /// Returns the first team index, from 1, whose position maps to match nrMatch and which is not
    /// the team holding meID. Returns -1 when no such team is there yet, for example while the
    /// opponent is still playing the previous round.
    /// </summary>
    public int FindOpponentTeamPos(int nrMatch, int meID)
    {
        for(int i = 1; i < onlineObject.teamsPosition.tournamentTeamsPosition.Length; ++i)
        {
            if(MatchOfPos(onlineObject.teamsPosition.tournamentTeamsPosition[i].x, onlineObject.teamsPosition.tournamentTeamsPosition[i].y) == nrMatch
                && TeamPositionWithId(meID) != i)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Replaces all bracket state with a new object; call it before InitForTheTournament, which
    /// writes into this object's arrays.
    /// </summary>
    public void Init()
    {
        onlineObject = new TournamentOnlineObject();
        onlineObject.Init();
    }

    void Update()
    {
        // Runs on frames 1, 91, 181 and so on, and only on the master client, so a single client
        // decides which matches start.
        if(Time.frameCount % 90 == 1)
        {
            if (MultiplayerManager.instance.isTournament || MultiplayerManager.instance.isTournament2vs2)
            {
                if (onlineObject.isTournamentStarted && PhotonNetwork.isMasterClient)
                {
                    CheckForAvailableMatch();
                }
            }
        }
    }

    /// <summary>
    /// The view's owner writes and every other client reads, so values must be read in the same
    /// order and types they are written: a bool, three JSON strings, then an int. On reading, the
    /// JSON replaces teamsPosition, teamsTournamentInfo and onlineMatchesStatus with new objects.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        
        if (stream.isWriting)
        {
            stream.SendNext(onlineObject.isTournamentStarted);
            stream.SendNext(JsonUtility.ToJson(onlineObject.teamsPosition));
            stream.SendNext(JsonUtility.ToJson(onlineObject.teamsTournamentInfo));
            stream.SendNext(JsonUtility.ToJson(onlineObject.onlineMatchesStatus));
            stream.SendNext(a);
        }
        else
        {
            onlineObject.isTournamentStarted = (bool)stream.ReceiveNext();
            onlineObject.teamsPosition = JsonUtility.FromJson<OnlineTournamentTeamsPosition>((string)stream.ReceiveNext());
            onlineObject.teamsTournamentInfo = JsonUtility.FromJson<TeamsInfoInTournament>((string)stream.ReceiveNext());
            onlineObject.onlineMatchesStatus = JsonUtility.FromJson<OnlineMatchesStatus>((string)stream.ReceiveNext());
            a = (int)stream.ReceiveNext();
        }
    }
}
