/*
 * Checks three small components through time and position: AutoDestroy's delayed destroy,
 * CardFlipHelper's show and hide borders, and MarkParticleHandler's delayed particle limited by
 * two marker objects.
 */
using UnityEngine;
using Xunit;

public class SmallComponentsTests : EngineTest
{
    [Fact]
    public void AutoDestroyAndTheShowAndHideBorders()
    {
        // AutoDestroy reads delayTime in Awake, so it is set on the prefab.
        GameObject prefab = Prefab("Effect", typeof(AutoDestroy));
        prefab.GetComponent<AutoDestroy>().delayTime = 0.5f;
        // The clone is destroyed between 0.46 s and 0.52 s, which brackets the 0.5 s delay.
        GameObject effect = Object.Instantiate(prefab);
        EngineHost.Run(0.46f);
        Assert.True(effect != null);
        EngineHost.Run(0.06f);
        Assert.True(effect == null);

        // CardFlipHelper: shows inside |x| < 1, hides beyond |x| > 2, keeps its state between.
        GameObject card = Make("Card", typeof(CardFlipHelper));
        var flip = Make(card, "Flip", typeof(Animator)).GetComponent<Animator>();
        // Trace: 1.5 starts hidden, 0.5 shows, 1.5 stays shown, -2.5 hides, -1.5 stays hidden,
        // -0.5 shows, and 2.5 hides.
        float[] xs = { 1.5f, 0.5f, 1.5f, -2.5f, -1.5f, -0.5f, 2.5f };
        bool[] shown = { false, true, true, false, false, true, false };
        for (int i = 0; i < xs.Length; i++)
        {
            card.transform.position = new Vector3(xs[i], 0, 0);
            EngineHost.Frame();
            Assert.Equal(shown[i], flip.GetBool("ShowFront"));
        }

        // MarkParticleHandler: limits three levels up; the child hidden 2 s, then shown only between them.
        Make("Root/ParticleLeftLimit").transform.position = new Vector3(-1, 0, 0);
        Make("Root/ParticleRightLimit").transform.position = new Vector3(1, 0, 0);
        // Mark sits at Root/A/B, so three levels up is Root, which holds both limits.
        GameObject mark = Make("Root/A/B/Mark", typeof(MarkParticleHandler));
        GameObject particle = Make(mark, "Particle");
        // A handler with no child is itself deactivated.
        GameObject bare = Make("Root/A/B/Bare", typeof(MarkParticleHandler));
        EngineHost.Frame();
        Assert.False(particle.activeSelf);
        Assert.False(bare.activeSelf);
        EngineHost.Run(1.9f);
        Assert.False(particle.activeSelf);
        EngineHost.Run(0.12f);
        Assert.True(particle.activeSelf);
        // At x ±1.5 the mark is outside the limits at -1 and 1, so the particle hides, and at zero
        // it shows again.
        foreach (float x in new[] { 1.5f, -1.5f })
        {
            mark.transform.position = new Vector3(x, 0, 0);
            EngineHost.Frame();
            Assert.False(particle.activeSelf);
            mark.transform.position = Vector3.zero;
            EngineHost.Frame();
            Assert.True(particle.activeSelf);
        }
        Assert.True(mark.activeSelf);
    }
}
