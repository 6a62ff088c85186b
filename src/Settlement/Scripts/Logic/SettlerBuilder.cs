/*
 * Builds the visual body of a settler from a scheme asset by picking random body and head
 * blueprints, a random head-element set and a random hair color. A fresh build instantiates the
 * body prefab and reaches its mannequin through the GameCreator Character component. It then binds
 * the rig, replaces the head and attaches hair, beard and eyebrows tinted with the shared hair
 * color. The overload taking an existing settler reuses that settler's SettlerBody and body
 * GameObject, re-rolls the blueprints and rebuilds only the head. Prefabs go through the scene
 * container when one was given, otherwise through EditorInstantiate.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Utility;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlerBuilder
    {
        /// <summary>
        /// Optional; when null, every instantiation falls back to EditorInstantiate.
        /// </summary>
        private readonly ISceneContainer _sceneContainer;

        public SettlerBuilder(ISceneContainer p_sceneContainer = null)
        {
            _sceneContainer = p_sceneContainer;
        }

        public SettlerBody Build(SettlerSchemeSO p_settlerScheme)
        {
            // Spawns at the world origin.
            return Build(p_settlerScheme, Vector3.zero);
        }
        
        public SettlerBody Build(SettlerSchemeSO p_settlerScheme, Vector3 p_position)
        {
            // The int Random.Range excludes its maximum, so with three bodies the index is 0, 1 or
            // 2; an empty array yields index 0 and the lookup throws.
            SettlerBody settler = new SettlerBody()
            {
                BodyBlueprint = p_settlerScheme.Bodies[Random.Range(0, p_settlerScheme.Bodies.Length)], HeadBlueprint = p_settlerScheme.Heads[Random.Range(0, p_settlerScheme.Heads.Length)],
            };
            // Head elements must be chosen before CreateBody, because CreateHead reads them to
            // attach hair, beard and eyebrows.
            settler.HeadElements = settler.HeadBlueprint.GetRandomHeadElementsSet();
            CreateBody(settler, p_position);
            // Warp moves the NavMeshAgent directly to the spawn position after instantiation.
            settler.BodyGO.GetComponentInChildren<UnityEngine.AI.NavMeshAgent>().Warp(p_position);
            return settler;
        }
        
        /// <summary>
        /// Falls back to a fresh build at the origin when the origin object is null or has no
        /// SettlerAiInstaller body.
        /// </summary>
        public SettlerBody Build(SettlerSchemeSO p_settlerScheme, GameObject p_originSettler)
        {
            if (p_originSettler == null)
            {
                return Build(p_settlerScheme);
            }

            SettlerBody settlerBody = p_originSettler.GetComponent<SettlerAiInstaller>()?.Body;
            if (settlerBody == null)
            {
                return Build(p_settlerScheme);
            }
            MannequinReferences mannequinReferences = GetMannequinReferences(p_originSettler);
            // New blueprints are rolled, but the existing body GameObject is kept; only the head
            // is rebuilt from the new HeadBlueprint.
            SetupBlueprints(settlerBody, p_settlerScheme);
            SetupBody(settlerBody, mannequinReferences.RigTransform, p_originSettler);
            CreateHead(settlerBody, mannequinReferences.HeadTransform);
            return settlerBody;
        }

        /// <summary>
        /// Rotation is always identity; the parent, when given, places the new object under the
        /// head transform.
        /// </summary>
        private GameObject Instantiate(GameObject p_prefab, Vector3 p_position, Transform p_parentTransform = null)
        {
            if (_sceneContainer != null)
            {
                return _sceneContainer.InstantiatePrefab(p_prefab, p_position, Quaternion.identity, p_parentTransform);
            }
            return p_prefab.EditorInstantiate(p_position, Quaternion.identity, p_parentTransform);
        }
        
        private void SetupBlueprints(SettlerBody p_settlerBody, SettlerSchemeSO p_settlerScheme)
        {
            p_settlerBody.BodyBlueprint = p_settlerScheme.Bodies[Random.Range(0, p_settlerScheme.Bodies.Length)];
            p_settlerBody.HeadBlueprint = p_settlerScheme.Heads[Random.Range(0, p_settlerScheme.Heads.Length)];
            p_settlerBody.HeadElements = p_settlerBody.HeadBlueprint.GetRandomHeadElementsSet();
        }

        private void CreateBody(SettlerBody p_settlerBody, Vector3 p_position)
        {
            GameObject bodyGameObject = Instantiate(p_settlerBody.BodyBlueprint.Prefab, p_position);
            MannequinReferences mannequinReferences = GetMannequinReferences(bodyGameObject);
            SetupBody(p_settlerBody, mannequinReferences.RigTransform, bodyGameObject);
            CreateHead(p_settlerBody, mannequinReferences.HeadTransform);
        }

        private void SetupBody(SettlerBody p_settlerBody, Transform p_rigTransform, GameObject p_bodyGO)
        {
            // The rig must be set before CreateHead, which binds the head and every head element
            // through it.
            p_settlerBody.Rig = p_rigTransform.GetComponentInChildren<RigReference>();
            p_settlerBody.BodyGO = p_bodyGO;
            p_settlerBody.Rig.BindToBody(p_bodyGO);
        }

        private void CreateHead(SettlerBody p_settlerBody, Transform p_headTransform)
        {
            // Only the first child is removed; Unity's Destroy is deferred to the end of the
            // frame, so the old head still exists while the new one is added.
            if (p_headTransform.childCount > 0)
            {
                Object.Destroy(p_headTransform.GetChild(0).gameObject);
            }
            GameObject headGameObject = Instantiate(p_settlerBody.HeadBlueprint.Prefab, Vector3.zero, p_headTransform);
            p_settlerBody.HeadGO = headGameObject;
            p_settlerBody.Rig.BindToRig(headGameObject);
            // One color is picked per settler and shared by hair, beard and eyebrows; an empty
            // HairColors array makes the lookup throw.
            int randomHairColorIndex = Random.Range(0, p_settlerBody.HeadBlueprint.HairColors.Length);
            p_settlerBody.HairColor = p_settlerBody.HeadBlueprint.HairColors[randomHairColorIndex];
            // Null elements are skipped; for example, a set without a beard leaves BeardGO unset.
            if (p_settlerBody.HeadElements.Hair != null)
            {
                p_settlerBody.HairGO = p_settlerBody.Rig.InstantiateAndBind(p_settlerBody.HeadElements.Hair.ElementPrefab, p_settlerBody.HeadGO.transform);
                ChangeMeshMaterialColor(p_settlerBody.HairGO, p_settlerBody.HairColor);
            }

            if (p_settlerBody.HeadElements.Beard != null)
            {
                p_settlerBody.BeardGO = p_settlerBody.Rig.InstantiateAndBind(p_settlerBody.HeadElements.Beard.ElementPrefab, p_settlerBody.HeadGO.transform);
                ChangeMeshMaterialColor(p_settlerBody.BeardGO, p_settlerBody.HairColor);
            }

            if (p_settlerBody.HeadElements.Eyebrows != null)
            {
                p_settlerBody.EyebrowsGO = p_settlerBody.Rig.InstantiateAndBind(p_settlerBody.HeadElements.Eyebrows.ElementPrefab, p_settlerBody.HeadGO.transform);
                ChangeMeshMaterialColor(p_settlerBody.EyebrowsGO, p_settlerBody.HairColor);
            }
        }

        private MannequinReferences GetMannequinReferences(GameObject p_bodyGO)
        {
            // The chain runs from the Character component in the children to its Animim.Mannequin
            // and then to the MannequinReferences on it.
            return p_bodyGO.GetComponentInChildren<GameCreator.Runtime.Characters.Character>().Animim.Mannequin.GetComponent<MannequinReferences>();
        }

        /// <summary>
        /// Reapplies the stored HairColor; missing element objects are skipped by the null check in
        /// ChangeMeshMaterialColor.
        /// </summary>
        public static void ColorUpHair(SettlerBody p_settlerBody)
        {
            Color hairColor = p_settlerBody.HairColor;
            ChangeMeshMaterialColor(p_settlerBody.HairGO, hairColor);
            ChangeMeshMaterialColor(p_settlerBody.BeardGO, hairColor);
            ChangeMeshMaterialColor(p_settlerBody.EyebrowsGO, hairColor);
        }
        
        private static void ChangeMeshMaterialColor(GameObject p_gameObject, Color p_color)
        {
            if (p_gameObject == null)
            {
                return;
            }
            // Renderer.material returns this renderer's own material instance, so the _HairColor
            // tint affects only this object.
            p_gameObject.GetComponentInChildren<Renderer>().material.SetColor("_HairColor", p_color);
        }
    }
}
