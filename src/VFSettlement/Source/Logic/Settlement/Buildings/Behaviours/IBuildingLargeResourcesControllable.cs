/*
 * Contract for buildings that expose a large resources controller.
 */
namespace ElleLia.VF.Settlement.Logic
{
    public interface IBuildingLargeResourcesControllable
    {
        BuildingLargeResourcesController LargeResourcesController { get; }
    }
}
