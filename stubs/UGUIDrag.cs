// Stands in for UGUIDrag, the outside drag toolkit's component: a working replacement.
// The drag target follows the pointer; on release, or when BackPosition is called, it tweens home.
// A drag begun on the way home stops that return, and home stays where the target last rested.
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Transform dragTarget;

    public Action<UGUIDrag, PointerEventData> OnBeginDragAction;
    public Action<UGUIDrag, PointerEventData> OnDragAction;
    public Action<UGUIDrag, PointerEventData> OnEndDragAction;
    public Action<UGUIDrag> OnTweenOverAction;

    // home: where the last drag from rest began
    private Vector3 m_beginPosition;

    void Awake()
    {
        if (dragTarget == null)
        {
            dragTarget = transform;
        }
    }

    void Start()
    {
        m_beginPosition = dragTarget.position;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!enabled)
        {
            return;
        }
        // Grabbed on its way home, the return stops and home stays where it was.
        if (dragTarget.DOKill() == 0)
        {
            m_beginPosition = dragTarget.position;
        }
        if (OnBeginDragAction != null)
        {
            OnBeginDragAction(this, eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!enabled)
        {
            return;
        }
        dragTarget.position = PointerToWorld(eventData.position);
        if (OnDragAction != null)
        {
            OnDragAction(this, eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!enabled)
        {
            return;
        }
        dragTarget.position = PointerToWorld(eventData.position);
        if (OnEndDragAction != null)
        {
            OnEndDragAction(this, eventData);
        }
        // Let go, the target goes home.
        BackPosition();
    }

    // Tweens the target back to where the drag began, then tells OnTweenOverAction.
    public void BackPosition()
    {
        dragTarget.DOMove(m_beginPosition, 0.3f).OnComplete(() =>
        {
            if (OnTweenOverAction != null)
            {
                OnTweenOverAction(this);
            }
        });
    }

    Vector3 PointerToWorld(Vector2 screenPos)
    {
        Vector3 world = new Vector3(screenPos.x, screenPos.y, 0);
        Camera cam = Camera.main;
        if (cam != null)
        {
            world = cam.ScreenToWorldPoint(world);
        }
        world.z = dragTarget.position.z;
        return world;
    }
}
