/*
 * Moves an icon by a parallax offset read from a SavedMoving component two levels up. It also
 * stretches the line image just before it in sibling order to span from this icon to the icon two
 * places before. Siblings must run icon, line, icon, so the sibling index must be at least 2.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class TournamentIconMovingBackOfBackground : MonoBehaviour {
    public Vector3 previousPosition;
    public LinkedList<Vector3> previousPositions;
    RectTransform imageRectTransfom;
    float lineWidth = 1f;
    public Vector3 pointA;
    public Vector3 pointB;
    private Vector3 differenceVector;
    private int myPosition;
    private float acceleration = 1f;
    private Vector3 velocity;
    private Vector2 startPosition;
    void Start() {
        myPosition = transform.GetSiblingIndex();
        startPosition = GetComponent<RectTransform>().anchoredPosition;
        imageRectTransfom = transform.parent.GetChild(myPosition - 1).GetComponent<RectTransform>();
    }
    private void Update() {
        velocity = Vector3.zero;
        // velocity is reset each frame, so SmoothDamp eases toward the start position shifted left
        // by a quarter of deltaX with no carried speed.
        GetComponent<RectTransform>().anchoredPosition = Vector3.SmoothDamp(GetComponent<RectTransform>().anchoredPosition, startPosition - new Vector2(transform.parent.parent.GetComponent<SavedMoving>().deltaX / 4f, 0f), ref velocity, 0.1f);

        pointA = transform.parent.GetChild(myPosition).localPosition;
        pointB = transform.parent.GetChild(myPosition - 2).localPosition;
        differenceVector = pointB - pointA;
        imageRectTransfom.sizeDelta = new Vector2(differenceVector.magnitude, lineWidth);
        imageRectTransfom.pivot = new Vector2(0f, 0.5f);

        imageRectTransfom.localPosition = pointA;

        float angle = Mathf.Atan2(differenceVector.y, differenceVector.x) * Mathf.Rad2Deg;
        imageRectTransfom.localRotation = Quaternion.Euler(0, 0, angle);
    }
}
