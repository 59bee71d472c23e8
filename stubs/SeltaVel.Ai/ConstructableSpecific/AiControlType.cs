// Replacement for the framework's AiControlType, written from its callers.
using System;
using SeltaVel.Common.Controls.ConstructModules;

namespace SeltaVel.Ai.ConstructableSpecific
{
	/// <summary>
	/// The controls an AI may ask of the construct it steers; each is one of the construct's
	/// controls, to which it converts.
	/// </summary>
	public struct AiControlType : IEquatable<AiControlType>
	{
		public static readonly AiControlType HoverDown = new AiControlType(ControlType.HoverDown);

		public static readonly AiControlType HoverUp = new AiControlType(ControlType.HoverUp);

		public static readonly AiControlType MainDriveDecrease = new AiControlType(ControlType.MainDriveDecrease);

		public static readonly AiControlType MainDriveIncrease = new AiControlType(ControlType.MainDriveIncrease);

		public static readonly AiControlType MainDriveRun = new AiControlType(ControlType.MainDriveRun);

		public static readonly AiControlType MiscA = new AiControlType(ControlType.MiscA);

		public static readonly AiControlType MiscB = new AiControlType(ControlType.MiscB);

		public static readonly AiControlType MiscC = new AiControlType(ControlType.MiscC);

		public static readonly AiControlType MiscD = new AiControlType(ControlType.MiscD);

		public static readonly AiControlType MiscE = new AiControlType(ControlType.MiscE);

		public static readonly AiControlType PitchDown = new AiControlType(ControlType.PitchDown);

		public static readonly AiControlType PitchUp = new AiControlType(ControlType.PitchUp);

		public static readonly AiControlType RollLeft = new AiControlType(ControlType.RollLeft);

		public static readonly AiControlType RollRight = new AiControlType(ControlType.RollRight);

		public static readonly AiControlType SecondaryDriveDecrease = new AiControlType(ControlType.SecondaryDriveDecrease);

		public static readonly AiControlType SecondaryDriveIncrease = new AiControlType(ControlType.SecondaryDriveIncrease);

		public static readonly AiControlType SecondaryDriveRun = new AiControlType(ControlType.SecondaryDriveRun);

		public static readonly AiControlType StrafeLeft = new AiControlType(ControlType.StrafeLeft);

		public static readonly AiControlType StrafeRight = new AiControlType(ControlType.StrafeRight);

		public static readonly AiControlType TertiaryDriveDecrease = new AiControlType(ControlType.TertiaryDriveDecrease);

		public static readonly AiControlType TertiaryDriveIncrease = new AiControlType(ControlType.TertiaryDriveIncrease);

		public static readonly AiControlType TertiaryDriveRun = new AiControlType(ControlType.TertiaryDriveRun);

		public static readonly AiControlType ThrustBackward = new AiControlType(ControlType.ThrustBackward);

		public static readonly AiControlType ThrustForward = new AiControlType(ControlType.ThrustForward);

		public static readonly AiControlType YawLeft = new AiControlType(ControlType.YawLeft);

		public static readonly AiControlType YawRight = new AiControlType(ControlType.YawRight);

		public AiControlType(ControlType control)
		{
			Control = control;
		}

		public ControlType Control { get; private set; }

		public static implicit operator ControlType(AiControlType type)
		{
			return type.Control;
		}

		public bool Equals(AiControlType other)
		{
			return Control == other.Control;
		}

		public override bool Equals(object obj)
		{
			return obj is AiControlType && Equals((AiControlType)obj);
		}

		public override int GetHashCode()
		{
			return (int)Control;
		}

		public static bool operator ==(AiControlType a, AiControlType b)
		{
			return a.Control == b.Control;
		}

		public static bool operator !=(AiControlType a, AiControlType b)
		{
			return a.Control != b.Control;
		}

		public override string ToString()
		{
			return Control.ToString();
		}
	}
}
