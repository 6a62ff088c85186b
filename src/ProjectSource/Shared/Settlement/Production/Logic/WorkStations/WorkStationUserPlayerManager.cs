/*
 * Drives the player's side of using a work station. When the station's current stage changes, it
 * freezes the player, hides the player's hands and starts a camera blend to the station. Once the
 * blend timer runs out it shows the station's hands, places the player and starts the stage clips.
 * Stage animator callbacks become the public events, and processing or breaking stages replay
 * action and loop clips. When the stage becomes null, a stage with loop clips plays its finish
 * clip first, and camera, rotation and control return to the player when that clip ends.
 * InitializeElement must run before any stage change, and TickElement must run every frame for
 * blends to complete.
 */
using ElleLia.Core.Animator.Data;
using ElleLia.Core.Animator.Logic;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Movement.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Visualization.Logic;
using ElleLia.VF.Interaction.Logic;
using Cinemachine;
using UnityEngine;


namespace ElleLia.VF.Settlement.Logic
{
    public class WorkStationUserPlayerManager : WorkStationUserObjectManager, IWorkStationUserPlayerManager
    {
        public event System.Action OnStartAnimationEnded;
        public event System.Action OnFinishAnimationEnded;
        public event System.Action OnActionAnimationEnded;
        public event System.Action OnActionEvent;
        public event System.Action OnVfxAnimtionEvent;
        public event System.Action<bool> OnCamerasBlended;
        public IObjectContainer StageContainer => _stageContainer;
        public IAnimatorObjectManager StageAnimatorManager => _stageAnimatorManager;
        /// <summary>
        /// Every station camera is renamed to this before the blend lookup, so a single named entry
        /// in the blender settings covers all stations.
        /// </summary>
        private static string VIRTUAL_CAMERA_NAME = "WorkStation_VCam";
        /// <summary>
        /// Seconds to wait before treating the blend as done when a stage has no virtual camera of
        /// its own.
        /// </summary>
        private static float DEFAULT_BLEND_TIME = 0.5f;

        private readonly IAnimationProjectManager _animationManager;
        private readonly ICameraSceneManager _cameraManager;
        /// <summary>
        /// Seconds left of the current camera blend; counted down in TickElement only while
        /// _isCamerasBlending is set.
        /// </summary>
        private float _blendTimer;
        private bool _isCamerasBlending;
        /// <summary>
        /// When set, FinishStageInteraction writes _overrideRotation into the movement manager's X
        /// and Y rotation.
        /// </summary>
        private bool _overrideRotationAfterInteraction;
        /// <summary>
        /// Command index seen at the last interaction check; written by CanInteractHandler.
        /// </summary>
        private int _cacheInputValue;
        private IAnimatorObjectManager _animatorManager;
        private IMovementPlayerManager _movementManager;
        private IInteractionPlayerManager _interactionManager;
        /// <summary>
        /// Animator of the station's own model for the active stage; null when the stage has no
        /// model container and after FinishStageInteraction clears it.
        /// </summary>
        private IAnimatorObjectManager _stageAnimatorManager;
        private IObjectContainer _stageContainer;
        private Vector3 _overrideRotation;


        /// <summary>
        /// Scene and project services are resolved here; sibling elements of the same container are
        /// left to InitializeElement.
        /// </summary>
        public WorkStationUserPlayerManager(IObjectContainer p_container) : base(p_container)
        {
            _cameraManager = Container.Scene.GetElement<ICameraSceneManager>();
            _animationManager = Container.Scene.Project.GetElement<IAnimationProjectManager>();
        }

        /// <summary>
        /// Must run before any stage change: the stage handler and interaction gate are hooked
        /// here, and the movement, animator and interaction managers cached here are later used
        /// without null checks.
        /// </summary>
        public void InitializeElement()
        {
            _animatorManager = Container.GetElement<IAnimatorObjectManager>();
            _movementManager = Container.GetElement<IMovementPlayerManager>();
            _interactionManager = Container.GetElement<IInteractionPlayerManager>();
            _interactionManager.CanInteract += CanInteractHandler;
            OnStageChanged += StageChangedHandler;
        }

        /// <summary>
        /// The base class cleans up first; then only the action, finish and action-event subscriber
        /// lists are cleared and the interaction gate is unhooked.
        /// </summary>
        public override void DisposeElement()
        {
            base.DisposeElement();
            OnActionAnimationEnded = null;
            OnFinishAnimationEnded = null;
            OnActionEvent = null;
            _interactionManager.CanInteract -= CanInteractHandler;
        }

        /// <summary>
        /// Counts the blend timer down by frame time; at zero or below the blend ends once and
        /// CamerasBlendedHandler runs. Example: a 0.5 s blend at 60 fps ends on about the 30th
        /// tick.
        /// </summary>
        public void TickElement()
        {
            if (!_isCamerasBlending)
                return;

            _blendTimer -= Time.deltaTime;
            if (_blendTimer <= 0)
            {
                _isCamerasBlending = false;
                CamerasBlendedHandler();
            }
        }

        /// <summary>
        /// Routes an inherited stage change: a null current stage means the user left, a stage
        /// flagged IgnoreUserLogic is left alone, and any other stage starts the player's use of
        /// it.
        /// </summary>
        private void StageChangedHandler(IWorkStationStageManager p_stage)
        {
            if (_stage == null)
            {
                StageEndedHandler();
                return;
            }

            bool isIgnoreUserLogic = _stage.Flags.HasFlag(WorkStationStageFlags.IgnoreUserLogic);
            if (isIgnoreUserLogic)
                return;

            StageStartedHandler();
        }

        private void StageStartedHandler()
        {
            ChangePlayerHandsActivation(false);
            _movementManager.ToggleFreeze(true);
            // Unhooks the previous stage animator before FetchStageContainer replaces the
            // reference, so the old animator stops reporting ended clips here.
            UnassignStageAnimatorEvents();
            FetchStageContainer();
            // This only starts the blend timer; hands, clips and placement wait for
            // CamerasBlendedHandler.
            BlendCamerasToStage();
            AssignStageAnimatorEvents();
            if (_lastStage != null)
            {
                _lastStage.OnBroken -= StageBrokenHandler;
                _lastStage.OnProcessing -= StageProcessingHandler;
            }
            // Removing before adding keeps a single subscription when the same stage starts again.
            _stage.OnBroken -= StageBrokenHandler;
            _stage.OnBroken += StageBrokenHandler;
            _stage.OnProcessing -= StageProcessingHandler;
            _stage.OnProcessing += StageProcessingHandler;
        }

        private void StageEndedHandler()
        {
            WorkStationStageConfigSO config = _lastStage.Config;
            _lastStage.OnBroken -= StageBrokenHandler;
            _lastStage.OnProcessing -= StageProcessingHandler;
            // With loop clips and a stage animator, the finish clip plays and the rest of the
            // teardown waits for AnimationLastStageEndedHandler; otherwise control returns to the
            // player at once.
            if (config.HasLoopAnimations && PlayEndedAnimations(_lastStage))
                return;
            FinishStageInteraction();
            ChangePlayerHandsActivation(true);
            _movementManager.ToggleFreeze(false);
            UnassignStageAnimatorEvents();
        }

        /// <summary>
        /// Runs when the stage reports processing: an action clip is played with both
        /// animation-event handlers hooked, then the loop clip, if any, is played in loop mode.
        /// </summary>
        private void StageProcessingHandler(IWorkStationStageManager p_stage)
        {
            if (_stageAnimatorManager == null)
                return;
            WorkStationStageConfigSO config = _stage.Config;
            if (config.HasActionAnimation)
            {
                _stageAnimatorManager.Events.OnAnimationEvent += AnimationActionEventHandler;
                _stageAnimatorManager.Events.OnAnimationEvent += AnimationEventHandler;
                _stageAnimatorManager.Play(config.AnimationAction);
            }
            if (config.HasLoopAnimations)
            {
                _stageAnimatorManager.Play(config.AnimationLoop, new AnimationPlayConfiguration
                {
                    PlayMode = PlayMode.Loop
                });
            }
        }

        /// <summary>
        /// Stops the main sound of the player animator's current clip on the player object, then
        /// returns the stage animator, if present, to the loop clip in loop mode.
        /// </summary>
        private void StageBrokenHandler(IWorkStationStageManager p_stage)
        {
            if (_animatorManager.CurrentAnimation != null)
            {
                _animatorManager.CurrentAnimation.MainSfx?.Stop(_animatorManager.Container.GameObject);
            }

            ResetAnimations();
            _stageAnimatorManager?.Play(p_stage.Config.AnimationLoop);
            _stageAnimatorManager?.Play(p_stage.Config.AnimationLoop, new AnimationPlayConfiguration
            {
                PlayMode = PlayMode.Loop
            });
        }

        /// <summary>
        /// Both branches can run for one clip when a new stage has started while a previous one is
        /// still recorded as last.
        /// </summary>
        private void AnimationEndedHandler(string p_animationName)
        {
            if (_stage != null)
                AnimationStageEndedHandler(p_animationName);
            if (_lastStage != null)
                AnimationLastStageEndedHandler(p_animationName);
        }

        /// <summary>
        /// The VFX handler is unhooked on any clip end, so VFX events reach OnVfxAnimtionEvent only
        /// until the next clip ends. The ended name is matched against the action clip first, then
        /// the start clip.
        /// </summary>
        private void AnimationStageEndedHandler(string p_animationName)
        {
            _stageAnimatorManager.Events.OnAnimationEvent -= AnimationEventHandler;
            if (_stage.Config.AnimationAction != null && _stage.Config.AnimationAction.ElementName == p_animationName)
            {
                OnActionAnimationEnded?.Invoke();
                return;
            }

            if (_stage.Config.AnimationStart != null && _stage.Config.AnimationStart.ElementName == p_animationName)
            {
                OnStartAnimationEnded?.Invoke();
            }
        }

        /// <summary>
        /// The finish clip ending completes the teardown deferred by StageEndedHandler: camera and
        /// rotation go back, hands return and movement unfreezes.
        /// </summary>
        private void AnimationLastStageEndedHandler(string p_animationName)
        {
            if (_lastStage.Config.AnimationFinish != null &&
                p_animationName == _lastStage.Config.AnimationFinish.ElementName)
            {
                OnFinishAnimationEnded?.Invoke();
                FinishStageInteraction();
                ChangePlayerHandsActivation(true);
                _movementManager.ToggleFreeze(false);
                UnassignStageAnimatorEvents();
            }
        }

        /// <summary>
        /// Unhooks itself on the first default action event, so OnActionEvent fires once per action
        /// clip play.
        /// </summary>
        private void AnimationActionEventHandler(string p_eventName)
        {
            if (p_eventName == _animationManager.DefaultActionEvent.Name)
            {
                _stageAnimatorManager.Events.OnAnimationEvent -= AnimationActionEventHandler;
                OnActionEvent?.Invoke();
            }
        }

        private void AnimationEventHandler(string p_eventName)
        {
            if (p_eventName == _animationManager.VfxActionEvent.Name)
            {
                OnVfxAnimtionEvent?.Invoke();
            }
        }

        #region Animator manager
        private void AssignStageAnimatorEvents()
        {
            if (_stageAnimatorManager == null)
                return;

            _stageAnimatorManager.OnAnimationEnded += AnimationEndedHandler;
        }

        private void UnassignStageAnimatorEvents()
        {
            if (_stageAnimatorManager == null)
                return;

            _stageAnimatorManager.OnAnimationEnded -= AnimationEndedHandler;
        }
        #endregion

        #region Change animations
        /// <summary>
        /// Returns false without playing when the stage has no loop clips or no stage animator. The
        /// camera-holder rotation is captured here, before SetRotationInFrontOfStation turns it, as
        /// the rotation to restore unless the stage's virtual camera later replaces it.
        /// </summary>
        private bool PlayStartedAnimations()
        {
            if (!_stage.Config.HasLoopAnimations)
                return false;
            if (_stageAnimatorManager == null)
                return false;
            _overrideRotation = _movementManager.CameraHolder.rotation.eulerAngles;
            _overrideRotationAfterInteraction = true;
            _stageAnimatorManager.Play(_stage.Config.AnimationStart);
            _stageAnimatorManager.Play(_stage.Config.AnimationLoop, new AnimationPlayConfiguration
            {
                PlayMode = PlayMode.Loop
            });
            return true;
        }

        /// <summary>
        /// Plays the finish clip for the stage that just ended; false means there is no stage
        /// animator, so the caller tears down immediately.
        /// </summary>
        private bool PlayEndedAnimations(IWorkStationStageManager p_lastStage)
        {
            if (_stageAnimatorManager == null)
                return false;
            ResetAnimations();
            _stageAnimatorManager.Play(p_lastStage.Config.AnimationFinish);
            return true;
        }

        private void ResetAnimations()
        {
        }
        #endregion

        #region Input
        /// <summary>
        /// Always allows interaction; it only records the interaction manager's current command
        /// index.
        /// </summary>
        private bool CanInteractHandler()
        {            
            _cacheInputValue = _interactionManager.CommandIndex;
            return true;
        }
        #endregion

        #region Set player activity
        private void ChangePlayerHandsActivation(bool p_flag)
        {
            _animatorManager.Animator.gameObject.SetActive(p_flag);
        }

        /// <summary>
        /// Toggles the first child of the stage container's object; with no container there is
        /// nothing to toggle.
        /// </summary>
        private void ChangeStationsHandsActivation(bool p_flag)
        {
            var container = _stageContainer;
            if (container == null)
                return;
            container.GameObject.transform.GetChild(0).gameObject.SetActive(p_flag);
        }
        #endregion

        #region Get stage vars
        /// <summary>
        /// With no FBX installer nothing changes; with an installer but no container, the container
        /// becomes null and the animator keeps its old value.
        /// </summary>
        private void FetchStageContainer()
        {
            if (_stage.Data.FbxInstaller == null)
                return;
            _stageContainer = _stage.Data.FbxInstaller.ObjectContainer;
            if (_stageContainer == null)
                return;
            _stageAnimatorManager = _stageContainer.GetElement<IAnimatorObjectManager>(false);
        }
        #endregion

        #region Regain control after back to work
        /// <summary>
        /// The rotation is applied before the blend back and before the override state is cleared.
        /// With a station camera, its angles replace the ones captured in PlayStartedAnimations, so
        /// movement takes the station camera's X and Y rotation.
        /// </summary>
        private void FinishStageInteraction()
        {
            if (_lastStage.Data.VirtualCamera != null)
            {
                _overrideRotation = _lastStage.Data.VirtualCamera.transform.rotation.eulerAngles;
                _overrideRotationAfterInteraction = true;
            }
            OverrideMovementRotation();
            ChangeStationsHandsActivation(false);
            BlendCamerasToPlayer();
            _stageContainer = null;
            _stageAnimatorManager = null;
            _overrideRotationAfterInteraction = false;
            _overrideRotation = Vector3.zero;
        }

        private void OverrideMovementRotation()
        {
            if(!_overrideRotationAfterInteraction)
                return;
            _movementManager.OverrideRotationX(_overrideRotation.x);
            _movementManager.OverrideRotationY(_overrideRotation.y);
        }
        #endregion

        #region Change stages cameras
        /// <summary>
        /// Runs once per blend. A null current stage means the blend back to the player finished,
        /// so hands and movement return; otherwise the station side is set up and the player is
        /// moved to the use position and direction. Subscribers receive true for the end case.
        /// </summary>
        private void CamerasBlendedHandler()
        {
            var isStagesEnd = _stage == null;
            if (isStagesEnd)
            {
                ChangePlayerHandsActivation(true);
                _movementManager.ToggleFreeze(false);
            }
            else
            {
                ChangeStationsHandsActivation(true);
                PlayStartedAnimations();
                SetPositionInFrontOfStation();
                SetRotationInFrontOfStation();
            }

            OnCamerasBlended?.Invoke(isStagesEnd);
        }

        /// <summary>
        /// With no station camera only the fixed DEFAULT_BLEND_TIME wait starts. Otherwise the
        /// camera copies the main camera's lens so both ends share lens settings, and it is enabled
        /// for the stage or disabled to hand back to the main camera.
        /// </summary>
        private void BlendCameras(IWorkStationStageManager p_stage, bool p_stationCameraState = true)
        {
            CinemachineVirtualCamera virtualCamera = p_stage.Data.VirtualCamera;
            if (virtualCamera == null)
            {
                _blendTimer = DEFAULT_BLEND_TIME;
                _isCamerasBlending = true;
                return;
            }

            virtualCamera.name = VIRTUAL_CAMERA_NAME;
            virtualCamera.m_Lens = _cameraManager.MainVCam.m_Lens;
            virtualCamera.gameObject.SetActive(p_stationCameraState);

            _blendTimer = GetCamerasBlendTime(virtualCamera);
            _isCamerasBlending = true;
        }

        private void BlendCamerasToStage()
        {
            BlendCameras(_stage);
        }

        private void BlendCamerasToPlayer()
        {
           BlendCameras(_lastStage, false);
        }

        /// <summary>
        /// Looks up the blender's entry from the station camera name to the main camera name,
        /// passing a 0.75 s ease-in-out as the default; the same from-to pair is used for blends in
        /// both directions.
        /// </summary>
        private float GetCamerasBlendTime(CinemachineVirtualCamera p_virtualCamera)
        {
            var virtualBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.EaseInOut,
                0.75f);
            return _cameraManager.Blender.GetBlendForVirtualCameras(p_virtualCamera.Name,
                    _cameraManager.MainVCam.Name, virtualBlend)
                .BlendTime;
        }
        #endregion

        #region Change stages position and rotation
        /// <summary>
        /// With SnapPlayerToMask, a 2 m ray cast down from 1 m above the use position finds ground
        /// within 1 m either side, and the foot goes 0.1 m above the hit. Example: use y 5, ray
        /// from 6 to 4, hit at 4.7 gives foot y 4.8. With no hit the raw use position is kept.
        /// </summary>
        private void SetPositionInFrontOfStation()
        {
            Vector3 position = _stage.UsePosition;
            if (_stage.Config.SnapPlayerToMask)
            {
                Vector3 rayCastPosition = position;
                rayCastPosition.y += 1f;
                if (Physics.Raycast(rayCastPosition, Vector3.down, out RaycastHit hitInfo, 2f, _stage.Config.SnapMask))
                {
                    position = hitInfo.point;
                    position.y += 0.1f;
                }
            }
            _movementManager.SetFootPosition(position);
        }

        /// <summary>
        /// UseDirection is treated as Euler angles and written straight to the camera holder.
        /// </summary>
        private void SetRotationInFrontOfStation()
        {
            var cameraHolderTransform = _movementManager.CameraHolder;
            Vector3 finalRotation = _stage.UseDirection;
            cameraHolderTransform.rotation = Quaternion.Euler(finalRotation);
        }
        #endregion


    }
}
