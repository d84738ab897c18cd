/*
 * Rebuilds the online tournament bracket screen from the current tournament state each time it is
 * called. It first deletes the clones left by the previous build. It then lays out round headers,
 * clones one match template into a binary tree whose later matches sit midway between their two
 * feeders, and draws elbow connectors and column dividers. The match panels are kept as content
 * children in round order, so child n is match n of listMatches, and the fill pass that walks
 * every match slot depends on that. It finishes by showing players, scores, status and the winner,
 * paying the prize once through didWinOnlineTournament, and refreshing the player header.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class EventController : MonoBehaviour
{

    //-------------------------Multiplayer-Events-Controller-------------------------

    public void UpdateScoreboardOnlineTournamentPanel()
    {
        // Hands child 3 of the bracket area (the same parent whose rect bounds the content size
        // further down) to DeactiveObjectAfter with an argument of 1, at the start of every
        // rebuild.
        DeactiveObjectAfter(instance.onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(1).GetChild(3).gameObject, 1f);
        nextButtonInTournament.gameObject.SetActive(false);
        // content holds the match panels, the winner panel and the column dividers. Every lookup
        // in this method uses fixed child indices, so reordering this hierarchy breaks them.
        GameObject content = onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).gameObject;
        // teamDistanceTmp is the header row above the bracket; its first child is the template for
        // one column label.
        GameObject teamDistanceTmp = onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(0).gameObject;
        #region destroyOldObjects 
        // A rebuild finds the previous pass's childless divider clones at the front. This deletes
        // childless objects at index 1 until the child there has children (a match panel), which
        // leaves one divider at index 0. DestroyImmediate is needed because childCount and
        // GetChild must change inside the loop; a deferred Destroy would never end it.
        while (content.transform.GetChild(1).childCount == 0)
        {
            DestroyImmediate(content.transform.GetChild(1).gameObject);
        }
        // Keeps three children: the object at 0, the template at 1 (it was match 1 last time) and
        // the last child. Every cloned match at index 2 is destroyed until only those remain.
        while (content.transform.childCount > 3)
        {
            DestroyImmediate(content.transform.GetChild(2).gameObject);
        }
        //to update winnerPanel to latest sibling.
        content.transform.GetChild(0).transform.SetSiblingIndex(2);
        #endregion

        // The template is reused as match 1 of round 1, and its rect size sets the grid: every
        // position below is a multiple of its width and height.
        GameObject playableObject = content.transform.GetChild(0).gameObject;
        GameObject tmpLine = teamDistanceTmp.transform.GetChild(0).gameObject;
        float playableHeight = playableObject.GetComponent<RectTransform>().rect.height;
        float playableWidth = playableObject.GetComponent<RectTransform>().rect.width;
        // separableWidth is the horizontal gap between match columns and playableDistanceFromZero
        // is the left margin of the first column, both in RectTransform units.
        float separableWidth = 90;
        float playableDistanceFromZero = 30;
        // Deletes header clones from the previous build and keeps only the template at index 0.
        while (teamDistanceTmp.transform.childCount > 1)
        {
            DestroyImmediate(teamDistanceTmp.transform.GetChild(1).gameObject);
        }
        #region instantiatingLines
        float xvalue, yValue;
        // Column pitch is one match width plus one gap; a 200-wide match gives 290.
        float _indexWidth = playableWidth + separableWidth;
        // Runs totalRoundOnlineTournament + 1 times: one header per round plus one more for the
        // column that holds the winner panel.
        for (int i = 1; i <= MultiplayerManager.instance.totalRoundOnlineTournament + 1; i++)
        {
            GameObject distLine;
            // Header 1 reuses the template itself. Later headers are clones inserted at index i-1,
            // which keeps them in left-to-right order.
            if (i != 1)
            {
                distLine = Instantiate(tmpLine, tmpLine.GetComponent<RectTransform>().anchoredPosition3D, tmpLine.GetComponent<RectTransform>().rotation);
                // SetParent keeps the world position by default, so the template's offsets and
                // scale are copied again afterwards to make the clone match it.
                distLine.GetComponent<RectTransform>().SetParent(teamDistanceTmp.transform);
                distLine.GetComponent<RectTransform>().offsetMin = tmpLine.GetComponent<RectTransform>().offsetMin;
                distLine.GetComponent<RectTransform>().offsetMax = tmpLine.GetComponent<RectTransform>().offsetMax;
                distLine.GetComponent<RectTransform>().localScale = tmpLine.GetComponent<RectTransform>().localScale;
                distLine.transform.SetSiblingIndex(i - 1);
            }
            else
            {
                distLine = tmpLine;
            }
            if (i < MultiplayerManager.instance.totalRoundOnlineTournament + 1)
            {
                // Round headers get Simplify with numerator 2^i and denominator 2^total; with
                // three rounds the calls are (2,8), (4,8) and (8,8).
                distLine.transform.GetChild(0).GetComponent<Text>().text = Simplify((1 << i), (1 << MultiplayerManager.instance.totalRoundOnlineTournament));
            }
            else
            {
                // The extra header after the last round hides its text child and shows its second
                // child instead.
                distLine.transform.GetChild(0).gameObject.SetActive(false);
                distLine.transform.GetChild(1).gameObject.SetActive(true);
            }
            // Each header is exactly one column pitch wide, so the headers tile the row without
            // gaps.
            distLine.GetComponent<RectTransform>().sizeDelta = new Vector2(_indexWidth, distLine.GetComponent<RectTransform>().sizeDelta.y);
            // Centers header i in column i-1. With pitch 290, header 2 sits at x = 290 + 145 =
            // 435, and y = -height/2 drops it by half its height below the anchor.
            xvalue = ((i - 1) * _indexWidth + _indexWidth / 2f);
            distLine.GetComponent<RectTransform>().anchoredPosition = new Vector2(xvalue, -distLine.GetComponent<RectTransform>().rect.height / 2f);
        }
        #endregion
        #region instantiatePanelsAndConstructTheWholeTournamentTree
        // Indexed [round][index], both 1-based, so slot 0 of each row and rows 0 and total+1 are
        // left empty. Round r gets 2^(total-r) matches, e.g. 4, 2 and 1 for three rounds, which is
        // 2^total - 1 matches in all.
        tmpEntitiesArray = new GameObject[MultiplayerManager.instance.totalRoundOnlineTournament + 2][];
        // Counts matches in creation order (round 1 top to bottom, then round 2, and so on). This
        // count becomes each panel's sibling index.
        int encounterOnlineTournament = 0;
        for (int round = 1; round <= MultiplayerManager.instance.totalRoundOnlineTournament; round++)
        {
            // The +1 leaves room for the unused slot 0.
            tmpEntitiesArray[round] = new GameObject[(1 << (MultiplayerManager.instance.totalRoundOnlineTournament - round)) + 1];
            for (int index = 1; index <= (1 << (MultiplayerManager.instance.totalRoundOnlineTournament - round)); index++)
            {
                encounterOnlineTournament++;
                GameObject newEntity;
                // Every match except round 1, index 1 is a clone; that first match moves the
                // template itself into place.
                if (round != 1 || index != 1)
                {
                    newEntity = Instantiate(playableObject, playableObject.GetComponent<RectTransform>().anchoredPosition3D, playableObject.GetComponent<RectTransform>().rotation);
                    // Clones are parented to content and get the template's offsets and scale
                    // after SetParent, for the same reason as the header clones.
                    newEntity.GetComponent<RectTransform>().SetParent(content.transform);
                    newEntity.GetComponent<RectTransform>().offsetMin = playableObject.GetComponent<RectTransform>().offsetMin;
                    newEntity.GetComponent<RectTransform>().offsetMax = playableObject.GetComponent<RectTransform>().offsetMax;
                    newEntity.GetComponent<RectTransform>().localScale = playableObject.GetComponent<RectTransform>().localScale;

                    // A column's left edge is (r-1)*pitch + 30, and x is the match center. With
                    // width 200 and gap 90, round 2 sits at 290 + 30 + 100 = 420.
                    xvalue = ((round - 1) * playableWidth + ((round - 1) * separableWidth)) + playableDistanceFromZero + playableWidth / 2f;
                    if (round == 1)
                    {
                        // Round 1 matches are stacked two match heights apart, starting 1.5
                        // heights down: index 1 at -1.5h, index 2 at -3.5h, index 3 at -5.5h.
                        yValue = -(2f * (index - 1) * playableHeight + ((3 * playableHeight) / 2f));
                    }
                    else
                    {
                        // A later match is centered between its two feeders 2k-1 and 2k from the
                        // previous round; round 2, index 1 averages -1.5h and -3.5h to -2.5h. This
                        // needs the previous round to be fully placed first, which the
                        // round-by-round loop gives.
                        yValue = (tmpEntitiesArray[round - 1][(index - 1) * 2 + 1].GetComponent<RectTransform>().anchoredPosition.y + tmpEntitiesArray[round - 1][(index - 1) * 2 + 2].GetComponent<RectTransform>().anchoredPosition.y) / 2;
                    }
                    newEntity.GetComponent<RectTransform>().anchoredPosition = new Vector2(xvalue, yValue);
                    tmpEntitiesArray[round][index] = newEntity;
                    // Setting the sibling index to encounter-1 makes content child n the n-th
                    // match (0-based, round order). The slot pass below uses that same number to
                    // index listMatches.
                    newEntity.transform.SetSiblingIndex(encounterOnlineTournament - 1);
                }
                else
                {
                    xvalue = ((round - 1) * playableWidth + ((round - 1) * separableWidth)) + playableDistanceFromZero + playableWidth / 2f;
                    if (round == 1)
                    {
                        yValue = -(2f * (index - 1) * playableHeight + ((3 * playableHeight) / 2f));
                    }
                    else
                    {
                        yValue = (tmpEntitiesArray[round - 1][(index - 1) * 2 + 1].GetComponent<RectTransform>().anchoredPosition.y + tmpEntitiesArray[round - 1][(index - 1) * 2 + 2].GetComponent<RectTransform>().anchoredPosition.y) / 2;
                    }
                    // The template gets the same layout formula as any other match and is stored
                    // as [1][1], so the later passes treat it like a clone.
                    playableObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(xvalue, yValue);
                    tmpEntitiesArray[1][1] = playableObject;
                    newEntity = playableObject;
                }
                // When the single final match is placed, the panel at childCount-2 (the winner
                // panel, with the divider still last) is moved one column pitch to its right at
                // the same height.
                if (round == MultiplayerManager.instance.totalRoundOnlineTournament)
                {
                    content.transform.GetChild(content.transform.childCount - 2).GetComponent<RectTransform>().anchoredPosition = new Vector2(xvalue + playableWidth + separableWidth, yValue);
                }
            }
        }
        // Content width covers total+1 columns. Height covers 2^(total-1) round-1 matches two
        // heights apart plus one spare height. Neither is allowed below the bracket area's own
        // rect; three rounds with height 100 give 4*200 + 100 = 900.
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(Mathf.Max((MultiplayerManager.instance.totalRoundOnlineTournament + 1) * (playableWidth + separableWidth), onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(1).GetComponent<RectTransform>().rect.width), Mathf.Max((1 << (MultiplayerManager.instance.totalRoundOnlineTournament - 1)) * playableHeight * 2f + playableHeight, onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(1).GetComponent<RectTransform>().rect.height));
        // The header row is widened to the same column count so it scrolls in step with the
        // bracket, again never narrower than its own area.
        teamDistanceTmp.GetComponent<RectTransform>().sizeDelta = new Vector2(Mathf.Max((MultiplayerManager.instance.totalRoundOnlineTournament + 1) * (playableWidth + separableWidth), onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(2).GetComponent<RectTransform>().rect.width), teamDistanceTmp.transform.GetComponent<RectTransform>().rect.height);
        #endregion
        // Resets each child with more than ten children to a blank state. Colors and font styles
        // are reset before every child is hidden, so the later passes only turn on what the
        // current tournament state needs.
        foreach (Transform child in content.transform)
        {
            if (child.childCount > 10)
            {
                child.GetChild(5).GetComponent<Text>().color = Color.white;
                child.GetChild(7).GetComponent<Text>().color = Color.white;
                // Children 9 to 22 are reset as one block: white, normal style, and their first
                // child hidden.
                for (int i = 9; i <= 22; i++)
                {
                    child.GetChild(i).GetComponent<Text>().color = Color.white;
                    child.GetChild(i).GetComponent<Text>().fontStyle = FontStyle.Normal;
                    child.GetChild(i).GetChild(0).gameObject.SetActive(false);
                }
                for (int i = 0; i <= child.transform.childCount - 1; i++)
                {
                    child.GetChild(i).gameObject.SetActive(false);
                }
                // Child 24 is the connector to the next round. It is grayed here and made visible
                // again by the connector pass where one is needed.
                child.transform.GetChild(24).GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 0.7f);
                child.transform.GetChild(24).GetChild(0).GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 0.7f);
            }
        }
        #region instantiatingLines
        // Second pass over the tree, now that every match has its final position, to size the
        // connectors.
        encounterOnlineTournament = 0;
        for (int round = 1; round <= MultiplayerManager.instance.totalRoundOnlineTournament; round++)
        {
            for (int index = 1; index <= (1 << (MultiplayerManager.instance.totalRoundOnlineTournament - round)); index++)
            {
                GameObject newEntity = tmpEntitiesArray[round][index];
                encounterOnlineTournament++;
                // The final match has no next round, so it is the only one without a connector.
                if (round != MultiplayerManager.instance.totalRoundOnlineTournament || index != 1)
                {
                    newEntity.transform.GetChild(24).GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 0.7f);
                    newEntity.transform.GetChild(24).GetChild(0).GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 0.7f);
                    newEntity.transform.GetChild(24).gameObject.SetActive(true);
                    // The horizontal arm runs from this match to the next-round match at
                    // (index+1)/2, which maps indices 1 and 2 to 1 and 3 and 4 to 2. Its length is
                    // the center distance minus half a width; with pitch 290 and width 200 that is
                    // 290 - 100 = 190.
                    xvalue = tmpEntitiesArray[round + 1][(index + 1) / 2].GetComponent<RectTransform>().anchoredPosition.x - newEntity.GetComponent<RectTransform>().anchoredPosition.x - (playableWidth / 2f);
                    newEntity.transform.GetChild(24).GetComponent<RectTransform>().sizeDelta = new Vector2(xvalue, 5f);
                    newEntity.transform.GetChild(24).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                    // The vertical arm is the height difference to the parent less half a match
                    // height. Round 1, index 1 gives |-2.5h - (-1.5h)| - 0.5h = 0.5h.
                    yValue = Mathf.Abs(tmpEntitiesArray[round + 1][(index + 1) / 2].GetComponent<RectTransform>().anchoredPosition.y - newEntity.GetComponent<RectTransform>().anchoredPosition.y) - playableHeight / 2;
                    newEntity.transform.GetChild(24).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(5f, yValue);
                    newEntity.transform.GetChild(24).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                    // An even index is the lower feeder of its parent, so its connector is flipped
                    // 180 degrees about x and the vertical arm points the other way.
                    if (index % 2 == 0)
                    {
                        newEntity.transform.GetChild(24).transform.eulerAngles = new Vector3(180, 0, 0);
                    }
                }
            }
        }
        #endregion
        #region constructMatchesBasedOnTournament
        // id walks every slot of every match, two slots per match, so id/2 is the global match
        // index. Each round starts on an even id, so ind%2 equals id%2 and picks the top (even) or
        // bottom (odd) side.
        int id;
        id = -1;
        // round here is 0-based, the same convention as the x of the tournamentTeamsPosition pairs
        // compared below.
        for (int round = 0; round <= MultiplayerManager.instance.totalRoundOnlineTournament - 1; round++)
        {
            // 0-based round r has 2^(total-r) slots. With two rounds, ids 0-3 cover matches 0 and
            // 1 and ids 4-5 cover match 2.
            for (int ind = 0; ind < (1 << (MultiplayerManager.instance.totalRoundOnlineTournament - round)); ind++)
            {
                id++;
                // Depends on child n being match n, which only holds until the divider is moved to
                // the front after this pass.
                GameObject newEntity = content.transform.GetChild(id / 2).gameObject;
                // Without a TournamentOnlineController instance every panel stays in the blank
                // state set above.
                if (TournamentOnlineController.instance != null)
                {
                    // A match that has a status entry and has left NotStart is drawn from that
                    // status. A match with no entry, or one not started yet, goes to the branch
                    // that places teams by their stored positions.
                    if (id / 2 < TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches.Length && TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[id / 2] != null && TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[id / 2].matchStatus != MatchStatus.NotStart)
                    {
                        if (TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[id / 2] != null && TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[id / 2].matchStatus == MatchStatus.Finished)
                        {
                            MultiplayerMatchOnTournamentData finishedMatch = TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[id / 2];
                            // The connector turns yellow when the local id is p1 and p1 won, or is
                            // p2 and p1 did not win.
                            if ((finishedMatch.p1.id == MultiplayerManager.instance.id && finishedMatch.ms.isP1Win == true) || (finishedMatch.p2.id == MultiplayerManager.instance.id && finishedMatch.ms.isP1Win == false))
                            {
                                // The child-count guard keeps the index-24 lookup to objects with
                                // more than ten children.
                                if (newEntity.transform.childCount > 10)
                                {
                                    newEntity.transform.GetChild(24).GetComponent<Image>().color = Color.yellow;
                                    newEntity.transform.GetChild(24).GetChild(0).GetComponent<Image>().color = Color.yellow;
                                }
                            }
                        }
                        if (TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[id / 2].matchStatus == MatchStatus.Loading)
                        {
                            // For a loading match, finds the local team's position and the match
                            // that position maps to. The opponent ids are copied into
                            // MultiplayerManager only when that match is this one.
                            int teamPos = TournamentOnlineController.instance.TeamPositionWithId(MultiplayerManager.instance.id);
                            int matchID = TournamentOnlineController.instance.MatchOfPos(TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[teamPos].x, TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[teamPos].y);
                            if (matchID == id / 2)
                            {
                                // With isTournament set, one opponent id is read. Otherwise two
                                // opponent ids are read, and idP2 becomes whichever of the local
                                // team's two ids is not the local player's.
                                if (MultiplayerManager.instance.isTournament)
                                {
                                    int positionOpponentOne = TournamentOnlineController.instance.FindOpponentTeamPos(id / 2, MultiplayerManager.instance.id);
                                    MultiplayerManager.instance.opponentID = TournamentOnlineController.instance.onlineObject.teamsTournamentInfo.teams[positionOpponentOne].ids.ToArray()[0];
                                }
                                else
                                {
                                    int positionOpponentOne = TournamentOnlineController.instance.FindOpponentTeamPos(id / 2, MultiplayerManager.instance.id);
                                    MultiplayerManager.instance.opponentID = TournamentOnlineController.instance.onlineObject.teamsTournamentInfo.teams[positionOpponentOne].ids.ToArray()[0];
                                    MultiplayerManager.instance.opponentID2 = TournamentOnlineController.instance.onlineObject.teamsTournamentInfo.teams[positionOpponentOne].ids.ToArray()[1];
                                    if (TournamentOnlineController.instance.onlineObject.teamsTournamentInfo.teams[teamPos].ids.ToArray()[0] == MultiplayerManager.instance.id)
                                    {
                                        MultiplayerManager.instance.idP2 = TournamentOnlineController.instance.onlineObject.teamsTournamentInfo.teams[teamPos].ids.ToArray()[1];
                                    }
                                    else
                                    {
                                        MultiplayerManager.instance.idP2 = TournamentOnlineController.instance.onlineObject.teamsTournamentInfo.teams[teamPos].ids.ToArray()[0];
                                    }

                                }
                            }

                            // Started for each slot of a loading match, with a flag telling the
                            // coroutine whether this is the local player's match.
                            StartCoroutine(LoadingMatchCR(newEntity, id / 2, matchID == id / 2));

                        }
                        if (TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[id / 2].matchStatus == MatchStatus.Playing)
                        {
                            // A playing match turns on the panel's fourth-from-last child.
                            newEntity.transform.GetChild(newEntity.transform.childCount - 4).gameObject.SetActive(true);
                        }
                        if (TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[id / 2].matchStatus == MatchStatus.Finished)
                        {
                            // One player per team: children 5 and 6 are the top name and flag, and
                            // 7 and 8 the bottom name and flag.
                            if (MultiplayerManager.instance.numberPlayersOfTeam == 1)
                            {
                                MultiplayerMatchOnTournamentData smd = TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[id / 2];
                                newEntity.transform.GetChild(5).gameObject.SetActive(true);
                                newEntity.transform.GetChild(5).GetComponent<Text>().text = smd.p1.name;
                                newEntity.transform.GetChild(6).gameObject.SetActive(true);
                                newEntity.transform.GetChild(6).GetComponent<Image>().sprite = Generation.instance.countrySprites[smd.p1.country];
                                newEntity.transform.GetChild(7).gameObject.SetActive(true);
                                newEntity.transform.GetChild(7).GetComponent<Text>().text = smd.p2.name;
                                newEntity.transform.GetChild(8).gameObject.SetActive(true);
                                newEntity.transform.GetChild(8).GetComponent<Image>().sprite = Generation.instance.countrySprites[smd.p2.country];
                                // The match score object is passed on to fill the panel's score
                                // area.
                                ApplyScoreToPair(newEntity, smd.ms);
                            }
                            else
                            {
                                // Teams of two: p1 and p2 share the top line and p3 and p4 the
                                // bottom line. The name child's own image child takes the second
                                // player's flag, and the neighbouring image takes the first
                                // player's flag.
                                MultiplayerMatchOnTournamentData smd = TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[id / 2];
                                newEntity.transform.GetChild(5).gameObject.SetActive(true);
                                newEntity.transform.GetChild(5).GetComponent<Text>().text = FormatShortName(smd.p1.name) + "/          " + FormatShortName(smd.p2.name);
                                newEntity.transform.GetChild(5).GetChild(0).gameObject.SetActive(true);
                                newEntity.transform.GetChild(5).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[smd.p2.country];
                                newEntity.transform.GetChild(6).gameObject.SetActive(true);
                                newEntity.transform.GetChild(6).GetComponent<Image>().sprite = Generation.instance.countrySprites[smd.p1.country];
                                newEntity.transform.GetChild(7).gameObject.SetActive(true);
                                newEntity.transform.GetChild(7).GetComponent<Text>().text = FormatShortName(smd.p3.name) + "/          " + FormatShortName(smd.p4.name);
                                newEntity.transform.GetChild(7).GetChild(0).gameObject.SetActive(true);
                                newEntity.transform.GetChild(7).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[smd.p4.country];
                                newEntity.transform.GetChild(8).gameObject.SetActive(true);
                                newEntity.transform.GetChild(8).GetComponent<Image>().sprite = Generation.instance.countrySprites[smd.p3.country];
                                ApplyScoreToPair(newEntity, smd.ms);
                            }
                        }
                        else
                        {
                            // A started but unfinished match: each team (index 0 skipped) whose
                            // stored position is this round and slot is written to the top for an
                            // even slot or the bottom for an odd slot.
                            for (int i = 1; i < TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition.Length; i++)
                            {
                                Pair p = TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[i];
                                if (p.x == round && p.y == ind)
                                {
                                    if (MultiplayerManager.instance.numberPlayersOfTeam == 1)
                                    {
                                        if (ind % 2 == 0)
                                        {
                                            newEntity.transform.GetChild(5).gameObject.SetActive(true);
                                            // The team's first id is looked up in the lobby player
                                            // list to get its display name and country.
                                            int id2 = TournamentOnlineController.instance.onlineObject.teamsTournamentInfo.teams[i].ids.ToArray()[0];
                                            int playerPos = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(id2);
                                            newEntity.transform.GetChild(5).GetComponent<Text>().text = MultiplayerManager.instance.playersOnlineObject.playersInfos[playerPos].name;
                                            newEntity.transform.GetChild(5).GetChild(0).gameObject.SetActive(false);
                                            newEntity.transform.GetChild(6).gameObject.SetActive(true);
                                            newEntity.transform.GetChild(6).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[playerPos].country];
                                        }
                                        else
                                        {
                                            newEntity.transform.GetChild(7).gameObject.SetActive(true);
                                            int id2 = TournamentOnlineController.instance.onlineObject.teamsTournamentInfo.teams[i].ids.ToArray()[0];
                                            int playerPos = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(id2);
                                            newEntity.transform.GetChild(7).GetComponent<Text>().text = MultiplayerManager.instance.playersOnlineObject.playersInfos[playerPos].name;
                                            newEntity.transform.GetChild(7).GetChild(0).gameObject.SetActive(false);
                                            newEntity.transform.GetChild(8).gameObject.SetActive(true);
                                            newEntity.transform.GetChild(8).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[playerPos].country];
                                        }
                                        if (TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[id / 2].matchStatus == MatchStatus.NotStart)
                                        {
                                            newEntity.transform.GetChild(newEntity.transform.childCount - 5).gameObject.SetActive(true);

                                        }
                                        else if (TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[id / 2].matchStatus == MatchStatus.Loading)
                                        {
                                            // A loading match turns on the sixth-from-last child
                                            // next to the team rows.
                                            newEntity.transform.GetChild(newEntity.transform.childCount - 6).gameObject.SetActive(true);

                                        }

                                    }
                                    else
                                    {
                                        if (ind % 2 == 0)
                                        {
                                            newEntity.transform.GetChild(5).gameObject.SetActive(true);
                                            // Both ids of the team are resolved, and the line
                                            // shows first/second with the second player's flag on
                                            // the name child's image.
                                            int id21 = TournamentOnlineController.instance.onlineObject.teamsTournamentInfo.teams[i].ids.ToArray()[0];
                                            int id22 = TournamentOnlineController.instance.onlineObject.teamsTournamentInfo.teams[i].ids.ToArray()[1];
                                            int playerPos1 = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(id21);
                                            int playerPos2 = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(id22);
                                            newEntity.transform.GetChild(5).GetComponent<Text>().text = FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[playerPos1].name) + "/          " + FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[playerPos2].name);
                                            newEntity.transform.GetChild(5).GetChild(0).gameObject.SetActive(true);
                                            newEntity.transform.GetChild(5).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[playerPos2].country];
                                            newEntity.transform.GetChild(6).gameObject.SetActive(true);
                                            newEntity.transform.GetChild(6).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[playerPos1].country];
                                        }
                                        else
                                        {
                                            newEntity.transform.GetChild(7).gameObject.SetActive(true);
                                            int id21 = TournamentOnlineController.instance.onlineObject.teamsTournamentInfo.teams[i].ids.ToArray()[0];
                                            int id22 = TournamentOnlineController.instance.onlineObject.teamsTournamentInfo.teams[i].ids.ToArray()[1];
                                            int playerPos1 = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(id21);
                                            int playerPos2 = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(id22);
                                            newEntity.transform.GetChild(7).GetComponent<Text>().text = FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[playerPos1].name) + "/          " + FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[playerPos2].name);
                                            newEntity.transform.GetChild(7).GetChild(0).gameObject.SetActive(true);
                                            newEntity.transform.GetChild(7).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[playerPos2].country];
                                            newEntity.transform.GetChild(8).gameObject.SetActive(true);
                                            newEntity.transform.GetChild(8).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[playerPos1].country];
                                        }
                                        if (TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[id / 2].matchStatus == MatchStatus.NotStart)
                                        {
                                            newEntity.transform.GetChild(newEntity.transform.childCount - 5).gameObject.SetActive(true);

                                        }
                                        else if (TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[id / 2].matchStatus == MatchStatus.Loading)
                                        {
                                            newEntity.transform.GetChild(newEntity.transform.childCount - 6).gameObject.SetActive(true);

                                        }

                                    }
                                }
                            }
                        }
                    }
                    else if (id / 2 < TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches.Length)
                    {
                        // Not started or no status: a team with members whose current position
                        // maps to this match through MatchOfPos is drawn. The loop skips index 0.
                        for (int i = 1; i <= TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition.Length - 1; i++)
                        {
                            Pair p = TournamentOnlineController.instance.onlineObject.teamsPosition.tournamentTeamsPosition[i];
                            if (TournamentOnlineController.instance.onlineObject.teamsTournamentInfo.teams[i].ids.Count != 0 && id / 2 == TournamentOnlineController.instance.MatchOfPos(p.x, p.y))
                            {
                                if (MultiplayerManager.instance.numberPlayersOfTeam == 1)
                                {
                                    // The team's own slot in the match picks the top or bottom.
                                    if (p.y % 2 == 0)
                                    {
                                        newEntity.transform.GetChild(5).gameObject.SetActive(true);
                                        int id2 = TournamentOnlineController.instance.onlineObject.teamsTournamentInfo.teams[i].ids.ToArray()[0];
                                        int playerPos = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(id2);
                                        newEntity.transform.GetChild(5).GetComponent<Text>().text = MultiplayerManager.instance.playersOnlineObject.playersInfos[playerPos].name;
                                        newEntity.transform.GetChild(6).gameObject.SetActive(true);
                                        newEntity.transform.GetChild(6).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[playerPos].country];
                                    }
                                    else
                                    {
                                        newEntity.transform.GetChild(7).gameObject.SetActive(true);
                                        int id2 = TournamentOnlineController.instance.onlineObject.teamsTournamentInfo.teams[i].ids.ToArray()[0];
                                        int playerPos = MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(id2);
                                        newEntity.transform.GetChild(7).GetComponent<Text>().text = MultiplayerManager.instance.playersOnlineObject.playersInfos[playerPos].name;
                                        newEntity.transform.GetChild(8).gameObject.SetActive(true);
                                        newEntity.transform.GetChild(8).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[playerPos].country];
                                    }
                                }
                            }
                            else if (round == 0 && TournamentOnlineController.instance.onlineObject.isTournamentStarted == false)
                            {
                                // Each seat from index 1 whose available flag is false is placed
                                // in the bracket.
                                for (int playerIndex = 1; playerIndex <= MultiplayerManager.instance.playersOnlineObject.available.Length - 1; playerIndex++)
                                {
                                    if (MultiplayerManager.instance.playersOnlineObject.available[playerIndex] == false)
                                    {
                                        if (MultiplayerManager.instance.numberPlayersOfTeam == 1)
                                        {
                                            // One player per team: seat s goes to slot s-1, so
                                            // seats 1 and 2 are match 0's top and bottom and seat
                                            // 3 is match 1's top.
                                            if ((playerIndex - 1) == ind)
                                            {
                                                if (ind % 2 == 0)
                                                {
                                                    newEntity.transform.GetChild(5).gameObject.SetActive(true);
                                                    newEntity.transform.GetChild(5).GetChild(0).gameObject.SetActive(false);
                                                    int pos = playerIndex;
                                                    newEntity.transform.GetChild(5).GetComponent<Text>().text = MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].name;
                                                    newEntity.transform.GetChild(6).gameObject.SetActive(true);
                                                    newEntity.transform.GetChild(6).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].country];
                                                    // The local player's own row is marked: childCount-3
                                                    // for a top slot, childCount-2 for a bottom slot.
                                                    if (MultiplayerManager.instance.id == MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].id)
                                                    {
                                                        newEntity.transform.GetChild(newEntity.transform.childCount - 3).gameObject.SetActive(true);
                                                    }
                                                }
                                                else
                                                {
                                                    newEntity.transform.GetChild(7).gameObject.SetActive(true);
                                                    newEntity.transform.GetChild(7).GetChild(0).gameObject.SetActive(false);
                                                    int pos = playerIndex;
                                                    newEntity.transform.GetChild(7).GetComponent<Text>().text = MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].name;
                                                    newEntity.transform.GetChild(8).gameObject.SetActive(true);
                                                    newEntity.transform.GetChild(8).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].country];
                                                    if (MultiplayerManager.instance.id == MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].id)
                                                    {
                                                        newEntity.transform.GetChild(newEntity.transform.childCount - 2).gameObject.SetActive(true);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Teams of two: seats 2k+1 and 2k+2 share slot k.
                                            // Seats 3 and 4 both give 1, the bottom of match 0.
                                            if ((playerIndex - 1) / 2 == ind)
                                            {
                                                if (ind % 2 == 0)
                                                {
                                                    newEntity.transform.GetChild(5).gameObject.SetActive(true);
                                                    newEntity.transform.GetChild(5).GetChild(0).gameObject.SetActive(false);
                                                    newEntity.transform.GetChild(6).gameObject.SetActive(true);
                                                    int pos = playerIndex;
                                                    // An odd seat is the first of its pair and checks
                                                    // the next seat; an even seat checks the previous
                                                    // seat. Either way the line reads first/second, so
                                                    // both seats produce the same text.
                                                    if (pos % 2 == 1)
                                                    {
                                                        if (MultiplayerManager.instance.playersOnlineObject.available[pos + 1] == false)
                                                        {
                                                            newEntity.transform.GetChild(5).GetComponent<Text>().text = FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].name) + "/          " + FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[pos + 1].name);
                                                            newEntity.transform.GetChild(5).GetChild(0).gameObject.SetActive(true);
                                                            newEntity.transform.GetChild(5).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[pos + 1].country];
                                                            newEntity.transform.GetChild(6).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].country];
                                                        }
                                                        else
                                                        {
                                                            // No partner seated yet: the second name shows as
                                                            // --- and only the first player's flag is set.
                                                            newEntity.transform.GetChild(5).GetComponent<Text>().text = FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].name) + "/---";
                                                            newEntity.transform.GetChild(6).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].country];
                                                        }

                                                    }
                                                    else
                                                    {
                                                        if (MultiplayerManager.instance.playersOnlineObject.available[pos - 1] == false)
                                                        {
                                                            //5 and 6 child should be changed
                                                            newEntity.transform.GetChild(5).GetComponent<Text>().text = FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[pos - 1].name) + "/          " + FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].name);
                                                            newEntity.transform.GetChild(5).GetChild(0).gameObject.SetActive(true);
                                                            newEntity.transform.GetChild(5).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].country];
                                                            newEntity.transform.GetChild(6).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[pos - 1].country];

                                                        }
                                                        else
                                                        {
                                                            // The first seat of the pair is empty, so the line
                                                            // starts with ---. This player's flag goes on the
                                                            // name child's image, and the outer flag image is
                                                            // hidden.
                                                            newEntity.transform.GetChild(5).GetComponent<Text>().text = "---/          " + FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].name);
                                                            newEntity.transform.GetChild(5).GetChild(0).gameObject.SetActive(true);
                                                            newEntity.transform.GetChild(5).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].country];
                                                            newEntity.transform.GetChild(6).gameObject.SetActive(false);

                                                        }
                                                    }
                                                    // Marks the top row as the local player's when this
                                                    // seat is theirs.
                                                    if (MultiplayerManager.instance.id == MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].id)
                                                    {
                                                        newEntity.transform.GetChild(newEntity.transform.childCount - 3).gameObject.SetActive(true);
                                                    }
                                                }
                                                else
                                                {
                                                    // Bottom slot: the same pairing rules, using
                                                    // children 7 and 8 in place of 5 and 6.
                                                    newEntity.transform.GetChild(7).gameObject.SetActive(true);
                                                    newEntity.transform.GetChild(7).GetChild(0).gameObject.SetActive(false);
                                                    newEntity.transform.GetChild(8).gameObject.SetActive(true);
                                                    int pos = playerIndex;
                                                    if (pos % 2 == 1)
                                                    {
                                                        if (MultiplayerManager.instance.playersOnlineObject.available[pos + 1] == false)
                                                        {
                                                            newEntity.transform.GetChild(7).GetComponent<Text>().text = FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].name) + "/          " + FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[pos + 1].name);
                                                            newEntity.transform.GetChild(7).GetChild(0).gameObject.SetActive(true);
                                                            newEntity.transform.GetChild(7).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[pos + 1].country];

                                                            newEntity.transform.GetChild(8).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].country];
                                                        }
                                                        else
                                                        {
                                                            newEntity.transform.GetChild(7).GetComponent<Text>().text = FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].name) + "/---";
                                                            newEntity.transform.GetChild(8).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].country];
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (MultiplayerManager.instance.playersOnlineObject.available[pos - 1] == false)
                                                        {
                                                            newEntity.transform.GetChild(7).GetComponent<Text>().text = FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[pos - 1].name) + "/          " + FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].name);
                                                            newEntity.transform.GetChild(7).GetChild(0).gameObject.SetActive(true);
                                                            newEntity.transform.GetChild(7).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].country];

                                                            newEntity.transform.GetChild(8).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[pos - 1].country];

                                                        }
                                                        else
                                                        {
                                                            newEntity.transform.GetChild(7).GetComponent<Text>().text = "---/          " + FormatShortName(MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].name);
                                                            newEntity.transform.GetChild(7).GetChild(0).gameObject.SetActive(true);
                                                            newEntity.transform.GetChild(7).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].country];

                                                            newEntity.transform.GetChild(8).gameObject.SetActive(false);

                                                        }
                                                    }
                                                    // Marks the bottom row as the local player's when
                                                    // this seat is theirs.
                                                    if (MultiplayerManager.instance.id == MultiplayerManager.instance.playersOnlineObject.playersInfos[pos].id)
                                                    {
                                                        newEntity.transform.GetChild(newEntity.transform.childCount - 2).gameObject.SetActive(true);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
        // Moves the last child (the divider kept by the cleanup) to the front. Earlier siblings
        // render first in the UI, so it draws behind the matches. It also becomes the divider
        // template, and the winner panel is now the last child.
        content.transform.GetChild(content.transform.childCount - 1).SetSiblingIndex(0);
        #region colsLineModifier
        // One divider per round boundary. Each copy is inserted at index 0, so all dividers stay
        // behind the panels and the winner panel stays last.
        for (int i = 1; i <= MultiplayerManager.instance.totalRoundOnlineTournament; i++)
        {
            GameObject tmpline = content.transform.GetChild(0).gameObject;
            GameObject line;
            if (i != 1)
            {
                line = Instantiate(tmpline, tmpline.GetComponent<RectTransform>().anchoredPosition3D, tmpline.GetComponent<RectTransform>().rotation);
                line.GetComponent<RectTransform>().SetParent(tmpline.transform.parent);
                line.GetComponent<RectTransform>().offsetMin = tmpline.GetComponent<RectTransform>().offsetMin;
                line.GetComponent<RectTransform>().offsetMax = tmpline.GetComponent<RectTransform>().offsetMax;
                line.GetComponent<RectTransform>().localScale = tmpline.GetComponent<RectTransform>().localScale;
                line.transform.SetSiblingIndex(0);
            }
            else
            {
                line = tmpline;
            }
            // A divider is a third of the left margin wide (10) and three times the content height
            // tall, so it spans the whole scroll area.
            float width = playableDistanceFromZero / 3;
            line.GetComponent<RectTransform>().sizeDelta = new Vector2(width, content.GetComponent<RectTransform>().rect.height * 3f);
            // Dividers sit at multiples of the pitch. With pitch 290 a round-1 match spans 30 to
            // 230 and round 2 starts at 320, so x = 290 falls inside the gap.
            line.GetComponent<RectTransform>().anchoredPosition = new Vector2(_indexWidth * i, 0);
        }
        #endregion
        // The prize label on the winner panel is updated only until didWinOnlineTournament is set.
        if (!didWinOnlineTournament)
        {
            content.transform.GetChild(content.transform.childCount - 1).GetChild(1).GetComponent<Text>().text = "x" + MultiplayerManager.instance.totalPrize.ToString();
        }
        // The final is the last entry of listMatches. Once it is finished, the trophy inside the
        // winner panel is shown with all its children hidden except 27 and one of 28 or 29.
        if (TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches.Length - 1].matchStatus == MatchStatus.Finished)
        {
            Debug.Log("Someone Won The Tournament");
            GameObject trophy = content.transform.GetChild(content.transform.childCount - 1).GetChild(0).gameObject;
            trophy.gameObject.SetActive(true);
            for (int i = 0; i < trophy.transform.childCount; i++)
            {
                trophy.transform.GetChild(i).gameObject.SetActive(false);
            }
            trophy.transform.GetChild(27).gameObject.SetActive(true);
            trophy.transform.GetChild(28).gameObject.SetActive(false);
            trophy.transform.GetChild(29).gameObject.SetActive(false);
            // didWinOnlineTournament limits the sound, the money animation and the cash update to
            // the first refresh that finds the final finished. The cash is added and saved only
            // when gameState is Win.
            if (!didWinOnlineTournament)
            {
                SoundController.instance.PlayMoneyFly();
                StartCoroutine(AddMoneyToWinner(content.transform.GetChild(content.transform.childCount - 1).gameObject, content.transform.GetChild(content.transform.childCount - 1).GetChild(0).gameObject));
                if (GameManager.instance.gameState == GameState.Win)
                {
                    GameManager.instance.AddTotalWinning(MultiplayerManager.instance.totalPrize);
                    GameManager.instance.gameData.cash += MultiplayerManager.instance.totalPrize;
                    GameManager.instance.SaveGameData();
                }
            }
            // Set whenever the final is finished, whoever won it. It freezes the prize label and
            // keeps the header's last child visible on later refreshes.
            didWinOnlineTournament = true;
            MultiplayerMatchOnTournamentData smd = TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches[TournamentOnlineController.instance.onlineObject.onlineMatchesStatus.listMatches.Length - 1];
            // isTournament selects the one-player winner row (28). Otherwise the two-player row
            // (29) shows p1 and p2 when isP1Win is true, or p3 and p4 when it is false.
            if (MultiplayerManager.instance.isTournament)
            {
                trophy.transform.GetChild(28).gameObject.SetActive(true);
                if (smd.ms.isP1Win)
                {
                    trophy.transform.GetChild(28).GetChild(0).GetComponent<Text>().text = smd.p1.name;
                    trophy.transform.GetChild(28).GetChild(1).GetComponent<Image>().sprite = Generation.instance.countrySprites[smd.p1.country];
                }
                else
                {
                    trophy.transform.GetChild(28).GetChild(0).GetComponent<Text>().text = smd.p2.name;
                    trophy.transform.GetChild(28).GetChild(1).GetComponent<Image>().sprite = Generation.instance.countrySprites[smd.p2.country];
                }

            }
            else
            {
                trophy.transform.GetChild(29).gameObject.SetActive(true);
                if (smd.ms.isP1Win)
                {
                    trophy.transform.GetChild(29).GetChild(0).GetComponent<Text>().text = FormatShortName(smd.p1.name);
                    trophy.transform.GetChild(29).GetChild(1).GetComponent<Image>().sprite = Generation.instance.countrySprites[smd.p1.country];
                    trophy.transform.GetChild(29).GetChild(2).GetComponent<Text>().text = FormatShortName(smd.p2.name);
                    trophy.transform.GetChild(29).GetChild(3).GetComponent<Image>().sprite = Generation.instance.countrySprites[smd.p2.country];
                }
                else
                {
                    trophy.transform.GetChild(29).GetChild(0).GetComponent<Text>().text = FormatShortName(smd.p3.name);
                    trophy.transform.GetChild(29).GetChild(1).GetComponent<Image>().sprite = Generation.instance.countrySprites[smd.p3.country];
                    trophy.transform.GetChild(29).GetChild(2).GetComponent<Text>().text = FormatShortName(smd.p4.name);
                    trophy.transform.GetChild(29).GetChild(3).GetComponent<Image>().sprite = Generation.instance.countrySprites[smd.p4.country];
                }

            }


        }
        else
        {
            // The trophy stays hidden until the final is finished.
            content.transform.GetChild(content.transform.childCount - 1).GetChild(0).gameObject.SetActive(false);
        }
        #region toggle New Round Ready Button
        // The header's last child ends up visible before the tournament starts and after it is
        // lost or won, and hidden while it is being played.
        onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(0).GetChild(onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(0).childCount - 1).gameObject.SetActive(true);
        if (TournamentOnlineController.instance.onlineObject.isTournamentStarted == true)
        {
            onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(0).GetChild(onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(0).childCount - 1).gameObject.SetActive(false);

        }
        if (didLoseOnlineTournament || didWinOnlineTournament)
        {
            onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(0).GetChild(onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(0).childCount - 1).gameObject.SetActive(true);
        }
        #endregion
        // The player header shows the name and a rich-text status. It reads "not started" before
        // the start, "playing" after it, and "lost" or "WIN" once those flags are set, with lost
        // checked first.
        GameObject currentPlayer = onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(0).gameObject;
        currentPlayer.transform.GetChild(0).GetComponent<Text>().text = MultiplayerManager.instance.name;
        if (TournamentOnlineController.instance.onlineObject.isTournamentStarted == false)
        {
            currentPlayer.transform.GetChild(5).GetComponent<Text>().text = "<color=\"red\"> not started</color>";
        }
        else
        {
            currentPlayer.transform.GetChild(5).GetComponent<Text>().text = "<color=\"#00FF34\"> playing</color>";
            if (didLoseOnlineTournament)
            {
                currentPlayer.transform.GetChild(5).GetComponent<Text>().text = "<color=\"red\"> lost</color>";
            }
            else if (didWinOnlineTournament)
            {
                currentPlayer.transform.GetChild(5).GetComponent<Text>().text = "<color=\"red\"> WIN</color>";
            }
        }
        // Records that the panel has been built at least once.
        if (!initedOnlineTournament)
        {
            initedOnlineTournament = true;
        }
    }

}
