/*
 * Draws a player's career as chained UI line segments, showing either world tour ranking or
 * trophies per week, grouped under one labelled panel per season. Show sorts the player's
 * rankWeeks entries and finds the best value. It then clones two template children of content:
 * child 0 becomes the season panel and child 1 a segment with start and end markers. Each segment
 * runs from the previous value to the next, the panels are sized over their season's segments, and
 * content is then widened and scrolled to the latest entry. OnDisable parks the two shared popups
 * and destroys every clone, leaving the templates for the next Show.
 */
using UnityEngine;

public class GenerateGraphRanking : MonoBehaviour
{
    public GameObject content; // content of the list

    public GameObject[] seasons; // seasons

    public PlayerInfo pl;

    public bool isStarted = false;

    public int type = 0; // 0: ranking 1: trophies

    /// <summary>
    /// True when plotting rankllTour, false for trophies; Show sets it from type and copies it to
    /// every marker.
    /// </summary>
    public bool isShowingllTour;

    /// <summary>
    /// Builds the graph from pl.rankWeeks. The list must hold at least one entry and seasons are
    /// numbered from 1, because the season count and every loop bound come from the last sorted
    /// entry's season.
    /// </summary>
    public void Show()
    {
        // type 1 selects trophies with pl.name as the title; any other value selects ranking with
        // pl.nickName.
        isShowingllTour = true;

        if (type == 1)
        {
            isShowingllTour = false;

            transform.GetChild(0).GetChild(0).GetChild(3).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = pl.name;
        }
        else
        {
            transform.GetChild(0).GetChild(0).GetChild(3).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = pl.nickName;
        }
        Vector5int[] data = pl.rankWeeks.ToArray();
        // sort
        int length = data.Length;
        // Swap sort by ascending season, then week, so entries from one season sit next to each other in order.
        for (int i = 0; i < length - 1; i++)
        {
            for (int j = i + 1; j < length; j++)
            {
                if (data[i].season > data[j].season ||
                    (data[i].season == data[j].season && data[i].week > data[j].week))
                {
                    var tempVal = data[i];
                    data[i] = data[j];
                    data[j] = tempVal;
                }
            }
        }

        // In ranking mode the best value is the lowest rankllTour, starting from 1000, so ranks
        // above 1000 are never best. In trophy mode it is the highest trophies, starting from 0.
        int highest = 1000;

        if (!isShowingllTour)
        {
            highest = 0;
        }

        // find the highest rating
        foreach (Vector5int v in data)
        {
            if (isShowingllTour)
            {
                if (highest > v.rankllTour)
                {
                    highest = v.rankllTour;
                }
            }else
            {
                if (highest < v.trophies)
                {
                    highest = v.trophies;
                }
            }
        }
        if (isShowingllTour)
        {
            Debug.Log("Highest World Tour " + highest);
            transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "World tour ranking evolution";
        }
        else
        {
            Debug.Log("Highest Trophies " + highest);
            transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "Trophies evolution";
        }

        isStarted = true;

        // One panel per season number up to the last season; slot 0 is the template child itself
        // and later slots are clones.
        seasons = new GameObject[data[data.Length - 1].season];
        seasons[0] = content.transform.GetChild(0).gameObject;
        float lineThickness = 3f; // thickness of the lines

        GameObject highestPoint = null;

        float span = 40; // distance between the points

        // Pixels per unit are the graph height over 1000 ranks or over 7000 trophies. val is the
        // start of the first segment: rank 1000 at the bottom, or 0 trophies.
        float ratio = (seasons[0].transform.GetChild(2).GetComponent<RectTransform>().rect.height) / 1000;
        float val = 1000f;
        if (isShowingllTour == false)
        {
            ratio = (seasons[0].transform.GetChild(2).GetComponent<RectTransform>().rect.height) / 7000;
            val = 0f;
        }

        // sumIndex counts segments drawn so far and sets their x positions. tmpIndex walks the
        // sorted data from 1, so entry 0 is never plotted and the first segment starts from val's
        // initial value.
        int sumIndex = 0;
        int tmpIndex = 1;
        int rankGlobal = 0;
        int tmpGlobalRank = 0;

        for (int i = 0; i <= data[data.Length - 1].season - 1; i++) // wich is the same as season
        {
            int indexPerSeason = 0;

            if (i > 0)
            {
                seasons[i] = Instantiate(seasons[0], seasons[0].GetComponent<RectTransform>().anchoredPosition3D, seasons[0].GetComponent<RectTransform>().rotation);
                seasons[i].transform.SetParent(content.transform);
                seasons[i].GetComponent<RectTransform>().offsetMin = seasons[0].GetComponent<RectTransform>().offsetMin;
                seasons[i].GetComponent<RectTransform>().offsetMax = seasons[0].GetComponent<RectTransform>().offsetMax;
                seasons[i].GetComponent<RectTransform>().localScale = seasons[0].GetComponent<RectTransform>().localScale;
                seasons[i].transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "Season " + (i + 1);
                seasons[i].transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text = (i + 16) + " yo";
            }
            else
            {
                seasons[0].transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "Season " + (i + 1);
                seasons[0].transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text = (i + 16) + " yo";
            }

            // Takes the consecutive entries of season i + 1; a season with no entries draws
            // nothing and gets a zero-width panel unless it is the last season.
            for (; tmpIndex <= data.Length - 1 && data[tmpIndex].season == i + 1; tmpIndex++)
            {
                sumIndex += 1;
                indexPerSeason += 1;


                GameObject clone = Instantiate(content.transform.GetChild(1).gameObject, content.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition3D, content.transform.GetChild(1).GetComponent<RectTransform>().rotation);
                // it will create a new spacer in the same position as the input spacer
                clone.transform.SetParent(content.transform); // set the clone to ui handler

                // Each new segment goes to index 2, right after the two templates, which OnDisable
                // relies on to keep indices 0 and 1.
                clone.transform.SetSiblingIndex(2);

                clone.GetComponent<RectTransform>().offsetMin = content.transform.GetChild(1).GetComponent<RectTransform>().offsetMin;
                clone.GetComponent<RectTransform>().offsetMax = content.transform.GetChild(1).GetComponent<RectTransform>().offsetMax;
                clone.GetComponent<RectTransform>().localScale = content.transform.GetChild(1).GetComponent<RectTransform>().localScale;

                int valn1;
                if (isShowingllTour)
                {
                    valn1 = data[tmpIndex].rankllTour;
                }
                else
                {
                    valn1 = data[tmpIndex].trophies;
                    rankGlobal = data[tmpIndex].rankGlobal;
                }


                RectTransform rect = clone.GetComponent<RectTransform>();

                // set the position of the line
                Vector3 a;
                Vector3 b;

                // y is flipped for ranking so rank 1 sits near the top: with height 300 the ratio
                // is 0.3, and rank 200 lands at 800 × 0.3 + 10 = 250. Trophies grow upward from
                // the same 10 px base.
                if (isShowingllTour)
                {
                    a = new Vector3((sumIndex - 1) * span, ((1000 - val) * ratio) + 10, 0.0F);
                    b = new Vector3((sumIndex) * span, ((1000 - valn1) * ratio) + 10, 0.0F);
                }
                else
                {
                    a = new Vector3((sumIndex - 1) * span, ((val) * ratio) + 10, 0.0F);
                    b = new Vector3((sumIndex) * span, ((valn1) * ratio) + 10, 0.0F);
                }

                // The segment is a thin rect pivoted at its left middle, placed at a, stretched to
                // the distance and rotated to the slope; e.g. a (0,250) to b (40,280) gives length
                // 50 at about 36.9°.
                Vector3 dif = b - a;

                rect.sizeDelta = new Vector2(dif.magnitude, lineThickness);
                rect.pivot = new Vector2(0, 0.5f);
                rect.anchoredPosition = a;

                // Set Angle
                float angle = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
                rect.localRotation = Quaternion.Euler(0, 0, angle);

                // set the size of the point
                // RESIZE depending on screen NOW

                clone.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2((clone.GetComponent<RectTransform>().rect.height) * 10, (clone.GetComponent<RectTransform>().rect.height) * 10);
                // Child 0 marks the segment's start with the previous value and global rank; child
                // 1 marks the end with this entry's values and season. Both are sized at ten times
                // the segment's height.
                clone.transform.GetChild(0).GetComponent<RankPoint>().isShowingllTour = isShowingllTour;
                clone.transform.GetChild(0).GetComponent<RankPoint>().rank = (int)val;




                clone.transform.GetChild(0).GetComponent<RankPoint>().globalRank = tmpGlobalRank;

                // RESIZE depending on screen NOW
                clone.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2((clone.GetComponent<RectTransform>().rect.height) * 10, (clone.GetComponent<RectTransform>().rect.height) * 10);
                clone.transform.GetChild(1).GetComponent<RankPoint>().isShowingllTour = isShowingllTour;
                clone.transform.GetChild(1).GetComponent<RankPoint>().rank = valn1;
                // rankGlobal is read from data only in trophy mode, so in ranking mode it stays 0.
                clone.transform.GetChild(1).GetComponent<RankPoint>().globalRank = rankGlobal;

                clone.transform.GetChild(1).GetComponent<RankPoint>().season = data[tmpIndex].season;

                // The last entry of each season is flagged isEndSeason, and the very last entry
                // also runs CheckSpecialPoint.
                if (tmpIndex == data.Length - 1 || data[tmpIndex].season != data[tmpIndex + 1].season)
                {
                    clone.transform.GetChild(1).GetComponent<RankPoint>().isEndSeason = true;
                }

                if (tmpIndex == data.Length - 1)
                {
                    clone.transform.GetChild(1).GetComponent<RankPoint>().CheckSpecialPoint();
                }

                // The end values become the next segment's start.
                val = valn1;
                tmpGlobalRank = rankGlobal;
                // Tracking uses <= and >=, so when the best value repeats, the latest segment that
                // reaches it is the one flagged highest.
                if (isShowingllTour)
                {
                    if (valn1 <= highest)
                    {
                        highestPoint = clone;
                    }

                }else
                {
                    valn1 = data[tmpIndex].trophies;
                    rankGlobal = data[tmpIndex].rankGlobal;
                    if (valn1 >= highest)
                    {
                        highestPoint = clone;
                    }
                }

                // Only the first drawn segment keeps its start marker; every later start sits on
                // the previous segment's end marker.
                if(tmpIndex > 1)
                {
                    clone.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            // Each season panel starts at its first segment and is as wide as its segments, e.g. 5
            // entries after 10 earlier ones gives x 400 and width 200.
            seasons[i].GetComponent<RectTransform>().anchoredPosition = new Vector2((sumIndex - indexPerSeason) * span, seasons[i].GetComponent<RectTransform>().anchoredPosition.y);
            seasons[i].GetComponent<RectTransform>().sizeDelta = new Vector2((indexPerSeason) * span, seasons[i].GetComponent<RectTransform>().sizeDelta.y);

            // The last season is padded to at least three slots, and sumIndex grows with it so the
            // content width below leaves that room.
            if (i == data[data.Length - 1].season - 1)
            {
                if (indexPerSeason < 3)
                {
                    sumIndex += 3 - indexPerSeason;
                    indexPerSeason = 3;
                }
                seasons[i].GetComponent<RectTransform>().anchoredPosition = new Vector2((sumIndex - indexPerSeason) * span, seasons[i].GetComponent<RectTransform>().anchoredPosition.y);
                seasons[i].GetComponent<RectTransform>().sizeDelta = new Vector2((indexPerSeason) * span, seasons[i].GetComponent<RectTransform>().sizeDelta.y);
            }
        }

        // set length based on points
        if(highestPoint != null)
        {

            highestPoint.transform.GetChild(1).GetComponent<RankPoint>().isHighest = true;
            highestPoint.transform.GetChild(1).GetComponent<RankPoint>().CheckSpecialPoint();
        }
        // Content is at least as wide as all segments plus a quarter of the viewport, then shifted
        // left so its right end meets the viewport's; e.g. content 1200 in an 800 viewport goes to
        // x -400, while shorter content stays at 0.
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(Mathf.Max(content.GetComponent<RectTransform>().sizeDelta.x, (sumIndex) * span + content.transform.parent.GetComponent<RectTransform>().rect.width * 0.25f), content.GetComponent<RectTransform>().sizeDelta.y);
        content.GetComponent<RectTransform>().anchoredPosition = new Vector2(Mathf.Min(0, -(content.GetComponent<RectTransform>().rect.width - content.transform.parent.GetComponent<RectTransform>().rect.width)), content.GetComponent<RectTransform>().anchoredPosition.y);
    }

    /// <summary>
    /// Before the clones are destroyed, the two popups are moved back under the main canvas and
    /// parked far off screen at y 1,000,000.
    /// </summary>
    private void OnDisable()
    {
        EventController2.instance.showRankllTour.transform.SetParent(EventController.instance.mainCanvas.transform);
        EventController2.instance.showRankTrophies.transform.SetParent(EventController.instance.mainCanvas.transform);
        EventController2.instance.showRankllTour.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 100 * 10000);
        EventController2.instance.showRankTrophies.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 100 * 10000);
        // DestroyImmediate is needed here because Destroy only takes effect at the end of the
        // frame, so childCount would not drop and this loop would never end; it stops when only
        // the two templates remain.
        while (content.transform.childCount > 2)
        {
            DestroyImmediate(content.transform.GetChild(2).gameObject);
        }
    }

    private void Update()
    {
    }
}
