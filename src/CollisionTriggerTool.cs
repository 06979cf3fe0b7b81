using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A tool the player drags. While dragged, its tip is tested against the colliders; the first one
/// hit becomes currentCollider and raises the hover event. The scene wires the start, hover and end
/// events to the view's handlers.
/// </summary>
public class CollisionTriggerTool : MonoBehaviour
{
    [Serializable]
    public class ToolEvent : UnityEvent<CollisionTriggerTool> { }

    public UGUIDrag drager;
    public Collider2D[] colliders;
    // Shown while the tool is dragged, hidden otherwise.
    public Transform[] draggingTips;
    public Collider2D currentCollider;

    public ToolEvent onStartEvent = new ToolEvent();
    public ToolEvent onHoverEvent = new ToolEvent();
    public ToolEvent onEndEvent = new ToolEvent();

    void Start()
    {
        drager.OnBeginDragAction += OnToolBeginDrag;
        drager.OnDragAction += OnToolDrag;
        drager.OnEndDragAction += OnToolEndDrag;
    }

    public void SetDragEnable(bool enable)
    {
        drager.enabled = enable;
        if (!enable)
        {
            ShowDraggingTips(false);
        }
    }

    // The point tested against the colliders.
    protected Vector3 GetTipPosition()
    {
        return drager.dragTarget.position;
    }

    void OnToolBeginDrag(UGUIDrag drag, PointerEventData eventData)
    {
        if (!enabled)
        {
            return;
        }
        currentCollider = null;
        ShowDraggingTips(true);
        onStartEvent.Invoke(this);
    }

    protected virtual void OnToolDrag(UGUIDrag drag, PointerEventData eventData)
    {
        if (!enabled || colliders == null)
        {
            return;
        }
        Vector2 point = GetTipPosition();
        Collider2D hit = null;
        foreach (Collider2D col in colliders)
        {
            // An inactive collider, like the bangs' before bangs are worn, is never hit.
            if (col && col.OverlapPoint(point))
            {
                hit = col;
                break;
            }
        }
        // Hover is raised once on entering a collider, not on every drag step over it.
        if (hit != currentCollider)
        {
            currentCollider = hit;
            if (hit)
            {
                onHoverEvent.Invoke(this);
            }
        }
    }

    void OnToolEndDrag(UGUIDrag drag, PointerEventData eventData)
    {
        if (!enabled)
        {
            return;
        }
        ShowDraggingTips(false);
        onEndEvent.Invoke(this);
    }

    void ShowDraggingTips(bool show)
    {
        if (draggingTips == null)
        {
            return;
        }
        foreach (Transform t in draggingTips)
        {
            if (t)
            {
                t.gameObject.SetActive(show);
            }
        }
    }
}
