/*
 * Builds the block's buttons through the base class, then trims the saved per-button data so each
 * button keeps at most one package, matched by index. While the block belongs to a construct it
 * sits in that construct's ACB controller store. AddACB and RemoveACB forward a single ACB to
 * every button, so each button can keep its own match list current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Modding;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

/// <summary>
/// The command controller block. Allows certain ACBs to be triggered based on a key word match.
/// </summary>
public class AcbController : ButtonsController<AcbControllerButton>
{
	public AllAcbControllerButtonData Buttons { get; set; } = new AllAcbControllerButtonData();

    public static ILocFile _locFile;

    static AcbController()
    {
        _locFile = Loc.GetFile("Control_ACBController");
    }

	protected override void Init()
	{
		base.Init();
		RemoveExtraPackages();
	}

	/// <summary>
	/// Removes the packages corresponding to buttons that don't exist
	/// </summary>
	protected virtual void RemoveExtraPackages()
	{
		// Packages are dropped from the end, so the first NbButtons packages stay paired with
		// button ids. With 5 stored packages and 3 buttons, indices 4 and then 3 are removed.
		while (Buttons.Packages.Count > _allButtons.Count)
		{
			Buttons.RemovePackage(Buttons.Packages[Buttons.Packages.Count - 1]);
		}
	}

	public void AddACB(ControlBlock acbToAdd)
	{
		for (int i = 0; i < NbButtons; i++)
		{
			GetButton(i).AddACB(acbToAdd);
		}
	}

	public void RemoveACB(ControlBlock acbToRemove)
	{
		for (int i = 0; i < NbButtons; i++)
		{
			GetButton(i).RemoveACB(acbToRemove);
		}
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);

		if (change.IsAvailableToConstruct)
		{
			MainConstruct.iBlockTypeStorage.AcbControllerStore.Add(this);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.iBlockTypeStorage.AcbControllerStore.Remove(this);
		}
	}

	protected override void DisplayUI()
	{
		 new AcbControllerUi(this).ActivateGui(SeltaVel.Ui.Displayer.GuiActivateType.PopUp);
	}
}
