/*
 * Fills one row of a club list from its club field. UpdateDisplay picks one of three layouts by
 * type and writes sprites and texts into children found by position, some counted from the first
 * child and some from the last. The rank shown is the row's sibling index plus one, so the
 * parent's children must already be in ranked order before UpdateDisplay runs. ShowClubInfo hands
 * the club's id to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListClub : MonoBehaviour
{
    /// <summary>
    /// Selects the layout used by UpdateDisplay: 0, 1 or 2. Any other value leaves the row
    /// untouched.
    /// </summary>
    public int type;
    public Club club;

    public void UpdateDisplay()
    {
        if (type == 0)
        {
            // The flag sprite is looked up by the region enum's integer value, so countrySprites
            // must be ordered the same way as that enum.
            transform.GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[(int)club.region];
            transform.GetChild(1).GetComponent<Image>().sprite = Generation.instance.clubSprites[club.avatar];
            transform.GetChild(2).GetComponent<Text>().text = club.name;
            // Children indexed from the end keep pointing at the same elements however many
            // children sit between them and the fixed ones at the front.
            transform.GetChild(transform.childCount - 1).GetComponent<Text>().text = "Score:" + club.score;
            transform.GetChild(transform.childCount - 3).GetComponent<Text>().text = "Leader:" + club.leader;
            transform.GetChild(4).GetComponent<Text>().text = (transform.GetSiblingIndex() + 1) + "";
        }
        else if (type == 1)
        {
            transform.GetChild(1).GetComponent<Image>().sprite = Generation.instance.clubSprites[club.avatar];
            transform.GetChild(2).GetComponent<Text>().text = club.name;
            transform.GetChild(transform.childCount - 2).GetComponent<Text>().text = "Score:" + club.score;
            transform.GetChild(transform.childCount - 4).GetComponent<Text>().text = "Leader:" + club.leader;
            int rankInt = transform.GetSiblingIndex() + 1;
            // The last child is the rank badge. Its first child holds the number, and its own
            // Image gets rS1, rS2 or rS3 for ranks 1 to 3 and rS4 for every later rank. For
            // example, the fifth sibling shows 5 on rS4.
            transform.GetChild(transform.childCount - 1).GetChild(0).GetComponent<Text>().text = rankInt.ToString();
            if (rankInt > 3)
            {
                transform.GetChild(transform.childCount - 1).GetComponent<Image>().sprite = GameManager.instance.rS4;
            }
            else if (rankInt == 3)
            {
                transform.GetChild(transform.childCount - 1).GetComponent<Image>().sprite = GameManager.instance.rS3;
            }
            else if (rankInt == 2)
            {
                transform.GetChild(transform.childCount - 1).GetComponent<Image>().sprite = GameManager.instance.rS2;
            }
            else if (rankInt == 1)
            {
                transform.GetChild(transform.childCount - 1).GetComponent<Image>().sprite = GameManager.instance.rS1;
            }
        }
        else if (type == 2)
        {
            transform.GetChild(1).GetComponent<Image>().sprite = Generation.instance.clubSprites[club.avatar];
            transform.GetChild(2).GetComponent<Text>().text = club.name;
            // Same layout as type 1, but the text one before the badge shows club.t under a "Total
            // Winning:" label instead of the score.
            transform.GetChild(transform.childCount - 2).GetComponent<Text>().text = "Total Winning:" + club.t;
            transform.GetChild(transform.childCount - 4).GetComponent<Text>().text = "Leader:" + club.leader;
            int rankInt = transform.GetSiblingIndex() + 1;
            transform.GetChild(transform.childCount - 1).GetChild(0).GetComponent<Text>().text = rankInt.ToString();
            if (rankInt > 3)
            {
                transform.GetChild(transform.childCount - 1).GetComponent<Image>().sprite = GameManager.instance.rS4;
            }
            else if (rankInt == 3)
            {
                transform.GetChild(transform.childCount - 1).GetComponent<Image>().sprite = GameManager.instance.rS3;
            }
            else if (rankInt == 2)
            {
                transform.GetChild(transform.childCount - 1).GetComponent<Image>().sprite = GameManager.instance.rS2;
            }
            else if (rankInt == 1)
            {
                transform.GetChild(transform.childCount - 1).GetComponent<Image>().sprite = GameManager.instance.rS1;
            }
        }
    }

    public void ShowClubInfo()
    {
        SoundController.instance.PlayPos();
        GameManager.instance.ShowClubInfo(club.id);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
