/*
 * Enumerates four worker sorting keys, each with an explicit integer value.
 */
namespace ElleLia.VF.Settlement.Data
{
    public enum WorkerSortingType
    {
        Name = 0,
        Happiness = 1,
        Profession = 2,
        Attribute = 3,
    }
}
