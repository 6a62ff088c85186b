/*
 * Names how numeric delegate results are combined; summing is the only option.
 */
namespace ElleLia.Helpers
{
    public enum MathDelegateOperation
    {
        SUM
    }
}
