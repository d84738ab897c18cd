/*
 * Horizontal carousel of season pages that snaps to season z, from 1 up to the current season plus
 * one, with at most three pages built around it. Start builds pages z-1, z and z+1, each swipe
 * moves one season and builds the page beyond it, and each page removes itself once two seasons
 * away. A drag is locked to whichever axis its first movement favours, so vertical week scrolling
 * and season swiping do not mix.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollRectSnapSeasons : MonoBehaviour, IDragHandler, IEventSystemHandler, IEndDragHandler
{
	public RectTransform panel;

	public int numOfButtons;

	public int startButton;

	public float distanceTwoButton;

	public bool dragging;

	/// <summary>
	/// The season shown and snapped to; the panel's target x is -z times distanceTwoButton.
	/// </summary>
	public int z = 1;

	public int zNew;

	/// <summary>
	/// The signed horizontal drag delta of largest magnitude in the current gesture; its sign sets
	/// the swipe direction.
	/// </summary>
	private float maxAbs;

	public Text seasonText;

	public GameObject seasonPreabs;

	public bool isHorizontaling;

	public bool isVerticaling;

	public float originalX;

	public float originalY;

	private float speedHorizontal = 500f;

	public void OnDisable()
	{
		while (panel.childCount > 0)
		{
			Object.DestroyImmediate(panel.GetChild(0).gameObject);
		}
	}

	public void MoveToDefault()
	{
		// Seasons 0 and 1 both open on season 1, because index 0 is never built.
		if (GameManager.instance.gameData.season >= 2)
		{
			z = GameManager.instance.gameData.season;
		}
		else
		{
			z = 1;
		}
		Start();
		seasonText.text = "Season " + z;
		panel.anchoredPosition = new Vector2(z * -1 * distanceTwoButton, panel.anchoredPosition.y);
	}

	private void Start()
	{
		while (panel.childCount > 0)
		{
			Object.DestroyImmediate(panel.GetChild(0).gameObject);
		}
		panel.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(panel.transform.parent.parent.GetComponent<RectTransform>().rect.width * (float)(GameManager.instance.gameData.season + 3) * 2f, panel.transform.GetComponent<RectTransform>().sizeDelta.y);
		numOfButtons = panel.transform.childCount;
		distanceTwoButton = GetComponent<RectTransform>().rect.width;
		if (panel.childCount <= 0)
		{
			for (int i = 1; i <= 3; i++)
			{
				// Builds pages z-1, z and z+1 but skips index 0, so with z = 1 only pages 1 and 2
				// are made.
				if (z + i - 2 != 0)
				{
					// After parenting, the clone copies the prefab's offsets and scale so it
					// matches the prefab layout, then sits at x = index times distanceTwoButton.
					GameObject obj = Object.Instantiate(seasonPreabs, seasonPreabs.GetComponent<RectTransform>().anchoredPosition3D, seasonPreabs.transform.GetChild(0).GetComponent<RectTransform>().rotation);
					obj.GetComponent<RectTransform>().SetParent(panel.transform);
					obj.GetComponent<RectTransform>().offsetMin = seasonPreabs.GetComponent<RectTransform>().offsetMin;
					obj.GetComponent<RectTransform>().offsetMax = seasonPreabs.GetComponent<RectTransform>().offsetMax;
					obj.GetComponent<RectTransform>().localScale = seasonPreabs.GetComponent<RectTransform>().localScale;
					obj.GetComponent<RectTransform>().anchoredPosition = new Vector2((float)(z + i - 2) * distanceTwoButton, 0f);
					obj.GetComponent<ResizeWithParent>().nr = z + i - 2;
					obj.GetComponent<ResizeWithParent>().UpdateTheSeason();
				}
			}
		}
	}

	public void InstantiateMoreAt(int zz)
	{
		// Skips index 0 and anything past the current season plus one.
		if (zz <= GameManager.instance.gameData.season + 1 && zz != 0)
		{
			GameObject obj = Object.Instantiate(seasonPreabs, seasonPreabs.GetComponent<RectTransform>().anchoredPosition3D, seasonPreabs.transform.GetChild(0).GetComponent<RectTransform>().rotation);
			obj.GetComponent<RectTransform>().SetParent(panel.transform);
			obj.GetComponent<RectTransform>().offsetMin = seasonPreabs.GetComponent<RectTransform>().offsetMin;
			obj.GetComponent<RectTransform>().offsetMax = seasonPreabs.GetComponent<RectTransform>().offsetMax;
			obj.GetComponent<RectTransform>().localScale = seasonPreabs.GetComponent<RectTransform>().localScale;
			obj.GetComponent<RectTransform>().anchoredPosition = new Vector2((float)zz * distanceTwoButton, 0f);
			obj.GetComponent<ResizeWithParent>().nr = zz;
			obj.GetComponent<ResizeWithParent>().UpdateTheSeason();
		}
	}

	public void OnEnable()
	{
		MoveToDefault();
	}

	private void Update()
	{
		seasonText.text = "Season " + z;
		if (!dragging)
		{
			// Inertia is off while the panel is more than 50 units from the snap target, so
			// ScrollRect momentum does not fight the easing.
			if (Mathf.Abs(panel.anchoredPosition.x - (float)z * -1f * distanceTwoButton) > 50f)
			{
				panel.transform.parent.parent.GetComponent<ScrollRect>().inertia = false;
			}
			else
			{
				panel.transform.parent.parent.GetComponent<ScrollRect>().inertia = true;
			}
			// Eases at 5 times deltaTime toward -z times distanceTwoButton and stops within 1
			// unit.
			if (!(Mathf.Abs(panel.anchoredPosition.x - (float)z * -1f * distanceTwoButton) < 1f))
			{
				panel.anchoredPosition = new Vector2(Mathf.Lerp(panel.anchoredPosition.x, (float)z * -1f * distanceTwoButton, Time.deltaTime * 5f), panel.anchoredPosition.y);
			}
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		dragging = true;
		// The first drag event of a gesture picks the axis with the larger delta; the other
		// ScrollRect axis stays off until OnEndDrag.
		if (!isVerticaling && !isHorizontaling)
		{
			if (Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y))
			{
				originalY = panel.GetComponent<RectTransform>().anchoredPosition.y;
				isHorizontaling = true;
			}
			else
			{
				originalX = panel.GetComponent<RectTransform>().anchoredPosition.x;
				isVerticaling = true;
			}
		}
		if (isHorizontaling)
		{
			panel.transform.parent.parent.GetComponent<ScrollRect>().vertical = false;
		}
		if (isVerticaling)
		{
			panel.transform.parent.parent.GetComponent<ScrollRect>().horizontal = false;
		}
		if (Mathf.Abs(maxAbs) < Mathf.Abs(eventData.delta.x))
		{
			maxAbs = eventData.delta.x;
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		dragging = false;
		if (isHorizontaling)
		{
			// Each horizontal swipe moves exactly one season: a leftward drag (negative maxAbs)
			// goes forward, and anything else, including zero, goes back.
			if (maxAbs < 0f)
			{
				zNew = z + 1;
			}
			else
			{
				zNew = z - 1;
			}
			// zNew is clamped to 1..season+1. At the end of that range, for example z = 4 with
			// season 3, zNew stays 4 and the else branch requests page 3.
			zNew = Mathf.Clamp(zNew, 1, GameManager.instance.gameData.season + 1);
			if (zNew > z)
			{
				z = zNew;
				InstantiateMoreAt(z + 1);
			}
			else
			{
				z = zNew;
				InstantiateMoreAt(z - 1);
			}
		}
		isVerticaling = false;
		isHorizontaling = false;
		panel.transform.parent.parent.GetComponent<ScrollRect>().horizontal = true;
		panel.transform.parent.parent.GetComponent<ScrollRect>().vertical = true;
		maxAbs = 0f;
	}
}
