/*
 * Drives one staff card: hiring pays the cost and starts a negotiation countdown, and once it ends
 * the staff becomes hired. Each card works on the Generation.instance.staffs entry and the
 * gameData arrays at its index. The countdown is saved as remainingNegotiatingTime measured from
 * previousLoginTime; PreUpdate turns it into the live time field, Update counts it down each frame
 * and OnDestroy writes it back. FinishNegotiating marks the staff hired, recomputes the per-type
 * staff level, starts the contract weeks and refreshes the card, notices and panels. UpdateHiring
 * rebuilds the card's visible children for the negotiating, hired and not-yet-hired states.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HiringStaff : MonoBehaviour {
    /// <summary>
    /// Index into Generation.instance.staffs and into each per-staff gameData array used here:
    /// isHiredStaff, isOnNegotiating, remainingNegotiatingTime, sawStaff and remainingContractWeek.
    /// </summary>
    public int index;
    /// <summary>
    /// True while a countdown runs; Update and OnDestroy act only then, and UpdateHiring uses it to
    /// pick the negotiating layout.
    /// </summary>
    public bool isNegotiating;
    /// <summary>
    /// Seconds left in the negotiation, set by PreUpdate and lowered each frame by Update.
    /// </summary>
    public double time;

    void Start() {
    }
    /// <summary>
    /// Stores the countdown left when the object is destroyed mid negotiation, truncated to whole
    /// seconds, counted from the previousLoginTime stamp that PreUpdate measures from.
    /// </summary>
    void OnDestroy() {
        if (this.isNegotiating == true) {
            // Example: with 50 seconds left and previousLoginTime 100 seconds ago, 150 is stored,
            // so a later PreUpdate that finds 100 + n seconds elapsed gets 50 - n back.
            GameManager.instance.gameData.remainingNegotiatingTime[this.index] = (int)(this.time + DateTime.UtcNow.Subtract(DateTime.FromFileTimeUtc(GameManager.instance.gameData.previousLoginTime)).TotalSeconds);
        }
    }
    /// <summary>
    /// Cash must be at least hireMoney; less opens the shop panel instead.
    /// </summary>
    public void Hire() {
        if (GameManager.instance.gameData.cash >= Generation.instance.staffs[this.index].hireMoney) {
            GameManager.instance.gameData.cash -= Generation.instance.staffs[this.index].hireMoney;
            GameManager.instance.gameData.isOnNegotiating[this.index] = true;
            // The cost is taken before the countdown starts, and the negotiation length becomes
            // whole seconds: 1d 2h 3m 4s gives 86400 + 7200 + 180 + 4 = 93784.
            GameManager.instance.gameData.remainingNegotiatingTime[this.index] =
                Generation.instance.staffs[this.index].negotiationTime.d * 24 * 60 * 60 +
                Generation.instance.staffs[this.index].negotiationTime.h * 60 * 60 +
                Generation.instance.staffs[this.index].negotiationTime.m * 60 +
                Generation.instance.staffs[this.index].negotiationTime.s ;

            // Sets the baseline to now, so the stored seconds count from this moment when
            // PreUpdate and OnDestroy later measure elapsed time.
            GameManager.instance.gameData.previousLoginTime = DateTime.UtcNow.ToFileTimeUtc();
            EventController.instance.referToWhichPanelHiredPressAdd.UpdatePanelContent();
            EventController.instance.addStaffPanel.gameObject.SetActive(false);
            // Marking the staff as seen removes it from the counts HiringNoticing shows.
            GameManager.instance.gameData.sawStaff[this.index] = true;
        } else {
            EventController.instance.gotoShopPanel.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Maps a star value to a sprite name that UpdateHiring loads from Resources; 0 to 3 get their
    /// own names and any other value, negatives included, falls through to "five".
    /// </summary>
    public string ToStar(int i) {
        if (i == 0) {
            return "one";
        } else if (i == 1) {
            return "two";
        } else if (i == 2) {
            return "three";
        } else if (i == 3) {
            return "four";
        } else {
            return "five";
        }
    }
    /// <summary>
    /// Shows the card in one of three states, tested in order: negotiating, then hired, then not
    /// hired. Child indices are fixed positions in the card's transform hierarchy, so reordering
    /// the children changes which element each line touches.
    /// </summary>
    public void UpdateHiring() {
        Staff current = Generation.instance.staffs[this.index];

        // Stars are zero-based, so star 0 shows as "Level 1".
        this.transform.GetChild(8).GetComponent<Text>().text = "Level " + ((int)current.star + 1).ToString();
        this.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(this.ToStar((int)current.star));
        if (current.addiInfo == AdditionInfo.No) {
            this.transform.GetChild(5).gameObject.SetActive(true);
            this.transform.GetChild(9).gameObject.SetActive(false);
            this.transform.GetChild(10).gameObject.SetActive(false);
            this.transform.GetChild(5).GetComponent<Text>().text = current.name;
        } else {
            this.transform.GetChild(9).gameObject.SetActive(true);
            this.transform.GetChild(10).gameObject.SetActive(true);

            this.transform.GetChild(5).gameObject.SetActive(false);
            this.transform.GetChild(9).GetComponent<Text>().text = current.name;
            this.transform.GetChild(10).GetComponent<Text>().text = current.additionalInfo;
        }

        if (current.bonusType == StaffBonusType.Rating) {
            // bonus is counted in tenths: a bonus of 15 shows "+1.5 Tennis Level (matches)". Bonus
            // types other than Rating and None leave the text as it was.
            this.transform.GetChild(3).GetComponent<Text>().text = "+" + (current.bonus * 0.1f).ToString("0.0") + " Tennis Level (matches)";
        } else if (current.bonusType == StaffBonusType.None) {
            this.transform.GetChild(3).GetComponent<Text>().text = "NONE";
        }
        // Common baseline: children 3, 6 and 7 are shown and the state-specific children are
        // hidden, and the branches below then switch on only what their state needs.
        this.transform.GetChild(6).gameObject.SetActive(true);
        this.transform.GetChild(7).gameObject.SetActive(true);
        this.transform.GetChild(3).gameObject.SetActive(true);

        this.transform.GetChild(2).gameObject.SetActive(false);
        this.transform.GetChild(15).gameObject.SetActive(false);
        this.transform.GetChild(16).gameObject.SetActive(false);
        this.transform.GetChild(14).gameObject.SetActive(false);
        this.transform.GetChild(13).gameObject.SetActive(false);
        this.transform.GetChild(12).gameObject.SetActive(false);
        this.transform.GetChild(11).gameObject.SetActive(false);
        this.transform.GetChild(17).gameObject.SetActive(false);

        // Negotiating: shows the countdown elements, including child 16 that Update writes the
        // timer into, and puts goldReduceNegotiating in child 15.
        if (this.isNegotiating) {
            this.transform.GetChild(15).gameObject.SetActive(true);
            this.transform.GetChild(16).gameObject.SetActive(true);
            this.transform.GetChild(14).gameObject.SetActive(true);
            this.transform.GetChild(12).gameObject.SetActive(true);
            this.transform.GetChild(11).gameObject.SetActive(true);
            this.transform.GetChild(6).gameObject.SetActive(false);
            this.transform.GetChild(7).gameObject.SetActive(false);
            this.transform.GetChild(3).gameObject.SetActive(false);

            this.transform.GetChild(15).transform.GetChild(3).GetComponent<Text>().text = current.goldReduceNegotiating.ToString();
            // Inside the ContentInfoStaff parent the card also keeps its info and contract
            // elements visible next to the countdown.
            if (this.transform.parent.name == "ContentInfoStaff") {
                this.transform.GetChild(11).gameObject.SetActive(false);
                this.transform.GetChild(2).gameObject.SetActive(true);
                this.transform.GetChild(17).gameObject.SetActive(true);
                this.transform.GetChild(21).gameObject.SetActive(true);
                this.transform.GetChild(7).gameObject.SetActive(true);
                this.transform.GetChild(3).gameObject.SetActive(true);
                this.transform.GetChild(5).gameObject.SetActive(true);
                this.transform.GetChild(6).gameObject.SetActive(true);
            }
        } else {
            // Hired: shows weeks left over the full contract, for example "Contract: 3/8 weeks".
            if (GameManager.instance.gameData.isHiredStaff[this.index] == true) {
                this.transform.GetChild(6).gameObject.SetActive(true);
                this.transform.GetChild(7).gameObject.SetActive(true);
                this.transform.GetChild(3).gameObject.SetActive(true);
                this.transform.GetChild(2).gameObject.SetActive(true);
                this.transform.GetChild(17).gameObject.SetActive(true);
                if (this.transform.parent.name == "ContentInfoStaff") {
                    this.transform.GetChild(21).gameObject.SetActive(false);
                }
                this.transform.GetChild(2).GetComponent<Text>().text = "Contract: " +
                    GameManager.instance.gameData.remainingContractWeek[this.index] +
                    "/" +
                    current.contractDuration +
                    " weeks";

            } else {
                // Not yet hired: shows salary, contract length, negotiation time and hire price,
                // red when cash is below it.
                this.transform.GetChild(27).gameObject.SetActive(false);
                this.transform.GetChild(28).gameObject.SetActive(false);

                this.transform.GetChild(2).gameObject.SetActive(true);
                this.transform.GetChild(18).gameObject.SetActive(true);
                this.transform.GetChild(19).gameObject.SetActive(true);
                this.transform.GetChild(20).gameObject.SetActive(true);
                this.transform.GetChild(17).gameObject.SetActive(true);

                this.transform.GetChild(23).GetComponent<Text>().text = current.salaryPercentPerMatch +
                    "% of your match revenue";
                this.transform.GetChild(24).GetComponent<Text>().text = current.contractDuration +
                    " weeks";
                this.transform.GetChild(25).GetComponent<Text>().text = this.formatTime(current.negotiationTime);
                if (GameManager.instance.gameData.cash >= Generation.instance.staffs[this.index].hireMoney) {
                    this.transform.GetChild(22).GetChild(3).GetComponent<Text>().text =
                    Generation.instance.staffs[this.index].hireMoney.ToString();
                } else {
                    this.transform.GetChild(22).GetChild(3).GetComponent<Text>().text =
                    "<color=#ff0000ff>" + Generation.instance.staffs[this.index].hireMoney.ToString() + "</color>";

                }

                // lvl needs expLevel of at least requireLvl; rank needs myRank of at most
                // requireRank, because a smaller rank number passes. Example: requireLvl 5 and
                // requireRank 100 with expLevel 7 and myRank 120 pass the level but fail the rank,
                // so the requirement badges 27 and 28 show and the price button 22 is hidden.
                bool lvl = false, rank = false;

                if (Generation.instance.staffs[this.index].requireLvl <= GameManager.instance.gameData.expLevel) {
                    lvl = true;
                }
                if (Generation.instance.staffs[this.index].requireRank >= GameManager.instance.gameData.myRank) {
                    rank = true;
                }

                if (lvl && rank) {
                    this.transform.GetChild(26).gameObject.SetActive(false);
                    this.transform.GetChild(27).gameObject.SetActive(false);
                    this.transform.GetChild(28).gameObject.SetActive(false);
                    this.transform.GetChild(22).gameObject.SetActive(true);
                } else {
                    this.transform.GetChild(27).gameObject.SetActive(true);
                    this.transform.GetChild(28).gameObject.SetActive(true);
                    this.transform.GetChild(22).gameObject.SetActive(false);
                    this.transform.GetChild(27).GetChild(0).GetComponent<Text>().text = "LVL " + Generation.instance.staffs[this.index].requireLvl.ToString();
                    this.transform.GetChild(28).GetChild(0).GetComponent<Text>().text = "#" + Generation.instance.staffs[this.index].requireRank.ToString();
                    // Each badge gets its own ok or not-ok sprites, so the card shows which of the
                    // two requirements is still unmet.
                    if (Generation.instance.staffs[this.index].requireLvl <= GameManager.instance.gameData.expLevel) {
                        this.transform.GetChild(27).GetChild(2).GetComponent<Image>().sprite =
                            EventController.instance.okCheckMark;
                        this.transform.GetChild(27).GetComponent<Image>().sprite =
                            EventController.instance.okBg;
                        lvl = true;
                    } else {
                        this.transform.GetChild(27).GetChild(2).GetComponent<Image>().sprite =
                            EventController.instance.notOKCheckMark;
                        this.transform.GetChild(27).GetComponent<Image>().sprite =
                            EventController.instance.notOkBg;
                    }
                    if (Generation.instance.staffs[this.index].requireRank >= GameManager.instance.gameData.myRank) {
                        this.transform.GetChild(28).GetChild(2).GetComponent<Image>().sprite =
                            EventController.instance.okCheckMark;
                        this.transform.GetChild(28).GetComponent<Image>().sprite =
                            EventController.instance.okBg;
                        lvl = true;
                    } else {
                        this.transform.GetChild(28).GetChild(2).GetComponent<Image>().sprite =
                            EventController.instance.notOKCheckMark;
                        this.transform.GetChild(28).GetComponent<Image>().sprite =
                            EventController.instance.notOkBg;
                    }
                }
            }
        }
    }
    public void TerminalContractPress() {
        EventController.instance.TerminalContract(this.index);
    }
    public void ExtendContractPress() {
        // Does nothing while the extend price held by EventController is zero or negative.
        if (EventController.instance.extendMoney <= 0) {
            return;
        }
        EventController.instance.ExtendContract(this.index);
    }
    public void InfoPressed() {
        // Presses while the info panel is already open are ignored; otherwise this card's index
        // and the card itself are recorded on EventController before the panel opens and
        // InfoStaffPanelPressed runs.
        if (EventController.instance.infoStaffPanel.activeInHierarchy == true) {
            return;
        }
        EventController.instance.indexInfoStaffPressed = this.index;
        EventController.instance.referToStaffPressed = this;
        EventController.instance.infoStaffPanel.gameObject.SetActive(true);
        EventController.instance.InfoStaffPanelPressed();
    }
    /// <summary>
    /// Shows at most three units and drops seconds once there are minutes or more: 1d 2h 3m gives
    /// "1d 2h 3m", 0d 2h 5m gives "2h 5m " and 0d 0h 0m 40s gives "40s".
    /// </summary>
    public string formatTime(FormatTime t) {
        if (t.d > 0) {
            return t.d + "d " + t.h + "h " + t.m + "m";
        } else if (t.h > 0) {
            return t.h + "h " + t.m + "m ";
        } else if (t.m > 0) {
            return t.m + "m ";
        } else {
            return t.s + "s";
        }
    }
    /// <summary>
    /// Rebuilds the live countdown from saved data, but only for staff still negotiating and not
    /// yet hired. Example: 600 stored seconds with 250 seconds since previousLoginTime leave time
    /// at 350; with 700 seconds elapsed the negotiation finishes at once through FinishNegotiating.
    /// </summary>
    public void PreUpdate() {
        if (GameManager.instance.gameData.isOnNegotiating[this.index] == true &&
            GameManager.instance.gameData.isHiredStaff[this.index] == false) {
            this.isNegotiating = true;
            float preTime = GameManager.instance.gameData.remainingNegotiatingTime[this.index];
            double currentTime = DateTime.UtcNow.Subtract(DateTime.FromFileTimeUtc(GameManager.instance.gameData.previousLoginTime)).TotalSeconds;

            if (currentTime >= preTime) {
                this.isNegotiating = false;
                GameManager.instance.gameData.isHiredStaff[this.index] = true;
                this.FinishNegotiating();
            } else {
                this.time = preTime - currentTime;
            }
        } else {
            this.isNegotiating = false;
        }
    }
    /// <summary>
    /// Recomputes the level for this staff's type as the highest star + 1 among all hired staff of
    /// that type. It starts from 0, so a type with none hired ends at 0, and hired stars 0 and 2
    /// give 3. TrainingNoticing is restarted afterwards to reflect the new level.
    /// </summary>
    public void UpdateMaxStaffLevel() {
        GameManager.instance.gameData.staff[(int)Generation.instance.staffs[this.index].type] = 0;
        for (int i = 0; i < Generation.instance.staffs.Length; i++) {
            if (GameManager.instance.gameData.isHiredStaff[i] &&
                Generation.instance.staffs[i].type == Generation.instance.staffs[this.index].type) {
                GameManager.instance.gameData.staff[(int)Generation.instance.staffs[this.index].type] = Math.Max(
                    GameManager.instance.gameData.staff[(int)Generation.instance.staffs[this.index].type],
                    (int)Generation.instance.staffs[i].star + 1);
            }
        }
        TrainingNoticing.instance.Start();
    }
    /// <summary>
    /// Order matters: isHiredStaff is set before UpdateMaxStaffLevel so this staff counts toward
    /// its type, and remainingContractWeek is set before UpdateHiring so the card shows the full
    /// contract, such as 8/8 weeks.
    /// </summary>
    public void FinishNegotiating() {
        this.isNegotiating = false;
        GameManager.instance.gameData.isHiredStaff[this.index] = true;
        this.UpdateMaxStaffLevel();
        EventController.instance.SaveTime();
        EventController.instance.UpdateTrainingPanels();
        GameManager.instance.gameData.remainingContractWeek[this.index] = Generation.instance.staffs[this.index].contractDuration;
        this.UpdateHiring();
        TrainingNoticing.instance.Start();
        HiringNoticing.instance.UpdateNoticing();
        EventController.instance.AnimateFinish(TypeFinish.Staff, this.index);
    }
    /// <summary>
    /// Counts down per frame; the label shows minutes and seconds, with hours and days in front
    /// when there are any.
    /// </summary>
    void Update() {
        // Format examples: 93784 seconds show "1d 02:03:04", 3700 show "01:01:40" and 59 show
        // "00:59".
        if (this.isNegotiating == true) {
            this.time -= Time.deltaTime;
            this.transform.GetChild(16).GetComponent<Text>().text = TimeSpan.FromSeconds(this.time).ToString((this.time >= 86400 ? "d\\d\\ " : "") + (this.time >= 3600 ? "hh\\:" : "") + "mm\\:ss");

            // At zero the staff is hired. Inside ContentInfoStaff the extend and terminate prices
            // are recalculated before their labels are written, so the labels show the new values.
            if (time <= 0) {
                this.isNegotiating = false;
                this.FinishNegotiating();
                if (this.transform.parent.name == "ContentInfoStaff") {
                    this.transform.parent.GetChild(3).gameObject.SetActive(false);
                    EventController.instance.CalculateExtendAndTerminalContractMoney();
                    this.transform.parent.GetChild(2).GetChild(27).GetChild(3).GetComponent<Text>().text =
                        EventController.instance.extendMoney.ToString();
                    this.transform.parent.GetChild(2).GetChild(28).GetChild(3).GetComponent<Text>().text =
                        EventController.instance.terminalMoney.ToString();
                }
            }
        }
    }
}
