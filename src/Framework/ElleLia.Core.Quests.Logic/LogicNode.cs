/*
 * ScriptableObject node whose public Execute forwards the player container to the OnExecute
 * override, the single action a derived node defines.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.Core.Quests.Logic
{
    public abstract class LogicNode : ScriptableObject
    {
        public void Execute(IObjectContainer p_playerContainer)
        {
            OnExecute(p_playerContainer);
        }

        protected abstract void OnExecute(IObjectContainer p_playerContainer);
    }
}
