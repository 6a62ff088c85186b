/*
 * Empty class used as the value type of SettlerDatabase's stat map.
 */
namespace ElleLia.VF.Settlement.Factory.Data
{
    public class SettlerStat
    {
    }
}
