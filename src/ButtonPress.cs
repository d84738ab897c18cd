/*
 * Loads the scene whose build index is passed in, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonPress : MonoBehaviour
{
    public void LoadScene(int i)
    {
        SceneManager.LoadScene(i);
    }
    private void Update()
    {
        
    }
}
