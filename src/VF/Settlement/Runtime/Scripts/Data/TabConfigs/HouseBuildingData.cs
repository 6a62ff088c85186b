/*
 * Serializable set of scene references for a house building: the pouch spawn transform, separate
 * content objects for the player house and for expeditions, and the tax chest installer.
 */
using ElleLia.VF.Settlement.Logic;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [System.Serializable]
    public class HouseBuildingData
    {
        [SerializeField] private Transform _pouchesSpawn;

        [SerializeField] private GameObject _playerHouseContent;
        [SerializeField] private GameObject _expeditionContent;

        [SerializeField] private TaxChestObjectInstaller _taxChestInstaller;
        
        public Transform PouchesSpawn => _pouchesSpawn;
        public GameObject PlayerHouseContent => _playerHouseContent;
        public GameObject ExpeditionContent => _expeditionContent;
        public TaxChestObjectInstaller TaxChestInstaller => _taxChestInstaller;
    }
}
