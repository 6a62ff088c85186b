/*
 * Lists the rack layouts a warehouse site can use.
 */
namespace ElleLia.VF.Settlement.Logic
{
    public enum WarehouseSiteType
    {
        LongRacks,
        SquareRacks
    }
}
