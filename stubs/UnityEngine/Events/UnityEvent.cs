// Stand-in for UnityEngine.Events.UnityEvent (Unity engine, not available outside Unity).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Runtime listeners only; Unity also invokes inspector-set persistent calls.
        /// </summary>
        private readonly List<Action> _listeners = new List<Action>();

        public void AddListener(Action p_call) => _listeners.Add(p_call);

        public void RemoveListener(Action p_call) => _listeners.Remove(p_call);

        public void RemoveAllListeners() => _listeners.Clear();

        public void Invoke()
        {
            foreach (Action listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }
}
