using System.Collections;
using UnityEngine;

/// <summary>
/// A throwaway helper that MessageInfo instantiates from EventController2.tmpGetValues, so that a
/// deferred job runs on an object of its own rather than on the card: fetching a club match
/// message into messageInfo, or rebuilding obj's layout once its new texts are in place. It
/// destroys itself when the job is done.
/// </summary>
public class ObjGetValueMessageMatch : MonoBehaviour
{
    public MessageInfo messageInfo;
    public GameObject obj;

    public void GetValues(string key, string timeCreated)
    {
        StartCoroutine(GetValuesCR(key, timeCreated));
    }

    /// <summary>
    /// Polls the cached club matches every 0.3 s and shows each new copy found for key on the
    /// card. A given timeCreated is that of the cached copy which UpdateValueMatchClub is
    /// replacing, so the wait ends when a copy with another time arrives; without one it ends at
    /// the first copy. It gives up after 300 polls (90 s) or when the card is gone.
    /// </summary>
    IEnumerator GetValuesCR(string key, string timeCreated)
    {
        MessageMatch shown = null;
        for (int i = 0; i < 300; i++)
        {
            yield return new WaitForSeconds(0.3f);
            if (messageInfo == null)
                break;
            MessageMatch match = GameManager.instance.GetMessageMatch(key);
            if (match == null || match == shown)
                continue;
            shown = match;
            messageInfo.msgMatch = match;
            messageInfo.type = match.messageType;
            messageInfo.Display();
            if (timeCreated == null || match.timeCreated != timeCreated)
                break;
        }
        Destroy(gameObject);
    }

    public void UpdateLayoutObj()
    {
        StartCoroutine(UpdateLayoutObjCR());
    }

    /// <summary>
    /// Waits for the end of the frame, so the texts and images just set are in place, then
    /// rebuilds the card's layout.
    /// </summary>
    IEnumerator UpdateLayoutObjCR()
    {
        yield return new WaitForEndOfFrame();
        if (obj != null)
            obj.GetComponent<MessageInfo>().UpdateLayout();
        Destroy(gameObject);
    }
}
