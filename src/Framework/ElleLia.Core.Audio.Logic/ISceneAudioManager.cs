/*
 * Contract for posting and stopping Wwise events on a given GameObject.
 */
using UnityEngine;

namespace ElleLia.Core.Audio.Logic
{
    public interface ISceneAudioManager
    {
        void Post(AK.Wwise.Event p_event, GameObject p_target);
        void Stop(AK.Wwise.Event p_event, GameObject p_target);
    }
}
