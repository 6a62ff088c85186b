/*
 * Visual-scripting instruction that resolves a character object from its arguments and calls
 * ReleaseAction on that character's settler-actions manager. It then finishes at once with the
 * default result. The character defaults to the object running the instruction.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [Serializable]
    [Version(1, 0, 2)]
    [Title("Release Settler Action")]
    [Category("EVVOVO/Actions/Release Settler Action")]
    [Image(typeof(IconVector3), ColorTheme.Type.Yellow)]
    public class InstructionReleaseSettlerAction : Instruction
    {
        [SerializeField]
        protected PropertyGetGameObject _character = GetGameObjectSelf.Create();

        public override string Title => "Release Settler Action";

        protected override Task Run(Args p_args)
        {
            _character.GetContainer(p_args).GetElement<ISettlerActionsObjectManager>(true).ReleaseAction();
            return DefaultResult;
        }
    }
}
