/*
 * Scene manager that posts and stops Wwise events and keeps the event/target pairs it has posted,
 * exposed read-only as Playing. Post adds a pair after posting, and Stop removes every matching
 * pair after stopping. Both ignore null events.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.Core.Audio.Logic
{
    public class SceneAudioManager : LogicManager<ISceneContainer>, ISceneAudioManager
    {
        /// <summary>
        /// Duplicates are kept: posting the same event on the same target twice adds two entries,
        /// and one Stop removes both.
        /// </summary>
        private readonly List<KeyValuePair<AK.Wwise.Event, GameObject>> _playing = new List<KeyValuePair<AK.Wwise.Event, GameObject>>();

        public IReadOnlyList<KeyValuePair<AK.Wwise.Event, GameObject>> Playing => _playing;

        public SceneAudioManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public void Post(AK.Wwise.Event p_event, GameObject p_target)
        {
            if (p_event == null)
            {
                return;
            }

            p_event.Post(p_target);
            _playing.Add(new KeyValuePair<AK.Wwise.Event, GameObject>(p_event, p_target));
        }

        public void Stop(AK.Wwise.Event p_event, GameObject p_target)
        {
            if (p_event == null)
            {
                return;
            }

            p_event.Stop(p_target);
            // Both the event and the target must match; a Stop with a null target removes only
            // pairs posted with a null target.
            _playing.RemoveAll(p_x => p_x.Key == p_event && p_x.Value == p_target);
        }
    }
}
