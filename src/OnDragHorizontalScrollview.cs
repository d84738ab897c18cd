/*
 * An empty component whose Start and Update methods have no body.
 */
using UnityEngine;

public class OnDragHorizontalScrollview : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
