/*
 * Shared asset that passes a category name and a chosen item to every registered
 * DressUpEventListener, calling them in reverse registration order.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewDressUpEvent", menuName = "ScriptableObject Events/Dress Up Event")]
public class DressUpEvent : ScriptableObject
{
    //Prateca lista objekata listenera
    List<DressUpEventListener> listeners = new List<DressUpEventListener>();

    public void Rise(string categoryName, Object item)
    {
        // Iterating backwards lets a listener unregister itself during its call without the loop
        // skipping the next listener.
        for (int i = listeners.Count - 1; i >= 0; i--)
        {
            listeners[i].OnEventRaised(categoryName, item);
        }
    }

    public void RegisterListener(DressUpEventListener listener)
    {
        listeners.Add(listener);
    }

    public void UnregisterListener(DressUpEventListener listener)
    {
        listeners.Remove(listener);
    }
}
