/*
 * Holds the per-generator ring state. PriorToSendingOutFeelers starts a pass: it bumps the fill
 * value, clears the staged length and marks the generator's cell. Each LogThisPipe call adds a
 * pipe's length and marks it on a 2D grid projected onto the ring's plane. AfterSendingOutFeelers
 * commits the staged values and flood-fills from the cell above the generator's up face to measure
 * the enclosed area. The generator's power callbacks feed PowerFraction and EnergyUsed, and
 * EnergyUsed decays every fixed step. RingShieldNodeSet reads ScaledRingAreaPower.
 */
using System;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.RingShields
{
	public class RingShieldNode : GovernedNode<RingShieldGenerator>
	{
		static RingShieldNode()
		{
			RingShieldNode._locFile = Loc.GetFile("Shields_Ring_Node");
		}

		public static ILocFile _locFile;

		/// <summary>
		/// Read live from the governor, so it can change between passes without a refill.
		/// </summary>
		public float DriveFraction
		{
			get
			{
				return base.GoverningBlock.DriveGoverner.ControlValueNow;
			}
		}

		public float RingAreaPlusLength
		{
			get
			{
				return this.RingArea + this.RingLength;
			}
		}

		public float ScaledRingAreaPower
		{
			get
			{
				// An area of 80 with a length of 36, half power and full drive gives (80 + 36) *
				// 0.5 * 1 = 58.
				return this.RingAreaPlusLength * this.PowerFraction * this.DriveFraction;
			}
		}

		/// <summary>
		/// Written by the generator's Run on each power allocation.
		/// </summary>
		public float PowerFraction { get; internal set; } = 0f;

		public bool RingFormed { get; set; } = false;

		/// <summary>
		/// Staged during a pass and copied into RingFormed only in AfterSendingOutFeelers.
		/// </summary>
		public bool RingFormedTemp { get; set; } = false;

		public float RingLength { get; set; } = 0f;

		private float _ringLengthTemp = 0f;

		public float RingArea { get; set; } = 0f;

		public ShieldPipeStorage PipeArray { get; } = new ShieldPipeStorage();

		public RingShieldNode(AllConstruct c, RingShieldGenerator B) : base(c, 2000, B)
		{
			// OnNodeDestroy unregisters with a new delegate of the same target and method. C#
			// delegate equality matches it to this registration.
			c.Main.Scheduler.RegisterForFixedUpdate(new Action<ITimeStep>(this.RunFixed));
		}

		private void RunFixed(ITimeStep dt)
		{
			// Lets charge built up by AddUsage fade over time once power stops arriving.
			this.EnergyUsed = Attenuation.AttenuateBasedOnTime(this.EnergyUsed, 0.1f, dt.DeltaTime);
		}

		public override void PriorToSendingOutFeelers()
		{
			// A new fill value makes every mark from earlier passes stale without clearing the
			// grid.
			this.FillIteration++;
			this._ringLengthTemp = 0f;
			// The generator's own cell counts as pipe, so the ring closes through it and the fill
			// cannot cross it.
			this.Write(base.GoverningBlock.LocalPosition);
		}

		protected override void OnNodeDestroy()
		{
			base.C.Main.Scheduler.UnregisterForFixedUpdate(new Action<ITimeStep>(this.RunFixed));
		}

		public void LogThisPipe(RingShieldPipe ringShieldPipe)
		{
			// Ring length is the sum of the grid positions occupied by each logged pipe.
			this._ringLengthTemp += ringShieldPipe.item.SizeInfo.ArrayPositionsUsed;
			this.Write(ringShieldPipe.LocalPosition);
		}

		private void Write(Vector3i localPosition)
		{
			int x = localPosition.x;
			int y = localPosition.y;
			int z = localPosition.z;
			// Drops the axis normal to the ring plane. The same order is used by GetFillPositions,
			// so the seed and the pipes share coordinates. Any other direction writes nothing.
			switch (this.Direction)
			{
			case RingDirection.ForwardBackwards_XY:
				this.PipeArray.Write(x, y, this.FillIteration);
				return;
			case RingDirection.RightLeft_ZY:
				this.PipeArray.Write(z, y, this.FillIteration);
				return;
			case RingDirection.UpDown_ZX:
				this.PipeArray.Write(z, x, this.FillIteration);
				return;
			default:
				return;
			}
		}

		public override void AfterSendingOutFeelers()
		{
			this.RingFormed = this.RingFormedTemp;
			this.RingLength = this._ringLengthTemp;
			// Cleared before the fill, so an unformed ring or a failed fill leaves an area of 0.
			this.RingArea = 0f;
			this._errorType = RingShieldNode.ErrorType.None;
			if (this.RingFormed)
			{
				int x;
				int y;
				// The seed lies one step along the generator's local up. If it falls outside the
				// ring, the fill escapes and hits the area cap.
				this.GetFillPositions(out x, out y);
				// A fresh RingFill each pass starts Area at 0.
				RingFill ringFill = new RingFill(this.PipeArray, this.FillIteration);
				try
				{
					ringFill.Run(new RingFillOperation(x, y));
					this.RingArea = (float)ringFill.Area;
				}
				catch (ArithmeticException ex)
				{
					// Overflowing the cap maps to TooBig. Any other arithmetic failure is treated
					// as NotRing.
					if (ex.Message.Contains("Area maxed out"))
					{
						this._errorType = RingShieldNode.ErrorType.TooBig;
					}
					else
					{
						this._errorType = RingShieldNode.ErrorType.NotRing;
					}
					this.RingArea = 0f;
				}
			}
		}

		private void GetFillPositions(out int x, out int y)
		{
			// For a generator at (3,5,7) with up (0,1,0) and RightLeft_ZY, the seed is (7,6).
			Vector3i vector3i = base.GoverningBlock.LocalPosition + base.GoverningBlock.LocalUp;
			if (this.Direction == RingDirection.ForwardBackwards_XY)
			{
				x = vector3i.x;
				y = vector3i.y;
				return;
			}
			if (this.Direction == RingDirection.RightLeft_ZY)
			{
				x = vector3i.z;
				y = vector3i.y;
				return;
			}
			// Any direction other than the two checked above uses the (z, x) projection.
			x = vector3i.z;
			y = vector3i.x;
		}

		public RingDirection Direction
		{
			get
			{
				return base.GoverningBlock.RingDirection;
			}
		}

		public void AppendToolTip(ProTip tip)
		{
			ProTipSegment_LinesOfText proTipSegment_LinesOfText = new ProTipSegment_LinesOfText(700);
			if (this.Direction == RingDirection.ForwardBackwards_XY)
			{
				proTipSegment_LinesOfText.AddExtraLine(RingShieldNode._locFile.Get("Tip_ProtectingFrontAndRear", "<b>Forwards/backwards shield ring protecting from damage from front and rear.</b>", true));
			}
			else if (this.Direction == RingDirection.RightLeft_ZY)
			{
				proTipSegment_LinesOfText.AddExtraLine(RingShieldNode._locFile.Get("Tip_ProtectingRightAndLeft", "<b>Right/left shield ring protecting from damage from the sides.</b>", true));
			}
			else if (this.Direction == RingDirection.UpDown_ZX)
			{
				proTipSegment_LinesOfText.AddExtraLine(RingShieldNode._locFile.Get("Tip_ProtectingTopAndBottom", "<b>Top/bottom shield ring protecting from damage from the top and bottom.</b>", true));
			}
			string text = RingShieldNode._locFile.Format("Tip_GeneratorRequestingPower", "Generator requesting <<{0} power>> and receiving <<{1}%>> of it.", new object[]
			{
				base.GoverningBlock._powerUse.IdealPower,
				Rounding.R0(base.GoverningBlock._powerUse.FractionOfPowerRequestedThatWasProvided * 100f)
			});
			proTipSegment_LinesOfText.AddExtraLine(text);
			if (this.RingFormed)
			{
				proTipSegment_LinesOfText.AddExtraLine(RingShieldNode._locFile.Format("Tip_RingEnclosedArea", "Ring enclosed area of {0}m² plus pipe length of {1}m gives a total area of {2}m².", new object[]
				{
					this.RingArea,
					this.RingLength,
					this.RingAreaPlusLength
				}));
				proTipSegment_LinesOfText.AddExtraLine(RingShieldNode._locFile.Format("Tip_RingIsDriven", "Ring is driven at {0} % and is receiving {1}% of the power it needs", new object[]
				{
					Rounding.R0(this.DriveFraction * 100f),
					Rounding.R0(this.PowerFraction * 100f)
				}));
			}
			else
			{
				proTipSegment_LinesOfText.AddExtraLine(RingShieldNode._locFile.Get("Tip_RingIsNotFullyFormed", "Ring is not fully formed- it needs to be a continuous ring of piping.", true));
			}
			proTipSegment_LinesOfText.AddExtraLine(RingShieldNode._locFile.Format("Tip_Charged", "Charged with {0} energy (volatile if pipes damaged)", new object[]
			{
				Rounding.R0(this.EnergyUsed)
			}));
			tip.Add(Position.Middle, proTipSegment_LinesOfText);
			this.MainConstruct.NodeSets.RingShieldNodes.AppendToolTip(tip, this.Direction);
		}

		public void CheckStatus(IStatusUpdate updater, IFlagState part)
		{
			if (this.RingFormed)
			{
				// A formed ring with zero area means the fill failed or overflowed, most often
				// because the seed is outside the ring or the enclosure exceeds MaxArea.
				if (this.RingArea == 0f)
				{
					updater.FlagError(part, string.Format(RingShieldNode._locFile.Get("Error_RingFormedButArea0", "Ring formed but area is 0. Ensure the generator pipe outlet (on it's upwards surface) is facing into the ring and the ring area is less than {0}  meters squared.", true), RingFillOperation.MaxArea));
				}
			}
		}

		public void AddUsage(float used)
		{
			this.EnergyUsed += used;
		}

		/// <summary>
		/// Starts at 1, so the first pass fills with 2.
		/// </summary>
		public int FillIteration = 1;

		private RingShieldNode.ErrorType _errorType = RingShieldNode.ErrorType.None;

		public float EnergyUsed = 0f;

		public enum ErrorType
		{
			None,
			TooBig,
			NotRing
		}
	}
}
