using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Sits on a ScrollRect whose content holds the items. Item i stands at content local x =
/// i * spacing; the content is moved so that the item in focus stands at world x 0 (the centre).
/// When a drag ends the content snaps to the item nearest the centre. The ScrollRect's inertia
/// should be off, so that nothing moves the content after the snap.
/// </summary>
public class ScrollRectSnapController : MonoBehaviour, IEndDragHandler
{
    [Header("Focus")]
    [Tooltip("Index of the item in focus; set it before Initialize to start on another item")]
    public int currentCharacter;
    public UnityEventInt characterInFocus = new UnityEventInt();

    [Header("Layout")]
    [Tooltip("Distance between neighbouring items along x, in the content's local units")]
    public float spacing = 5f;

    private RectTransform content;
    private List<Transform> items = new List<Transform>();

    /// <summary>
    /// Takes the content's children as the items, lays them out, brings item currentCharacter to
    /// the centre and raises characterInFocus.
    /// </summary>
    public void Initialize()
    {
        content = GetComponent<ScrollRect>().content;
        items.Clear();
        for (int i = 0; i < content.childCount; i++)
        {
            Transform item = content.GetChild(i);
            item.localPosition = new Vector3(i * spacing, item.localPosition.y, item.localPosition.z);
            items.Add(item);
        }

        if (items.Count == 0)
        {
            return;
        }

        currentCharacter = Mathf.Clamp(currentCharacter, 0, items.Count - 1);
        CenterOn(currentCharacter);
        characterInFocus.Invoke(currentCharacter);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (items.Count == 0)
        {
            return;
        }

        int nearest = 0;
        for (int i = 1; i < items.Count; i++)
        {
            if (Mathf.Abs(items[i].position.x) < Mathf.Abs(items[nearest].position.x))
            {
                nearest = i;
            }
        }

        CenterOn(nearest);
        if (nearest != currentCharacter)
        {
            currentCharacter = nearest;
            characterInFocus.Invoke(currentCharacter);
        }
    }

    /// <summary>
    /// Moves the content along x so that the item stands at world x 0.
    /// </summary>
    private void CenterOn(int index)
    {
        Vector3 contentPosition = content.position;
        contentPosition.x -= items[index].position.x;
        content.position = contentPosition;
    }
}
