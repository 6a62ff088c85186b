// Stand-in for AK.Wwise.Event (Wwise Unity integration, not available outside Unity).
using System;
using UnityEngine;

namespace AK.Wwise
{
    [Serializable]
    public class Event
    {
        public void Post(GameObject p_gameObject)
        {
        }

        public void Stop(GameObject p_gameObject)
        {
        }
    }
}
