// Stand-in for the Game Creator character's animation unit (Character.Animim) (Game Creator 2, Unity asset not available outside Unity).
using System;
using UnityEngine;

namespace GameCreator.Runtime.Characters
{
    [Serializable]
    public class CharacterAnimim
    {
        [SerializeField] private Transform _mannequin;

        public Transform Mannequin => _mannequin;
    }
}
