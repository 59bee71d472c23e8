/*
 * Treats several parallel cannon barrels as one unit and turns the barrel modules attached to it
 * into combined stats. The constructor builds a "Barrel System" transform with a "Barrel Mounting"
 * child and one CannonBarrelSystem per barrel. Each barrel is laid out in a fixed ring pattern for
 * two to six barrels. Modules are registered through AddBarrel, usually after ClearBeforeReAdd,
 * and Updated then recomputes the stats and rebuilds the meshes. Each frame LateUpdate aims the
 * unit, applies the optional rotation callbacks, rescales and respaces the barrel meshes, and
 * drains venting need. Firing takes the barrel returned by GetNextBarrelReady, and Fire adds that
 * shot's venting need for LateUpdate to work off.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using UnityEngine;

public class CannonMultiBarrelSystem : ICannonBarrelSystem
{
	public static ILocFile _locFile;

	private Transform _ourParent;

	/// <summary>
	/// Stays null until AddASecondarySystem is called; Destroyed, Updated, CheckBarrelColors and
	/// RedrawBarrels test for null before using it.
	/// </summary>
	public MeshMaker SecondarySystem;

	/// <summary>
	/// GetTransform looks this up for every mesh transform it creates; when it is not found, the
	/// renderer keeps its default material.
	/// </summary>
	private ReferenceToComponentId MaterialReference;

	static CannonMultiBarrelSystem()
	{
		_locFile = Loc.GetFile("APS_CannonMultiBarrelSystem");
	}

	/// <summary>
	/// MaterialReference must be set before any GetTransform call, and BarrelCount before the loop,
	/// because GetPlacing and GetPlacingRotation branch on it. The starting ShellDiameter of 0.06
	/// gives a BarrelDiameter of 0.12.
	/// </summary>
	public CannonMultiBarrelSystem(int barrelCount, Transform parent, ReferenceToComponentId materialReference, AdvCannonFiringPiece currentFiringPiece)
	{
		this.MaterialReference = materialReference;
		this.firingPiece = currentFiringPiece;
		this.ShellDiameter = 0.06f;
		this._ourParent = parent;
		this.AimDirection = parent.forward;
		this.OurTransform = this._ourParent.CreateChildTransform("Barrel System");
		this.MultiBarrelMountingTransform = this.OurTransform.CreateChildTransform("Barrel Mounting");
		this.BarrelCount = barrelCount;
		for (int i = 0; i < barrelCount; i++)
		{
			this.Barrels.Add(new CannonBarrelSystem(this.GetTransform("Barrel: " + i, this.MultiBarrelMountingTransform), parent, this.GetPlacing(i), this.GetPlacingRotation(i), this.MultiBarrelMountingTransform));
		}
	}

	public int Coolers { get; set; }

	/// <summary>
	/// Sum of the z dimensions of all modules, written by UpdateBarrelSystemStats and reset to 0 by
	/// ClearBeforeReAdd.
	/// </summary>
	public int BarrelLength { get; protected set; }

	public int BarrelCount { get; private set; }

	public AdvCannonFiringPiece firingPiece { get; private set; }

	public Transform OurTransform { get; private set; }

	public Transform MultiBarrelMountingTransform { get; private set; }

	public Transform SecondarySystemTransform { get; private set; }

	public Vector3 AimDirection { get; set; }

	/// <summary>
	/// Receives the secondary mesh's current local rotation and returns the new one, once per
	/// LateUpdate.
	/// </summary>
	public Func<Quaternion, Quaternion> FnGetLocalRotationOfSecondarySystem { get; set; }

	public Func<Quaternion, Quaternion> FnGetLocalRotationOfMultiSystem { get; set; }

	public float ShellDiameter { get; set; }

	/// <summary>
	/// Used directly as the x and y scale of every barrel mesh in LateUpdate; 0.06 gives 0.12.
	/// </summary>
	public float BarrelDiameter
	{
		get
		{
			return this.ShellDiameter * 2f;
		}
	}

	public float SpeedModifier { get; protected set; }

	public float AccuracyModifier { get; protected set; }

	public float CooldownFactor { get; protected set; }

	public float RecoilForceFactor { get; protected set; }

	public float MaxAziNegativeTraverse { get; protected set; }

	public float MaxAziPositiveTraverse { get; protected set; }

	public float MaxEleNegativeTraverse { get; protected set; }

	public float MaxElePositiveTraverse { get; protected set; }

	/// <summary>
	/// Returns the internal list itself, so changes a caller makes to it feed into the next stats
	/// update.
	/// </summary>
	public List<IBarrel> GetBarrelList()
	{
		return this._barrelModules;
	}

	/// <summary>
	/// Gives 1 for a single barrel; otherwise MultiBarrelInaccuracy plus one step per barrel beyond
	/// the first, so three barrels give MultiBarrelInaccuracy + 2 × MultiBarrelInaccuracyStep.
	/// UpdateBarrelSystemStats starts its accuracy product from this value.
	/// </summary>
	public float BarrelCountAccuracyModifier()
	{
		if (this.BarrelCount == 1)
		{
			return 1f;
		}
		return (float)(this.BarrelCount - 1) * AdvCannonConstants.MultiBarrelInaccuracyStep + AdvCannonConstants.MultiBarrelInaccuracy;
	}

	/// <summary>
	/// For example, a diameter of 0.12 with three barrels gives 0.12 × (0.8 + 0.6) = 0.168. Mantlet
	/// traverse limits are computed from this value.
	/// </summary>
	public float GetMultiBarrelModifiedDiameter()
	{
		return this.BarrelDiameter * (0.8f + 0.2f * (float)this.BarrelCount);
	}

	/// <summary>
	/// Counts of 0 or above 6 fall to the default and are treated like a single barrel.
	/// </summary>
	public float GetBarrelAndShellScaleFactor()
	{
		switch (this.BarrelCount)
		{
		case 1:
			return 1f;
		case 2:
			return 0.5f;
		case 3:
			return 0.45f;
		case 4:
			return 0.4f;
		case 5:
			return 0.35f;
		case 6:
			return 0.3f;
		default:
			return 1f;
		}
	}

	public void AddASecondarySystem()
	{
		// Placed under OurTransform, not the mounting, so it follows the aim rotation but not the
		// mounting spin.
		this.SecondarySystemTransform = this.GetTransform("Secondary", this.OurTransform);
		this.SecondarySystem = new MeshMaker(this.SecondarySystemTransform, this.OurTransform, false);
	}

	/// <summary>
	/// A module is recorded only once, but its mesh is passed to every barrel's MeshMaker on each
	/// call, whether or not the module was new.
	/// </summary>
	public void AddBarrel(IBarrel barrel, MeshInfo meshInfo)
	{
		if (!this._barrelModules.Contains(barrel))
		{
			this._barrelModules.Add(barrel);
		}
		this.Barrels.ForEach(delegate(CannonBarrelSystem t)
		{
			t.MeshMaker.Add(meshInfo);
		});
	}

	public void AddDecorationMesh(MeshInfo meshInfo)
	{
		foreach (CannonBarrelSystem cannonBarrelSystem in this.Barrels)
		{
			cannonBarrelSystem.MeshMaker.Add(meshInfo);
		}
	}

	void ICannonBarrelSystem.LateUpdate(Vector3 worldUp)
	{
		// AimDirection starts as the parent's forward vector; worldUp fixes the roll.
		this.OurTransform.rotation = Quaternion.LookRotation(this.AimDirection, worldUp);
		if (this.FnGetLocalRotationOfSecondarySystem != null)
		{
			this.SecondarySystem.MeshTransform.localRotation = this.FnGetLocalRotationOfSecondarySystem(this.SecondarySystem.MeshTransform.localRotation);
		}
		// A single barrel skips the mounting spin.
		if (this.FnGetLocalRotationOfMultiSystem != null && this.BarrelCount != 1)
		{
			this.MultiBarrelMountingTransform.transform.localRotation = this.FnGetLocalRotationOfMultiSystem(this.MultiBarrelMountingTransform.transform.localRotation);
		}
		foreach (CannonBarrelSystem cannonBarrelSystem in this.Barrels)
		{
			// A mesh is rescaled only when its x scale no longer matches BarrelDiameter or the
			// barrel is retracted. Depth is 0.8 + Contraction / 5, so Contraction 0 gives 0.8 and
			// Contraction 1 gives 1.0.
			if (this.BarrelDiameter != cannonBarrelSystem.MeshMaker.MeshTransform.localScale.x || cannonBarrelSystem.IsRetracted)
			{
			    // The flag clears only when Contraction is exactly 1, and the scale is still
			    // written on that frame.
			    if (cannonBarrelSystem.IsRetracted && 1f == cannonBarrelSystem.Contraction)
			    { cannonBarrelSystem.IsRetracted = false;}
				cannonBarrelSystem.MeshMaker.MeshTransform.localScale = new Vector3(this.BarrelDiameter, this.BarrelDiameter, 0.8f + cannonBarrelSystem.Contraction / 5f);
			}
		}
		if (this.BarrelCount > 1)
		{
			// Keeps spacing between half the diameter and 0.5 minus half the diameter. For
			// example, diameter 0.12 with a requested spacing of 0.2 gives max(0.06, 0.2) = 0.2,
			// then min(0.2, 0.44) = 0.2.
			float spacing = Mathf.Max(this.BarrelDiameter / 2f, this.firingPiece.Data.BarrelSpacing.Us);
			spacing = Mathf.Min(spacing, 0.5f - this.BarrelDiameter / 2f);
			// _settingCache starts at -1, so the first frame always applies. Each offset keeps its
			// direction from GetPlacing, but its length becomes the spacing.
			if (this._settingCache != spacing)
			{
				this._settingCache = spacing;
				foreach (CannonBarrelSystem barrel in this.Barrels)
				{
					Vector3 localPlacementOffset = barrel.LocalPlacementOffset;
					localPlacementOffset.Normalize();
					localPlacementOffset *= this._settingCache;
					barrel.LocalPlacementOffset = localPlacementOffset;
				}
			}
		}
		foreach (CannonBarrelSystem barrel in this.Barrels)
		{
			barrel.Decontract();
		}
		// At most 10 units of need are vented per frame. A need of 25 vents on two frames and
		// leaves 5, while _lastVented cycles through 0 to Coolers - 1.
		if (this.Coolers > 0)
		{
			if (this._ventingNeed > 10f)
			{
				this._lastVented++;
				if (this._lastVented >= this.Coolers)
				{
					this._lastVented = 0;
				}
				this.firingPiece.Vent();
				this._ventingNeed -= 10f;
			}
		}
	}

	/// <summary>
	/// Picks the ready barrel that has waited longest since firing, and returns null when none is
	/// past its cooldown. Because the comparison is strict, on a tie the earlier barrel in the list
	/// wins.
	/// </summary>
	public CannonBarrelSystem GetNextBarrelReady()
	{
		float longestWait = 0f;
		CannonBarrelSystem result = null;
		foreach (CannonBarrelSystem cannonBarrelSystem in this.Barrels)
		{
			float lastFiredSince = cannonBarrelSystem.LastFiredSince;
			if (lastFiredSince > cannonBarrelSystem.CoolDownTime)
			{
				if (lastFiredSince > longestWait)
				{
					longestWait = lastFiredSince;
					result = cannonBarrelSystem;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// A null barrel returns false and adds no venting need; otherwise whatever Fired returns is
	/// queued for LateUpdate to drain.
	/// </summary>
	bool ICannonBarrelSystem.Fire(float cooldownTime, float volumeOfPropellant, CannonBarrelSystem barrel)
	{
		if (barrel != null)
		{
			this._ventingNeed += barrel.Fired(cooldownTime, volumeOfPropellant, this.CooldownFactor);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shrinks as the shell grows: 0.5 gives 0.35355 / 0.7071 = 0.5, and 0.06 gives about 1.44.
	/// </summary>
	public float BarrelDiameterCoolerModifier()
	{
		return 0.35355f / Mathf.Sqrt(this.ShellDiameter);
	}

	public float BarrelCountCoolerFactor()
	{
		// Rises linearly with the barrel count, one MultiBarrelCoolerFactorStep per barrel.
		return 1f + (float)this.BarrelCount * AdvCannonConstants.MultiBarrelCoolerFactorStep;
	}

	public float VentCoolingMultiplier()
	{
		// perBarrelCooling is the per-barrel cooling basis. VentCoolingMultiplier divides by BarrelCount, so
		// BarrelCount must not be zero.
		float perBarrelCooling = this.BarrelDiameterCoolerModifier() * this.MultiBarrelCoolingPenalty() / (float)this.BarrelCount;
		// With zero coolers this term starts at 0, so with no modifiers the result is exactly 1.
		float extraCooling = (float)this.Coolers * AdvCannonConstants.CoolerMultiplierIncrease * perBarrelCooling * this.BarrelCountCoolerFactor();
		foreach (IBarrel barrel in this._barrelModules)
		{
			// Only the first module whose CooldownModifier differs from 1 is counted, because the
			// loop breaks after it.
			if (barrel.CooldownModifier != 1f)
			{
				extraCooling = barrel.CooldownModifier / perBarrelCooling + extraCooling;
				break;
			}
		}
		return 1f + extraCooling;
	}

	public float MultiBarrelCoolingPenalty()
	{
		// One barrel gives 1; each extra barrel adds CoolingPenaltyPerExtraBarrel.
		return 1f + (float)(this.BarrelCount - 1) * AdvCannonConstants.CoolingPenaltyPerExtraBarrel;
	}

	public float RecoilCapacity()
	{
		// Scales the base capacity by the module modifier for the shell's volume.
		return AdvCannonConstants.BarrelRecoilCapacity * ShellConstants.VolumeToModifier(ShellConstants.ModuleVolume(this.ShellDiameter));
	}

	public float RecoilRefresh()
	{
		// Grows with the square root of the diameter ratio, so four times the standard diameter
		// doubles the refresh.
		return AdvCannonConstants.BarrelRecoilRefresh * Mathf.Sqrt(this.ShellDiameter / ShellConstants.ModuleStandardDiameter);
	}

	/// <summary>
	/// Meshes are cleared first; destroying the root GameObject then takes the mounting, barrel and
	/// secondary children with it.
	/// </summary>
	void ICannonBarrelSystem.Destroyed()
	{
		if (this.SecondarySystem != null)
		{
			this.SecondarySystem.ClearAllMeshesOut();
		}
		foreach (CannonBarrelSystem cannonBarrelSystem in this.Barrels)
		{
			cannonBarrelSystem.MeshMaker.ClearAllMeshesOut();
		}
		if (this.OurTransform != null)
		{
			UnityEngine.Object.Destroy(this.OurTransform.gameObject);
		}
	}

	void ICannonBarrelSystem.AddToSecondarySystem(MeshInfo info)
	{
		// Requires AddASecondarySystem to have run first, since SecondarySystem is null before
		// that.
		this.SecondarySystem.Add(info);
	}

	private Transform GetTransform(string name, Transform parent)
	{
		// Every mesh transform gets a MeshRenderer and a MeshFilter, and the shared material when
		// the lookup succeeds.
		Transform transform = parent.CreateChildTransform(name);
		MeshRenderer meshRenderer = transform.gameObject.AddComponent<MeshRenderer>();
		bool found;
		MaterialDefinition materialDefinition = Configured.i.Materials.Find(this.MaterialReference, out found);
		if (found)
		{
			meshRenderer.sharedMaterial = materialDefinition.Material;
		}
		transform.gameObject.AddComponent<MeshFilter>();
		return transform.transform;
	}

	void ICannonBarrelSystem.ClearBeforeReAdd()
	{
		// Barrel meshes and stats are left as they are; they change only when modules are re-added
		// and Updated runs.
		this._barrelModules.Clear();
		this.BarrelLength = 0;
	}

	void ICannonBarrelSystem.Updated()
	{
		// Stats are computed first so that SetLength below gets the fresh BarrelLength.
		this.UpdateBarrelSystemStats();
		if (this.SecondarySystem != null)
		{
			this.SecondarySystem.RemoveOld();
			this.SecondarySystem.UpdateIfNeeded();
		}
		foreach (CannonBarrelSystem cannonBarrelSystem in this.Barrels)
		{
			cannonBarrelSystem.MeshMaker.RemoveOld();
			cannonBarrelSystem.MeshMaker.UpdateIfNeeded();
			cannonBarrelSystem.SetLength(this.BarrelLength);
		}
	}

	void ICannonBarrelSystem.CheckBarrelColors()
	{
		if (this.SecondarySystem != null)
		{
			this.SecondarySystem.CheckForColorChanges();
		}
		foreach (CannonBarrelSystem cannonBarrelSystem in this.Barrels)
		{
			cannonBarrelSystem.MeshMaker.CheckForColorChanges();
		}
	}

	void ICannonBarrelSystem.RedrawBarrels()
	{
		if (this.SecondarySystem != null)
		{
			this.SecondarySystem.UpdateIfNeeded();
		}
		foreach (CannonBarrelSystem cannonBarrelSystem in this.Barrels)
		{
			cannonBarrelSystem.MeshMaker.UpdateIfNeeded();
		}
	}

	/// <summary>
	/// Gives offsets in the mounting's XY plane: ±0.25 on x for two barrels, radius 0.225 at 120°
	/// steps for three, 0.3 on the axes for four, and 0.325 at 72° or 60° steps for five or six.
	/// LateUpdate keeps only the direction of each offset when there is more than one barrel. Other
	/// counts return zero.
	/// </summary>
	private Vector3 GetPlacing(int i)
	{
		if (this.BarrelCount == 0)
		{
			return Vector3.zero;
		}
		if (this.BarrelCount == 2)
		{
			if (i == 0)
			{
				return new Vector3(-0.25f, 0f, 0f);
			}
			if (i == 1)
			{
				return new Vector3(0.25f, 0f, 0f);
			}
		}
		else if (this.BarrelCount == 3)
		{
			Vector3 topOffset = new Vector3(0f, 0.225f, 0f);
			if (i == 0)
			{
				return topOffset;
			}
			if (i == 1)
			{
				return Quaternion.Euler(0f, 0f, 120f) * topOffset;
			}
			if (i == 2)
			{
				return Quaternion.Euler(0f, 0f, 240f) * topOffset;
			}
		}
		else if (this.BarrelCount == 4)
		{
			if (i == 0)
			{
				return new Vector3(0f, 0.3f, 0f);
			}
			if (i == 1)
			{
				return new Vector3(-0.3f, 0f, 0f);
			}
			if (i == 2)
			{
				return new Vector3(0f, -0.3f, 0f);
			}
			if (i == 3)
			{
				return new Vector3(0.3f, 0f, 0f);
			}
		}
		else if (this.BarrelCount == 5)
		{
			Vector3 topOffset = new Vector3(0f, 0.325f, 0f);
			if (i == 0)
			{
				return topOffset;
			}
			if (i == 1)
			{
				return Quaternion.Euler(0f, 0f, 72f) * topOffset;
			}
			if (i == 2)
			{
				return Quaternion.Euler(0f, 0f, 144f) * topOffset;
			}
			if (i == 3)
			{
				return Quaternion.Euler(0f, 0f, -144f) * topOffset;
			}
			if (i == 4)
			{
				return Quaternion.Euler(0f, 0f, -72f) * topOffset;
			}
		}
		else if (this.BarrelCount == 6)
		{
			Vector3 topOffset = new Vector3(0f, 0.325f, 0f);
			if (i == 0)
			{
				return topOffset;
			}
			if (i == 1)
			{
				return Quaternion.Euler(0f, 0f, 60f) * topOffset;
			}
			if (i == 2)
			{
				return Quaternion.Euler(0f, 0f, 120f) * topOffset;
			}
			if (i == 3)
			{
				return Quaternion.Euler(0f, 0f, 180f) * topOffset;
			}
			if (i == 4)
			{
				return Quaternion.Euler(0f, 0f, -120f) * topOffset;
			}
			if (i == 5)
			{
				return Quaternion.Euler(0f, 0f, -60f) * topOffset;
			}
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Sets each barrel's roll about the firing axis; for three, five and six barrels it uses the
	/// same angle that placed that barrel.
	/// </summary>
	private Quaternion GetPlacingRotation(int i)
	{
		if (this.BarrelCount == 0)
		{
			return Quaternion.identity;
		}
		if (this.BarrelCount == 2)
		{
			if (i == 0)
			{
				return Quaternion.Euler(0f, 0f, 90f);
			}
			if (i == 1)
			{
				return Quaternion.Euler(0f, 0f, -90f);
			}
		}
		else if (this.BarrelCount == 3)
		{
			if (i == 0)
			{
				return Quaternion.identity;
			}
			if (i == 1)
			{
				return Quaternion.Euler(0f, 0f, 120f);
			}
			if (i == 2)
			{
				return Quaternion.Euler(0f, 0f, 240f);
			}
		}
		else if (this.BarrelCount == 4)
		{
			if (i == 0)
			{
				return Quaternion.identity;
			}
			if (i == 1)
			{
				return Quaternion.Euler(0f, 0f, -90f);
			}
			if (i == 2)
			{
				return Quaternion.Euler(0f, 0f, 180f);
			}
			if (i == 3)
			{
				return Quaternion.Euler(0f, 0f, 90f);
			}
		}
		else if (this.BarrelCount == 5)
		{
			if (i == 0)
			{
				return Quaternion.identity;
			}
			if (i == 1)
			{
				return Quaternion.Euler(0f, 0f, 72f);
			}
			if (i == 2)
			{
				return Quaternion.Euler(0f, 0f, 144f);
			}
			if (i == 3)
			{
				return Quaternion.Euler(0f, 0f, -144f);
			}
			if (i == 4)
			{
				return Quaternion.Euler(0f, 0f, -72f);
			}
		}
		else if (this.BarrelCount == 6)
		{
			if (i == 0)
			{
				return Quaternion.identity;
			}
			if (i == 1)
			{
				return Quaternion.Euler(0f, 0f, 60f);
			}
			if (i == 2)
			{
				return Quaternion.Euler(0f, 0f, 120f);
			}
			if (i == 3)
			{
				return Quaternion.Euler(0f, 0f, 180f);
			}
			if (i == 4)
			{
				return Quaternion.Euler(0f, 0f, -120f);
			}
			if (i == 5)
			{
				return Quaternion.Euler(0f, 0f, -60f);
			}
		}
		return Quaternion.identity;
	}

	public float GetLerpSpeed(ITimeStep dt)
	{
		float barrelWeight = 0f;
		for (int i = 0; i < this._barrelModules.Count; i++)
		{
			barrelWeight += (float)this._barrelModules[i].item.Weight;
		}
		// Expects BarrelLength above zero, because the summed weight is divided by it.
		barrelWeight /= (float)this.BarrelLength * 0.4f;
		float boreVolume = this.BarrelDiameter / 2f * (this.BarrelDiameter / 2f) * 3.1415927f * (float)this.BarrelLength;
		// For example, weight 10 and length 5 give 10 / 2 = 5; diameter 0.12 gives bore 0.06² × π
		// × 5 ≈ 0.0565; one barrel gives (0.1 + 0.283)^0.7 ≈ 0.51, so the speed is about 1.96 ×
		// DeltaTime.
		float turnResistance = Mathf.Pow(0.1f + boreVolume * (float)this.BarrelCount * barrelWeight, 0.7f);
		float multiplier = 1f;
		return dt.DeltaTime * 1f * multiplier / turnResistance;
	}

	/// <summary>
	/// Returns the colour of the first module that is not a mantlet, or 0 when every module is a
	/// mantlet or there are none.
	/// </summary>
	public int GetFirstBarrelColor()
	{
		for (int i = 0; i < this._barrelModules.Count; i++)
		{
			if (!this._barrelModules[i].IsMantlet)
			{
				return this._barrelModules[i].GetColorIndex();
			}
		}
		return 0;
	}

	/// <summary>
	/// Traverse limits default to 5, and each mantlet resets them to its own values, never below 5,
	/// so the last mantlet wins. The recoil factor is the smallest module modifier, and speed is
	/// the product of the SpeedChange values. After the first zero-recoil module, later zero-recoil
	/// modules skip their accuracy factor; the first one still applies its own, because the flag is
	/// set after the multiply. With one barrel, no coolers and no modifiers, CooldownFactor is 1 /
	/// 1 = 1.
	/// </summary>
	public void UpdateBarrelSystemStats()
	{
		int barrelLength = 0;
		float speedModifier = 1f;
		float recoilModifier = 1f;
		bool zeroRecoilSeen = false;
		float accuracyModifier = this.BarrelCountAccuracyModifier();
		this.MaxAziNegativeTraverse = 5f;
		this.MaxAziPositiveTraverse = 5f;
		this.MaxEleNegativeTraverse = 5f;
		this.MaxElePositiveTraverse = 5f;
		for (int i = 0; i < this._barrelModules.Count; i++)
		{
			IBarrel barrel = this._barrelModules[i];
			barrelLength += barrel.item.SizeInfo.Dimensions.z;
			if (barrel.IsMantlet)
			{
				this.MaxAziNegativeTraverse = Mathf.Max(5f, barrel.AzimuthNegativeTravel(this.GetMultiBarrelModifiedDiameter()));
				this.MaxAziPositiveTraverse = Mathf.Max(5f, barrel.AzimuthPositiveTravel(this.GetMultiBarrelModifiedDiameter()));
				this.MaxEleNegativeTraverse = Mathf.Max(5f, barrel.ElevationNegativeTravel(this.GetMultiBarrelModifiedDiameter()));
				this.MaxElePositiveTraverse = Mathf.Max(5f, barrel.ElevationPositiveTravel(this.GetMultiBarrelModifiedDiameter()));
			}
			if (barrel.RecoilModifier < recoilModifier)
			{
				recoilModifier = barrel.RecoilModifier;
			}
			if (!zeroRecoilSeen || barrel.RecoilModifier != 0f)
			{
				accuracyModifier *= barrel.AccuracyModifier;
			}
			if (barrel.RecoilModifier == 0f)
			{
				zeroRecoilSeen = true;
			}
			speedModifier *= barrel.SpeedChange;
		}
		this.BarrelLength = barrelLength;
		this.SpeedModifier = speedModifier;
		this.AccuracyModifier = accuracyModifier;
		this.CooldownFactor = this.MultiBarrelCoolingPenalty() / this.VentCoolingMultiplier();
		this.RecoilForceFactor = recoilModifier;
	}

	/// <summary>
	/// AddBarrel keeps entries unique; ClearBeforeReAdd empties the list.
	/// </summary>
	private List<IBarrel> _barrelModules = new List<IBarrel>();

	/// <summary>
	/// One entry per barrel, created in the constructor and never added to afterwards.
	/// </summary>
	private List<CannonBarrelSystem> Barrels = new List<CannonBarrelSystem>();

	/// <summary>
	/// The last spacing applied in LateUpdate; -1 forces the first application.
	/// </summary>
	private float _settingCache = -1f;

	/// <summary>
	/// Increased by Fire and drained by 10 per LateUpdate while Coolers is above zero.
	/// </summary>
	private float _ventingNeed;

	private int _lastVented;
}
