/*
 * Project-level manager that exposes the configured default and VFX action events. Both are read
 * from the config asset on every access, so edits to the asset show up.
 */
using ElleLia.Core.Animator.Data;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.Core.Animator.Logic
{
    public class AnimationProjectManager : LogicManager<IProjectContainer>, IAnimationProjectManager
    {
        private readonly AnimationProjectConfigSO _config;

        public AnimationEventDefinition DefaultActionEvent => _config.DefaultActionEvent;
        public AnimationEventDefinition VfxActionEvent => _config.VfxActionEvent;

        /// <summary>
        /// The base constructor adds this manager to the project container's elements, so it can be
        /// found there by type.
        /// </summary>
        public AnimationProjectManager(IProjectContainer p_container, AnimationProjectConfigSO p_config) : base(p_container)
        {
            _config = p_config;
        }
    }
}
