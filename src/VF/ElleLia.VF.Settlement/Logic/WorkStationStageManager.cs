/*
 * Base class for one stage of a work station; it turns a user's interaction into a processing
 * session that subclasses shape through virtual hooks. TryCreateInteraction lets OnStarting
 * subscribers veto, then creates the interaction. AssignToInteraction hooks the interaction's
 * start and finish, and the start handler records the user, consults OnStarted and calls Process.
 * Process runs OnProcess, whose default ends the session at once. ExitProcess and BreakProcess
 * both stop processing and sound, but only ExitProcess may finish the interaction.
 */
using System;
using GameCreator.Runtime.Common;
using UnityEngine;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Audio.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// Argument passed to OnStarting subscribers: the stage being started and the container of the
    /// interacting object.
    /// </summary>
    public class WorkStationStartingParameters
    {
        public IWorkStationStageManager Stage { get; set; }
        public IObjectContainer Instigator { get; set; }
    }

    public abstract class WorkStationStageManager : LogicManager<IObjectContainer>, IWorkStationStageManager
    {
        public InteractionDefinitionSO InteractionDefinition { get; protected set; }
        public event Action OnInteractableUpdate;
        public event Helpers.BoolDelegate<WorkStationStartingParameters> OnStarting;
        public event Helpers.BoolDelegate<IWorkStationStageManager> OnStarted;
        public event Action<IWorkStationStageManager> OnStartedInteraction;
        public event Action<IWorkStationStageManager> OnExited;
        public event Action<IWorkStationStageManager> OnBroken;
        public event Action<IWorkStationStageManager> OnProcessing;
        public WorkStationStageConfigSO Config { get; }
        public WorkStationStageData Data { get; }
        public IWorkStationObjectManager Station { get; private set; }
        public Vector3 UsePosition => Data.UseTransform.position;
        /// <summary>
        /// Returns the Euler angles, in degrees, of the use transform's rotation, not a unit
        /// direction vector.
        /// </summary>
        public Vector3 UseDirection => Data.UseTransform.rotation.eulerAngles;
        // IInteractable
        public Transform DetectableTransform => Container.GameObject.transform;
        public virtual string InteractableName => Config.StageName;
        public virtual bool CanBeSelected => true;

        protected IWorkStationUserObjectManager _currentUser;
        protected IWorkStationUserPlayerManager _currentPlayerUser;
        protected WorkStationInteraction _interaction;
        protected ElleLia.Core.Audio.Logic.ISceneAudioManager _audioManager;
        protected bool _autoExitInteraction = true;
        public IWorkStationUserObjectManager User => _currentUser;
        /// <summary>
        /// The setter raises OnChangeProcessing on every assignment, even when the value doesn't
        /// change.
        /// </summary>
        public bool IsProcessing
        {
            get => _isProcessing;
            protected set
            {
                _isProcessing = value;
                OnChangeProcessing?.Invoke(value);
            }
        }
        public event Action<bool> OnChangeProcessing;
        private bool _isProcessing;
        public WorkStationStageFlags Flags { get; set; }
        public float PlayerProductionSpeedMultiplier { get; set; } = 1f;
        
        /// <summary>
        /// The scene audio manager and the interaction definition, taken by a fixed ID from the
        /// project database, are both resolved once here at construction.
        /// </summary>
        public WorkStationStageManager(IObjectContainer p_container, WorkStationStageConfigSO p_config,
            WorkStationStageData p_stageData) : base(p_container)
        {
            Config = p_config;
            Data = p_stageData;
            _audioManager = Container.Scene.GetElement<ISceneAudioManager>(true);
            
            var interactionsDatabase = Container.Scene.Project.Databases.GetElement<InteractionsDatabaseSO>(true);
            InteractionDefinition = interactionsDatabase.GetElementByID(458768u, true);
        }

        // IInitializeElement
        public virtual void InitializeElement()
        {
        }

        // IDisposeElement
        public void DisposeElement()
        {
            // Drops every subscriber of these three events before the subclass's OnDisposed hook
            // runs.
            OnStarting = null;
            OnStarted = null;
            OnExited = null;
            OnDisposed();
        }
        
        // WorkStationStageManager
        public void Init(IWorkStationObjectManager p_stationManager)
        {
            // Station is assigned before OnInitialized, so subclass hooks can read it.
            Station = p_stationManager;
            OnInitialized();
        }

        /// <summary>
        /// Uses the _interaction created by TryCreateInteraction; calling this before it would
        /// dereference null.
        /// </summary>
        public void AssignToInteraction()
        {
            _interaction.OnStartInteraction += InteractionStartedHandler;
            _interaction.OnFinishInteraction += InteractionEndedHandler;
        }

        public bool TryCreateInteraction(IInteractionObjectManager p_instigator, RaycastHit p_hitData,
            out Interaction.Logic.Interaction p_interaction)
        {
            p_interaction = null;
            WorkStationStartingParameters args = new()
            {
                Instigator = p_instigator.Container,
                Stage = this
            };
            // With no subscribers, the interaction is allowed. Otherwise the subscribers' results
            // are combined with And, and a false result returns with p_interaction null.
            if (OnStarting != null && !OnStarting.InvokeAllMembers(args, Helpers.BoolDelegateOperation.And))
            {
                return false;
            }
            _interaction = new WorkStationInteraction(p_instigator, this);
            p_interaction = _interaction;
            return true;
        }

        /// <summary>
        /// Does nothing unless the stage is processing and the DisableTick flag is clear.
        /// Subclasses put their recurring work in OnTick.
        /// </summary>
        public void Tick()
        {
            if (!IsProcessing)
            {
                return;
            }
            
            if (Flags.HasFlag(WorkStationStageFlags.DisableTick))
            {
                return;
            }
            
            OnTick();
        }

        public void Process()
        {
            // The action sound is posted here only when the config has no action animation.
            IsProcessing = true;

            if (!Config.HasActionAnimation)
            {
                _audioManager.Post(Config.ActionSfx, Container.GameObject);
            }
            
            OnProcess();

            // IsProcessing is checked again because OnProcess may end the session. The default
            // OnProcess calls ExitProcess, so in that case OnProcessing is not raised.
            if (IsProcessing)
                OnProcessing?.Invoke(this);
        }

        /// <summary>
        /// Unlike BreakProcess, this may also finish the interaction, depending on
        /// _autoExitInteraction.
        /// </summary>
        public void ExitProcess()
        {
            IsProcessing = false;
            OnExitProcess();
            
            if (_autoExitInteraction)
            {
                ExitInteraction();
            }
            
            _audioManager.Stop(Config.ActionSfx, Container.GameObject);
            OnExited?.Invoke(this);
        }
        
        public void ExitInteraction()
        {
            if (_interaction == null)
            {
                return;
            }
            
            // _interaction is set to null after finishing, so repeat calls return early.
            _interaction.FinishInteraction();
            _interaction = null;
        }
        
        /// <summary>
        /// Stops processing and the action sound but leaves the interaction open, and raises
        /// OnBroken instead of OnExited.
        /// </summary>
        public void BreakProcess()
        {
            IsProcessing = false;
            OnBreakProcess();
            _audioManager.Stop(Config.ActionSfx, Container.GameObject);
            OnBroken?.Invoke(this);
        }

        protected virtual void InteractionStartedHandler()
        {
            bool enterProcess = true;
            // The user is resolved from the instigator's container and linked to this stage before
            // OnStarted runs, so subscribers already see user.Stage set. _currentPlayerUser stays
            // null for users that aren't player managers.
            IWorkStationUserObjectManager user = _interaction.Instigator.Container.GetElement<IWorkStationUserObjectManager>(true);
            _currentUser = user;
            _currentPlayerUser = user as IWorkStationUserPlayerManager;
            user.Stage = this;

            // Events
            if (OnStarted != null && !OnStarted.InvokeAllMembers(this, Helpers.BoolDelegateOperation.And))
            {
                enterProcess = false;
            }

            // OnStartInteract and OnStartedInteraction still run when an OnStarted subscriber
            // vetoed processing.
            if (enterProcess)
            {
                Process();
            }

            OnStartInteract();
            OnStartedInteraction?.Invoke(this);
        }

        /// <summary>
        /// The user is unlinked only after OnEndInteract, so that hook can still read _currentUser.
        /// </summary>
        private void InteractionEndedHandler()
        {
            IWorkStationUserObjectManager user = _interaction.Instigator.Container.GetElement<IWorkStationUserObjectManager>(true);
            OnEndInteract();
            user.Stage = null;
            _currentUser = null;
            _currentPlayerUser = null;
        }

        /// <summary>
        /// Toggles the BoxCollider on the container object; IsInteractionEnable reports the enabled
        /// flag of that same collider.
        /// </summary>
        protected void EnableInteraction()
        {
            Container.GameObject.GetComponent<BoxCollider>().enabled = true;
        }

        protected void DisableInteraction()
        {
            Container.GameObject.GetComponent<BoxCollider>().enabled = false;
        }
        
        protected bool IsInteractionEnable()
        {
            return Container.GameObject.GetComponent<BoxCollider>().enabled;
        }

        /// <summary>
        /// These raise the stage events without changing IsProcessing or the interaction.
        /// </summary>
        public void PublishOnExited()
        {
            OnExited?.Invoke(this);
        }

        public void PublishOnBroken()
        {
            OnBroken?.Invoke(this);
        }

        public void PublishOnProcessing()
        {
            OnProcessing?.Invoke(this);
        }

        // virtual
        protected virtual void OnInitialized()
        {
        }
        
        protected virtual void OnDisposed()
        {
        }

        protected virtual void OnTick()
        {
        }
        
        /// <summary>
        /// The default behavior finishes the session immediately, so a stage that doesn't override
        /// this never stays in processing.
        /// </summary>
        protected virtual void OnProcess()
        { 
            ExitProcess();
        }
        
        protected virtual void OnExitProcess()
        { 
        }

        protected virtual void OnBreakProcess()
        {
        }

        protected virtual void OnStartInteract()
        {
        }
        
        protected virtual void OnEndInteract()
        {
        }
    }
}
