/*
 * Gives UI elements press feedback: a pointer press scales the RectTransform by Scal relative to
 * the scale captured in Start, and release restores that scale. Subclasses that override Start
 * must call base.Start, as UIMessage does.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
public class UI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [Range(0, 1)]
    public float Scal;

    [HideInInspector]
    public Vector3 LocalScal;

    [HideInInspector]
    public RectTransform rectTran;

    public virtual void Start()
    {
        rectTran = GetComponent<RectTransform>();
        LocalScal = rectTran.localScale;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // For example, with LocalScal (1,1,1) and Scal 0.9 each axis becomes 0.9; Scal 0 collapses
        // the element while it is pressed.
        rectTran.localScale = LocalScal * Scal;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        rectTran.localScale = LocalScal;
    }
}
