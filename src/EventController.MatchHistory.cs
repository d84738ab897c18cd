/*
 * Fills the game's UI panels from GameManager.instance.gameData and from the match records passed
 * in: a match-history row, the training grid, a strip of timer icons, the tournament header and
 * defeat summary, the materials panel and three shop panels, plus text helpers and a points table.
 * Almost every element is found by its child index, so the order of children in each hierarchy is
 * part of how this code works. Finish notices go through two linked lists, lsF and lsFV.
 * AnimateFinish fills them and AnimateFinishCR drains one entry every two seconds, while
 * isRuningFinish stops AnimateFinish from starting a second drain. The timer strip treats its
 * child 0 as a template that AddTiming clones and ResortIconsTiming leaves in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Database;
using UnityEngine.Purchasing;
public partial class EventController : MonoBehaviour {
    /// <summary>
    /// HISTORY PANEL
    /// </summary>
    public void AssignMatchResult(GameObject obj,MatchResult ms,WeekResult ws)
    {
        // Fills one reused history row. The set boxes at children 2 to 7 are all hidden first, so
        // a row that earlier showed five sets keeps no extra boxes when it is reused for a shorter
        // match. Simplify gets powers of two rather than raw round numbers: round 2 of a 5-round
        // tournament passes 4 and 32. Child 8 takes the flag sprite indexed by the opponent's
        // country enum value, and child 0 takes the decoded avatar.
        obj.gameObject.SetActive(true);
        obj.transform.GetChild(2).gameObject.SetActive(false);
        obj.transform.GetChild(3).gameObject.SetActive(false);
        obj.transform.GetChild(4).gameObject.SetActive(false);
        obj.transform.GetChild(5).gameObject.SetActive(false);
        obj.transform.GetChild(6).gameObject.SetActive(false);
        obj.transform.GetChild(7).gameObject.SetActive(false);
        obj.transform.GetChild(1).GetComponent<Text>().text = Simplify(1 << ms.round, 1 << ws.tournament.totalRound);
        obj.transform.GetChild(9).GetComponent<Text>().text = FormatName(ms.oponent.name);
        obj.transform.GetChild(8).GetComponent<Image>().sprite = Generation.instance.countrySprites[(int)ms.oponent.country];
        ApplyAvatarToImage(obj.transform.GetChild(0).gameObject, GameManager.instance.DecodeAvatar(ms.oponent.encodedAvatar),true);
        // Shows one box per played set. Box i is child 2 + i, and i from 0 to 4 selects the set
        // record s1 to s5.
        for (int i = 0; i < ms.numberOfSets; i++)
        {
            obj.transform.GetChild(2 + i).gameObject.SetActive(true);
            Color c = new Color();
            // Every set in the row gets the same colour, green when isP1Win is set and red
            // otherwise, so the colour shows the match result, not who took each set.
            if (ms.isP1Win)
            {
                c = new Color(0.1422f, 1f, 0f, 1f);
            }
            else
            {
                c = Color.red;
            }
                
            // In each set box, child 0 shows the record's s2 and child 2 shows its s1, the reverse
            // of field order. Child 1 is only recoloured and keeps whatever text it already holds.
            // The same layout repeats for every set below.
            if (i == 0)
            {
                // A nested text under each score holds the tiebreak points. It is hidden
                // explicitly when there was no tiebreak, because a reused row may still have it
                // switched on from an earlier match.
                if (!ms.s1.tiebreak)
                {
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().text = ms.s1.s2.ToString();
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().text = ms.s1.s1.ToString();
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).gameObject.SetActive(false);
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).gameObject.SetActive(false);
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(1).GetComponent<Text>().color = c;
                }
                else
                {
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().text = ms.s1.s2.ToString();
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().text = ms.s1.s1.ToString();
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).gameObject.SetActive(true);
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).gameObject.SetActive(true);
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(1).GetComponent<Text>().color = c;
                    // Tiebreak points keep the reversed order: t2 goes under child 0 and t1 under
                    // child 2. Example: a set stored as s1 = 7, s2 = 6, t1 = 7, t2 = 4 shows 6
                    // with 4 beneath in child 0, and 7 with 7 beneath in child 2.
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).GetComponent<Text>().text = ms.s1.t2.ToString();
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).GetComponent<Text>().text = ms.s1.t1.ToString();
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).GetComponent<Text>().color = c;
                }
            }
            else if (i == 1)
            {
                if (!ms.s2.tiebreak)
                {
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().text = ms.s2.s2.ToString();
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().text = ms.s2.s1.ToString();
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).gameObject.SetActive(false);
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).gameObject.SetActive(false);
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(1).GetComponent<Text>().color = c;
                }
                else
                {
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().text = ms.s2.s2.ToString();
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().text = ms.s2.s1.ToString();
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).gameObject.SetActive(true);
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).gameObject.SetActive(true);
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(1).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).GetComponent<Text>().text = ms.s2.t2.ToString();
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).GetComponent<Text>().text = ms.s2.t1.ToString();
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).GetComponent<Text>().color = c;
                }
            }
            else if (i == 2)
            {
                if (!ms.s3.tiebreak)
                {
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().text = ms.s3.s2.ToString();
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().text = ms.s3.s1.ToString();
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).gameObject.SetActive(false);
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).gameObject.SetActive(false);
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(1).GetComponent<Text>().color = c;
                }
                else
                {
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().text = ms.s3.s2.ToString();
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().text = ms.s3.s1.ToString();
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).gameObject.SetActive(true);
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).gameObject.SetActive(true);
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(1).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).GetComponent<Text>().text = ms.s3.t2.ToString();
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).GetComponent<Text>().text = ms.s3.t1.ToString();
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).GetComponent<Text>().color = c;
                }
            }
            else if (i == 3)
            {
                if (!ms.s4.tiebreak)
                {
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().text = ms.s4.s2.ToString();
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().text = ms.s4.s1.ToString();
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).gameObject.SetActive(false);
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).gameObject.SetActive(false);
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(1).GetComponent<Text>().color = c;
                }
                else
                {
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().text = ms.s4.s2.ToString();
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().text = ms.s4.s1.ToString();
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).gameObject.SetActive(true);
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).gameObject.SetActive(true);
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(1).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).GetComponent<Text>().text = ms.s4.t2.ToString();
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).GetComponent<Text>().text = ms.s4.t1.ToString();
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).GetComponent<Text>().color = c;
                }
            }
            else if (i == 4)
            {
                // Fifth set box, child 6, read from s5.
                if (!ms.s5.tiebreak)
                {
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().text = ms.s5.s2.ToString();
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().text = ms.s5.s1.ToString();
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).gameObject.SetActive(false);
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).gameObject.SetActive(false);
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(1).GetComponent<Text>().color = c;
                }
                else
                {
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().text = ms.s5.s2.ToString();
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().text = ms.s5.s1.ToString();
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).gameObject.SetActive(true);
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).gameObject.SetActive(true);
                    obj.transform.GetChild(2 + i).GetChild(0).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(2).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(1).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).GetComponent<Text>().text = ms.s5.t2.ToString();
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).GetComponent<Text>().text = ms.s5.t1.ToString();
                    obj.transform.GetChild(2 + i).GetChild(0).GetChild(0).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + i).GetChild(2).GetChild(0).GetComponent<Text>().color = c;
                }
            }
        }
    }

    /// <summary>
    /// TRAINING
    /// </summary>
    public void UpdatePractiseInfo() {
        // Refreshes the training grid by calling each Practise component's Start method by hand.
        // The grid under trainingPanel child 0 is walked as 3 rows of 6, and the cell at row 2,
        // column 5 is skipped, so 17 cells are refreshed.
        for (int i = 0; i < 3; i++) {
            for (int j = 0; j < 6; j++) {
                if (i == 2 && j == 5)
                {
                    continue;
                }
                instance.trainingPanel.transform.GetChild(0).GetChild(i).GetChild(j).GetComponent<Practise>().Start();
            }
        }
    }
    /// <summary>
    /// Adds a countdown icon to the strip unless a matching one is already there. The duplicate
    /// check only looks at existing icons of type Train with the same index, whatever type m is
    /// passed, and in every other case a new icon is added. Child 0 is left out of the check
    /// because it is the template.
    /// </summary>
    public void AddTiming(TypeFinish m, Sprite icon, double totalTime, int indx,int level,int amount)
    {
        for(int i = 1; i < iconsTimingPanels.transform.childCount; i++)
        {
            if(iconsTimingPanels.transform.GetChild(i).GetComponent<IconTiming>().index == indx && iconsTimingPanels.transform.GetChild(i).GetComponent<IconTiming>().type==TypeFinish.Train)
            {
                return;
            }
        }
        // The clone is made from the template at child 0 and switched on. All its IconTiming
        // fields are set before Start is called by hand, so Start sees the values given here.
        GameObject go = GameManager.instance.InstantiateGameObjectUI(iconsTimingPanels.transform.GetChild(0).gameObject);
        go.gameObject.SetActive(true);
        go.GetComponent<Image>().sprite = icon;
        go.GetComponent<IconTiming>().totalTime = totalTime;
        go.GetComponent<IconTiming>().type = m;
        go.GetComponent<IconTiming>().index = indx;
        go.GetComponent<IconTiming>().amount = amount;
        go.GetComponent<IconTiming>().level = level;
        go.GetComponent<IconTiming>().Start();
        // Lays out the whole strip again so the new icon gets its slot.
        ResortIconsTiming();
    }
    /// <summary>
    /// Places the icons from child 1 onwards in one row, using the template's width w. Each x is
    /// 1.25·w·i − w/2, which leaves a gap of a quarter width between icons. With w = 80, icon 1
    /// sits at 60, icon 2 at 160 and icon 3 at 260. The template at child 0 is not moved.
    /// </summary>
    public void ResortIconsTiming()
    {
        float w = iconsTimingPanels.transform.GetChild(0).GetComponent<RectTransform>().rect.width;
        for (int i=1;i< iconsTimingPanels.transform.childCount;i++)
        {
            iconsTimingPanels.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2((w+w/4)*i-w/2, 0);
        }
    }
    /// <summary>
    /// Shows the notice for the entry at the head of the queue and waits two seconds. It then drops
    /// that entry from both lists together, so lsF and lsFV stay paired by position. The flag is
    /// cleared before the next run starts. StartCoroutine runs the routine up to its first yield at
    /// once, so the flag is set again before control returns, and AnimateFinish gets no chance to
    /// start a second drain in between.
    /// </summary>
    IEnumerator AnimateFinishCR()
    {
        isRuningFinish = true;
        SoundController.instance.PlayFinishTime();
        if (lsF.First.Value == TypeFinish.Staff)
        {
            // Switching the panel off and on before Play restarts the object, so a notice that is
            // already showing plays its animation again from the start.
            staffFinshPanel.gameObject.SetActive(false);
            staffFinshPanel.gameObject.SetActive(true);
            staffFinshPanel.gameObject.GetComponent<Animator>().Play("Finish");
        }
        else
        {
            trainingFinishPanel.gameObject.SetActive(false);
            trainingFinishPanel.gameObject.SetActive(true);
            // The stored index x is split into a grid row and column, x / 6 and x % 6, matching
            // the 3 by 6 practise grid: x = 8 reads row 1, column 2. The icon comes from the
            // cell's child 0 and the training name from its child 1 text. The level shown is y,
            // captured when the entry was queued.
            trainingFinishPanel.transform.GetChild(0).GetComponent<Image>().sprite= trainingPanel.transform.GetChild(0).GetChild((int)lsFV.First.Value.x / 6).GetChild((int)lsFV.First.Value.x % 6).GetChild(0).GetComponent<Image>().sprite;
            trainingFinishPanel.transform.GetChild(1).GetComponent<Text>().text = "Congratulation! your "+ trainingPanel.transform.GetChild(0).GetChild((int)lsFV.First.Value.x / 6).GetChild((int)lsFV.First.Value.x % 6).GetChild(1).GetComponent<Text>().text + " training have been finished";
            trainingFinishPanel.transform.GetChild(2).GetComponent<Text>().text = "Level "+(int)lsFV.First.Value.y;
            trainingFinishPanel.gameObject.GetComponent<Animator>().Play("Finish");
        }
        yield return new WaitForSeconds(2f);
        lsF.RemoveFirst();
        lsFV.RemoveFirst();
        isRuningFinish = false;
        if(lsF.Count>0)
        StartCoroutine(AnimateFinishCR());

    }
    /// <summary>
    /// Queues a finish notice and starts the drain if none is running. The two lists are created
    /// together on first use. Each call adds exactly one entry to each list, which AnimateFinishCR
    /// relies on when it removes from both at once.
    /// </summary>
    public void AnimateFinish(TypeFinish tF,int ind)
    {
        if (lsF == null)
        {
            lsF = new LinkedList<TypeFinish>();
            lsFV = new LinkedList<Vector2>();
        }
        // A running drain will reach this entry by itself, so it is only queued here.
        if (isRuningFinish)
        {
            lsF.AddLast(tF);
            // The level is read now, so later level changes do not affect what this entry shows.
            // A staff index is not a practise index, and a staff finish shows no level.
            lsFV.AddLast(new Vector2(ind, tF == TypeFinish.Staff ? 0 : GameManager.instance.gameData.levelPractise[ind]));
            return;
        }
        lsF.AddLast(tF);
        lsFV.AddLast(new Vector2(ind, tF == TypeFinish.Staff ? 0 : GameManager.instance.gameData.levelPractise[ind]));

        StartCoroutine(AnimateFinishCR());
    }
    /// <summary>
    /// Shows the defeat panel and its points line. roundP is one past currentRoundTournament. Once
    /// it passes totalRound, the award is taken at totalRound with isWin true. Example: with 5
    /// rounds and currentRoundTournament at 5, roundP is 6, so the win award is used. At 3, it asks
    /// for round 4 with isWin false.
    /// </summary>
    public void Defeat()
    {
        headerTournament.gameObject.SetActive(true);
        UpdateHeaderTournament();
        defeatPanel.gameObject.SetActive(true);
        int roundP = GameManager.instance.gameData.currentRoundTournament+1;
        int currentPoint;
        if (roundP > GameManager.instance.gameData.tournament.totalRound)
            currentPoint = EvaluatePointAward(GameManager.instance.gameData.tournament.type, GameManager.instance.gameData.tournament.totalRound, true);
        else
            currentPoint = EvaluatePointAward(GameManager.instance.gameData.tournament.type, roundP, false);
        GameObject go = defeatPanel.transform.GetChild(2).gameObject;
        // The label sits in child 0 of the last child of defeatPanel child 2. Its bracketed figure
        // is the award for currentRoundTournament itself, so the two numbers in the text are taken
        // one round apart.
        go.transform.GetChild(go.transform.childCount - 1).GetChild(0).GetComponent<Text>().text = currentPoint + " Pts(Current +" + EvaluatePointAward(GameManager.instance.gameData.tournament.type, GameManager.instance.gameData.currentRoundTournament, false) + "pts)";
    }
    /// <summary>
    /// Writes the tournament header: "city, country" in child 0, the name in child 1, a type badge,
    /// an icon and the round label.
    /// </summary>
    public void UpdateHeaderTournament() {
        headerTournament.transform.GetChild(0).GetComponent<Text>().text = GameManager.instance.gameData.tournament.city+", "+GameManager.instance.gameData.tournament.country;
        headerTournament.transform.GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.tournament.name;
        // The badge sprite is loaded from Resources under a name equal to the type's enum value
        // plus one, so enum value 0 looks for a sprite named "1".
        headerTournament.transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>(((int)GameManager.instance.gameData.tournament.type + 1).ToString());
        // tournamentIconInfo.i and .j index the nested tournamentSprites collection.
        headerTournament.transform.GetChild(6).GetComponent<Image>().sprite = instance.tournamentSprites[GameManager.instance.gameData.tournamentIconInfo.i][GameManager.instance.gameData.tournamentIconInfo.j];
        // As in AssignMatchResult, Simplify gets powers of two: a round result of 3 in a 6-round
        // event passes 8 and 64.
        headerTournament.transform.GetChild(5).GetChild(0).GetComponent<Text>().text = Simplify((1 << GameManager.instance.gameData.tournamentRoundResult),(1 << GameManager.instance.gameData.totalRoundTournament));
    }
    /// <summary>
    /// Opens the materials panel. dragPowerItem is decremented on every open, and the drag item is
    /// shown only while the counter is still zero or more after that. So 1 becomes 0 and shows it,
    /// 0 becomes -1 and does not, and later opens keep counting down below zero. The close method
    /// is added to GameManager.instance.actions, and CloseMaterialsCollectedPanel removes it again.
    /// </summary>
    public void OpenMaterialsCollectedPanel()
    {
        GameManager.instance.gameData.dragPowerItem--;
        if (GameManager.instance.gameData.dragPowerItem >= 0)
        {
            EventController3.instance.dragPowerItem.gameObject.SetActive(true);
        }
        materialsPanel.gameObject.SetActive(true);
        UpdateInventory();
        GameManager.instance.UpdateAllAccessories();
        EventController3.instance.InventoryBttnPress(0);
        GameManager.instance.actions.AddLast(CloseMaterialsCollectedPanel);
    }
    /// <summary>
    /// Refreshes materials in two parallel lists, children 1 and 2 of the panel. The loop count
    /// comes from child 1 only, so child 2 needs at least as many children, paired by index.
    /// </summary>
    public void UpdateInventory()
    {
        for (int i = 0; i < materialsPanel.transform.GetChild(1).childCount; i++)
        {
            materialsPanel.transform.GetChild(1).GetChild(i).GetComponent<MaterialUpgrade>().DisplayMaterial();
            materialsPanel.transform.GetChild(2).GetChild(i).GetComponent<MaterialUpgrade>().DisplayMaterial();
        }
    }
    /// <summary>
    /// Hides the panel and removes the actions entry that OpenMaterialsCollectedPanel added.
    /// </summary>
    public void CloseMaterialsCollectedPanel()
    {
        materialsPanel.gameObject.SetActive(false);
        GameManager.instance.actions.Remove(CloseMaterialsCollectedPanel);
    }
    /// <summary>
    /// Inserts a space before every capital letter. The scan reads st, which never changes, from
    /// the end. Each insertion therefore lands at an index that earlier insertions into str have
    /// not shifted. Example: "BestOf3" gets a space at 4 and then at 0, giving " Best Of3", so a
    /// leading capital always gives a leading space.
    /// </summary>
    public string FormatFromEnum(string st)
    {
        string str = st;
        for (int i = st.Length - 1; i >= 0; i--)
        {
            if (st[i] >= 'A' && st[i] <= 'Z')
            {
                str = str.Insert(i, " ");
            }
        }
        return str;
    }
    /// <summary>
    /// The last two children of the panel are its two states: the second-to-last is shown when
    /// longtermCoachShop is false, and the last when it is true. Both are hidden first so exactly
    /// one ends up visible.
    /// </summary>
    public void OpenLongTermcoach()
    {
        longtermCoach.gameObject.SetActive(true);
        longtermCoach.gameObject.transform.GetChild(longtermCoach.transform.childCount-1).gameObject.SetActive(false);
        longtermCoach.gameObject.transform.GetChild(longtermCoach.transform.childCount - 2).gameObject.SetActive(false);
        if (!GameManager.instance.gameData.longtermCoachShop)
        {
            longtermCoach.gameObject.transform.GetChild(longtermCoach.transform.childCount - 2).gameObject.SetActive(true);
            return;
        }
        longtermCoach.gameObject.transform.GetChild(longtermCoach.transform.childCount - 1).gameObject.SetActive(true);
    }
    /// <summary>
    /// Same two-state layout, driven by sportAgencyShop.
    /// </summary>
    public void OpenSportAgency()
    {
        sportAgency.gameObject.SetActive(true);
        sportAgency.gameObject.transform.GetChild(sportAgency.transform.childCount - 1).gameObject.SetActive(false);
        sportAgency.gameObject.transform.GetChild(sportAgency.transform.childCount - 2).gameObject.SetActive(false);
        if (!GameManager.instance.gameData.sportAgencyShop)
        {
            sportAgency.gameObject.transform.GetChild(sportAgency.transform.childCount - 2).gameObject.SetActive(true);
            return;
        }
        sportAgency.gameObject.transform.GetChild(sportAgency.transform.childCount - 1).gameObject.SetActive(true);
    }
    /// <summary>
    /// Same two-state layout. This panel also reads sportAgencyShop, so it shows the same state as
    /// the sport agency panel.
    /// </summary>
    public void OpenDailyTactics()
    {
        dailyTactic.gameObject.SetActive(true);
        dailyTactic.gameObject.transform.GetChild(dailyTactic.transform.childCount - 1).gameObject.SetActive(false);
        dailyTactic.gameObject.transform.GetChild(dailyTactic.transform.childCount - 2).gameObject.SetActive(false);
        if (!GameManager.instance.gameData.sportAgencyShop)
        {
            dailyTactic.gameObject.transform.GetChild(dailyTactic.transform.childCount - 2).gameObject.SetActive(true);
            return;
        }
        dailyTactic.gameObject.transform.GetChild(dailyTactic.transform.childCount - 1).gameObject.SetActive(true);
    }
    /// <summary>
    /// Any format other than BestOf3 and BestOf5 yields an empty string.
    /// </summary>
    public string FormatMatchInString(MatchFormat form)
    {
        if (form == MatchFormat.BestOf3)
            return "Best of 3";
        else if (form == MatchFormat.BestOf5)
            return "Best of 5";
        else return "";
    }
    /// <summary>
    /// Table of points by tournament type and round. When isWin is true, it returns the type's
    /// fixed winner award whatever the round. Otherwise round selects the row, and rounds outside a
    /// type's cases, as well as unlisted types, fall through to 0.
    /// </summary>
    public int EvaluatePointAward2(TournamentType tt, int round, bool isWin)
    {
        // The shift reads gameData.totalRoundTournament rather than a parameter, so a 3-round
        // event uses the next row up. Round 1 of a Rookie event scores as round 2, giving 1, and
        // round 4 becomes 5, which has no Rookie case and gives 0.
        if (GameManager.instance.gameData.totalRoundTournament == 3)
            round++;
        if (tt == TournamentType.Rookie)
        {
            if (isWin) return 5;
            switch (round)
            {
                case 1: return 0;
                case 2: return 1;
                case 3: return 2;
                case 4: return 3;
            }
        }
         else if (tt == TournamentType.Contender)
        {
            if (isWin) return 10;
            switch (round)
            {
                case 1: return 1;
                case 2: return 2;
                case 3: return 3;
                case 4: return 5;
            }
        }
        else if (tt == TournamentType.ATP100)
        {
            if (isWin) return 15;
            switch (round)
            {
                case 1: return 2;
                case 2: return 3;
                case 3: return 5;
                case 4: return 10;
            }
        }
        else if (tt == TournamentType.ATP250)
        {
            // From ATP250 on the tables grow longer: 5 rows for ATP250, 6 for ATP500 and ATP1000,
            // and 7 for GrandSlam.
            if (isWin) return 40;
            switch (round)
            {
                case 1: return 5;
                case 2: return 10;
                case 3: return 15;
                case 4: return 20;
                case 5: return 25;
            }
        }
        else if (tt == TournamentType.ATP500)
        {
            if (isWin) return 100;
            switch (round)
            {
                case 1: return 15;
                case 2: return 20;
                case 3: return 25;
                case 4: return 40;
                case 5: return 50;
                case 6: return 70;
            }
        }
        else if (tt == TournamentType.ATP1000)
        {
            if (isWin) return 1000;
            switch (round)
            {
                case 1: return 25;
                case 2: return 50;
                case 3: return 100;
                case 4: return 175;
                case 5: return 300;
                case 6: return 600;
            }
        }
        else if (tt == TournamentType.GrandSlam)
        {
            if (isWin) return 2000;
            switch (round)
            {
                case 1: return 50;
                case 2: return 100;
                case 3: return 150;
                case 4: return 200;
                case 5: return 300;
                case 6: return 600;
                case 7: return 1200;
            }
        }
        return 0;
    }
}
