/*
 * Builds the collection scene from a saved string of creature names and five recipe resources,
 * then checks the cards it lays out. The checks cover card order and names, golden frames and
 * animation for duplicates, locked cards with no portrait or description, and which card is in
 * focus. Open sets the globals and the saved collection before the scene opens, then runs eight
 * frames before returning. Front and ShowsFront read a card's front face and its ShowFront
 * animator flag. The tests then drag between cards, press back and play, and check how the
 * previous scene decides whether the play button shows.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CollectionTests : EngineTest
{
    // Saved: Fox, Owl twice (golden) and the monster Troll; Cat and the monster Ogre stay locked.
    static CollectionManager Open(string from, string last)
    {
        GlobalVariables.previousScene = from;
        GlobalVariables.lastCreatureUnlocked = last;
        PlayerPrefs.SetString("Collection", "Fox#Owl#OwlG#Troll");
        // Each recipe resource is named by the last part of its path; Cat and Ogre get recipes
        // although the saved string leaves them out.
        foreach (string path in new[] { "Creatures/Fox", "Creatures/Cat", "Creatures/Owl", "Monsters/Ogre", "Monsters/Troll" })
        {
            EngineHost.Resource("PotionRecipes/" + path, Recipe(path.Split('/')[1]));
        }
        CollectionManager m = null;
        EngineHost.OpenScene("11_Collection", () =>
        {
            GameObject scroll = Make("Canvas/Collection/Scroll", typeof(ScrollRect), typeof(ScrollRectSnapController));
            m = Make<CollectionManager>("Canvas/Collection");
            m.contentHolder = Make(scroll, "Content", typeof(RectTransform)).transform;
            scroll.GetComponent<ScrollRect>().content = (RectTransform)m.contentHolder;
            // Front expects each content child to hold the card as its first child, with the
            // card's parts under AnimationHolder/CardFrontHolder.
            m.scrollObjectPrefab = Prefab("Item", typeof(RectTransform));
            m.cardPrefab = Prefab("Card");
            Make(m.cardPrefab, "AnimationHolder", typeof(Animator));
            string front = "AnimationHolder/CardFrontHolder/";
            Make(m.cardPrefab, front + "Name", typeof(Text));
            Make(m.cardPrefab, front + "Description", typeof(Text));
            Make(m.cardPrefab, front + "CardFrame", typeof(Image));
            Make(m.cardPrefab, front + "PortraitBG", typeof(Image));
            Make(m.cardPrefab, front + "PortraitBG/Lock");
            Make(m.cardPrefab, front + "PrefabHolder");
            m.goldenCardFrame = EngineHost.Sprite("GoldenFrame");
            m.backButton = Make<Button>("Canvas/Back");
            m.playButton = Make("Canvas/Play", typeof(Button));
            m.playButton.GetComponent<Button>().onClick.AddListener(m.SelectCurrentCreature);
            Canvas();
        });
        // Runs eight frames before returning, so every test sees the scene after its start-up.
        EngineHost.Frames(8);
        return m;
    }

    static Transform Front(CollectionManager m, int card)
    {
        return m.contentHolder.GetChild(card).GetChild(0).Find("AnimationHolder/CardFrontHolder");
    }

    static bool ShowsFront(CollectionManager m, int card)
    {
        return m.contentHolder.GetChild(card).GetComponentInChildren<Animator>().GetBool("ShowFront");
    }

    [Fact]
    public void CardsFocusDragPlayAndBack()
    {
        CollectionManager m = Open("05_SpellSelection", "Owl");
        Transform content = m.contentHolder;
        var snap = m.GetComponentInChildren<ScrollRectSnapController>();
        // Creatures come before monsters and the locked Cat keeps its place, while the locked
        // monster Ogre gets no card; Owl has a second card for its golden copy.
        string[] names = { "Fox", "Cat", "Owl", "Owl", "Troll" };
        Assert.Equal(names.Length, content.childCount);
        for (int i = 0; i < names.Length; i++)
        {
            Assert.Equal(names[i], Front(m, i).Find("Name").GetComponent<Text>().text);
        }
        // Only the golden copy at index 3 gets goldenCardFrame and an enabled animator; the plain
        // Owl has no frame sprite and a disabled animator.
        Assert.Null(Front(m, 2).Find("CardFrame").GetComponent<Image>().sprite);
        Assert.Same(m.goldenCardFrame, Front(m, 3).Find("CardFrame").GetComponent<Image>().sprite);
        Assert.False(Front(m, 2).Find("PrefabHolder").GetComponentInChildren<Animator>().enabled);
        Assert.True(Front(m, 3).Find("PrefabHolder").GetComponentInChildren<Animator>().enabled);
        // The locked creature shows only its name.
        Assert.Equal(0, Front(m, 1).Find("PrefabHolder").childCount);
        Assert.True(Front(m, 1).Find("PortraitBG/Lock").gameObject.activeSelf);
        Assert.Equal("", Front(m, 1).Find("Description").GetComponent<Text>().text);

        // The golden copy of the last unlocked creature is in focus, at the centre with its front.
        Assert.Equal(3, snap.currentCharacter);
        Assert.True(ShowsFront(m, 3));
        Assert.False(ShowsFront(m, 2));
        Assert.True(m.playButton.activeSelf);

        // A 3.5-unit drag to the left moves focus one card right, to Troll, which then snaps to x
        // 0; with a monster in focus the play button hides.
        EngineHost.Drag(content.GetChild(3).gameObject, Vector2.zero, new Vector2(-3.5f, 0));
        EngineHost.Frame();
        Assert.Equal(4, snap.currentCharacter);
        Assert.Equal(0f, content.GetChild(4).position.x, 3);
        Assert.True(ShowsFront(m, 4));
        Assert.False(ShowsFront(m, 3));
        Assert.False(m.playButton.activeSelf);

        // An 18.5-unit drag to the right goes past the first card, and focus stops at index 0,
        // Fox, a creature, so play shows again.
        EngineHost.Drag(content.GetChild(4).gameObject, Vector2.zero, new Vector2(18.5f, 0));
        Assert.Equal(0, snap.currentCharacter);
        Assert.True(m.playButton.activeSelf);

        EngineHost.Click(m.backButton.gameObject);
        Assert.Equal("05_SpellSelection", GlobalVariables.sceneToLoad);
        // Play stores a copy of the focused recipe: its creature name matches, but it is not the
        // object that Resources.Load returns.
        EngineHost.Click(m.playButton);
        Assert.Equal("Fox", GlobalVariables.selectedPotionRecipe.creatureName);
        Assert.NotSame(Resources.Load("PotionRecipes/Creatures/Fox"), GlobalVariables.selectedPotionRecipe);
        Assert.Equal("06_PotionMaking", GlobalVariables.sceneToLoad);
    }

    [Fact]
    public void PlayButtonFollowsThePreviousScene()
    {
        // With no last creature the focus stays on the first card, a creature.
        Assert.False(Open("02_HomeScreen", "").playButton.activeSelf);
        // The same first creature card shows play when coming from potion making and hides it when
        // coming from the home screen.
        Assert.True(Open("06_PotionMaking", "").playButton.activeSelf);
    }
}
