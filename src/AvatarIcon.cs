/*
 * One entry in a grid of avatar heads, whose index is its sibling position. It shows the head
 * sprite, child 3 until the head is unlocked, and child 2 unless it is the current head. Unlock
 * charges 100 gold and then calls Use, which sets gameData.avatar.h and refreshes the avatar
 * views.
 */
using UnityEngine;
using UnityEngine.UI;
public class AvatarIcon : MonoBehaviour
{
	public int index;
	public void UpdateDisplay()
	{
		transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("avatarsss/" + index);
		// Both children are turned on first, and then each is hidden by its own condition.
		transform.GetChild(2).gameObject.SetActive(true);
		transform.GetChild(3).gameObject.SetActive(true);
		if (GameManager.instance.gameData.unlockedAvatar[index])
			transform.GetChild(3).gameObject.SetActive(false);
		if (GameManager.instance.gameData.avatar.h == index)
			transform.GetChild(2).gameObject.SetActive(false);
	}
	public void Use()
	{
		SoundController.instance.PlayPos();
		GameManager.instance.gameData.avatar.h = index;
		EventController.instance.UpdateAvatarMainMenu();
		EventController3.instance.UpdateAllAvatar();
	}
	public void Unlock()
	{
		SoundController.instance.PlayPos();
		// With under 100 gold, OfOut(0) is called and nothing is changed.
		if (GameManager.instance.gameData.gold < 100)
		{
			EventController3.instance.OfOut(0);
			return;
		}
		GameManager.instance.gameData.gold -= 100;
		GameManager.instance.gameData.unlockedAvatar[index] = true;
		UpdateDisplay();
		EventController.instance.UpdateGoldCash();
		EventController3.instance.UpdateAllAvatar();
		Use();
	}
	public void Start()
	{
		// The index comes from sibling order, so the grid order must match the resource numbers
		// and unlockedAvatar.
		index = transform.GetSiblingIndex();
		UpdateDisplay();
	}
}
