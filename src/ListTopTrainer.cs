using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no logic; it only tags a top trainer list row.
/// </summary>
public class ListTopTrainer : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
