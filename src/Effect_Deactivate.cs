/*
 * After effectParameters.delay seconds, deactivates effectParameters.gameObject; a new call
 * cancels a pending one and restarts the wait.
 */
using System.Collections;
using UnityEngine;

public class Effect_Deactivate : MonoBehaviour, IEffectClass
{
    public void DoEffect(EffectParameters effectParameters = default)
    {
        StopCoroutine("EffectCoroutine");
        StartCoroutine("EffectCoroutine", effectParameters);
    }

    private IEnumerator EffectCoroutine(EffectParameters effectParameters)
    {
        yield return new WaitForSeconds(effectParameters.delay);
        effectParameters.gameObject.SetActive(false);
    }
}
