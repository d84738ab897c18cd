/*
 * Flag button for club creation. Its sibling index becomes EventController's avatarCreateClub, the
 * club form is refreshed, and the flag picker is closed.
 */
using UnityEngine;

public class ChooseFlagClub : MonoBehaviour {
    public void Press() {
        EventController.instance.avatarCreateClub = transform.GetSiblingIndex();
        EventController.instance.UpdateCreateClub(); 
        EventController2.instance.chooseFlagPanel.gameObject.SetActive(false);
    }
	void Start () {
		
	}
	
	void Update () {
		
	}
}
