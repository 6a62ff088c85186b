// Stand-in for UnityEngine.Behaviour (Unity engine, not available outside Unity).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                if (value)
                {
                    Host.Wake(this);
                }
                else
                {
                    Host.Sleep(this);
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }
}
