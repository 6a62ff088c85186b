/*
 * Empty database element type for item categories, with no members of its own.
 */
using ElleLia.Core.Architecture.Data;

namespace ElleLia.VF.Items.Data
{
    public class ItemCategory : DatabaseElementSO
    {
    }
}
