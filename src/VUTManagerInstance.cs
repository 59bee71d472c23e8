/*
 * Owns the vehicles under test, each a main construct plus sub-spawns. It exposes their
 * constructables that are not null as one flat target list for test units, and reports every test
 * unit to each AI node on those constructs.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using UnityEngine;

public class VUTManagerInstance : I_TestUnitManager_VutManager
{
	private List<VUT> _Vuts = new List<VUT>();

	public Vector3 Offset
	{
		get;
		set;
	}

	public int VutCount
	{
		get { return _Vuts.Count; }
	}

	public I_Targetable GetTarget(int index)
	{
		return _Vuts[index].C;
	}

	public MainConstruct GetTargetConstructable(int index)
	{
		return _Vuts[index].C;
	}

	public void AddVUT(VUTSpec spec)
	{
		_Vuts.Add(new VUT(spec, Offset));
	}

	public int ConstructableCount
	{
		get
		{
			// Counts the main construct and each sub-spawn that is not null, in the same order
			// GetConstructableTarget walks.
			int sum =0;
			foreach (VUT vut in _Vuts)
			{
				if (vut.C != null) sum++;
				foreach (MainConstruct M in vut.SubSpawns)
				{
					if (M != null) sum++;
				}
			}
			return sum;
		}
	}

	public I_Targetable GetConstructableTarget(int index)
	{
		// Walks the same order as ConstructableCount and skips nulls. A VUT with a live main
		// construct and sub-spawns [null, B] maps index 0 to the main construct and 1 to B; an
		// index past the end returns null.
		int i = 0;
		foreach (VUT vut in _Vuts)
		{
			if(vut.C != null)
			{
				if(i == index)
				{
					return vut.C;
				}
				else
				{
					i++;
				}
			}

			foreach (MainConstruct M in vut.SubSpawns)
			{
				if (M != null)
				{
					if(i == index)
					{
						return M;
					}
					else
					{
						i++;
					}
				}
			}
		}
		return null;
	}

	public string GetVutHealthString()
	{
		string _vutString = "";

		foreach (VUT vut in _Vuts)
		{
			_vutString += vut.C.GetBlueprintName() + " " + Rounding.R2(vut.C.AllBasicsRestricted.GetFractionAliveBlocksIncludingSubConstructables() * 100) + "%, ";
			
			foreach (MainConstruct M in vut.SubSpawns)
			{
				_vutString += "<color=cyan>" + M.GetBlueprintName() + " " + Rounding.R2(M.AllBasicsRestricted.GetFractionAliveBlocksIncludingSubConstructables() * 100) + "%, " + "</color> ";
			}
		}

		return _vutString;
	}


	public void CleanUpTestWhenFinished()
	{
		foreach (VUT vut in _Vuts)
		{
			vut.DestroyAllConstructables();
		}
	}

	public void ProvideTargetInfo(I_VutManager_TestUnitManager iTargetInfo)
	{
		foreach (VUT vut in _Vuts)
		{
			if (vut.C != null)
			{
				foreach (AiNode aiNode in vut.C.NodeSetsRestricted.AiNodes.Nodes)
				{
					for (int index = 0; index < iTargetInfo.TestUnitCount; index++)
					{
						I_Targetable iTestUnitT = iTargetInfo.GetTarget(index);
						// Each test unit is reported to every AI node with its centre of mass and
						// all aim point types allowed.
						aiNode.targetManager.TargetDetected(iTestUnitT
                        , iTestUnitT.CentreOfMass
						, Vector3.zero
						, AimPointTypesAllowed.All());
					}
				}
			}

			foreach (MainConstruct M in vut.SubSpawns)
			{
                if (M != null)
				{
					foreach (AiNode aiNode in M.NodeSetsRestricted.AiNodes.Nodes)
					{
						for (int index = 0; index < iTargetInfo.TestUnitCount; index++)
						{
							I_Targetable iTestUnitT = iTargetInfo.GetTarget(index);
							aiNode.targetManager.TargetDetected(iTestUnitT
                                , iTestUnitT.CentreOfMass
								, Vector3.zero
								, AimPointTypesAllowed.All());
						}
					}
				}
			}
		}
	}

	public void NewSpawnFromAnExistingConstructable(MainConstruct C)
	{
		// New spawns always attach to the first VUT, so at least one VUT must exist before this is
		// called.
		_Vuts[0].SubSpawns.Add(C);
	}
}
