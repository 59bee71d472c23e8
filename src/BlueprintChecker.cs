/*
 * Fills in a blueprint's missing bounds and total block count. Check recomputes bounds only when
 * both corners are zero and recomputes the count only when it is zero, and returns whether either
 * was recomputed.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using UnityEngine;

public class BlueprintChecker
{
	public static bool Check(Blueprint BP)
	{
		var recalced = false;
		if (BP.MaxCords == Vector3.zero && BP.MinCords == Vector3.zero)
		{
			var min = Vector3i.zero;
			var max = Vector3i.zero;
			CalculateLocalMinMax(BP, ref min, ref max);
			BP.MinCords = min;
			BP.MaxCords = max;
			recalced = true;
			AdvLogger.LogInfo("Recalculated min and max");
		}
		if (BP.TotalBlockCount == 0)
		{
			BP.TotalBlockCount = CalculateTotalBlockCount(BP);
			recalced = true;
			AdvLogger.LogInfo("Recalculated block count");
		}
		return recalced;
	}

	public static void CalculateLocalMinMax(Blueprint BP, ref Vector3i m, ref Vector3i M)
	{
		// These sentinels start the fold. With an empty BLP array, m stays (1000,1000,1000) and M
		// stays (-1000,-1000,-1000).
		m = new Vector3i(1000, 1000, 1000);
		M = new Vector3i(-1000, -1000, -1000);
		for (var i = 0; i < BP.BLP.Length; i++)
		{
			m = Vectors.Min(m, BP.BLP[i]);
			M = Vectors.Max(M, BP.BLP[i]);
		}
	}

	/// <summary>
	/// Counts this blueprint's BlockIds, then adds the totals of every entry in SCs recursively.
	/// For example, 10 own blocks plus sub-blueprints of 4 and 6 gives 20.
	/// </summary>
	public static int CalculateTotalBlockCount(Blueprint BP)
	{
		var blockCount = 0;
		blockCount += BP.BlockIds.Length;
		foreach (var blueprint in BP.SCs)
		{
			blockCount += CalculateTotalBlockCount(blueprint);
		}
		return blockCount;
	}
}
