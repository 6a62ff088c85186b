/*
 * Names the uint IDs of specific interaction definitions so code can refer to them without raw
 * numbers.
 */
namespace ElleLia.VF.Interaction.Data
{
    public enum VF_InteractionsIDs : uint
    {
        InteractionBuildingPlateID = 458767,
        InteractionDoorID = 458769
    }
}
