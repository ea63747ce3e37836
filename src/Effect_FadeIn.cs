/*
 * Fades in every Image under the target. It makes them transparent and active at once, waits for
 * the delay, then raises their alpha by one step each fixed update until the first image is
 * opaque.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Effect_FadeIn : MonoBehaviour, IEffectClass
{
    private Image[] tmpImages;
    private Color tmpColor;

    public void DoEffect(EffectParameters effectParameters = default)
    {
        float factor = 1;

        if (effectParameters.duration != 0)
        {
            // This is the alpha step per fixed update: a duration of 0.5 gives 0.04, so 25 steps
            // take alpha from 0 to 1. A zero duration means one full step.
            factor = 0.02f / effectParameters.duration;
        }

        tmpImages = effectParameters.gameObject.GetComponentsInChildren<Image>(includeInactive: true);

        tmpColor = new Color(0, 0, 0, factor);
        
        StopCoroutine("EffectCoroutine");
        StartCoroutine("EffectCoroutine", effectParameters);
    }

    private IEnumerator EffectCoroutine(EffectParameters effectParameters)
    {
        foreach (var image in tmpImages)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
            image.gameObject.SetActive(true);
            image.enabled = true;
        }

        yield return new WaitForSeconds(effectParameters.delay);
        // All images start at 0 and move together, so checking the first one is enough.
        while (tmpImages[0].color.a < 1f)
        {
            foreach (var image in tmpImages)
            {
                image.color += tmpColor;
            }
            yield return new WaitForFixedUpdate();
        }
    }
}
