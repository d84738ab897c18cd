/*
 * Smoothly scrolls panel vertically until its child number z sits at an offset worked out from the
 * surrounding rects. RollTo starts the motion, and Update eases toward the target each frame until
 * it is within 5 units.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RollToTarget : MonoBehaviour, IDragHandler, IEventSystemHandler
{
	public bool roll;

	public GameObject panel;

	public int z;

	private void Start()
	{
	}

	public void RollTo(int i)
	{
		z = i;
		roll = true;
	}

	private void Update()
	{
		if (!roll)
		{
			return;
		}
		float height = panel.transform.parent.parent.parent.GetComponent<RectTransform>().rect.height;
		float num = height / 2f - (height - panel.transform.parent.parent.GetComponent<RectTransform>().rect.height);
		// The target is the child's depth minus that offset, clamped to the scroll range from 0 to
		// the panel height minus the viewport height.
		float num2 = panel.transform.GetChild(z).GetComponent<RectTransform>().anchoredPosition.y * -1f - num;
		num2 = Mathf.Clamp(num2, 0f, panel.transform.GetComponent<RectTransform>().rect.height - panel.transform.parent.parent.GetComponent<RectTransform>().rect.height);
		panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x, Mathf.Lerp(GetComponent<RectTransform>().anchoredPosition.y, num2, 3f * Time.deltaTime));
		if (Mathf.Abs(GetComponent<RectTransform>().anchoredPosition.y - num2) < 5f)
		{
			roll = false;
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
	}
}
