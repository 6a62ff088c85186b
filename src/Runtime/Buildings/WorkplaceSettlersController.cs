/*
 * Keeps a workplace's settler list and drops a settler when that settler's workplace changes to
 * anything other than this building.
 */
using ElleLia.VF.Settlement.Data;
namespace ElleLia.VF.Settlement.Logic
{
    public class WorkplaceSettlersController : SettlersController<WorkplaceAiManager>
    {
        private IWorkplaceSettlersControllable _building;

        public WorkplaceSettlersController(IWorkplaceSettlersControllable p_building, BuildingConfigSO p_config) : base(p_config)
        {
            _building = p_building;
        }

        public override bool AddSettler(WorkplaceAiManager p_settlerManager)
        {
            if (base.AddSettler(p_settlerManager))
            {
                // Unsubscribing first keeps a repeated add from attaching the handler twice.
                p_settlerManager.OnWorkplaceChanged -= SettlerWorkplaceChanged;
                p_settlerManager.OnWorkplaceChanged += SettlerWorkplaceChanged;
                return true;
            }

            return false;
        }

        public override bool RemoveSettler(WorkplaceAiManager p_settlerManager)
        {
            if (base.RemoveSettler(p_settlerManager))
            {
                p_settlerManager.OnWorkplaceChanged -= SettlerWorkplaceChanged;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The cast requires the sender to be a WorkplaceAiManager.
        /// </summary>
        private void SettlerWorkplaceChanged(IWorkplaceAiManager p_settlerManager)
        {
            if (p_settlerManager.Workplace != _building)
                RemoveSettler((WorkplaceAiManager)p_settlerManager);
        }
    }
}
