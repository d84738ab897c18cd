/*
 * Builds the tournament bracket screen from saved game data. It also handles related actions:
 * loading tournament icons, rolling past winners, showing the week result and paying for a rename.
 * UpdateScoreboardTournamentPanel reuses the objects already under the bracket content as
 * templates. It trims the previous build down to one separator, one pair and the winner slot, then
 * clones a pair for each match and lays the pairs out in round columns with connectors. It fills
 * names, flags, scores and the player's Play button from participantsOfRounds and matches, writes
 * the next opponent into gameData.opponent and scrolls the view to the player's match.
 * GetSpritesOfTournament has to run before it, because the header reads tournamentSprites, which
 * only that method fills; it also seeds previousWinner on first launch through RandomWinner, which
 * GenerateWinners uses to reroll them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

public partial class EventController : MonoBehaviour
{
    /// <summary>
    /// Tears down and rebuilds the bracket on every call, so repeated calls do not pile up clones.
    /// Pair children sit at fixed indices: 5 and 7 hold names, 6 and 8 hold flags, 23 is the Play
    /// button and 24 the connector. Any change to the pair's hierarchy must be matched here.
    /// </summary>
    public void UpdateScoreboardTournamentPanel()
    {
        EventController3.instance.UpdateCupsOfTournament();
        winTournament.gameObject.SetActive(false);
        // Records whether the player's Play button was shown; at the end this alone decides
        // whether the Next button is visible.
        bool isHasPlayNowButton = false;
        nextButtonInTournament.gameObject.SetActive(false);
        GameObject followingContentPanel = null;
        // The bracket content (pairs, separators and winner slot) and the round-title row are
        // reached by fixed child paths under inTournamentPanel.
        followingContentPanel = inTournamentPanel.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).gameObject;
        GameObject titleContentPanel = inTournamentPanel.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(0).gameObject;
        // The previous build left its separator copies at the front. This removes childless
        // objects at index 1 until a pair, which has children, reaches that index, so one
        // separator survives at index 0.
        while (followingContentPanel.transform.GetChild(1).childCount == 0)
        {
            DestroyImmediate(followingContentPanel.transform.GetChild(1).gameObject);
        }
        // Removes pair clones from the last build, leaving three children: the separator, the
        // first pair and the winner slot.
        while (followingContentPanel.transform.childCount > 3)
        {
            DestroyImmediate(followingContentPanel.transform.GetChild(2).gameObject);
        }
        // Moving the separator to the end makes the pair index 0, so clones placed at sibling
        // index totalPair - 1 line up ahead of the winner slot and the separator.
        followingContentPanel.transform.GetChild(0).transform.SetSiblingIndex(2);
        // This is a live object, not an asset: it serves as the template for clones and is also
        // round 1's first match, so its own position and contents are overwritten.
        GameObject pairPrefab = followingContentPanel.transform.GetChild(0).gameObject;
        GameObject roundTitlePrefab = titleContentPanel.transform.GetChild(0).gameObject;
        float pairHeight = pairPrefab.GetComponent<RectTransform>().rect.height;
        float pairWidth = pairPrefab.GetComponent<RectTransform>().rect.width;
        // xPadding is the gap added to each column; xStartPadding shifts pairs right inside their
        // column.
        float xPadding = 90;
        float xStartPadding = 30;
        // Only the first round title is kept; it is the template for the other titles.
        while (titleContentPanel.transform.childCount > 1)
        {
            DestroyImmediate(titleContentPanel.transform.GetChild(1).gameObject);
        }
        // One title per round plus one extra column for the winner, so totalRound 3 gives four
        // titles.
        for (int i = 1; i <= GameManager.instance.gameData.tournament.totalRound + 1; i++)
        {
            GameObject roundTitleGameObject;
            if (i != 1)
            {
                roundTitleGameObject = Instantiate(roundTitlePrefab, roundTitlePrefab.GetComponent<RectTransform>().anchoredPosition3D, roundTitlePrefab.GetComponent<RectTransform>().rotation);
                roundTitleGameObject.GetComponent<RectTransform>().SetParent(titleContentPanel.transform);
                roundTitleGameObject.GetComponent<RectTransform>().offsetMin = roundTitlePrefab.GetComponent<RectTransform>().offsetMin;
                roundTitleGameObject.GetComponent<RectTransform>().offsetMax = roundTitlePrefab.GetComponent<RectTransform>().offsetMax;
                roundTitleGameObject.GetComponent<RectTransform>().localScale = roundTitlePrefab.GetComponent<RectTransform>().localScale;
                // Sibling order follows the round order because SetParent appends the clone at the
                // end.
                roundTitleGameObject.transform.SetSiblingIndex(i - 1);
            }
            else
            {
                roundTitleGameObject = roundTitlePrefab;
            }
            if (i < GameManager.instance.gameData.tournament.totalRound + 1)
            {
                // Simplify gets 2^i and 2^totalRound; with totalRound 3, round 1 passes (2, 8) and
                // round 3 passes (8, 8).
                roundTitleGameObject.transform.GetChild(0).GetComponent<Text>().text = Simplify(1 << i, 1 << GameManager.instance.gameData.tournament.totalRound);
            }
            else
            {
                // The winner column hides the round text (child 0) and shows child 1 in its place.
                roundTitleGameObject.transform.GetChild(0).gameObject.SetActive(false);
                roundTitleGameObject.transform.GetChild(1).gameObject.SetActive(true);
            }
            roundTitleGameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(pairWidth + xPadding, roundTitleGameObject.GetComponent<RectTransform>().sizeDelta.y);
            // Each column is pairWidth + xPadding wide and the title sits at its centre; with 200
            // and 90, column 1 is at 145 and column 2 at 435.
            float xPos = (i - 1) * (pairWidth + xPadding) + (pairWidth + xPadding) / 2;
            // A y of minus half the height keeps the title's top edge on the row's top.
            roundTitleGameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPos, -roundTitleGameObject.GetComponent<RectTransform>().rect.height / 2);
        }

        GameObject headerPanel = inTournamentPanel.transform.GetChild(0).GetChild(0).gameObject;
        // tournamentSprites is filled by GetSpritesOfTournament, so this line needs that method to
        // have run.
        headerPanel.transform.GetChild(4).GetComponent<Image>().sprite = tournamentSprites[GameManager.instance.gameData.tournamentIconInfo.i][GameManager.instance.gameData.tournamentIconInfo.j];
        headerPanel.transform.GetChild(0).GetComponent<Text>().text = GameManager.instance.gameData.tournament.name;
        // The type icon is a Resources sprite named by the type's numeric value plus one; value 2
        // loads "3".
        headerPanel.transform.GetChild(3).GetComponent<Image>().sprite = Resources.Load<Sprite>((((int)GameManager.instance.gameData.tournament.type + 1)).ToString());
        headerPanel.transform.GetChild(2).GetComponent<Text>().text = GameManager.instance.gameData.tournament.type.ToString() + " - " + Simplify2(1 << GameManager.instance.gameData.currentRoundTournament, 1 << GameManager.instance.gameData.tournament.totalRound);
        // Header child 1 is hidden once the current round counter passes totalRoundTournament.
        if (GameManager.instance.gameData.currentRoundTournament > GameManager.instance.gameData.totalRoundTournament)
        {
            headerPanel.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            headerPanel.transform.GetChild(1).gameObject.SetActive(true);
        }

        // Rows and columns are used from index 1: pairs[i][j] is match j of round i. Index 0 of
        // each row is never filled.
        GameObject[][] pairs = new GameObject[GameManager.instance.gameData.tournament.totalRound + 2][];

        int totalPair = 0;
        for (int i = 1; i <= GameManager.instance.gameData.tournament.totalRound; i++)
        {
            // Round i has 2^(totalRound - i) matches. With totalRound 3 that is 4, 2 and 1, seven
            // pairs in all.
            pairs[i] = new GameObject[(1 << (GameManager.instance.gameData.tournament.totalRound - i)) + 1];
            for (int j = 1; j <= (1 << (GameManager.instance.gameData.tournament.totalRound - i)); j++)
            {
                totalPair++;
                float xPos;
                float yPos;
                GameObject clone;
                // Only round 1's first match reuses the template; every other match is a clone
                // copied with the template's offsets and scale.
                if (i != 1 || j != 1)
                {
                    clone = Instantiate(pairPrefab, pairPrefab.GetComponent<RectTransform>().anchoredPosition3D, pairPrefab.GetComponent<RectTransform>().rotation);
                    clone.GetComponent<RectTransform>().SetParent(followingContentPanel.transform);
                    clone.GetComponent<RectTransform>().offsetMin = pairPrefab.GetComponent<RectTransform>().offsetMin;
                    clone.GetComponent<RectTransform>().offsetMax = pairPrefab.GetComponent<RectTransform>().offsetMax;
                    clone.GetComponent<RectTransform>().localScale = pairPrefab.GetComponent<RectTransform>().localScale;
                    // With pairWidth 200 and xPadding 90, round 2 sits at 290 + 30 + 100 = 420,
                    // in the same column as its title.
                    xPos = (i - 1) * (pairWidth + xPadding) + xStartPadding + pairWidth / 2;
                    if (i == 1)
                    {
                        // Round 1 pairs are spaced 2 * pairHeight apart, starting 1.5 * pairHeight
                        // down. j = 1 sits at -1.5h and j = 2 at -3.5h.
                        yPos = -(2 * (j - 1) * pairHeight + (3 * pairHeight / 2));
                    }
                    else
                    {
                        // A later match sits midway between its feeders 2j - 1 and 2j of the
                        // previous round. Round 2 match 1 lands halfway between -1.5h and -3.5h,
                        // at -2.5h. This needs the previous round to be fully placed first.
                        yPos = (pairs[i - 1][(j - 1) * 2 + 1].GetComponent<RectTransform>().anchoredPosition.y + pairs[i - 1][(j - 1) * 2 + 2].GetComponent<RectTransform>().anchoredPosition.y) / 2;
                    }
                    clone.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPos, yPos);
                    pairs[i][j] = clone;
                    // Child index equals creation order (round 1 first, then round 2, and so on).
                    // The fill loop below relies on this when it finds a pair with GetChild(k /
                    // 2).
                    clone.transform.SetSiblingIndex(totalPair - 1);
                }
                else
                {
                    xPos = (i - 1) * (pairWidth + xPadding) + xStartPadding + pairWidth / 2;
                    if (i == 1)
                    {
                        yPos = -(2 * (j - 1) * pairHeight + (3 * pairHeight / 2));
                    }
                    else
                    {
                        yPos = (pairs[i - 1][(j - 1) * 2 + 1].GetComponent<RectTransform>().anchoredPosition.y + pairs[i - 1][(j - 1) * 2 + 2].GetComponent<RectTransform>().anchoredPosition.y) / 2;
                    }
                    pairPrefab.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPos, yPos);
                    pairs[1][1] = pairPrefab;
                    clone = pairPrefab;
                }

                if (i == GameManager.instance.gameData.tournament.totalRound)
                {
                    // During the final round this places the winner slot one column to the right
                    // of the final, at the same height.
                    followingContentPanel.transform.GetChild(followingContentPanel.transform.childCount - 2).GetComponent<RectTransform>().anchoredPosition = new Vector2(xPos + pairWidth + xPadding, yPos);
                }
            }
        }

        // Width covers every column and height covers round 1 plus a margin. Both are at least the
        // header panel's size. `1 << totalRound - 1` shifts by totalRound - 1, since minus binds
        // tighter, so totalRound 3 gives 4 * 2h + h = 9h.
        followingContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(Mathf.Max((GameManager.instance.gameData.tournament.totalRound + 1) * (pairWidth + xPadding), inTournamentPanel.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().rect.width), Mathf.Max((1 << GameManager.instance.gameData.tournament.totalRound - 1) * pairHeight * 2 + pairHeight, inTournamentPanel.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().rect.height));
        titleContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(Mathf.Max((GameManager.instance.gameData.tournament.totalRound + 1) * (pairWidth + xPadding), inTournamentPanel.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().rect.width), titleContentPanel.transform.GetComponent<RectTransform>().rect.height);

        foreach (Transform pair in followingContentPanel.transform)
        {
            // Only children with more than ten children are treated as pairs; the separator and
            // the winner slot are skipped.
            if (pair.childCount > 10)
            {
                pair.GetChild(5).GetComponent<Text>().color = Color.white;
                pair.GetChild(7).GetComponent<Text>().color = Color.white;
                for (int i = 9; i <= 22; i++)
                {
                    pair.GetChild(i).GetComponent<Text>().color = Color.white;
                    pair.GetChild(i).GetComponent<Text>().fontStyle = FontStyle.Normal;
                    pair.GetChild(i).GetChild(0).gameObject.SetActive(false);
                }
                // Every slot from 0 to 28 is hidden after its style is reset, so the fill loop
                // shows only the slots that apply now.
                for (int i = 0; i <= 28; i++)
                {
                    pair.GetChild(i).gameObject.SetActive(false);
                }
                pair.transform.GetChild(24).GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 0.7f);
                pair.transform.GetChild(24).GetChild(0).GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 0.7f);
            }
        }

        totalPair = 0;
        // Second pass: connectors are drawn only after every pair has its final position.
        for (int i = 1; i <= GameManager.instance.gameData.tournament.totalRound; i++)
        {
            for (int j = 1; j <= (1 << (GameManager.instance.gameData.tournament.totalRound - i)); j++)
            {
                GameObject clone = pairs[i][j];
                totalPair++;

                // Every match except the final gets a connector to its parent match, (j + 1) / 2
                // in the next round; j = 1 and 2 both feed match 1.
                if (i != GameManager.instance.gameData.tournament.totalRound || j != 1)
                {
                    clone.transform.GetChild(24).GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 0.7f);
                    clone.transform.GetChild(24).GetChild(0).GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 0.7f);
                    clone.transform.GetChild(24).gameObject.SetActive(true);
                    // The horizontal bar spans from this pair's centre to the parent's left edge.
                    // With a 290 column step and pairWidth 200, that is 290 - 100 = 190.
                    var xPos = pairs[i + 1][(j + 1) / 2].GetComponent<RectTransform>().anchoredPosition.x - clone.GetComponent<RectTransform>().anchoredPosition.x - pairWidth / 2;
                    clone.transform.GetChild(24).GetComponent<RectTransform>().sizeDelta = new Vector2(xPos, 5);
                    clone.transform.GetChild(24).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

                    // The vertical bar length is the height gap minus half a pair. From round 1
                    // (-1.5h) to round 2 (-2.5h) it is h - h/2 = h/2.
                    float yPos = Mathf.Abs(pairs[i + 1][(j + 1) / 2].GetComponent<RectTransform>().anchoredPosition.y - clone.GetComponent<RectTransform>().anchoredPosition.y) - pairHeight / 2;
                    clone.transform.GetChild(24).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(5, yPos);
                    clone.transform.GetChild(24).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

                    // The lower feeder (even j) is flipped about x, so its vertical bar runs
                    // upward to the parent.
                    if (j % 2 == 0)
                    {
                        clone.transform.GetChild(24).transform.eulerAngles = new Vector3(180, 0, 0);
                    }
                }
            }
        }
        // k counts participant slots over all rounds shown; two slots share a pair, so k / 2 is
        // the pair's child index.
        var k = 0;
        GameObject myPair = null;
        GameObject lastPair = null;
        // Fills every round up to the current one; round indices here start at 0.
        for (int i = 0; i <= GameManager.instance.gameData.currentRoundTournament - 1; i++)
        {
            // Stops before row totalRoundTournament of participantsOfRounds, which has no pair of
            // its own.
            if (i == GameManager.instance.gameData.totalRoundTournament)
            {
                break;
            }
            // Round i has 2^(totalRoundTournament - i) participants, two per pair.
            for (int j = 0; j < (1 << (GameManager.instance.gameData.totalRoundTournament - i)); j++)
            {
                followingContentPanel.transform.GetChild(k / 2).GetChild(5).gameObject.SetActive(true);
                followingContentPanel.transform.GetChild(k / 2).GetChild(7).gameObject.SetActive(true);
                followingContentPanel.transform.GetChild(k / 2).GetChild(6).gameObject.SetActive(true);
                followingContentPanel.transform.GetChild(k / 2).GetChild(8).gameObject.SetActive(true);
                followingContentPanel.transform.GetChild(k / 2).GetChild(2).gameObject.SetActive(true);
                followingContentPanel.transform.GetChild(k / 2).GetChild(4).gameObject.SetActive(true);
                // An even j is the pair's top slot (name 5, flag 6) and an odd j is the bottom
                // slot (name 7, flag 8). The value is a player index into players.
                followingContentPanel.transform.GetChild(k / 2).GetChild(j % 2 == 0 ? 5 : 7).GetComponent<Text>().text = instance.FormatName(GameManager.instance.gameData.players[GameManager.instance.gameData.participantsOfRounds[i][j]].name) + RankOfRank(GameManager.instance.gameData.participantsOfRounds[i][j]);
                followingContentPanel.transform.GetChild(k / 2).GetChild(j % 2 == 0 ? 6 : 8).GetComponent<Image>().sprite = Generation.instance.countrySprites[(int)GameManager.instance.gameData.players[GameManager.instance.gameData.participantsOfRounds[i][j]].country];
                // The player is recognised by comparing formatted names with myName, and only in
                // the current round.
                if (i == GameManager.instance.gameData.currentRoundTournament - 1 && instance.FormatName(GameManager.instance.gameData.players[GameManager.instance.gameData.participantsOfRounds[i][j]].name) == instance.FormatName(GameManager.instance.gameData.myName))
                {
                    followingContentPanel.transform.GetChild(k / 2).GetChild(23).gameObject.SetActive(true);
                    isHasPlayNowButton = true;
                    // The template pair is reused on every rebuild, so its old listener is
                    // removed first; Play must run once per tap.
                    followingContentPanel.transform.GetChild(k / 2).GetChild(23).GetComponent<Button>().onClick.RemoveListener(instance.Play);
                    followingContentPanel.transform.GetChild(k / 2).GetChild(23).GetComponent<Button>().onClick.AddListener(instance.Play);
                   
                    followingContentPanel.transform.GetChild(k / 2).GetChild(26).gameObject.SetActive(true);

                    // Low energy (50 or less, so 50 counts) shows the warning child 25. Its child
                    // 0 or 1 is picked by whether the player is in the top or the bottom slot.
                    if (GameManager.instance.gameData.energy <= 50)
                    {
                        followingContentPanel.transform.GetChild(k / 2).GetChild(25).gameObject.SetActive(true);
                        if (j % 2 == 1)
                        {
                            followingContentPanel.transform.GetChild(k / 2).GetChild(25).GetChild(0).gameObject.SetActive(false);
                            followingContentPanel.transform.GetChild(k / 2).GetChild(25).GetChild(1).gameObject.SetActive(true);
                        }
                        else
                        {
                            followingContentPanel.transform.GetChild(k / 2).GetChild(25).GetChild(0).gameObject.SetActive(true);
                            followingContentPanel.transform.GetChild(k / 2).GetChild(25).GetChild(1).gameObject.SetActive(false);
                        }
                    }

                    // The opponent is the other slot of the same pair, j - 1 for a bottom slot or
                    // j + 1 for a top slot; it is stored as a player index.
                    if (j % 2 == 1)
                    {
                        GameManager.instance.gameData.opponent = GameManager.instance.gameData.participantsOfRounds[i][j - 1];
                    }
                    else
                    {
                        GameManager.instance.gameData.opponent = GameManager.instance.gameData.participantsOfRounds[i][j + 1];
                    }


                    myPair = followingContentPanel.transform.GetChild(k / 2).gameObject;
                }

                // After the loop, lastPair is the pair of the last participant drawn, which is the
                // last match of the latest round shown.
                lastPair = followingContentPanel.transform.GetChild(k / 2).gameObject;

                // Finished rounds only: a winner path is highlighted and scores are applied.
                if (i < GameManager.instance.gameData.currentRoundTournament - 1)
                {
                    if (instance.FormatName(GameManager.instance.gameData.players[GameManager.instance.gameData.participantsOfRounds[i][j]].name) == instance.FormatName(GameManager.instance.gameData.myName))
                    {
                        // The player's next-round slot is j / 2. If the player is there, they won
                        // this match and the connector turns yellow.
                        if (instance.FormatName(GameManager.instance.gameData.players[GameManager.instance.gameData.participantsOfRounds[i + 1][j / 2]].name) == instance.FormatName(GameManager.instance.gameData.myName))
                        {
                            followingContentPanel.transform.GetChild(k / 2).GetChild(24).GetComponent<Image>().color = Color.yellow;
                            followingContentPanel.transform.GetChild(k / 2).GetChild(24).GetChild(0).GetComponent<Image>().color = Color.yellow;
                        }
                        myPair = followingContentPanel.transform.GetChild(k / 2).gameObject;
                    }
                    // Applied once per pair, at its top slot. matches is indexed in the same order
                    // as the pair children.
                    if (j % 2 == 0)
                    {
                        ApplyScoreToPair(followingContentPanel.transform.GetChild(k / 2).gameObject, GameManager.instance.gameData.matches[k / 2]);
                    }
                }
                k++;
            }
        }
        // Moves the separator from the end to index 0, so it is drawn behind the pairs; UI
        // siblings render in order.
        followingContentPanel.transform.GetChild(followingContentPanel.transform.childCount - 1).SetSiblingIndex(0);
        for (int i = 1; i <= GameManager.instance.gameData.tournament.totalRound; i++)
        {
            // Each pass reads index 0, which is the original separator on the first pass and the
            // latest copy after that.
            GameObject separatorPrefab = followingContentPanel.transform.GetChild(0).gameObject;
            GameObject separator;
            if (i != 1)
            {
                separator = Instantiate(separatorPrefab, separatorPrefab.GetComponent<RectTransform>().anchoredPosition3D, separatorPrefab.GetComponent<RectTransform>().rotation);
                separator.GetComponent<RectTransform>().SetParent(separatorPrefab.transform.parent);
                separator.GetComponent<RectTransform>().offsetMin = separatorPrefab.GetComponent<RectTransform>().offsetMin;
                separator.GetComponent<RectTransform>().offsetMax = separatorPrefab.GetComponent<RectTransform>().offsetMax;
                separator.GetComponent<RectTransform>().localScale = separatorPrefab.GetComponent<RectTransform>().localScale;
                separator.transform.SetSiblingIndex(0);
            }
            else
            {
                separator = separatorPrefab;
            }
            // With xStartPadding 30 the separator is 10 wide. It is three times the content
            // height, so it spans the whole bracket.
            float separatorWidth = xStartPadding / 3;
            separator.GetComponent<RectTransform>().sizeDelta = new Vector2(separatorWidth, followingContentPanel.GetComponent<RectTransform>().rect.height * 3);
            // Separators sit on column boundaries: 290, 580 and so on with a 290 step.
            separator.GetComponent<RectTransform>().anchoredPosition = new Vector2((pairWidth + xPadding) * i, 0);
        }

        var pos = followingContentPanel.transform.GetChild(1 << GameManager.instance.gameData.totalRoundTournament - 1).GetComponent<RectTransform>().anchoredPosition;
        pos = followingContentPanel.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition;
        var pos2 = followingContentPanel.transform.GetComponent<RectTransform>().anchoredPosition;
        // Viewport size is read from the content's grandparent, the object that carries the
        // ScrollRect.
        var width = followingContentPanel.transform.parent.parent.GetComponent<RectTransform>().rect.width;
        var height = followingContentPanel.transform.parent.parent.GetComponent<RectTransform>().rect.height;
        // carverHeight is how much taller the outer panel is than the viewport. carverRemain is
        // half the outer height minus that. With 1000 and 800 these are 200 and 300.
        var carverHeight = followingContentPanel.transform.parent.parent.parent.parent.GetComponent<RectTransform>().rect.height - followingContentPanel.transform.parent.parent.GetComponent<RectTransform>().rect.height;
        var carverRemain = followingContentPanel.transform.parent.parent.parent.parent.GetComponent<RectTransform>().rect.height / 2 - carverHeight;
        // bug becomes true only when the tournament is still running and no pair of the player was
        // found.
        bug = false;
        if (GameManager.instance.gameData.currentRoundTournament < GameManager.instance.gameData.totalRoundTournament)
        {
            if (myPair != null)
            {
                // Scrolls so the player's pair is centred horizontally. With pair x 435 and
                // viewport width 600, the offset is 135 and the content moves to -135, clamped to
                // the scrollable range.
                var newPosX = myPair.transform.GetComponent<RectTransform>().anchoredPosition.x - width / 2;
                newPosX = Mathf.Clamp(newPosX, 0, followingContentPanel.GetComponent<RectTransform>().rect.width - width);
                // Vertical offset: a pair at y -250 with carverRemain 300 gives -50, which is
                // clamped to 0.
                var newPosY = -myPair.transform.GetComponent<RectTransform>().anchoredPosition.y - carverRemain;
                newPosY = Mathf.Clamp(newPosY, 0, followingContentPanel.GetComponent<RectTransform>().rect.height - height);
                followingContentPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(-newPosX, newPosY);
            }
            else
            {
                bug = true;
            }
        }
        else
        {
            // Reached when the current round is at or past totalRoundTournament.
            if (myPair != null)
            {
                var newPosX = myPair.transform.GetComponent<RectTransform>().anchoredPosition.x - width / 2;
                newPosX = Mathf.Clamp(newPosX, 0, followingContentPanel.GetComponent<RectTransform>().rect.width - width);
                var newPosY = -myPair.transform.GetComponent<RectTransform>().anchoredPosition.y - carverRemain;
                newPosY = Mathf.Clamp(newPosY, 0, followingContentPanel.GetComponent<RectTransform>().rect.height - height);
                followingContentPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(-newPosX, newPosY);

                var newPosX2 = lastPair.transform.GetComponent<RectTransform>().anchoredPosition.x - width / 2;
                newPosX2 = Mathf.Clamp(newPosX2, 0, followingContentPanel.GetComponent<RectTransform>().rect.width - width);
                var newPosY2 = -lastPair.transform.GetComponent<RectTransform>().anchoredPosition.y - carverRemain;
                newPosY2 = Mathf.Clamp(newPosY2, 0, followingContentPanel.GetComponent<RectTransform>().rect.height - height);

                // StartCoroutine runs MoveToFinalPair up to its first yield at once. It ends with
                // yield break, so it completes before the Next button is decided below.
                StartCoroutine(MoveToFinalPair(followingContentPanel, -newPosX2, newPosY2));
            }
            else
            {
                // With no pair of the player found, the Next button is the only way forward.
                instance.nextButtonInTournament.gameObject.SetActive(true);
            }
        }
        // This overrides every earlier Next-button change: the button is visible exactly when no
        // Play button was shown.
        if (isHasPlayNowButton)
        {
            instance.nextButtonInTournament.gameObject.SetActive(false);
        }
        else
        {
            instance.nextButtonInTournament.gameObject.SetActive(true);
        }
        // Once the round counter passes totalRound, the winner slot's trophy stage is shown with
        // only children 27 and 28.
        if (GameManager.instance.gameData.currentRoundTournament > GameManager.instance.gameData.tournament.totalRound)
        {
            var trophyStage = followingContentPanel.transform.GetChild(followingContentPanel.transform.childCount - 1).GetChild(0).gameObject;
            trophyStage.gameObject.SetActive(true);
            for (var i = 0; i < trophyStage.transform.childCount; i++)
            {
                trophyStage.transform.GetChild(i).gameObject.SetActive(false);
            }
            trophyStage.transform.GetChild(27).gameObject.SetActive(true);
            trophyStage.transform.GetChild(28).gameObject.SetActive(true);
            // The champion is the single entry in participantsOfRounds after the final round.
            trophyStage.transform.GetChild(28).GetChild(0).GetComponent<Text>().text = FormatName(GameManager.instance.gameData.players[GameManager.instance.gameData.participantsOfRounds[GameManager.instance.gameData.tournament.totalRound][0]].name) +
                RankOfRank(GameManager.instance.gameData.participantsOfRounds[GameManager.instance.gameData.tournament.totalRound][0]);
            trophyStage.transform.GetChild(28).GetChild(1).GetComponent<Image>().sprite = Generation.instance.countrySprites[(int)GameManager.instance.gameData.players[GameManager.instance.gameData.participantsOfRounds[GameManager.instance.gameData.tournament.totalRound][0]].country];
        }
        else
        {
            followingContentPanel.transform.GetChild(followingContentPanel.transform.childCount - 1).GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets two z fields, restores Time.timeScale from GameManager and shows the Next button. It
    /// leaves both scroll directions of the bracket's ScrollRect enabled.
    /// </summary>
    private IEnumerator MoveToFinalPair(GameObject content, float x2, float y2)
    {
        z1OutRandom = 1.5f;
        z2OutRandom = 2.7f;
        content.transform.parent.parent.GetComponent<ScrollRect>().horizontal = false;
        content.transform.parent.parent.GetComponent<ScrollRect>().vertical = false;
        Time.timeScale = GameManager.instance.timeScale;
        content.transform.parent.parent.GetComponent<ScrollRect>().horizontal = true;
        content.transform.parent.parent.GetComponent<ScrollRect>().vertical = true;
        instance.nextButtonInTournament.gameObject.SetActive(true);
        yield break;
    }

    /// <summary>
    /// Builds tournamentSprites (0-based by week panel) and numberTournamentsOfWeek (1-based, index
    /// i + 1 for panel i). The arrays hold 23 entries, so there can be at most 22 week panels.
    /// </summary>
    public void GetSpritesOfTournament()
    {
        tournamentSprites = new Sprite[23][];
        numberTournamentsOfWeek = new int[23];
        // PlayerPrefs.GetInt returns 0 for a missing key, so previousWinner is created and rolled
        // only on first launch.
        if (PlayerPrefs.GetInt("FirstTime") == 0)
        {
            GameManager.instance.gameData.previousWinner = new int[23][];
        }
        
        for (int i = 0; i < tournamentWeekPanels.transform.childCount; i++)
        {
            numberTournamentsOfWeek[i + 1] = tournamentWeekPanels.transform.GetChild(i).childCount;
            tournamentSprites[i] = new Sprite[numberTournamentsOfWeek[i + 1]];
            if (PlayerPrefs.GetInt("FirstTime") == 0)
            {
                // Nine winner slots per week, so a week panel may hold at most nine tournaments on
                // this path.
                GameManager.instance.gameData.previousWinner[i] = new int[9];
            }

            for (int j = 0; j < numberTournamentsOfWeek[i + 1]; j++)
            {
                // Men's and women's icons come from the MTP and WTP Resources folders, keyed by
                // the tournament type's numeric value. The loaded sprite is also shown on the
                // panel's child 7.
                if (GameManager.instance.gameData.isMale)
                {
                    tournamentWeekPanels.transform.GetChild(i).GetChild(j).GetChild(7).GetComponent<Image>().sprite = Resources.Load<Sprite>("MTP/" + (int) tournamentWeekPanels.transform.GetChild(i).GetChild(j).GetComponent<TournamentEventDetail>().tournamentType);
                }
                else
                {
                    tournamentWeekPanels.transform.GetChild(i).GetChild(j).GetChild(7).GetComponent<Image>().sprite = Resources.Load<Sprite>("WTP/" + (int) tournamentWeekPanels.transform.GetChild(i).GetChild(j).GetComponent<TournamentEventDetail>().tournamentType);
                }
                tournamentSprites[i][j] = tournamentWeekPanels.transform.GetChild(i).GetChild(j).GetChild(7).GetComponent<Image>().sprite;

                if (PlayerPrefs.GetInt("FirstTime") == 0)
                {
                    GameManager.instance.gameData.previousWinner[i][j] = RandomWinner(tournamentWeekPanels.transform.GetChild(i).GetChild(j).GetComponent<TournamentEventDetail>().tournamentType);
                }
            }
        }
    }

    /// <summary>
    /// Rerolls every past winner for week panels 0 to 21. It needs 22 week panels and
    /// previousWinner rows already created.
    /// </summary>
    public void GenerateWinners()
    {
        for (int i = 0; i < 22; i++)
        {
            for (int j = 0; j < tournamentWeekPanels.transform.GetChild(i).childCount; j++)
            {
                GameManager.instance.gameData.previousWinner[i][j] = RandomWinner(tournamentWeekPanels.transform.GetChild(i).GetChild(j).GetComponent<TournamentEventDetail>().tournamentType);
            }
        }
    }

    /// <summary>
    /// The int form of Random.Range excludes its upper bound, so Rookie yields 850 to 999 and
    /// GrandSlam 0 to 127. Each tier draws from the ranks that ChooseTeam puts in its draw, so
    /// higher tiers draw from lower numbers.
    /// </summary>
    public int RandomWinner(TournamentType t)
    {
        if (t == TournamentType.Rookie)
        {
            return UnityEngine.Random.Range(850, 1000);
        }
        else if (t == TournamentType.Contender)
        {
            return UnityEngine.Random.Range(600, 850);
        }
        else if (t == TournamentType.ATP100)
        {
            return UnityEngine.Random.Range(300, 600);
        }
        else if (t == TournamentType.ATP250)
        {
            return UnityEngine.Random.Range(200, 300);
        }
        else if (t == TournamentType.ATP500)
        {
            return UnityEngine.Random.Range(50, 200);
        }
        else if (t == TournamentType.ATP1000)
        {
            return UnityEngine.Random.Range(35, 150);
        }
        else if (t == TournamentType.GrandSlam)
        {
            return UnityEngine.Random.Range(0, 128);
        }
        else
        {
            // Any type not matched above draws from 0 to 7.
            return UnityEngine.Random.Range(0, 8);
        }
    }

    /// <summary>
    /// Writes the current season and week numbers into the result panel's labels.
    /// </summary>
    public void Result()
    {
        seasonTxtTournamentResult.text = "Season " + GameManager.instance.gameData.season;
        weekTxtTournamentResult.text = "Week " + GameManager.instance.gameData.week;
    }

    public void NextWeekPanelActive()
    {
    }

    public void ChangeName()
    {
        // Exactly 200 gold is enough; below that, only the shop prompt opens.
        if (GameManager.instance.gameData.gold < 200)
        {
            instance.gotoShopPanel.gameObject.SetActive(true);
        }
        // An empty name is refused: nothing is renamed or charged.
        else if (nameInpTxt.text != "")
        {
            for (int i = 0; i < GameManager.instance.gameData.players.Length; i++)
            {
                // Every player whose formatted name equals the player's own is renamed, using the
                // input text as both name parts.
                if (instance.FormatName(GameManager.instance.gameData.players[i].name) == instance.FormatName(GameManager.instance.gameData.myName))
                {
                    GameManager.instance.gameData.players[i].name = new Name(nameInpTxt.text, nameInpTxt.text);
                }
            }
            // myName is the player's own ranking entry's name (one object), so the name lookups
            // (bracket, SortingPlayers) keep finding the player.
            GameManager.instance.gameData.myName = GameManager.instance.gameData.players[GameManager.instance.gameData.myRank - 1].name;
            // Gold is charged only after the rename has gone through.
            GameManager.instance.gameData.gold -= 200;
            myNameTxt.text = instance.FormatName(GameManager.instance.gameData.myName);
            renamePanel.gameObject.SetActive(false);
        }
    }

    public void ProfilePressed()
    {
    }
}
