/*
 * Tracks whether a pointer is held on this object and clears EventController2's isScroll flag when
 * a drag begins or ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//Mark iOnDragScrollView that derive from dragging interface to getOnDrag to ON;
public class IsOnDragScrollView : MonoBehaviour, IBeginDragHandler,IEndDragHandler,IDragHandler,IPointerUpHandler, IPointerDownHandler
{
    
    /// <summary>
    /// True from pointer down until pointer up or drag end, whether or not the pointer moves.
    /// </summary>
    public	bool onDrag = false;

    public	void	OnBeginDrag(PointerEventData eventData) {
        EventController2.instance.isScroll = false;
    }

    public	void	OnDrag(PointerEventData eventData) {

    }

    public	void	OnEndDrag(PointerEventData eventData) {
        this.onDrag = false;
        Debug.Log("Ondrag");
        // Both drag callbacks clear isScroll, and nothing here sets it true.
        EventController2.instance.isScroll = false;
    }

    public	void	OnPointerDown(PointerEventData eventData) {
        this.onDrag = true;

    }

    public	void	OnPointerUp(PointerEventData eventData) {
        this.onDrag = false;
    }

    void Start () {
       
    }
	
	// Update is called once per frame
	void Update () {

    }
}
