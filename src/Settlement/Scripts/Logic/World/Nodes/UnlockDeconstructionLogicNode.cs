/*
 * Quest graph node that finds a construction by its serialized GUID through the scene's GUID
 * manager and unlocks its deconstruction. If the GUID resolves to nothing, or the object has no
 * DefaultBuildingManager, it logs an error and does nothing.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Quests.Logic;
using ElleLia.VF.Construction.Logic;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [NodeGroup("Constructions")]
    public class UnlockDeconstructionLogicNode : LogicNode
    {
        /// <summary>
        /// Set in the inspector; it must match the GUID of an object registered in the scene.
        /// </summary>
        [SerializeField] private string _constructionGuid;

        protected override void OnExecute(IObjectContainer p_playerContainer)
        {
            IObjectContainer construction = p_playerContainer.Scene.GetElement<IGuidSceneManager>(true).ResolveGuid(_constructionGuid);
            if (construction == null)
            {
                Debug.LogError("There is no object with guid " + _constructionGuid + "!");
                return;
            }
            DefaultBuildingManager buildingManager = construction.GetElement<DefaultBuildingManager>();
            if (buildingManager == null)
            {
                Debug.LogError("Object " + construction.GameObject.name + " does not have DefaultBuildingManager");
                return;
            }
            
            buildingManager.UnlockDeconstruction();
        }
    }
}
