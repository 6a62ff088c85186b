/*
 * Base for GameCreator conditions that test a manager on a character's object container. Run
 * resolves the container from the serialized property, which defaults to self, and fetches the
 * TManager element from it.
 */
using System;
using ElleLia.Core.Architecture.Data;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;

namespace ElleLia.Core.Extensions
{
    [Serializable]
    public abstract class ObjectContainerCondition<TManager> : Condition where TManager : class
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectSelf.Create();

        protected override bool Run(Args p_args)
        {
            IObjectContainer container = _character.GetContainer(p_args);
            TManager manager = container?.GetElement<TManager>();
            // Result is called only when both the container and the manager exist; otherwise the
            // condition is false.
            return manager != null && Result(p_args, container, manager);
        }

        protected abstract bool Result(Args p_args, IObjectContainer p_container, TManager p_manager);
    }
}
