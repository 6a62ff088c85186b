/*
 * UI component that offers named component lookups on inspector-listed objects and manages runtime
 * children cloned from a template. AddRuntimeElement instantiates the template under the
 * configured parent, or under this transform when none is set, activates the clone and tracks its
 * RectTransform. The destroy methods remove clones from that list and destroy their GameObjects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.Core.UI.Data
{
    public class UiElement : MonoBehaviour
    {
        [SerializeField] private UiElementReference[] _references;
        [SerializeField] private GameObject _runtimeElementTemplate;
        [SerializeField] private Transform _runtimeElementsParent;

        /// <summary>
        /// Tracks only the clones made by AddRuntimeElement; the list is exposed mutably through
        /// RuntimeElements.
        /// </summary>
        private readonly List<RectTransform> _runtimeElements = new List<RectTransform>();

        public Transform Transform => transform;
        public List<RectTransform> RuntimeElements => _runtimeElements;

        public T GetReference<T>(string p_name) where T : Component
        {
            foreach (UiElementReference reference in _references)
            {
                // The first exact, case-sensitive name match wins.
                if (reference.Name == p_name)
                {
                    // Gives null without logging if the referenced object has no component of type
                    // T.
                    return reference.Object.GetComponent<T>();
                }
            }

            // Reached only when no reference has that name.
            Debug.LogError($"[{name}] UI reference \"{p_name}\" not found");
            return null;
        }

        public RectTransform AddRuntimeElement()
        {
            Transform parent = _runtimeElementsParent != null ? _runtimeElementsParent : transform;
            GameObject element = Instantiate(_runtimeElementTemplate, parent);
            // The clone copies the template's active state, so it is activated here explicitly.
            element.SetActive(true);
            // The cast throws InvalidCastException unless the template's root has a RectTransform.
            RectTransform rectTransform = (RectTransform)element.transform;
            _runtimeElements.Add(rectTransform);
            return rectTransform;
        }

        public void DestroyRuntimeElement(RectTransform p_element)
        {
            _runtimeElements.Remove(p_element);
            // Unity defers the actual destruction to the end of the frame, but the element has
            // already left RuntimeElements.
            Destroy(p_element.gameObject);
        }

        public void DestroyAllRuntimeElements()
        {
            foreach (RectTransform element in _runtimeElements)
            {
                Destroy(element.gameObject);
            }

            // Cleared after the loop, since Destroy does not change the list during iteration.
            _runtimeElements.Clear();
        }
    }
}
