/*
 * Names uint UI panel indexes for interactions; only the default panel, 0, is defined.
 */
namespace ElleLia.VF.Interaction.Data
{
    public enum VF_InteractionUIPanelIndexes : uint
    {
        Default = 0
    }
}
