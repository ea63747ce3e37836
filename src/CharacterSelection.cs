/*
 * Runs the character picker. Awake starts each entry's idle animation at a random point and
 * initializes the snap scroller. SelectCharacter stores the clicked entry's first child name as
 * the chosen character, moves that child into selectedCharacterHolder, plays the selection
 * animation and loads the dress-up scene seven seconds later.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterSelection : MonoBehaviour
{

    public GameObject scrollRectHolder;
    public Transform selectedCharacterHolder;
    Transform selectedCharacter;

    private void Awake()
    {
        // Svakom karakteru se animacija selekcije izvrsava nasumicno, tako da na pocetku svi ne idu sinhronizovano
        foreach (Transform child in scrollRectHolder.transform.GetChild(0))
        {
            child.GetChild(0).Find("AnimationHolder").GetComponent<Animator>().Play("CharacterSelectionIdle",0,Random.Range(0.0f, 1.0f));
        }
        scrollRectHolder.GetComponentInChildren<ScrollRectSnapController>().Initialize();
    }

    public void SelectCharacter()
    {
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            // The clicked button's first child is the character. Its name must match a prefab
            // under Resources/Characters, because DressUpLevelManager loads the prefab by this
            // name.
            selectedCharacter = EventSystem.current.currentSelectedGameObject.transform.GetChild(0);

            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.Play_SoundFX(AudioName.ButtonClick);
            }

            GlobalVariables.selectedCharacter = selectedCharacter.name;
            selectedCharacter.SetParent(selectedCharacterHolder);
            selectedCharacter.localPosition = Vector3.zero;
            
            scrollRectHolder.SetActive(false);

            selectedCharacter.GetComponentInParent<Animator>().Play("SelectCharacter");

            Debug.Log("SelectCharacter: " + GlobalVariables.selectedCharacter);

            // Invoke finds LoadNextScene by its string name, so that method must keep this exact
            // name.
            Invoke("LoadNextScene", 7f);
        }
    }

    void LoadNextScene()
    {
        GameObject.Find("Canvas").GetComponent<MenuManager>().LoadAdequateScene("04_DressUp");
    }
}
