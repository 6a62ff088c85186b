/*
 * Resolves an object container from a Guid or from its string form.
 */
using System;
using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Identification.Logic
{
    public interface IGuidSceneManager
    {
        IObjectContainer ResolveGuid(Guid p_guid);
        IObjectContainer ResolveGuid(string p_guid);
    }
}
