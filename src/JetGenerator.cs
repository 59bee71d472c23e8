/*
 * Turns part of a jet's thrust into either power or stored energy, chosen by the mode in its data.
 * A passing feeler registers it with a jet node, which then reserves MaxThrustFractionUsed of its
 * thrust and fuel for it. In power mode its PowerCreator sits in the construct's creator list, and
 * Estimate then Create size and produce output from the fuel allocated each step. In energy mode
 * GenerateEnergy runs five times a second, moving fuel into the force's energy store. StateChanged
 * and ModeChanged switch between the two paths through flag-guarded attach and detach helpers.
 */
using System;
using System.Linq;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;
using UnityEngine;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules;
using SeltaVel.Ftd.Constructs.Modules.Main;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Modding;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;

public class JetGenerator : JetComponent
{
	public static ILocFile _locFile;

	static JetGenerator()
	{
		JetGenerator._locFile = Loc.GetFile("CJE_Generator");
	}

	public JetGeneratorData Data { get; set; } = new JetGeneratorData(2u);

	/// <summary>
	/// Priority setting whose getter and setter are handed to the power creator in ComponentStart.
	/// </summary>
	public PowerCreatorData PriorityData { get; set; } = new PowerCreatorData(656u);

	protected override int ConnectionType
	{
		get
		{
			return 7;
		}
	}

	public IPowerCreator PowerCreator { get; protected set; }

	public float MaxOutputPerSec
	{
		get
		{
			// Without a node nothing is reserved; otherwise the thrust reserved for the generator
			// is converted at the fixed power-per-thrust constant.
			if (this.Node == null)
			{
				return 0f;
			}
			return this.Node.MaxThrustForGenerator * CustomJetConstants.GeneratorPowerPerThrust;
		}
	}

	public float MaxFuelUsedPerSec
	{
		get
		{
			return this.Node?.MaxFuelForGenerator ?? 0f;
		}
	}

	public float Output { get; protected set; }

	public float FuelPerSec { get; protected set; }

	public float MaterialPerSec
	{
		get
		{
			// Per-second fuel converted to material by the game's fixed ratio, for display.
			return this.FuelPerSec / GameConstants.MaterialToFuelRatio;
		}
	}

	public float MaxMaterialPerSec
	{
		get
		{
			return this.MaxFuelUsedPerSec / GameConstants.MaterialToFuelRatio;
		}
	}

	public override void FeelerFlowDown(JetFeeler feeler)
	{
		base.FeelerFlowDown(feeler);
		// The base call runs first and Node is then used directly; the feeler is marked so that no
		// later generator on the same chain can claim it.
		this.Node.AddGenerator(this);
		feeler.Generator = this;
	}

	protected override bool CheckAccessToFeeler(JetFeeler feeler)
	{
		// Only the first generator a feeler meets gets access; a feeler already carrying a
		// generator rejects any other.
		return feeler.Generator == null && base.CheckAccessToFeeler(feeler);
	}

	public override void ComponentStart()
	{
		base.ComponentStart();
		// PowerCreator is built only here, so attaching it to the creator list relies on this
		// having run; the creator calls Estimate for a maximum and Create for actual output, and
		// reads and writes priority straight through PriorityData.
		this.PowerCreator = new PowerCreator(this, PowerCreatorType.Jet, new Func<int>(this.PriorityData.Get), new Action<int>(this.PriorityData.Set))
		{
			fnEstimateMaximumPowerOutput = new Action<IPowerCreator>(this.Estimate),
			fnCreatePower = new Action(this.Create)
		};
		this.PriorityData.SetChangeAction(new Action(this.PriorityChanged), false);
		// Mode changes go to ModeChanged so the output path can switch while the block is alive.
		this.Data.Mode.SetChangeAction(new Action<JetGeneratorMode, JetGeneratorMode, ChangeFunctionCallType>(this.ModeChanged), true, false);
	}

	public void Estimate(IPowerCreator powerCreator)
	{
		if (!base.LinkedUp)
		{
			return;
		}
		float maxFuel = this.Node.MaxFuelForGenerator;
		// Fraction of a full step's reserved fuel actually allocated: with 10 fuel/s reserved and
		// a 0.02 s step, full allocation is 0.2, so 0.1 allocated gives 0.5; clamped to 1 and
		// forced to 0 when nothing is reserved, which also avoids dividing by zero.
		float fuelFraction = (maxFuel == 0f) ? 0f : Mathf.Clamp01(powerCreator.FuelAllocated / (maxFuel * GameTimer.Instance.FixedDeltaTimeCache));
		powerCreator.PotentialMaximumPower = this.MaxOutputPerSec * fuelFraction;
		// Fuel per unit of power is taken from the power before water scaling, so a partly
		// submerged jet reports the same fuel cost per power.
		powerCreator.FuelUsedPerPower = ((powerCreator.PotentialMaximumPower == 0f) ? 0f : (fuelFraction * maxFuel / powerCreator.PotentialMaximumPower));
		// Water scaling is applied last, so PotentialMaximumPower is what Create later divides by.
		powerCreator.PotentialMaximumPower *= this.Node.FractionAboveWater;
	}

	public void Create()
	{
		if (!base.LinkedUp)
		{
			return;
		}
		// Any missing power demand, fuel or air leaves every reading at zero, which also keeps the
		// divisions below away from zero.
		if (this.PowerCreator.PotentialMaximumPower == 0f || this.PowerCreator.FuelAllocated == 0f || this.Node.FractionAboveWater <= 0f)
		{
			this.PowerCreator.FuelUsed = 0f;
			this.Output = 0f;
			this.FuelPerSec = 0f;
			return;
		}
		// PotentialMaximumPower has already been scaled by FractionAboveWater in Estimate, so
		// that factor is not applied again here.
		float powerFraction = Mathf.Clamp01(this.PowerCreator.PowerToCreate / this.PowerCreator.PotentialMaximumPower);
		// Output follows whichever limit is tighter: asking for 60% of potential power with 40% of
		// full fuel allocated gives 0.4 of potential power and 0.4 of reserved fuel per second.
		float fuelFraction = Mathf.Clamp01(this.PowerCreator.FuelAllocated / (this.Node.MaxFuelForGenerator * GameTimer.Instance.FixedDeltaTimeCache));
		float outputFraction = Mathf.Min(powerFraction, fuelFraction);
		this.Output = this.PowerCreator.PotentialMaximumPower * outputFraction;
		this.FuelPerSec = this.Node.MaxFuelForGenerator * outputFraction;
		// FuelUsed receives the same per-second rate as FuelPerSec.
		this.PowerCreator.FuelUsed = this.FuelPerSec;
	}

	protected void GenerateEnergy(ITimeStep dt)
	{
		// Fuel for this tick: the reserved per-second rate times the step length.
		float fuelWanted = this.MaxFuelUsedPerSec * dt.DeltaTime;
		// Zero wanted fuel or a fully submerged jet makes no energy; the first check also keeps
		// energyPerFuel from dividing by zero.
		if (fuelWanted == 0f || this.Node.FractionAboveWater <= 0f)
		{
			this.Output = 0f;
			this.FuelPerSec = 0f;
			return;
		}
		float maxEnergy = this.MaxOutputPerSec * dt.DeltaTime * this.Node.FractionAboveWater;
		float energyPerFuel = maxEnergy / fuelWanted;
		IResourceStore resourceStore = this.MainConstruct.GetForce().GetResourceStore();
		float headRoom = resourceStore.iEnergy.HeadRoom;
		// Fuel is cut to what the store can absorb: with 100 energy from 2 fuel (50 per fuel) and
		// 40 headroom, only 0.8 fuel is asked for.
		fuelWanted = Mathf.Min(fuelWanted, headRoom / energyPerFuel);
		float stillNeeded;
		StoresAvailability storesAvailability;
		// Storage may return less than asked, so energy is made from the fuel actually taken.
		float fuelTaken = this.MainConstruct.StorageRestricted.Fuel.TakeAsMuchAsWeCanAndReturnWhatWeTook(fuelWanted, out stillNeeded, out storesAvailability);
		float energyMade = fuelTaken * energyPerFuel;
		float energyRefused = resourceStore.iEnergy.Give(energyMade);
		// Energy the store refuses is turned back into fuel at the same rate and returned, so
		// refused energy costs no fuel.
		float fuelReturned = energyRefused / energyPerFuel;
		this.MainConstruct.StorageRestricted.Fuel.GiveBack(fuelReturned);
		// Net energy and fuel for the tick are divided by the step length to give per-second
		// rates.
		this.Output = (energyMade - energyRefused) / dt.DeltaTime;
		this.FuelPerSec = (fuelTaken - fuelReturned) / dt.DeltaTime;
	}

	private bool _powerCallback;

	private bool _energyCallback;

	private void AttachToPowerCallback()
	{
		// The flag keeps the creator from being added twice, and lets the detach helper know
		// whether there is anything to remove.
		if (!this._powerCallback)
		{
			this._powerCallback = true;
			this.MainConstruct.PowerUsageCreationAndFuelRestricted.Creators.Add(this.PowerCreator);
		}
	}

	private void AttachToEnergyCallback()
	{
		if (!this._energyCallback)
		{
			this._energyCallback = true;
			// Energy mode runs on the construct's five-times-a-second scheduler rather than the
			// power creator step.
			this.MainConstruct.SchedulerRestricted.RegisterFor5PerSecond(new Action<ITimeStep>(this.GenerateEnergy));
		}
	}

	private void UnattachFromPowerCallback()
	{
		if (this._powerCallback)
		{
			this._powerCallback = false;
			this.MainConstruct.PowerUsageCreationAndFuelRestricted.Creators.Remove(this.PowerCreator);
		}
	}

	private void UnattachFromEnergyCallback()
	{
		if (this._energyCallback)
		{
			this._energyCallback = false;
			// A new delegate for the same method and instance compares equal to the registered
			// one, so this removes the earlier registration.
			this.MainConstruct.SchedulerRestricted.UnregisterFor5PerSecond(new Action<ITimeStep>(this.GenerateEnergy));
		}
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		// On joining a construct, the path matching the current mode is attached; on loss,
		// readings are zeroed and the path of the current mode is detached.
		if (change.IsAvailableToConstruct)
		{
			if (this.Data.Mode == JetGeneratorMode.Power)
			{
				this.AttachToPowerCallback();
				return;
			}
			this.AttachToEnergyCallback();
			return;
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			this.Output = 0f;
			this.FuelPerSec = 0f;
			if (this.Data.Mode == JetGeneratorMode.Power)
			{
				this.UnattachFromPowerCallback();
				return;
			}
			this.UnattachFromEnergyCallback();
		}
	}

	protected void ModeChanged(JetGeneratorMode newMode, JetGeneratorMode oldMode, ChangeFunctionCallType changeType)
	{
		// A dead block never attaches, so mode edits made then only change the stored value.
		if (!this.IsAlive)
		{
			return;
		}
		if (newMode == oldMode)
		{
			return;
		}
		// The stored mode is read again instead of newMode; the path for that mode is attached and
		// the other one detached, and both helpers are no-ops when already in that state.
		if (this.Data.Mode.Us == JetGeneratorMode.Power)
		{
			this.AttachToPowerCallback();
			this.UnattachFromEnergyCallback();
			return;
		}
		this.AttachToEnergyCallback();
		this.UnattachFromPowerCallback();
	}

	public void PriorityChanged()
	{
		this.MainConstruct.PowerUsageCreationAndFuelRestricted.Creators.Updated();
	}

	public void ApplyToAll()
	{
		// Copies mode, reserved thrust fraction and priority to the generator of every jet
		// controller on the construct that has one, this generator included.
		GUISoundManager.GetSingleton().PlayBeep();
		foreach (JetController jetController in this.MainConstruct.iBlockTypeStorage.JetControllers.Blocks)
		{
			if (jetController?.Node?.Generator != null)
			{
				jetController.Node.Generator.Data.Mode.Us = this.Data.Mode.Us;
				((Var<float>)jetController.Node.Generator.Data.MaxThrustFractionUsed).Us = ((Var<float>)this.Data.MaxThrustFractionUsed).Us;
				((Var<int>)jetController.Node.Generator.PriorityData.Priority).Us = ((Var<int>)this.PriorityData.Priority).Us;
				// Priority lives outside the creator, so the creator list is told it changed.
				jetController.Node.Generator.PriorityChanged();
			}
		}
	}

	public override BlockTechInfo GetTechInfo()
	{
		BlockTechInfo techInfo = base.GetTechInfo();
		techInfo.AddSpec(JetGenerator._locFile.Get("TechInfo_PowerPerThrust", "Power/thrust", true), Rounding.R3(CustomJetConstants.GeneratorPowerPerThrust));
		return techInfo;
	}

	public override void Secondary(Transform T)
	{
		if (!base.LinkedUp)
		{
			return;
		}
		JetGeneratorUi jetGeneratorUi = new JetGeneratorUi(this);
		jetGeneratorUi.ActivateGui(GuiActivateType.TryNotActivateMultiple);
	}

	public string GetOutputString()
	{
		string result = "";
		// A mode matching neither case leaves the label empty.
		switch (this.Data.Mode.Us)
		{
		case JetGeneratorMode.Power:
			result = JetGenerator._locFile.Get("Tip_OutputModePower", "Power", true);
			break;
		case JetGeneratorMode.Energy:
			result = JetGenerator._locFile.Get("Tip_OutputModeEnergy", "Energy", true);
			break;
		}
		return result;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		int width = 500;
		tip.SetSpecial_Name(this.item.DisplayName.ToString(), this.item.Description.ToString());
		if (!base.LinkedUp)
		{
			return;
		}
		this.Node.GoverningBlock.AppendThrustAndFuelBar(tip, width);
		string outputString = this.GetOutputString();
		float maxThrustForGenerator = this.Node.MaxThrustForGenerator;
		tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetGenerator._locFile.Format("Tip_GeneratorMaxThrustFraction", "Thrust reserved for generator: <<{0}%>> (<<{1}>>)", new object[]
		{
			Rounding.R1(100f * (float)this.Data.MaxThrustFractionUsed),
			Rounding.R0(maxThrustForGenerator)
		})), Position.Instruction);
		// MaxMaterialPerSec is MaxFuelPerSec scaled by a constant, so the output-per-material line
		// is only shown when that divisor is non-zero.
		if (this.Node.MaxFuelPerSec > 0f)
		{
			tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetGenerator._locFile.Format("Tip_OutputPerFuel", "{0}/material: <<{1}>>", new object[]
			{
				outputString,
				Rounding.R1(this.Node.MaxThrust * CustomJetConstants.GeneratorPowerPerThrust / this.Node.MaxMaterialPerSec)
			})), Position.Instruction);
		}
		tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetGenerator._locFile.Format("Tip_OutputType", "Output type: <<{0}>>", new object[]
		{
			outputString
		})), Position.Instruction);
		// Priority only matters for the power creator, so it is shown only in power mode.
		if (this.Data.Mode == JetGeneratorMode.Power)
		{
			tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetGenerator._locFile.Format("Tip_Priority", "Priority: <<{0}>>", new object[]
			{
				this.PriorityData.Priority
			})), Position.Instruction);
		}
		tip.SetSpecial_Interaction(JetGenerator._locFile.Get("Tip_PressQToConfig", "Press Q to configure", true));
	}
}
