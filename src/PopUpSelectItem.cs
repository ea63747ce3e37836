/*
 * Builds a popup of item buttons from a DataHolder and opens or closes it when a category is
 * picked. In Awake it subscribes to the static category event and sizes the content panel to fit
 * every button. It then creates one button per item, with its sprites and lock state, and hides
 * itself. Clicking a button raises the DressUpEvent with the DataHolder's name as the category and
 * the item at the button's sibling index. The popup's own name carries its category after the
 * first underscore.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;

public class PopUpSelectItem : MonoBehaviour
{
    public DataHolder dataHolder;
    public Transform contentHolder;
    public DressUpEvent dressUpEvent;

    GameObject item;
    public float buttonHeight = 150f;
    UnityEvent itemSelected = new UnityEvent();

    public GameObject buttonPrefab;

    void Awake()
    {
        SelectCategoryButton.categorySelected.AddListener(OnCategorySelected);

        float contentLenght = 0f;
        VerticalLayoutGroup verticalLayoutGroup = contentHolder.GetComponent<VerticalLayoutGroup>();

        // Height covers the padding plus one button and one spacing gap per item; with top 10,
        // bottom 10, spacing 20, height 150 and 4 items it is 10+10+170*4 = 700.
        contentLenght = verticalLayoutGroup.padding.top + verticalLayoutGroup.padding.bottom + (buttonHeight + verticalLayoutGroup.spacing) * dataHolder.items.Count;

        contentHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(contentHolder.GetComponent<RectTransform>().sizeDelta.x, contentLenght);

        for (int i = 0; i < dataHolder.items.Count; i++)
        {
            item = Instantiate(buttonPrefab, contentHolder);
            // The name is the DataHolder's name plus the item's index, for example "Hats_0".
            item.name = dataHolder.name + "_" + i;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;

            // A Sprite item fills both images with the same sprite, while a cape uses its
            // thumbnail and its collar.
            if (dataHolder.items[i].item is Sprite)
            {
                item.transform.Find("ItemImage").GetComponent<Image>().sprite = (Sprite)dataHolder.items[i].item;
                item.transform.Find("LockedHolder/Locked_Video/AnimationHolder/Item").GetComponent<Image>().sprite = (Sprite)dataHolder.items[i].item;
            }
            else if (dataHolder.items[i].item is CapeDataStructure)
            {
                CapeDataStructure capeDataStructure = (CapeDataStructure)dataHolder.items[i].item;
                item.transform.Find("ItemImage").GetComponent<Image>().sprite = capeDataStructure.capeThumbnail;
                item.transform.Find("LockedHolder/Locked_Video/AnimationHolder/Item").GetComponent<Image>().sprite = capeDataStructure.capeCollar;
            }
            else
            {
                // Any other type keeps the prefab's images, but it still gets the click handler
                // and lock state below.
                Debug.Log("Tip nije hendlovan: " + dataHolder.items[i].item.GetType());
            }

            item.GetComponent<Button>().onClick.AddListener(ItemSelected);

            // Passes the item's lockedType to the button's ItemState.
            item.GetComponent<ItemState>().StateOfItem(dataHolder.items[i].lockedType);
        }
        // Starts hidden once built, until OnCategorySelected shows it.
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        SelectCategoryButton.categorySelected.RemoveListener(OnCategorySelected);
    }

    public void ItemSelected()
    {
        // The clicked button is read from the EventSystem's current selection, and nothing happens
        // when no object is selected.
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.Play_SoundFX(AudioName.ButtonClick);
            }

            if (dataHolder.items != null && dataHolder.items.Count > 0)
            {
                // A sibling index equals a list index only while contentHolder holds just these
                // buttons, in the order they were created.
                dressUpEvent.Rise(dataHolder.name, dataHolder.items[EventSystem.current.currentSelectedGameObject.transform.GetSiblingIndex()].item);
            }
        }
    }

    void OnCategorySelected(string categoryName)
    {
        // The name needs an underscore; for "PopUp_Hats" the second part after splitting on '_' is
        // "Hats".
        if (categoryName == name.Split('_')[1])
        {
            // MenuManager is looked up on the scene object named "Canvas".
            GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(gameObject);
        }
        else
        {
            // Only an open popup is closed, so popups that are already hidden ignore other
            // categories.
            if (gameObject.activeSelf)
            {
                GameObject.Find("Canvas").GetComponent<MenuManager>().ClosePopUpMenu(gameObject);
            }
        }
    }
}
