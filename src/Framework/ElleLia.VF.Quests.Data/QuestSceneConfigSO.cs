/*
 * Asset holding the save-register reference under which QuestSceneManager subscribes its quest
 * state with the scene save manager.
 */
using ElleLia.Core.Save.Data;
using UnityEngine;

namespace ElleLia.VF.Quests.Data
{
    [CreateAssetMenu(menuName = "Configs/Quests/Quest Scene Config")]
    public class QuestSceneConfigSO : ScriptableObject
    {
        [SerializeField] private SaveContainerElementRef _saveReference;

        public SaveContainerElementRef SaveReference => _saveReference;
    }
}
