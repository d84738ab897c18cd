/*
 * Shows the bonuses from hired staff and the results of a tournament week on the event screen, and
 * computes the staff bonus totals used in matches. Each bonus total walks the staff list, keeps
 * only entries whose hired flag is set, and sums a scaled bonus for one bonus type; the match
 * bonus also depends on the current match surface. CalculateBonusesFromStaffs stores these totals
 * in the game data, so it has to be called again after hiring or surface changes. WeekPress fills
 * the week panel by finding UI elements through fixed child indices, so it relies on the panel
 * prefab keeping that child order.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class EventController : MonoBehaviour
{
    #region BonusInterface
    /// <summary>
    /// Lists the staff who add Tennis Level in the current match, one row each, with their combined
    /// total in the header row, and sizes the scroll content to fit the rows.
    /// </summary>
    public void BonusPress()
    {
        // Turning the panel off and on again makes its components get their disable and enable
        // callbacks each time it is opened.
        bonusPanel.gameObject.SetActive(false);
        bonusPanel.gameObject.SetActive(true);
        GameObject child = bonusPanel.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;

        // Only the header (child 0) and the template row (child 1) are kept; rows cloned by an
        // earlier call are removed. DestroyImmediate lowers childCount at once, while Destroy
        // waits until the end of the frame, so this loop would never end with it.
        while(child.transform.childCount >2)
        {
            DestroyImmediate(child.transform.GetChild(2).gameObject);
        }
        float totalBonus = 0;
        int nr = 0;

        // Height of one row, taken from the template row.
        float test = child.transform.GetChild(1).GetComponent<RectTransform>().rect.height;
        // Gap between the header and the template row, from their anchored y values. Example:
        // header at -20 and template at -80 gives 80 - 20 = 60, which the next line cuts by 20% to
        // 48.
        float spacing = child.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition.y * -1 - child.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y * -1;
        spacing -= spacing * 0.20f;

        // Downward offset of the template row, which is where the first row sits.
        float y = child.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition.y * -1;
        // Only the first 30 staff slots are checked here, while the Bonus* methods below use the
        // full staff list.
        for (int i = 0; i < 30; i++)
        {
            if (GameManager.instance.gameData.isHiredStaff[i])
            {
                // A staff member counts when their bonus applies on every surface, or when it
                // matches the current match surface.
                if(Generation.instance.staffs[i].bonusType == StaffBonusType.TennisLevelAll ||
                    (GameManager.instance.matchSurface == Surface.Hard && Generation.instance.staffs[i].bonusType == StaffBonusType.TennisLevelHardCourt) ||
                    (GameManager.instance.matchSurface == Surface.Clay && Generation.instance.staffs[i].bonusType == StaffBonusType.TennisLevelClayCourt) ||
                    (GameManager.instance.matchSurface == Surface.Indoor && Generation.instance.staffs[i].bonusType == StaffBonusType.TennisLevelIndoorCourt) ||
                    (GameManager.instance.matchSurface == Surface.Grass && Generation.instance.staffs[i].bonusType == StaffBonusType.TennisLevelGlassCourt))
                {
                    nr++;
                    // The first match reuses the template row in place; each later match gets a
                    // clone. Example with y = 80, spacing = 48 and row height 40: the third match
                    // sits at -(80 + 88 * 2) = -256.
                    if (nr > 1)
                    {
                        GameObject obj = GameManager.instance.InstantiateGameObjectUI(child.transform.GetChild(1).gameObject);
                        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,-(y + (spacing + test) * (nr-1)));
                    }
                    // Same per-staff value as BonusMatch.
                    totalBonus += Generation.instance.staffs[i].bonus * 0.1f;
                }
            }
        }
        // With no matching staff the panel is hidden again, so it never opens empty.
        if(nr==0)
        {
            bonusPanel.gameObject.SetActive(false);
            return;
        }
        // The sum is scaled by 0.1 once more for display, so the shown value is bonus × 0.01.
        // Example: one staff with bonus 30 gives 3.0 in the sum and shows "0.3".
        child.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Total bonus = " + (totalBonus *0.1f).ToString("0.0") + " Tennis Level";
        child.gameObject.SetActive(true);
        // Content height covers every row plus the top offset, minus one trailing gap. Example: 2
        // rows, row height 40, spacing 48, y = 80 gives 2 * 88 + 80 - 48 = 208.
        child.GetComponent<RectTransform>().sizeDelta = new Vector3(child.GetComponent<RectTransform>().sizeDelta.x,(nr * (spacing + test)) + y - spacing);

        // When the content is shorter than the viewport, the viewport is center-anchored and
        // shrunk to the content height. With both anchors at the center, sizeDelta is the actual
        // size.
        if(child.GetComponent<RectTransform>().rect.height < bonusPanel.transform.GetChild(0).GetComponent<RectTransform>().rect.height)
        {
            bonusPanel.transform.GetChild(0).GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            bonusPanel.transform.GetChild(0).GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
            bonusPanel.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(bonusPanel.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x, child.GetComponent<RectTransform>().rect.height);
        }
    }
    /// <summary>
    /// Tennis Level bonus for the current match: bonus × 0.1 from each hired staff member whose
    /// bonus applies on all surfaces or on the current surface. Unlike the BonusPress label, there
    /// is no second 0.1 factor. isHiredStaff needs at least as many entries as the staff list.
    /// </summary>
    public float BonusMatch()   
    {
        float totalBonus = 0;
        for (int i = 0; i < Generation.instance.staffs.Length; i++)
        {
            if (GameManager.instance.gameData.isHiredStaff[i])
            {
                if (Generation.instance.staffs[i].bonusType == StaffBonusType.TennisLevelAll ||
                    (GameManager.instance.matchSurface == Surface.Hard && Generation.instance.staffs[i].bonusType == StaffBonusType.TennisLevelHardCourt) ||
                    (GameManager.instance.matchSurface == Surface.Clay && Generation.instance.staffs[i].bonusType == StaffBonusType.TennisLevelClayCourt) ||
                    (GameManager.instance.matchSurface == Surface.Indoor && Generation.instance.staffs[i].bonusType == StaffBonusType.TennisLevelIndoorCourt) ||
                    (GameManager.instance.matchSurface == Surface.Grass && Generation.instance.staffs[i].bonusType == StaffBonusType.TennisLevelGlassCourt))
                {
                    totalBonus += Generation.instance.staffs[i].bonus * 0.1f;
                }
            }
        }
        return totalBonus;
    }
    /// <summary>
    /// Sum of bonus × 0.1 from hired staff whose bonus applies during tie-breaks only.
    /// </summary>
    public float BonusTieBreak()
    {
        float totalBonus = 0;
        for (int i = 0; i < Generation.instance.staffs.Length; i++)
        {
            if (GameManager.instance.gameData.isHiredStaff[i])
            {
                if (Generation.instance.staffs[i].bonusType == StaffBonusType.TennisLevelDuringTieBreak)
                {
                    totalBonus += Generation.instance.staffs[i].bonus * 0.1f;
                }
            }
        }
        return totalBonus;
    }
    /// <summary>
    /// Sum of bonus × 0.1 from hired staff whose bonus applies in the final set only.
    /// </summary>
    public float BonusFinalSet()
    {
        float totalBonus = 0;
        for (int i = 0; i < Generation.instance.staffs.Length; i++)
        {
            if (GameManager.instance.gameData.isHiredStaff[i])
            {
                if (Generation.instance.staffs[i].bonusType == StaffBonusType.TennisLevelFinalSet)
                {
                    totalBonus += Generation.instance.staffs[i].bonus * 0.1f;
                }
            }
        }
        return totalBonus;
    }
    /// <summary>
    /// Scaled by 0.01 instead of 0.1, so a staff bonus of 15 adds 0.15.
    /// </summary>
    public float BonusEffect()
    {
        float totalBonus = 0;
        for (int i = 0; i < Generation.instance.staffs.Length; i++)
        {
            if (GameManager.instance.gameData.isHiredStaff[i])
            {
                if (Generation.instance.staffs[i].bonusType == StaffBonusType.TacticEffectPercent)
                {
                    totalBonus += Generation.instance.staffs[i].bonus * 0.01f;
                }
            }
        }
        return totalBonus;
    }
    /// <summary>
    /// Caches all four totals in the game data. The match bonus reads
    /// GameManager.instance.matchSurface, so this must run after the surface is set.
    /// </summary>
    public void CalculateBonusesFromStaffs()
    {
        GameManager.instance.gameData.bonusMatch = BonusMatch();
        GameManager.instance.gameData.bonusFinalSet = BonusFinalSet();
        GameManager.instance.gameData.bonusTiebreak = BonusTieBreak();
        GameManager.instance.gameData.bonusEffectTactic = BonusEffect();
    }
    #endregion
    #region ResultWeekInterface
    /// <summary>
    /// Opens the week panel and turns on one of its sections, chosen by the week's state, after
    /// hiding all four section children (0 to 3) and setting the title text in child 4.
    /// </summary>
    public void WeekPress(WeekResult ws)
    {
        resultWeekPanel.transform.parent.gameObject.SetActive(true);
        resultWeekPanel.transform.GetChild(0).gameObject.SetActive(false);
        resultWeekPanel.transform.GetChild(1).gameObject.SetActive(false);
        resultWeekPanel.transform.GetChild(2).gameObject.SetActive(false);
        resultWeekPanel.transform.GetChild(3).gameObject.SetActive(false);
        // Example title: season 3, week 12 shows "Season 3 Week 12".
        resultWeekPanel.transform.GetChild(4).GetComponent<Text>().text = "Season " + ws.season + " Week " + ws.nr;
        //exista 2 tipuri, cele finalizate si cele in curs Disponibile: doar datele tournamentului
        if(ws.nr == 22 && ws.isFinished == false && ws.isPlaying == false)
        {
            resultWeekPanel.transform.GetChild(3).gameObject.SetActive(true);
        }
        else if(ws.locked==true)
        {
            resultWeekPanel.transform.GetChild(1).gameObject.SetActive(true);
            // Section 1 holds the locked notice and shows the season from lockedBySeason.
            resultWeekPanel.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "These tournaments will be available on Season " + ws.lockedBySeason + " of your career!";
        }
        else if(ws.isFinished || ws.isPlaying)
        {
            // Section 0 covers finished weeks and the week in progress. Turning its child 3 off
            // and on again resets it through its disable and enable callbacks.
            resultWeekPanel.transform.GetChild(0).gameObject.SetActive(true);
            resultWeekPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
            resultWeekPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
            Transform transformWeek = resultWeekPanel.transform.GetChild(0).GetChild(3);

            // The left card shows the week stored at seasons[ws.season - 1].weeks[ws.nr]. Season 1
            // does not look it up and shows an empty card with 0 points; so does a locked entry.
            if (ws.season == 1 ||GameManager.instance.gameData.seasons[ws.season-1].weeks[ws.nr].locked)
            {
                transformWeek.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
                transformWeek.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                transformWeek.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "0 point won";
            }
            else
            {
                transformWeek.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
                transformWeek.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);

                transformWeek.transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<Image>().sprite = tournamentSprites[GameManager.instance.gameData.seasons[ws.season - 1].weeks[ws.nr].iconTournament.i][GameManager.instance.gameData.seasons[ws.season - 1].weeks[ws.nr].iconTournament.j];
                // The tournament type sprite is loaded from Resources by the type's numeric value
                // plus one, so type 0 loads "1".
                transformWeek.transform.GetChild(0).GetChild(1).GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>((((int)GameManager.instance.gameData.seasons[ws.season - 1].weeks[ws.nr].tournament.type)+1).ToString());
                transformWeek.transform.GetChild(0).GetChild(1).GetChild(3).GetComponent<Text>().text = GameManager.instance.gameData.seasons[ws.season - 1].weeks[ws.nr].result;
                transformWeek.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = GameManager.instance.gameData.seasons[ws.season-1].weeks[ws.nr].pointAward +" point won";
            }

            // The right card always shows the week passed in (ws).
            transformWeek.transform.GetChild(2).GetChild(1).gameObject.SetActive(true);
            transformWeek.transform.GetChild(2).GetChild(0).gameObject.SetActive(false);

            transformWeek.transform.GetChild(2).GetChild(1).GetChild(1).GetComponent<Image>().sprite = tournamentSprites[ws.iconTournament.i][ws.iconTournament.j];
            transformWeek.transform.GetChild(2).GetChild(1).GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>((((int)ws.tournament.type)+1).ToString());
            transformWeek.transform.GetChild(2).GetChild(1).GetChild(3).GetComponent<Text>().text = ws.result;
            transformWeek.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = ws.pointAward + " point won";
            // While the week is still being played, the points line is left blank.
            if(ws.isPlaying)
                transformWeek.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "";

            if (ws.isPlaying)
            {
                // The match list is the last child of the week section, and its rows sit under
                // that child's first grandchild.
                int totalMatches = ws.matches.Count;
                GameObject obj = resultWeekPanel.transform.GetChild(0).GetChild(3).gameObject;
                obj = obj.transform.GetChild(obj.transform.childCount-1).gameObject;
                GameObject obj1 = obj.transform.GetChild(0).GetChild(0).gameObject;
                for (int i = 0; i < obj1.transform.childCount; i++)
                {
                    obj1.transform.GetChild(i).gameObject.SetActive(false);
                }
                // Row 0 shows the next match: the opponent's name, avatar and flag, with children
                // 2 to 6 hidden and child 7 shown.
                obj1.transform.GetChild(0).gameObject.SetActive(true);
                obj1.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                obj1.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
                obj1.transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
                obj1.transform.GetChild(0).GetChild(5).gameObject.SetActive(false);
                obj1.transform.GetChild(0).GetChild(6).gameObject.SetActive(false);
                obj1.transform.GetChild(0).GetChild(7).gameObject.SetActive(true);
                // Passes the current round and the tournament size as powers of two. Example:
                // toRound 2 and totalRound 5 pass 4 and 32.
                obj1.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = Simplify(1 << ws.toRound, 1 << ws.tournament.totalRound);
                obj1.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = FormatName(GameManager.instance.gameData.players[GameManager.instance.gameData.opponent].name);
                ApplyAvatarToImage(obj1.transform.GetChild(0).GetChild(0).gameObject, GameManager.instance.DecodeAvatar(GameManager.instance.gameData.players[GameManager.instance.gameData.opponent].encodedAvatar), true);
                obj1.transform.GetChild(0).GetChild(8).GetComponent<Image>().sprite = Generation.instance.countrySprites[(int)GameManager.instance.gameData.players[GameManager.instance.gameData.opponent].country];

                int index = 0;
                // Played matches fill rows 1 and up, after the next-match row, so the list needs
                // at least matches.Count + 1 rows.
                foreach (MatchResult mr in ws.matches)
                {
                    AssignMatchResult(obj1.transform.GetChild(index+1).gameObject, mr, ws);
                    index++;
                }

                int point = 0;
                // While playing, the points before are the award of the stored week that the left
                // card shows, or 0 for season 1 or a locked entry. The after-values stay "?" in
                // white.
                if(ws.season>1 && GameManager.instance.gameData.seasons[ws.season - 1].weeks[ws.nr].locked==false)
                    point = GameManager.instance.gameData.seasons[ws.season - 1].weeks[ws.nr].pointAward;
                // Child 5 is shown only while the week is in progress and is hidden once it is
                // finished.
                transformWeek.transform.GetChild(5).gameObject.SetActive(true);
                transformWeek.transform.GetChild(4).GetChild(8).GetComponent<Text>().text = "(+?)";
                transformWeek.transform.GetChild(4).GetChild(9).GetComponent<Text>().text = "(+?)";
                transformWeek.transform.GetChild(4).GetChild(4).GetComponent<Text>().text = point + " > " + "?";
                transformWeek.transform.GetChild(4).GetChild(5).GetComponent<Text>().text = ws.previousRank + " > " + "?";
                transformWeek.transform.GetChild(4).GetChild(8).GetComponent<Text>().color = Color.white;
                transformWeek.transform.GetChild(4).GetChild(4).GetComponent<Text>().color = Color.white;
                transformWeek.transform.GetChild(4).GetChild(9).GetComponent<Text>().color = Color.white;
                transformWeek.transform.GetChild(4).GetChild(5).GetComponent<Text>().color = Color.white;
            }
            else
            {
                int totalMatches = ws.matches.Count;
                GameObject obj = resultWeekPanel.transform.GetChild(0).GetChild(3).gameObject;
                obj = obj.transform.GetChild(obj.transform.childCount - 1).gameObject;
                GameObject obj1 = obj.transform.GetChild(0).GetChild(0).gameObject;
                for (int i = 0; i < obj1.transform.childCount; i++)
                {
                    obj1.transform.GetChild(i).gameObject.SetActive(false);
                }
                int index = 0;
                // In finished weeks the rows start at index 0, so matches.Count rows are needed.
                foreach (MatchResult mr in ws.matches)
                {
                    AssignMatchResult(obj1.transform.GetChild(index).gameObject, mr, ws);
                    index++;
                }
                transformWeek.transform.GetChild(5).gameObject.SetActive(false);
                // Adds a plus sign to changes of zero or more. Example: +120 shows "(+120)" and
                // -50 shows "(-50)".
                transformWeek.transform.GetChild(4).GetChild(8).GetComponent<Text>().text = "(" + (ws.pointVariation >= 0 ? ("+" + ws.pointVariation) : ws.pointVariation.ToString()) + ")";
                // Rank change is previous minus new, so a lower rank number reads as a gain.
                // Example: rank 12 to 8 shows "(+4)", 8 to 12 shows "(-4)", and no change shows
                // "(+0)".
                transformWeek.transform.GetChild(4).GetChild(9).GetComponent<Text>().text = "("+ (ws.previousRank - ws.newRank < 0 ? (ws.previousRank - ws.newRank).ToString() : "+" + (ws.previousRank - ws.newRank)) + ")";
                transformWeek.transform.GetChild(4).GetChild(4).GetComponent<Text>().text = ws.previousPoint + " > " + ws.newPoint;
                transformWeek.transform.GetChild(4).GetChild(5).GetComponent<Text>().text = ws.previousRank + " > " + ws.newRank;
                // Points colour: green for a gain, red for a loss, white when unchanged.
                if (ws.newPoint > ws.previousPoint)
                {
                    transformWeek.transform.GetChild(4).GetChild(8).GetComponent<Text>().color = Color.green;
                    transformWeek.transform.GetChild(4).GetChild(4).GetComponent<Text>().color = Color.green;
                }
                else if(ws.newPoint < ws.previousPoint)
                {
                    transformWeek.transform.GetChild(4).GetChild(8).GetComponent<Text>().color = Color.red;
                    transformWeek.transform.GetChild(4).GetChild(4).GetComponent<Text>().color = Color.red;
                }
                else
                {
                    transformWeek.transform.GetChild(4).GetChild(8).GetComponent<Text>().color = Color.white;
                    transformWeek.transform.GetChild(4).GetChild(4).GetComponent<Text>().color = Color.white;
                }
                // Rank colour is based on the rank number, so a smaller new number, which is a
                // better rank, is green.
                if (ws.newRank < ws.previousRank)
                {
                    transformWeek.transform.GetChild(4).GetChild(9).GetComponent<Text>().color = Color.green;
                    transformWeek.transform.GetChild(4).GetChild(5).GetComponent<Text>().color = Color.green;
                }
                else if(ws.newRank> ws.previousRank)
                {
                    transformWeek.transform.GetChild(4).GetChild(9).GetComponent<Text>().color = Color.red;
                    transformWeek.transform.GetChild(4).GetChild(5).GetComponent<Text>().color = Color.red;
                }
                else
                {
                    transformWeek.transform.GetChild(4).GetChild(9).GetComponent<Text>().color = Color.white;
                    transformWeek.transform.GetChild(4).GetChild(5).GetComponent<Text>().color = Color.white;
                }
            }
        }
        else
        {
            // Section 2 is for weeks that are neither locked nor started. Week 22 also shows
            // section 3 next to it.
            resultWeekPanel.transform.GetChild(2).gameObject.SetActive(true);
            if(ws.nr == 22)
                resultWeekPanel.transform.GetChild(3).gameObject.SetActive(true);
        }
    }
    #endregion
}
