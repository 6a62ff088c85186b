// Stand-in for GameCreator.Runtime.Characters.Character (Game Creator 2, Unity asset not available outside Unity).
using UnityEngine;

namespace GameCreator.Runtime.Characters
{
    public class Character : MonoBehaviour
    {
        [SerializeField] private CharacterAnimim _animim = new CharacterAnimim();

        private CharacterMotion _motion;

        public CharacterAnimim Animim => _animim;
        public CharacterMotion Motion => _motion ??= new CharacterMotion(this);
    }
}
