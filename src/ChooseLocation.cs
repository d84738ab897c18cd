/*
 * Country button. It casts i to Country for the club search location, closes the location picker
 * and refreshes the search panels. While the create club panel is active, the same country also
 * becomes the new club's location.
 */
using UnityEngine;
using UnityEngine.UI;
public class ChooseLocation : MonoBehaviour
{
	public int i;
	public void Press()
	{
		GameManager.instance.locationClubSearch = (Country)i;
		EventController2.instance.DeactiveLocationPress();
		GameManager.instance.UpdateAdvancedSearchPanels();
		if (EventController2.instance.createClubPanel.activeInHierarchy)
		{
			EventController.instance.locationCreateClub = (Country)i;
			EventController.instance.UpdateCreateClub();
		}
	}
	// Update is called once per frame
	void Update()
	{

	}
}
