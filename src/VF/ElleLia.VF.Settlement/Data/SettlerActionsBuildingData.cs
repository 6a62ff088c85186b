/*
 * Serializable settings for placing settler action points around a building: a ring between the
 * inner and outer radius, the spacing between points, points per chunk and a position offset. The
 * inspector keeps each number at 1 or more.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [Serializable]
    public class SettlerActionsBuildingData
    {
        [SerializeField, Min(1)] private float _innerRadius = 2f;
        [SerializeField, Min(1)] private float _outerRadius = 5f;
        [SerializeField, Min(1)] private float _radiusBetweenPoints = 2f;
        [SerializeField, Min(1)] private int _pointsPerChunk = 1;
        [SerializeField] private Vector3 _offset;

        public float InnerRadius => _innerRadius;
        public float OuterRadius => _outerRadius;
        public float RadiusBetweenPoints => _radiusBetweenPoints;
        public int PointsPerChunk => _pointsPerChunk;
        public Vector3 Offset => _offset;
    }
}
