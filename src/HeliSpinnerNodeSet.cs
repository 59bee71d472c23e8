/*
 * A governed set manager for helicopter spinners. It makes one HeliSpinnerNode per block and one
 * HeliSpinnerFeeler per node. At construction it hooks its refresh function to the change listener
 * identified by a fixed GUID.
 */
using System;
using SeltaVel.Ftd.Constructs;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Constructs.Modules.Main;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Constructs.Modules.All;

public class HeliSpinnerNodeSet : GovernedSetManager<HeliSpinnerNode, HeliSpinnerFeeler, HeliSpinnerConnectedTypeInfo, HelicopterSpinner>
{
	public HeliSpinnerNodeSet(MainConstruct C) : base(C)
	{
		HookUpRefreshFunctionToAChangeListener(Guid.Parse("41fdb520-3a33-4356-89ee-ebf2c6abcaf5"));
    }

	public override HeliSpinnerFeeler MakeFeeler(HeliSpinnerNode node)
	{
		return new HeliSpinnerFeeler(node);
	}

	public override HeliSpinnerNode MakeNode(AllConstruct C, HelicopterSpinner B)
	{
		return new HeliSpinnerNode(C, B);
	}
}
