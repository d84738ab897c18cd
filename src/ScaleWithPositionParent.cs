/*
 * Shrinks and fades a carousel item by how far the scrolled parent is from the position that
 * centres this item.
 */
using UnityEngine;

public class ScaleWithPositionParent : MonoBehaviour
{
	public RectTransform parent;

	public RectTransform mine;

	private float distanceTwoButtons;

	private float perfectPosition;

	private float delta;

	private CanvasGroup cg;

	public bool isMultiplayer;

	private void Awake()
	{
	}

	private void Start()
	{
		float num = base.transform.parent.parent.parent.GetComponent<RectTransform>().rect.width / 2f;
		// Items are spaced half the great-grandparent's width apart and placed by sibling index
		// plus one.
		GetComponent<RectTransform>().anchoredPosition = new Vector2((float)(base.transform.GetSiblingIndex() + 1) * num, GetComponent<RectTransform>().anchoredPosition.y);
		if (!isMultiplayer)
		{
			parent = base.transform.parent.parent.GetComponent<RectTransform>();
		}
		else
		{
			parent = base.transform.parent.GetComponent<RectTransform>();
		}
		mine = GetComponent<RectTransform>();
		distanceTwoButtons = num;
		cg = GetComponent<CanvasGroup>();
		// This is the parent x at which this item is centred: 0 for the first item, minus one
		// spacing for the second.
		perfectPosition = (float)base.transform.GetSiblingIndex() * distanceTwoButtons * -1f;
		ForceUpdate();
	}

	public void ForceUpdate()
	{
	}

	public void Update()
	{
		delta = Mathf.Abs(parent.anchoredPosition.x - perfectPosition) / distanceTwoButtons;
		if (delta > 0.65f)
		{
			delta = 0.65f;
		}
		// Delta is capped at 0.65. For a delta of 0.3 the scale is (0.5, 0.9), and the alpha of
		// 0.7 is raised to the 0.8 floor.
		base.transform.localScale = new Vector3(1f - delta / 0.6f, 1f - delta / 3f, 1f);
		cg.alpha = 1f - delta;
		if (cg.alpha < 0.8)
		{
			cg.alpha = 0.8f;
		}
	}
}
