/*
 * Counts a timer down from time once Start has run, stretching the first child's x scale as a
 * progress bar, and, when isLoadScene is set, loads the scene at build index scene once the count
 * drops below zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AutoLoad : MonoBehaviour
{
    public float time;
    public float clock = -1;
    public int scene;
    public bool isLoadScene;
    public bool isStarted = false;
    public void ToStart()
    {
        isStarted = true;
        clock = time;
    }
    public void Start()
    {
        ToStart();
    }

    private void Update()
    {
        if (isStarted == false)
        {
            return;
        }
        // A clock of -1 means no countdown is set; ToStart replaces it with time.
        if (clock == -1)
        {
            return;
        }
        clock = clock - Time.deltaTime;
        if (clock < 0 && isLoadScene && isLoadScene)
        {
            SceneManager.LoadScene(scene);
        }
        // The bar is redrawn on about one frame in twenty and always on the last frame; e.g. time
        // 4 and clock 1 give an x scale of 0.75.
        if (clock <= 0 || UnityEngine.Random.Range(0f, 1f) < 0.05f)
        {
            this.gameObject.transform.GetChild(0).localScale = new Vector3((time - clock) / time, 1, 1);
        }
        if (clock <= 0)
        {
            isStarted = false;
        }
    }
}
