/*
 * Lets a type decide whether it matches a search string.
 */
namespace ElleLia.VF.Items
{
    public interface ISearchFilterable
    {
        bool IsMatch(string p_searchString);
    }
}
