/*
 * Generates randomly spread 2D points inside a ring centred on the origin, keeping any two points
 * at least a set spacing apart, in the manner of Poisson disc sampling. Sample lazily yields new
 * points as it grows them out from an active list. Every accepted point is kept in a list shared
 * across calls, so a later call only adds points that respect earlier ones until Reset clears the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.Utility
{
    public class PoissonDiscRing
    {
        /// <summary>
        /// Number of random candidates tried around one active point before that point is retired.
        /// </summary>
        private const int ATTEMPTS = 30;

        private readonly List<Vector2> _points = new List<Vector2>();

        public float RadiusBetweenPoints { get; set; }
        public float InnerRadius { get; set; }
        public float OuterRadius { get; set; }

        public void Reset()
        {
            _points.Clear();
        }

        public IEnumerable<Vector2> Sample()
        {
            // Non-positive spacing or an inverted ring yields nothing. With zero spacing every
            // candidate would equal its origin and pass the distance test, so the loop would never
            // end.
            if (RadiusBetweenPoints <= 0f || OuterRadius < InnerRadius)
            {
                yield break;
            }

            // Stored points reseed the active list, so a call after a finished run retries them
            // and may find no room at all.
            List<Vector2> active = new List<Vector2>(_points);
            if (active.Count == 0)
            {
                float angle = Random.Range(0f, 2f * Mathf.PI);
                // Taking the square root of a uniform pick between the squared radii spreads the
                // first point evenly over the ring's area instead of bunching it near the inner
                // edge.
                float radius = Mathf.Sqrt(Random.Range(InnerRadius * InnerRadius, OuterRadius * OuterRadius));
                Vector2 first = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
                _points.Add(first);
                active.Add(first);
                yield return first;
            }

            while (active.Count > 0)
            {
                int index = Random.Range(0, active.Count);
                Vector2 origin = active[index];
                bool found = false;
                for (int i = 0; i < ATTEMPTS && !found; i++)
                {
                    float angle = Random.Range(0f, 2f * Mathf.PI);
                    // Candidates lie between one and two spacings from their origin point.
                    float distance = Random.Range(RadiusBetweenPoints, 2f * RadiusBetweenPoints);
                    Vector2 candidate = origin + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * distance;
                    if (IsValid(candidate))
                    {
                        // Points are stored before being yielded, so stopping the enumeration
                        // early still keeps every point already returned.
                        _points.Add(candidate);
                        active.Add(candidate);
                        found = true;
                        yield return candidate;
                    }
                }

                // An origin with no room after all attempts leaves the active list. Sampling ends
                // once every origin has been retired.
                if (!found)
                {
                    active.RemoveAt(index);
                }
            }
        }

        private bool IsValid(Vector2 p_candidate)
        {
            float sqrRadius = p_candidate.sqrMagnitude;
            // Squared lengths are compared to avoid square roots. For example, an inner radius of
            // 2 and an outer radius of 5 accept squared radii from 4 to 25.
            if (sqrRadius < InnerRadius * InnerRadius || sqrRadius > OuterRadius * OuterRadius)
            {
                return false;
            }

            float sqrMinDistance = RadiusBetweenPoints * RadiusBetweenPoints;
            foreach (Vector2 point in _points)
            {
                if ((point - p_candidate).sqrMagnitude < sqrMinDistance)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
