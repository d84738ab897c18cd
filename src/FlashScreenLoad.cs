/*
 * Runs a loading screen in which two coroutines coordinate through shared fields. LoadAsyncCR
 * additively loads the "gameplay" scene but holds back activation. RunQuote animates the progress
 * bar and, once loading nears 90%, sets allowGameplay so activation can go ahead. OnSceneLoaded
 * then sets loaded and scene, and RunQuote makes that scene active, fills the bar, unloads the
 * starting scene and starts sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
[System.Serializable]
public class Quote
{
    public string content;
    public string author;
}
public class FlashScreenLoad : MonoBehaviour
{
    public Text progress;
    public Image progressImage;
    float totalTime = 0f;
    float time;
    public bool allowGameplay = false;
    public UnityEngine.SceneManagement.Scene currentScene, scene;
    AsyncOperation asyncLoad = null;
    public bool loaded = false;
    public Text isLoad;

    /// <summary>
    /// Subscribed in OnEnable. Only additive loads count, so the gameplay load from LoadAsyncCR is
    /// what releases RunQuote's wait on loaded.
    /// </summary>
    public void OnSceneLoaded(Scene scene_, LoadSceneMode mode)
    {
        if (mode == LoadSceneMode.Additive)
        {
            loaded = true;
            scene = scene_;
        }
    }

    public void DisableOldScene()
    {
        if (currentScene.IsValid())
        {
            GameObject[] gameObjects = currentScene.GetRootGameObjects();
            //deactivate all root game object
            foreach (GameObject root in gameObjects)
            {
                // Roots are switched off first, so nothing in the old scene stays visible while
                // the asynchronous unload runs.
                root.gameObject.SetActive(false);
            }

            {
                Debug.Log("Unloading Scene");
                SceneManager.UnloadSceneAsync(currentScene);
            }
        }
    }

    public void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void Start()
    {
        // Recorded before loading starts, so DisableOldScene later targets this starting scene.
        currentScene = SceneManager.GetActiveScene();
        StartCoroutine(SplashCR());
        StartCoroutine(LoadAsyncCR());

    }

    public Quote[] quotes;
    public GameObject quote;
    public float timeUpQuote = 5f;
    IEnumerator SplashCR()
    {
        StartCoroutine(RunQuote());
        yield return new WaitForSeconds(0);
    }

    IEnumerator RunQuote()
    {
        isLoad.text = "Loading";
            time = 4f;

            // middle splits the bar between the two phases. With middle 0.5, the first phase ends
            // at 0.9*0.5 = 0.45 and the connecting phase fills from 0.5 to 1.0.
            float middle = Random.Range(0.3f, 0.6f);
            while (time > 0)
            {
                time -= Time.deltaTime;
                // Redrawing on about one frame in ten makes the bar jump unevenly; the time <= 0
                // case makes sure the final value is always drawn.
                if (Random.Range(0f, 1f) < 0.1f || time <= 0)
                    progressImage.transform.localScale = new Vector3(((4 - time) / 4f) * 0.9f * middle, 1, 1);
                yield return new WaitForEndOfFrame();
            }
            //allow scene change when 90% load
            while (asyncLoad == null || asyncLoad.progress < 0.89f)
            {
                yield return null;
            }
            progressImage.transform.localScale = new Vector3((asyncLoad.progress) * middle, 1, 1);
            if (asyncLoad != null)
                Debug.Log(asyncLoad.progress);
        // This lets LoadAsyncCR enable scene activation, after which OnSceneLoaded sets loaded.
        allowGameplay = true;
        while (!loaded)
        {
            yield return null;
        }
            progressImage.transform.localScale = new Vector3((asyncLoad.progress) * middle, 1, 1);
        {
            time = 4f;
            // scene is set by this point because the loop above waited for OnSceneLoaded.
            SceneManager.SetActiveScene(scene);
            isLoad.text = "Connecting";
            while (time > 0)
            {
                time -= Time.deltaTime;
                if (Random.Range(0f, 1f) < 0.1f || time <= 0)
                    progressImage.transform.localScale = new Vector3(middle + ((4 - time) / 4f) * (1 - middle), 1, 1);
                yield return new WaitForEndOfFrame();
            }
        }

        // Runs only after the bar is full; currentScene then refers to the gameplay scene.
        DisableOldScene();
        currentScene = scene;
        SoundController.instance.StartSoundSystem();
    }

    IEnumerator LoadAsyncCR()
    {
        asyncLoad = SceneManager.LoadSceneAsync("gameplay", LoadSceneMode.Additive);
        asyncLoad.allowSceneActivation = false;
        //make sure not to actually finish the scene load yet
        while (!asyncLoad.isDone)
        {
            yield return null;
            // Checked after each yield, so activation always waits for RunQuote even if loading
            // finishes sooner.
            if (allowGameplay)
            {
                asyncLoad.allowSceneActivation = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Starting at 5, the first quote appears after about one second and then every six
        // seconds.
        timeUpQuote += Time.deltaTime;
        if (timeUpQuote > 6)
        {
            timeUpQuote = 0;
            int rd = Random.Range(0, quotes.Length);
            quote.transform.GetChild(0).GetComponent<Text>().text = quotes[rd].content;
            quote.transform.GetChild(1).GetComponent<Text>().text = quotes[rd].author;
            // Rebuilds the layout now, so the quote's size fits the new text this frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(quote.GetComponent<RectTransform>());
        }
    }
}
