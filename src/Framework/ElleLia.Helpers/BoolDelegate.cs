/*
 * Predicate delegate types, with and without one argument, that the extension helpers combine.
 */
namespace ElleLia.Helpers
{
    public delegate bool BoolDelegate();

    public delegate bool BoolDelegate<T>(T p_arg);
}
