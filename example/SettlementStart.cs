using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace VF.Settlement.Example
{
    public class SettlementStart
    {
        public const float FrameTime = 1f;

        public GameObject MenuWarrior { get; private set; }

        public void Build()
        {
            MenuWarrior = Object.Instantiate(Resources.Load<MenuWarriorManager>("Settlement/MenuWarrior")).gameObject;
        }

        public void RunFrames(int p_frames)
        {
            for (int i = 0; i < p_frames; i++)
                Host.RunFrame(FrameTime);
        }

        public void RunDays(int p_days, Action<int> p_onDayEnd)
        {
            for (int day = 1; day <= p_days; day++)
            {
                RunFrames(60);
                p_onDayEnd(day);
            }
        }
    }
}
