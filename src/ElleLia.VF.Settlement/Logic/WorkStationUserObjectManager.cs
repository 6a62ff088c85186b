/*
 * Tracks which work station stage an object container's user is in, and notifies subscribers
 * whenever that stage actually changes. The previous stage is also kept.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Save.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public class WorkStationUserObjectManager : LogicManager<IObjectContainer>, IWorkStationUserObjectManager
    {
        public event Action<IWorkStationStageManager> OnStageChanged;
        public IWorkStationStageManager Stage
        {
            get => _stage;
            // Assigning the current value again does nothing. Otherwise, the old stage is saved
            // into _lastStage first, and then listeners get the new one.
            set
            {
                if (_stage == value)
                {
                    return;
                }

                _lastStage = _stage;
                _stage = value;
                OnStageChanged?.Invoke(_stage);
            }
        }

        protected IWorkStationStageManager _stage;
        protected IWorkStationStageManager _lastStage;

        public WorkStationUserObjectManager(IObjectContainer p_container) : base(p_container)
        {
        }

        /// <summary>
        /// Clearing the event drops every subscriber, so none are notified after disposal.
        /// </summary>
        public virtual void DisposeElement()
        {
            OnStageChanged = null;
        }
    }
}
