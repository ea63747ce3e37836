/*
 * Category tab button whose instances all share one static string event. A click raises the event
 * with the currently selected object's name. Each tab highlights and lowers itself when the name
 * matches its own, and dims and raises itself otherwise. The tab named "Wands" raises the event in
 * Start, so it starts selected.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectCategoryButton : Button {

    public static UnityEventString categorySelected = new UnityEventString();

	protected override void Awake() {            
        // The listener is added to a static event, so OnDestroy removes it again.
        categorySelected.AddListener(OnCategorySelected);
		onClick.AddListener(SelectCategory);
	}

    protected override void OnDestroy() {
        categorySelected.RemoveListener(OnCategorySelected);
        base.OnDestroy();
    }

    protected override void Start() {
        // Start runs after Awake, so tabs already awake at that point are subscribed and update
        // together.
        if (name == "Wands") {
            categorySelected.Invoke("Wands");
        }
    }

    void SelectCategory() {
        if (EventSystem.current.currentSelectedGameObject != null) {
            categorySelected.Invoke(EventSystem.current.currentSelectedGameObject.name);
        }
    }

    void OnCategorySelected(string categoryName) {
        if (categoryName == name) {
            GetComponent<Image>().color = new Color(1, 1, 1, 1);
            // The selected tab is opaque at y -20. The other tabs are partly transparent at y -50,
            // and only y changes.
            GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x, -20);
        } else {
            GetComponent<Image>().color = new Color(1, 1, 1, 0.7058824f);
            GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x, -50);
        }
    }
}
