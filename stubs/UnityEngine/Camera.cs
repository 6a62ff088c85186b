// Stand-in for UnityEngine.Camera (Unity engine, not available outside Unity).
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => Host._objects.Where(p_object => p_object.activeInHierarchy && p_object.CompareTag("MainCamera"))
            .Select(p_object => p_object.GetComponent<Camera>()).FirstOrDefault(p_camera => p_camera != null && p_camera.enabled);
    }
}
