/*
 * Represents one private message in a list. Display fills the row's title, sender and type icon,
 * ViewMsg opens the view that matches the message type through EventController2, and Delete
 * removes the message and asks GameManager to rebuild the list.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListPrivateMessage : MonoBehaviour
{
    public PrivateMessage msgCompany;
    public int type;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ViewMsg()
    {
        // The message is stored on EventController2 before the view call, so it is already set
        // when the chosen view method runs.
        EventController2.instance.tmpPrivateMessage = msgCompany;
        if (msgCompany.type == CompanyMessasgeType.Invite)
        {
            EventController2.instance.ViewInviteMessage();
        }
        else if (msgCompany.type == CompanyMessasgeType.InfoAndGift)
        {
            EventController2.instance.ViewInfoAndGifeMessage();
        }
        else
        {
            // Info and any other type fall through to the plain info view.
            EventController2.instance.ViewInfoMessage();
        }
        GameManager.instance.UpdateButtonMessage();
    }

    public void Delete()
    {
        GameManager.instance.DeleteCompanyMessageKey(msgCompany.keyMsg);
        // The flag is set before ListPrivateMessageVoid runs, so the rebuild happens with isDelete
        // already true.
        msgCompany.isDelete = true;
        GameManager.instance.ListPrivateMessageVoid();
    }

    public void Display()
    {
        // Only layout 0 is filled. Any other type value leaves the row as it is.
        if (type == 0)
        {
            // The last child is visible only when running in the Unity editor and is hidden in
            // builds.
            if (Application.isEditor)
            {
                transform.GetChild(transform.childCount - 1).gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(transform.childCount - 1).gameObject.SetActive(false);
            }
            transform.GetChild(0).GetComponent<Text>().text = msgCompany.title;
            transform.GetChild(1).GetComponent<Text>().text = "FROM: " + msgCompany.from;
            // The icon under the third child is chosen by message type. A type outside these three
            // keeps whatever sprite it already had.
            if (msgCompany.type == CompanyMessasgeType.Info)
            {
                transform.GetChild(2).GetChild(0).GetComponent<Image>().sprite = EventController2.instance.infoSpriteMsg;
            }
            else if (msgCompany.type == CompanyMessasgeType.Invite)
            {
                transform.GetChild(2).GetChild(0).GetComponent<Image>().sprite = EventController2.instance.inviteSpriteMsg;
            }
            else if (msgCompany.type == CompanyMessasgeType.InfoAndGift)
            {
                transform.GetChild(2).GetChild(0).GetComponent<Image>().sprite = EventController2.instance.giftSpriteMsg;
            }
        }
    }
}

[System.Serializable]
public class PrivateMessage
{
    public string title;
    public string from;
    public string msg;
    public string keyMsg;
    public string clubID;
    public CompanyMessasgeType type;
    public Gift gift;
    public Gift gift2;
    public Gift gift3;
    public int amount;
    public int amount2;
    public int amount3;
    public bool isRead;
    public bool isDelete;
    public string timeCreated;
}
