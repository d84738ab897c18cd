/*
 * Horizontal page carousel that eases panel so page z is centred, with pages half this rect's
 * width apart. Dragging picks the nearest page, a short flick steps one or two pages, and Next and
 * Previous step one. Every path clamps z to the page count, taken from EventController for the
 * week or from the panel's children in multiplayer. On enable, MoveToDefault snaps to a default
 * page and plays intro animations on its neighbours, and a panel named Avatar reports each change
 * to EventController.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollRectSnap_CS : MonoBehaviour, IDragHandler, IEventSystemHandler, IEndDragHandler
{
	public RectTransform panel;

	public int numOfButtons;

	public int startButton;

	public float distanceTwoButton;

	public bool dragging;

	/// <summary>
	/// The target page index is kept as a float but cast to int for child lookups.
	/// </summary>
	public float z;

	public float zNew;

	private float maxAbs;

	public RuntimeAnimatorController avatarBegining;

	public bool isMultiplayer;

	/// <summary>
	/// Plays ButtonsStart on the parent animator, then shows page 1 for 1.5 seconds before easing
	/// back to page 0.
	/// </summary>
	public void Animate()
	{
		transform.parent.GetComponent<Animator>().Play("ButtonsStart");
		StartCoroutine(AnimateCR());
	}

	public void OnDisable()
	{
		// Hides the parent group only when its grandparent went inactive and the group exists.
		if (!transform.parent.parent.gameObject.activeInHierarchy && transform.parent.GetComponent<CanvasGroup>() != null)
		{
			transform.parent.GetComponent<CanvasGroup>().alpha = 0f;
		}
	}

	private IEnumerator AnimateCR()
	{
		Start();
		z = 1f;
		panel.anchoredPosition = new Vector2(z * -1f * distanceTwoButton, panel.anchoredPosition.y);
		yield return new WaitForSeconds(1.5f);
		z = 0f;
	}

	public void MoveToDefault()
	{
		Start();
		if (panel.name == "Multiplayer")
		{
			z = 0f;
		}
		else
		{
			z = GameManager.instance.gameData.myAvatar;
		}
		if (panel.name == "Avatar")
		{
			EventController.instance.UpdateAvatarMoreInfo((int)z);
		}
		panel.anchoredPosition = new Vector2(z * -1f * distanceTwoButton, panel.anchoredPosition.y);
		// Neighbours exist only when z+1 is within the children and z-1 is not negative; an
		// Animator is added on first use.
		if (z + 1f <= (float)(panel.transform.childCount - 1))
		{
			if (panel.transform.GetChild((int)z + 1).GetChild(0).gameObject.GetComponent<Animator>() == null)
			{
				panel.transform.GetChild((int)z + 1).GetChild(0).gameObject.AddComponent<Animator>()
					.runtimeAnimatorController = avatarBegining;
			}
			panel.transform.GetChild((int)z + 1).GetChild(0).gameObject.GetComponent<Animator>()
				.Play("AvatarBegin");
		}
		if (z - 1f >= 0f)
		{
			if (panel.transform.GetChild((int)z - 1).GetChild(0).gameObject.GetComponent<Animator>() == null)
			{
				panel.transform.GetChild((int)z - 1).GetChild(0).gameObject.AddComponent<Animator>()
					.runtimeAnimatorController = avatarBegining;
			}
			panel.transform.GetChild((int)z - 1).GetChild(0).gameObject.GetComponent<Animator>()
				.Play("AvatarBeginLeft");
		}
		UpdateButton();
	}

	public void UpdateButton()
	{
	}

	public void ChangeAvatar()
	{
	}

	public void ChangeAvatarTo(int k)
	{
		z = k;
		if (panel.name == "Avatar")
		{
			EventController.instance.UpdateAvatarMoreInfo((int)z);
		}
		UpdateButton();
	}

	private void Start()
	{
		numOfButtons = panel.transform.childCount;
		distanceTwoButton = GetComponent<RectTransform>().rect.width / 2f;
	}

	private void Awake()
	{
		numOfButtons = panel.transform.childCount;
		distanceTwoButton = GetComponent<RectTransform>().rect.width / 2f;
		if (panel.name == "Multiplayer")
		{
			z = 1f;
			panel.anchoredPosition = new Vector2(z * -1f * distanceTwoButton, panel.anchoredPosition.y);
		}
	}

	public void OnEnable()
	{
		MoveToDefault();
	}

	public void OnScroll()
	{
		int num = 0;
		// Picks the last active child of the first grandchild group; each of that child's children
		// must carry a ScaleWithPositionParent.
		for (int i = 0; i < base.transform.GetChild(0).GetChild(0).childCount; i++)
		{
			if (base.transform.GetChild(0).GetChild(0).GetChild(i).gameObject.activeInHierarchy)
			{
				num = i;
			}
		}
		for (int j = 0; j < base.transform.GetChild(0).GetChild(0).GetChild(num).childCount; j++)
		{
			base.transform.GetChild(0).GetChild(0).GetChild(num).GetChild(j)
				.GetComponent<ScaleWithPositionParent>()
				.ForceUpdate();
		}
	}

	private void Update()
	{
		// Eases at 9 times deltaTime toward -z times distanceTwoButton and stops within 1 unit.
		if (!dragging && !(Mathf.Abs(panel.anchoredPosition.x + z * distanceTwoButton) < 1f))
		{
			panel.anchoredPosition = new Vector2(Mathf.Lerp(panel.anchoredPosition.x, z * -1f * distanceTwoButton, Time.deltaTime * 9f), panel.anchoredPosition.y);
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		float num = panel.anchoredPosition.x * -1f;
		// Finds the page nearest the current scroll: with a spacing of 200 and x at -330, 1.65
		// rounds to page 2.
		zNew = Mathf.RoundToInt(num / distanceTwoButton);
		if (!isMultiplayer)
		{
			zNew = Mathf.Clamp(zNew, 0f, EventController.instance.numberTournamentsOfWeek[GameManager.instance.gameData.week] - 1);
		}
		else
		{
			zNew = Mathf.Clamp(zNew, 0f, panel.transform.childCount - 1);
		}
		dragging = true;
		if (Mathf.Abs(maxAbs) < Mathf.Abs(eventData.delta.x))
		{
			maxAbs = eventData.delta.x;
		}
	}

	public void Next()
	{
		z += 1f;
		if (!isMultiplayer)
		{
			z = Mathf.Clamp(z, 0f, EventController.instance.numberTournamentsOfWeek[GameManager.instance.gameData.week] - 1);
		}
		else
		{
			z = Mathf.Clamp(z, 0f, panel.transform.childCount - 1);
		}
	}

	public void Previous()
	{
		z -= 1f;
		if (!isMultiplayer)
		{
			z = Mathf.Clamp(z, 0f, EventController.instance.numberTournamentsOfWeek[GameManager.instance.gameData.week] - 1);
		}
		else
		{
			z = Mathf.Clamp(z, 0f, panel.transform.childCount - 1);
		}
	}

	/// <summary>
	/// Plays |a-b|+1 swipe sounds 0.25 seconds apart, so even a drag that stays on one page plays
	/// one sound.
	/// </summary>
	private IEnumerator PlaySoundSwipe(int a, int b)
	{
		for (int i = 0; i <= Mathf.Abs(a - b); i++)
		{
			SoundController.instance.PlayCardSwipe();
			yield return new WaitForSeconds(0.25f);
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		// Receives zNew and z before z changes, so the sound count matches the pages moved.
		StartCoroutine(PlaySoundSwipe((int)zNew, (int)z));
		dragging = false;
		// If the drag ended nearer another page, z takes that page; otherwise the largest frame
		// delta decides a flick.
		if (zNew != z)
		{
			z = zNew;
		}
		else
		{
			// A delta over 30 units steps one page and over 100 steps two, forward for a leftward
			// drag; for example, maxAbs -120 from page 1 aims at page 3 before clamping.
			if (Mathf.Abs(maxAbs) > 30f)
			{
				if (maxAbs < 0f)
				{
					z += 1f;
				}
				else
				{
					z -= 1f;
				}
				if (Mathf.Abs(maxAbs) > 100f)
				{
					if (maxAbs < 0f)
					{
						z += 1f;
					}
					else
					{
						z -= 1f;
					}
				}
			}
			if (!isMultiplayer)
			{
				z = Mathf.Clamp(z, 0f, EventController.instance.numberTournamentsOfWeek[GameManager.instance.gameData.week] - 1);
			}
			else
			{
				z = Mathf.Clamp(z, 0f, panel.transform.childCount - 1);
			}
		}
		if (panel.name == "Avatar")
		{
			EventController.instance.UpdateAvatarMoreInfo((int)z);
		}
		maxAbs = 0f;
		UpdateButton();
	}
}
