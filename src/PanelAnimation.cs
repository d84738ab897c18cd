using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelAnimation : MonoBehaviour
{
    public int type;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Runs every time the panel is enabled, so the fade restarts on each show.
    /// </summary>
    public void OnEnable()
    {
        StartCoroutine(AnimationActive());
    }
    IEnumerator AnimationActive()
    {
        // Needs a CanvasGroup on this object. The panel stays invisible for 0.3 s, then appears at
        // once.
        GetComponent<CanvasGroup>().alpha = 0;
        yield return new WaitForSeconds(0.3f);
        GetComponent<CanvasGroup>().alpha = 1;
    }

    public void OnDisable()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
