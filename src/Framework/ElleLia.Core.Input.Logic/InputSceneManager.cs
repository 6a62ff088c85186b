/*
 * Scene input manager that holds the UI input layout. Whether UI input is enabled is decided by
 * invoking the EnableUiInput handlers, and PressClosePanel fires the close-panel button only in
 * that case.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Helpers;

namespace ElleLia.Core.Input.Logic
{
    public class InputSceneManager : LogicManager<ISceneContainer>, IInputSceneManager
    {
        public event BoolDelegate EnableUiInput;

        public UiInputLayout UiInputLayout { get; } = new UiInputLayout();

        /// <summary>
        /// False when there are no subscribers; otherwise the handlers' results are combined with
        /// BoolDelegateOperation.Or.
        /// </summary>
        public bool IsUiInputEnabled => EnableUiInput != null && EnableUiInput.InvokeAllMembers(BoolDelegateOperation.Or);

        public InputSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public void PressClosePanel()
        {
            if (IsUiInputEnabled)
            {
                UiInputLayout.ClosePanel.Perform();
            }
        }
    }
}
