/*
 * Logic node that, when executed, sets the Enabled property of the scene's sickness manager to the
 * serialized _enabled value.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [NodeGroup("Settlers")]
    public class ToggleSettlersSicknessLogicNode : LogicNode
    {
        [SerializeField]
        private bool _enabled;

        protected override void OnExecute(IObjectContainer p_playerContainer)
        {
            p_playerContainer.Scene.GetElement<ISicknessSceneManager>().Enabled = _enabled;
        }
    }
}
