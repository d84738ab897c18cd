/*
 * Rebuilds a horizontal list of staff cards for one staff type by cloning the content panel's
 * first child once for each matching staff member who is hired or in negotiation, placing the
 * clones side by side. AddStaffPress stores this panel and its type on EventController before
 * calling EventController's AddStaffPress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UpdatePanelHired : MonoBehaviour {
    public StaffType type;
    public GameObject contentPanel;
    private void Start() {
        UpdatePanelContent();
    }
    private int num;
    private float offset;
    public void UpdatePanelContent() {
        num = 0;
        LinkedList<int> numberList = new LinkedList<int>();
        for (int i = 0; i < Generation.instance.staffs.Length; i++) {
            if (GameManager.instance.gameData.isHiredStaff[i] || GameManager.instance.gameData.isOnNegotiating[i]) {
                if (Generation.instance.staffs[i].type == type) {
                    num++;
                    // AddFirst reverses the order, so cards appear from the highest staff index
                    // down.
                    numberList.AddFirst(i);
                }
            }
        }

        if (numberList.Count == 0) {
            transform.GetChild(3).gameObject.SetActive(true);
        }
        else {
            transform.GetChild(3).gameObject.SetActive(false);
        }
        // Child 0 is the template and stays. DestroyImmediate is needed because Destroy is
        // deferred to the end of the frame, so childCount would never drop and the loop would not
        // end.
        while (contentPanel.transform.childCount > 1) {
            DestroyImmediate(contentPanel.transform.GetChild(1).gameObject);
        }
        float offset = contentPanel.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x + 10f;
        // Each card takes the template width plus 10: a 200-wide template and 3 staff give an
        // offset of 210, a content width of 630, and cards at x 0, 210 and 420.
        contentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(offset * num, contentPanel.GetComponent<RectTransform>().sizeDelta.y);
        for (int i = 1; i <= num; i++) {
            GameObject b = Instantiate(contentPanel.transform.GetChild(0).gameObject, contentPanel.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D, contentPanel.transform.GetChild(0).GetComponent<RectTransform>().rotation);
            b.GetComponent<RectTransform>().SetParent(contentPanel.transform);
            b.GetComponent<RectTransform>().offsetMin = contentPanel.transform.GetChild(0).GetComponent<RectTransform>().offsetMin;
            b.GetComponent<RectTransform>().offsetMax = contentPanel.transform.GetChild(0).GetComponent<RectTransform>().offsetMax;
            b.GetComponent<RectTransform>().localScale = contentPanel.transform.GetChild(0).GetComponent<RectTransform>().localScale;
            b.GetComponent<RectTransform>().anchoredPosition = new Vector2(offset * (i - 1), b.GetComponent<RectTransform>().anchoredPosition.y);
            b.GetComponent<HiringStaff>().index = numberList.First.Value;
            numberList.RemoveFirst();
            b.GetComponent<HiringStaff>().PreUpdate();
            b.GetComponent<HiringStaff>().UpdateHiring();
        }
    }
    public void AddStaffPress() {
        EventController.instance.star = 1;
        EventController.instance.staffType = type;
        EventController.instance.referToWhichPanelHiredPressAdd = this;
        EventController.instance.AddStaffPress();
    }
    private void Update() {
    }
}
