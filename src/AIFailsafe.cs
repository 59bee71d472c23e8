/*
 * Decides whether a local weapon may fire by testing its aim against its own construct and against
 * same-team constructs. Check first casts up to three parallel rays through its own construct,
 * caching the verdict per aim direction. If enabled, it then asks CheckForFriendlyVehicles, which
 * runs a straight-line slab test for very fast projectiles and a ballistic test at every speed.
 * The ballistic test rules out clear misses cheaply with a bounding sphere and a height range,
 * then walks ordered plane-crossing times in the box's frame. FailsafeData holds the settings
 * every test reads.
 */
using UnityEngine;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Geometry;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ui.Tips;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Core.Id;
using SeltaVel.Profiling;
using SeltaVel.Ftd.Blocks.Ai;
using SeltaVel.Localisation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Weapons;

/// <summary>
/// Failsafe settings. Defaults are range 50 (1 to 1000), radius 0.5 (0 to 5) and margin 5 (0 to
/// 50), with all three checks on.
/// </summary>
public class FailsafeData : PrototypeSystem
{
	[Slider(0u, "", "", 1f, 1000f, 0.5f)]
	public VarFloatClamp Range
	{
		get;
		set;
	} = new VarFloatClamp(50f, 1f, 1000f, NoLimitMode.PositiveInfinity);
	[Slider(1u, "", "", 0f, 5f, 0.1f)]
	public VarFloatClamp Radius
	{
		get;
		set;
	} = new VarFloatClamp(0.5f, 0f, 5f, NoLimitMode.PositiveInfinity);
	[Slider(2u, "", "", 0f, 50f, 0.5f)]
	public VarFloatClamp Margin
	{
		get;
		set;
	} = new VarFloatClamp(5f, 0f, 50f, NoLimitMode.PositiveInfinity);
	/// <summary>
	/// CheckSelf turns on the grid casts against the own construct in Check.
	/// </summary>
	[Variable(3u, "", "")]
	public Var<bool> CheckSelf
	{
		get;
		set;
	} = new VarBool(true);
	[Variable(4u, "", "")]
	public Var<bool> CheckFriendlies
	{
		get;
		set;
	} = new VarBool(true);
	/// <summary>
	/// Friendly vehicles are only tested when both CheckFriendlies and HoldForFriendlies are true.
	/// </summary>
	[Variable(5u, "", "")]
	public Var<bool> HoldForFriendlies
	{
		get;
		set;
	} = new VarBool(true);
	public FailsafeData(uint uniqueId) : base(uniqueId)
	{
	}
}
public class AIFailsafe : AIComponent
{
	public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("AI_Failsafe");
	public FailsafeData Data
	{
		get;
		set;
	} = new FailsafeData(1u);
	/// <summary>
	/// Created in ComponentStart around _ourReturn, so Check needs ComponentStart to have run
	/// first. The caster and return are reused for every cast.
	/// </summary>
	private GridCasting _ourCaster;
	private GridCastReturn _ourReturn = new GridCastReturn();
	/// <summary>
	/// Holds the last self-check verdict so repeated calls with a similar aim skip the grid casts.
	/// </summary>
	private FailsafeCache _cache = new FailsafeCache();
	public override void UpdateConnectedTypeInfo(AiConnectedTypeInfo connectedTypeInfo)
	{
		// Registers this block as the failsafe in the shared connection info.
		connectedTypeInfo.failsafe = this;
	}

	protected override int ConnectionType
	{
		get
		{
			return 4;
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.SpecialName, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "AI failsafe"), _locFile.Get("SpecialDescription", "Connects to local weapon controllers to prevent friendly fire")));
		tip.SetSpecial(UniqueTipType.Interaction, new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_PressQToEdit", "Press <<Q>> to edit the settings of the failsafe")));
		if (LinkedUp)
		{
			tip.SetSpecial(UniqueTipType.Connected, new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_Connected", "<<Connected>> to a local weapon controller")));
		}
		else
		{
			tip.SetSpecial(UniqueTipType.NotConnected, new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_NotConnected", "<!Not connected.!> slot into the side of a local weapon controller and make sure it's connected to an AI mainframe")));
		}
	}

	public override void Secondary(Transform T)
	{
		// Unlike the base class, the settings UI opens even when the block is not linked.
		new FailsafeUI(this).ActivateGui(GuiActivateType.PrimaryActive);
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_FirePointOf", "For turrets it uses the fire point of the first weapon placed")).AddStatement(_locFile.Get("TechInfo_MissileControls", "For missile controls it uses the end of the first gantry")).AddStatement(_locFile.Get("TechInfo_CentreOf", "For all other weapons it uses the centre of the weapon"));
	}

	public override void ComponentStart()
	{
		base.ComponentStart();
		_ourCaster = new GridCasting(_ourReturn);
	}

	public bool Check(ConstructableWeapon CW)
	{
		bool clearToFire = true;
		// A zero fire direction skips every check and returns true.
		if (CW.GetFireDirection() != Vector3.zero)
		{
			if (Data.CheckSelf.Us)
			{
				float start = P.Active ? AbstractModule<AiProfiler>.Instance.LwcFailSafeSelf.Start() : 0f;
				// The direction is put into the construct's frame, so a weapon that turns with its
				// whole construct keeps the same cached direction.
				Vector3 worldDirection = ((IAllConstructBlock)MainConstruct).SafeGlobalToLocal(CW.GetFireDirection());
				// Reuses the last verdict when it is under one second old and the aim is within 3
				// degrees of the logged direction.
				if (_cache.IsValid(worldDirection))
				{
					clearToFire = _cache.OkayToProceed;
				}
				else
				{
					Vector3 gameWorldRight = CW.GameWorldRight;
					// With a positive radius, three rays are cast: offset by Radius to the
					// weapon's left, then to its right, then through the fire point. Each runs
					// only if the previous one hit nothing. With Radius 0.5 the outer rays start
					// 0.5 either side of the fire point, sweeping a band about 1 wide.
					if (Data.Radius.Us > 0f)
					{
						_ourReturn.Setup(CW.GetFirePoint(0f) - gameWorldRight * Data.Radius.Us, CW.GetFireDirection(), Data.Range.Us, 1, false);
						_ourCaster.OneConstruct((ICastableParent)MainConstruct);
						clearToFire = !_ourReturn.HitSomething;
						// The return object is shared by every cast, so it is released before the
						// next Setup.
						_ourReturn.FinishedWithForNow();
						if (clearToFire)
						{
							_ourReturn.Setup(CW.GetFirePoint(0f) + gameWorldRight * Data.Radius.Us, CW.GetFireDirection(), Data.Range.Us, 1, false);
							_ourCaster.OneConstruct((ICastableParent)MainConstruct);
							clearToFire = !_ourReturn.HitSomething;
							_ourReturn.FinishedWithForNow();
							if (clearToFire)
							{
								_ourReturn.Setup(CW.GetFirePoint(0f), CW.GetFireDirection(), Data.Range.Us, 1, false);
								_ourCaster.OneConstruct((ICastableParent)MainConstruct);
								clearToFire = !_ourReturn.HitSomething;
								_ourReturn.FinishedWithForNow();
							}
						}
					}
					else
					{
						_ourReturn.Setup(CW.GetFirePoint(0f), CW.GetFireDirection(), Data.Range.Us, 1, false);
						_ourCaster.OneConstruct((ICastableParent)MainConstruct);
						clearToFire = !_ourReturn.HitSomething;
						_ourReturn.FinishedWithForNow();
					}
					// Only freshly computed verdicts are logged, which also restarts the cache's
					// one-second window.
					_cache.LogResult(worldDirection, clearToFire);
				}
				if (P.Active) AbstractModule<AiProfiler>.Instance.LwcFailSafeSelf.Finish(start);
			}
			if (Data.CheckFriendlies.Us && Data.HoldForFriendlies.Us)
			{
				float friendliesStart = P.Active ? AbstractModule<AiProfiler>.Instance.LwcFailSafeFriendlies.Start() : 0f;
				Vector3 gravity;
				if (CW.UseGravity())
				{
					// Gravity is purely vertical, taken from the planet at the fire point's
					// altitude. It is zero for weapons that do not use gravity.
					gravity = new Vector3(0f, -(float)Planet.i.World.Physics.GetGravityForAltitude(CW.GetFirePoint(0f).y).MetersPerSecondSquared, 0f);
				}
				else
				{
					gravity = Vector3.zero;
				}
				// A failed self check short-circuits, so friendly vehicles are only tested when
				// the own construct is clear.
				clearToFire = (clearToFire && CheckForFriendlyVehicles(CW.GetFirePoint(0f), CW.GetVehicleVelocityToUseForAimingAndFiring(), CW.GetFireDirection(), CW.ExpectedHitPosition, gravity, CW.GetSpeed(), CW.ExpectedHitTime));
				if (P.Active) AbstractModule<AiProfiler>.Instance.LwcFailSafeFriendlies.Finish(friendliesStart);
			}
		}
		return clearToFire;
	}

	/// <summary>
	/// Returns false as soon as any other construct on the same team could be hit, and true
	/// otherwise. The own MainConstruct is skipped by reference.
	/// </summary>
	public bool CheckForFriendlyVehicles(Vector3 firePostPosition, Vector3 firePostVelocity, Vector3 aimDirection, Vector3 hitPosition, Vector3 gravity, float projectileVelocity, float flightTime)
	{
		ObjectId team = GetTeam();
		// Projectiles at 100000 or faster are also tested as a straight segment from the fire
		// point to the expected hit position. This does not replace the ballistic pass below,
		// which runs at every speed.
		if (projectileVelocity >= 100000f)
		{
			using (var enumerator = StaticConstructablesManager.constructables.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					MainConstruct mainConstruct = enumerator.Current;
					if (!(mainConstruct.GetTeam() != team) && !((object)mainConstruct == (object)MainConstruct))
					{
						if (!CheckLineAgainstFriendlyVehicle(firePostPosition, hitPosition, mainConstruct.AllBasicsRestricted.GetBoundingBox()))
						{
							return false;
						}
					}
				}
			}
		}
		// Launch velocity is the firing vehicle's velocity plus the aim direction scaled by
		// projectile speed.
		Vector3 launchVelocity = firePostVelocity + aimDirection * projectileVelocity;
		using (var enumerator = StaticConstructablesManager.constructables.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				MainConstruct friendlyConstruct = enumerator.Current;
				if (!(friendlyConstruct.GetTeam() != team) && !((object)friendlyConstruct == (object)MainConstruct))
				{
					if (!CheckProjectileAgainstFriendlyVehicle(firePostPosition, launchVelocity, gravity, flightTime, friendlyConstruct.AllBasicsRestricted.GetBoundingBox(), friendlyConstruct.Velocity))
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Returns true when the path over flightTime stays clear of the padded box and false when it
	/// enters it. Cheap rejections run first, then an exact test.
	/// </summary>
	private bool CheckProjectileAgainstFriendlyVehicle(Vector3 firePostPosition, Vector3 initialProjectileVelocity, Vector3 gravity, float flightTime, BoundingBox boundingBox, Vector3 velocity)
	{
		// Subtracting the target's velocity moves into its frame of motion, so the box can be
		// treated as still.
		initialProjectileVelocity -= velocity;
		// Each side grows by half a block plus Margin. With Margin 5 that is 5.5 per side, so the
		// box widens by 11 along each axis.
		Vector3 padding = new Vector3(0.5f + Data.Margin.Us, 0.5f + Data.Margin.Us, 0.5f + Data.Margin.Us);
		Vector3 paddedMin = boundingBox.m - padding;
		Vector3 paddedMax = boundingBox.M + padding;
		// Half the padded diagonal gives a sphere enclosing the padded box, used for the cheap
		// rejections.
		float sphereRadius = Vector3.Distance(paddedMin, paddedMax) / 2f;
		Vector3 globalCentre = boundingBox.GlobalCentre;
		// This is a horizontal vector perpendicular to the horizontal velocity. The squared
		// projection over its squared length is the squared sideways distance from the box centre
		// to the horizontal flight line.
		Vector2 sidewaysDirection = new Vector2(initialProjectileVelocity.z, -initialProjectileVelocity.x);
		float sqrMagnitude = sidewaysDirection.sqrMagnitude;
		Vector3 centreOffset = globalCentre - firePostPosition;
		float projection = sidewaysDirection.x * centreOffset.x + sidewaysDirection.y * centreOffset.z;
		// Clear if the centre is at least a sphere radius sideways from that line.
		if (projection * projection / sqrMagnitude >= sphereRadius * sphereRadius)
		{
			return true;
		}
		Vector2 horizontalVelocity = new Vector2(initialProjectileVelocity.x, initialProjectileVelocity.z);
		float horizontalSpeed = Mathf.Sqrt(sqrMagnitude);
		// This is the along-track distance of the centre. The path is clear if the centre is more
		// than a radius behind the launch point, or beyond the horizontal distance flown in
		// flightTime plus a radius.
		projection = (horizontalVelocity.x * centreOffset.x + horizontalVelocity.y * centreOffset.z) / horizontalSpeed;
		if (projection <= -sphereRadius || projection >= flightTime * horizontalSpeed + sphereRadius)
		{
			return true;
		}
		// Takes the min and max, over 0 to flightTime, of height relative to the centre: 0.5 g t
		// squared, plus vertical speed times t, plus the starting offset. Clear if the whole range
		// stays more than a radius below or above.
		Vector2 minMaxOnInterval = QuadraticEquation.GetMinMaxOnInterval(0.5f * gravity.y, initialProjectileVelocity.y, firePostPosition.y - globalCentre.y, 0f, flightTime);
		if (minMaxOnInterval.y <= -sphereRadius || minMaxOnInterval.x >= sphereRadius)
		{
			return true;
		}
		// The exact test moves the path into the box's own frame by shifting by P and rotating by
		// the inverse of R. paddedMin and paddedMax are compared against values in that frame.
		firePostPosition -= boundingBox.P;
		Quaternion inverseRotation = Quaternion.Inverse(boundingBox.R);
		firePostPosition = inverseRotation * firePostPosition;
		initialProjectileVelocity = inverseRotation * initialProjectileVelocity;
		// Gravity is halved so each axis solves acceleration t squared plus velocity t plus
		// position directly.
		gravity = 0.5f * (inverseRotation * gravity);
		float crossingTime = 0f;
		bool insideX;
		Vector4 crossingTimesX = GetOrderedBoundIntersectTimes(gravity.x, initialProjectileVelocity.x, firePostPosition.x, paddedMin.x, paddedMax.x, out insideX);
		bool insideY;
		Vector4 crossingTimesY = GetOrderedBoundIntersectTimes(gravity.y, initialProjectileVelocity.y, firePostPosition.y, paddedMin.y, paddedMax.y, out insideY);
		bool insideZ;
		Vector4 crossingTimesZ = GetOrderedBoundIntersectTimes(gravity.z, initialProjectileVelocity.z, firePostPosition.z, paddedMin.z, paddedMax.z, out insideZ);
		// Starting inside on all three axes means the fire point is already inside the padded box.
		if (insideX && insideY && insideZ)
		{
			return false;
		}
		int crossingIndexX = 0;
		int crossingIndexY = 0;
		int crossingIndexZ = 0;
		float nextCrossingX = crossingTimesX.x;
		float nextCrossingY = crossingTimesY.x;
		float nextCrossingZ = crossingTimesZ.x;
		// Walks the crossings of all three axes in time order, at most 12 steps for three axes of
		// four slots. Each step takes the earliest pending crossing, flips that axis's inside flag
		// and advances; being inside on all axes at once is a hit. A crossing later than
		// flightTime ends the walk as clear, and so does an infinite one, which means no more
		// crossings.
		for (int i = 0; i < 12; i++)
		{
			if (nextCrossingX <= nextCrossingY && nextCrossingX <= nextCrossingZ)
			{
				// Reaching an axis's last slot ends the walk as clear without applying that
				// crossing.
				if (crossingIndexX == 3)
				{
					return true;
				}
				insideX = !insideX;
				crossingTime = nextCrossingX;
				crossingIndexX++;
				nextCrossingX = crossingTimesX[crossingIndexX];
			}
			else if (nextCrossingY <= nextCrossingZ && nextCrossingY <= nextCrossingX)
			{
				if (crossingIndexY == 3)
				{
					return true;
				}
				insideY = !insideY;
				crossingTime = nextCrossingY;
				crossingIndexY++;
				nextCrossingY = crossingTimesY[crossingIndexY];
			}
			else if (nextCrossingZ <= nextCrossingX && nextCrossingZ <= nextCrossingY)
			{
				if (crossingIndexZ == 3)
				{
					return true;
				}
				insideZ = !insideZ;
				crossingTime = nextCrossingZ;
				crossingIndexZ++;
				nextCrossingZ = crossingTimesZ[crossingIndexZ];
			}
			if (crossingTime > flightTime)
			{
				return true;
			}
			if (insideX && insideY && insideZ)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns up to four ascending positive times when the path on one axis crosses the boundMin
	/// or boundMax plane, padded with positive infinity, plus whether it starts between them. Each
	/// plane's roots solve acceleration t squared plus velocity t plus position minus bound equals
	/// zero. A root of positive infinity is treated as no crossing.
	/// </summary>
	private Vector4 GetOrderedBoundIntersectTimes(float acceleration, float velocity, float position, float boundMin, float boundMax, out bool startInside)
	{
		Vector2 minRoots = QuadraticEquation.GetRoots(acceleration, velocity, position - boundMin, float.PositiveInfinity);
		Vector2 maxRoots = QuadraticEquation.GetRoots(acceleration, velocity, position - boundMax, float.PositiveInfinity);
		Vector4 result;
		// The min plane is reached first here. The branches below interleave both planes' roots,
		// drop those at or before time zero, and set startInside from which crossings were
		// dropped.
		if (minRoots.x < maxRoots.x)
		{
			if (float.IsPositiveInfinity(maxRoots.x))
			{
				if (minRoots.x > 0f)
				{
					startInside = false;
					result = new Vector4(minRoots.x, minRoots.y, float.PositiveInfinity, float.PositiveInfinity);
					return result;
				}
			}
			else
			{
				if (minRoots.x > 0f)
				{
					startInside = false;
					result = new Vector4(minRoots.x, maxRoots.x, maxRoots.y, minRoots.y);
					return result;
				}
				if (maxRoots.x > 0f)
				{
					startInside = true;
					result = new Vector4(maxRoots.x, maxRoots.y, minRoots.y, float.PositiveInfinity);
					return result;
				}
				if (maxRoots.y > 0f)
				{
					startInside = false;
					result = new Vector4(maxRoots.y, minRoots.y, float.PositiveInfinity, float.PositiveInfinity);
					return result;
				}
			}
			if (minRoots.y > 0f)
			{
				startInside = true;
				result = new Vector4(minRoots.y, float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
				return result;
			}
			startInside = false;
			result = new Vector4(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			return result;
		}
		else if (minRoots.x > maxRoots.x)
		{
			if (float.IsPositiveInfinity(minRoots.x))
			{
				if (maxRoots.x > 0f)
				{
					startInside = false;
					result = new Vector4(maxRoots.x, maxRoots.y, float.PositiveInfinity, float.PositiveInfinity);
					return result;
				}
			}
			else
			{
				if (maxRoots.x > 0f)
				{
					startInside = false;
					result = new Vector4(maxRoots.x, minRoots.x, minRoots.y, maxRoots.y);
					return result;
				}
				if (minRoots.x > 0f)
				{
					startInside = true;
					result = new Vector4(minRoots.x, minRoots.y, maxRoots.y, float.PositiveInfinity);
					return result;
				}
				if (minRoots.y > 0f)
				{
					startInside = false;
					result = new Vector4(minRoots.y, maxRoots.y, float.PositiveInfinity, float.PositiveInfinity);
					return result;
				}
			}
			if (maxRoots.y > 0f)
			{
				startInside = true;
				result = new Vector4(maxRoots.y, float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
				return result;
			}
			startInside = false;
			result = new Vector4(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			return result;
		}
		else
		{
			// Equal first roots, such as both infinite when neither plane is ever reached, leave
			// no crossings. Inside is then decided from the start position alone.
			startInside = (boundMin <= position && position <= boundMax);
			result = new Vector4(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			return result;
		}
	}

	/// <summary>
	/// Slab test of the segment from the fire point to hitPosition against the padded box, done in
	/// the box's rotated frame with the fire point as origin. Entry and exit are fractions along
	/// the segment, so 0 is the fire point and 1 the hit position. Returns true when the segment
	/// misses.
	/// </summary>
	private bool CheckLineAgainstFriendlyVehicle(Vector3 firePostPosition, Vector3 hitPosition, BoundingBox boundingBox)
	{
		Quaternion inverseRotation = Quaternion.Inverse(boundingBox.R);
		firePostPosition = inverseRotation * firePostPosition;
		Vector3 boxCentre = inverseRotation * boundingBox.P;
		hitPosition = inverseRotation * hitPosition - firePostPosition;
		Vector3 padding = new Vector3(0.5f + Data.Margin.Us, 0.5f + Data.Margin.Us, 0.5f + Data.Margin.Us);
		Vector3 slabMin = boxCentre + boundingBox.m - padding - firePostPosition;
		Vector3 slabMax = boxCentre + boundingBox.M + padding - firePostPosition;
		float entryFraction = float.NegativeInfinity;
		float exitFraction = float.PositiveInfinity;
		for (int i = 0; i < 3; i++)
		{
			float segmentComponent = hitPosition[i];
			if (segmentComponent > 0f)
			{
				entryFraction = Mathf.Max(entryFraction, slabMin[i] / segmentComponent);
				exitFraction = Mathf.Min(exitFraction, slabMax[i] / segmentComponent);
			}
			else if (segmentComponent < 0f)
			{
				entryFraction = Mathf.Max(entryFraction, slabMax[i] / segmentComponent);
				exitFraction = Mathf.Min(exitFraction, slabMin[i] / segmentComponent);
			}
			else
			{
				// With no movement on this axis, dividing by zero gives infinities. An origin
				// between the two planes leaves entry and exit unchanged. An origin outside them
				// pushes entry to positive infinity or exit to negative infinity, so the segment
				// misses.
				entryFraction = Mathf.Max(entryFraction, slabMin[i] / 0f);
				exitFraction = Mathf.Min(exitFraction, slabMax[i] / 0f);
			}
		}
		// A hit needs entry before exit and an overlap touching the 0 to 1 range. For example,
		// entry 0.4 and exit 0.6 is a hit, while entry 1.2 lies past the hit position and is
		// clear.
		return !(entryFraction < exitFraction && entryFraction <= 1f && exitFraction >= 0f);
	}

	public override void SetParameters1(Vector4 v)
	{
		// x, y and z map to range, radius and margin; w is ignored.
		Data.Range.Us = v.x;
		Data.Radius.Us = v.y;
		Data.Margin.Us = v.z;
	}

	public override void SetParameters2(Vector4 v)
	{
		// Only an exact 1 turns a setting on; any other value, such as 0.5, turns it off.
		Data.CheckSelf.Us = (v.x == 1f);
		Data.CheckFriendlies.Us = (v.y == 1f);
		Data.HoldForFriendlies.Us = (v.z == 1f);
	}

	/// <summary>
	/// A one-entry cache of the self-check verdict, keyed on a construct-local direction and a
	/// one-second age.
	/// </summary>
	public class FailsafeCache
	{
		private readonly GameTime _lastUpdateTime = new GameTime();
		public Vector3 WeaponLocalDirection = new Vector3(0f, -1f, 0f);
		public bool OkayToProceed = true;
		public bool IsValid(Vector3 direction)
		{
			// Both conditions must hold. An aim that drifts 2 degrees within half a second reuses
			// the verdict; a 4 degree drift, or any drift after a second, recomputes it.
			return this._lastUpdateTime.Since < 1f && Vector3.Angle(WeaponLocalDirection, direction) < 3f;
		}

		public void LogResult(Vector3 dir, bool okay)
		{
			WeaponLocalDirection = dir;
			OkayToProceed = okay;
			_lastUpdateTime.Now();
		}
	}
}
