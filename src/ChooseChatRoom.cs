using UnityEngine;

/// <summary>
/// Chat room button; i is the room value sent to EventController2.
/// </summary>
public class ChooseChatRoom : MonoBehaviour {
    public int i;
	public void Press()
    {
        // The choice must be stored before the buttons are updated so they show the new selection.
        EventController2.instance.languageChoose = i;
        EventController2.instance.UpdateButtonsChatRoom();
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
