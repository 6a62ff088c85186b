/*
 * Project-wide asset holding a default action event and a VFX action event. Once the installer
 * binds it, AnimationProjectManager reads both through to callers.
 */
using UnityEngine;

namespace ElleLia.Core.Animator.Data
{
    [CreateAssetMenu(menuName = "Configs/Animator/Animation Project Config")]
    public class AnimationProjectConfigSO : ScriptableObject
    {
        [SerializeField] private AnimationEventDefinition _defaultActionEvent;
        [SerializeField] private AnimationEventDefinition _vfxActionEvent;

        public AnimationEventDefinition DefaultActionEvent => _defaultActionEvent;
        public AnimationEventDefinition VfxActionEvent => _vfxActionEvent;
    }
}
