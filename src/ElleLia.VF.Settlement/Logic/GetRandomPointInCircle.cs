/*
 * Picks a random point on the active terrain within a horizontal circle around a position and
 * writes it to a Vector3 target. The position and integer radius are read from their properties,
 * the X and Z are offset, and then the height is replaced by the terrain surface height there.
 */
using System;
using System.Threading.Tasks;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    [Title("Get Random Point In Circle")]
    [Category("EVVOVO/Get Random Point In Circle")]
    [Image(typeof(IconVector3), ColorTheme.Type.Blue)]

    [Serializable]
    [VersionAttribute(1, 0, 2)]

    public class GetRandomPointInCircle : Instruction
    {
        [SerializeField] protected PropertyGetPosition _position = new PropertyGetPosition();
        [SerializeField] protected PropertyGetInteger _radius = new PropertyGetInteger();
        [SerializeField] protected PropertySetVector3 _save = new PropertySetVector3();

        public override string Title => "Get Random Point In Circle";

        // RUN METHOD: -------------------------------------------------------------------------

        protected override Task Run(Args p_args)
        {
            var position = _position.Get(p_args);
            var radius = _radius.Get(p_args);

            // The unit-circle sample has length at most 1, and its y component is used for world
            // Z. For example, a radius of 5 and a sample of (0.6, -0.2) move the point +3 on X and
            // -1 on Z.
            var point = UnityEngine.Random.insideUnitCircle;
            position.x += radius * point.x;
            position.z += radius * point.y;
            // SampleHeight gives a height relative to the terrain's own origin, so the terrain's
            // world Y is added. The incoming Y is discarded, and this step needs
            // Terrain.activeTerrain to be set.
            position.y = UnityEngine.Terrain.activeTerrain.SampleHeight(position) + UnityEngine.Terrain.activeTerrain.GetPosition().y;

            _save.Set(position, p_args);

            return DefaultResult;
        }
    }
}
