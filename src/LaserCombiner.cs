/*
 * Fires the laser system's energy as a beam, taking field of fire, attenuation and accuracy from
 * its node. When a colorer is attached to the node, its width and color override the combiner's
 * own ColorData. While available, the combiner is registered as a sender in the construct's
 * LaserCombinerNodeSet. It draws the beam in local space, through each optic in the node's list,
 * ending at the hit point.
 */
using SeltaVel.Blocks.Lasers.Weaponry.Ui;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Factories;

public class LaserCombiner : ConventionalLaser, IGoverningBlock<LaserCombinerNode>, IGoverningBlock
{
	public static ILocFile _locFile;

	public LaserColorData ColorData { get; set; } = new LaserColorData(6156u);


	public INode NodeInterface => Node;

	public LaserCombinerNode Node { get; set; }

	public bool LinkedUp
	{
		get
		{
			if (Node != null)
			{
				return Node.IsAlive;
			}
			return false;
		}
	}

	static LaserCombiner()
	{
		_locFile = Loc.GetFile("Laser_Combiner");
	}

	protected override float GetWidth()
	{
		// Requires a node; the colorer's WidthFactor is used instead of ColorData's whenever a
		// colorer is attached.
		return Node.colorer != null ? Node.colorer.Data.WidthFactor.Us : ColorData.WidthFactor.Us;
	}

	private void ColorChanged(Color newColor, Color oldColor, ChangeFunctionCallType changeType)
	{
		// The new color is used only when no colorer is attached; otherwise the colorer's color is
		// queued, so the colorer keeps control of the beam.
		Color o = Node?.colorer != null ? Node.colorer.Data.Color.Us : newColor;
		ColorCallback.Enqueue(o);
	}

	public override void WeaponStart()
	{
		base.WeaponStart();
		_continuousWaveBeam.SetWidth(0.1f);
		ColorData.Color.SetChangeAction(ColorChanged, true, false);
	}

	public override Vector3 GetFirePoint(float extraMargin = 0f)
	{
		return GetLaserExitPoint();
	}

	public override Vector3 GetFireDirection()
	{
		return GetLaserDirection();
	}

	protected override Vector3 GetLaserExitPoint()
	{
		if (Node != null && Node.IsAlive)
		{
			// The beam leaves half a block past the last optic: with 3 optics it starts 3.5 blocks
			// ahead, and when unlinked it starts 1 block ahead.
			return GameWorldPosition + GameWorldForwards * ((float)Node.allOptics.Count + 0.5f);
		}
		return GameWorldPosition + GameWorldForwards;
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			this.MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<LaserCombinerNodeSet>().AddSender(this);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			this.MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<LaserCombinerNodeSet>().RemoveSender(this);
		}
	}

	public override void TagFeelerConnectRules(IConnectionTypes feeler)
	{
		base.TagFeelerConnectRules(feeler);
		if (feeler.LocalOutDirection != Vector3i.forward)
		{
			feeler.SetNoConnection(0);
			return;
		}
		feeler.SetNoConnection(1);
	}

	protected override void DrawBeam(LineRenderer LR, Vector3 exitPoint, Vector3 direction, Vector3 hitPoint)
	{
		Vector3 localDirection = GlobalDirectionToLocalDirection(direction);
		Vector3 localHitPoint = GlobalPointToLocalPoint(hitPoint);
		// The line has one point at the origin, one per optic and one at the hit point. For
		// example, 3 optics give 5 points, with the optic points at z = 1.5, 2.5 and 3.5.
		int pointCount = 1 + Node.allOptics.Count + 1;
		LR.useWorldSpace = false;
		LR.positionCount = pointCount;
		LR.SetPosition(0, Vector3.zero);
		float clampSize = 0.1f;
		for (int i = 0; i < Node.allOptics.Count; i++)
		{
			if (Node.allOptics[i] != null)
			{
				// A null optic reuses the previous optic's scale, or 0.1 if none came before, to
				// clamp the sideways offset.
				clampSize = Node.allOptics[i].Scale;
			}
			LR.SetPosition(i + 1, new Vector3(Mathf.Clamp(localDirection.x, 0f - clampSize, clampSize), Mathf.Clamp(localDirection.y, 0f - clampSize, clampSize), (float)i + 1.5f));
		}
		LR.SetPosition(pointCount - 1, localHitPoint);
	}

	/// <summary>
	/// These three stats forward to the node and need it to be set.
	/// </summary>
	public override float FieldOfFire => Node.FieldOfFire;

	public override float Attenuation => Node.Attenuation;

	public override float Accuracy => Node.Accuracy;

	public override void Secondary(Transform T)
	{
		base.Secondary(T);
		new LaserCombinerUi(this).ActivateGui(GuiActivateType.MouseToggleFull);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		int charHoriz = 600;
		tip.SetSpecial_Name(Name + GetIdForName(), _locFile.Get("SpecialDescription", "When connected to a Multipurpose Laser the Laser Combiner can fire available laser energy offensively at long ranges."));
		AppendFireControlInfo(tip, charHoriz);
		AppendCavityStats(tip, charHoriz);
		AppendBasicConnectionInfo(tip, charHoriz);
	}
}
