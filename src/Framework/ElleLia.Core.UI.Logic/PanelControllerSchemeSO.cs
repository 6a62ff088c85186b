/*
 * An asset that holds a panel view object and has subclasses build a panel controller from base
 * data passed by reference.
 */
using UnityEngine;

namespace ElleLia.Core.UI.Logic
{
    public abstract class PanelControllerSchemeSO : ScriptableObject
    {
        [SerializeField] private GameObject _panelView;

        public GameObject PanelView => _panelView;

        public abstract PanelController CreatePanelController(ref PanelControllerBaseData p_baseData);
    }
}
