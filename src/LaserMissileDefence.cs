/*
 * Laser block that engages projectiles reported by missile warnings. On start it builds a latch
 * that ties this block to each warning's EngagerLatch. In game it also creates a beam object
 * carried by the construct, whose colour follows Data.Color. Through StateChanged the block joins
 * or leaves one LamsJob shared by every instance, as well as the construct's laser-defence store.
 * Settings held in Data come from extra-info arrays or the configuration UI, and CopyToAll spreads
 * them across the store.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Blocks.Lasers.MunitionDefences;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.Creators;
using SeltaVel.Effects.Creators.Lasers;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using Ftd;
using UnityEngine;

public class LaserMissileDefence : LaserComponent, IMissileDefence
{
	public static ILocFile _locFile;

	public LmdData Data { get; set; } = new LmdData(1u);


	/// <summary>
	/// Static, so one job serves every block. It is created when the first block becomes available
	/// and is never replaced.
	/// </summary>
	private static LamsJob Job;

	public GenericLatch<MissileWarning> MissileLatch { get; private set; }

	public LaserBeams CWBeam;

	public GameTime LastCheckedSmoke { get; } = new GameTime();


	public bool IsUnderSmoke;

	public float TargetLastDistance;

	protected override int ConnectionType => 5;

	static LaserMissileDefence()
	{
		_locFile = Loc.GetFile("Laser_MissileDefence");
	}

	public override void ComponentStart()
	{
		// The first callback latches this block onto a warning's EngagerLatch, and the second
		// unlatches it.
		MissileLatch = new GenericLatch<MissileWarning>(delegate(MissileWarning I)
		{
			I.EngagerLatch.LatchToThis(this);
		}, delegate(MissileWarning I)
		{
			I.EngagerLatch.Unlatch(this);
		});
		// Outside the game no beam is built, and colour changes are not forwarded.
		if (SeltaVel.Core.Constants.Get.IsInGame)
		{
			MakeLaser();
			Data.Color.SetChangeAction(delegate(Color c, Color cold, ChangeFunctionCallType type)
			{
				// Forces alpha to 1 so the beam stays opaque whatever alpha the chosen colour has.
				c.a = 1f;
				CWBeam.ChangeColor(c);
			});
		}
	}

	private void MakeLaser()
	{
		CWBeam = new LaserBeamMaker(GameWorldPosition, GameWorldRotation)
		{
			Color = Color.blue
		}.MakeBeam<LaserBeams>().GetComponent<LaserBeams>();
		// Registers the beam as a carried object at the block's local position and rotation, so
		// the construct carries it with it.
		GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new CarriedObjectReference(this, CWBeam.gameObject, (Vector3)LocalPosition, LocalRotation, LevelOfDetail.All));
	}

	public override void PrepForDelete()
	{
		base.PrepForDelete();
	}

	/// <summary>
	/// Draws in local space from the block's origin to the hit point converted into local
	/// coordinates.
	/// </summary>
	public void DrawBeam(LineRenderer LR, Vector3 exitPoint, Vector3 direction, Vector3 hitPoint)
	{
		Vector3 localHitPoint = GlobalPointToLocalPoint(hitPoint);
		LR.useWorldSpace = false;
		LR.positionCount = 2;
		LR.SetPosition(0, Vector3.zero);
		LR.SetPosition(1, localHitPoint);
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			if (Job == null)
			{
				Job = new LamsJob(GameEvents.Pool, 2);
			}
			Job.Add(this);
			MainConstruct.iBlockTypeStorage.LaserMissileDefenceStore.Add(this);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			if (Job != null)
			{
				Job.Remove(this);
			}
			MainConstruct.iBlockTypeStorage.LaserMissileDefenceStore.Remove(this);
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		int limit = 400;
		string value = ((Node != null) ? _locFile.Format("Tip_ConnectedTo", "Connected to multipurpose laser: <color=white>{0}</color>", Node.GoverningBlock.IdSet.Id) : _locFile.Get("Tip_NotConnectedTo", "<color=red>Not connected</color> to multipurpose laser"));
		tip.Add(Position.Header, new ProTipSegment_TitleSubTitle(Name, value));
		if (Node != null)
		{
			float maximumEnergy = Node.GetMaximumEnergy();
			float pumpEnergyPerSecond = Node.GoverningBlock.PumpEnergyPerSec();
			// For example, 1000 energy of storage and 80 pumped per second give 12.5 seconds,
			// which triggers the orange warning; under 10 seconds triggers the red one. A pump
			// rate of zero gives infinity, so no warning is shown.
			float secondsToFill = maximumEnergy / pumpEnergyPerSecond;
			if (secondsToFill < 10f)
			{
				tip.Add(Position.UnderDescription, new ProTipSegment_Text(limit, _locFile.Format("Tip_PumpsFillCavsQuickly", "<color=red>Pumps can fill cavities in only {0} seconds! Add more storage or single input cavities to avoid pumps idling between salvos.</color>", secondsToFill.R1())));
			}
			else if (secondsToFill < 20f)
			{
				tip.Add(Position.UnderDescription, new ProTipSegment_Text(limit, _locFile.Format("Tip_PumpsFillCavs", "<color=orange>Pumps can fill cavities in only {0} seconds, consider adding more storage or single input cavities.</color>", secondsToFill.R1())));
			}
		}
		if (IsUnderSmoke && !Data.FireUnderSmoke)
		{
			tip.Add(Position.UnderDescription, new ProTipSegment_Text(limit, _locFile.Get("Tip_ObscuredBySmoke", "<color=red>Obscured by smoke</color>, holding fire")));
		}
		Node?.GoverningBlock.AppendCavityStats(tip, limit);
		float attenuation = LaserConstants.LamsAttenuation;
		// The percentages treat 500 m as 50 steps and 1000 m as 100 steps of keepPerStep. Water
		// uses 20 times the attenuation over 5 steps for 50 m. With an attenuation of 0.01, that
		// is 0.99^50 ≈ 60.5% in air and 0.8^5 ≈ 32.8% in water.
		float keepPerStep = Math.Max(0f, 1f - attenuation);
		float waterKeepPerStep = Math.Max(0f, 1f - attenuation * 20f);
		tip.Add(Position.UnderDescription, new ProTipSegment_Text(limit, _locFile.Format("Tip_RangeInacc", "Range <<{0}m>>, inaccuracy <<{1}{2}>>", Data.RangeToEngage.Us, LamsJob.Accuracy, "°")));
		tip.Add(Position.UnderDescription, new ProTipSegment_Text(limit, _locFile.Format("Tip_DamageAt500", "Damage at 500m: <<{0}%>>", (100f * Mathf.Pow(keepPerStep, 50f)).R2())));
		tip.Add(Position.UnderDescription, new ProTipSegment_Text(limit, _locFile.Format("Tip_DamageAt1000", "Damage at 1000m: <<{0}%>>", (100f * Mathf.Pow(keepPerStep, 100f)).R2())));
		tip.Add(Position.UnderDescription, new ProTipSegment_Text(limit, _locFile.Format("Tip_WaterDamageAt50", "Damage in water, at 50m: <<{0}%>>", (100f * Mathf.Pow(waterKeepPerStep, 5f)).R2())));
		// AltitudeFlag 1 means out of water only, -1 means in water only, and 0 means both, which
		// adds no line.
		if ((int)Data.AltitudeFlag > 0)
		{
			tip.Add(Position.UnderDescription, new ProTipSegment_Text(limit, _locFile.Get("Tip_OnlyTargetOutOfWater", "Only targets projectiles out of the water")));
		}
		else if ((int)Data.AltitudeFlag < 0)
		{
			tip.Add(Position.UnderDescription, new ProTipSegment_Text(limit, _locFile.Get("Tip_OnlyTargetInWater", "Only targets projectiles in the water")));
		}
		// TargetFlag 1 means missiles only, 2 means shells only, and 0 means all, which adds no
		// line.
		if ((int)Data.TargetFlag == 1)
		{
			tip.Add(Position.UnderDescription, new ProTipSegment_Text(limit, _locFile.Get("Tip_OnlyTargetMissiles", "Only targets missiles")));
		}
		else if ((int)Data.TargetFlag == 2)
		{
			tip.Add(Position.UnderDescription, new ProTipSegment_Text(limit, _locFile.Get("Tip_OnlyTargetShells", "Only targets cannon shells")));
		}
		// The diameter line appears only when the range has been narrowed from 0–2000 mm.
		if (Data.MinDiameterToEngage.Us > 0f || Data.MaxDiameterToEngage.Us < 2000f)
		{
			tip.Add(Position.UnderDescription, new ProTipSegment_Text(limit, _locFile.Format("Tip_EngagingBetween", "Engaging projectiles between <<{0}>> - <<{1}mm>>", Data.MinDiameterToEngage.Us.R0(), Data.MaxDiameterToEngage.Us.R0())));
		}
		tip.Add(Position.UnderDescription, new ProTipSegment_Text(limit, _locFile.Format("Tip_EngagingBelowAngle", "Engaging below <<{0}{1}>> angle", Data.AngleToEngage, "°")));
		tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToConfig", "Press Q to configure"));
	}

	public override void Secondary(Transform T)
	{
		// The configuration UI opens only while the block is linked up.
		if (LinkedUp)
		{
			new LmdUi(this).ActivateGui();
		}
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_FiresLasersAtStuff", "Fires lasers at missiles, APS shells and CRAM shells that have been detected by Munition Warners"));
	}

	/// <summary>
	/// A block of exactly two values holds range, then angle. A block of six or more holds
	/// altitude, min and max diameter, range, angle and fire-under-smoke (1 means true), and a
	/// seventh value sets the projectile type. Counts of 3 to 5 read nothing. The colour sits after
	/// its own delimiter and is read only when at least four values (RGBA) follow.
	/// </summary>
	public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
	{
		base.SetExtraInfo(v);
		v.FindDelimiterAndSpoolToIt(DelimiterType.ExtraInfoComponent);
		int valueCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.ExtraInfoComponent);
		if (valueCount == 2)
		{
			Data.RangeToEngage.Us = v.GetNextFloat();
			Data.AngleToEngage.Us = v.GetNextFloat();
		}
		if (valueCount >= 6)
		{
			SetAltitudeToEngage(v.GetNextFloat(), sync: false);
			Data.MinDiameterToEngage.Us = v.GetNextFloat();
			Data.MaxDiameterToEngage.Us = v.GetNextFloat();
			Data.RangeToEngage.Us = v.GetNextFloat();
			Data.AngleToEngage.Us = v.GetNextFloat();
			Data.FireUnderSmoke.Us = v.GetNextFloat() == 1f;
		}
		if (valueCount > 6)
		{
			SetProjectileTypeToEngage(v.GetNextFloat(), sync: false);
		}
		v.FindDelimiterAndSpoolToIt(DelimiterType.ExtraColorComponent);
		if (v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.ExtraColorComponent) >= 4)
		{
			Data.Color.Us = new Color(v.GetNextFloat(), v.GetNextFloat(), v.GetNextFloat(), v.GetNextFloat());
		}
	}

	/// <summary>
	/// Maps n &gt; 0.5 to 1 and n &lt; -0.5 to -1; anything in between gives 0. For example, 0.7
	/// gives 1.
	/// </summary>
	protected void SetAltitudeToEngage(float n, bool sync = true)
	{
		int result = 0;
		if (n > 0.5f)
		{
			result = 1;
		}
		else if (n < -0.5f)
		{
			result = -1;
		}
		Data.AltitudeFlag.Us = result;
	}

	/// <summary>
	/// Maps n &gt; 1.5 to 2 and 0.5 &lt; n ≤ 1.5 to 1, with anything else giving 0. For example,
	/// 1.0 gives 1.
	/// </summary>
	protected void SetProjectileTypeToEngage(float n, bool sync = true)
	{
		int result = 0;
		if (n > 1.5f)
		{
			result = 2;
		}
		else if (n > 0.5f)
		{
			result = 1;
		}
		Data.TargetFlag.Us = result;
	}

	/// <summary>
	/// With moreThanColor, the whole of Data is copied through CopyPaster and pasted into every
	/// block in the store, this one included. Otherwise only this block's colour is assigned to
	/// each of them.
	/// </summary>
	public void CopyToAll(bool moreThanColor)
	{
		if (moreThanColor)
		{
			CopyPaster.Copy(Data);
			{
				foreach (LaserMissileDefence block in GetConstructable().iBlockTypeStorage.LaserMissileDefenceStore.Blocks)
				{
					CopyPaster.Paste(block.Data);
				}
				return;
			}
		}
		foreach (LaserMissileDefence block in GetConstructable().iBlockTypeStorage.LaserMissileDefenceStore.Blocks)
		{
			block.Data.Color.Us = Data.Color.Us;
		}
	}
}
