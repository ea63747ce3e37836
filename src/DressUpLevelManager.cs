/*
 * Sets up the dress-up scene. It instantiates the selected character prefab under characterHolder
 * and subscribes ChangeItem to the DressUpEventListener on the same object. ChangeItem routes each
 * item event by category name to the matching Character method. Start equips the first wand item
 * and marks its button as selected.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class DressUpLevelManager : MonoBehaviour
{
    public Transform characterHolder;

    GameObject character;

    void Awake()
    {
        character = Instantiate(Resources.Load("Characters/" + GlobalVariables.selectedCharacter) as GameObject, characterHolder);
        character.transform.localPosition = Vector3.zero;
        character.transform.localScale = Vector3.one;
        character.GetComponentInChildren<Animator>().Play("CharacterIdle");
        GetComponent<DressUpEventListener>().AddListener(ChangeItem);
    }

    IEnumerator Start()
    {
        GameObject popup = GameObject.Find("Canvas/Gameplay/Categories/PopUpSelectItem_Wands");
        // The first wand item and the first content entry are read only after this end-of-frame
        // wait, so the popup must have at least one item by then.
        yield return new WaitForEndOfFrame();
        ChangeItem("Wands", popup.GetComponent<PopUpSelectItem>().dataHolder.items[0].item);
        popup.transform.Find("AnimationHolder/Body/ContentHolder/ContentBg/ContentScrollHolder/Content").GetChild(0).Find("SelectedImage").gameObject.SetActive(true);
    }

    void ChangeItem(string categoryName, Object item)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(AudioName.AccessorieApply);
        }

        Debug.Log("ChangeItem " + categoryName + " " + item);
        // Category strings must match exactly. For example, "Hat" instead of "Hats" falls to
        // default and only logs, leaving the outfit unchanged, although the apply sound has
        // already played.
        switch (categoryName)
        {
            case "Hats":
                character.GetComponent<Character>().ChangeHat(item);
                break;
            case "Wands":
                character.GetComponent<Character>().ChangeWand(item);
                break;
            case "Shoes":
                character.GetComponent<Character>().ChangeShoes(item);
                break;
            case "Capes":
                character.GetComponent<Character>().ChangeCape(item);
                break;
            default:
                Debug.Log("Category not handeled: " + categoryName);
                break;
        }
    }

    void OnDestroy()
    {
        // Clears the shared pause flag when leaving the scene, so the next scene does not start
        // paused.
        GlobalVariables.paused = false;
        Debug.Log("Vratili smo paused na false");
    }
}
