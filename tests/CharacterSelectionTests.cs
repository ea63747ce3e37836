/*
 * Builds the character-selection scene with two girls in a snapping scroll list. It checks that
 * startup plays the idle state on every girl and centres the first item although the list is moved
 * off centre. Clicking the second button must then record "Girl2", move that girl into the
 * selected holder, hide the list and, after a delay, ask for the dress-up scene behind the canvas
 * transition.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterSelectionTests : EngineTest
{
    [Fact]
    public void ClickedCharacterIsKeptAndDressUpFollows()
    {
        CharacterSelection selection = null;
        GameObject list = null;
        MenuManager menu = null;
        EngineHost.OpenScene("03_CharacterSelection", () =>
        {
            // The list stands off the centre: Initialize must still centre item 0.
            list = Make("Canvas/List", typeof(ScrollRect), typeof(ScrollRectSnapController));
            list.transform.localPosition = new Vector3(3, 0, 0);
            list.GetComponent<ScrollRect>().content = Make(list, "Content", typeof(RectTransform)).GetComponent<RectTransform>();
            selection = Make<CharacterSelection>("Canvas/Selection");
            selection.scrollRectHolder = list;
            selection.selectedCharacterHolder = Make("Canvas/Selected", typeof(Animator)).transform;
            foreach (string name in new[] { "Girl1", "Girl2" })
            {
                // Make reuses path parts that already exist, so the button made here by the longer
                // path is found again on the next line and gets its Button; content children end
                // up ordered Girl1Button, Girl2Button.
                Make(list, "Content/" + name + "Button/" + name + "/AnimationHolder", typeof(Animator));
                Make(list, "Content/" + name + "Button", typeof(Button)).GetComponent<Button>().onClick.AddListener(selection.SelectCharacter);
            }
            menu = Canvas();
        });
        Transform content = list.transform.GetChild(0);
        var snap = list.GetComponent<ScrollRectSnapController>();
        // The only animators under content are the two AnimationHolders, one per girl.
        foreach (Animator idle in content.GetComponentsInChildren<Animator>())
        {
            Assert.True(Playing(idle, "CharacterSelectionIdle"));
        }
        // Precision 3 compares to three decimal places: item 0 sits at world x 0 although the list
        // stands at x 3, and item 1 sits one spacing to its right.
        Assert.Equal(0f, content.GetChild(0).position.x, 3);
        Assert.Equal(snap.spacing, content.GetChild(1).position.x, 3);
        EngineHost.Frame();

        // Taken before the click because the girl is reparented to the selected holder, after
        // which she is no longer child 0 of her button.
        Transform girl = content.GetChild(1).GetChild(0);
        EngineHost.Click(content.GetChild(1).gameObject);
        Assert.Equal("Girl2", GlobalVariables.selectedCharacter);
        Assert.Same(selection.selectedCharacterHolder, girl.parent);
        Assert.Equal(Vector3.zero, girl.localPosition);
        Assert.False(list.activeSelf);
        Assert.True(Playing(selection.selectedCharacterHolder.GetComponent<Animator>(), "SelectCharacter"));

        // Together these runs check that the dress-up scene is requested after more than 6.9 and
        // at most 7.1 seconds from the click.
        EngineHost.Run(6.9f);
        Assert.NotEqual("04_DressUp", GlobalVariables.sceneToLoad);
        EngineHost.Run(0.2f);
        Assert.Equal("04_DressUp", GlobalVariables.sceneToLoad);
        Assert.True(Playing(TransitionOf(menu), "TransitionShow"));
    }
}
