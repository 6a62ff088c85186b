/*
 * UI setup asset read by UISceneManager: panel schemes to instantiate under the UI root, the
 * interaction prompt prefab, and the type names of interaction subcontrollers created by
 * reflection.
 */
using ElleLia.Core.UI.Logic;
using UnityEngine;

namespace ElleLia.VF.UI.Data
{
    [CreateAssetMenu(menuName = "Configs/UI/UI Scene Config", fileName = "UI_Scene_Config")]
    public class UISceneConfigSO : ScriptableObject
    {
        [SerializeField] private PanelControllerSchemeSO[] _panels;
        [SerializeField] private GameObject _interactionPromptView;
        /// <summary>
        /// Each name must resolve through Type.GetType, or initialization throws.
        /// </summary>
        [SerializeField] private string[] _interactionSubcontrollers;

        public PanelControllerSchemeSO[] Panels => _panels;
        public GameObject InteractionPromptView => _interactionPromptView;
        public string[] InteractionSubcontrollers => _interactionSubcontrollers;
    }
}
