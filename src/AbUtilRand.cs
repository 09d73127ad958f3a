using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public static class AbUtilRand {
	private static System.Random r = new System.Random();
	/// <summary>
	/// Rands the range.
	/// </summary>
	/// <returns>The range.</returns>
	/// <param name="a">Lower bound.</param>
	/// <param name="b">Upper bound.</param>
	public static int RandRange(int a, int b) {
		// Next excludes its upper bound, so b + 1 makes b inclusive: RandRange(1, 3) returns 1, 2
		// or 3.
		int rand = r.Next(a, b + 1);
		return rand;
	}

	/// <summary>
	/// Rands the range.
	/// </summary>
	/// <returns>The range.</returns>
	/// <param name="a">Lower bound.</param>
	/// <param name="b">Upper bound.</param>
	public static float RandRange(float a, float b) {
		float range = b - a;
		// NextDouble is below 1, so b itself is never returned.
		double r_double = a + r.NextDouble() * range;
		return (float)r_double;
	}

	/// <summary>
	/// Rands the index of the range and avoid.
	/// </summary>
	/// <returns>The range and avoid.</returns>
	/// <param name="a">Lower bound.</param>
	/// <param name="b">Upper bound.</param>
	/// <param name="avoid">Avoid.</param>
	public static int RandRangeAndAvoid(int a, int b, int avoid) {
		// This first draw is always replaced inside the loop. After 100 misses, or when a == b ==
		// avoid, the avoided value is returned.
		int rand = AbUtilRand.RandRange(a, b);
		for (int i=0; i<100; i++) {
			rand = AbUtilRand.RandRange(a, b);
			if(rand != avoid) {
				break;
			}
		}

		return rand;
	}

	/// <summary>
	/// Rands the index of the range sequence.
	/// </summary>
	/// <returns>The range sequence.</returns>
	/// <param name="start">Start.</param>
	/// <param name="stop">Stop.</param>
	/// <param name="num">Number.</param>
	public static int[] RandRangeSeq(int start, int stop, int num) {
		int range_num = stop - start + 1;
		// num is capped at the range size: start 1, stop 5, num 8 gives all 5 values in random
		// order.
		if (range_num < num) {
			num = range_num;
		}
		
		List<int> rand_seq = new List<int>();
		List<int> rand_array = new List<int> ();
		for (int i=0; i<range_num; i++) {
			rand_seq.Add (start + i);
		}
		
		for (int i=0; i<num; i++) {
			int rand_idx = AbUtilRand.RandRange(0, rand_seq.Count - 1);
			rand_array.Add (rand_seq [rand_idx]);
			// Removing each picked value keeps the results distinct.
			rand_seq.RemoveAt (rand_idx);
		}
		
		return rand_array.ToArray ();
	}
}
