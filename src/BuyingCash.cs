using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An empty component kept here so scene objects that use it still resolve.
/// </summary>
public class BuyingCash : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
