/*
 * Plain struct that bundles the scene container and panel root handed to PanelController
 * constructors.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Data;

namespace ElleLia.Core.UI.Logic
{
    public struct PanelControllerBaseData
    {
        public ISceneContainer SceneContainer;
        public PanelReferences PanelReferences;
    }
}
