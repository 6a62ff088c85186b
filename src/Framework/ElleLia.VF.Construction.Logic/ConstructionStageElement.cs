/*
 * Pairs one stage element blueprint with its construction and tracks whether it has been built;
 * only this assembly can set the flag.
 */
using ElleLia.VF.Construction.Data;

namespace ElleLia.VF.Construction.Logic
{
    public class ConstructionStageElement
    {
        public IConstruction Construction { get; }
        public StageElementBlueprintSO Blueprint { get; }
        public bool IsBuilt { get; internal set; }

        public ConstructionStageElement(IConstruction p_construction, StageElementBlueprintSO p_blueprint)
        {
            Construction = p_construction;
            Blueprint = p_blueprint;
        }
    }
}
