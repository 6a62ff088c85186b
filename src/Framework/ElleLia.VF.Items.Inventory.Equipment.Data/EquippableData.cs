/*
 * Clothing equip data: the BodyPart value covered by the piece and the prefab that
 * EquipmentObjectManager instantiates on equip.
 */
using System;
using ElleLia.VF.Visualization.Body;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Equipment.Data
{
    [Serializable]
    public class EquippableData
    {
        [SerializeField] private BodyPart _coveredBodyParts;
        [SerializeField] private GameObject _prefab;

        public BodyPart CoveredBodyParts => _coveredBodyParts;
        public GameObject Prefab => _prefab;
    }
}
