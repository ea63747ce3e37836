/*
 * After the delay, grows the target's scale by equal steps each fixed update until x reaches 0.9,
 * then snaps it to one.
 */
using System.Collections;
using UnityEngine;

public class Effect_ScaleIn : MonoBehaviour, IEffectClass
{
    private Vector3 scaleVector;

    public void DoEffect(EffectParameters effectParameters = default)
    {
        float factor = 1;
        
        if (effectParameters.duration != 0)
        {
            // A duration of 0.2 gives 0.1 per step, so from zero about nine steps pass before the
            // snap; a zero duration gives one step of 1.
            factor = 0.02f / effectParameters.duration;
        }

        scaleVector = new Vector3(factor, factor, factor);

        StopCoroutine("EffectCoroutine");
        StartCoroutine("EffectCoroutine", effectParameters);
    }

 

    private IEnumerator EffectCoroutine(EffectParameters effectParameters)
    {
        yield return new WaitForSeconds(effectParameters.delay);
        while (effectParameters.gameObject.transform.localScale.x < 0.9f)
        {
                effectParameters.gameObject.transform.localScale += scaleVector;
                yield return new WaitForFixedUpdate();
        }
        effectParameters.gameObject.transform.localScale = Vector3.one;
    }
}
