/*
 * Provides the settlers configuration's minimum night time, converted to total minutes, as a
 * decimal property. The settlers scene manager is located once, through the chosen game object's
 * scene, and then reused.
 */
using System;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Common;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [Serializable] [Title("Get Min Night Time")]
    [Category("EVVOVO/Get Min Night Time")]

    [Image(typeof(IconBust), ColorTheme.Type.Blue, typeof(OverlayArrowRight))]
    internal class PropertyGetMinNightTime : PropertyTypeGetDecimal
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectSelf.Create();

        /// <summary>
        /// This is filled lazily by the first Get and then kept, so the chosen game object matters
        /// only for that first lookup.
        /// </summary>
        private ISettlersSceneManager _cacheSettlersManager;

        public override string String => "Get Settler Night Time";

        public override double Get(Args p_args)
        {
            CacheSettlersManager(p_args);
            
            return _cacheSettlersManager.Config.MinNightTime.TotalMinutes;
        }

        private void CacheSettlersManager(Args p_args)
        {
            // The cache counts as set only when it is non-null, so a null lookup is repeated on
            // each call.
            if (_cacheSettlersManager != null)
            {
                return;
            }

            var container = _character.GetContainer(p_args);
            _cacheSettlersManager = container.Scene.GetElement<ISettlersSceneManager>(false);
        }
    }
}
