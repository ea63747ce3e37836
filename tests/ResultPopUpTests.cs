/*
 * Checks the result pop-up of potion making. PopUp builds it with a header and eight images, two
 * under each of four holders. The first test checks Initialize's header and greyed images, then
 * the global state each button leaves. The second opens the scene with a result already stored and
 * checks that the matching creature or monster is shown and the pop-up reopens.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultPopUpTests : EngineTest
{
    [Fact]
    public void InitializeGreysUnfinishedTasksAndButtonsSetStateAndScene()
    {
        // The 2 matches the eight images, two per ingredient, and the comparison below needs one
        // image for each task.
        PotionRecipe recipe = Recipe("Fox", 2);
        recipe.ingredients[1].miniGameTasks[0].completed = true;
        recipe.ingredients[3].miniGameTasks[1].completed = true;
        GlobalVariables.selectedPotionRecipe = recipe;
        PopUpGameFinished p = null;
        EngineHost.OpenScene("06_PotionMaking", () => p = PopUp());
        p.Initialize("Oops!");
        Assert.Equal("Oops!", Header(p));
        var images = p.contentHolder.GetComponentsInChildren<Image>();
        var tasks = recipe.ingredients.SelectMany(x => x.miniGameTasks).ToArray();
        // The images in holder order match the tasks flattened ingredient by ingredient; a
        // completed task stays white, and an open one gets grey at half alpha.
        Assert.Equal(tasks.Select(t => t.taskItem), images.Select(i => i.sprite));
        Assert.Equal(tasks.Select(t => t.completed ? Color.white : new Color(0.5f, 0.5f, 0.5f, 0.5f)), images.Select(i => i.color));

        GlobalVariables.selectedCharacter = "Girl";
        GlobalVariables.lastMiniGamePlayed = 2;
        GlobalVariables.lastCreatureUnlocked = "Fox";
        // MyCollection clears only the mini-game index, TryAgain also clears the recipe but keeps
        // the character, and Home clears the character and the creature.
        p.MyCollection();
        Assert.Equal((-1, "Fox", "11_Collection"), (GlobalVariables.lastMiniGamePlayed, GlobalVariables.lastCreatureUnlocked, GlobalVariables.sceneToLoad));
        GlobalVariables.lastMiniGamePlayed = 2;
        p.TryAgain();
        Assert.Null(GlobalVariables.selectedPotionRecipe);
        Assert.Equal(("Girl", -1, "05_SpellSelection"), (GlobalVariables.selectedCharacter, GlobalVariables.lastMiniGamePlayed, GlobalVariables.sceneToLoad));
        p.Home();
        Assert.Null(GlobalVariables.selectedCharacter);
        Assert.Equal(("", "02_HomeScreen"), (GlobalVariables.lastCreatureUnlocked, GlobalVariables.sceneToLoad));
    }

    [Fact]
    public void BackFromCollectionShowsTheStoredCreatureOrMonster()
    {
        GlobalVariables.selectedPotionRecipe = Recipe("CreatureFox");
        EngineHost.Resource("PotionRecipes/Monsters/Monster_2", Recipe("Monster_2"));
        string[] parts = { "CharacterHolder", "Creatures", "Monsters", "Cauldron" };
        // Each case is a stored name, the object shown, the header, and the index in parts of the
        // one holder left active; the stored "Monster_2G" shows Monster_2.
        foreach (var (saved, shown, header, holder) in new[] { ("CreatureFox", "CreatureFox", "Congratulations!", 1), ("Monster_2G", "Monster_2", "Oops!", 2) })
        {
            GlobalVariables.lastCreatureUnlocked = saved;
            PopUpGameFinished p = null;
            PotionMakingManager m = null;
            Transform g = null;
            EngineHost.OpenScene("06_PotionMaking", () =>
            {
                Make("Canvas/MenuButtonsHolder");
                p = PopUp();
                m = Make<PotionMakingManager>("PotionMaking");
                // Before the scene starts only CharacterHolder and Cauldron are active.
                foreach (string part in parts) Make("Gameplay/" + part).SetActive(part == "CharacterHolder" || part == "Cauldron");
                m.gameplayAnimator = Make<Animator>("Gameplay");
                g = m.gameplayAnimator.transform;
                m.creaturesHolder = g.GetChild(1);
                m.monstersHolder = g.GetChild(2);
                m.miniGamesButtonsHolder = Make("Canvas/MiniGames/Buttons").transform;
            });
            // GameObject.Find finds only active objects, so the menu buttons and mini-games are no
            // longer active in the scene.
            Assert.Null(GameObject.Find("Canvas/MenuButtonsHolder"));
            Assert.Null(GameObject.Find("Canvas/MiniGames"));
            Assert.False(m.gameplayAnimator.enabled);
            Assert.Equal(parts.Select((x, i) => i == holder), g.Cast<Transform>().Select(t => t.gameObject.activeSelf));
            Assert.Equal(shown, g.GetChild(holder).GetChild(0).name);
            // The pop-up reopens between 0.48 s and the next frame.
            EngineHost.Run(0.48f);
            Assert.False(p.GetComponent<Menu>().IsOpen);
            EngineHost.Frame();
            Assert.True(p.GetComponent<Menu>().IsOpen);
            Assert.Equal(header, Header(p));
        }
    }

    static PopUpGameFinished PopUp()
    {
        GameObject go = Make("Canvas/PopUps/PopUpGameFinished", typeof(RectTransform), typeof(Menu), typeof(Animator), typeof(PopUpGameFinished));
        Make(go, "AnimationHolder/Body/HeaderHolder/TextHeader", typeof(Text));
        var p = go.GetComponent<PopUpGameFinished>();
        p.contentHolder = Make(go, "Content").transform;
        // i / 2 picks the holder and i % 2 the task, so i = 5 gives I2/T1.
        for (int i = 0; i < 8; i++) Make(go, "Content/I" + i / 2 + "/T" + i % 2, typeof(Image));
        Canvas();
        return p;
    }

    static string Header(PopUpGameFinished p)
    {
        return p.transform.Find("AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text;
    }
}
