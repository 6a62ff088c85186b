/*
 * Inspector references for one settler row on the worker board: a button, name, happiness and
 * profession texts, and an array of attribute entries. Each Attribute pairs a level text with a
 * focus GameObject, and the class only exposes these references.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Settlement.Presentation
{
    public class WorkerBoardSettlerReferences : MonoBehaviour
    {
        [Serializable]
        public class Attribute
        {
            public TextMeshProUGUI Level;

            public GameObject Focus;
        }

        [SerializeField] private Button _button;

        [SerializeField] private TextMeshProUGUI _name;

        [SerializeField] private TextMeshProUGUI _happiness;

        [SerializeField] private TextMeshProUGUI _profession;

        [SerializeField] private Attribute[] _attributes;

        public Button Button => _button;

        public TextMeshProUGUI Name => _name;

        public TextMeshProUGUI Happiness => _happiness;

        public TextMeshProUGUI Profession => _profession;

        public Attribute[] Attributes => _attributes;

    }
}
