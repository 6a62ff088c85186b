/*
 * Serializable record of one settler's appearance: the blueprints and head elements it was built
 * from, the rig they bind to, the spawned part objects and the chosen hair color.
 */
using ElleLia.VF.Items.Inventory;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using Sirenix.OdinInspector;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data {
    [System.Serializable]
    public class SettlerBody {
        public bool IsPredefined = false;
        public BodyBlueprintSO BodyBlueprint;
        public HeadBlueprintSO HeadBlueprint;
        public HeadElementsSet HeadElements;
        public RigReference Rig;
        [Space]
        public GameObject BodyGO;
        public GameObject HeadGO;
        public GameObject HairGO;
        public GameObject EyebrowsGO;
        public GameObject BeardGO;
        public Color HairColor;
    }
}
