using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Shows counts of training items on the three category badges and their total on the training
/// button.
/// </summary>
public class TrainingNoticing : MonoBehaviour {
    public static TrainingNoticing instance;
    public GameObject trainingButton;
    public GameObject technicalNt;
    public GameObject physicNt;
    public GameObject metalNt;
    private void Awake() {
        instance = this;
    }
    public void Start() {
        CheckStatusTrainings();
        UpdateNoticing();
    }
    public void CheckStatusTrainings() {
    }
    public void UpdateNoticing() {
        // The counters are never raised, so every badge is always hidden unless code adds counting
        // here.
        int mentalC = 0, physicalC = 0, technicalC = 0;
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
        // The main button shows the total across the three categories and is hidden when the total
        // is zero.
        if (technicalC + physicalC + mentalC > 0) {
            trainingButton.transform.GetChild(0).gameObject.SetActive(true);
            trainingButton.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = (technicalC + physicalC + mentalC).ToString();
        }
        else {
            trainingButton.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
