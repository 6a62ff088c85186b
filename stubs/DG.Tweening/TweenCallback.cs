// Stand-in for DG.Tweening.TweenCallback (DOTween, not available outside Unity).
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
