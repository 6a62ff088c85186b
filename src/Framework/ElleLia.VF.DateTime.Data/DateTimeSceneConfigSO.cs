/*
 * Configuration for the scene clock: real seconds per game minute, the starting time of day, and
 * the save reference under which the clock's state is stored.
 */
using ElleLia.Core.Save.Data;
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
    [CreateAssetMenu(menuName = "Configs/DateTime/Date Time Scene Config")]
    public class DateTimeSceneConfigSO : ScriptableObject
    {
        /// <summary>
        /// The minimum keeps this value above zero when it is edited in the inspector.
        /// </summary>
        [SerializeField, Min(0.001f)] private float _secondsPerMinute = 1f;
        [SerializeField] private Time _startingTime;
        [SerializeField] private SaveContainerElementRef _saveReference;

        public float SecondsPerMinute => _secondsPerMinute;
        public Time StartingTime => _startingTime;
        public SaveContainerElementRef SaveReference => _saveReference;
    }
}
