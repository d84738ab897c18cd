/*
 * Handles the legend coach part of the event screen: it rolls and shows a material reward after a
 * training, fills the coach detail panel and its live damage log, builds the top-trainer rankings,
 * and switches the arena statistics mode. The reward path builds a horizontal row of cells under
 * contentLootReward, fills them and saves the roll to gameData.resultLegend.rw.
 * AnimateMaterialsCR2 then reveals the cells one by one and calls MoveRectMaterialsDeltaX2 to
 * scroll the row. DetailLegendCoachPress and DeactiveDetailLegendCoach belong together, as one
 * adds and the other removes the GameManager event-log handler. Each list view keeps its first
 * child or two as templates, destroys the other rows and instantiates copies before filling them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Firebase.Database;

public partial class EventController2 : MonoBehaviour
{
    public void RewardLegendCoachTrain()
    {
        // Scrolls the reward row back to its start and hides every cell before the new roll is
        // laid out.
        contentLootReward.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        for (int i = 0; i < contentLootReward.transform.childCount; i++)
        {
            contentLootReward.transform.GetChild(i).gameObject.SetActive(false);
        }
        // All cells past the first two are destroyed; those two stay as templates, for cloning and
        // for measuring the spacing between cells.
        while (contentLootReward.transform.childCount > 2)
        {
            DestroyImmediate(contentLootReward.transform.GetChild(2).gameObject);
        }

        int matCase = 0;
        int matCount = UnityEngine.Random.Range(2, 4);
        // Seeds Unity's global generator from the clock millisecond plus a draw from the existing
        // sequence; matCase is still 0 here, so it adds nothing.
        UnityEngine.Random.seed = DateTime.UtcNow.Millisecond + matCase + UnityEngine.Random.Range(0, 1000);
        // The integer Range excludes its upper bound, so a reward has 5 or 6 materials. matCase is
        // both the number of cells needed and the countdown for the picking loop below.
        matCase = UnityEngine.Random.Range(5, 7);
        int numberMaterial = Enum.GetValues(typeof(CraftMaterial)).Length;
        // Cell spacing is the x gap between the two template cells, and every clone is placed from
        // it.
        float widthMat = contentLootReward.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition.x - contentLootReward.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x;
        int k = 2;
        // Clones the second template until there are matCase cells. The cell at k (from 2) sits at
        // k * widthMat plus half the first cell's width, e.g. spacing 150 and a 120-wide cell put
        // the third cell at 2*150+60 = 360.
        while (contentLootReward.transform.childCount < matCase)
        {
            GameObject gan = GameManager.instance.InstantiateGameObjectUI(contentLootReward.transform.GetChild(1).gameObject);
            gan.transform.SetAsLastSibling();
            gan.GetComponent<RectTransform>().anchoredPosition = new Vector2(k * widthMat + contentLootReward.transform.GetChild(0).GetComponent<RectTransform>().rect.width / 2, 0);
            k++;
        }
        // Content width covers matCase spacings plus a third of one as margin, but never less than
        // the grandparent's width, so a short row still fills the view; spacing 150 with 6 cells
        // gives 900+50 = 950.
        contentLootReward.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(Mathf.Max(widthMat * matCase + widthMat / 3, contentLootReward.transform.parent.parent.GetComponent<RectTransform>().rect.width), contentLootReward.transform.GetComponent<RectTransform>().sizeDelta.y);
        
        // One slot per CraftMaterial value; a nonzero entry means that material was picked with
        // that amount. This same array is what gets saved.
        int[] _data = new int[numberMaterial];
        for (int _i = 0; _i < numberMaterial; _i++)
        {
            _data[_i] = 0;
        }
        // Draws random materials and skips ones already picked, until matCase distinct materials
        // hold an amount. That is the only way out of the loop, so CraftMaterial needs at least
        // matCase values.
        while (true)
        {
            if (matCase == 0)
            {
                break;
            }
            // The generator is reseeded before every draw from the clock millisecond, the
            // remaining count and a draw from the previous sequence.
            UnityEngine.Random.seed = DateTime.UtcNow.Millisecond + matCase + UnityEngine.Random.Range(0, 10000);
            int random = UnityEngine.Random.Range(0, numberMaterial);
            if (_data[random] <= 0)
            {
                // The upper bound is coach level times performance times 10, capped at 1000. Level
                // 3 with performance 2 gives 60, and because the bound is exclusive the amount is
                // 1 to 59.
                int subs = GameManager.instance.gameData.legendCoach.currentLevel * performance * 10;
                if(subs > 1000)
                {
                    subs = 1000;
                }
                _data[random] = UnityEngine.Random.Range(1, subs);
                Debug.Log(_data[random] + " reward ");
                matCase--;
                if (matCase == 0)
                {
                    break;
                }
            }
        }
        // Cells are filled in enum order, not draw order: ind counts only picked materials, so
        // cell n shows the n-th picked material by index.
        int ind = 0;
         for (int _i = 0; _i < numberMaterial; _i++)
        {
            if (_data[_i] > 0)
            {
             contentLootReward.transform.GetChild(ind).gameObject.SetActive(true);
            contentLootReward.transform.GetChild(ind).GetChild(0).GetComponent<MaterialUpgrade>().index = _i;
            contentLootReward.transform.GetChild(ind).GetChild(0).GetComponent<MaterialUpgrade>().amountReward = _data[_i];
            // The cells are shared with ShowAgainRewardLegendCoach, which marks them display-only.
            contentLootReward.transform.GetChild(ind).GetChild(0).GetComponent<MaterialUpgrade>().notAdd = false;
            contentLootReward.transform.GetChild(ind).GetChild(0).GetComponent<MaterialUpgrade>().FromReward();
            ind++;
            }
        }
        // Passes the index of the last filled cell; the coroutine hides the cells again and
        // reveals 0 through that index one at a time.
        StartCoroutine(AnimateMaterialsCR2(ind - 1));
        
        // The full per-material array, zeros included, is stored and saved at once and does not
        // wait for the animation to finish.
        GameManager.instance.gameData.resultLegend.rw = _data;
        GameManager.instance.SaveGameData();
    }
    /// <summary>
    /// Reveals cells 0 through run in turn, playing each one's Appear animation and a pop sound.
    /// When a newly shown cell passes the right edge of the visible area, it scrolls the row. With
    /// a run of -1 every loop is skipped and the ScrollRect is only switched off and back on.
    /// </summary>
    public IEnumerator AnimateMaterialsCR2(int run)
    {
        for (int _i = 0; _i <= run; _i++)
        {
            contentLootReward.transform.GetChild(_i).gameObject.SetActive(false);
        }
        // Manual scrolling stays off until the last cell has been shown.
        contentLootReward.transform.parent.parent.GetComponent<ScrollRect>().enabled = false; ;
        for (int _i = 0; _i <= run; _i++)
        {
            contentLootReward.transform.GetChild(_i).gameObject.SetActive(false);
        }
        // widthRect is the visible width of the content's parent and widthMe the width of one
        // cell, used to find a cell's right edge from its centred anchored x.
        float widthRect = contentLootReward.transform.parent.GetComponent<RectTransform>().rect.width;
        float widthMe = contentLootReward.transform.GetChild(0).GetComponent<RectTransform>().rect.width;
        float accel = 0.015f;
        for (int i = 0; i <= run; i++)
        {
            contentLootReward.transform.GetChild(i).gameObject.SetActive(true);
            contentLootReward.transform.GetChild(i).GetChild(0).GetComponent<Animator>().Play("Appear");
            // The content moves left as it scrolls, so the negated anchored x is the visible left
            // edge in content coordinates. A cell whose right edge passes that edge plus widthRect
            // makes the row move by the overflow: left edge 0, width 600, cell at 560 with width
            // 120 gives 620 > 600, a scroll of 20.
            float posX = contentLootReward.transform.GetComponent<RectTransform>().anchoredPosition.x * -1;
            if (contentLootReward.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition.x + widthMe / 2 > posX + widthRect)
            {
                StartCoroutine(MoveRectMaterialsDeltaX2(contentLootReward.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition.x + widthMe / 2 - (posX + widthRect)));
            }
            SoundController.instance.PlayItemPop();
            // The delay depends on run, not on i, so it is the same for every cell of one reveal
            // and shorter for longer rows: run 5 waits 0.55 - 0.075 = 0.475 s.
            yield return new WaitForSeconds(0.55f - accel * run);
        }
        contentLootReward.transform.parent.parent.GetComponent<ScrollRect>().enabled = true;
    }

    /// <summary>
    /// Slides the content left by x from its current position. SmoothDamp with a smooth time of
    /// 0.03 s eases it each frame until it is within 1 unit of the target. A negative x slides it
    /// right instead.
    /// </summary>
    public IEnumerator MoveRectMaterialsDeltaX2(float x)
    {
        Vector2 target = new Vector2(contentLootReward.transform.GetComponent<RectTransform>().anchoredPosition.x - x, contentLootReward.transform.GetComponent<RectTransform>().anchoredPosition.y);
        // The damping velocity starts at (1,1) rather than zero and carries over between frames
        // through the ref argument.
        Vector2 refVelocity = Vector2.one;
        while (true)
        {
            contentLootReward.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.SmoothDamp(contentLootReward.transform.GetComponent<RectTransform>().anchoredPosition, target, ref refVelocity, 0.03f);
            if (Vector2.Distance(contentLootReward.transform.GetComponent<RectTransform>().anchoredPosition, target) < 1)
            {
                break;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Opens the coach detail panel and fills it from gameData.legendCoach and from the staff entry
    /// at legendCoach.indx. It then picks one of three status badges and registers the damage-log
    /// handler, which DeactiveDetailLegendCoach removes again.
    /// </summary>
    public void DetailLegendCoachPress()
    {
        detailTennisCoachPanel.gameObject.SetActive(true);
        GameObject contentDTP = detailTennisCoachPanel.transform.GetChild(0).gameObject;
        contentDTP.transform.GetChild(0).GetComponent<Image>().sprite = Generation.instance.staffs[GameManager.instance.gameData.legendCoach.indx].av;
        contentDTP.transform.GetChild(1).GetComponent<Text>().text = Generation.instance.staffs[GameManager.instance.gameData.legendCoach.indx].name;
        contentDTP.transform.GetChild(6).GetComponent<Text>().text = "Score " + GameManager.instance.gameData.legendCoach.score.ToString();
        contentDTP.transform.GetChild(2).GetComponent<Text>().text = "Rating: " + GameManager.instance.gameData.legendCoach.ratting + "/" + GameManager.instance.gameData.legendCoach.maxRating;
        contentDTP.transform.GetChild(9).GetComponent<Text>().text = "Energy: " + GameManager.instance.gameData.legendCoach.energy + "/" + GameManager.instance.gameData.legendCoach.maxEnergy;

        // Bars are drawn by scaling the fill child's x to value over max, e.g. rating 30 of 120
        // gives 0.25; the float casts avoid integer division, which would give 0.
        contentDTP.transform.GetChild(11).transform.GetChild(0).localScale = new Vector3((float)GameManager.instance.gameData.legendCoach.ratting / (float)GameManager.instance.gameData.legendCoach.maxRating, 1f, 1f);
        contentDTP.transform.GetChild(11).transform.GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.legendCoach.ratting + "/" + GameManager.instance.gameData.legendCoach.maxRating;
        contentDTP.transform.GetChild(10).transform.GetChild(0).localScale = new Vector3((float)GameManager.instance.gameData.legendCoach.energy / (float)GameManager.instance.gameData.legendCoach.maxEnergy, 1f, 1f);
        contentDTP.transform.GetChild(10).transform.GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.legendCoach.energy + "/" + GameManager.instance.gameData.legendCoach.maxEnergy;

        contentDTP.transform.GetChild(5).GetComponent<Text>().text = "Level " + GameManager.instance.gameData.legendCoach.currentLevel;
        
        // All three badges and their holder are hidden first, so that only one is shown below.
        // Badge 2 shows while sts is 1 and less than timeProcessTennisCoach seconds have passed
        // since timeDefeat. Badge 0 shows when sts is 1 and that time is over, and badge 1 for any
        // other sts.
        contentDTP.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
        contentDTP.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);
        contentDTP.transform.GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(false);
        contentDTP.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        // timeDefeat is a file-time tick count kept as a string. Because of the &&, it is parsed
        // only when sts is 1, and long.Parse throws if it is not a valid number.
        if (GameManager.instance.gameData.legendCoach.sts == 1 && (DateTime.UtcNow - DateTime.FromFileTimeUtc(long.Parse(GameManager.instance.gameData.legendCoach.timeDefeat))).TotalSeconds < instance.timeProcessTennisCoach)
        {
            contentDTP.transform.GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(true);
            contentDTP.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            if (GameManager.instance.gameData.legendCoach.sts == 1)
            {
                contentDTP.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                contentDTP.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                contentDTP.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
                contentDTP.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            }
        }
        // Registers the GameManager log handler, then empties the visible log; passing null clears
        // the rows without adding new ones.
        GameManager.instance.AddHandleEventLogLegendCoach();
        ListEventLogsDamages(null);
    }

    /// <summary>
    /// Rebuilds the event log from a snapshot whose children are JSON MemberDamage records. Child 0
    /// is the template: every other row is destroyed and the template hidden first, so a null
    /// snapshot leaves an empty log. Otherwise rows are created for every child, but only entries
    /// with nonzero damage or energy are shown. Since i counts only those, the shown rows stay
    /// packed at the top.
    /// </summary>
    public void ListEventLogsDamages(DataSnapshot data)
    {
        while (contentEventLog.transform.childCount > 1)
        {
            DestroyImmediate(contentEventLog.transform.GetChild(1).gameObject);
        }
        contentEventLog.transform.GetChild(0).gameObject.SetActive(false);
        if(data == null)
        {
            return;
        }
        while (contentEventLog.transform.childCount < data.ChildrenCount)
        {
            GameManager.instance.InstantiateGameObjectUI(contentEventLog.transform.GetChild(0).gameObject);
        }
        int i = 0;
        foreach (DataSnapshot childSnapshot in data.Children)
        {
            MemberDamage dmge = JsonUtility.FromJson<MemberDamage>(childSnapshot.Value.ToString());
            if(dmge.damage != 0 || dmge.energy != 0)
            {
                contentEventLog.transform.GetChild(i).gameObject.SetActive(true);
                // The line gives the time ago, a tab, the name and "deal", then only the nonzero
                // parts. Damage is stored at ten times the rating, so damage 25 shows as 2.5
                // rating. The time comes from the record's file-time string t.
                contentEventLog.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = GameManager.instance.FormatTimesAgo(DateTime.UtcNow - DateTime.FromFileTimeUtc(long.Parse(dmge.t))) + "\t" + dmge.n + " deal " + (dmge.damage != 0 ? (dmge.damage * 0.1f) + " rating " : "") + (dmge.energy != 0 ? dmge.energy + " energy " : "");
                i++;
            }
        }
    }

    /// <summary>
    /// Closes the detail panel and removes the log handler added by DetailLegendCoachPress.
    /// </summary>
    public void DeactiveDetailLegendCoach()
    {
        detailTennisCoachPanel.gameObject.SetActive(false);
        GameManager.instance.SubHandleEventLogLegendCoach();
    }

    /// <summary>
    /// Sorts this player's legend coach members by damage, highest first. It shows the top three in
    /// three summary panels and every member in the full ranking list.
    /// </summary>
    public void UpdateSmallTopTrainPanel()
    {
        MemberDamage[] listSor = GameManager.instance.LegendCoachMembersByPlayer();
        // Exchange sort: each position i swaps with any later member that has higher damage, which
        // leaves the array in descending order. The sort is not stable, so members with equal
        // damage can come out in any order.
        for (int i = 0; i < listSor.Length - 1; i++)
        {
            for (int y = i + 1; y < listSor.Length; y++)
            {
                if (listSor[i].damage < listSor[y].damage)
                {
                    MemberDamage tr = listSor[y];
                    listSor[y] = listSor[i];
                    listSor[i] = tr;
                }
            }
        }
        // A row for ranks 1 to 3 is shown only when that many members exist and is hidden
        // otherwise. Damage is shown at a tenth, rounded to a whole number, so 47 appears as 5.
        if (listSor.Length != 0)
        {
            topTrainerSmallPanel.transform.GetChild(0).gameObject.SetActive(true);
            topTrainerSmallPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "[1] " + listSor[0].n;
            topTrainerSmallPanel.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = (listSor[0].damage * 0.1f).ToString("0");
            topTrainerSmallPanel.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = listSor[0].energy.ToString();
        }
        else
        {
            topTrainerSmallPanel.transform.GetChild(0).gameObject.SetActive(false);
        }

        if (listSor.Length > 1)
        {
            topTrainerSmallPanel.transform.GetChild(1).gameObject.SetActive(true);
            topTrainerSmallPanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "[2] " + listSor[1].n;
            topTrainerSmallPanel.transform.GetChild(1).GetChild(2).GetComponent<Text>().text = (listSor[1].damage * 0.1f).ToString("0");
            topTrainerSmallPanel.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = listSor[1].energy.ToString();
        }
        else
        {
            topTrainerSmallPanel.transform.GetChild(1).gameObject.SetActive(false);
        }

        if (listSor.Length > 2)
        {
            topTrainerSmallPanel.transform.GetChild(2).gameObject.SetActive(true);
            topTrainerSmallPanel.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "[3] " + listSor[2].n;
            topTrainerSmallPanel.transform.GetChild(2).GetChild(2).GetComponent<Text>().text = (listSor[2].damage * 0.1f).ToString("0");
            topTrainerSmallPanel.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = listSor[2].energy.ToString();
        }
        else
        {
            topTrainerSmallPanel.transform.GetChild(2).gameObject.SetActive(false);
        }

        if (listSor.Length != 0)
        {
            topTrainerSmallPanel2.transform.GetChild(0).gameObject.SetActive(true);
            topTrainerSmallPanel2.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "[1] " + listSor[0].n;
            topTrainerSmallPanel2.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = (listSor[0].damage * 0.1f).ToString("0");
            topTrainerSmallPanel2.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = listSor[0].energy.ToString();
        }
        else
        {
            topTrainerSmallPanel2.transform.GetChild(0).gameObject.SetActive(false);
        }

        if (listSor.Length > 1)
        {
            topTrainerSmallPanel2.transform.GetChild(1).gameObject.SetActive(true);
            topTrainerSmallPanel2.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "[2] " + listSor[1].n;
            topTrainerSmallPanel2.transform.GetChild(1).GetChild(2).GetComponent<Text>().text = (listSor[1].damage * 0.1f).ToString("0");
            topTrainerSmallPanel2.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = listSor[1].energy.ToString();
        }
        else
        {
            topTrainerSmallPanel2.transform.GetChild(1).gameObject.SetActive(false);
        }

        if (listSor.Length > 2)
        {
            topTrainerSmallPanel2.transform.GetChild(2).gameObject.SetActive(true);
            topTrainerSmallPanel2.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "[3] " + listSor[2].n;
            topTrainerSmallPanel2.transform.GetChild(2).GetChild(2).GetComponent<Text>().text = (listSor[2].damage * 0.1f).ToString("0");
            topTrainerSmallPanel2.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = listSor[2].energy.ToString();
        }
        else
        {
            topTrainerSmallPanel2.transform.GetChild(2).gameObject.SetActive(false);
        }

        // The third panel shows each rank as a single line in its children 1 to 3, with damage
        // coloured by codeWin and energy by codeLose; its child 0 is left untouched.
        if (listSor.Length != 0)
        {
            topTrainerSmallPanel3.transform.GetChild(1).gameObject.SetActive(true);
            topTrainerSmallPanel3.transform.GetChild(1).GetComponent<Text>().text = "[1] " + listSor[0].n + "\t\t\t" + GameManager.instance.ColorText(GameManager.instance.codeWin, (listSor[0].damage * 0.1f).ToString("0")) + "\t" + GameManager.instance.ColorText(GameManager.instance.codeLose, listSor[0].energy.ToString());
        }
        else
        {
            topTrainerSmallPanel3.transform.GetChild(1).gameObject.SetActive(false);
        }

        if (listSor.Length > 1)
        {
            topTrainerSmallPanel3.transform.GetChild(2).gameObject.SetActive(true);
            topTrainerSmallPanel3.transform.GetChild(2).GetComponent<Text>().text = "[2] " + listSor[1].n + "\t\t\t" + GameManager.instance.ColorText(GameManager.instance.codeWin, (listSor[1].damage * 0.1f).ToString("0")) + "\t" + GameManager.instance.ColorText(GameManager.instance.codeLose, listSor[1].energy.ToString());
        }
        else
        {
            topTrainerSmallPanel3.transform.GetChild(2).gameObject.SetActive(false);
        }

        if (listSor.Length > 2)
        {
            topTrainerSmallPanel3.transform.GetChild(3).gameObject.SetActive(true);
            topTrainerSmallPanel3.transform.GetChild(3).GetComponent<Text>().text = "[3] " + listSor[2].n + "\t\t\t" + GameManager.instance.ColorText(GameManager.instance.codeWin, (listSor[2].damage * 0.1f).ToString("0")) + "\t" + GameManager.instance.ColorText(GameManager.instance.codeLose, listSor[2].energy.ToString());
        }
        else
        {
            topTrainerSmallPanel3.transform.GetChild(3).gameObject.SetActive(false);
        }
        // Child 0 is the row template: the clones are removed, then the list grows back to one row
        // per member. The template is hidden and then reused by the loop as the first row, so with
        // no members it stays hidden.
        while (contentTopTrainnerPanel.transform.childCount > 1)
        {
            DestroyImmediate(contentTopTrainnerPanel.transform.GetChild(1).gameObject);
        }
        while (contentTopTrainnerPanel.transform.childCount < listSor.Length)
        {
            GameManager.instance.InstantiateGameObjectUI(contentTopTrainnerPanel.transform.GetChild(0).gameObject);
        }
        contentTopTrainnerPanel.transform.GetChild(0).gameObject.SetActive(false);
        for (int l = 0; l < listSor.Length; l++)
        {
            contentTopTrainnerPanel.transform.GetChild(l).gameObject.SetActive(true);
            // Each row gets its 1-based rank, the name, damage at a tenth, energy, and the avatar
            // decoded from eA.
            contentTopTrainnerPanel.transform.GetChild(l).GetChild(8).GetChild(0).GetComponent<Text>().text = (l + 1).ToString();
            contentTopTrainnerPanel.transform.GetChild(l).GetChild(1).GetComponent<Text>().text = listSor[l].n;
            contentTopTrainnerPanel.transform.GetChild(l).GetChild(2).GetChild(0).GetComponent<Text>().text = (listSor[l].damage * 0.1f).ToString("0");
            contentTopTrainnerPanel.transform.GetChild(l).GetChild(2).GetChild(1).GetComponent<Text>().text = listSor[l].energy.ToString("0");
            EventController.instance.ApplyAvatarToImage(contentTopTrainnerPanel.transform.GetChild(l).GetChild(0).gameObject, GameManager.instance.DecodeAvatar(listSor[l].eA), true);
        }
    }

    public void ViewTopTrainer()
    {
        topTrainnerPanel.gameObject.SetActive(true);
    }

    public void DeactiveTopTrainer()
    {
        topTrainnerPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the chosen statistics mode and calls UpdateBttnArenaStat with 0. For modes 0 to 4, it
    /// sets the service and return headings, each written to two text elements. It then passes the
    /// matching set (allArenaStats, arenaSingleStats, arenaDoubleStats, arenaClubWStats or
    /// arenaTennisCoachStats) to UpdateRecordsOn. Any other value changes only the field and that
    /// button call.
    /// </summary>
    public void UpdateViewArenaStats(int i)
    {
        viewArenaStats = i;
        EventController3.instance.UpdateBttnArenaStat(0);
        if (i == 0)
        {
            contentRankedStatistic.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = "Service Record"; 
            contentRankedStatistic.transform.GetChild(5).GetChild(0).GetComponent<Text>().text = "Return Record";

            contentRankedStatistic.transform.GetChild(4).GetChild(1).GetChild(0).GetComponent<Text>().text = "Service Record";
            contentRankedStatistic.transform.GetChild(5).GetChild(1).GetChild(0).GetComponent<Text>().text = "Return Record";
            UpdateRecordsOn(contentRankedStatistic, GameManager.instance.gameData.allArenaStats);
        }
        else if (i == 1)
        {
            contentRankedStatistic.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = "Single Service Record";
            contentRankedStatistic.transform.GetChild(5).GetChild(0).GetComponent<Text>().text = "Single Return Record";

            contentRankedStatistic.transform.GetChild(4).GetChild(1).GetChild(0).GetComponent<Text>().text = "Single Service Record";
            contentRankedStatistic.transform.GetChild(5).GetChild(1).GetChild(0).GetComponent<Text>().text = "Single Return Record"; 
            UpdateRecordsOn(contentRankedStatistic, GameManager.instance.gameData.arenaSingleStats);
        }
        else if (i == 2)
        {
            contentRankedStatistic.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = "Double Service Record";
            contentRankedStatistic.transform.GetChild(5).GetChild(0).GetComponent<Text>().text = "Double Return Record";

            contentRankedStatistic.transform.GetChild(4).GetChild(1).GetChild(0).GetComponent<Text>().text = "Double Service Record";
            contentRankedStatistic.transform.GetChild(5).GetChild(1).GetChild(0).GetComponent<Text>().text = "Double Return Record";
            UpdateRecordsOn(contentRankedStatistic, GameManager.instance.gameData.arenaDoubleStats);
        }
        else if (i == 3)
        {
            contentRankedStatistic.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = "Club War Service Record";
            contentRankedStatistic.transform.GetChild(5).GetChild(0).GetComponent<Text>().text = "Club War Return Record";

            contentRankedStatistic.transform.GetChild(4).GetChild(1).GetChild(0).GetComponent<Text>().text = "Club War Service Record";
            contentRankedStatistic.transform.GetChild(5).GetChild(1).GetChild(0).GetComponent<Text>().text = "Club War Return Record"; 
            UpdateRecordsOn(contentRankedStatistic, GameManager.instance.gameData.arenaClubWStats);
        }
        else if (i == 4)
        {
            contentRankedStatistic.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = "Training Service Record";
            contentRankedStatistic.transform.GetChild(5).GetChild(0).GetComponent<Text>().text = "Training Return Record";

            contentRankedStatistic.transform.GetChild(4).GetChild(1).GetChild(0).GetComponent<Text>().text = "Training Service Record";
            contentRankedStatistic.transform.GetChild(5).GetChild(1).GetChild(0).GetComponent<Text>().text = "Training Return Record";
            UpdateRecordsOn(contentRankedStatistic, GameManager.instance.gameData.arenaTennisCoachStats);
        }
    }
}
