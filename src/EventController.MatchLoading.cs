/*
 * Coroutine that plays a one-time loading bar for the match at index curr. If the local player
 * started the match, it then fills the multiplayer manager's player slots, waits two seconds,
 * enters the game and records which match is running. The didLoad flags keep a match index from
 * loading twice. Whichever client is master then marks that match as playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class EventController : MonoBehaviour
{
    public IEnumerator LoadingMatchCR(GameObject pair, int curr, bool isMeStartThisMatch)
    {
        #region LOADING
        // A repeat call for the same index exits at once; the flag is set before the first yield,
        // so overlapping starts are blocked too.
        if (didLoad[curr])
        {
            yield break;
        }
        didLoad[curr] = true;

        // time counts down each frame, while totalLoadingTime stays fixed as the divisor for the
        // fill fraction.
        float time = 4;
        float totalLoadingTime = 4;
        if (pair != null)
        {
            // The pair's last child is treated as the loading bar, and its first child is
            // stretched along x.
            GameObject tmp = pair.transform.GetChild(pair.transform.childCount - 1).gameObject;

            tmp.gameObject.SetActive(true);
            while (time > 0)
            {
                time -= Time.deltaTime;

                // The bar redraws on roughly 5% of frames and always on the last one, giving
                // stepped progress. At time 1 the x scale is 1 - 1/4 = 0.75; on the final pass it
                // is at least 1.
                if (UnityEngine.Random.Range(0f, 1f) < 0.05f || time <= 0)
                {

                    if (tmp != null)
                    {
                        tmp.transform.GetChild(0).localScale = new Vector3(1 - time / totalLoadingTime, 1, 1);
                    }
                }
                yield return null;
                if (time < 0)
                    break;
            }
        }
        #endregion LOADING

        // With a null pair the wait is skipped and control comes straight here.
        if (isMeStartThisMatch)
        {

            // The tournament branch fills two slots, for the local player and one opponent.
            if (MultiplayerManager.instance.isTournament)
            {
                int pos1 = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(MultiplayerManager.instance.id);
                int pos2 = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(MultiplayerManager.instance.opponentID);
                MultiplayerManager.instance.p1 = MultiplayerManager.instance.playersOnlineObject.playersInfos[pos1];
                MultiplayerManager.instance.p2 = MultiplayerManager.instance.playersOnlineObject.playersInfos[pos2];
                MultiplayerManager.instance.AssignTeamToPlayers();

                yield return new WaitForSeconds(2);


                MultiplayerManager.instance.EnterGame();

                MultiplayerManager.instance.nrMatch = curr;
                MultiplayerManager.instance.tmpMatchTournament = TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[curr];
            }
            else
            {
                // The other branch fills four slots: the local player, idP2 and two opponents.
                int pos1 = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(MultiplayerManager.instance.id);
                int pos2 = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(MultiplayerManager.instance.idP2);
                int pos3 = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(MultiplayerManager.instance.opponentID);
                int pos4 = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(MultiplayerManager.instance.opponentID2);
                MultiplayerManager.instance.p1 = MultiplayerManager.instance.playersOnlineObject.playersInfos[pos1];
                MultiplayerManager.instance.p2 = MultiplayerManager.instance.playersOnlineObject.playersInfos[pos2];
                MultiplayerManager.instance.p3 = MultiplayerManager.instance.playersOnlineObject.playersInfos[pos3];
                MultiplayerManager.instance.p4 = MultiplayerManager.instance.playersOnlineObject.playersInfos[pos4];
                MultiplayerManager.instance.AssignTeamToPlayers();
                yield return new WaitForSeconds(2);
                MultiplayerManager.instance.EnterGame();

                MultiplayerManager.instance.nrMatch = curr;
                MultiplayerManager.instance.tmpMatchTournament = TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[curr];
            }
        }




        // This step runs whether or not this client started the match.
        if (PhotonNetwork.isMasterClient)
        {
            TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[curr].matchStatus = MatchStatus.Playing;
        }
    }
}
