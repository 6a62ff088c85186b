/*
 * Installs an AnimatorObjectManager around the serialized Unity Animator.
 */
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.Core.Animator.Logic
{
    [RequireComponent(typeof(ObjectInstaller))]
    public class AnimatorObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField] private UnityEngine.Animator _animator;

        public override void Install()
        {
            // The manager's constructor adds it to the container, so the new instance needs no
            // field.
            new AnimatorObjectManager(Container, _animator);
        }
    }
}
