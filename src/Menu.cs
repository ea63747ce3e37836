using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An animated panel whose open state is held in the Animator's IsOpen bool, so the Animator must
/// be on this same object.
/// </summary>
public class Menu : MonoBehaviour
{
    private Animator _animtor;

    public bool IsOpen
    {
        get => _animtor.GetBool("IsOpen"); set => _animtor.SetBool("IsOpen", value);
    }

    public void Awake()
    {
        _animtor = GetComponent<Animator>();
        var rectTransform = GetComponent<RectTransform>();
        // Zero offsets make the panel fill its anchors no matter how it was placed in the editor.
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
        GameObject.Find("Canvas").GetComponent<MenuManager>().ClosePopUpMenu(this.gameObject);
    }

}
