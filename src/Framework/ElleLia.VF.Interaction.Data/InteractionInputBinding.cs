/*
 * Serializable pair that maps an input name to its display binding text. InteractionSceneManager
 * searches these by Input.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.Interaction.Data
{
    [Serializable]
    public class InteractionInputBinding
    {
        [SerializeField] private string _input;
        [SerializeField] private string _binding;

        public string Input => _input;
        public string Binding => _binding;
    }
}
