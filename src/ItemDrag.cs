using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// An item the player drags onto targets. While dragged, and once used, it is out of its holder
/// (a child of the holder's parent). For each target collider it tells the TargetConditionBase on
/// that object: ItemEnter on the move that brings it in, ItemRub on each later move inside,
/// ItemStay each fixed step inside, ItemExit when it leaves or the drag ends, and ItemDropped
/// when it is dropped inside.
/// </summary>
public class ItemDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Header("Targets")]
    public List<Collider2D> targets = new List<Collider2D>();
    [Tooltip("The item never goes above this transform's y")]
    public Transform topLimitTransform;

    [Header("Events")]
    public UnityEvent OnItemDone = new UnityEvent();

    private bool dragging;
    private Vector3 startPosition;
    private Transform startParent;
    private int startSiblingIndex;
    // The holder's parent, where the item stands while dragged and once used.
    private Transform dragParent;
    private List<TargetConditionBase> targetsInside = new List<TargetConditionBase>();

    public void OnBeginDrag(PointerEventData eventData)
    {
        startPosition = transform.position;
        startParent = transform.parent;
        startSiblingIndex = transform.GetSiblingIndex();

        if (dragParent == null && transform.parent != null)
        {
            dragParent = transform.parent.parent;
        }
        if (dragParent != null)
        {
            transform.SetParent(dragParent, true);
        }

        targetsInside.Clear();
        dragging = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!dragging)
        {
            return;
        }

        Camera cam = Camera.main;
        Vector3 position = cam != null ? cam.ScreenToWorldPoint(eventData.position) : (Vector3)eventData.position;
        position.z = transform.position.z;
        if (topLimitTransform != null && position.y > topLimitTransform.position.y)
        {
            position.y = topLimitTransform.position.y;
        }
        transform.position = position;

        UpdateTargets(true);
    }

    void FixedUpdate()
    {
        if (!dragging)
        {
            return;
        }

        foreach (TargetConditionBase target in targetsInside.ToArray())
        {
            if (target.ItemStay(this))
            {
                // The target finished with the item while it is still dragged: used, it stays out of its holder.
                dragging = false;
                ExitAllTargets();
                OnItemDone.Invoke();
                return;
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!dragging)
        {
            return;
        }
        dragging = false;

        UpdateTargets(false);

        bool done = false;
        foreach (TargetConditionBase target in targetsInside.ToArray())
        {
            if (target.ItemDropped(this))
            {
                done = true;
                break;
            }
        }
        ExitAllTargets();

        if (done)
        {
            // Used: it stays where it was dropped, out of its holder.
            OnItemDone.Invoke();
        }
        else
        {
            ReturnToStart();
        }
    }

    /// <summary>
    /// Compares each target collider with the item's position and tells the target when the item
    /// enters, moves inside (rub) or leaves.
    /// </summary>
    private void UpdateTargets(bool rub)
    {
        foreach (Collider2D targetCollider in targets)
        {
            if (targetCollider == null)
            {
                continue;
            }
            TargetConditionBase target = targetCollider.GetComponent<TargetConditionBase>();
            if (target == null)
            {
                continue;
            }

            bool inside = targetCollider.enabled && targetCollider.gameObject.activeInHierarchy
                && targetCollider.OverlapPoint(transform.position);
            bool wasInside = targetsInside.Contains(target);

            if (inside && !wasInside)
            {
                targetsInside.Add(target);
                target.ItemEnter(this);
            }
            else if (inside && rub)
            {
                target.ItemRub(this);
            }
            else if (!inside && wasInside)
            {
                targetsInside.Remove(target);
                target.ItemExit(this);
            }
        }
    }

    private void ExitAllTargets()
    {
        foreach (TargetConditionBase target in targetsInside.ToArray())
        {
            target.ItemExit(this);
        }
        targetsInside.Clear();
    }

    private void ReturnToStart()
    {
        transform.SetParent(startParent, true);
        transform.SetSiblingIndex(startSiblingIndex);
        transform.position = startPosition;
    }
}
