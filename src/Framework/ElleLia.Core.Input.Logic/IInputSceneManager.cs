/*
 * Exposes the scene's UI input layout and the event that is queried to decide whether UI input is
 * enabled.
 */
using ElleLia.Helpers;

namespace ElleLia.Core.Input.Logic
{
    public interface IInputSceneManager
    {
        event BoolDelegate EnableUiInput;

        UiInputLayout UiInputLayout { get; }
    }
}
