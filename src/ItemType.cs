using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The mini-game an ingredient item comes from. Picking the item up (the begin drag that its
/// ItemDrag also receives) makes its type the currentItemType, which PotionMakingManager reads
/// when the cauldron is done.
/// </summary>
public class ItemType : MonoBehaviour, IBeginDragHandler
{
    public MiniGamesEnum type;

    public static MiniGamesEnum currentItemType;

    public void OnBeginDrag(PointerEventData eventData)
    {
        currentItemType = type;
    }
}
