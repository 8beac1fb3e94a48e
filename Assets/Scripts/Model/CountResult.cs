/*
 * Merges two partial match counts into one result that carries a total count, the lowest and
 * highest index covered, a special flag and an optional swap index. A value of -1 in MinIndex,
 * MaxIndex or SwapIndex means "not set".
 */
using System;
using Assets.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts.Model
{
    public struct CountResult
    {
        public int Count;
        public bool HasSpecial;
        public int MinIndex;
        public int MaxIndex;
        public int SwapIndex;

        /// <summary>
        /// Starts with every index unset, so a result made only this way makes the merging
        /// constructor throw unless the other side sets its indexes.
        /// </summary>
        public CountResult(int count)
        {
            this.Count = count;
            this.HasSpecial = false;
            this.SwapIndex = -1;
            this.MinIndex = -1;
            this.MaxIndex = -1;
        }

        /// <summary>
        /// Example: r1 {Count 2, Min 3, Max 4} and r2 {Count 1, Min -1, Max -1} merge to {Count 3,
        /// Min 3, Max 4}. If both sides leave Min or Max unset, an exception is thrown.
        /// </summary>
        public CountResult(CountResult r1, CountResult r2)
        {
            this.Count = r1.Count + r2.Count;
            if (r1.MinIndex != -1 && r2.MinIndex != -1)
            {
                this.MinIndex = Mathf.Min(r1.MinIndex, r2.MinIndex);
            }
            else if (r1.MinIndex != -1)
            {
                this.MinIndex = r1.MinIndex;
            }
            else if (r2.MinIndex != -1)
            {
                this.MinIndex = r2.MinIndex;
            }
            else
            {
                throw new Exception("r1.MinIndex == -1 && r2.MinIndex == -1");
            }
            if (r1.MaxIndex != -1 && r2.MaxIndex != -1)
            {
                this.MaxIndex = Mathf.Max(r1.MaxIndex, r2.MaxIndex);
            }
            else if (r1.MaxIndex != -1)
            {
                this.MaxIndex = r1.MaxIndex;
            }
            else if (r2.MaxIndex != -1)
            {
                this.MaxIndex = r2.MaxIndex;
            }
            else
            {
                throw new Exception("r1.MaxIndex == -1 && r2.MaxIndex == -1");
            }
            this.HasSpecial = r1.HasSpecial | r2.HasSpecial;
            // The first set swap index wins, and r1 is preferred over r2.
            this.SwapIndex = r1.SwapIndex != -1 ? r1.SwapIndex : r2.SwapIndex;
        }

        /// <summary>
        /// Any special item forces the level to 1, whatever the count.
        /// </summary>
        public int ComboLevel { get { return this.HasSpecial ? 1 : this.Count; } }

        public int GenerateSwapIndex()
        {
            // A preset SwapIndex is returned as is. Otherwise an index is drawn from
            // Rnd.Range(MinIndex, MaxIndex + 1), which needs both bounds to be set.
            return this.SwapIndex != -1 ? this.SwapIndex : Rnd.Range(this.MinIndex, this.MaxIndex + 1);
        }
    }
}
