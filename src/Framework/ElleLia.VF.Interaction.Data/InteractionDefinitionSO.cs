/*
 * Database element asset describing one interaction: an input name and an array of display texts.
 * GetInteractionText indexes the array directly, so an index outside it throws.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Interaction.Data
{
    [CreateAssetMenu(menuName = "Schemes/Interaction/Interaction Definition", fileName = "Interaction_Definition")]
    public class InteractionDefinitionSO : DatabaseElementSO
    {
        [SerializeField] private string _input;
        [SerializeField] private string[] _interactionTexts;

        public string Input => _input;

        public string GetInteractionText(int p_index = 0)
        {
            return _interactionTexts[p_index];
        }
    }
}
