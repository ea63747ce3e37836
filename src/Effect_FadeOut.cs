/*
 * Fades out every Image under the target from its current alpha. After the delay it lowers alpha
 * by one step each fixed update until the first image is transparent, and the objects stay active.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Effect_FadeOut : MonoBehaviour, IEffectClass
{
    private Image[] tmpImages;
    private Color tmpColor;

    public void DoEffect(EffectParameters effectParameters = default)
    {
        float factor = 1;
        
        if (effectParameters.duration != 0)
        {
            // A duration of 0.5 gives 0.04 per step, so 25 steps from full alpha; a zero duration
            // removes it in one step.
            factor = 0.02f / effectParameters.duration;
        }

        tmpImages = effectParameters.gameObject.GetComponentsInChildren<Image>(includeInactive: true);
        tmpColor = new Color(0, 0, 0, factor);

        StopCoroutine("EffectCoroutine");
        StartCoroutine("EffectCoroutine", effectParameters);
    }

 

    private IEnumerator EffectCoroutine(EffectParameters effectParameters)
    {
        yield return new WaitForSeconds(effectParameters.delay);
        while (tmpImages[0].color.a > 0)
        {
            foreach (var image in tmpImages)
            {
                image.color -= tmpColor;
            }
            yield return new WaitForFixedUpdate();
        }
    }
}
