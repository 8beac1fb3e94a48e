/*
 * Declares the result record that pattern checks return and the two groups of fixed integer shapes
 * that those checks can reference. PatternResult carries a success flag, the matched shape and the
 * swap cell, and a failed result marks the missing cell with -1.
 */
using GameModel;

namespace Assets.Scripts.Model
{
	public struct PatternResult
	{
		public readonly bool Result;

		public readonly int[] Pattern;

		public int SwapX;

		public int SwapY;

		public PatternResult(bool result, int[] pattern, int swapX, int swapY)
		{
			Result = result;
			SwapX = swapX;
			SwapY = swapY;
			Pattern = pattern;
		}

		/// <summary>
		/// Failure form: there is no shape, and both swap coordinates are -1, which is outside any
		/// grid index.
		/// </summary>
		public PatternResult(bool result)
		{
			Result = result;
			Pattern = null;
			SwapX = -1;
			SwapY = -1;
		}
	}

	public static class Pattern
	{
		/// <summary>
		/// Each shape is ten integers whose first two values are 0, 0. The fields are mutable
		/// public statics.
		/// </summary>
		public static int[] L1 = new int[] { 0, 0, 0, 1, 0, 2, -1, 2, -2, 2 };

		public static int[] L2 = new int[] { 0, 0, 0, 1, 0, 2, 1, 2, 2, 2 };

		public static int[] L3 = new int[] { 0, 0, 0, 1, 0, 2, 1, 0, 2, 0 };

		public static int[] L4 = new int[] { 0, 0, 1, 0, 2, 0, 2, 1, 2, 2 };

		public static int[] T1 = new int[] { 0, 0, 1, 0, 2, 0, 1, 1, 1, 2 };

		public static int[] T2 = new int[] { 0, 0, 0, 1, 0, 2, -1, 2, 1, 2 };

		public static int[] T3 = new int[] { 0, 0, 0, 1, 0, 2, 1, 1, 2, 1 };

		public static int[] T4 = new int[] { 0, 0, 0, 1, 0, 2, -1, 1, -2, 1 };

		/// <summary>
		/// These groups hold references to the arrays above rather than copies, so editing an
		/// element of L1 also changes what AllL[0] returns.
		/// </summary>
		public static int[][] AllL = new int[][] { L1, L2, L3, L4 };

		public static int[][] AllT = new int[][] { T1, T2, T3, T4 };
	}
}
