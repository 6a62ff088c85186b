// Stand-in for UnityEngine.ScriptableObject (Unity engine, not available outside Unity).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type p_type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(p_type, true);
            Host.Call(instance, "Awake");
            Host.Call(instance, "OnEnable");
            return instance;
        }
    }
}
