/*
 * Describes one animation asset: how long it lasts, the named events raised each time it
 * completes, and a Wwise sound posted when it starts.
 */
using System;
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.Core.Animator.Data
{
    [CreateAssetMenu(menuName = "Animator/Animation Data")]
    public class AnimationDataSO : DatabaseElementSO
    {
        /// <summary>
        /// Seconds, kept non-negative in the inspector.
        /// </summary>
        [SerializeField, Min(0)] private float _length;
        [SerializeField] private AnimationEventDefinition[] _events = Array.Empty<AnimationEventDefinition>();
        [SerializeField] private AK.Wwise.Event _mainSfx;

        public float Length => _length;
        public AnimationEventDefinition[] Events => _events;
        public AK.Wwise.Event MainSfx => _mainSfx;
    }
}
