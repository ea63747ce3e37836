/*
 * Parameterless event asset: GameEventListeners register and unregister themselves, and raising
 * calls each one in reverse registration order.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewGameEvent", menuName = "ScriptableObject Events/Game Event")]
public class GameEvent : ScriptableObject
{
    //Prateca lista objekata listenera
    List<GameEventListener> listeners = new List<GameEventListener>();

    public void Rise()
    {
        // Going backwards keeps the loop correct if a listener removes itself while it is being
        // called.
        for (int i = listeners.Count - 1; i >= 0; i--)
        {
            listeners[i].OnEventRaised();
        }
    }

    public void RegisterListener(GameEventListener listener)
    {
        listeners.Add(listener);
    }

    public void UnregisterListener(GameEventListener listener)
    {
        listeners.Remove(listener);
    }
}
