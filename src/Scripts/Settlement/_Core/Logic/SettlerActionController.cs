/*
 * Wraps one placed settler action object with a runtime state, an unreachable flag and a destroy
 * request. The constructor can drop the object onto the terrain and navmesh, and it hooks a
 * limiter component when one is present. Listeners learn of state changes and destroy requests
 * through the two events, and Dispose drops every listener.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Settlement.Data;
using System;
using UnityEngine;
using UnityEngine.AI;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlerActionController : IDisposable
    {
        public event Action<SettlerActionController> OnStateChanged;
        public event Action<SettlerActionController> OnDestroyRequest;

        public SettlerActionReference ActionReference => _actionReference;
        public bool IsTemp { get; set; } = false;
        public bool IsUnreachable { get; set; } = false;
        public bool IsDestroying => _isDestroying;
        public SettlerActionState State => _state;

        private readonly SettlerActionReference _actionReference = null;
        private readonly ILimitterObjectManager _limitterManager = null;
        private SettlerActionState _state = SettlerActionState.Available;
        private bool _isDestroying = false;
        /// <summary>
        /// _wasUnreachable holds the flag from before the current limit began, and _isLimited holds
        /// the limiter state seen on the last change.
        /// </summary>
        private bool _wasUnreachable = false;
        private bool _isLimited = false;

        public SettlerActionController(SettlerActionReference p_actionReference)
        {
            _actionReference = p_actionReference;
            _limitterManager = p_actionReference.gameObject.GetComponent<LimitterObjectInstaller>()?.Manager;
            if (_limitterManager != null)
            {
                _limitterManager.OnFlagsChanged += LimitterFlagsChangedHandler;
            }

            if (_actionReference.SampleToGround)
            {
                Vector3 position = _actionReference.gameObject.transform.position;
                // SampleHeight is relative to the terrain, so the terrain's world y is added, and
                // an active terrain is needed whenever SampleToGround is set.
                position.y = UnityEngine.Terrain.activeTerrain.SampleHeight(position) + UnityEngine.Terrain.activeTerrain.GetPosition().y;
                // Snaps to the nearest navmesh point within 1 unit; with no hit, the object keeps
                // the terrain height.
                if (NavMesh.SamplePosition(position, out NavMeshHit closestHit, 1f, NavMesh.AllAreas))
                {
                    position = closestHit.position;
                }
                _actionReference.gameObject.transform.position = position;
            }
        }

        public void Dispose()
        {
            OnStateChanged = null;
            OnDestroyRequest = null;
        }

        public void SetState(SettlerActionState p_state)
        {
            _state = p_state;
            OnStateChanged?.Invoke(this);
        }
        public void Destroy()
        {
            // Set before the event is raised so that handlers, and any running action that checks
            // IsDestroying, already see it.
            _isDestroying = true;
            OnDestroyRequest?.Invoke(this);
        }

        /// <summary>
        /// Saves IsUnreachable only when the limit turns on, and restores it when the limit lifts.
        /// Example: the flag is false, the limit turns on, false is saved and the flag is set to
        /// true; a second change while still limited keeps the saved false; the limit turning off
        /// restores false.
        /// </summary>
        private void LimitterFlagsChangedHandler()
        {
            bool oldFlag = IsUnreachable;
            if (_limitterManager.IsLimited)
            {
                IsUnreachable = true;
                if (!_isLimited)
                {
                    _wasUnreachable = oldFlag;
                }
            }
            else
            {
                IsUnreachable = _wasUnreachable;
            }
            _isLimited = _limitterManager.IsLimited;
        }
    }
}
