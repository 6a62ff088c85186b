/*
 * One-argument delegate returning an int, summed across members by the extension helpers.
 */
namespace ElleLia.Helpers
{
    public delegate int IntDelegate<T>(T p_arg);
}
