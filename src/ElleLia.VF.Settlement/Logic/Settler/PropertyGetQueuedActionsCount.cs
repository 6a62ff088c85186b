/*
 * Visual-scripting property that returns, as a decimal, how many actions are queued on the chosen
 * character's settler-actions manager. The character defaults to the object running it.
 */
using UnityEngine;
using GameCreator.Runtime.Common;
using System;
using GameCreator.Runtime.Characters;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;

namespace ElleLia.VF.Settlement.Logic
{
	[Serializable]
	[Title("Get Queued Actions Count")]
	[Category("EVVOVO/Actions/Get Queued Actions Count")]
	[Image(typeof(IconBust), ColorTheme.Type.Yellow, typeof(OverlayArrowRight))]
	internal class PropertyGetQueuedActionsCount : PropertyTypeGetDecimal
	{
		[SerializeField] protected PropertyGetGameObject _character = GetGameObjectSelf.Create();
		private ISettlersSceneManager _cacheSettlersManager;

        public override double Get(Args p_args)
		{
			IObjectContainer container = _character.GetContainer(p_args);
			var actionsController = container.GetElement<ISettlerActionsObjectManager>(true);
			return actionsController.ActionQueue.Count;
		}

		/// <summary>
		/// Editor display text, built from the character property's own string form.
		/// </summary>
		public override string String => $"Get {_character} Queued Actions Count";
	}
}
