/*
 * Configuration asset for an interactable door: a name, opening and closing durations, the angle
 * it opens to, and the Wwise audio events for its opening and closing sounds.
 */
using UnityEngine;

namespace ElleLia.VF.Construction.Data
{
    [CreateAssetMenu(menuName = "Configs/Construction/Door Interactable Config")]
    public class DoorInteractableConfigSO : ScriptableObject
    {
        [SerializeField] private string _doorName;
        [SerializeField] private float _openTime;
        [SerializeField] private float _closeTime;
        [SerializeField] private float _openAngle;
        [SerializeField] private AK.Wwise.Event _openSfx;
        [SerializeField] private AK.Wwise.Event _closeSfx;

        public string DoorName => _doorName;
        public float OpenTime => _openTime;
        public float CloseTime => _closeTime;
        public float OpenAngle => _openAngle;
        public AK.Wwise.Event OpenSfx => _openSfx;
        public AK.Wwise.Event CloseSfx => _closeSfx;
    }
}
