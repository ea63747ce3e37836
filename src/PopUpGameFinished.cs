/*
 * Fills the end-of-game pop-up and handles its three buttons. Initialize optionally replaces the
 * header text. It then shows each recipe task's sprite in the contentHolder grid: white when
 * completed, half grey and half transparent otherwise. Each button clears a different amount of
 * global state before loading the spell selection, home or collection scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpGameFinished : MonoBehaviour {

    public Color xColor;
    public Sprite xSprite;
    public Sprite checkSprite;
    public Transform contentHolder;

	public void Initialize(string title) {
        if (!string.IsNullOrEmpty(title))
            transform.Find("AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = title;
        if (GlobalVariables.selectedPotionRecipe != null) {
            for (int i = 0; i < GlobalVariables.selectedPotionRecipe.ingredients.Count; i++) {
                for (int j = 0; j < GlobalVariables.selectedPotionRecipe.ingredients[i].miniGameTasks.Count; j++) {
                    // Child i of contentHolder is ingredient i, and its child j is task j. The
                    // holder needs at least as many rows and slots as the recipe has.
                    contentHolder.GetChild(i).GetChild(j).GetComponent<Image>().sprite = (Sprite)GlobalVariables.selectedPotionRecipe.ingredients[i].miniGameTasks[j].taskItem;
                    if (GlobalVariables.selectedPotionRecipe.ingredients[i].miniGameTasks[j].completed) {
                        contentHolder.GetChild(i).GetChild(j).GetComponent<Image>().color = Color.white;
                    } else {
                        contentHolder.GetChild(i).GetChild(j).GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                    }
                }
            }
        } else
            Debug.Log("Game Finished Initialize, SelectedPotionRecipe je null!");
	}

    public void TryAgain() {
        // Only the recipe is dropped here. A lastMiniGamePlayed of -1 fails the >= 0 checks that
        // mean "a game was played".
        GlobalVariables.selectedPotionRecipe = null;
        GlobalVariables.lastMiniGamePlayed = -1;
        GameObject.Find("Canvas").GetComponent<MenuManager>().LoadAdequateScene("05_SpellSelection");
    }

    public void Home() {
        // Home resets every global, unlike the other two buttons.
        GlobalVariables.ResetGlobalVariables();
        GameObject.Find("Canvas").GetComponent<MenuManager>().LoadAdequateScene("02_HomeScreen");
    }

    public void MyCollection() {
        GlobalVariables.lastMiniGamePlayed = -1;
        GameObject.Find("Canvas").GetComponent<MenuManager>().LoadAdequateScene("11_Collection");
    }
}
