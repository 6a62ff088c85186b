// Stand-in for DG.Tweening.RotateMode (DOTween, not available outside Unity).
namespace DG.Tweening
{
    /// <summary>
    /// Only Fast here; DOTween also has FastBeyond360.
    /// </summary>
    public enum RotateMode
    {
        Fast
    }
}
