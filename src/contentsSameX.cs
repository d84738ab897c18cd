using UnityEngine;

/// <summary>
/// Keeps other at the same anchored x as me each frame, leaving its y alone.
/// </summary>
public class contentsSameX : MonoBehaviour
{
    public RectTransform other;
    public RectTransform me;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        other.anchoredPosition = new Vector2(me.anchoredPosition.x, other.anchoredPosition.y);
    }
}
