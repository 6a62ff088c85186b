/*
 * Scene-level element container linked to its project, with Zenject resolution and prefab
 * instantiation at a position and rotation.
 */
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    public interface ISceneContainer : IElementsContainer
    {
        IProjectContainer Project { get; }
        T ResolveFromZenject<T>();
        GameObject InstantiatePrefab(GameObject p_prefab, Vector3 p_position, Quaternion p_rotation, Transform p_parent = null);
    }
}
