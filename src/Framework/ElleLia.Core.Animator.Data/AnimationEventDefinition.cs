/*
 * A serializable named animation event whose name AnimatorEvents passes to subscribers.
 */
using System;
using UnityEngine;

namespace ElleLia.Core.Animator.Data
{
    [Serializable]
    public class AnimationEventDefinition
    {
        [SerializeField] private string _name;

        public string Name => _name;
    }
}
