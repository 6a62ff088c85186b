/*
 * Writes the world position of a character's assigned workplace to a Vector3 target. The
 * instruction reads the workplace AI manager from the character's container and takes the
 * workplace's transform position.
 */
using System;
using System.Threading.Tasks;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [Title("Get Workplace Position")]
    [Category("EVVOVO/Workplace/Get Workplace Position")]
    [Image(typeof(IconVector3), ColorTheme.Type.Blue)]

    [Serializable]
    [VersionAttribute(1, 0, 2)]

    public class InstructionGetWorkplacePosition : Instruction
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectPlayer.Create();
        [SerializeField] protected PropertySetVector3 _save = new PropertySetVector3();

        public override string Title => $"Get {_character} Workplace Position";

        protected override Task Run(Args p_args)
        {
            var container = _character.GetContainer(p_args);
            var workplaceManager = container.GetElement<IWorkplaceAiManager>(false);
            // The { } pattern needs both a manager and a non-null workplace. Otherwise _save is
            // not written, and the target keeps its previous value.
            if (workplaceManager is not { Workplace: { } workplace })
            {
                return DefaultResult;
            }

            _save.Set(workplace.Transform.position, p_args);

            return DefaultResult;
        }
    }
}
