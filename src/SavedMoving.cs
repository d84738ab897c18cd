/*
 * Tracks how far this rect has moved horizontally: Start places it half its width to the left and
 * clears deltaX, then each Update adds the x change since the previous frame.
 */
using UnityEngine;

public class SavedMoving : MonoBehaviour
{
	public Vector2 previvousPosition;

	public float deltaX;

	private void Awake()
	{
		previvousPosition = GetComponent<RectTransform>().anchoredPosition;
	}

	public void OnEnable()
	{
	}

	private void Start()
	{
		deltaX = 0f;
		GetComponent<RectTransform>().anchoredPosition = new Vector3(GetComponent<RectTransform>().rect.width / -2f, GetComponent<RectTransform>().anchoredPosition.y);
	}

	private void Update()
	{
		deltaX += GetComponent<RectTransform>().anchoredPosition.x - previvousPosition.x;
		previvousPosition = GetComponent<RectTransform>().anchoredPosition;
	}
}
