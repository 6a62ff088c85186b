/*
 * Visual-scripting condition that compares the gender in the target character's settler base info
 * with the gender chosen in the inspector.
 */
using UnityEngine;
using UnityEngine.Analytics;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using ElleLia.Core.Extensions;
using UnityEngine.Serialization;
using System;

namespace ElleLia.VF.Settlement.Logic
{
    [Serializable]
    [Version(1, 0, 2)]
    [Title("Is Gender")]
    [Category("EVVOVO/Is Gender")]
    [Image(typeof(IconVector3), ColorTheme.Type.Green)]
    public class ConditionIsGender : Condition
    {
        [SerializeField] protected PropertyGetGameObject m_Character = GetGameObjectPlayer.Create();
        [SerializeField] private Gender m_Gender;

        protected override string Summary => $"Is {this.m_Character} {this.m_Gender}";

        protected override bool Run(Args args)
        {
            var a_container = this.m_Character.GetContainer(args);

            // The settler manager is looked up on the container resolved from m_Character, and the
            // result is true only when its gender equals m_Gender exactly.
            return a_container.GetElement<ISettlerAiManager>(true).BaseInfo.Gender == this.m_Gender;
        }
    }
}
