/*
 * Fills a multiplayer match-result panel with per-set scores. AssignMatchResultMultiplayer shows
 * the panel, hides its first five child rows, then re-enables one row for each played set. Each
 * row gets that set's two scores in its first and third Text children, and tiebreak values go in
 * the labels nested under them. One color, chosen from whether player one won, is applied to the
 * labels it touches, so the whole panel reads as a win or a loss. The code depends on a fixed
 * layout: at least five row children, each with three Text children and a nested Text under the
 * first and third.
 */
using UnityEngine;
using UnityEngine.UI;
public partial class EventController : MonoBehaviour
{
    /// <summary>
    /// Preconditions are that obj has the row layout above and that ms.numberOfSets is between 0
    /// and 5. The upper bound matches the five rows hidden below and the five set fields s1 to s5
    /// read by the branches. With zero sets the panel becomes active but every row stays hidden.
    /// </summary>
    public void AssignMatchResultMultiplayer(GameObject obj, MatchResult ms) {
        obj.gameObject.SetActive(true);
        // All five rows are hidden first because the panel is reused. If a previous result had
        // five sets and this one has three, rows 3 and 4 would otherwise keep showing the old
        // scores.
        obj.transform.GetChild(0).gameObject.SetActive(false);
        obj.transform.GetChild(1).gameObject.SetActive(false);
        obj.transform.GetChild(2).gameObject.SetActive(false);
        obj.transform.GetChild(3).gameObject.SetActive(false);
        obj.transform.GetChild(4).gameObject.SetActive(false);
            for (int i = 0; i < ms.numberOfSets; i++)
            {
                
                // inde is i minus 2, and every lookup adds the 2 back, so the row used is child i.
                // For example, i = 0 gives inde = -2 and child 0, and i = 3 gives inde = 1 and
                // child 3.
                int inde = i - 2;
            obj.transform.GetChild(inde + 2).gameObject.SetActive(true);
            // Red is the default. The color depends only on isP1Win, not on the set, so every row
            // in one call gets the same color.
            var c = Color.red;
            if (ms.isP1Win) {
                // Unity's Color multiply scales all four channels. Color.green times 0.8 is
                // therefore (0, 0.8, 0, 0.8), a darker green that is also slightly transparent.
                c = Color.green * 0.8f;
            }
                // Each of the five index checks reads the matching set field (s1 for index 0, up
                // to s5 for index 4). The branches are otherwise identical, so a layout change
                // must be repeated in all ten inner blocks.
                if (i == 0) {
                   
                    // Without a tiebreak, the nested labels under children 0 and 2 are hidden.
                    // This clears tiebreak numbers that a previous call may have left on this
                    // reused row.
                    if (!ms.s1.tiebreak)
                    {
                    // Child 0 gets the set's s2 value and child 2 gets its s1 value. Appending the
                    // empty string turns the number into text.
                    obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().text = ms.s1.s2+"";
                    obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().text = ms.s1.s1 + "";

                    obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).gameObject.SetActive(false);
                    obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).gameObject.SetActive(false);
                    // Child 1 is recolored but its text is never written here. Any change to the
                    // color scheme must include it so the row stays uniform.
                    obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + inde).GetChild(1).GetComponent<Text>().color = c;
                    obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().color = c;
                }
                    else
                    {
                        // The main scores use the same pairing as the non-tiebreak case. The only
                        // additions are the nested tiebreak labels and their colors.
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().text = ms.s1.s2 + "";
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().text = ms.s1.s1 + "";

                        // The nested labels are switched on before they are filled, which undoes
                        // the hiding done by a non-tiebreak set that used this row earlier.
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).gameObject.SetActive(true);
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().color = c;
                        // t2 goes under child 0 and t1 under child 2. This mirrors the main-score
                        // pairing so each tiebreak number sits under the matching set score.
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).GetComponent<Text>().text = ms.s1.t2 + "";
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).GetComponent<Text>().text = ms.s1.t1 + "";
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(1).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).GetComponent<Text>().color = c;
                }
            }
                // Here ms.s2 is the second set, while the trailing .s2 and .s1 are that set's two
                // score fields. The same name is used at both levels.
                if (i== 1) {
                    if (!ms.s2.tiebreak)
                    {
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().text = ms.s2.s2 + "";
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().text = ms.s2.s1 + "";
                        // As in the first set, hiding the nested labels keeps a non-tiebreak
                        // second set from showing tiebreak values left on the row.
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).gameObject.SetActive(false);
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).gameObject.SetActive(false);
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(1).GetComponent<Text>().color = c;
                    }
                    else
                    {
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().text = ms.s2.s2 + "";
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().text = ms.s2.s1 + "";

                        // The tiebreak case for the second set follows the first set's steps
                        // exactly: activate, fill from t2 and t1, then color.
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).gameObject.SetActive(true);
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).GetComponent<Text>().text = ms.s2.t2 + "";
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).GetComponent<Text>().text = ms.s2.t1 + "";
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(1).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).GetComponent<Text>().color = c;
                    }
                }
                // The third set reads ms.s3 and writes to child 2 (inde = 0).
                if (i == 2) {

                    if (!ms.s3.tiebreak)
                    {
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().text = ms.s3.s2 + "";
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().text = ms.s3.s1 + "";
                        // The nested tiebreak labels are hidden for a third set decided without a
                        // tiebreak.
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).gameObject.SetActive(false);
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).gameObject.SetActive(false);
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(1).GetComponent<Text>().color = c;
                    }
                    else
                    {
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().text = ms.s3.s2 + "";
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().text = ms.s3.s1 + "";

                        // These nested labels are shown and then given the third set's t2 and t1
                        // values.
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).gameObject.SetActive(true);
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).GetComponent<Text>().text = ms.s3.t2 + "";
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).GetComponent<Text>().text = ms.s3.t1 + "";
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(1).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).GetComponent<Text>().color = c;
                    }
                }
                // The fourth set reads ms.s4 and writes to child 3 (inde = 1).
                if (i == 3) {

                    if (!ms.s4.tiebreak)
                    {
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().text = ms.s4.s2 + "";
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().text = ms.s4.s1 + "";
                        // The fourth row's nested labels are hidden when there was no tiebreak.
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).gameObject.SetActive(false);
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).gameObject.SetActive(false);
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(1).GetComponent<Text>().color = c;
                    }
                    else
                    {
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().text = ms.s4.s2 + "";
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().text = ms.s4.s1 + "";

                        // The fourth set's tiebreak labels are activated before their text is set.
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).gameObject.SetActive(true);
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).GetComponent<Text>().text = ms.s4.t2 + "";
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).GetComponent<Text>().text = ms.s4.t1 + "";
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(1).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).GetComponent<Text>().color = c;
                    }
                }
                // The fifth set reads ms.s5 and writes to child 4 (inde = 2). This is the last
                // index with a branch, which is why numberOfSets must not exceed 5.
                if (i == 4) {

                    if (!ms.s5.tiebreak)
                    {
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().text = ms.s5.s2 + "";
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().text = ms.s5.s1 + "";
                        // Hiding the fifth row's nested labels removes tiebreak text from any
                        // earlier result shown on this row.
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).gameObject.SetActive(false);
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).gameObject.SetActive(false);
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(1).GetComponent<Text>().color = c;
                    }
                    else
                    {
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().text = ms.s5.s2 + "";
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().text = ms.s5.s1 + "";
                        
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).gameObject.SetActive(true);
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).gameObject.SetActive(true);
                        obj.transform.GetChild(2 + inde).GetChild(0).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(2).GetComponent<Text>().color = c;
                        // The fifth set's tiebreak scores follow the same pairing: t2 under child
                        // 0 and t1 under child 2.
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).GetComponent<Text>().text = ms.s5.t2 + "";
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).GetComponent<Text>().text = ms.s5.t1 + "";
                        obj.transform.GetChild(2 + inde).GetChild(0).GetChild(0).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(1).GetComponent<Text>().color = c;
                        obj.transform.GetChild(2 + inde).GetChild(2).GetChild(0).GetComponent<Text>().color = c;
                    }
                }
            }



    }
}
