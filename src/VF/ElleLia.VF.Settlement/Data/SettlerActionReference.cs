/*
 * Scene component that packages one settler action: its type, a placement marker, whether to
 * sample the position to the ground, and separate action lists for male settlers, female settlers
 * and cancellation. All of these are set in the inspector and read through getters.
 */
using System;
using GameCreator.Runtime.Common;
using UnityEngine;
using GameCreator.Runtime.VisualScripting;

namespace ElleLia.VF.Settlement.Data
{
    public class SettlerActionReference : MonoBehaviour
    {
        [SerializeField] private SettlerActionType _type;
        [SerializeField] private bool _sampleToGround;
        [SerializeField] private Marker _marker;
        [SerializeField] private Actions _maleActions;
        [SerializeField] private Actions _femaleActions;
        [SerializeField] private Actions _cancelActions;

        public SettlerActionType Type => _type;
        public bool SampleToGround => _sampleToGround;
        public Marker Marker => _marker;
        public Actions MaleActions => _maleActions;
        public Actions FemaleActions => _femaleActions;
        public Actions CancelActions => _cancelActions;
    }
}
