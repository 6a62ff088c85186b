/*
 * Makes a scene object a door the player can open and close. TryCreateInteraction creates a
 * DoorInteraction, and AssignToInteraction hooks its start event. When the interaction starts, the
 * door flips its open state and tweens its local Y rotation away from the side the instigator
 * stands on. It then plays the open or close sound, raises OnDoorInteraction and finishes the
 * interaction. The `_isOpeningOrClosing` flag, cleared when the tween completes, blocks selection
 * while the door is moving.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Audio.Logic;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using DG.Tweening;
using System;
using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    public class DoorInteractableManager : LogicManager<IObjectContainer>, IDoorInteractable
    {      
        private readonly ISceneAudioManager _audioManager;
        private readonly float _startYAngle;
        private DoorInteraction _doorInteraction;
        private bool _isOpeningOrClosing;
        
        public DoorInteractableConfigSO Config { get; }
        public InteractionDefinitionSO InteractionDefinition { get; }
        public event Action OnInteractableUpdate;
        public event Action OnDoorInteraction;
        public bool IsOpened => _isOpened;      
        public string InteractableName => Config.DoorName;
        /// <summary>
        /// A door can be selected only when no interaction is pending and no rotation tween is
        /// running.
        /// </summary>
        public bool CanBeSelected => _doorInteraction == null && !_isOpeningOrClosing;
        public Transform DetectableTransform => Container.GameObject.transform;
        public DoorInteraction Interaction => _doorInteraction;
        public Transform RootTransform => DetectableTransform;
        public StageElementBlueprintSO ElementBlueprint { get; set; }
        public ConstructionBlueprintSO ConstructionBlueprint { get; set; }
        private bool _isOpened;

        public DoorInteractableManager(IObjectContainer p_container, DoorInteractableConfigSO p_config) : base(p_container)
        {
            var interactionsDatabase = Container.Scene.Project.Databases.GetElement<InteractionsDatabaseSO>();
            // The door always uses the shared door interaction definition from the project's
            // interactions database, whatever the config holds.
            InteractionDefinition = interactionsDatabase.GetElementByID((uint)VF_InteractionsIDs.InteractionDoorID);

            Config = p_config;

            _isOpened = false;
            _isOpeningOrClosing = false;
            // The closed rotation is captured once here. All later open and close targets are
            // offsets from it, so the door should be in its closed pose when this manager is
            // built.
            _startYAngle = RootTransform.localEulerAngles.y;
            _audioManager = Container.Scene.GetElement <ISceneAudioManager>();
        }

        /// <summary>
        /// The new interaction is stored and returned even while the door is moving. The return
        /// value is false in that case, telling the caller not to use it.
        /// </summary>
        public bool TryCreateInteraction(IInteractionObjectManager p_instigator, RaycastHit p_hitData, out Interaction.Logic.Interaction p_interaction)
        {
            _doorInteraction = new DoorInteraction(p_instigator, this);
            p_interaction = _doorInteraction;
            return !_isOpeningOrClosing;
        }

        /// <summary>
        /// Depends on `_doorInteraction` having been set by TryCreateInteraction, so it must be
        /// called after it and before the interaction starts.
        /// </summary>
        public void AssignToInteraction()
        {
            _doorInteraction.OnStartInteraction += InteractionStart;
        }

        private void InteractionStart()
        {
            // The state flips first, so the duration, target angle and sound below all describe
            // the new state.
            _isOpened = !_isOpened;

            var transform = _doorInteraction.Instigator.Container.GameObject.transform;

            float duration = _isOpened ? Config.OpenTime : Config.CloseTime;

            _isOpeningOrClosing = true;

            // A positive dot product means the instigator is in front of the door. For example,
            // with a start angle of 0 and an OpenAngle of 90, the door opens to -90 from the front
            // and to +90 from behind, which swings it away from the instigator. Closing always
            // returns to the start angle.
            float yAngle = Vector3.Dot(transform.position - RootTransform.position,
                                       RootTransform.forward) > 0 ? _isOpened ? _startYAngle - Config.OpenAngle : _startYAngle
                                                                              : _isOpened ? _startYAngle + Config.OpenAngle : _startYAngle;

            Vector3 endValue = new Vector3(0f, yAngle, 0f);

            // The flag stays set until the tween completes, which keeps CanBeSelected false for
            // the whole swing.
            RootTransform.DOLocalRotate(endValue, duration).onComplete +=  () => {  _isOpeningOrClosing = false; };

            if (_isOpened)            
                _audioManager.Post(Config.OpenSfx, Container.GameObject);            
            else            
                _audioManager.Post(Config.CloseSfx, Container.GameObject);
            

            OnDoorInteraction?.Invoke();
            // Clearing the reference after finishing lets CanBeSelected become true again once the
            // tween ends.
            _doorInteraction.FinishInteraction();
            _doorInteraction = null;
        }
    }

    /// <summary>
    /// Interaction subtype that keeps a typed reference to the door it acts on, next to the base
    /// interactable.
    /// </summary>
    public class DoorInteraction : Interaction.Logic.Interaction
    {        
        public IDoorInteractable Door;

        public DoorInteraction(IInteractionObjectManager p_instigator, IDoorInteractable p_interactable) : base(p_instigator, p_interactable)
        {
            Door = p_interactable;
        }
    }
}
