/*
 * Shows one club-war history entry as a coloured Win or Lose label plus its score, and opens that
 * match's result through GameManager when pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListMessageClubWar : MonoBehaviour
{
    public SimpleHistoryMatchClub match;
    // Use this for initialization

    void Start()
    {

    }

    public void Display()
    {
        transform.GetChild(transform.childCount - 2).GetComponent<Text>().text = match.isWin ? GameManager.instance.ColorText(GameManager.instance.codeWin, "Win") : GameManager.instance.ColorText(GameManager.instance.codeLose, "Lose");
        // A positive pA is shown with a leading plus in the win colour, while zero or a negative
        // value keeps its own sign in the lose colour, for example "Score: 120(+15)" or "Score:
        // 80(-5)".
        transform.GetChild(transform.childCount - 1).GetComponent<Text>().text = "Score: " + match.score + "(" + (match.pA > 0 ? GameManager.instance.ColorText(GameManager.instance.codeWin, "+" + match.pA) : GameManager.instance.ColorText(GameManager.instance.codeLose, match.pA.ToString())) + ")";
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Press()
    {
        GameManager.instance.GetMessageResult(match.key);
    }
}

[System.Serializable]
public class SimpleHistoryMatchClub
{
    public string name;
    public int avatar;
    public string key;
    public int score;
    public int pA;
    public bool isWin;
}
