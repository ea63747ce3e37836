/*
 * Lowers the alpha of the target's Images by one step per DoEffect call; the image list and the
 * step are fixed on the first call and reused after that.
 */
using UnityEngine;
using UnityEngine.UI;

public class Effect_FadeOutByAmount : MonoBehaviour, IEffectClass
{
    private Image[] tmpImages;
    private Color tmpColor;
    private TargetCondition_FinishAfterPeriodOfTime target;

    public void DoEffect(EffectParameters effectParameters = default)
    {
        if (tmpImages == null)
        {
            tmpImages = effectParameters.gameObject.GetComponentsInChildren<Image>(true);

            // Get the period of time character needs to move to new destination
            target = effectParameters.gameObject.GetComponent<TargetCondition_FinishAfterPeriodOfTime>();
            if(target != null)
            {
                // With a periodOfTime of 2 the step is 0.01, so 100 calls take a fully opaque
                // image to zero.
                tmpColor = new Color(0, 0, 0, 0.02f/target.periodOfTime);
            }
            else
            {
                tmpColor = new Color(0, 0, 0, effectParameters.normalizedValue);
            }
        }

        if(tmpImages[0].color.a > 0)
        {
            foreach (var image in tmpImages)
            {
                image.color -= tmpColor;
            }
        }
        else
        {
            // Every call after alpha reaches zero deactivates the image objects instead of fading
            // them.
            foreach (var image in tmpImages)
            {
                image.gameObject.SetActive(false);
            }
        }
    }
}
