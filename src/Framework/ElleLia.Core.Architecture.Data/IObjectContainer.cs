/*
 * Element container for one scene object, exposing its scene, GameObject and GUID.
 */
using System;
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    public interface IObjectContainer : IElementsContainer
    {
        ISceneContainer Scene { get; }
        GameObject GameObject { get; }
        Guid Guid { get; }
    }
}
