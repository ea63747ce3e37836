// Stand-in for the Unity engine: UnityEvent and UnityAction. As in Unity, a listener whose target is a
// destroyed engine object is skipped.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Only runtime listeners are kept; Unity's persistent listeners set in the inspector do
        /// not exist in this stub.
        /// </summary>
        [NonSerialized] readonly List<Delegate> m_Calls = new List<Delegate>();

        protected void Add(Delegate call) { m_Calls.Add(call); }
        /// <summary>
        /// List.Remove drops only the first matching delegate, while Unity removes every
        /// registration of that target and method.
        /// </summary>
        protected void Remove(Delegate call) { m_Calls.Remove(call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }

        protected void Raise(params object[] args)
        {
            foreach (Delegate call in m_Calls.ToArray())
            {
                if (call.Target is Object o && o == null) continue;
                switch (call)
                {
                    case UnityAction a: a(); break;
                    default: call.DynamicInvoke(args); break;
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { Raise(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { Raise(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { Raise(arg0, arg1); }
    }
}
