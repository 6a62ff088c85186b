/*
 * A type-keyed collection of elements: add any object, then fetch the first one or all of a given
 * type.
 */
using System.Collections.Generic;

namespace ElleLia.Core.Architecture.Data
{
    public interface IElementsContainer
    {
        void AddElement(object p_element);
        T GetElement<T>(bool p_required = false);
        IEnumerable<T> GetElements<T>();
    }
}
