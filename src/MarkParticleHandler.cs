/*
 * Shows or hides the first child, a particle holder, depending on whether its x position lies
 * strictly between two limit markers found three levels up the hierarchy. Start finds the limits,
 * hides the holder and waits 2 seconds before letting Update switch it. LateUpdate deactivates the
 * whole object when there is no holder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MarkParticleHandler : MonoBehaviour 
{	

	Transform leftLimit;
	Transform rightLimit;

	Transform particleHolder;

	bool allowUpdate;

	IEnumerator Start()
	{	
		// Both limits are looked up by name on the great-grandparent, so this object must sit
		// exactly three levels below it.
		leftLimit =  gameObject.transform.parent.parent.parent.Find("ParticleLeftLimit");	
		rightLimit =  gameObject.transform.parent.parent.parent.Find("ParticleRightLimit");

		if(gameObject.transform.childCount > 0) 
		{
		    particleHolder = gameObject.transform.GetChild(0);

		    particleHolder.gameObject.SetActive(false);

		    yield return new WaitForSeconds(2.0f);

		    allowUpdate = true;
		}
		yield return null;
	}

	void Update () 
	{
		

		if(particleHolder != null && allowUpdate)
		{	
			if(particleHolder.gameObject.activeSelf)
			{
				// Both checks are strict, so a holder exactly on a limit keeps its current state:
				// an active one stays active and an inactive one stays hidden.
				if(particleHolder.position.x < leftLimit.position.x || particleHolder.position.x > rightLimit.position.x )
				{		
					particleHolder.gameObject.SetActive(false);				
				}
			}
			else
			{		
				if(particleHolder.position.x > leftLimit.position.x && particleHolder.position.x < rightLimit.position.x)
				{		
					particleHolder.gameObject.SetActive(true);				
				}		
			}
		}
	}

	void LateUpdate()
	{
		if(particleHolder == null)
		{
			gameObject.SetActive(false);
		}
	}

	
}
