/*
 * Component that lists a panel's UI elements, set in the inspector, and exposes its own Transform
 * as the panel root.
 */
using UnityEngine;

namespace ElleLia.Core.UI.Data
{
    public class PanelReferences : MonoBehaviour
    {
        [SerializeField] private UiElement[] _panelElements;

        public UiElement[] PanelElements => _panelElements;
        public Transform PanelTransform => transform;
    }
}
