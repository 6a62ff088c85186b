/*
 * Exposes a workplace's tools controller and lists tool categories missing for a minimum
 * durability, which defaults to 1.
 */
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IWorkplaceToolsControllable
    {
        WorkplaceToolsController ToolsController { get; }

        ItemCategorySO[] GetMissingTools(float p_minDurability = 1);
    }
}
