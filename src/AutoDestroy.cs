/*
 * Destroys its GameObject delayTime seconds after Awake; later changes to delayTime have no
 * effect.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float delayTime;

    private void Awake() 
    {
        Invoke("DestroySelf", delayTime);    
    }

    private void DestroySelf()
    {
        Destroy(gameObject);
    }
}
