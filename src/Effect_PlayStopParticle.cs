/*
 * After the delay, plays the first ParticleSystem under the target when boolValue is true and
 * stops it when boolValue is false.
 */
using System.Collections;
using UnityEngine;

public class Effect_PlayStopParticle : MonoBehaviour, IEffectClass
{
    public void DoEffect(EffectParameters effectParameters = default)
    {
        // This check happens only at call time, and the system is looked up again after the delay.
        // If none is found, the call only logs.
        if(effectParameters.gameObject.GetComponentInChildren<ParticleSystem>() != null)
        {
            StopCoroutine("EffectCoroutine");
            StartCoroutine("EffectCoroutine", effectParameters);
        }
        else
        {
            Debug.Log("There is no ParticleSystem component on this object: " + effectParameters.gameObject);
        }
    }

    private IEnumerator EffectCoroutine(EffectParameters effectParameters)
    {
        yield return new WaitForSeconds(effectParameters.delay);
        if(effectParameters.boolValue)
        {
            effectParameters.gameObject.GetComponentInChildren<ParticleSystem>().Play();
        }
        else
        {
            effectParameters.gameObject.GetComponentInChildren<ParticleSystem>().Stop();
        }
    }
}
