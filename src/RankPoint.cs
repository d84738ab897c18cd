/*
 * Places floating rank labels next to this UI point. CheckSpecialPoint picks the path: a point
 * marked isHighest always gets the highest-rank label, and any other point gets an ordinary label
 * only when isEndSeason is set. Each label is copied from a template held by EventController2,
 * positioned through the main canvas and then moved under this point's grandparent so it draws
 * above its siblings. The highest-rank path also swaps this point's sprite and hides any
 * overlapping "Show" labels. ShowRank moves one shared template label instead of making a copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankPoint : MonoBehaviour
{
    public int rank, globalRank, season, week, hightestRank, hightestRankSeason;
    public bool isShowingllTour, isHighest, isEndSeason;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void CheckSpecialPoint()
    {
        // Lowest week rank
        if (!isHighest)
        {
            // A point that is not the highest gets a label only at the end of a season; during the
            // season it shows nothing.
            if (isEndSeason)
            {
                InstantiateRankAtMe();
            }
        }
        // Highest week rank
        else
        {
            InstantiateHighestRankAtMe();
        }
    }

    public void InstantiateHighestRankAtMe()
    {
        GameObject rankPointInScene;

        //if is showing ITF
        if (isShowingllTour)
        {
            // Only the highest-rank path swaps this point's own sprite; ordinary points keep
            // theirs.
            GetComponent<Image>().sprite = GameManager.instance.highestRankPoint;
            var points = GameManager.instance.InstantiateGameObjectUI(EventController2.instance.showRankHighestllTour);
            points.gameObject.SetActive(true);
            // The label is parented to the main canvas first so the canvas-space position from
            // PositionInSpecificTransform can be applied as localPosition. The next SetParent
            // keeps world position by default, so the label stays in place when it moves under the
            // grandparent.
            points.transform.SetParent(EventController.instance.mainCanvas.transform);
            points.transform.GetChild(0).GetComponent<Text>().text = "Rank: " + rank.ToString();
            points.transform.localPosition = EventController.instance.PositionInSpecificTransform(EventController.instance.mainCanvas.transform, gameObject);
            points.transform.SetParent(transform.parent.parent.transform);
            // Being last sibling makes the label render over the other children of the same
            // parent.
            points.transform.SetAsLastSibling();

            rankPointInScene = points;
        }
        else
        {
            GetComponent<Image>().sprite = GameManager.instance.highestRankPoint;
            var points = GameManager.instance.InstantiateGameObjectUI(EventController2.instance.showRankHighestTrophies);
            points.gameObject.SetActive(true);
            points.transform.SetParent(EventController.instance.mainCanvas.transform);
            // Trophy labels use the "x N" format, while tour labels use "Rank: N".
            points.transform.GetChild(0).GetComponent<Text>().text = "x " + rank.ToString();
            points.transform.localPosition = EventController.instance.PositionInSpecificTransform(EventController.instance.mainCanvas.transform, gameObject);
            points.transform.SetParent(transform.parent.parent.transform);
            points.transform.SetAsLastSibling();

            rankPointInScene = points;
        }

        // Walks every sibling of the new label and hides each other object whose name contains
        // "Show" and whose anchored x lies between newX minus the child's width and newX plus the
        // new label's width. For example, with a new label at x = 100 and width 80, and a child of
        // width 60, any child with x from 40 to 180 is hidden.
        for (int i = 0; i < rankPointInScene.transform.parent.childCount; i++)
        {
            GameObject child = rankPointInScene.transform.parent.GetChild(i).gameObject;
            if (child != rankPointInScene)
            {
                if (child.name.Contains("Show"))
                {
                    if (child.GetComponent<RectTransform>().anchoredPosition.x >= rankPointInScene.transform.GetComponent<RectTransform>().anchoredPosition.x - child.transform.GetComponent<RectTransform>().rect.width)
                    {
                        if (child.GetComponent<RectTransform>().anchoredPosition.x <= rankPointInScene.transform.GetComponent<RectTransform>().anchoredPosition.x + rankPointInScene.transform.GetComponent<RectTransform>().rect.width)
                        {
                            child.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    public void InstantiateRankAtMe()
    {

        // ITF
        if (isShowingllTour)
        {
            var points = GameManager.instance.InstantiateGameObjectUI(EventController2.instance.showRankllTour);
            points.gameObject.SetActive(true);
            points.transform.SetParent(EventController.instance.mainCanvas.transform);
            points.transform.GetChild(0).GetComponent<Text>().text = "Rank: " + rank.ToString();
            points.transform.localPosition = EventController.instance.PositionInSpecificTransform(EventController.instance.mainCanvas.transform, gameObject);
            points.transform.SetParent(transform.parent.parent.transform);
            points.transform.SetAsLastSibling();
        }
        // Not ITF
        else
        {
            var points = GameManager.instance.InstantiateGameObjectUI(EventController2.instance.showRankTrophies);
            points.gameObject.SetActive(true);
            points.transform.SetParent(EventController.instance.mainCanvas.transform);
            points.transform.GetChild(0).GetComponent<Text>().text = "x " + rank.ToString();
            points.transform.localPosition = EventController.instance.PositionInSpecificTransform(EventController.instance.mainCanvas.transform, gameObject);
            points.transform.SetParent(transform.parent.parent.transform);
            points.transform.SetAsLastSibling();
        }
    }

    //button
    public void ShowRank()
    {
        if (isShowingllTour)
        {
            // ShowRank moves the shared template object itself, so each click repositions the same
            // label rather than adding another. When isShowingllTour is false it does nothing.
            EventController2.instance.showRankllTour.transform.SetParent(EventController.instance.mainCanvas.transform);
            EventController2.instance.showRankllTour.transform.GetChild(0).GetComponent<Text>().text = "Rank: " + rank.ToString();
            EventController2.instance.showRankllTour.transform.localPosition = EventController.instance.PositionInSpecificTransform(EventController.instance.mainCanvas.transform, gameObject);
            EventController2.instance.showRankllTour.transform.SetParent(transform.parent.parent.transform);
            EventController2.instance.showRankllTour.transform.SetAsLastSibling();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
