/*
 * Serializable enum of extraction building kinds with explicit integer values.
 */
namespace ElleLia.VF.Settlement.Logic
{
    [System.Serializable]
    public enum ExtractionBuildingType
    {
        Extraction = 0,
        Hunting = 1,
        Gathering = 2,
    }
}
