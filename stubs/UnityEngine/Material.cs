// Stand-in for UnityEngine.Material (Unity engine, not available outside Unity): keeps the shader properties set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, int> _ints = new Dictionary<string, int>();

        public void SetColor(string p_name, Color p_value) => _colors[p_name] = p_value;

        public Color GetColor(string p_name) => _colors.GetValueOrDefault(p_name);

        public void SetInt(string p_name, int p_value) => _ints[p_name] = p_value;

        public int GetInt(string p_name) => _ints.GetValueOrDefault(p_name);
    }
}
