/*
 * Shows badges for newly unlocked tactics: a total count on the tactic button and one count per
 * tactic level on seven level objects. UpdateNoticing rebuilds every badge from game data each
 * time it runs. Start calls it once, and the static instance set in Awake lets other scripts call
 * it again.
 */
using UnityEngine;
using UnityEngine.UI;
public class TacticNoticing : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so other scripts can reach it in their Start methods; if several of these
    /// exist, the last one to wake is kept.
    /// </summary>
    public static TacticNoticing instance;
    public GameObject tacticButton;
    public GameObject lvl1;
    public GameObject lvl2;
    public GameObject lvl3;
    public GameObject lvl4;
    public GameObject lvl5;
    public GameObject lvl6;
    public GameObject lvl7;
    private void Awake() {
        instance = this;
    }
    public void Start() {
        UpdateNoticing();
    }
    /// <summary>
    /// Walks the tactics array in step with justUnlockTactics, which must be at least as long. The
    /// level enum is cast to int and shifted by one, so level value 0 counts in c0 and shows on
    /// lvl1, up to value 6 on lvl7. A flagged tactic with any other level value adds only to the
    /// total. Example: flags set on tactics of levels 0, 0 and 3 give cnt 3, lvl1 shows 2, lvl4
    /// shows 1, and the rest are hidden.
    /// </summary>
    public void UpdateNoticing() {
        int cnt = 0;
        int c0 = 0, c1 = 0, c2 = 0, c3 = 0, c4 = 0, c5 = 0, c6 = 0;
        for (int i = 0; i < Generation.instance.tactics.Length; i++) {
            if (GameManager.instance.gameData.justUnlockTactics[i]) {
                cnt++;
                if ((int)Generation.instance.tactics[i].level + 1 == 1) c0++;
                if ((int)Generation.instance.tactics[i].level + 1 == 2) c1++;
                if ((int)Generation.instance.tactics[i].level + 1 == 3) c2++;
                if ((int)Generation.instance.tactics[i].level + 1 == 4) c3++;
                if ((int)Generation.instance.tactics[i].level + 1 == 5) c4++;
                if ((int)Generation.instance.tactics[i].level + 1 == 6) c5++;
                if ((int)Generation.instance.tactics[i].level + 1 == 7) c6++;
            }
        }
        // The badge is child 0 of the button, and its count text is that badge's child 0. A zero
        // count hides the badge instead of showing 0.
        if (cnt > 0) {
            tacticButton.transform.GetChild(0).gameObject.SetActive(true);
            tacticButton.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = cnt.ToString();
        }
        else {
            tacticButton.transform.GetChild(0).gameObject.SetActive(false);
        }
        // On the level objects the badge sits at child index 2, not 0.
        if (c0 > 0) {
            lvl1.transform.GetChild(2).gameObject.SetActive(true);
            lvl1.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = c0.ToString();
        }
        else {
            lvl1.transform.GetChild(2).gameObject.SetActive(false);
        }
        if (c1 > 0) {
            lvl2.transform.GetChild(2).gameObject.SetActive(true);
            lvl2.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = c1.ToString();
        }
        else {
            lvl2.transform.GetChild(2).gameObject.SetActive(false);
        }
        if (c6 > 0) {
            lvl7.transform.GetChild(2).gameObject.SetActive(true);
            lvl7.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = c6.ToString();
        }
        else {
            lvl7.transform.GetChild(2).gameObject.SetActive(false);
        }
        if (c2 > 0) {
            lvl3.transform.GetChild(2).gameObject.SetActive(true);
            lvl3.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = c2.ToString();
        }
        else {
            lvl3.transform.GetChild(2).gameObject.SetActive(false);
        }
        if (c3 > 0) {
            lvl4.transform.GetChild(2).gameObject.SetActive(true);
            lvl4.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = c3.ToString();
        }
        else {
            lvl4.transform.GetChild(2).gameObject.SetActive(false);
        }
        if (c4 > 0) {
            lvl5.transform.GetChild(2).gameObject.SetActive(true);
            lvl5.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = c4.ToString();
        }
        else {
            lvl5.transform.GetChild(2).gameObject.SetActive(false);
        }
        if (c5 > 0) {
            lvl6.transform.GetChild(2).gameObject.SetActive(true);
            lvl6.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = c5.ToString();
        }
        else {
            lvl6.transform.GetChild(2).gameObject.SetActive(false);
        }
    }
}
