/*
 * Force source wrapping a construct already in the world. Spawn hands back that same construct
 * without placing it, and the blueprint is converted from it on demand.
 */
using System;
using Assets.Scripts;
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Fleets.Forces;
using UnityEngine;

public class ForceLiveConstructableSource : AbstractForceSource
{
	public ForceLiveConstructableSource(MainConstruct c, ForceData data) : base(data)
	{
		this.C = c;
		this.Data.Name = this.C.GetName();
		this.Data.constructableType = this.C.GetConstructableType();
	}

	public override MainConstruct Spawn(Vector3d universePosition, Quaternion r, ObjectId team, Force f, NetworkViewID nvid)
	{
		return this.C;
	}

	public override Blueprint GetBlueprint()
	{
		return BlueprintConverter.Convert(this.C, false);
	}

	public override ForceSource Type
	{
		get
		{
			return ForceSource.LiveConstructable;
		}
	}

	public override ResourcePacket GetResourceCost(ValueQueryType queryType)
	{
		// A destroyed construct returns a default-constructed packet instead of querying its
		// basics.
		if (this.C.Destroyed)
		{
			return new ResourcePacket();
		}
		return ((IMainBasicsRestricted)this.C.MainBasics).GetResourceCost(queryType);
	}

	public override void CleanUp()
	{
		this.C = null;
	}

	public override bool CheckIsValid()
	{
		// Returns true every time, even after CleanUp has cleared the construct.
		return true;
	}

	private MainConstruct C;
}
