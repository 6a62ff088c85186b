/*
 * Component that lends its skeleton and avatar to separately spawned meshes. Prefabs are
 * instantiated at the origin, either through a scene container or under a parent. Every skinned
 * mesh renderer inside them is pointed at this rig's root bone and bone list. Body objects also
 * get their animator switched to this avatar and rebound.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data {
    public class RigReference : MonoBehaviour {
        #region Fields

        [SerializeField]
        private Transform _rootBone;
        [SerializeField]
        private Transform[] _bones;
        [SerializeField]
        private Avatar _avatar;

        #endregion

        #region Properties

        public Avatar Avatar => _avatar;

        #endregion

        #region Public methods

        /// <summary>
        /// Uses the scene container's own instantiation when one is passed, otherwise
        /// Object.Instantiate, then binds both the animator and the renderers.
        /// </summary>
        public GameObject InstantiateAndBindToBody(GameObject p_prefab, ISceneContainer p_sceneContainer = null) {
            var _elementObject = p_sceneContainer != null
                    ? p_sceneContainer.InstantiatePrefab(p_prefab, Vector3.zero, Quaternion.identity)
                    : Instantiate(p_prefab, Vector3.zero, Quaternion.identity);

            BindToBody(_elementObject);

            return _elementObject;
        }
        
        public GameObject InstantiateAndBind(GameObject p_prefab, Transform p_parent = null) {
            GameObject _instance = Instantiate(p_prefab, Vector3.zero, Quaternion.identity);
            // SetParent keeps the world pose, so the local position and rotation are reset next to
            // seat the instance at the parent's origin.
            if (p_parent != null) _instance.transform.SetParent(p_parent);
            
            _instance.transform.localPosition = Vector3.zero;
            _instance.transform.localRotation = Quaternion.Euler(Vector3.zero);
            BindToRig(_instance);
            return _instance;
        }

        public void BindToBody(GameObject p_bodyObject) {
            Animator _bodyAnimator = p_bodyObject.GetComponentInChildren<Animator>();

            if (_bodyAnimator != null) {
                _bodyAnimator.avatar = _avatar;
                // Rebind makes the animator rebuild its bindings against the newly assigned
                // avatar.
                _bodyAnimator.Rebind();
            }

            BindToRig(p_bodyObject);
        }

        public void BindToRig(GameObject p_gameObject) {
            SkinnedMeshRenderer[] _renderers = p_gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();

            foreach (var _renderer in _renderers) BindToRig(_renderer);
        }

        public void BindToRig(SkinnedMeshRenderer p_renderer) {
            p_renderer.rootBone = _rootBone;
            // The bones array order must match the mesh's bind poses, so only meshes skinned
            // against this same skeleton deform correctly.
            p_renderer.bones = _bones;
        }

        #endregion
    }
}
