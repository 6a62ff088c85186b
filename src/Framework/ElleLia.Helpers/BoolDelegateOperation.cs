/*
 * Chooses whether a multicast predicate's results are combined by AND or by OR.
 */
namespace ElleLia.Helpers
{
    public enum BoolDelegateOperation
    {
        And,
        Or
    }
}
