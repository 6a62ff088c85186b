// Stand-in for the Game Creator character's motion unit (Character.Motion) (Game Creator 2, Unity asset not available outside Unity).
using System;
using GameCreator.Runtime.Common;
using UnityEngine;

namespace GameCreator.Runtime.Characters
{
    public class CharacterMotion
    {
        private readonly Character _character;

        internal CharacterMotion(Character p_character)
        {
            _character = p_character;
        }

        public void MoveToMarker(Marker p_marker, float p_stopDistance, Action<Character, bool> p_onFinish, int p_priority)
        {
            Transform transform = _character.transform;
            Vector3 target = p_marker.transform.position;
            float distance = Vector3.Distance(transform.position, target);
            // Teleports to the stop distance and finishes at once; Game Creator moves there over
            // frames.
            if (distance > p_stopDistance)
            {
                transform.position = target + (transform.position - target) * (p_stopDistance / distance);
            }

            transform.rotation = p_marker.transform.rotation;
            p_onFinish?.Invoke(_character, true);
        }
    }
}
