/*
 * Wraps a UI panel whose open state lives in the Animator bool "IsOpen". Awake caches the Animator
 * and zeroes the RectTransform offsets so the panel fills its anchors, and ClosePopUpButton hands
 * closing to the MenuManager on "Canvas".
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    private Animator _animator;

    /// <summary>
    /// Reads and writes the Animator directly, so it works only after Awake has cached the
    /// Animator.
    /// </summary>
    public bool IsOpen
    {
        get => _animator.GetBool("IsOpen"); set => _animator.SetBool("IsOpen", value);
    }

    public void Awake()
    {
        _animator = GetComponent<Animator>();
        var rectTransform = GetComponent<RectTransform>();
        var offset = new Vector2 (0f, 0f);
        rectTransform.offsetMin = offset;
        rectTransform.offsetMax = offset;
    }

    public void ResetObject()
    {
        this.gameObject.SetActive(false);
    }

    public void DisableObject(string gameObjectName)
    {
        GameObject go = GameObject.Find(gameObjectName);
        if(go != null && go.activeSelf)
        {
            go.SetActive(false);
        }
    }

    public void ClosePopUpButton()
    {
        GameObject.Find("Canvas").GetComponent<MenuManager>().ButtonClickSound();
        // The MenuManager plays the click sound, unpauses and animates this panel out before
        // deactivating it.
        GameObject.Find("Canvas").GetComponent<MenuManager>().ClosePopUpMenu(this.gameObject);
    }

}
