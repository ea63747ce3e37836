/*
 * After the delay, shrinks the target's scale by equal steps each fixed update until x is at most
 * 0.1, then sets it to zero.
 */
using System.Collections;
using UnityEngine;

public class Effect_ScaleOut : MonoBehaviour, IEffectClass
{
    private Vector3 scaleVector;

    public void DoEffect(EffectParameters effectParameters = default)
    {
        float factor = 1;
        
        if (effectParameters.duration != 0)
        {
            // With a duration of 0.2 the step is 0.1, so from scale one about nine steps reach
            // 0.1, followed by the snap to zero.
            factor = 0.02f / effectParameters.duration;
        }

        scaleVector = new Vector3(factor, factor, factor);

        StopCoroutine("EffectCoroutine");
        StartCoroutine("EffectCoroutine", effectParameters);
    }

    private IEnumerator EffectCoroutine(EffectParameters effectParameters)
    {
        yield return new WaitForSeconds(effectParameters.delay);
        
        while (effectParameters.gameObject.transform.localScale.x > 0.1f)
        {
                effectParameters.gameObject.transform.localScale -= scaleVector;
                yield return new WaitForFixedUpdate();
        }
        effectParameters.gameObject.transform.localScale = Vector3.zero;
    }
}
