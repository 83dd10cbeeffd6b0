/*
 * Shuffles lists in place with an injectable range function, and defines small range structs whose
 * min and max are both inclusive. randRange is called like Random.Range(int, int): min inclusive,
 * max exclusive.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class RandomUtil
{
	public static void Shuffle<T>(List<T> list)
	{
		Shuffle(list, 0, list.Count, Random.Range);
	}

	public static void Shuffle<T>(List<T> list, System.Func<int, int, int> randRange)
	{
		Shuffle(list, 0, list.Count, randRange);
	}

	/// <summary>
	/// Fisher–Yates over [startIndex, endIndex): each position i swaps with a random index in [i,
	/// endIndex). Bounds are clamped first, and lists or ranges with fewer than two elements are
	/// left untouched.
	/// </summary>
	public static void Shuffle<T>(List<T> list, int startIndex, int endIndex, System.Func<int, int, int> randRange)
	{
		if (list == null || list.Count <= 1)
		{
			return;
		}
		startIndex = Mathf.Clamp(startIndex, 0, list.Count - 1);
		// For example, with Count 5, startIndex 3 and endIndex 10, endIndex becomes 5 and total is
		// 2, so only the last two items may swap.
		endIndex = Mathf.Clamp(endIndex, startIndex, list.Count);

		var total = endIndex - startIndex;
		if (total <= 1)
		{
			return;
		}
		for (int i = startIndex; i < endIndex; i++)
		{
			var rIndex = randRange(i, endIndex);
			if (i != rIndex)
			{
				var t = list[i];
				list[i] = list[rIndex];
				list[rIndex] = t;
			}
		}
	}

	/// <summary>
	/// Refills the given list, or a new one if it is null, with 0..n−1 and shuffles it, producing a
	/// random permutation; any previous contents are discarded.
	/// </summary>
	public static List<int> ShuffleList(List<int> list, int n, System.Func<int, int, int> randRange)
	{
		if (list == null)
			list = new List<int>();
		list.Clear();
		list.Capacity = n;
		for (int i = 0; i < n; i++)
		{
			list.Add(i);
		}

		RandomUtil.Shuffle(list, randRange);

		return list;
	}

	public static List<int> ShuffleList(int n, System.Func<int, int, int> randRange)
	{
		return ShuffleList(null, n, randRange);
	}
}

public struct IntRange
{
	public int min;
	public int max;

	public static IntRange Make(int min, int max)
	{
		return new IntRange{ min = min, max = max };
	}

	public bool Contains(int v)
	{
		return v >= min && v <= max;
	}

	public int DistanceTo(int v)
	{
		if (v < min)
		{
			return min - v;
		}
		else if (v > max)
		{
			return v - max;
		}
		return 0;
	}

	/// <summary>
	/// Passes max + 1 because the int max of Random.Range is exclusive. A one-value or inverted
	/// range returns min without drawing.
	/// </summary>
	public int RandomPick()
	{
		var n = max - min + 1;
		if (n > 1)
			return Random.Range(min, max + 1);
		return min;
	}

	public int RandomPick(System.Func<int, int, int> randomRangeFunc)
	{
		var n = max - min + 1;
		if (n > 1)
			return randomRangeFunc(min, max + 1);
		return min;
	}

	public override string ToString ()
	{
		return string.Format("[{0}..{1}]", min, max);
	}
}

public struct FloatRange
{
	public float min;
	public float max;

	public static FloatRange Make(float min, float max)
	{
		return new FloatRange{ min = min, max = max };
	}

	public override string ToString ()
	{
		return string.Format("[{0}, {1}]", min, max);
	}
}
