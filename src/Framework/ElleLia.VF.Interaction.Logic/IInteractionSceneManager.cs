/*
 * Scene service that turns an input name into its bracketed display string.
 */
namespace ElleLia.VF.Interaction.Logic
{
    public interface IInteractionSceneManager
    {
        string GetInputBindingString(string p_input);
    }
}
