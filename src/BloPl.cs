using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// One row in the blocked players list.
/// </summary>
public class BloPl : MonoBehaviour
{
	public SimpleInfo spl;
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	public void DisPlay()
	{
		transform.GetChild(0).GetComponent<Text>().text = spl.name;
	}
	/// <summary>
	/// Saves the chosen player on GameManager before the unblock dialog opens.
	/// </summary>
	public void Press()
	{
		GameManager.instance.tmpINFOPlayer = spl;
		GameManager.instance.ShowUnblockPlayer();
	}
}
