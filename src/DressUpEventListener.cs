/*
 * Connects a DressUpEvent asset to a scene response. While the component is enabled it stays
 * registered with the asset. Each raise is forwarded as (category, item) to the handlers set in
 * the inspector and to those added through AddListener.
 */
using UnityEngine;
using UnityEngine.Events;

public class DressUpEventListener : MonoBehaviour
{
    [SerializeField]
    DressUpEvent dressUpEvent;

    [SerializeField]
    DressUpUnityEvent response = new DressUpUnityEvent();


    // Da se objekat lisneru uvek prijavi napustanjemm event-a
    private void OnEnable()
    {
        // dressUpEvent must be assigned in the inspector, since enabling registers with it
        // straight away.
        dressUpEvent.RegisterListener(this);
    }

    //Da se objekat lisneru uvek odjavi napustanjemm event-a
    private void OnDisable()
    {
        dressUpEvent.UnregisterListener(this);
    }

    public void OnEventRaised(string categoryName, Object item)
    {
        response.Invoke(categoryName, item);
    }

    public void AddListener(UnityAction<string, Object> unityAction)
    {
        // Logs the handler's method name each time one is added.
        Debug.Log("unityAction " + unityAction.Method.Name);
        response.AddListener(unityAction);
    }

    public void RemoveListener(UnityAction<string, Object> unityAction)
    {
        response.RemoveListener(unityAction);
    }

    public void RemoveAllListeners()
    {
        response.RemoveAllListeners();
    }
}

/// <summary>
/// Concrete serializable subclass, so the inspector can show and save the two-argument response.
/// </summary>
[System.Serializable]
public class DressUpUnityEvent : UnityEvent<string, Object>
{
}
