/*
 * Empty static class that declares no members.
 */
namespace ElleLia.VF.Interaction.Presentation
{
    public static class UiPanelsDefinitions
    {
    }
}
