/*
 * Shows how many training facilities can start training now, as badges on the technical, physical
 * and mental entries and a total on the training button. CheckStatusTrainings fills the three
 * counters by scanning the training panel, and UpdateNoticing only draws them. The scan must
 * therefore run before the draw, as it does in Start.
 */
using UnityEngine;
using UnityEngine.UI;
public class TrainingNoticing : MonoBehaviour {
    public static TrainingNoticing instance;
    public GameObject trainingButton;
    public GameObject technicalNt;
    public GameObject physicNt;
    public GameObject metalNt;
    /// <summary>
    /// Kept between calls so UpdateNoticing can draw without rescanning; all three are reset at the
    /// start of each scan.
    /// </summary>
    int mentalC = 0, physicalC = 0, technicalC = 0;
    private void Awake() {
        instance = this;
    }
    public void Start() {
        CheckStatusTrainings();
        UpdateNoticing();
    }
    /// <summary>
    /// Counts, per group of the training panel (technical, physical, mental), the facilities that
    /// can start training now: not training, below the cap, and the trainer requirements of their
    /// current level met.
    /// </summary>
    public void CheckStatusTrainings() {
        mentalC = physicalC = technicalC = 0;
        for (int i = 0; i < 3; i++) {
            // The groups are the first three children of the panel's child 0, in the order
            // technical, physical, mental. Each child of a group carries a Practise component.
            for (int j = 0; j < EventController.instance.trainingPanel.transform.GetChild(0).GetChild(i).childCount; j++) {
                Practise p = EventController.instance.trainingPanel.transform.GetChild(0).GetChild(i).GetChild(j).GetComponent<Practise>();
                int level = GameManager.instance.gameData.levelPractise[p.index];
                // Levels of 26 and above are skipped as capped. Other levels index lvl at level -
                // 1, so stored levels must start at 1.
                if (level >= 26 || GameManager.instance.gameData.isInTheProcessTraining[p.index]) continue;
                InfoPractise t = p.lvl[level - 1];
                // Trainer.None means that slot has no staff requirement; otherwise the staff level
                // of that trainer must reach the required level.
                if ((t.require1 == Trainer.None || GameManager.instance.gameData.staff[(int)t.require1] >= t.levelrequired1) &&
                    (t.require2 == Trainer.None || GameManager.instance.gameData.staff[(int)t.require2] >= t.levelrequired2)) {
                    if (i == 0) technicalC++;
                    else if (i == 1) physicalC++;
                    else mentalC++;
                }
            }
        }
    }
    public void UpdateNoticing() {
        // The counters are those of the last CheckStatusTrainings.
        if (technicalC > 0) {
            technicalNt.transform.GetChild(0).gameObject.SetActive(true);
            technicalNt.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = technicalC.ToString();
        }
        else {
            technicalNt.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (physicalC > 0) {
            physicNt.transform.GetChild(0).gameObject.SetActive(true);
            physicNt.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = physicalC.ToString();
        }
        else {
            physicNt.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (mentalC > 0) {
            metalNt.transform.GetChild(0).gameObject.SetActive(true);
            metalNt.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = mentalC.ToString();
        }
        else {
            metalNt.transform.GetChild(0).gameObject.SetActive(false);
        }
        // Example: 2 technical, 0 physical and 1 mental show badges 2 and 1, hide the physical
        // badge, and put 3 on the training button.
        if (technicalC + physicalC + mentalC > 0) {
            trainingButton.transform.GetChild(0).gameObject.SetActive(true);
            trainingButton.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = (technicalC + physicalC + mentalC).ToString();
        }
        else {
            trainingButton.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
