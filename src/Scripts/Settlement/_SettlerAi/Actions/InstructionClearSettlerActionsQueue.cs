/*
 * Empties the target character's queued settler actions through its action manager, then finishes
 * at once with the default result, without awaiting anything.
 */
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using System.Threading.Tasks;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [System.Serializable]
    [Version(1, 0, 2)]
    [Title("Clear Settler Actions Queue")]
    [Category("EVVOVO/Actions/Clear Settler Actions Queue")]
    [Image(typeof(IconVector3), ColorTheme.Type.Yellow)]
    public class InstructionClearSettlerActionsQueue : Instruction
    {
        /// <summary>
        /// Defaults to the object that runs the instruction.
        /// </summary>
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectSelf.Create();

        public override string Title => "Clear Settler Actions Queue";

        protected override Task Run(Args p_args)
        {
            _character.GetContainer(p_args).GetElement<ISettlerActionsObjectManager>(true).ClearQueueActions();
            return DefaultResult;
        }
    }
}
