// Stands in for UnityEngine.ScriptableObject: a script object outside the scene.
using System;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.FillDefaults(o);
            PlayerLoop.CallMethod(o, "Awake", null, false);
            PlayerLoop.CallMethod(o, "OnEnable", null, false);
            return o;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(string className)
        {
            return CreateInstance(TypeFinder.Find(className));
        }
    }
}
