/*
 * Drives a gauge needle from one value read off a construct on each physics tick. Initialise must
 * run first to set the construct, the pointer child and the settings; until then FixedUpdate does
 * nothing. Each tick, GetValue reads a raw value chosen by the display type, FixedUpdate clamps it
 * to the configured range and smooths val towards it, and UpdateGauge turns that into a pointer
 * angle. AppendToolTip reports the raw value with the same range fraction as a bar, and
 * GetMinMaxDefaultMinMax gives per-type default numbers as a Vector4.
 */
using System;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Decorative.Display
{
	// Token: 0x02000DDF RID: 3551
	public class Gauge : MonoBehaviour
	{
		// Token: 0x1700224D RID: 8781
		// (get) Token: 0x06005866 RID: 22630 RVA: 0x002F99DC File Offset: 0x002F7BDC
		// (set) Token: 0x06005867 RID: 22631 RVA: 0x002F99E4 File Offset: 0x002F7BE4
		public Transform pointer { get; private set; }

		// Token: 0x06005868 RID: 22632 RVA: 0x002F99F0 File Offset: 0x002F7BF0
		public void Initialise(IMainConstructBlock C, GaugeData data)
		{
			this.C = C;
			this.myTransform = base.transform;
			// Looks up a child transform named "pointer" by name; UpdateGauge rotates and hides
			// this object.
			this.pointer = this.myTransform.Find("pointer");
			this.Data = data;
		}

		// Token: 0x06005869 RID: 22633 RVA: 0x002F9A20 File Offset: 0x002F7C20
		public void FixedUpdate()
		{
			// C stays null until Initialise has run, so any tick before that is skipped.
			if (this.C == null)
			{
				return;
			}
			this.rawVal = this.GetValue((GaugeDisplayType)this.Data.DisplayType);
			// For the None type rawVal is NaN, and clamping NaN leaves it NaN, so val stays NaN.
			// Once a real type is chosen, val is set straight to the clamped value with zero
			// velocity, because smoothing from NaN would stay NaN forever.
			if (float.IsNaN(this.val) || float.IsNaN(this.velocity))
			{
				this.val = Mathf.Clamp(this.rawVal, this.Data.Range.Lower, this.Data.Range.Upper);
				this.velocity = 0f;
			}
			if (this.Data.IsAngleDisplay)
			{
				// SmoothDampAngle takes the short way round, so going from 170 to -170 moves 20
				// degrees through 180, not 340 back. The smoothing time is 0.05 seconds.
				this.val = Mathf.SmoothDampAngle(this.val, Mathf.Clamp(this.rawVal, this.Data.Range.Lower, this.Data.Range.Upper), ref this.velocity, 0.05f);
			}
			else
			{
				this.val = Mathf.SmoothDamp(this.val, Mathf.Clamp(this.rawVal, this.Data.Range.Lower, this.Data.Range.Upper), ref this.velocity, 0.05f);
			}
			this.UpdateGauge();
		}

		// Token: 0x0600586A RID: 22634 RVA: 0x002F9FB4 File Offset: 0x002F81B4
		public void UpdateGauge()
		{
			// Hides the needle while val is NaN, which is the case for the None type.
			if (float.IsNaN(this.val))
			{
				this.pointer.gameObject.SetActive(false);
				return;
			}
			this.pointer.gameObject.SetActive(true);
			// This is the position of val within the range, for example val 0.5 in -1..1 gives
			// 0.75.
			float fraction = (this.val - this.Data.Range.Lower) / (this.Data.Range.Upper - this.Data.Range.Lower);
			// Non-angle gauges sweep 300 degrees centred on zero: fraction 0 gives -150, 0.75
			// gives 75 and 1 gives 150. Angle gauges use a full 360 so the two ends of the range
			// meet.
			float angle = (fraction - 0.5f) * (float)(this.Data.IsAngleDisplay ? 360 : 300);
			if (this.Data.Flipped)
			{
				angle = -angle;
			}
			// The needle turns about its local Y axis.
			this.pointer.localRotation = Quaternion.Euler(0f, angle, 0f);
		}

		// Token: 0x0600586B RID: 22635 RVA: 0x002F9CB4 File Offset: 0x002F7EB4
		public void AppendToolTip(ProTip tip, string name)
		{
			// The text shows the raw value before clamping, while the bar uses the smoothed val as
			// a fraction of the range.
			tip.Add(new ProTipSegment_BarWithTextOnIt(300, string.Format("{0} ({1}) : {2:0.###}", this.Data.DisplayType, name, this.rawVal), (this.val - this.Data.Range.Lower) / (this.Data.Range.Upper - this.Data.Range.Lower), true), Position.Middle);
		}

		// Token: 0x0600586C RID: 22636 RVA: 0x002F9E38 File Offset: 0x002F8038
		public float GetValue(GaugeDisplayType t)
		{
			// Velocities and the input lookup are fetched once before the switch, so each case
			// needs only one read.
			IVelocities iVelocities = this.C.PartPhysicsRestricted.iVelocities;
			Func<ControlType, float> getInput = this.C.ControlsRestricted.Last.GetInput;

			switch (t)
			{
			case GaugeDisplayType.GroundForwardSpeed:
				return iVelocities.GroundVelocityVector.z;
			case GaugeDisplayType.GroundUpSpeed:
				return iVelocities.GroundVelocityVector.y;
			case GaugeDisplayType.GroundRightSpeed:
				return iVelocities.GroundVelocityVector.x;
			case GaugeDisplayType.LocalForwardSpeed:
				return iVelocities.ForwardVelocity;
			case GaugeDisplayType.LocalUpSpeed:
				return iVelocities.LocalVelocityVector.y;
			case GaugeDisplayType.LocalRightSpeed:
				return iVelocities.LocalVelocityVector.x;
			case GaugeDisplayType.Speed:
				return iVelocities.VelocityMagnitude;
			case GaugeDisplayType.Roll:
				return this.C.Roll;
			case GaugeDisplayType.Pitch:
				// Pitch is shown with its sign inverted relative to C.Pitch.
				return -this.C.Pitch;
			case GaugeDisplayType.Yaw:
				return this.C.Yaw;
			case GaugeDisplayType.AltitudeAboveMeanSeaLevel:
				return this.C.AltitudeOfComAboveMeanSeaLevel;
			case GaugeDisplayType.AltitudeAboveWaves:
				return this.C.AltitudeOfComAboveSeaWave;
			case GaugeDisplayType.AltitudeAboveTerrain:
				return this.C.AltitudeOfComAboveTerrain;
			case GaugeDisplayType.AltitudeAboveTerrainAndWaves:
				return this.C.AltitudeOfComAboveSeaWaveOrGroundLevel;
			case GaugeDisplayType.SignalForward:
				// Each signal axis is the positive control minus the opposite one, for example
				// forward 1 and backward 0.3 give 0.7.
				return getInput(ControlType.ThrustForward) - getInput(ControlType.ThrustBackward);
			case GaugeDisplayType.SignalUp:
				return getInput(ControlType.HoverUp) - getInput(ControlType.HoverDown);
			case GaugeDisplayType.SignalRight:
				return getInput(ControlType.StrafeRight) - getInput(ControlType.StrafeLeft);
			case GaugeDisplayType.SignalRoll:
				return getInput(ControlType.RollRight) - getInput(ControlType.RollLeft);
			case GaugeDisplayType.SignalPitch:
				return getInput(ControlType.PitchUp) - getInput(ControlType.PitchDown);
			case GaugeDisplayType.SignalYaw:
				return getInput(ControlType.YawRight) - getInput(ControlType.YawLeft);
			case GaugeDisplayType.SignalA:
				return getInput(ControlType.A);
			case GaugeDisplayType.SignalB:
				return getInput(ControlType.B);
			case GaugeDisplayType.SignalC:
				return getInput(ControlType.C);
			case GaugeDisplayType.SignalD:
				return getInput(ControlType.D);
			case GaugeDisplayType.SignalE:
				return getInput(ControlType.E);
			case GaugeDisplayType.SignalMain:
				return this.C.ControlsRestricted.MainSpeed;
			case GaugeDisplayType.SignalSecondary:
				return this.C.ControlsRestricted.Secondary;
			case GaugeDisplayType.SignalTertiary:
				return this.C.ControlsRestricted.Tertiary;
			// NaN for None makes UpdateGauge hide the needle, and any type not listed here reads
			// 0.
			case GaugeDisplayType.None:
				return float.NaN;
			default:
				return 0f;
			}
		}

		// Token: 0x0600586D RID: 22637 RVA: 0x002FA004 File Offset: 0x002F8204
		public static Vector4 GetMinMaxDefaultMinMax(GaugeDisplayType t)
		{
			// This fallback stays in place for None and for every type not listed below, including
			// all the signal types. Listed types replace it, for example Speed gives (0, 500, 0,
			// 20).
			Vector4 result = new Vector4(-1f, 1f, -1f, 1f);
			switch (t)
			{
			case GaugeDisplayType.None:
				break;
			case GaugeDisplayType.GroundForwardSpeed:
			case GaugeDisplayType.LocalForwardSpeed:
				result = new Vector4(-100f, 500f, 0f, 20f);
				break;
			case GaugeDisplayType.GroundUpSpeed:
			case GaugeDisplayType.LocalUpSpeed:
				result = new Vector4(-200f, 200f, -50f, 50f);
				break;
			case GaugeDisplayType.GroundRightSpeed:
			case GaugeDisplayType.LocalRightSpeed:
				result = new Vector4(-100f, 100f, -10f, 10f);
				break;
			case GaugeDisplayType.Speed:
				result = new Vector4(0f, 500f, 0f, 20f);
				break;
			case GaugeDisplayType.Roll:
			case GaugeDisplayType.Pitch:
				result = new Vector4(-180f, 180f, -90f, 90f);
				break;
			case GaugeDisplayType.Yaw:
				result = new Vector4(-180f, 180f, -180f, 180f);
				break;
			case GaugeDisplayType.AltitudeAboveMeanSeaLevel:
			case GaugeDisplayType.AltitudeAboveWaves:
			case GaugeDisplayType.AltitudeAboveTerrainAndWaves:
				result = new Vector4(-1000f, 3000f, -5f, 10f);
				break;
			case GaugeDisplayType.AltitudeAboveTerrain:
				result = new Vector4(0f, 3000f, 0f, 10f);
				break;
			}
			return result;
		}

		// Token: 0x040040A0 RID: 16544
		private Transform myTransform;

		// Token: 0x040040A1 RID: 16545
		public IMainConstructBlock C;

		// Token: 0x040040A2 RID: 16546
		public GaugeData Data;

		// Token: 0x040040A4 RID: 16548
		public float val;

		// Token: 0x040040A5 RID: 16549
		public float velocity;

		// Token: 0x040040A6 RID: 16550
		public float rawVal;
	}
}
