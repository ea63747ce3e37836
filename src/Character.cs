/*
 * Applies dress-up choices to the character's UI images and copies each choice into
 * GlobalVariables.characterDressUpData, so a new instance can replay the saved outfit in Awake.
 * Each Change method takes an untyped Object, casts it to a Sprite or CapeDataStructure, sets the
 * sprites on the referenced parts and then shows those parts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Character : MonoBehaviour
{
    [Header("DressUp references")]
    public GameObject hat;
    [Space(10)]
    public GameObject capeCollar;
    public GameObject capeSleeveR;
    public GameObject capeSleeveL;
    public GameObject capeBackRight;
    public GameObject capeBackLeft;
    [Space(10)]
    public GameObject wand;
    [Space(10)]
    public GameObject shoeRight;
    public GameObject shoeLeft;

    void Awake()
    {
        LoadCharacterDressUpData();
    }

    /// <summary>
    /// The explicit cast means the caller must pass a Sprite; it is cast again when stored in the
    /// shared outfit data.
    /// </summary>
    public void ChangeHat(Object hatObj)
    {
        hat.GetComponent<Image>().sprite = (Sprite)hatObj;
        GlobalVariables.characterDressUpData.hat = (Sprite)hatObj;
        hat.SetActive(true);
    }

    /// <summary>
    /// One cape supplies three sprites: the sleeve and back sprites are shared by the left and
    /// right parts, so five images are set from three fields.
    /// </summary>
    public void ChangeCape(Object capeObj)
    {
        CapeDataStructure cape = (CapeDataStructure)capeObj;
        capeCollar.GetComponent<Image>().sprite = cape.capeCollar;
        capeSleeveR.GetComponent<Image>().sprite = cape.capeSleeve;
        capeSleeveL.GetComponent<Image>().sprite = cape.capeSleeve;
        capeBackRight.GetComponent<Image>().sprite = cape.capeBack;
        capeBackLeft.GetComponent<Image>().sprite = cape.capeBack;
        GlobalVariables.characterDressUpData.cape = cape;
        capeCollar.SetActive(true);
        capeSleeveR.SetActive(true);
        capeSleeveL.SetActive(true);
        capeBackRight.SetActive(true);
        capeBackLeft.SetActive(true);
    }

    public void ChangeWand(Object wandObj)
    {
        wand.GetComponent<Image>().sprite = (Sprite)wandObj;
        GlobalVariables.characterDressUpData.wand = (Sprite)wandObj;

        // Hides every child of the wand's grandparent, including the wand's own parent, then shows
        // only that parent again, so exactly one of those holders stays visible.
        foreach (Transform child in wand.transform.parent.parent)
        {
            child.gameObject.SetActive(false);
        }
        wand.transform.parent.gameObject.SetActive(true);
    }

    public void ChangeShoes(Object shoesObj)
    {
        shoeLeft.GetComponent<Image>().sprite = (Sprite)shoesObj;
        shoeRight.GetComponent<Image>().sprite = (Sprite)shoesObj;
        GlobalVariables.characterDressUpData.shoes = (Sprite)shoesObj;
        shoeLeft.SetActive(true);
        shoeRight.SetActive(true);
    }

    void LoadCharacterDressUpData()
    {
        // Replays only the slots that have a value. Each Change call writes the same value back
        // into the global field it was read from.
        if (GlobalVariables.characterDressUpData.hat != null)
        {
            ChangeHat(GlobalVariables.characterDressUpData.hat);
        }
        if (GlobalVariables.characterDressUpData.cape != null)
        {
            ChangeCape(GlobalVariables.characterDressUpData.cape);
        }
        if (GlobalVariables.characterDressUpData.wand != null)
        {
            ChangeWand(GlobalVariables.characterDressUpData.wand);
        }
        if (GlobalVariables.characterDressUpData.shoes != null)
        {
            ChangeShoes(GlobalVariables.characterDressUpData.shoes);
        }
    }
}
