// Stand-in for UnityEngine.Animator (Unity engine, not available outside Unity): the played state is kept.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private string _state;

        [field: SerializeField] public Avatar avatar { get; set; }

        public void Play(string p_stateName) => _state = p_stateName;

        public void Rebind() => _state = null;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int p_layerIndex) => new AnimatorStateInfo(_state);
    }
}
