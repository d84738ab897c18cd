using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Splash loader that waits one second and then opens the "splash" scene.
/// </summary>
public class AutoLoad0 : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		StartCoroutine(LoadNext());
	}
	IEnumerator LoadNext()
	{
		// The wait uses scaled time, so a time scale of zero would stop the scene change.
		yield return new WaitForSeconds(1f);
		SceneManager.LoadScene("splash");
	}

	// Update is called once per frame
	void Update()
	{

	}
}
