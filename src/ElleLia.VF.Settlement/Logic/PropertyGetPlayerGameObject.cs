/*
 * Returns the project's player game object, reached by going from the chosen game object's
 * container to its scene, then its project, then the player.
 */
using System;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [Serializable] [Title("Player Game Object")]
    [Category("EVVOVO/Player Game Object")]

    [Image(typeof(IconBust), ColorTheme.Type.Blue, typeof(OverlayArrowRight))]
    internal class PropertyGetPlayerGameObject : PropertyTypeGetGameObject
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectPlayer.Create();

        public override GameObject Get(Args p_args)
        {
            // The chosen object serves only to reach the scene. The returned object is the
            // project's player, whatever object is chosen.
            var container = _character.GetContainer(p_args);
            var containerPlayer = container.Scene.Project.Player;

            return containerPlayer.GameObject;
        }

        public override string String => "Player Game Object";
    }
}
