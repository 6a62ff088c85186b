/*
 * Spawns pouch objects from the prefab in the items scene config and returns the inventory manager
 * found on the spawned object's container. The filled variant then adds the given stacks to that
 * inventory.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Pouches.Logic
{
    public class PouchesSceneManager : LogicManager<ISceneContainer>, IPouchesSceneManager
    {
        private readonly ItemsSceneConfigSO _config;

        public PouchesSceneManager(ISceneContainer p_container, ItemsSceneConfigSO p_config) : base(p_container)
        {
            _config = p_config;
        }

        public IInventoryObjectManager CreatePouch(bool p_atPlayerPosition)
        {
            IObjectContainer player = Container.Project.Player;
            // Falls back to the world origin when placement at the player is not requested or
            // there is no player.
            Vector3 position = p_atPlayerPosition && player != null ? player.GameObject.transform.position : Vector3.zero;
            GameObject pouch = Container.InstantiatePrefab(_config.PouchPrefab, position, Quaternion.identity);
            return pouch.GetComponent<ObjectInstaller>().ObjectContainer.GetElement<IInventoryObjectManager>(true);
        }

        public IInventoryObjectManager CreatePouch(ItemStack[] p_stacks, bool p_atPlayerPosition)
        {
            IInventoryObjectManager inventory = CreatePouch(p_atPlayerPosition);
            // The weight limit is lifted only while filling, so weight alone rejects no stack;
            // other add checks still apply. Afterwards the flag is set to false, not restored to
            // its earlier value, and the Add results are not checked.
            inventory.ForceIgnoreMaxWeight = true;
            foreach (ItemStack stack in p_stacks)
            {
                inventory.Add(stack);
            }
            inventory.ForceIgnoreMaxWeight = false;
            return inventory;
        }
    }
}
