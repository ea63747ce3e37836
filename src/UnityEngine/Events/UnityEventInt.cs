/*
 * Non-generic UnityEvent subclasses for string, int, float, bool and GameObject arguments,
 * declared inside the UnityEngine.Events namespace.
 */
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEventString : UnityEvent<string>
    {

    }

    public class UnityEventInt : UnityEvent<int>
    {

    }

    public class UnityEventFloat : UnityEvent<float>
    {

    }

    public class UnityEventBool : UnityEvent<bool>
    {

    }

    public class UnityEventGameObject : UnityEvent<GameObject>
    {

    }
}
