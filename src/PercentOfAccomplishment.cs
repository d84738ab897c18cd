using UnityEngine;
using UnityEngine.UI;

public class PercentOfAccomplishment : MonoBehaviour
{
    /// <summary>
    /// Only stores a progress value; no logic in this class uses it.
    /// </summary>
    public float percent;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
