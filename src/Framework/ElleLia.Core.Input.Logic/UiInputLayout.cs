/*
 * Fixed set of UI input channels: close-panel and navigation-hold buttons plus a mouse-scroll
 * axis. Each is created once per layout.
 */
namespace ElleLia.Core.Input.Logic
{
    public class UiInputLayout
    {
        public InputButton ClosePanel { get; } = new InputButton();
        public InputAxis MouseScroll { get; } = new InputAxis();
        public InputButton NavigationHold { get; } = new InputButton();
    }
}
