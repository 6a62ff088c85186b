// Stand-in for UnityEngine.Material (Unity engine, not available outside Unity).
namespace UnityEngine
{
    public class Material : Object
    {
        public void SetColor(string p_name, Color p_value)
        {
        }

        public void SetInt(string p_name, int p_value)
        {
        }
    }
}
