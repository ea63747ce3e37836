/*
 * After the delay, plays or stops a sound effect through SoundManager: a true boolValue plays
 * audioName and false stops it. If no SoundManager instance exists at call time, the call only
 * logs and no coroutine starts.
 */
using System.Collections;
using UnityEngine;

public class Effect_PlayStopSound : MonoBehaviour, IEffectClass
{

    public void DoEffect(EffectParameters effectParameters = default)
    {
        Debug.Log("Effect_PlayStopSound trying to play sound: " + effectParameters.audioName + " " + effectParameters.boolValue.ToString());
        if(SoundManager.Instance != null)
        {
            StopCoroutine("EffectCoroutine");
            StartCoroutine("EffectCoroutine", effectParameters);
        }
        else
        {
            Debug.Log("SoundManager Instance is missing. Playing sound: " + effectParameters.audioName);
        }
    }

    private IEnumerator EffectCoroutine(EffectParameters effectParameters)
    {
        // SoundManager.Instance is read again after the wait, not kept from the call.
        yield return new WaitForSeconds(effectParameters.delay);
        if (effectParameters.boolValue)
        {
            SoundManager.Instance.Play_SoundFX(effectParameters.audioName);
        }
        else
        {
            SoundManager.Instance.Stop_Audio(effectParameters.audioName);
        }
    }
}
