/*
 * Checks that the menu warrior stays idle for seven simulated frames and starts one of its two
 * clips on the eighth.
 */
using UnityEngine;
using VF.Settlement.Example;
using Xunit;

namespace VF.Settlement.Tests
{
    public class MenuWarriorTests
    {
        [Fact]
        public void PlaysOneOfItsClipsOnceTheIntervalHasPassed()
        {
            Host.Reset();
            var start = new SettlementStart();
            start.Build();
            Animator animator = start.MenuWarrior.GetComponent<Animator>();

            start.RunFrames(7);
            Assert.False(Played(animator));

            start.RunFrames(1);
            Assert.True(Played(animator));
        }

        /// <summary>
        /// Reads only layer 0, and passes if that layer is in either the WarriorStretch or the
        /// WarriorLookAround state.
        /// </summary>
        private static bool Played(Animator p_animator)
        {
            AnimatorStateInfo state = p_animator.GetCurrentAnimatorStateInfo(0);
            return state.IsName("WarriorStretch") || state.IsName("WarriorLookAround");
        }
    }
}
