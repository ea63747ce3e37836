/*
 * Connects a GameEvent asset to a scene UnityEvent. Enabling the component registers it with the
 * asset and disabling unregisters it. Each raise then runs the inspector-wired response together
 * with any handlers added in code.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameEventListener : MonoBehaviour
{
    [SerializeField]
    GameEvent gameEvent;

    [SerializeField]
    UnityEvent response = new UnityEvent();


    // Da se objekat lisneru uvek prijavi napustanjemm event-a
    private void OnEnable()
    {
        gameEvent.RegisterListener(this);
    }

    //Da se objekat lisneru uvek odjavi napustanjemm event-a
    private void OnDisable()
    {
        gameEvent.UnregisterListener(this);
    }

    public void OnEventRaised()
    {
        // Runs both the persistent handlers set in the inspector and those added at runtime.
        response.Invoke();
    }

    public void AddListener(UnityAction unityAction)
    {
        Debug.Log("unityAction " + unityAction.Method.Name);
        response.AddListener(unityAction);
    }

    public void RemoveListener(UnityAction unityAction)
    {
        response.RemoveListener(unityAction);
    }

    public void RemoveAllListeners()
    {
        // UnityEvent.RemoveAllListeners clears only the handlers added in code; the ones wired in
        // the inspector stay.
        response.RemoveAllListeners();
    }
}
