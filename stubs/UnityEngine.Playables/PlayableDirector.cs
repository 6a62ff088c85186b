// Stand-in for UnityEngine.Playables.PlayableDirector (Unity engine, not available outside Unity).
namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        [SerializeField] private PlayableAsset _playableAsset;
        [SerializeField] private double _initialTime;

        public PlayableAsset playableAsset
        {
            get => _playableAsset;
            set => _playableAsset = value;
        }

        public double initialTime
        {
            get => _initialTime;
            set => _initialTime = value;
        }

        public double time { get; set; }

        public void Play(PlayableAsset p_asset)
        {
            _playableAsset = p_asset;
            time = _initialTime;
        }

        public void Stop()
        {
            time = _initialTime;
        }

        /// <summary>
        /// Does nothing here; Unity evaluates the timeline at the current time.
        /// </summary>
        public void Evaluate()
        {
        }

        public void DeferredEvaluate()
        {
        }
    }
}
