/*
 * A component whose Start and Update callbacks perform no work.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class KeepInEye : MonoBehaviour
{    
    void Start()
    {
    }

   
    void Update()
    {
    }
}
