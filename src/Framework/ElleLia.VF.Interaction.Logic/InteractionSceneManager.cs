/*
 * Formats input names for display by looking them up in the scene config's binding table.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Interaction.Data;

namespace ElleLia.VF.Interaction.Logic
{
    public class InteractionSceneManager : LogicManager<ISceneContainer>, IInteractionSceneManager
    {
        private readonly InteractionSceneConfigSO _config;

        public InteractionSceneManager(ISceneContainer p_container, InteractionSceneConfigSO p_config) : base(p_container)
        {
            _config = p_config;
        }

        public string GetInputBindingString(string p_input)
        {
            // Linear scan in which the first binding whose Input matches wins, so any later
            // duplicates are ignored.
            foreach (InteractionInputBinding binding in _config.InputBindings)
            {
                if (binding.Input == p_input)
                {
                    return $"[{binding.Binding}]";
                }
            }

            // With no match, the raw input name is bracketed instead, so "Use" becomes "[Use]" and
            // a missing binding still yields readable text.
            return $"[{p_input}]";
        }
    }
}
