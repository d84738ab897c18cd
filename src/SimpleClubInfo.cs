using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A ranking row for one club. Its score is the sum of the team and titan scores.
/// </summary>
public class SimpleClubInfo : MonoBehaviour
{
    public string clubID; public Club club;



    public void UpdateDisplay()
    {
        transform.GetChild(1).GetComponent<Text>().text = club.name;
        // For example, scoreTeam 120 plus scoreTitan 30 shows 150.
        transform.GetChild(4).GetChild(1).GetComponent<Text>().text = (club.scoreTeam + club.scoreTitan).ToString();

    }


    public void ShowClubInfo()
    {
        GameManager.instance.ShowClubInfo(club.id);
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
