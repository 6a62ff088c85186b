/*
 * Scene-wide lookup of object containers by Guid. Containers added through Register are kept in a
 * list, and ResolveGuid searches it linearly, returning the first match or null.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.Core.Identification.Logic
{
    public class GuidSceneManager : LogicManager<ISceneContainer>, IGuidSceneManager
    {
        private readonly List<IObjectContainer> _objects = new List<IObjectContainer>();

        public GuidSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public void Register(IObjectContainer p_object)
        {
            // Duplicates are not checked, so an object registered twice needs two Unregister calls
            // to disappear.
            _objects.Add(p_object);
        }

        public void Unregister(IObjectContainer p_object)
        {
            _objects.Remove(p_object);
        }

        public IObjectContainer ResolveGuid(Guid p_guid)
        {
            return _objects.Find(p_x => p_x.Guid == p_guid);
        }

        public IObjectContainer ResolveGuid(string p_guid)
        {
            // Malformed strings, null included, give null instead of throwing.
            return Guid.TryParse(p_guid, out Guid guid) ? ResolveGuid(guid) : null;
        }
    }
}
