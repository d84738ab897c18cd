/*
 * Shows counters for staff that can be hired but have not been seen yet. A staff counts when it
 * has the asked type, the player's rank number is at most requireRank, expLevel is at least
 * requireLvl and sawStaff is false. UpdateNoticing runs CheckStatusOfHiring, which counts into
 * tmpValue for each type badge and into cnt across all types, then shows cnt on the hiring button.
 * CheckHiringNoticingLevel splits one type's count by star across five level badges.
 */
using UnityEngine;
using UnityEngine.UI;

public class HiringNoticing : MonoBehaviour {
    /// <summary>
    /// Set in Awake; other classes reach the component through it, as HiringStaff does when it
    /// calls UpdateNoticing.
    /// </summary>
    public static HiringNoticing instance;
    public GameObject hiringButton;
    public GameObject coach;
    public GameObject fitness;
    public GameObject massage;
    public GameObject phsychologist;
    public GameObject doctor;
    public GameObject level1;
    public GameObject level2;
    public GameObject level3;
    public GameObject level4;
    public GameObject level5;
    /// <summary>
    /// Running totals that CheckStatusStaff only increments; callers reset them first, cnt once per
    /// pass and tmpValue once per type.
    /// </summary>
    public int cnt;
    public int tmpValue;

    void Awake() {
        instance = this;
    }
    void Start() {

    }

    public void CheckStatusStaff(StaffType type) {
        for (int i = 0; i < Generation.instance.staffs.Length; i++) {
            // Example: myRank 40 with requireRank 50 and expLevel 6 with requireLvl 5 counts;
            // myRank 60 with the same staff does not.
            if (Generation.instance.staffs[i].type == type &&
                GameManager.instance.gameData.myRank <= Generation.instance.staffs[i].requireRank &&
                GameManager.instance.gameData.expLevel >= Generation.instance.staffs[i].requireLvl &&
                !GameManager.instance.gameData.sawStaff[i]) {
                this.cnt++;
                this.tmpValue++;
            }
        }
    }
    public void CheckHiringNoticingLevel(StaffType type) {
        int c1 = 0;
        int c2 = 0;
        int c3 = 0;
        int c4 = 0;
        int c5 = 0;

        // Pass l counts stars equal to l - 1, so star 0 goes to level1 and star 4 to level5; each
        // of the five passes rescans the whole staff list.
        for (int l = 1; l <= 5; l++) {
            for (int i = 0; i < Generation.instance.staffs.Length; i++) {
                if (Generation.instance.staffs[i].type == type &&
                    (int)Generation.instance.staffs[i].star == l - 1 &&
                    GameManager.instance.gameData.sawStaff[i] == false &&
                    GameManager.instance.gameData.myRank <= Generation.instance.staffs[i].requireRank &&
                    GameManager.instance.gameData.expLevel >= Generation.instance.staffs[i].requireLvl
                    ) {
                    if (l == 1) {
                        c1++;
                    }
                    if (l == 2) {
                        c2++;
                    }
                    if (l == 3) {
                        c3++;
                    }
                    if (l == 4) {
                        c4++;
                    }
                    if (l == 5) {
                        c5++;
                    }
                }
            }
        }
        // Each badge's first child is the counter bubble, hidden at zero, and that bubble's first
        // child holds the Text with the number.
        if (c1 > 0) {
            this.level1.transform.GetChild(0).gameObject.SetActive(true);
            this.level1.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = c1.ToString();
        } else {
            this.level1.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (c2 > 0) {
            this.level2.transform.GetChild(0).gameObject.SetActive(true);
            this.level2.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = c2.ToString();
        } else {
            this.level2.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (c3 > 0) {
            this.level3.transform.GetChild(0).gameObject.SetActive(true);
            this.level3.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = c3.ToString();
        } else {
            this.level3.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (c4 > 0) {
            this.level4.transform.GetChild(0).gameObject.SetActive(true);
            this.level4.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = c4.ToString();
        } else {
            this.level4.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (c5 > 0) {
            this.level5.transform.GetChild(0).gameObject.SetActive(true);
            this.level5.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = c5.ToString();
        } else {
            this.level5.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Counts the unseen staff that can be hired: per type on the type badges, in total in cnt.
    /// </summary>
    public void CheckStatusOfHiring() {
        this.cnt = 0;
        // Badge position t is cast to StaffType, so the order of this array must match the
        // StaffType values 0 to 4.
        GameObject[] badges = { this.coach, this.fitness, this.massage, this.phsychologist, this.doctor };
        for (int t = 0; t < badges.Length; t++) {
            this.tmpValue = 0;
            this.CheckStatusStaff((StaffType)t);
            badges[t].transform.GetChild(0).gameObject.SetActive(this.tmpValue > 0);
            badges[t].transform.GetChild(0).GetChild(0).GetComponent<Text>().text = this.tmpValue.ToString();
        }
    }

    public void UpdateNoticing() {
        this.CheckStatusOfHiring();
        // The button shows the sum over all five types gathered in cnt.
        if (this.cnt > 0) {
            this.hiringButton.transform.GetChild(0).gameObject.SetActive(true);
            this.hiringButton.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = this.cnt.ToString();
        } else {
            this.hiringButton.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
