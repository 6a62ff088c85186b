/*
 * Parameterless delegate returning a float, summed across members by the extension helpers.
 */
namespace ElleLia.Helpers
{
    public delegate float FloatDelegate();
}
