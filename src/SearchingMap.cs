/*
 * Shows one randomly chosen child icon each time this object is enabled, and can freeze that
 * display through a shared static flag. OnEnable hides every child and stores the newly shown one
 * in previousOne, which AnimateP2Panel then reads as the start point for sliding and scaling the
 * second player's panel into place. While stop is set, Update keeps previousOne hidden every
 * frame. The instance and stop fields are static, so every copy shares them, and a level load
 * clears stop again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SearchingMap : MonoBehaviour
{
    public static SearchingMap instance;

    private GameObject previousOne;

    /// <summary>
    /// Static, so one Stop call affects every instance; only OnLevelWasLoaded sets it back to
    /// false.
    /// </summary>
    public static bool stop;

    void OnLevelWasLoaded(int level)
    {
        instance = this;
        stop = false;
    }

    void Start()
    {
        instance = this;
    }


    public static void Stop()
    {
        stop = true;
    }

    IEnumerator AnimateP1ToOrignal()
    {
        GameObject tmp = MultiplayerManager.instance.p1Panel.gameObject;

        Vector3 originalPosition = MultiplayerManager.instance.originalPositionP1;
       
        Vector3 refVelocity = Vector3.one;

        tmp.transform.localPosition = originalPosition;

        while (Vector3.Distance(tmp.transform.localPosition, originalPosition) >= 5f)
        {
            tmp.transform.localPosition = Vector3.SmoothDamp(tmp.transform.localPosition, originalPosition, ref refVelocity, 0.2f);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Starts the first panel's coroutine, then slides the second panel out from the currently
    /// shown icon to its resting spot; previousOne must already have been set by OnEnable.
    /// </summary>
    IEnumerator AnimateP2Panel()
    {
        yield return new WaitForSeconds(0.0f);
        StartCoroutine(AnimateP1ToOrignal());
        yield return new WaitForSeconds(0.0f);

        GameObject tmp = MultiplayerManager.instance.p2Panel.gameObject;
        tmp.gameObject.SetActive(true);
       
        // Converts the icon's position into the panel parent's space, so the panel starts exactly
        // over the icon.
        Vector3 myPosition = EventController.instance.PositionInSpecificTransform(tmp.transform.parent, previousOne.gameObject);

        Vector3 originalPosition = tmp.transform.localPosition;
        tmp.transform.localPosition = myPosition;
        Vector3 refVelocity = Vector3.one;
        Vector3 refVelocity2 = Vector3.one;

        // Sizes the panel to match the icon: a 100-wide icon and a 400-wide panel give a ratio of
        // 0.25, and the loop then grows it back toward scale 1.
        float ratio = previousOne.GetComponent<RectTransform>().rect.width / tmp.GetComponent<RectTransform>().rect.width;
        tmp.GetComponent<RectTransform>().localScale = new Vector3(ratio,ratio, 1);

        // Position and scale use the same 0.35 second smooth time, so the panel reaches full size
        // about when it lands; the loop ends once it is within 0.1 units.
        while (Vector3.Distance(tmp.transform.localPosition, originalPosition) >= 0.1f)
        {
            tmp.transform.localPosition = Vector3.SmoothDamp(tmp.transform.localPosition, originalPosition, ref refVelocity, 0.35f);
            tmp.transform.localScale = Vector3.SmoothDamp(tmp.transform.localScale, new Vector3(1,1,1), ref refVelocity2, 0.35f);
            yield return new WaitForEndOfFrame();
        }

        // The animators on each panel's first child are switched on only after the slide has
        // finished.
        MultiplayerManager.instance.p1Panel.transform.GetChild(0).GetComponent<Animator>().enabled = true;
        MultiplayerManager.instance.p2Panel.transform.GetChild(0).GetComponent<Animator>().enabled = true;

        yield return new WaitForSeconds(0.5f);
       
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Hides every icon on each enable, then shows one newly picked icon.
    /// </summary>
    private void OnEnable()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        // Once stopped, no new icon is picked, and the last one stays hidden.
        if(stop)
        {
            previousOne.gameObject.SetActive(false);
            return;
        }

        if (previousOne != null)
        {
            previousOne.gameObject.SetActive(false);
        }

        // The integer Random.Range excludes its upper bound, so with three children the index is
        // 0, 1 or 2.
        previousOne = transform.GetChild(Random.Range(0, transform.childCount)).gameObject;
        previousOne.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the given object after a 0.33 second delay.
    /// </summary>
    IEnumerator DeactiveIcon(GameObject tmp)
    {
        yield return new WaitForSeconds(0.33f);
        tmp.gameObject.SetActive(false);
    }

    void Update()
    {
        // Re-hides the icon every frame, so anything that turns it back on is overridden while
        // stop is set.
        if(stop)
        {
            previousOne.gameObject.SetActive(false);
        }
    }
}
