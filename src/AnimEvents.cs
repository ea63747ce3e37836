/*
 * Small actions on this object, its parent or its children. They load the loading scene, play or
 * stop sounds when a SoundManager exists, play named animator states, change item state, clear the
 * global pause flag, hide objects and raise a parent canvas's sort order.
 */
using System.Collections;
using UnityEngine;

public class AnimEvents : MonoBehaviour
{
    public void LoadScene()
    {
        Application.LoadLevel("LoadingScene");
    }

    public void PlaySound(AudioName audioName)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_SoundFX(audioName);
        }
    }
    
    public void StopSound(AudioName audioName)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Stop_Audio(audioName);
        }
    }

    public void PlayLogoAnimation(string animationName)
    {
        transform.Find("Logo").GetComponentInChildren<Animator>().Play(animationName);
    }

    public void UpdateState(ItemState.StateOfItemEnum newState)
	{
		GetComponentInParent<ItemState>().StateOfItem(newState);
	}

    public void Unpause()
    {
        GlobalVariables.paused = false;
    }

    public void LoadingTurnOffObject()
    {
        transform.parent.gameObject.SetActive(false);
    }

    public void SetOrderInLayer()
    {
        // A nested canvas ignores its sortingOrder unless overrideSorting is on, so that is set
        // first.
        transform.parent.GetComponent<Canvas>().overrideSorting = true;
        transform.parent.GetComponent<Canvas>().sortingOrder = 2;
    }

    public void DeactivateSelf()
    {
        gameObject.SetActive(false);
    }

    public void PlaySorceresAnimation()
    {
        // Stopping by name only works for coroutines started by name, so both calls use the
        // string, and a repeat call restarts the sequence.
        StopCoroutine("CharacterSelectedCoroutine");
        StartCoroutine("CharacterSelectedCoroutine");
    }

    private IEnumerator CharacterSelectedCoroutine() 
    {
        transform.Find("SorceressHolder/Sorceress/AnimationHolder").GetComponent<Animator>().SetTrigger("CastSpell");
        // The selected character's spell plays half a second after the sorceress's trigger.
        yield return new WaitForSeconds(0.5f);
        transform.Find("SelectedCharacterHolder").GetComponentInChildren<Animator>().Play("CharacterSelectionSpell");
    }  
}
