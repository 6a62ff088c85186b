/*
 * Scene config asset holding the input-to-binding table that InteractionSceneInstaller passes to
 * InteractionSceneManager.
 */
using UnityEngine;

namespace ElleLia.VF.Interaction.Data
{
    [CreateAssetMenu(menuName = "Configs/Interaction/Interaction Scene Config", fileName = "Interaction_Scene_Config")]
    public class InteractionSceneConfigSO : ScriptableObject
    {
        [SerializeField] private InteractionInputBinding[] _inputBindings;

        public InteractionInputBinding[] InputBindings => _inputBindings;
    }
}
