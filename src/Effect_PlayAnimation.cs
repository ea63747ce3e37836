/*
 * After the delay, activates the target and plays the animator state named by stringValue on the
 * target's first Animator in its children. Any exception, such as one from a missing Animator, is
 * logged and swallowed.
 */
using System.Collections;
using UnityEngine;

public class Effect_PlayAnimation : MonoBehaviour, IEffectClass
{
    public void DoEffect(EffectParameters effectParameters = default)
    {
        StopCoroutine("EffectCoroutine");
        StartCoroutine("EffectCoroutine", effectParameters);
    }

    private IEnumerator EffectCoroutine(EffectParameters effectParameters)
    {
        yield return new WaitForSeconds(effectParameters.delay);
        effectParameters.gameObject.SetActive(true);
        try
        {
            effectParameters.gameObject.GetComponentInChildren<Animator>().Play(effectParameters.stringValue);
        }
        catch(System.Exception e)
        {
            Debug.Log("Effect_PlayAnimation caught exeption: " + e.Message);
        }
    }
}
