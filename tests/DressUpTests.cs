/*
 * Builds a girl prefab whose clothing parts start hidden, a button prefab, and four item pop-ups
 * that share one DressUpEvent. It opens the dress-up scene and clicks each category tab, then the
 * second item in that pop-up. The checks require that only the clicked tab's pop-up is open and
 * that the spawned character wears the chosen hat, cape pieces, wand and shoes. A fresh copy of
 * the girl opened in the potion-making scene must be dressed the same way. Dressed maps the
 * expected sprites onto the nine clothing parts and treats hidden parts as empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DressUpTests : EngineTest
{
    [Fact]
    public void TabsShowPopUpsAndItemsDressTheCharacterNowAndLater()
    {
        GameObject girl = Prefab("Girl", typeof(Character));
        Make(girl, "AnimationHolder", typeof(Animator));
        var c = girl.GetComponent<Character>();
        GameObject I(string path) => Make(girl, path, typeof(Image));
        Sprite S(string name) => EngineHost.Sprite(name);
        c.hat = I("Hat"); c.capeCollar = I("Collar"); c.capeSleeveR = I("SleeveR"); c.capeSleeveL = I("SleeveL");
        c.capeBackRight = I("BackR"); c.capeBackLeft = I("BackL"); c.shoeRight = I("ShoeR"); c.shoeLeft = I("ShoeL");
        Make(girl, "Wands/W0");
        c.wand = I("Wands/W1/Wand");
        // Only the Wands group and AnimationHolder start active, so the hat, cape and shoe parts
        // can show only once an item dresses them.
        foreach (Transform t in girl.transform) t.gameObject.SetActive(t.name == "Wands" || t.name == "AnimationHolder");
        // Registered under Characters/Girl, matching the name put into selectedCharacter on the
        // next line.
        EngineHost.Resource("Characters/Girl", girl);
        GlobalVariables.selectedCharacter = "Girl";

        GameObject button = Prefab("Button", typeof(Button), typeof(ItemState));
        Make(button, "ItemImage", typeof(Image));
        Make(button, "LockedHolder/Locked_Video/AnimationHolder/Item", typeof(Image));
        Make(button, "SelectedImage").SetActive(false);
        var cape = ScriptableObject.CreateInstance<CapeDataStructure>();
        cape.capeThumbnail = S("T"); cape.capeCollar = S("C");
        cape.capeSleeve = S("S"); cape.capeBack = S("B");
        var ev = ScriptableObject.CreateInstance<DressUpEvent>();
        string[] cats = { "Hats", "Capes", "Wands", "Shoes" };
        // picks are the second item of each category: sprites for hats, wands and shoes, and the
        // CapeDataStructure for capes; each first item is a sprite named after its category plus
        // 0.
        Object[] picks = { S("Hat1"), cape, S("Wand1"), S("Shoe1") };
        var pops = new PopUpSelectItem[4];
        EngineHost.OpenScene("04_DressUp", () =>
        {
            for (int i = 0; i < 4; i++)
            {
                Make("Canvas/Gameplay/Tabs/" + cats[i], typeof(RectTransform), typeof(Image), typeof(SelectCategoryButton));
                GameObject go = Make("Canvas/Gameplay/Categories/PopUpSelectItem_" + cats[i], typeof(RectTransform), typeof(Menu), typeof(Animator), typeof(PopUpSelectItem));
                var p = pops[i] = go.GetComponent<PopUpSelectItem>();
                p.contentHolder = Make(go, "AnimationHolder/Body/ContentHolder/ContentBg/ContentScrollHolder/Content", typeof(RectTransform), typeof(VerticalLayoutGroup)).transform;
                p.dataHolder = ScriptableObject.CreateInstance<DataHolder>();
                p.dataHolder.name = cats[i];
                p.dataHolder.items = new List<Item> { new Item { item = S(cats[i] + "0") }, new Item { item = picks[i] } };
                p.dressUpEvent = ev;
                p.buttonPrefab = button;
            }
            Canvas();
            var manager = Make("Manager", typeof(DressUpEventListener), typeof(DressUpLevelManager));
            Inspector(manager.GetComponent<DressUpEventListener>(), "dressUpEvent", ev);
            manager.GetComponent<DressUpLevelManager>().characterHolder = Make("CharacterHolder").transform;
        });
        EngineHost.Frame();

        var dressed = Object.FindObjectOfType<Character>();
        Assert.True(Playing(dressed.GetComponentInChildren<Animator>(), "CharacterIdle"));
        // Before any click the wand already shows the first wand item, and that item's button in
        // the wands pop-up is marked selected.
        Assert.Equal("Wands0", dressed.wand.GetComponent<Image>().sprite.name);
        Assert.True(pops[2].contentHolder.GetChild(0).Find("SelectedImage").gameObject.activeSelf);
        for (int i = 0; i < 4; i++)
        {
            EngineHost.Click(GameObject.Find("Canvas/Gameplay/Tabs/" + cats[i]));
            EngineHost.Frame();
            // Compares open states as sequences, so exactly the clicked category's pop-up must be
            // both active and open.
            Assert.Equal(cats.Select(k => k == cats[i]), pops.Select(p => p.gameObject.activeSelf && p.GetComponent<Menu>().IsOpen));
            EngineHost.Click(pops[i].contentHolder.GetChild(1).gameObject);
        }
        Dressed(dressed, picks);

        // A new copy of the girl in a different scene must show the same clothes as the one
        // dressed above.
        EngineHost.OpenScene("06_PotionMaking", () => Object.Instantiate(girl));
        Dressed(Object.FindObjectOfType<Character>(), picks);
    }

    static void Dressed(Character c, Object[] p)
    {
        var cape = (CapeDataStructure)p[1];
        // The cape fills four parts: the sleeve sprite goes on both sleeves and the back sprite on
        // both back pieces; the shoe sprite goes on both feet.
        Object[] expected = { p[0], cape.capeCollar, cape.capeSleeve, cape.capeSleeve, cape.capeBack, cape.capeBack, p[2], p[3], p[3] };
        GameObject[] parts = { c.hat, c.capeCollar, c.capeSleeveR, c.capeSleeveL, c.capeBackRight, c.capeBackLeft, c.wand, c.shoeRight, c.shoeLeft };
        // Inactive parts map to null, so any part left hidden fails the comparison.
        Assert.Equal(expected, parts.Select(g => g.activeInHierarchy ? g.GetComponent<Image>().sprite : null));
        // The other wand W0 must be hidden, leaving only the chosen wand visible.
        Assert.False(c.transform.Find("Wands/W0").gameObject.activeSelf);
    }
}
