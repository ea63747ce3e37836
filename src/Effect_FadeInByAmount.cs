/*
 * Advances a fade-in by one step per DoEffect call instead of over time. The first call caches the
 * target's images, activates them at zero alpha and fixes the step. Later calls reuse that cache,
 * whatever parameters they pass.
 */
using UnityEngine;
using UnityEngine.UI;

public class Effect_FadeInByAmount : MonoBehaviour, IEffectClass
{
    private Image[] tmpImages;
    private Color tmpColor;
    private TargetCondition_FinishAfterPeriodOfTime target;

    public void DoEffect(EffectParameters effectParameters = default)
    {
        if (tmpImages == null)
        {
            tmpImages = effectParameters.gameObject.GetComponentsInChildren<Image>(true);
            effectParameters.gameObject.SetActive(true);

            foreach (var image in tmpImages)
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
                image.gameObject.SetActive(true);
            }

            // Get the period of time character needs to move to new destination
            target = effectParameters.gameObject.GetComponent<TargetCondition_FinishAfterPeriodOfTime>();
            if(target != null)
            {
                // The step ties the fade to the movement period: a periodOfTime of 2 gives 0.01,
                // so 100 calls reach full opacity.
                tmpColor = new Color(0, 0, 0, 0.02f/target.periodOfTime);
            }
            else
            {
                tmpColor = new Color(0, 0, 0, effectParameters.normalizedValue);
            }
            Debug.Log("Nije vise null tmp images " + tmpColor);
        }


        // Once the first image is opaque, further calls do nothing.
        if(tmpImages[0].color.a < 1f)
        {
            foreach (var image in tmpImages)
            {
                image.color += tmpColor;
            }
        }
    }
}
