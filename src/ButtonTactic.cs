/*
 * Lets a UI element be dragged by touch. The drag handlers only toggle onDrag, and Update eases
 * the transform toward the first touch with SmoothDamp over about 0.1 seconds, carrying the
 * velocity between frames in refVelocity.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class ButtonTactic : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IEndDragHandler, IPointerUpHandler, IDragHandler
{
	public bool onDrag;

	public Vector3 refVelocity;
	public Vector3 target;
	public void OnBeginDrag(PointerEventData eventData)
	{
		onDrag = true;
	}

	public void OnDrag(PointerEventData eventData)
	{
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		onDrag = false;

	}


	public void OnPointerDown(PointerEventData eventData)
	{

	}

	public void OnPointerUp(PointerEventData eventData)
	{

	}
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (Input.touches.Length > 0)
			if (onDrag)
			{
				transform.position = Vector3.SmoothDamp(transform.position, Input.touches[0].position, ref refVelocity, .1f);
			}
	}
}
