/*
 * Executes the registered settler action attached to a chosen GameObject. The
 * SettlerActionReference must sit on that object itself, and the controller is found through the
 * scene manager that the base Run stored before calling this. A missing object, component or
 * registration returns null, and then nothing runs.
 */
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [System.Serializable]
    [Version(1, 0, 2)]
    [Title("Execute Settler Action From GameObject")]
    [Category("EVVOVO/Execute Settler Action From GameObject")]
    [Image(typeof(IconVector3), ColorTheme.Type.Yellow)]
    internal sealed class InstructionExecuteSettlerActionFromGameObject : InstructionExecuteSettlerAction
    {
        [SerializeField] private PropertyGetGameObject _actionGameObject = new PropertyGetGameObject();

        public override string Title => "Execute Settler Action From GameObject";

        protected override SettlerActionController GetActionController(Args p_args, ISettlerActionsObjectManager p_settlerActionsObjectManager)
        {
            GameObject gameObject = _actionGameObject.Get(p_args);
            if (gameObject == null) { return null; }
            var actionReference = gameObject.GetComponent<Data.SettlerActionReference>();
            if (actionReference == null) { return null; }
            return _settlerActionsSceneManager.GetActionController(actionReference);
        }
    }
}
