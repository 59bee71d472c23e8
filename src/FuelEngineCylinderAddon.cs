/*
 * Base class for blocks that attach to fuel engine cylinders and add fuel flow and power to them.
 * Each feeler pass rebuilds the list of cylinders reached by the newest feeler ID and passes every
 * arrival to the subclass's ProcessFeeler. The tooltip then combines those cylinders' heat and
 * overheat state with the engine node's relative rpm and rpm limit to show material use,
 * temperature and power figures.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public abstract class FuelEngineCylinderAddon : FuelEngineComponent
{
	protected override int ConnectionType
	{
		get
		{
			return 6;
		}
	}

	/// <summary>
	/// Converts fuel per second into material per second by dividing by the game's material-to-fuel
	/// ratio.
	/// </summary>
	public float MaterialPerSecond
	{
		get
		{
			return this.FuelPerSec / GameConstants.MaterialToFuelRatio;
		}
	}

	public abstract float FuelPerSec { get; }

	protected int LastFeelerId { get; set; }

	public override void FeelerFlowDown(FuelEngineFeeler feeler)
	{
		// A feeler newer than the last one seen starts a fresh pass, so the cylinder list from the
		// previous pass is dropped.
		if (feeler.IsNewerThan(this.LastFeelerId))
		{
			this.LastFeelerId = feeler.ID;
			this.Cylinders.Clear();
		}
		// Feelers from an older pass fail this check and are ignored.
		if (feeler.ID == this.LastFeelerId)
		{
			this.Cylinders.Add(feeler.lastCylinder);
			this.ProcessFeeler(feeler, true);
		}
	}

	protected override void ConnectionAllowedButAlreadyAssigned(FuelEngineFeeler feeler)
	{
		// A cylinder that arrives again through an already-assigned connection is still recorded
		// and processed, but is flagged as not the first pass.
		if (feeler.ID == this.LastFeelerId)
		{
			this.Cylinders.Add(feeler.lastCylinder);
			this.ProcessFeeler(feeler, false);
		}
	}

	protected abstract void ProcessFeeler(FuelEngineFeeler feeler, bool isFirstPass = true);

	protected override void AppendToolTip(ProTip tip)
	{
		int width = 500;
		this.AppendTitle(tip);
		// Without a node only the title is shown, since every figure below reads the node's rpm
		// and rpm limit.
		if (this.Node == null)
		{
			return;
		}
		float averageHeat = 0f;
		int overheatedCount = 0;
		for (int i = 0; i < this.Cylinders.Count; i++)
		{
			averageHeat += this.Cylinders[i].HeatFraction;
			if (this.Cylinders[i].Overheated)
			{
				overheatedCount++;
			}
		}
		// An addon with no cylinders reports an average heat of 0 instead of dividing by zero.
		averageHeat = ((this.Cylinders.Count == 0) ? 0f : (averageHeat / (float)this.Cylinders.Count));
		// Overheated cylinders are left out of every material and power figure: 4 cylinders with 1
		// overheated count as 3.
		int workingCount = this.Cylinders.Count - overheatedCount;
		Var<float> maximumRelativeRpm = this.Node.GoverningBlock.Data.MaximumRelativeRpm;
		float rpmFraction = this.Node.RelativeRpm / (float)maximumRelativeRpm;
		float maxMaterialPerCylinder = this.MaterialPerSecond * (float)maximumRelativeRpm;
		float maxMaterialTotal = maxMaterialPerCylinder * (float)workingCount;
		float maxPowerPerCylinder = maxMaterialPerCylinder * this.PowerPerFuel(false) * GameConstants.MaterialToFuelRatio;
		float maxPower = maxMaterialTotal * this.PowerPerFuel(false) * GameConstants.MaterialToFuelRatio;
		// FuelPerSec is already in fuel units, so unlike the maximum figures, no material-to-fuel
		// conversion is applied here.
		float currentPower = this.Node.RelativeRpm * this.FuelPerSec * this.PowerPerFuel(false) * (float)workingCount;
		string overheatedText = (overheatedCount != 0) ? FuelEngineCylinderAddon._locFile.Format("String_Overheated", " (<!{0} overheated!>)", new object[]
		{
			overheatedCount
		}) : "";
		// The rpm limit line appears only when the limit is below 1.
		if (maximumRelativeRpm < 1f)
		{
			tip.Add(Position.Bundle, new ProTipSegment_Text(width, FuelEngineCylinderAddon._locFile.Format("Tip_EngineRpmLimit", "Engine RPM limit: <<{0}%>>", new object[]
			{
				Rounding.R0(100f * maximumRelativeRpm)
			})));
		}
		float materialPerSecond = this.Node.RelativeRpm * this.MaterialPerSecond * (float)workingCount;
		// Amounts above 0.01 are shown to two decimals and smaller ones to three, so a trickle
		// such as 0.004 does not display as 0.
		materialPerSecond = ((!(materialPerSecond > 0.01)) ? Rounding.R3(materialPerSecond) : Rounding.R2(materialPerSecond));
		tip.Add(Position.Bundle, new ProTipSegment_BarWithTextOnIt(width, FuelEngineCylinderAddon._locFile.Format("Tip_Fuel/Second", "Materials/second: {0}/{1}", new object[]
		{
			materialPerSecond,
			Rounding.R2(maxMaterialPerCylinder * (float)workingCount)
		}), rpmFraction, true));
		tip.Add(Position.Bundle, new ProTipSegment_BarWithTextOnIt(width, FuelEngineCylinderAddon._locFile.Format("Tip_AverageCylinderTemp", "Average cylinder temp: {0}{1}C", new object[]
		{
			Rounding.R1(100f * averageHeat),
			"°"
		}), averageHeat, true));
		this.EfficiencyTooltip(tip, width);
		tip.Add(Position.Bundle, new ProTipSegment_Text(width, FuelEngineCylinderAddon._locFile.Format("Tip_MaximumPower", "Maximum power: <<+{0}>>", new object[]
		{
			Rounding.R0(maxPower)
		})));
		tip.Add(Position.Bundle, new ProTipSegment_Text(width, FuelEngineCylinderAddon._locFile.Format("Tip_CurrentPower", "Current power: <<+{0}>>", new object[]
		{
			Rounding.R0(currentPower)
		})));
		tip.Add(Position.Bundle, new ProTipSegment_Text(width, FuelEngineCylinderAddon._locFile.Format("Tip_CylindersAttached", "Cylinders attached: <<{0}>>{1}", new object[]
		{
			this.Cylinders.Count,
			overheatedText
		})));
		tip.Add(Position.Bundle, new ProTipSegment_Text(width, FuelEngineCylinderAddon._locFile.Format("Tip_MaxFuel", "Max material used by each cylinder: <<+{0}/s>>", new object[]
		{
			Rounding.R2(maxMaterialPerCylinder)
		})));
		tip.Add(Position.Bundle, new ProTipSegment_Text(width, FuelEngineCylinderAddon._locFile.Format("Tip_MaxPowerAdded", "Max power added to each cylinder: <<+{0}>>", new object[]
		{
			Rounding.R0(maxPowerPerCylinder)
		})));
	}

	/// <summary>
	/// Returns power per unit of fuel; the tooltip figures multiply it by the material-to-fuel
	/// ratio to express it per unit of material.
	/// </summary>
	public abstract float PowerPerFuel(bool isPrecalc = false);

	protected abstract void AppendTitle(ProTip tip);

	protected virtual void EfficiencyTooltip(ProTip tip, int width)
	{
		tip.Add(Position.Bundle, new ProTipSegment_Text(width, FuelEngineCylinderAddon._locFile.Format("Tip_PowerPerFuel", "Power per material: <<{0}>>", new object[]
		{
			Rounding.R1(this.PowerPerFuel(false) * GameConstants.MaterialToFuelRatio)
		})));
	}

	static FuelEngineCylinderAddon()
	{
		ILocFile locFile = Loc.GetFile("FuelEngines_Cylinder_Addon");
		FuelEngineCylinderAddon._locFile = locFile;
	}

	/// <summary>
	/// Cylinders reached by the current feeler pass; the list is cleared when a newer feeler
	/// arrives.
	/// </summary>
	protected List<FuelEngineCylinderBlock> Cylinders = new List<FuelEngineCylinderBlock>();

	public static ILocFile _locFile;
}
