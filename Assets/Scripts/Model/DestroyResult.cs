/*
 * Sums destroyed item counts and their positions so an average spot can be taken after several
 * results are combined with +.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
    public struct DestroyResult
    {
        public readonly int Count;
        public readonly Vector3 Position;

        public DestroyResult(int count, Vector3 position)
        {
            this.Count = count;
            this.Position = position;
        }

        /// <summary>
        /// Example: two items at (0,0,0) and (2,0,0) give (1,0,0). A zero count divides by 1, which
        /// returns the raw sum.
        /// </summary>
        public Vector3 AveragePosition { get { return this.Position / (this.Count == 0 ? 1 : this.Count); } }

        public static DestroyResult operator +(DestroyResult r1, DestroyResult r2)
        {
            return new DestroyResult(r1.Count + r2.Count, r1.Position + r2.Position);
        }
    }
}
