/*
 * Sets up a dragged item and three collider targets at x 5, 10 and 15. The first target runs a
 * list of every kind of effect on ten prepared objects, and the other two run a fade by amount
 * while the item stays on them. The test first drags the item onto the two by-amount targets,
 * checking the alpha reached after a fixed number of frames and that a used item leaves its
 * holder. It then drags the item onto the first target and runs for a second. The final checks
 * cover scale, fades, enabling and disabling, animation, particles and sounds.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests : EngineTest
{
    /// <summary>
    /// Makes a root object with the given components and active state.
    /// </summary>
    static GameObject Obj(string name, bool active, params System.Type[] types)
    {
        GameObject go = Make(name, types);
        go.SetActive(active);
        return go;
    }

    static EffectParameters E(EffectsEnum type, GameObject go, bool on = false)
    {
        // A 0.1 s duration leaves the one-second run below ample time; on selects Pop for playing
        // a sound and Rake for stopping one.
        return new EffectParameters { effectType = type, gameObject = go, duration = 0.1f, boolValue = on, stringValue = "Spin", audioName = on ? AudioName.Pop : AudioName.Rake };
    }

    [Fact]
    public void EachEffectReachesItsEndStateWhenATargetRunsIt()
    {
        GameObject[] o = null;
        TargetConditionBase enter = null, stayIn = null, stayOut = null;
        ItemDrag item = null;
        EngineHost.OpenScene("Game", () =>
        {
            Make("SoundManager/Pop", typeof(AudioSource));
            Make("SoundManager/Rake", typeof(AudioSource));
            Make("SoundManager", typeof(SoundManager));
            item = Make<ItemDrag>("Root/Holder/Item");
            o = new[]
            {
                Obj("A", true), Obj("B", true), Obj("C", false, typeof(Image)), Obj("D", true, typeof(Image)),
                Obj("E", false), Obj("F", true), Obj("G", false), Obj("H", true, typeof(ParticleSystem)),
                Obj("I", true, typeof(ParticleSystem)), Obj("J", false, typeof(Image)),
            };
            Make("G/Body", typeof(Animator));
            enter = Make<TargetConditionBase>("Enter");
            stayIn = Make<TargetCondition_FinishAfterPeriodOfTime>("StayIn");
            stayOut = Make<TargetCondition_FinishAfterPeriodOfTime>("StayOut");
            Make("StayIn/Leaf", typeof(Image)).SetActive(false);
            Make("StayOut/Leaf", typeof(Image));
            int x = 0;
            foreach (TargetConditionBase t in new[] { enter, stayIn, stayOut })
            {
                // x += 5 places Enter at x 5, StayIn at x 10 and StayOut at x 15; each collider is
                // added to the item's targets.
                t.transform.position = new Vector3(x += 5, 0, 0);
                item.targets.Add(t.gameObject.AddComponent<BoxCollider2D>());
            }
        });
        // Start states are the opposite of each effect's end state: o[0] is scaled to zero for
        // ScaleIn, o[2] is half faded and inactive for FadeIn, and o[8] and the Rake sound already
        // play so they can be stopped.
        o[0].transform.localScale = Vector3.zero;
        o[2].GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
        o[8].GetComponent<ParticleSystem>().Play();
        Transform sound = SoundManager.Instance.transform;
        sound.Find("Rake").GetComponent<AudioSource>().Play();
        enter.effects.AddRange(new[]
        {
            E(EffectsEnum.ScaleIn, o[0]), E(EffectsEnum.ScaleOut, o[1]), E(EffectsEnum.FadeIn, o[2]), E(EffectsEnum.FadeIn, o[9]),
            E(EffectsEnum.FadeOut, o[3]), E(EffectsEnum.EnableObject, o[4]), E(EffectsEnum.DisableObject, o[5]),
            E(EffectsEnum.PlayAnimation, o[6]), E(EffectsEnum.PlayStopParticle, o[7], true),
            E(EffectsEnum.PlayStopParticle, o[8]), E(EffectsEnum.PlayStopSound, o[0], true), E(EffectsEnum.PlayStopSound, o[0]),
        });
        // By amount: one step a fixed step for periodOfTime (0.5 s = 25 steps) while the item stays in.
        foreach (var t in new[] { stayIn, stayOut })
        {
            t.effectTrigger = EEffectTriggerEnum.OnTriggerStay;
            ((TargetCondition_FinishAfterPeriodOfTime)t).periodOfTime = 0.5f;
            // Each by-amount target fades its own Leaf child: StayIn's leaf starts hidden and
            // StayOut's leaf starts visible.
            t.effects.Add(E(t == stayIn ? EffectsEnum.FadeInByAmount : EffectsEnum.FadeOutByAmount, t.gameObject));
            Vector2 p = t.transform.position;
            // Holds the item on the target for 30 frames, more than the 25 steps needed.
            EngineHost.Drag(item.gameObject, p, p, 30);
            // Exactly periodOfTime / step calls: shown, not yet hidden again.
            Assert.Equal(t == stayIn ? 1f : 0f, t.GetComponentInChildren<Image>().color.a, 3);
            // Used, the item stays out of its holder.
            Assert.Equal("Root", item.transform.parent.name);
        }

        // Dragging from the origin to x 5 in five frames ends on Enter, whose effects then get one
        // second to run.
        EngineHost.Drag(item.gameObject, Vector2.zero, new Vector2(5, 0), 5);
        EngineHost.Run(1);
        Assert.Equal(Vector3.one, o[0].transform.localScale);
        Assert.Equal(Vector3.zero, o[1].transform.localScale);
        Assert.True(o[2].activeSelf && o[9].activeSelf);
        // Alpha steps are not clamped: fully opaque and fully clear; each FadeIn entry fades its own object.
        Assert.True(o[2].GetComponent<Image>().color.a >= 1f && o[9].GetComponent<Image>().color.a >= 1f);
        Assert.True(o[3].GetComponent<Image>().color.a <= 0f);
        Assert.True(o[4].activeSelf && !o[5].activeSelf && o[6].activeSelf);
        Assert.True(Playing(o[6].GetComponentInChildren<Animator>(), "Spin"));
        Assert.True(o[7].GetComponent<ParticleSystem>().isPlaying);
        Assert.False(o[8].GetComponent<ParticleSystem>().isPlaying);
        Assert.True(sound.Find("Pop").GetComponent<AudioSource>().isPlaying);
        Assert.False(sound.Find("Rake").GetComponent<AudioSource>().isPlaying);
    }
}
