/*
 * Scene UI contract: the interaction prompt panel, panel controllers looked up by type, and
 * switching cursor availability.
 */
using ElleLia.Core.UI.Data;

namespace ElleLia.Core.UI.Logic
{
    public interface IUISceneManager
    {
        PanelReferences InteractionPrompt { get; }

        T GetPanel<T>() where T : PanelController;

        void SetCursorAvailability(bool p_available);
    }
}
