/*
 * Fills the rows of a highscore panel from a downloaded list. Each row gets a cleaned-up username,
 * a country flag sprite and a score. RefreshHighscores, while it runs, asks highscoreManager for a
 * fresh download every three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DisplayHighscores : MonoBehaviour {
    
    public Text[] highscoreText;
    highscores highscoreManager;

    public Text myrank;
    public GameObject panelHighScore;

    void Start () {
	}

    /// <summary>
    /// Row i of the panel shows list entry i, and index 0 of both is skipped. Filling stops at
    /// whichever is shorter. With 11 child rows and 5 entries, rows 1 to 4 are filled and the rest
    /// keep their old content.
    /// </summary>
    public void OnHighscoreDownload(Highscore[] highscoreList) {

        for (int i = 1; i < panelHighScore.transform.childCount; i++) {
            if (highscoreList.Length > i) {
                string username = highscoreList[i].username;
                int country = highscoreList[i].country;
                int score = highscoreList[i].score;

                string realusername = "";
                // Copies characters up to the first '$' and adds a space after each '.', never
                // reading the last character. For example "Ann.Lee$x" becomes "Ann. Lee", and
                // "Bob" becomes "Bo".
                for (int j = 0; j < username.Length-1; j++) {
                    if (username[j] == '$') break;
                    if (username[j] == '.') realusername = realusername + username[j] + " ";
                    else realusername = realusername + username[j];
                }
                panelHighScore.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = realusername;
                // Each row's child 2 holds the name text, child 0 the flag image and child 4 the
                // score text. The country number is used directly as an index into countrySprites.
                panelHighScore.transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[country];
                panelHighScore.transform.GetChild(i).GetChild(4).GetComponent<Text>().text = score.ToString();

            }
        }
    }

    IEnumerator RefreshHighscores() {
        while (true) {
            // Waits before each request, so the first download comes three seconds after start.
            yield return new WaitForSeconds(3);
            highscoreManager.DownloadHighscores();
        }
    }
}
