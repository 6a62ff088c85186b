// Stand-in for DG.Tweening.Tween (DOTween, not available outside Unity).
namespace DG.Tweening
{
    /// <summary>
    /// No Kill, Pause or loops here, unlike DOTween's Tween.
    /// </summary>
    public class Tween
    {
        public TweenCallback onComplete;

        private readonly float _duration;
        private float _elapsed;

        internal Tween(float p_duration)
        {
            _duration = p_duration;
        }

        internal bool Advance(float p_deltaTime)
        {
            _elapsed += p_deltaTime;
            if (_elapsed < _duration)
            {
                return false;
            }

            onComplete?.Invoke();
            return true;
        }
    }
}
