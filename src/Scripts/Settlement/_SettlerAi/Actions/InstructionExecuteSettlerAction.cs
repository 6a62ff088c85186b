/*
 * Base for instructions that make a settler walk to an action's marker and play its
 * gender-specific instruction list. Run resolves the character and its managers, and stores the
 * scene manager before asking the subclass for an action. It then takes the action, caches its
 * GameObject into a property, executes it and releases it. ExecuteAction waits for a motion
 * callback, then plays the actions while a destroy request starts the cancel list.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Extensions;
using GameCreator.Runtime.Characters;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Analytics;

namespace ElleLia.VF.Settlement.Logic
{
    public abstract class InstructionExecuteSettlerAction : Instruction
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectSelf.Create();
        [SerializeField] protected PropertySetGameObject _cacheAction = new PropertySetGameObject();

        protected ISettlerActionsSceneManager _settlerActionsSceneManager = null;
        private bool _motionResult = false;
        private bool _motionComplete = false;

        public override string Title => "Execute Settler Action";

        protected override async Task Run(Args p_args)
        {
            Character character = _character.Get<Character>(p_args);
            IObjectContainer characterContainer = _character.GetContainer(p_args);
            var settlerActionsObjectManager = characterContainer.GetElement<ISettlerActionsObjectManager>(true);
            // Stored before GetActionController, because subclasses read it there.
            _settlerActionsSceneManager = characterContainer.Scene.GetElement<ISettlerActionsSceneManager>(true);

            SettlerActionController action = GetActionController(p_args, settlerActionsObjectManager);
            if (action == null)
            {
                return;
            }

            settlerActionsObjectManager.TakeAction(action);
            _cacheAction.Set(action.ActionReference.gameObject, p_args);
            await ExecuteAction(action, character, characterContainer.GetElement<ISettlerAiManager>(true).BaseInfo.Gender, p_args);
            // Released even when ExecuteAction returned early after a failed move or a destroy.
            settlerActionsObjectManager.ReleaseAction();
        }

        protected async Task ExecuteAction(SettlerActionController p_action, Character p_character, Gender p_gender, Args p_args)
        {
            if (p_action == null || p_action.IsDestroying) { return; }

            _motionComplete = false;
            p_character.Motion.MoveToMarker(p_action.ActionReference.Marker, p_action.ActionReference.Marker.StopDistance, FinishMotionHandler, 1);
            // Polls once per frame until FinishMotionHandler sets the flag; that callback is the
            // only thing that ends the wait.
            while (_motionComplete == false)
            {
                await Task.Yield();
            }
            // A destroy during the walk, or a failed move, skips the actions.
            if (p_action.IsDestroying || _motionResult == false) { return; }
            // While the actions play, a destroy request starts the cancel list; its task is not
            // awaited.
            Action<SettlerActionController> destroyedCallback = (x) => x.ActionReference.CancelActions.Run(p_args);
            p_action.OnDestroyRequest += destroyedCallback;

            // Any gender other than Female uses the male list.
            if (p_gender == Gender.Female)
            {
                await p_action.ActionReference.FemaleActions.Run(p_args);
            }
            else
            {
                await p_action.ActionReference.MaleActions.Run(p_args);
            }
            p_action.OnDestroyRequest -= destroyedCallback;
        }

        protected abstract SettlerActionController GetActionController(Args p_args, ISettlerActionsObjectManager p_settlerActionsObjectManager);

        private void FinishMotionHandler(Character p_character, bool p_result)
        {
            _motionComplete = true;
            _motionResult = p_result;
        }
    }
}
