/*
 * Tests the Android bridge and the item buttons of the dress-up pop-ups. Each test builds objects
 * through EngineHost and then drives them with key presses, clicks and frames. It checks the
 * bridge by the ordered list of calls in EngineHost.ActivityCalls. It checks the items by which of
 * their children are active and by the saved PlayerPrefs keys.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = ItemState.StateOfItemEnum;

public class AndroidTests : EngineTest
{
    // An item button as the dress-up pop-ups hold it.
    static ItemState Item(string path, State state)
    {
        // The item is a Button with ItemImage and SelectedImage children, and a LockedHolder that
        // is itself a Button holding an animated Locked_Video. The ItemState is added only after
        // all of these children exist.
        ItemState item = null;
        EngineHost.Build(() =>
        {
            GameObject go = Make(path, typeof(Button));
            Make(go, "ItemImage");
            Make(go, "SelectedImage");
            Make(go, "LockedHolder/Locked_Video", typeof(Animator));
            Make(go, "LockedHolder", typeof(Button));
            item = go.AddComponent<ItemState>();
            item.stateOfItem = state;
        });
        return item;
    }

    /// <summary>
    /// Find gives null for a missing child, so a wrong path fails here with a
    /// NullReferenceException rather than returning false.
    /// </summary>
    static bool Shown(ItemState item, string child) => item.transform.Find(child).gameObject.activeSelf;

    [Fact]
    public void BridgeSendsGameStartReadsContactUsQuitsOnEscapeAndFinishes()
    {
        // The flag is set before Build so that the bridge finds it on start-up; the next assert
        // shows the bridge clears it.
        AndroidInterface.contactUsControl = true;
        EngineHost.Build(() => Make("AndroidInterface", typeof(AndroidInterface)));
        Assert.False(AndroidInterface.contactUsControl);
        EngineHost.KeyDown(KeyCode.Escape);
        EngineHost.Frame();
        AndroidInterface.Instance.GameFinish();
        // The order is start-up, then the contact-us read, then Escape on the frame, then the
        // explicit finish.
        Assert.Equal(new[] { "GameStart", "ContactUsControl", "Quit", "GameFinish" }, EngineHost.ActivityCalls);
    }

    [Fact]
    public void VideoItemUnlocksOnlyWhenTheAdIsPlayedAndIsRemembered()
    {
        EngineHost.Build(() => Make("AndroidInterface", typeof(AndroidInterface)));
        ItemState item = Item("Items/Hat3", State.Video);
        Assert.False(Shown(item, "ItemImage"));
        Assert.True(Shown(item, "LockedHolder") && Shown(item, "LockedHolder/Locked_Video"));
        EngineHost.Click(item.transform.Find("LockedHolder").gameObject);
        Assert.Equal("PlayAd", EngineHost.ActivityCalls.Last());
        Assert.False(PlayerPrefs.HasKey("Hat3"));

        AndroidInterface.Instance.OnAdPlayed();
        Assert.True(Playing(item.transform.Find("LockedHolder/Locked_Video").GetComponent<Animator>(), "UnlockItem"));
        Assert.True(PlayerPrefs.HasKey("Hat3"));
        // The item has the same name under another parent, and the saved key is "Hat3" without the
        // path, so this item comes up already unlocked.
        item = Item("Other/Hat3", State.Video);
        Assert.True(Shown(item, "ItemImage"));
        Assert.False(Shown(item, "LockedHolder"));
    }

    [Fact]
    public void NormalItemIsShownAndAClickHighlightsOnlyIt()
    {
        ItemState a = Item("Items/HatA", State.Normal), b = Item("Items/HatB", State.Normal);
        Assert.True(Shown(a, "ItemImage"));
        Assert.False(Shown(a, "LockedHolder"));
        EngineHost.Click(a.gameObject);
        Assert.True(Shown(a, "SelectedImage"));
        Assert.False(Shown(b, "SelectedImage"));
    }
}
