/*
 * Lets a laser part set the color and width of the beam fired by its combiner. When a feeler
 * reaches it, the part registers itself as the node's colorer, and the combiner then reads the
 * colorer's settings in place of its own. Edits made through the popup, through parameters or
 * through copy-to-all all land in Data. ApplyChangesToBeam then pushes the color onto the
 * governing block's ColorCallback queue. Each instance is added to the construct's
 * LaserColorerStore while available and removed from it when lost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Special.PopUps.Internal;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Factories;

public class LaserColorer : LaserWeaponComponent
{
	public static ILocFile _locFile;
	public LaserColorData Data { get; set; } = new LaserColorData(1u);

	static LaserColorer()
	{
		_locFile = Loc.GetFile("Laser_Colorer");
	}

	/// <summary>
	/// x, y and z become red, green and blue, and w becomes the width factor; alpha is not set
	/// here.
	/// </summary>
	public override void SetParameters1(Vector4 p)
	{
		Data.Color.SetRed(p.x);
		Data.Color.SetGreen(p.y);
		Data.Color.SetBlue(p.z);
		Data.WidthFactor.Us = p.w;
	}

	public override void FeelerFlowDown(LaserCombinerFeeler feeler)
	{
		// A later feeler pass overwrites this, so the node keeps whichever colorer was reached
		// last.
		Node.colorer = this;
	}

	public override void ComponentStart()
	{
		base.ComponentStart();
		// Registers ApplyChangesToBeam as Data's change action, so edits to Data reach the beam.
		Data.SetChangeAction(ApplyChangesToBeam, false);
	}

	protected override int ConnectionType => 1;

	public void ApplyChangesToBeam()
	{
		// Without a node there is no governing block to queue the color on.
		if (Node == null)
		{
			return;
		}
		Node.GoverningBlock.ColorCallback.Enqueue(Data.Color);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Laser Colorer"), _locFile.Get("SpecialDescription", "Alters the visual characteristics of the laser beam fired from a Laser Combiner."));
		if (Node != null)
		{
			tip.SetSpecial_Interaction(_locFile.Get("Return_AdjustColor", "Press <<Q>> to adjust light color"));
		}
	}



	public override void Secondary(Transform T)
	{
		// The popup opens only while linked, and its callback writes the picked color straight
		// into Data.Color.
		if (LinkedUp)
		{
			GuiPopUp instance = GuiPopUp.Instance;
			LaserColorerPopup item = new LaserColorerPopup(LaserColorer._locFile.Get("Popup_LaserColorer", "Laser colorer"), Data.Color, (Color x) => Data.Color.Us = x, this)
			{
				DarkenBackground = false
			};
			instance.Add(item);
		}
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", " Connect to a Laser combiner.");
	}


	public class LaserColorerPopup : PopupColor
	{
		protected LaserColorer colorer;

		public LaserColorerPopup(string title, Color color, Action<Color> colorAction, LaserColorer colorer)
			: base(title, color, colorAction)
		{
			this.colorer = colorer;
			// Hides the alpha control, matching SetParameters1, which also leaves alpha alone.
			base.DispAlpha = false;
		}

		protected override void AddContentToWindow(ConsoleWindow window)
		{
			base.AddContentToWindow(window);
			window.Screen.CreateStandardSegment().AddInterpretter(Quick.Slider(colorer.Data, (LaserColorData x) => "WidthFactor"));
			window.Screen.CreateSpace();
			window.Screen.CreateStandardSegment(InsertPosition.End).AddInterpretter(Button.Quick(PopupColor._locFile.Get("Button_ApplyToAll", "Apply to all"), new ToolTip(PopupColor._locFile.Get("Button_ApplyToAll_Tip", "Apply current settings to all laser colorers in this laser system", true), 200f), delegate
			{
				// The focus is applied before copying, so whatever it applies is part of the
				// settings copied to the other colorers.
				base._focus.Apply();
				colorer.ApplyToAll();
			}));
		}
	}

	public void ApplyToAll()
	{
		GUISoundManager.GetSingleton().PlayBeep();
		// Fetches the catalogue listing for this block's runtime id; blocks that are not linked
		// colorers are filtered out below.
		List<Block> list = MainConstruct.iBlockTypeStorage.EntireBlockCatalogue.GetBlockListingByRuntimeIdIfWeKnowIt(item.ComponentId.RuntimeId);
		foreach (Block item in list)
		{
			// A colorer matches when it is linked and its combiner's LaserPromisedTo equals this
			// one's. This colorer matches itself too, which simply re-applies its own values.
			if (item is LaserColorer laserColorer && laserColorer.Node != null && Node.GoverningBlock.LaserPromisedTo == laserColorer.Node.GoverningBlock.LaserPromisedTo)
			{
				laserColorer.Data.Color.Us = Data.Color.Us;
				laserColorer.Data.WidthFactor.Us = Data.WidthFactor.Us;
				laserColorer.ApplyChangesToBeam();
			}
		}
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			this.MainConstruct.iBlockTypeStorage.LaserColorerStore.Add(this);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			this.MainConstruct.iBlockTypeStorage.LaserColorerStore.Remove(this);
		}
	}
}
