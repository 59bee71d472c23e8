/*
 * Holds the shared state and behaviour of every block on a construct: its definition item, health,
 * paint index, shader flags, grid position and rotation, and links to the main construct and an
 * optional sub-construct. Initialise sets the links and snaps the orientation. InitialiseCommon
 * then fills health, the multi-cell positions, change actions, decorative sub-objects and paint,
 * and StateChanged raises lifecycle events that register the block with the construct's catalogues
 * and sync system. Damage comes in through ApplyDamage, which may run off the main thread; when
 * health reaches zero a KillBlockCallback finishes the kill on the main thread by separating or
 * exploding the block, and a PickUp credits the material. The many colour methods feed chunk
 * rendering for the different view modes. The empty virtual methods are hooks for derived block
 * types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SeltaVel.Common.Drag;
using SeltaVel.Modding;
using SeltaVel.Core;
using SeltaVel.Core.Types;
using SeltaVel.Core.Units;
using SeltaVel.Core.Intersections;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Modding.Types;
using SeltaVel.Modding.Types.Helpful;
using SeltaVel.Modding.Containers;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.GridCasts.Filters;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Assets.Scripts;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Core.Logger;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Colliders;
using SeltaVel.Common.Masses;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Enumerations;
using SeltaVel.Effects.Pools.Smashes;
using SeltaVel.Common.Explosions;
using SeltaVel.Core.Id;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Ftd.Multiplayer;
using SeltaVel.Ftd.Avatar.Repair;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.GridCasts;
using SeltaVel.Blocks.Decorative;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Widgets;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Common.ChunkCreators.Chunks.Interfaces;
using SeltaVel.Core.Help;
using SeltaVel.Common.ChunkCreators.Chunks.Utilities;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Unity;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Recursion;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Effects.Regulation;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Constructs.Modules;
using SeltaVel.Ftd.Constructs.Modules.All.Shell;
using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Blocks.BlockBaseClass;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Special.ButtonsAndBars;
using SeltaVel.Ui.Tips;
using SeltaVel.Blocks.StatesAndTriggers;

/// <summary>
/// The base class all block types are derived from
/// </summary>
public class Block : IInteractable, IDamageable, IBlock, IAlive, IFlagState, IBlockForReturns, IBlockAssembly, IRenderableInMeshMaker, ICheckState, IHasMass, IMoment, IElement, IRenderableInChunk, IBasicRenderable, IStimuliiUser, IControlUser, IObjWithSkin, INeedsCollider, IComparable<Block>
{
	/// <summary>
	/// True when the client's build component is active, or failing that when its inventory is
	/// active. Returns false when either the client interface or its build component is missing, so
	/// it is safe to read outside a running client UI.
	/// </summary>
	protected bool IsInBuildMode
	{
		get
		{
			I_All_cInterface i_All_cInterface = ClientInterface.GetInterface();
			if (i_All_cInterface == null)
			{
				return false;
			}
			I_All_cBuild i_All_cBuild = i_All_cInterface.Get_I_All_cBuild();
			if (i_All_cBuild == null)
			{
				return false;
			}
			if (!i_All_cBuild.IsActive())
			{
				return i_All_cBuild.IsActiveInventory();
			}
			return true;
		}
	}

	/// <summary>
	/// A single localisation file shared by every block for tooltip text; each lookup passes an
	/// English fallback string along with its key.
	/// </summary>
	public static ILocFile _locFile = Loc.GetFile("Base_Block");

	/// <summary>
	/// Remaining hit points. InitialiseCommon and RepairToBlock set it to item.Health, ApplyDamage
	/// lowers it and clamps it at zero, and ScrapBlock sets it to zero. The ratio currentHealth /
	/// item.Health is what darkens the block in the colour methods.
	/// </summary>
	protected float currentHealth;

	/// <summary>
	/// Index into the construct's restricted palette. The tooltip treats 0 as unpainted. Change it
	/// through SetColor so that chunks are asked to redraw.
	/// </summary>
	public int color;

	/// <summary>
	/// Filled only by InitialiseCommon, and only for blocks that span more than one cell; for
	/// single-cell blocks it is never assigned here.
	/// </summary>
	public Vector3i[] LocalPositions;

	/// <summary>
	/// None makes GetArmourClass return the plain item armour. Any other value adds the ring shield
	/// bonus and sets the channels in GetColorBasedOnSurface.
	/// </summary>
	public ShellFlags ShellFlag { get; set; } = ShellFlags.None;

	/// <summary>
	/// Per-block scratch values keyed by name; PrepForDelete clears them.
	/// </summary>
	public readonly Dictionary<string, object> CustomVariables = new Dictionary<string, object>();

	/// <summary>
	/// Legacy parameter vectors stored by SetP1P2. They are replayed into SetParameters1 and
	/// SetParameters2 at the end of InitialiseCommon, but only when they are not Vector4.zero.
	/// </summary>
	private Vector4 _p1;

	private Vector4 _p2;

	/// <summary>
	/// Shown in the tooltip when not empty: in orange when the Warning flag is set and in red
	/// otherwise.
	/// </summary>
	public string FlagDescription { get; set; } = "";

	/// <summary>
	/// Change this only through SetFlag, AddFlag or RemoveFlag, so that it stays paired with
	/// FlagAsInt and the chunk redraw is requested.
	/// </summary>
	public ShaderFlagCollection Flag = 0;

	/// <summary>
	/// The shader-side form of Flag produced by ShaderFlagHelper.Convert. SetFlag compares against
	/// this value, so a new Flag that converts to the same int is not stored at all.
	/// </summary>
	public int FlagAsInt { get; set; } = 0;

	public int floodingHelper = 0;

	/// <summary>
	/// The repair entity that has claimed this block. GetScheduledForRepair drops it lazily once it
	/// goes stale.
	/// </summary>
	private IRepairEntity scheduledForRepair;

	/// <summary>
	/// Drag factors for the +x, +y and +z directions in construct space. Vector3.one is the neutral
	/// default, and it is restored whenever a drag stopper sits in one of the clearance cells.
	/// </summary>
	public Vector3 dragPos { get; private set; } = Vector3.one;

	/// <summary>
	/// Drag factors for the -x, -y and -z directions; they are recalculated together with dragPos.
	/// </summary>
	public Vector3 dragNeg { get; private set; } = Vector3.one;

	/// <summary>
	/// Holds the block's Name, Id, Endangered and IgnoreFacesRestriction values, which are used by
	/// the tooltip, the save and load paths and the disconnection checks.
	/// </summary>
	public IdSet IdSet { get; set; } = new IdSet(72541u);

	/// <summary>
	/// Blocks start alive. ChunkStuff is created here, before Initialise, so that SetFlag and
	/// SetColor can already request redraws.
	/// </summary>
	public Block()
	{
		IsAlive = true;
		ChunkStuff = new BlockChunkStuff(this);
	}

	/// <summary>
	/// A single-cell block's grid position is its centre. A larger block adds its rotated
	/// LocalCenter offset: for example, LocalCenter (0,0,1) under a 90 degree turn about y adds
	/// (1,0,0).
	/// </summary>
	public Vector3 CenterBlockInLocalSpace()
	{
		if (item.SizeInfo.ArrayPositionsUsed == 1)
		{
			return (Vector3)LocalPosition;
		}
		return LocalRotation * item.SizeInfo.LocalCenter + (Vector3)LocalPosition;
	}

	/// <summary>
	/// The world-space twin of CenterBlockInLocalSpace. It uses the owning construct's pose through
	/// GameWorldRotation and GameWorldPosition.
	/// </summary>
	public Vector3 CenterOfBlockInGameWorldSpace()
	{
		if (item.SizeInfo.ArrayPositionsUsed == 1)
		{
			return GameWorldPosition;
		}
		return GameWorldRotation * item.SizeInfo.LocalCenter + GameWorldPosition;
	}

	public virtual Vector3 GetVehicleSpaceShiftForAvatarMovement(Vector3 avatarMoveDirection, float distanceFromSurfaceOfBlock)
	{
		return Vector3.zero;
	}

	/// <summary>
	/// Returns black for blocks filtered out by DisplayLogic, and for blocks that are neither
	/// flagged to render in the importance view, nor endangered, nor highlighted. All other blocks
	/// get their normal colour.
	/// </summary>
	public UnityEngine.Color GetColorBasedOnImportance(DontDisplayIf dontDisplayIf)
	{
		if (DisplayLogic(dontDisplayIf))
		{
			return UnityEngine.Color.black;
		}
		if (!item.ExtraSettings.RenderInImportantView && !Flag.CheckFlag(ShaderFlagCollection.IsEndangered) && !Flag.CheckFlag(ShaderFlagCollection.SimpleHighlight))
		{
			return UnityEngine.Color.black;
		}
		return GetColor(dontDisplayIf);
	}

	/// <summary>
	/// Only Mimic blocks keep their normal colour in this view; every other block is black.
	/// </summary>
	public virtual UnityEngine.Color GetColorBasedOnMimic(DontDisplayIf dontDisplayIf)
	{
		if (DisplayLogic(dontDisplayIf))
		{
			return UnityEngine.Color.black;
		}
		if (!(this is Mimic))
		{
			return UnityEngine.Color.black;
		}
		return GetColor(dontDisplayIf);
	}

	/// <summary>
	/// This view ignores the filter and the block state entirely.
	/// </summary>
	public UnityEngine.Color GetColorBasedOnRoom(DontDisplayIf dontDisplayIf)
	{
		return UnityEngine.Color.white;
	}

	/// <summary>
	/// Packs the shell faces into colour channels: left or right sets red, top or bottom sets
	/// green, and front or back sets blue. A block flagged Top and Front yields (0,1,1,1) before
	/// the clean-up call.
	/// </summary>
	public UnityEngine.Color GetColorBasedOnSurface(DontDisplayIf dontDisplayIf)
	{
		if (DisplayLogic(dontDisplayIf))
		{
			return UnityEngine.Color.black;
		}
		UnityEngine.Color blue = new UnityEngine.Color(0f, 0f, 0f, 1f);
		if (ShellFlag.HasAFlagNoGarbage(ShellFlags.Right) || ShellFlag.HasAFlagNoGarbage(ShellFlags.Left))
		{
			blue.r = 1f;
		}
		if (ShellFlag.HasAFlagNoGarbage(ShellFlags.Bottom) || ShellFlag.HasAFlagNoGarbage(ShellFlags.Top))
		{
			blue.g = 1f;
		}
		if (ShellFlag.HasAFlagNoGarbage(ShellFlags.Front) || ShellFlag.HasAFlagNoGarbage(ShellFlags.Back))
		{
			blue.b = 1f;
		}
		return global::SeltaVel.Core.Help.Colors.CleanUpColorBeforePassingOut(blue, 0f, 0, -1, 1);
	}

	/// <summary>
	/// True means skip the block. That happens when only alive blocks are wanted and this one is
	/// dead, or when only the main pass is wanted and the chunk is rendered elsewhere.
	/// </summary>
	private bool DisplayLogic(DontDisplayIf dontDisplayIf)
	{
		if ((dontDisplayIf.HasAFlagNoGarbage(DontDisplayIf.OnlyDoChunksOfAliveBlocks) && !IsAlive) || (dontDisplayIf.HasAFlagNoGarbage(DontDisplayIf.OnlyRenderChunksInTheMainRenderPassAndNoOther) && ChunkStuff.RenderingElsewhere))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only the forward (+z) drag factor is mapped, through the jet colour map, with alpha just
	/// under 1.
	/// </summary>
	public UnityEngine.Color GetColorBasedOnDrag(DontDisplayIf dontDisplayIf)
	{
		if (DisplayLogic(dontDisplayIf))
		{
			return UnityEngine.Color.black;
		}
		float z = dragPos.z;
		UnityEngine.Color mappedColor = new UnityEngine.Color(JetColormap.red(z), JetColormap.green(z), JetColormap.blue(z), 0.99f);
		return global::SeltaVel.Core.Help.Colors.CleanUpColorBeforePassingOut(mappedColor, 0f, 0, 3, 1);
	}

	/// <summary>
	/// The material index is decoded from the palette colour's red channel before darkening,
	/// because darkening changes red. At a health fraction of 0.5, RGB is halved and alpha rises by
	/// 0.5, capped at 0.99. At 0.1 the alpha boost is computed from 0.2, so alpha rises by 0.8.
	/// Returns black when the block is filtered out or there is no construct or palette.
	/// </summary>
	public Color GetColor(DontDisplayIf dontDisplayIf = DontDisplayIf.None)
	{
		if (DisplayLogic(dontDisplayIf) || MainConstruct == null || MainConstruct.ColorsRestricted == null)
		{
			return Color.black;
		}
		float healthFraction = currentHealth / item.Health;
		Color color = MainConstruct.ColorsRestricted.GetColor(this.color);
		int material = global::SeltaVel.Core.Help.Colors.DecodeFlag(color.r);
		if (healthFraction < 1f)
		{
			color.r *= healthFraction;
			color.g *= healthFraction;
			color.b *= healthFraction;
			float clampedHealth = Mathf.Max(healthFraction, 0.2f);
			color.a += 1f - clampedHealth;
			color.a = Mathf.Min(color.a, 0.99f);
		}
		float lightFactor = SeltaVel.Core.Help.Interp.TwoPointsClamped(1f, 0.6f, 0f, 1f, healthFraction);
		return global::SeltaVel.Core.Help.Colors.CleanUpColorBeforePassingOut(color, lightFactor, FlagAsInt, material, MainConstruct.ColorsRestricted.GetCamoFlagFor(this.color));
	}

	/// <summary>
	/// The same health darkening as GetColor, but with a light factor of 0, flag 0 and camo 1, so
	/// shader highlights do not show. Unlike GetColor, this has no null guard on MainConstruct.
	/// </summary>
	public UnityEngine.Color GetColorWithoutHighlights(DontDisplayIf dontDisplayIf)
	{
		if (DisplayLogic(dontDisplayIf))
		{
			return UnityEngine.Color.black;
		}
		float healthFraction = currentHealth / item.Health;
		Color color = MainConstruct.ColorsRestricted.GetColor(this.color);
		int material = global::SeltaVel.Core.Help.Colors.DecodeFlag(color.r);
		if (healthFraction < 1f)
		{
			color.r *= healthFraction;
			color.g *= healthFraction;
			color.b *= healthFraction;
			// From here healthFraction is reused as the clamped value; it only affects alpha,
			// since RGB was already scaled.
			healthFraction = Mathf.Max(healthFraction, 0.2f);
			color.a += 1f - healthFraction;
			color.a = Mathf.Min(color.a, 0.99f);
		}
		return global::SeltaVel.Core.Help.Colors.CleanUpColorBeforePassingOut(color, 0f, 0, material, 1);
	}

	/// <summary>
	/// Maps weight per occupied cell: a block of weight 20 over 4 cells feeds 5 into the colour
	/// map.
	/// </summary>
	public UnityEngine.Color GetColorBasedOnWeight(DontDisplayIf dontDisplayIf)
	{
		if (DisplayLogic(dontDisplayIf))
		{
			return UnityEngine.Color.black;
		}
		float weightPerCell = item.Weight / (float)item.SizeInfo.ArrayPositionsUsed;
		UnityEngine.Color mappedColor = new UnityEngine.Color(JetColormap.red(weightPerCell), JetColormap.green(weightPerCell), JetColormap.blue(weightPerCell), 0.99f);
		return global::SeltaVel.Core.Help.Colors.CleanUpColorBeforePassingOut(mappedColor, 0f, 0, 3, 1);
	}

	/// <summary>
	/// Maps cost per cell, scaled down by 200: 800 resource points over 2 cells gives 2 for the
	/// colour map.
	/// </summary>
	public UnityEngine.Color GetColorBasedOnCost(DontDisplayIf dontDisplayIf)
	{
		if (DisplayLogic(dontDisplayIf))
		{
			return UnityEngine.Color.black;
		}
		float costPerCell = item.Cost.ConvertToResourcePointCost() / (float)item.SizeInfo.ArrayPositionsUsed / 200f;
		UnityEngine.Color mappedColor = new UnityEngine.Color(JetColormap.red(costPerCell), JetColormap.green(costPerCell), JetColormap.blue(costPerCell), 0.99f);
		return global::SeltaVel.Core.Help.Colors.CleanUpColorBeforePassingOut(mappedColor, 0f, 0, 3, 1);
	}

	/// <summary>
	/// Structural blocks that are not endangered turn black, so non-structural or endangered blocks
	/// stand out in their normal colour.
	/// </summary>
	public UnityEngine.Color GetColorBasedOnStructural(DontDisplayIf dontDisplayIf)
	{
		if (DisplayLogic(dontDisplayIf))
		{
			return UnityEngine.Color.black;
		}
		if (item.ExtraSettings.StructuralComponent && !Flag.CheckFlag(ShaderFlagCollection.IsEndangered))
		{
			return UnityEngine.Color.black;
		}
		return GetColor(dontDisplayIf);
	}

	/// <summary>
	/// The transform of whichever construct holds the block; it is null when that construct or its
	/// game object is missing.
	/// </summary>
	Transform IDamageable.transform => GetConstructableOrSubConstructable()?.GameObject?.myTransform;

	bool IDamageable.RequireRaycastForExplosion => false;

	/// <summary>
	/// Written as !(currentHealth &gt; 0) so that a NaN health also counts as empty or dead.
	/// </summary>
	bool IElement.IsEmptyOrDead()
	{
		return !IsAlive || !(currentHealth > 0f);
	}

	bool IElement.SomethingAlive()
	{
		return IsAlive && currentHealth > 0f;
	}

	/// <summary>
	/// Equality is reference identity, which matches the == operator and the default hash code.
	/// </summary>
	public override bool Equals(object obj)
	{
		return this == obj;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public static bool operator ==(Block a, Block b) => ReferenceEquals(a, b);
	public static bool operator !=(Block a, Block b) => !(a == b);

	/// <summary>
	/// Lets callers test a block reference directly, as in if (block), to mean it is not null.
	/// </summary>
	public static implicit operator bool (Block v) => !ReferenceEquals(v, null);

	public void SetP1P2(Vector4 p1, Vector4 p2)
	{
		this._p1 = p1;
		this._p2 = p2;
	}

	/// <summary>
	/// Always the main construct's rigidbody, even for a block on a sub-construct.
	/// </summary>
	public Rigidbody Rigidbody => MainConstruct.PlatformPhysicsRestricted.GetRigidbody();

	public IMainConstructBlock MainConstruct { get; protected set; }

	public IAllConstructBlock ParentConstruct { get; private set; }

	public ISubConstructBlock SubConstruct { get; protected set; }

	Vector3 IRenderableInChunk.LocalPosition => (Vector3)LocalPosition;

	public Vector3i LocalPosition { get; protected set; }

	public Quaternion LocalRotation { get; protected set; }

	public virtual bool GetMaterialDefinition(out MaterialDefinition materialDefinition)
	{
		return Configured.i.Materials.Find(item.MaterialReference, out materialDefinition);
	}

	/// <summary>
	/// For whole-cell hits (meshes ignored, no mesh, a non-structural block, or a volume factor of
	/// exactly 1) it reports a hit with infoValid false, so the caller falls back to the grid face
	/// normal. Partial-volume structural blocks are tested against their mesh using the block's
	/// translate-then-rotate matrix and its inverse. Returning false means the ray passed through
	/// the cell but missed the mesh, so no hit is recorded.
	/// </summary>
	protected virtual bool RayHit(Vector3 originInVehicle, Vector3 dirInVehicle, bool ignoreMeshes, out float range, out float depth, out Vector3 normal, out Vector3 normalOut, out bool infoValid)
	{
		if (ignoreMeshes || ChunkStuff.Mesh == null || !item.ExtraSettings.StructuralComponent || item.SizeInfo.VolumeFactor == 1f)
		{
			range = 0f;
			depth = 0f;
			normal = Vector3.forward;
			normalOut = Vector3.back;
			infoValid = false;
			return true;
		}
		Matrix4x4 lhs = Matrix4x4.Translate(LocalPosition);
		Matrix4x4 rhs = Matrix4x4.Rotate(LocalRotation);
		Matrix4x4 matrix4x = lhs * rhs;
		Matrix4x4 inverse = matrix4x.inverse;
		if (RaycastMesh.FullPenetrationSolution(originInVehicle, dirInVehicle, ChunkStuff.Mesh, inverse, matrix4x, out depth, out range, out normal, out normalOut))
		{
			infoValid = true;
			return true;
		}
		range = 0f;
		depth = 0f;
		infoValid = false;
		return false;
	}

	/// <summary>
	/// Filters out light blocks unless they are requested, and cut-away cells when those are
	/// ignored, then tests the geometry and fills a pooled GridCastHit. The entry point is origin +
	/// dir*range and the exit point is origin + dir*(range+depth). Returns whether a hit was added.
	/// </summary>
	public bool GenerateGridCastHits<T>(IGridHitAdder<T> hits, float totalDistanceTravelled, Vector3 localNormalOnEdgeOfBlock, Vector3 relativeLocalOrigin, Vector3 relativeLocalDirection, float speedRatio) where T : IHit
	{
		if (!hits.ReturnLightBlocks && IsLightBlock())
		{
			return false;
		}
		if (hits.IgnoreCutAwayBlocks && this.MainConstruct.ChunkControlsRestricted.IsCutAway(LocalPosition))
		{
			return false;
		}
		if (!RayHit(relativeLocalOrigin, relativeLocalDirection, hits.IgnoreMeshes, out var range, out var depth, out var normal, out var normalOut, out var infoValid))
		{
			return false;
		}
		// Range and depth are scaled by speedRatio before any point or distance is built from
		// them, so every derived value uses the scaled length.
		range *= speedRatio;
		depth *= speedRatio;
		GridCastHit item = GridHitPool.Pool.Acquire();
		item.Setup(relativeLocalOrigin + relativeLocalDirection * range, relativeLocalOrigin, (ITransformer)GetConstructableOrSubConstructable().GameObject, totalDistanceTravelled + range, HitSource.Block, hits.Direction, relativeLocalDirection);
		item.BlockHit = this;
		item.OutPointLocal = relativeLocalOrigin + relativeLocalDirection * (range + depth);
		// Without mesh data the exit point is only approximate, so the hit asks to be reset using
		// global normals.
		item.PleaseResetTheLocalOutPoint = ((!infoValid) ? OutpointResetType.YesPleaseResetToUseGlobalNormals : OutpointResetType.NoDontReset);
		item.PenetrationLengthIntoBlock = new Length(depth);
		item.DamageableObject = this;
		// Mesh normals are used when available; otherwise the entry face normal is used, with its
		// negation as the exit normal.
		item.LocalNormal = (infoValid ? normal : localNormalOnEdgeOfBlock);
		item.LocalNormalOutHole = (infoValid ? normalOut : (-localNormalOnEdgeOfBlock));
		item.ConstructInvolved = (IAllConstruct)GetConstructableOrSubConstructable();
		item.LocalVoxelPosition = LocalPosition;
		hits.AddHit((T)(object)item);
		return true;
	}

	/// <summary>
	/// A static shared by all blocks. SetExtraInfo reads a saved Id only while it is true.
	/// </summary>
	public static bool IsLoadingBlueprint = false;

	Vector3 IRenderableInMeshMaker.LocalPosition => LocalPosition;

	public virtual Vector3i LocalPropulsionForwards => LocalForward;

	public virtual bool UseLowLodRender() => item.ExtraSettings.UseALowLodRender;

	public virtual float GetFirePower() => 0f;

	protected List<UnityEngine.Color> bhw = new List<UnityEngine.Color>();

	/// <summary>
	/// Blends the low-detail colour with the live colour by the live alpha: at alpha 0.3 the result
	/// is 0.7*lod + 0.3*live. At alpha 0.995 or above the low-detail colour is used alone. The
	/// output alpha is always forced to 1.
	/// </summary>
	public UnityEngine.Color GetColorLowLod()
	{
		UnityEngine.Color lowLevelOfDetailColor = item.LowLevelOfDetailColor;
		UnityEngine.Color color = GetColor(DontDisplayIf.OnlyDoChunksOfAliveBlocks | DontDisplayIf.OnlyRenderChunksInTheMainRenderPassAndNoOther);
		float alpha = color.a;
		UnityEngine.Color result = UnityEngine.Color.white;
		if (alpha < 0.995f)
		{
			result = lowLevelOfDetailColor * (1f - alpha) + color * alpha;
		}
		else
		{
			result = lowLevelOfDetailColor;
		}
		result.a = 1f;
		return result;
	}

	public virtual void DrawWhenMouseEnabled(DrawOptions options)
	{
	}

	/// <summary>
	/// True only when the main construct exists and is initialised, and the sub-construct too if
	/// there is one. The casts assume the concrete SubConstruct and MainConstruct classes.
	/// </summary>
	public bool ConstructAndBlockInitialised
	{
		get
		{
			bool result = true;
			if (IsOnSubConstructable && (this.SubConstruct as SubConstruct).InitialisationState != enumConstrutableInitialisationState.initialised)
			{
				result = false;
			}
			if (this.MainConstruct == null || (this.MainConstruct as MainConstruct).InitialisationState != enumConstrutableInitialisationState.initialised)
			{
				result = false;
			}
			return result;
		}
	}

	public Mass GetTotalMassOfParts() => new Mass(item.Weight, MassUnit.Kg);

	/// <summary>
	/// The same centre as CenterBlockInLocalSpace, built as a Vector3 from the grid position plus
	/// the rotated LocalCenter for multi-cell blocks.
	/// </summary>
	public Vector3 CalculateLocalPosition()
	{
		Vector3 position = LocalPosition;
		if (item.SizeInfo.ArrayPositionsUsed > 1)
		{
			position += LocalRotation * item.SizeInfo.LocalCenter;
		}
		return position;
	}

	public BlockChunkStuff ChunkStuff { get; private set; }

	/// <summary>
	/// The conversion depends on build mode, so the same flags can produce different shader ints.
	/// The flags and the redraw request are updated only when the converted int changes.
	/// </summary>
	public void SetFlag(ShaderFlagCollection flag, bool isBuildMode)
	{
		int convertedFlag = ShaderFlagHelper.Convert(flag, isBuildMode);
		if (FlagAsInt != convertedFlag)
		{
			FlagAsInt = convertedFlag;
			Flag = flag;
			ChunkStuff?.RequestChunkColorOrVisibilityChange();
		}
	}

	public ShaderFlagCollection GetFlag() => Flag;

	/// <summary>
	/// Clears the given bits and routes the result through SetFlag, so the same change test and
	/// redraw rule apply.
	/// </summary>
	public void RemoveFlag(ShaderFlagCollection flag, bool isBuildMode)
	{
		ShaderFlagCollection newFlags = Flag & ~flag;
		SetFlag(newFlags, isBuildMode);
	}

	/// <summary>
	/// Sets the given bits on top of the current flags via SetFlag.
	/// </summary>
	public void AddFlag(ShaderFlagCollection flag, bool isBuildMode)
	{
		ShaderFlagCollection newFlags = Flag | flag;
		SetFlag(newFlags, isBuildMode);
	}

	public virtual void UnSelected()
	{
	}

	public virtual void Selected()
	{
	}

	/// <summary>
	/// Builds the tooltip in a fixed order: legacy interaction text, build-mode notes on paint,
	/// name, armour and face protection, the derived block's own segments, the flag description,
	/// and finally the endangered warning.
	/// </summary>
	public IToolTip GetToolTip(IInteractionSettings settings)
	{
		ProTip proTip = new ProTip();
		AppendLegacyIRToToolTip(proTip);
		if (settings.IsBuildMode)
		{
			float armourClass = GetArmourClass();
			// The build-mode note appears only if at least one item differs from the default: the
			// block is painted, renamed, has boosted armour, or ignores face restrictions.
			if (color != 0 || !IdSet.Name.RetainsDefaultValue() || armourClass != item.ArmourClass || ((Var<bool>)IdSet.IgnoreFacesRestriction).Us)
			{
				string str = "";
				if (color != 0)
				{
					str += _locFile.Format("Tip_Colored", "Colored with paint {0}{1}. ", Strings.ColorThisString("#", MainConstruct.ColorsRestricted.GetColor(color)), color);
				}
				if (!IdSet.Name.RetainsDefaultValue())
				{
					str += _locFile.Format("Tip_NameChanged", "Name changed to \"{0}\". ", IdSet.Name);
				}
				if (GetArmourClass() != item.ArmourClass)
				{
					str += _locFile.Format("Tip_ArmourClassBoosted", "Armour class boosted from {0} to {1} ", item.ArmourClass, Rounding.R1(armourClass));
				}
				if (((Var<bool>)IdSet.IgnoreFacesRestriction).Us)
				{
					str += _locFile.Get("String_NewDisconnectionLogic", "Protected from new disconnection logic as placed before v3.1.0. ");
				}
				proTip.Add(new ProTipSegment_TextAdjustable(500, str, global::SeltaVel.Ui.Consoles.Styles.R_Icons.InfoSign.Get()));
			}
		}
		// A derived AppendToolTip that throws is logged, and the rest of the tooltip is still
		// built.
		try
		{
			AppendToolTip(proTip);
		}
		catch (Exception exception)
		{
			global::SeltaVel.Core.Logger.AdvLogger.LogException($"Unhandled exception in {GetType()}.{"AppendToolTip"}", exception);
		}
		if (!string.IsNullOrEmpty(FlagDescription))
		{
			if (Flag.CheckFlag(ShaderFlagCollection.Warning))
			{
				proTip.Add(new ProTipSegment_TextAdjustable(500, $"<color=orange>{FlagDescription}</color>", global::SeltaVel.Ui.Consoles.Styles.R_Icons.Warning.Get()));
			}
			else
			{
				proTip.Add(new ProTipSegment_TextAdjustable(500, $"<color=red>{FlagDescription}</color>", global::SeltaVel.Ui.Consoles.Styles.R_Icons.Error.Get()));
			}
		}
		if (Flag.CheckFlag(ShaderFlagCollection.IsEndangered))
		{
			proTip.Add(new ProTipSegment_TextAdjustable(500, $"<color=orange>{_locFile.Get("Tip_BlockNotProtected", "Block is not properly connected and will <b>permanently</b> fall off if the connection rules are reapplied.")}</color>", global::SeltaVel.Ui.Consoles.Styles.R_Icons.Warning.Get()));
		}
		return proTip;
	}

	protected virtual void AppendToolTip(ProTip tip)
	{
	}

	/// <summary>
	/// Uses the legacy InteractionReturn from Secondary(). Nothing is added when it is null. A
	/// title appears only when SpecialNameField is set.
	/// </summary>
	protected void AppendLegacyIRToToolTip(ProTip tip)
	{
		InteractionReturn interactionReturn = Secondary();
		if (interactionReturn == null)
		{
			return;
		}
		if (!string.IsNullOrEmpty(interactionReturn.SpecialNameField))
		{
			string text = string.Empty;
			if (item.ExtraSettings.UseCustomName)
			{
				// With custom names, a block named "Gun" with id 7 gets " 'Gun' Id: 7"; an unnamed
				// one gets " Id: 7".
				text = ((string.IsNullOrEmpty((string)IdSet.Name)) ? " Id: " : (" '" + (string)IdSet.Name + "' Id: "));
				Type type = GetType();
				SubConstruct subConstruct = SubConstruct as SubConstruct;
				// Spinners, turrets and telescopic pistons on a sub-construct show the
				// sub-construct's persistent index instead of their own block id.
				if (subConstruct != null && (typeof(Spinners).IsAssignableFrom(type) || typeof(Turrets).IsAssignableFrom(type) || typeof(TelescopicPiston).IsAssignableFrom(type)))
				{
					text += ((SubConstruct)SubConstruct).PersistentSubConstructIndex.ToString();
				}
				else if (typeof(AdvAmmoController).IsAssignableFrom(type))
				{
					text += ((object)((AdvAmmoController)this).IdSet.Id).ToString();
				}
				else
				{
					text += ((object)IdSet.Id).ToString();
				}
				if (string.IsNullOrEmpty(interactionReturn.SpecialNameField))
				{
					interactionReturn.SpecialNameField = " ";
				}
			}
			tip.Add(new ProTipSegment_TitleSubTitle(interactionReturn.SpecialNameField + (string.IsNullOrEmpty(text) ? "" : text), interactionReturn.SpecialBasicDescriptionField));
		}
		// Each legacy line is listed with a leading dash in a single lines-of-text segment.
		if (interactionReturn.Count() > 0)
		{
			ProTipSegment_LinesOfText proTipSegment_LinesOfText = new ProTipSegment_LinesOfText(600);
			for (int i = 0; i < interactionReturn.Count(); i++)
			{
				proTipSegment_LinesOfText.AddExtraLine("-" + interactionReturn._strings[i]);
			}
			tip.Add(proTipSegment_LinesOfText);
		}
		tip.InfoOnly = interactionReturn.InfoOnly;
	}

	public bool ConstructExists => GetConstructableOrSubConstructable() != null && GetConstructableOrSubConstructable().Exists;

	public float AltitudeAboveMeanSeaLevel => GameWorldPosition.y;

	/// <summary>
	/// Uses the owner's SafeRotation, so a block on a sub-construct turns with that sub-construct.
	/// </summary>
	public Quaternion GameWorldRotation => Transforms.LocalRotationToGlobalRotation(LocalRotation, GetConstructableOrSubConstructable().SafeRotation);

	public Vector3 GameWorldForwards => GameWorldRotation * Vector3.forward;

	public Vector3 GameWorldUp => GameWorldRotation * Vector3.up;

	public Vector3 GameWorldRight => GameWorldRotation * Vector3.right;

	/// <summary>
	/// The world position of the origin cell, not of the block's centre; GetCentre and
	/// CenterOfBlockInGameWorldSpace add the centre offset.
	/// </summary>
	public Vector3 GameWorldPosition => GetConstructableOrSubConstructable().SafeLocalToGlobal(LocalPosition);

	public SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points.UniversalTransform UniverseCoord => MainConstruct.GameObject.GlobalPosition.GetCoordOfGamePoint(GameWorldPosition, GameWorldRotation);

	/// <summary>
	/// The rotated axis is cast to integers. Initialise snaps the rotation to a discrete
	/// orientation, so these come out as unit grid steps.
	/// </summary>
	public virtual Vector3i LocalForward => (Vector3i)(LocalRotation * Vector3.forward);

	public virtual Vector3i LocalRight => (Vector3i)(LocalRotation * Vector3.right);

	public virtual Vector3i LocalUp => (Vector3i)(LocalRotation * Vector3.up);

	/// <summary>
	/// For sub-construct blocks, the world forward is mapped back into the main construct's frame,
	/// so the value changes as the sub-construct moves.
	/// </summary>
	public virtual Vector3 LocalForwardInMainConstruct
	{
		get
		{
			if (!IsOnSubConstructable)
			{
				return LocalForward;
			}
			return MainConstruct.SafeGlobalDirectionToLocalDirection(GameWorldForwards);
		}
	}

	/// <summary>
	/// For sub-construct blocks this is a float position in main construct space rather than a grid
	/// cell.
	/// </summary>
	public virtual Vector3 LocalPositionInMainConstruct
	{
		get
		{
			if (!IsOnSubConstructable)
			{
				return LocalPosition;
			}
			return MainConstruct.SafeGlobalToLocal(GameWorldPosition);
		}
	}

	public Vector3 MainConstructForward => MainConstruct.SafeForward;

	/// <summary>
	/// Block height minus the water level sampled at the block's local position.
	/// </summary>
	public float AltitudeAboveWaves => GameWorldPosition.y - GetConstructableOrSubConstructable().WaterLevelRestricted.WaterLevelFinder.GetWaterLevel(LocalPosition);

	public void NoLongerInMeshMaker()
	{
		ChunkStuff.NoLongerInMeshMaker();
	}

	public void InMeshMaker()
	{
		ChunkStuff.InMeshMaker();
	}

	public bool IsAlive { get; set; }

	public bool Repairable { get; set; }

	public ItemDefinition item { get; set; }

	/// <summary>
	/// The runtime id of the item's component.
	/// </summary>
	public int itemNumber => item.ComponentId.RuntimeId;

	public void SetCurrentHealth(float health)
	{
		currentHealth = health;
	}

	public float GetHealthFraction() => currentHealth / item.Health;

	/// <summary>
	/// Returns the neighbour's control module only when that neighbour has a control, faces the
	/// same LocalForward, and uses the same identifier; otherwise it returns null.
	/// </summary>
	public virtual AdvStimuliiModule GetNeighbour(Vector3i localDirection, int identifier)
	{
		Block block = FindNeighbour(localDirection);
		if (!(block is BlockWithControl blockWithControl))
		{
			return null;
		}
		if (block.LocalForward != LocalForward)
		{
			return null;
		}
		if (identifier != blockWithControl.Control.Identifier)
		{
			return null;
		}
		return blockWithControl.Control;
	}

	/// <summary>
	/// The type checks run in order and the first matching type decides the result. A sticky foot
	/// checks its forward friction before its backwards friction. Returns null when nothing
	/// matches.
	/// </summary>
	public virtual AdvRespondingModule GetResponderNeighbour(Vector3i direction, int identifier)
	{
		Block block = FindNeighbour(direction);
		if (block is BlockWithControlAndGovernedVariable { Responder: var responder })
		{
			if (responder.Identifier == identifier)
			{
				return responder;
			}
		}
		else if (block is CommonPropulsionBlock { Propulsion: var propulsion })
		{
			if (propulsion.Identifier == identifier)
			{
				return propulsion;
			}
		}
		else if (block is SteamJet { Propulsion: var steamJetPropulsion })
		{
			if (steamJetPropulsion.Identifier == identifier)
			{
				return steamJetPropulsion;
			}
		}
		else if (block is SeltaVel.Blocks.Feet.StickyFoot stickyFoot)
		{
			if (stickyFoot.ForwardFriction.Identifier == identifier)
			{
				return stickyFoot.ForwardFriction;
			}
			if (stickyFoot.BackwardsFriction.Identifier == identifier)
			{
				return stickyFoot.BackwardsFriction;
			}
		}
		return null;
	}

	/// <summary>
	/// The direction is rotated into construct space (the rotation is skipped for identity) and
	/// scaled by the size jump, so the step clears the whole block. The lookup can return null for
	/// an empty cell.
	/// </summary>
	public Block FindNeighbour(Vector3i localDirection)
	{
		Vector3i v = ((!(LocalRotation == Quaternion.identity)) ? (LocalRotation * localDirection * item.SizeInfo.GetJump(localDirection)) : (localDirection * item.SizeInfo.GetJump(localDirection)));
		return GetConstructableOrSubConstructable().AllBasicsRestricted.GetBlockViaLocalPosition(LocalPosition + v);
	}

	public bool IsNotDeleted => !IsDeleted;

	public bool IsDeleted { get; set; }

	public bool dragStopper => item.DragSettings.DragStopper;

	/// <summary>
	/// True whenever a sub-construct link is set; this decides which construct the block's position
	/// and lookups refer to.
	/// </summary>
	public bool IsOnSubConstructable => this.SubConstruct != null;

	/// <summary>
	/// Requests a redraw and notifies blocks that need paint only when the index changes, but the
	/// moving parts are repainted every time. InitialiseCommon relies on this by calling SetColor
	/// with the unchanged index to paint freshly created sub-objects.
	/// </summary>
	public virtual void SetColor(int colorIndex)
	{
		if (color != colorIndex)
		{
			color = colorIndex;
			ChunkStuff.RequestChunkColorOrVisibilityChange();
			if (this is I_blockNeedingPaintAndSize i_blockNeedingPaintAndSize)
			{
				i_blockNeedingPaintAndSize.ConstructableColorsChanged();
			}
		}
		ReapplyColorForMovingParts();
	}

	/// <summary>
	/// Meshes of carried sub-objects flagged PaintWithBlock; CarryThisWithUs fills this list, and
	/// the list is repainted on colour changes.
	/// </summary>
	public List<Mesh> m_AllMeshesToPaint = new List<Mesh>();

	/// <summary>
	/// Every listed mesh gets the full colour from GetColor, including health darkening and flag
	/// encoding.
	/// </summary>
	public virtual void ReapplyColorForMovingParts()
	{
		if (m_AllMeshesToPaint.Count > 0)
		{
			Color color = GetColor(DontDisplayIf.None);
			for (int i = 0; i < m_AllMeshesToPaint.Count; i++)
			{
				PaintMesh(m_AllMeshesToPaint[i], color);
			}
		}
	}

	public virtual void ItemSet()
	{
	}

	/// <summary>
	/// Both point conversions use the origin cell's world pose, not the block centre.
	/// </summary>
	public Vector3 LocalPointToGlobalPoint(Vector3 pInOurLocalSpace)
	{
		return global::SeltaVel.Core.Help.Transforms.LocalToGlobal(pInOurLocalSpace, GameWorldPosition, GameWorldRotation);
	}

	public Vector3 GlobalPointToLocalPoint(Vector3 pInOurGlobalSpace)
	{
		return global::SeltaVel.Core.Help.Transforms.GlobalToLocal(pInOurGlobalSpace, GameWorldPosition, GameWorldRotation);
	}

	public Vector3 GlobalDirectionToLocalDirection(Vector3 dirInOurGlobalSpace)
	{
		return global::SeltaVel.Core.Help.Transforms.GlobalDirectionToLocalDirection(dirInOurGlobalSpace, GameWorldRotation);
	}

	public Vector3 LocalDirectionToGlobalDirection(Vector3 dirInOurLocalSpace)
	{
		return global::SeltaVel.Core.Help.Transforms.LocalDirectionToGlobalDirection(dirInOurLocalSpace, GameWorldRotation);
	}

	/// <summary>
	/// Cells with x = 0 count as not on the right side.
	/// </summary>
	public bool RightSideConstruct => LocalPosition.x > 0;

	public void ReleaseCarriedObject(SeltaVel.Common.CarriedObjects.ICarriedObjectReference carriedObject)
	{
		GetConstructableOrSubConstructable().CarriedObjectsRestricted.RemoveObject(carriedObject);
	}

	/// <summary>
	/// Registers an existing game object with the owning construct so it follows the block's grid
	/// pose.
	/// </summary>
	public SeltaVel.Common.CarriedObjects.ICarriedObjectReference CarryThisWithUs(UnityEngine.GameObject G, LevelOfDetail lodThreshold = default(LevelOfDetail))
	{
		return GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new SeltaVel.Common.CarriedObjects.CarriedObjectReference(this, G, LocalPosition, LocalRotation, lodThreshold));
	}

	/// <summary>
	/// In unit tests a dummy reference without a game object is used; otherwise a new empty
	/// GameObject with the given name is carried. Either way the carrier is set to the block origin
	/// with identity rotation.
	/// </summary>
	public SeltaVel.Common.CarriedObjects.ICarriedObjectReference CarryEmptyWithUs(LevelOfDetail lodThreshold = default(LevelOfDetail), string name = "Unnamed")
	{
		SeltaVel.Common.CarriedObjects.ICarriedObjectReference carriedObjectReference;
		if (global::SeltaVel.Core.Constants.Get.IsUnitTesting)
		{
			carriedObjectReference = GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new SeltaVel.Common.CarriedObjects.DummyCarriedObjectReference(this, LocalPosition, LocalRotation, lodThreshold));
			carriedObjectReference.SetName(name);
		}
		else
		{
			carriedObjectReference = GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new SeltaVel.Common.CarriedObjects.CarriedObjectReference(this, new UnityEngine.GameObject(name), LocalPosition, LocalRotation, lodThreshold));
		}
		carriedObjectReference.SetLocalPosition(Vector3.zero);
		carriedObjectReference.SetLocalRotation(Quaternion.identity);
		return carriedObjectReference;
	}

	/// <summary>
	/// An out-of-range index or a missing object definition falls back to an empty carrier, so
	/// callers always get a reference back. Sub-objects flagged PaintWithBlock add their meshes to
	/// m_AllMeshesToPaint.
	/// </summary>
	public SeltaVel.Common.CarriedObjects.ICarriedObjectReference CarryThisWithUs(int i = 0, LevelOfDetail lodThreshold = default(LevelOfDetail))
	{
		if (i < 0 || i >= item.SubObjects.SubObjects.Count)
		{
			return CarryEmptyWithUs(lodThreshold);
		}
		SubObjectReference subObjectReference = item.SubObjects.SubObjects[i];
		ObjectDefinition objectDefinition = Configured.i.Objects.Find(subObjectReference.ObjectReference.Reference, out var found);
		if (found)
		{
			SeltaVel.Common.CarriedObjects.ICarriedObjectReference carriedObjectReference;
			if (global::SeltaVel.Core.Constants.Get.IsUnitTesting)
			{
				carriedObjectReference = GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new SeltaVel.Common.CarriedObjects.DummyCarriedObjectReference(this, LocalPosition, LocalRotation, lodThreshold));
			}
			else
			{
				UnityEngine.GameObject g = (global::SeltaVel.Core.Constants.Get.IsUnitTesting ? null : objectDefinition.CreateObject(subObjectReference.PaintWithBlock ? m_AllMeshesToPaint : null));
				carriedObjectReference = GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new SeltaVel.Common.CarriedObjects.CarriedObjectReference(this, g, LocalPosition, LocalRotation, lodThreshold));
			}
			// The sub-object's own offset and rotation are applied after it is added, relative to
			// the block.
			carriedObjectReference.SetLocalPosition(subObjectReference.LocalPosition);
			carriedObjectReference.SetLocalRotation(subObjectReference.LocalRotation);
			return carriedObjectReference;
		}
		return CarryEmptyWithUs(lodThreshold);
	}

	/// <summary>
	/// Blocks whose factors are all neutral skip recalculation and keep their current values.
	/// Otherwise all six directions are recomputed from the item's factors and the block rotation,
	/// and then the clearance cells are checked.
	/// </summary>
	public void RecalculateDragValuesInAllDirections(ISkinCallback callback, bool firstEver)
	{
		if (item.DragSettings.DragFactorNeg == Vector3.one && item.DragSettings.DragFactorPos == Vector3.one)
		{
			return;
		}
		Vector3 oldDragPos = dragPos;
		Vector3 oldDragNeg = dragNeg;
		dragPos = new Vector3(CalcDragOneDirection(Vector3.right), CalcDragOneDirection(Vector3.up), CalcDragOneDirection(Vector3.forward));
		dragNeg = new Vector3(CalcDragOneDirection(-Vector3.right), CalcDragOneDirection(-Vector3.up), CalcDragOneDirection(-Vector3.forward));
		// Clearance offsets are rotated with the block, and the zero offset (the block's own cell)
		// is skipped. Any drag stopper found there resets both vectors to neutral.
		foreach (Vector3i dragClearancePosition in item.DragSettings.DragClearancePositions)
		{
			if (!(dragClearancePosition == Vector3i.zero))
			{
				Block block = ((!SkinConsts.RecalculateDragStopAsBlocksDieAndRepair) ? GetConstructableOrSubConstructable().AllBasicsRestricted.GetBlockViaLocalPosition(LocalPosition + LocalRotation * dragClearancePosition) : GetConstructableOrSubConstructable().AllBasicsRestricted.GetAliveBlockViaLocalPosition(LocalPosition + LocalRotation * dragClearancePosition));
				if (block != null && block.item.DragSettings.DragStopper)
				{
					dragPos = Vector3.one;
					dragNeg = Vector3.one;
					break;
				}
			}
		}
		// The callback is notified only after the first calculation, only when a value changed,
		// and only on vehicles.
		if (!firstEver && (oldDragPos != dragPos || oldDragNeg != dragNeg) && MainConstruct.GetConstructableType() == enumConstructableTypes.vehicle)
		{
			// max starts at 1, and the first GetPosition call replaces it with the block's cell
			// count, so the loop covers every cell of the block.
			int max = 1;
			int i = 0;
			while (i < max)
			{
				callback.ElementChanged(GetPosition(i, ref max));
				int num = i;
				i = num + 1;
			}
		}
	}

	private float CalcDragOneDirection(Vector3 dir)
	{
		return BlockDragModels.CalcDrag(item.DragSettings.DragFactorPos, item.DragSettings.DragFactorNeg, LocalRotation, dir);
	}

	/// <summary>
	/// A structural block gains 20% of the armour of a structural neighbour in the given direction:
	/// own armour 10 and neighbour 20 give 14. The neighbour is looked up in the main construct's
	/// block grid.
	/// </summary>
	public float GetEffectiveArmourClassForExplosionResistanceInAGivenDirection(Vector3i ArrayDirection)
	{
		float armourClass = GetArmourClass();
		if (!item.ExtraSettings.StructuralComponent)
		{
			return armourClass;
		}
		Block blockViaLocalPosition = MainConstruct.AllBasicsRestricted.GetBlockViaLocalPosition(LocalPosition + ArrayDirection);
		if (blockViaLocalPosition != null && blockViaLocalPosition.item.ExtraSettings.StructuralComponent)
		{
			armourClass += blockViaLocalPosition.GetArmourClass() * 0.2f;
		}
		return armourClass;
	}

	public virtual bool CanIRepairBlock() => true;

	/// <summary>
	/// A prefab copy that already carries an id gets a fresh index from the construct, so copies do
	/// not share ids.
	/// </summary>
	public virtual void PlacedAsPrefab()
	{
		if (!IdSet.Id.IsUnset)
		{
			IdSet.Id.Us = ((MainConstruct)MainConstruct).GetNewBlockIndex();
			AdvLogger.LogInfo(Name + " placed as prefab and ID changed");
		}
	}

	/// <summary>
	/// The item's material cost plus whatever a derived block reports for its contents under this
	/// query type.
	/// </summary>
	public virtual float GetBlockMaterialCost(ContentsCostType queryType)
	{
		return item.Cost.Material + GetContentMaterialCost(queryType);
	}

	public virtual float GetContentMaterialCostForBlueprint()
	{
		return 0f;
	}

	protected virtual float GetContentMaterialCost(ContentsCostType queryType)
	{
		return 0f;
	}

	/// <summary>
	/// A negative value means no override. ExplodeBlock replaces the damage and radius only when
	/// this returns 0 or more.
	/// </summary>
	protected virtual float GetExplosionDamageOverride()
	{
		return -1f;
	}

	public virtual bool BlocksPropulsion(Block propulsionBlock) => true;

	public virtual void Syncronise(NetworkPlayer NP)
	{
	}

	public virtual void SyncroniseUpdate(float f1)
	{
	}

	public void SyncroniseBlockNameUpdate(string BlockName)
	{
	}

	public virtual void SyncroniseUpdate(string s1)
	{
	}

	public virtual void SyncroniseUpdate()
	{
	}

	public virtual void SyncroniseUpdate(float f1, float f2)
	{
	}

	public virtual void SyncroniseUpdate(bool b1, float f1)
	{
	}

	public virtual void SyncroniseUpdate(bool b1, int i1)
	{
	}

	public virtual void SyncroniseUpdate(int i1, NetworkViewID nv1)
	{
	}

	public virtual void SyncroniseUpdate(bool b1, NetworkViewID nv1)
	{
	}

	public virtual void SyncroniseUpdate(int i1, float f1)
	{
	}

	public virtual void SyncroniseUpdate(int i1)
	{
	}

	public virtual void SyncroniseUpdate(int i1, float f1, float f2, float f3, float f4, float f5, float f6)
	{
	}

	public virtual void SyncroniseUpdate(bool b1, int i1, float f1, float f2, float f3, float f4, float f5, float f6)
	{
	}

	public virtual void SyncroniseUpdate(bool b1, int i1, float f1, float f2, float f3, float f4, float f5)
	{
	}

	public virtual void SyncroniseUpdate(bool b1, int i1, float f1, float f2, float f3, float f4, float f5, float f6, float f7, float f8)
	{
	}

	public virtual void SyncroniseUpdate(bool b1, bool b2, bool b3, int i1, float f1, float f2, float f3, float f4, float f5, float f6, float f7, float f8)
	{
	}

	public virtual void SyncroniseUpdate(int i1, float f1, float f2, float f3)
	{
	}

	public virtual void SyncroniseUpdate(int i1, float f1, float f2, float f3, float f4)
	{
	}

	public virtual void SyncroniseUpdate(int i1, float f1, float f2, float f3, float f4, float f5)
	{
	}

	public virtual void SyncroniseUpdate(float f1, float f2, float f3, float f4)
	{
	}

	public virtual void SyncroniseUpdate(bool b1, bool b2, bool b3, bool b4)
	{
	}

	public virtual void SyncroniseUpdate(int i1, int i2, int i3, float f1, float f2, float f3, float f4)
	{
	}

	public virtual void SyncroniseUpdate(int i1, int i2, float f1, float f2, float f3, float f4)
	{
	}

	public virtual void SyncroniseUpdate(int i1, int i2, int i3, float f1)
	{
	}

	public virtual void SyncroniseUpdate(int i1, int i2, int i3, int i4)
	{
	}

	public virtual void SyncroniseUpdate(bool b1, int i1, int i2, int i3, float f1)
	{
	}

	public virtual void SyncroniseUpdate(bool b1, bool b2, int i1, float f1, float f2, float f3, float f4, float f5, float f6)
	{
	}

	public virtual void SyncroniseUpdate(bool b1, float f1, float f2, float f3, float f4, float f5, float f6, float f7)
	{
	}

	public virtual void SyncroniseUpdate(bool b1, float f1, float f2, float f3, float f4, float f5, float f6, float f7, float f8)
	{
	}

	public virtual void SyncroniseUpdate(int i1, int i2, int i3, int i4, Vector4 v41, Vector4 v42, Vector4 v43, Vector4 v44, Vector4 v45)
	{
	}

	public virtual void SyncroniseUpdate(int i1, int i2, int i3, int i4, Quaternion v41, Quaternion v42, Quaternion v43, Quaternion v44, Quaternion v45, float f1)
	{
	}

	public virtual void SyncroniseUpdate(bool b1, int i1, float f1, float f2, float f3, float f4)
	{
	}

	public virtual void SyncroniseUpdate(bool b1)
	{
	}

	public virtual void SyncroniseUpdate(NetworkViewID NVID)
	{
	}

	public virtual void SyncroniseUpdate(NetworkViewID NVID, int i1, int i2, int i3)
	{
	}

	public virtual void SyncroniseUpdate(int i1, int i2, int i3, int i4, int i5, int i6)
	{
	}

	public virtual void SyncroniseUpdate(float f1, float f2, float f3, float f4, float f5, float f6, float f7, float f8)
	{
	}

	public virtual void SyncroniseUpdate(float f1, float f2, float f3, float f4, float f5)
	{
	}

	public virtual void SyncroniseUpdate(float f1, float f2, float f3, float f4, float f5, float f6)
	{
	}

	public virtual void SyncroniseUpdate(float f1, float f2, float f3, float f4, float f5, float f6, float f7)
	{
	}

	public virtual void SyncroniseUpdate(bool b1, bool b2, bool b3, bool b4, bool b5, bool b6, float f1, float f2, float f3, float f4, float f5, float f6)
	{
	}

	public virtual void SyncroniseUpdate(bool b1, bool b2, bool b3, float f1, float f2, float f3)
	{
	}

	public virtual void SyncroniseUpdate(float f1, float f2, float f3, float f4, float f5, float f6, float f7, float f8, float f9, float f10, float f11, float f12, float f13)
	{
	}

	public virtual BlockTechInfo GetTechInfo() => new BlockTechInfo();

	public virtual void LoadWithoutState(bool isAlive, SpawnInstructions spawnInstructions)
	{
	}

	public AllConstruct GetC() => GetConstructableOrSubConstructable() as AllConstruct;

	/// <summary>
	/// Restores full health, clears any repair claim and the Repairable mark, and raises Repaired
	/// so that scuttling tracking is told.
	/// </summary>
	public bool RepairToBlock()
	{
		IsAlive = true;
		currentHealth = item.Health;
		scheduledForRepair = null;
		Repairable = false;
		StateChanged(new BlockStateChange(BlockStateChangeType.Repaired));
		return true;
	}

	public virtual bool ShallIApplyCollisionDamage() => true;

	public virtual bool IsThereExtraCollisionDamage() => false;

	public virtual Vector2 ExtraCollisionDamage(Vector3 vel) => new Vector2(0f, 1f);

	public virtual void ReturnExtraCollisionDamage(float f)
	{
	}

	/// <summary>
	/// Health of exactly zero becomes debris, and any other health becomes separated damaged
	/// remains. The state change is raised before IsAlive is cleared.
	/// </summary>
	public void TurnToDamage()
	{
		if (currentHealth == 0f)
		{
			StateChanged(new BlockStateChange(BlockStateChangeType.DestroyedInToDebris));
		}
		else
		{
			StateChanged(new BlockStateChange(BlockStateChangeType.SeparatedDamagedRemains));
		}
		IsAlive = false;
		scheduledForRepair = null;
		Repairable = false;
	}

	public void SetScheduledForRepair(IRepairEntity RE)
	{
		scheduledForRepair = RE;
	}

	/// <summary>
	/// Returns the entity only while it still exists and still has this block assigned; otherwise
	/// it clears the stale reference and returns null.
	/// </summary>
	public IRepairEntity GetScheduledForRepair()
	{
		if (scheduledForRepair != null)
		{
			if (scheduledForRepair.StillExists())
			{
				if (scheduledForRepair.IsBlockAssigned(this))
				{
					return scheduledForRepair;
				}
				scheduledForRepair = null;
				return null;
			}
			scheduledForRepair = null;
			return null;
		}
		return null;
	}

	public void UnscheduleForRepair()
	{
		scheduledForRepair = null;
	}

	public ObjectId GetTeam()
	{
		return MainConstruct.GetTeam();
	}

	public bool OnPlayerTeam => GetTeam() == GAME_STATE.MyTeam;

	public virtual bool IgnoreOverlapCheck() => false;

	public virtual bool IsLightBlock() => false;

	/// <summary>
	/// The runtime id of the block's connection group. The feeler lookups pass it so that
	/// connections only join blocks of the same group.
	/// </summary>
	public int GetBlockType() => item.Code.GroupConnectionInfo.BlockGroupReference.Reference.RuntimeId;

	/// <summary>
	/// Custom-name blocks without an id get one from the main construct before AvailableToConstruct
	/// registers the block with the catalogues.
	/// </summary>
	public virtual void FinalOptionalInitialisationStage()
	{
		if (item.ExtraSettings.UseCustomName && IdSet.Id.IsUnset)
		{
			IdSet.Id.Us = ((MainConstruct)MainConstruct).GetNewBlockIndex();
		}
		StateChanged(new BlockStateChange(BlockStateChangeType.AvailableToConstruct));
	}

	public void TestSetMainConstruct(MainConstruct c)
	{
		this.MainConstruct = c;
	}

	/// <summary>
	/// Performs the basic setup required to start a block, whether it was placed in the editor or loaded from a blueprint.
	/// </summary>
	/// <param name="C">The main construct that owns the block</param>
	/// <param name="SC">The sub-construct the block sits on, or null for blocks on the main construct</param>
	/// <param name="LP">position in array coordinates</param>
	/// <param name="LR">rotation</param>
	/// <param name="newPlacement">true for blocks placed in the editor, false for blocks spawned from a loaded blueprint</param>
	public virtual void Initialise(IMainConstructBlock C, ISubConstructBlock SC, Vector3i LP, Quaternion LR, bool newPlacement)
	{
		// The links are set first because ChunkStuff, InitialiseCommon and StateChanged all read
		// the owning construct.
		this.MainConstruct = C;
		this.SubConstruct = SC;
		if (SC != null)
		{
			// On a sub-construct the parent is the sub-construct's own parent, not necessarily the
			// main construct.
			ParentConstruct = SC.Parent;
		}
		else
		{
			ParentConstruct = C;
		}
		LocalPosition = LP;
		// The round trip through an orientation index snaps the rotation to one of the discrete
		// block orientations, which keeps the integer axis casts exact.
		LocalRotation = global::SeltaVel.Core.Widgets.Quats.IndexToQuaternion(global::SeltaVel.Core.Widgets.Quats.QuaternionToIndex(LR));
		// Item types flagged this way always use identity rotation, whatever rotation was passed
		// in.
		if (item.ExtraSettings.LocalRotationToForward)
		{
			LocalRotation = Quaternion.identity;
		}
		ChunkStuff.CalculateCMTransforms(Vector3.zero);
		InitialiseCommon();
		// Alive blocks raise a placement or loaded-blueprint event; dead blocks are kept only for
		// the blueprint design.
		if (IsAlive)
		{
			if (newPlacement)
			{
				StateChanged(new BlockStateChange(BlockStateChangeType.FirstAvailableToConstruct));
			}
			else
			{
				StateChanged(new BlockStateChange(BlockStateChangeType.SpawnedForLoadedBlueprint));
			}
		}
		else
		{
			StateChanged(new BlockStateChange(BlockStateChangeType.KilledOrSeparatedButMaintainedForBlueprints));
		}
	}

	public virtual void InitialiseAfterFirstPlaced(bool isPlacedAsPrefab)
	{
	}

	public virtual bool IsWaterTight() => IsAlive && item.ExtraSettings.WaterTight;

	/// <summary>
	/// Reports the item's setting regardless of whether the block is alive.
	/// </summary>
	public virtual bool WasWaterTight() => item.ExtraSettings.WaterTight;

	/// <summary>
	/// A dead block never blocks pathfinding; a live one blocks it only when the item says so.
	/// </summary>
	public virtual bool IsPathfindable() => !IsAlive || !item.ExtraSettings.BlockPathfinding;

	public virtual string Name
	{
		get
		{
			return item.DisplayName.ToString();
		}
	}

	/// <summary>
	/// When item is missing or has an invalid component id, the definition is looked up again by
	/// runtime id before anything else reads it.
	/// </summary>
	public void InitialiseCommon()
	{
		if (item == null || !item.ComponentId.IsValid)
		{
			ItemDefinition foundItem = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(itemNumber, out var found);
			if (found)
			{
				item = foundItem;
				AdvLogger.LogInfo(string.Format("No item initially set for {0}", Name));
			}
		}
		// Health always starts full here.
		currentHealth = item.Health;
		// Enumerates cells with x outermost and z innermost. SizeNeg (0,0,0) with SizePos (0,0,1)
		// gives two cells: LocalPosition and LocalPosition plus the rotated (0,0,1). The array is
		// sized by ArrayPositionsUsed.
		if (item.SizeInfo.ArrayPositionsUsed > 1)
		{
			LocalPositions = new Vector3i[item.SizeInfo.ArrayPositionsUsed];
			int cellIndex = 0;
			for (int i = -item.SizeInfo.SizeNeg.x; i <= item.SizeInfo.SizePos.x; i++)
			{
				for (int j = -item.SizeInfo.SizeNeg.y; j <= item.SizeInfo.SizePos.y; j++)
				{
					for (int k = -item.SizeInfo.SizeNeg.z; k <= item.SizeInfo.SizePos.z; k++)
					{
						LocalPositions[cellIndex] = LocalPosition + (Vector3i)(LocalRotation * new Vector3(i, j, k));
						cellIndex++;
					}
				}
			}
		}
		// A rename notifies the construct's processing; a change in endangered state toggles the
		// IsEndangered shader flag.
		IdSet.Name.SetChangeAction(NameChanged);
		IdSet.Endangered.SetChangeAction(OnEndangeredChanged);
		// BlockStart runs before SetColor so that the sub-object meshes it creates are painted in
		// the same pass.
		BlockStart();
		SetColor(color);
		if (_p1 != Vector4.zero)
		{
			SetParameters1(_p1);
		}
		if (_p2 != Vector4.zero)
		{
			SetParameters2(_p2);
		}
	}

	/// <summary>
	/// Always converts the flag in build mode.
	/// </summary>
	private void OnEndangeredChanged(bool isEndangered, bool arg2, ChangeFunctionCallType arg3)
	{
		if (isEndangered)
		{
			AddFlag(ShaderFlagCollection.IsEndangered, true);
		}
		else
		{
			RemoveFlag(ShaderFlagCollection.IsEndangered, true);
		}
	}

	private void NameChanged(string name, string oldName, ChangeFunctionCallType type)
	{
		this.MainConstruct?.AcbProcessing?.BlockRenamed(this);
		OnNameChanged();
	}

	protected virtual void OnNameChanged()
	{
	}

	public virtual bool NeedsRendering => IsAlive;

	/// <summary>
	/// Only sub-objects marked decorative-only are carried automatically here; others are left to
	/// derived blocks.
	/// </summary>
	public virtual void BlockStart()
	{
		for (int i = 0; i < item.SubObjects.SubObjectCount; i++)
		{
			if (item.SubObjects.SubObjects[i].DecorativeOnly)
			{
				CarryThisWithUs(i, LevelOfDetail.DecorativeAndNonDecorative);
			}
		}
	}

	public virtual void SyncroniseUpdate(byte[] bytes)
	{
	}

	[Obsolete("Don't use this anymore- use the new parameter pack saving scheme")]
	public virtual Vector4 GetParameters1() => new Vector4(0f, 0f, 0f, 0f);

	public virtual void SetParameters1(Vector4 parameters)
	{
	}

	[Obsolete("Don't use this anymore- use the new parameter pack saving scheme")]
	public virtual Vector4 GetParameters2() => new Vector4(0f, 0f, 0f, 0f);

	public virtual void SetParameters2(Vector4 parameters)
	{
	}

	/// <summary>
	/// The construct whose grid the block's LocalPosition refers to: the sub-construct when there
	/// is one, else the main construct.
	/// </summary>
	public IAllConstructBlock GetConstructableOrSubConstructable()
	{
		if (IsOnSubConstructable)
		{
			return this.SubConstruct;
		}
		return this.MainConstruct;
	}

	public ISubConstructBlock GetSubConstruct()
	{
		return this.SubConstruct;
	}

	public IMainConstructBlock GetConstructable()
	{
		return this.MainConstruct;
	}

	public virtual void Secondary(Transform T)
	{
	}

	public virtual void SecondaryLongPress(Transform T)
	{
	}

	public virtual InteractionReturn Secondary() => null;

	/// <summary>
	/// Health is zeroed first, so when SeparateBlock keeps the design, TurnToDamage files the block
	/// as debris.
	/// </summary>
	public virtual void ScrapBlock()
	{
		currentHealth = 0f;
		ChunkStuff.RequestChunkColorOrVisibilityChange();
		SeparateBlock(null, maintainDesign: true);
	}

	/// <summary>
	/// Spawns an empty renderer copy at the block's world pose, gives it the item material when
	/// found, and pairs it with a new empty carrier.
	/// </summary>
	public MeshMaker CreateMeshMakerWithOurMaterial(LevelOfDetail lodThreshold)
	{
		Transform transform = R_Core.EmptyMeshFilterWithRenderer.InstantiateACopy(GameWorldPosition, GameWorldRotation, Vector3.zero, Quaternion.identity).transform;
		MaterialDefinition materialDefinition = Configured.i.Materials.Find(item.MaterialReference, out var found);
		if (found)
		{
			transform.GetComponent<MeshRenderer>().sharedMaterial = materialDefinition.Material;
		}
		return new MeshMaker(transform, CarryEmptyWithUs(lodThreshold).ObjectItself.transform, true);
	}

	/// <summary>
	/// Ring shield bonuses apply only when some shell face flag is set.
	/// </summary>
	public virtual float GetArmourClass()
	{
		if (ShellFlag == ShellFlags.None)
		{
			return item.ArmourClass;
		}
		return item.ArmourClass + MainConstruct.NodeSetsRestricted.RingShieldNodes.GetArmourClassImprovement(ShellFlag);
	}

	[ExtraThread("Built to be callable from extra threads- will kick back the actual description to the main thread but will sucessfully set the currentHealth to 0 pending destruction of the block at the end of the frame.")]
	public void ApplyDamage(IDamageDescription DD)
	{
		// Clients never apply damage themselves.
		if (global::SeltaVel.Core.Net.NetworkType == global::SeltaVel.Core.NetworkType.Client)
		{
		    return;
		}
		// Dead blocks ignore further damage, so the kill is enqueued at most once per death.
		if (currentHealth <= 0f)
		{
			return;
		}
		MainConstruct.SetDamager(DD.DamageLogger, true);
        // EMP damage uses the item's susceptibility, resistivity and factor instead of armour.
        if (DD.DamageType != DamageType.Emp)
		    currentHealth -= DD.CalculateDamage(GetArmourClass(), currentHealth, GameWorldPosition);
		else
			currentHealth -= ((EmpDamageDescription)DD).CalculateEmpDamage(currentHealth, item.ExtraSettings.EmpSusceptibility, item.ExtraSettings.EmpResistivity, item.ExtraSettings.EmpDamageFactor);
		// On constructs that disallow damage, health snaps back to full after the calculation, and
		// nothing else happens.
		if (!MainConstruct.SettingsRestricted.AllowDamage)
		{
			currentHealth = item.Health;
			return;
		}
		currentHealth = Mathf.Max(currentHealth, 0f);
		ChunkStuff.RequestChunkColorOrVisibilityChange();
		StateChanged(new BlockStateChange(BlockStateChangeType.KilledByDamage));
		if (DD.DamageType == DamageType.Laser)
		{
			GetConstructableOrSubConstructable().WarningsRestricted.LaserDamageReceivedHere(LocalPosition);
		}
		if (!(currentHealth <= 0f))
		{
			return;
		}
		if (DD.DamageLogger == null)
		{
			AdvLogger.LogError("Gunner not set");
		}
		// The kill itself runs on the main thread through KillBlockCallback, which calls
		// MainThreadHealthIsZeroSoKill.
		new KillBlockCallback(this).Enqueue(DD);
	}

	/// <summary>
	/// Blocks with no death explosion, or hit by a one-hit critical, are separated while keeping
	/// their design. Explosive damage then pushes the debris through the returned regulator, with
	/// force equal to damage times the force factor, at the blast position and radius. Every other
	/// block explodes.
	/// </summary>
	public void MainThreadHealthIsZeroSoKill(IDamageDescription DD)
	{
		if (item.ExtraSettings.ExplosionOnDeath == enumBlockExplosion.none || CriticalCalculator.IsCriticalScored(GetTeam(), CriticalType.LinkAttachDestroyInOneHit))
		{
			IExplosionRegulator explosionRegulator = SeparateBlock(DD.DamageLogger, maintainDesign: true);
			if (explosionRegulator != null && DD.DamageType == DamageType.Explosive && DD is ExplosionDamageDescription explosionDamageDescription)
			{
				explosionRegulator.AddExplosiveForce(explosionDamageDescription.DamagePotential * StaticPhysics.explosionDamageToForceFactor, explosionDamageDescription.Position, explosionDamageDescription.Radius);
			}
		}
		else
		{
			ExplodeBlock(DD.DamageLogger);
		}
	}

	/// <summary>
	/// Keeping the design values the contents as redistributed, otherwise as destroyed. The cost is
	/// added to the owner's lost-material log at once, even though the PickUp pays out later.
	/// </summary>
	public PickUp CreatePickUp(SeltaVel.Ftd.DamageLogging.IDamageLogger reward, bool maintainDesign)
	{
		float blockMaterialCost = GetBlockMaterialCost(maintainDesign ? ContentsCostType.Redistribute : ContentsCostType.Destructive);
		// The damaged construct's fraction of alive blocks is passed along as the enemy's health.
		PickUp result = new PickUp(reward, MainConstruct.GetForce(), UniverseCoord.UniversalPosition, blockMaterialCost, MainConstruct.AllBasicsRestricted.GetFractionAliveBlocksIncludingSubConstructables());
		MainConstruct.OwnerRestricted.DamageLog.MaterialLost.Us += blockMaterialCost;
		return result;
	}

	/// <summary>
	/// The pickup is built before TurnToDamage clears IsAlive. The construct and cell are attached
	/// only for main-construct blocks. The reward is paid last, after the smash effect and state
	/// change.
	/// </summary>
	public void ExplodeBlock(SeltaVel.Ftd.DamageLogging.IDamageLogger gunner)
	{
		IAllConstructBlock constructableOrSubConstructable = GetConstructableOrSubConstructable();
		constructableOrSubConstructable.AllBasicsRestricted.BlockKilledButMaintainedInDesign(this);
		PickUp pickUp = CreatePickUp(gunner, maintainDesign: false);
		ExplosionDamageDescription explosionDamageDescription = new ExplosionDamageDescription(gunner, GameWorldPosition, item.ExtraSettings.ExplosionOnDeath);
		float explosionDamageOverride = GetExplosionDamageOverride();
		if (explosionDamageOverride >= 0f)
		{
			explosionDamageDescription.DamagePotential = explosionDamageOverride;
			explosionDamageDescription.Radius = PayloadDerivedValues.GetExplosionRadius(explosionDamageDescription.DamagePotential);
		}
		if (constructableOrSubConstructable.IsMain)
		{
			explosionDamageDescription.MainConstruct = MainConstruct;
			explosionDamageDescription.MainConstructCell = LocalPosition;
		}
		ExplosionCreator.Explosion(MainConstruct, explosionDamageDescription);
		InstantiateSmash();
		TurnToDamage();
		pickUp.Execute();
	}

	public void InstantiateSmash()
	{
		if (!global::SeltaVel.Core.Constants.Get.IsUnitTesting)
		{
			Pooler.GetPool<SmashPool>().ActivateHere(GameWorldPosition, GameWorldRotation);
		}
	}

	/// <summary>
	/// Deleted blocks report Done without spawning anything.
	/// </summary>
	public DamagePoolReturnCode GenOnDebris(Debris currentlyFormingDebris)
	{
		if (IsDeleted)
		{
			return DamagePoolReturnCode.Done;
		}
		return Pooler.GetPool<DamagePool>().ActivateHere(GameWorldPosition, GameWorldRotation, this, currentlyFormingDebris, out var _);
	}

	protected virtual void OnCreationOfSingleBlockDamage(SingleBlockDamage damage)
	{
	}

	/// <summary>
	/// Does nothing for deleted blocks, or for already-dead blocks when keeping the design. Rewards
	/// are created only off clients, for alive blocks with a logger. Keeping the design marks the
	/// block killed and turns it to damage; otherwise it is removed permanently. Returns the damage
	/// effect's regulator or null.
	/// </summary>
	public IExplosionRegulator SeparateBlock(SeltaVel.Ftd.DamageLogging.IDamageLogger reward, bool maintainDesign, bool silenceDamageCreation = false)
	{
		if (IsDeleted || (maintainDesign && !IsAlive))
		{
			return null;
		}
		IExplosionRegulator explosionRegulator = null;
		InstantiateSmash();
		if (!silenceDamageCreation)
		{
			explosionRegulator = CreateSingleBlockDamage();
		}
		PickUp pickUp = null;
		if (!global::SeltaVel.Core.Net.IsClient && IsAlive && reward != null)
		{
			pickUp = CreatePickUp(reward, maintainDesign);
		}
		if (maintainDesign)
		{
			GetConstructableOrSubConstructable().AllBasicsRestricted.BlockKilledButMaintainedInDesign(this);
			TurnToDamage();
		}
		else
		{
			GetConstructableOrSubConstructable().AllBasicsRestricted.PermanentlyRemoveBlock(this, true);
		}
		pickUp?.Execute();
		return explosionRegulator;
	}

	/// <summary>
	/// Spawns the flying damage piece only in full mode outside unit tests; otherwise it returns
	/// null.
	/// </summary>
	public IExplosionRegulator CreateSingleBlockDamage()
	{
		IExplosionRegulator result = null;
		if (ProcessorLoading.Instance.FullMode && !global::SeltaVel.Core.Constants.Get.IsUnitTesting)
		{
			SingleBlockDamage singleBlockDamage = Pooler.GetPool<SingleBlockDamagePool>().ActivateHere(GameWorldPosition, GameWorldRotation, item, GetColor(DontDisplayIf.None));
			singleBlockDamage.SetColor(GetColor(DontDisplayIf.None));
			result = singleBlockDamage.ExplosionRegulator;
			OnCreationOfSingleBlockDamage(singleBlockDamage);
		}
		return result;
	}

	/// <summary>
	/// The server first asks clients to remove the block too. After PrepForDelete the construct
	/// links are null, so later StateChanged calls only log an error.
	/// </summary>
	public void ActuallyGameObjectDotDestroyThisBlock()
	{
		if (global::SeltaVel.Core.Net.IsServer)
		{
			GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_DestroyBlockAndRemoveFromBlueprint(this);
		}
		IsAlive = false;
		IsDeleted = true;
		PrepForDelete();
	}

	public float GetCurrentHealth() => currentHealth;

	public virtual float GetPriority() => 0f;

	/// <summary>
	/// The direction is turned into the block's frame and negated before checking attach faces:
	/// with identity rotation, arrayDir (0,1,0) checks (0,-1,0). The ignore-faces flag overrides
	/// this only for disconnection checks.
	/// </summary>
	public bool AccessibleFromArrayDirection(Vector3i arrayDir, bool checkingDisconnection = false)
	{
		if (checkingDisconnection && ((Var<bool>)IdSet.IgnoreFacesRestriction).Us)
		{
			return true;
		}
		Vector3i vector3i = QuaternionExtensions.Inverse(LocalRotation) * arrayDir;
		return item.AttachDirections.Check(-vector3i);
	}

	/// <summary>
	/// The same frame conversion as AccessibleFromArrayDirection, checked against support faces,
	/// with no ignore-faces override.
	/// </summary>
	public bool SupportedFromArrayDirection(Vector3i arrayDir)
	{
		Vector3i vector3i = QuaternionExtensions.Inverse(LocalRotation) * arrayDir;
		return item.SupportDirections.Check(-vector3i);
	}

	/// <summary>
	/// Computes both results in one lookup; only accessibility is overridden by ignore-faces during
	/// disconnection checks.
	/// </summary>
	public bool AccessibleSupportedFromArrayDirection(Vector3i arrayDir, out bool supported, bool checkingDisconnection = false)
	{
		Vector3i localDir = QuaternionExtensions.Inverse(LocalRotation) * arrayDir;
		item.IsDirectionAccessibleSupported(-localDir, out var accessible, out supported);
		if (checkingDisconnection && ((Var<bool>)IdSet.IgnoreFacesRestriction).Us)
		{
			accessible = true;
		}
		return accessible;
	}

	/// <summary>
	/// Maps the incoming direction in block space to the opposite attach face: back needs Forwards,
	/// right needs Left, down needs Up. Any direction that is not a unit axis returns false.
	/// </summary>
	public bool CanBePlacedFromThisArrayDirection(Vector3i arrayDir)
	{
		arrayDir = (Vector3i)(Quaternion.Inverse(LocalRotation) * (Vector3)arrayDir);
		if (arrayDir == Vector3i.back)
		{
			if (item.AttachDirections.Forwards)
			{
				return true;
			}
			return false;
		}
		if (arrayDir == Vector3i.forward)
		{
			if (item.AttachDirections.Back)
			{
				return true;
			}
			return false;
		}
		if (arrayDir == Vector3i.right)
		{
			if (item.AttachDirections.Left)
			{
				return true;
			}
			return false;
		}
		if (arrayDir == Vector3i.left)
		{
			if (item.AttachDirections.Right)
			{
				return true;
			}
			return false;
		}
		if (arrayDir == Vector3i.down)
		{
			if (item.AttachDirections.Up)
			{
				return true;
			}
			return false;
		}
		if (arrayDir == Vector3i.up)
		{
			if (item.AttachDirections.Down)
			{
				return true;
			}
			return false;
		}
		return false;
	}

	public static enumBlockOrientations OppositeOrientation(enumBlockOrientations orientation)
	{
		return orientation switch
		{
			enumBlockOrientations.forwards => enumBlockOrientations.backwards,
			enumBlockOrientations.backwards => enumBlockOrientations.forwards,
			enumBlockOrientations.left => enumBlockOrientations.right,
			enumBlockOrientations.right => enumBlockOrientations.left,
			enumBlockOrientations.up => enumBlockOrientations.down,
			enumBlockOrientations.down => enumBlockOrientations.up,
			_ => enumBlockOrientations.unknown,
		};
	}

	/// <summary>
	/// Horizontal orientations use the construct's world up, vertical ones the block's own up, and
	/// anything else the zero vector.
	/// </summary>
	public Vector3 GetUpFromOrientation(enumBlockOrientations enumBlockOrientations)
	{
		switch (enumBlockOrientations)
		{
		case enumBlockOrientations.forwards:
		case enumBlockOrientations.backwards:
		case enumBlockOrientations.left:
		case enumBlockOrientations.right:
			return MainConstruct.worldUp;
		case enumBlockOrientations.up:
		case enumBlockOrientations.down:
			return GameWorldRotation * Vector3.up;
		default:
			return default(Vector3);
		}
	}

	public virtual bool ExtraGUI() => false;

	public virtual void ExtraGUIClosed()
	{
	}

	[Obsolete("Use automatically saving data packets instead")]
	public virtual void GetExtraInfo(ExtraInfoArrayWritePackage v)
	{
	}

	/// <summary>
	/// AI mainframes and wireless cameras skip this base reading. A string section sets the name,
	/// and an int section sets the id only while a blueprint is loading.
	/// </summary>
	public virtual void SetExtraInfo(ExtraInfoArrayReadPackage v)
	{
		if (null != this as AIMainframe || null != this as WirelessCamera)
		{
			return;
		}
		if (v.FindDelimiterAndSpoolToIt(DelimiterType.PleaseReadAStringNext, failExceptionOnFailure: false))
		{
			int stringElementCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.PleaseReadAStringNext, whineOnFailure: false);
			if (stringElementCount >= 1)
			{
				IdSet.Name.Us = v.GetNextString();
			}
		}
		if (!IsLoadingBlueprint || !v.FindDelimiterAndSpoolToIt(DelimiterType.PleaseReadAnIntNext, failExceptionOnFailure: false))
		{
			return;
		}
		int intElementCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.PleaseReadAnIntNext, whineOnFailure: false);
		if (intElementCount >= 1)
		{
			IdSet.Id.Us = v.GetNextInt();
		}
	}

	public virtual bool CanWePlaceOnThisConstructable(AllConstruct C) => item.ExtraSettings.CanYouPlaceOnThis(C);

	public virtual bool CanIRemoveBlock() => true;

	/// <summary>
	/// Always adds the rotated LocalCenter, even for single-cell blocks.
	/// </summary>
	public Vector3 GetCentre()
	{
		return GameWorldPosition + GameWorldRotation * item.SizeInfo.LocalCenter;
	}

	/// <summary>
	/// Writes one vertex colour per vertex, reusing bhw as the buffer; it is skipped in unit tests.
	/// </summary>
	public void PaintMesh(Mesh mesh, Color color)
	{
		if (!global::SeltaVel.Core.Constants.Get.IsUnitTesting)
		{
			mesh.SetColors(MeshHelp.SetColorMesh(color, mesh.vertexCount, bhw));
		}
	}

	/// <summary>
	/// Relative to the owning construct's centre of mass in that construct's frame; zero when there
	/// is no main construct.
	/// </summary>
	public Vector3 GetPositionRelativeToCentreOfMass()
	{
		if (MainConstruct != null)
		{
			return LocalPosition - GetConstructableOrSubConstructable().PartPhysicsRestricted.MassInterface.LCOM;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Relative to the whole vehicle's centre of mass in main construct space, so sub-construct
	/// blocks are mapped through world space first.
	/// </summary>
	public Vector3 GetPositionRelativeToCentreOfMassOfMainHull()
	{
		if (MainConstruct != null)
		{
			return MainConstruct.SafeGlobalToLocal(GameWorldPosition) - MainConstruct.PartPhysicsRestricted.TotalMassInterface.LCOM;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Allows us to loop over all cells (not just array cells!) on a features block in cell space</summary>
	/// <param name="ii">The current cell being checked</param>
	/// <param name="max">The maximum values for ii (stored as this to save on execution time)</param>
	/// <returns>the array position in construct cell space</returns>
	public global::SeltaVel.Core.Types.Vector3i GetPosition(int ii, ref int max)
	{
		// Single-cell blocks return the origin and set max to 1.
		global::SeltaVel.Core.Types.Vector3i origin = LocalPosition;
		global::SeltaVel.Core.Types.Vector3i result = origin;
		if (item.SizeInfo.ArrayPositionsUsed > 1)
		{
			global::SeltaVel.Core.Types.Vector3i rotatedUp = (global::SeltaVel.Core.Types.Vector3i)(LocalRotation * Vector3.up);
			global::SeltaVel.Core.Types.Vector3i rotatedRight = (global::SeltaVel.Core.Types.Vector3i)(LocalRotation * Vector3.right);
			global::SeltaVel.Core.Types.Vector3i rotatedForward = (global::SeltaVel.Core.Types.Vector3i)(LocalRotation * Vector3.forward);
			max = item.SizeInfo.ArrayPositionsUsed;
			global::SeltaVel.Core.Types.Vector3i dimensions = item.SizeInfo.Dimensions;
			// Splits ii with z varying fastest, then swaps so that x takes the slowest index. With
			// dimensions (1,1,3) and SizeNeg (0,0,1), ii 0 gives offset (0,0,-1) and ii 2 gives
			// (0,0,1), each stepped along the rotated axes.
			global::SeltaVel.Core.Types.Vector3i cellOffset = new global::SeltaVel.Core.Types.Vector3i(ii % dimensions.z, ii / dimensions.z % dimensions.y, ii / (dimensions.y * dimensions.z));
			cellOffset = new global::SeltaVel.Core.Types.Vector3i(cellOffset.z, cellOffset.y, cellOffset.x);
			cellOffset -= item.SizeInfo.SizeNeg;
			result = origin + rotatedUp * cellOffset.y + rotatedRight * cellOffset.x + rotatedForward * cellOffset.z;
		}
		else
		{
			max = 1;
		}
		return result;
	}

	public bool UsesABigCollider => item.ExtraSettings.AutomaticallyGenerateCollider;

	/// <summary>
	/// Called if block state changes
	/// </summary>
	/// <param name="change">The nature of the change</param>
	public virtual void StateChanged(IBlockStateChange change)
	{
		// An override that skips this call leaves the block out of catalogue and sync
		// registration.
		BlockStateChanged(change);
	}

	/// <summary>
	/// Called if block state changes
	/// </summary>
	/// <param name="change">The nature of the change</param>
	protected void BlockStateChanged(IBlockStateChange change)
	{
		// Reached after PrepForDelete has cleared the links; the event is logged and dropped.
		if (this.MainConstruct == null)
		{
			global::SeltaVel.Core.Logger.AdvLogger.LogError($"MainConstruct was null here- why have we already been deleted? IsAlive:{IsAlive} IsDeleted{IsDeleted} IsOnSubConstructable:{IsOnSubConstructable}");
			return;
		}
		if (change.IsRepaired)
		{
			this.MainConstruct.ScuttlingRestricted.BlockRepaired(this);
		}
		else if (change.KilledOrSeparated)
		{
			this.MainConstruct.ScuttlingRestricted?.BlockDestroyed(this);
		}
		// Becoming available registers the block with ACB processing, control surfaces, and both
		// the construct-wide and the owner-specific catalogues; losing it undoes each
		// registration.
		if (change.IsAvailableToConstruct)
		{
			this.MainConstruct.AcbProcessing.AddBlock(this, true);
			if (this is IControlSurface item)
			{
				this.MainConstruct.iBlockTypeStorage.ControlSurfaceBlocks.Add(item);
			}
			this.MainConstruct.iBlockTypeStorage.EntireBlockCatalogue.AddBlock(this);
			if (IsOnSubConstructable)
			{
				this.SubConstruct.iBlockTypeStorageSpecific.EntireBlockCatalogue.AddBlock(this);
			}
			else
			{
				this.MainConstruct.iBlockTypeStorageSpecific.EntireBlockCatalogue.AddBlock(this);
			}
			// Reflection finds whether a subclass overrides CheckStatus; only such blocks are
			// registered for status checks.
			if (GetType().GetMethod("CheckStatus").DeclaringType != typeof(Block))
			{
				this.MainConstruct.PartStatusRestricted.RegisterCheckableBlock(this);
			}
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			this.MainConstruct.AcbProcessing?.RemoveBlock(this, true);
			if (this is IControlSurface controlSurface)
			{
				this.MainConstruct.iBlockTypeStorage.ControlSurfaceBlocks.Remove(controlSurface);
			}
			this.MainConstruct.iBlockTypeStorage?.EntireBlockCatalogue.RemoveBlock(this);
			if (IsOnSubConstructable)
			{
				this.SubConstruct.iBlockTypeStorageSpecific?.EntireBlockCatalogue.RemoveBlock(this);
			}
			else
			{
				this.MainConstruct.iBlockTypeStorageSpecific?.EntireBlockCatalogue.RemoveBlock(this);
			}
			if (GetType().GetMethod("CheckStatus").DeclaringType != typeof(Block))
			{
				this.MainConstruct.PartStatusRestricted?.UnregisterCheckableBlock(this);
			}
		}
		// Binds the block's auto-synced values to its owner's syncer, keyed by position, with the
		// tag counter starting at 0.
		if (change.InitiatedOrInitiatedInUnrepairedState_OnlyCalledOnce)
		{
			uint tag = 0u;
			global::SeltaVel.Core.Serialisation.Parameters.Prototypes.Help.RegisterAllWithAChangeSync(this, GetConstructableOrSubConstructable().AutoSyncroniserRestricted.GetSyncer(), LocalPosition, ref tag);
		}
		if (change.IsPermanentlyRemovedOrConstructDestroyed)
		{
			uint tag = 0u;
			global::SeltaVel.Core.Serialisation.Parameters.Prototypes.Help.UnregisterAllWithAChangeSync(this, GetConstructableOrSubConstructable().AutoSyncroniserRestricted.GetSyncer(), ref tag);
		}
	}

	/// <summary>
	/// Clears all construct links, replaces ChunkStuff with whatever CleanUp returns, and releases
	/// the block's parameter packages.
	/// </summary>
	public virtual void PrepForDelete()
	{
		MainConstruct = null;
		ParentConstruct = null;
		this.SubConstruct = null;
		ChunkStuff = ChunkStuff?.CleanUp();
		CustomVariables?.Clear();
		SetFinder.GetAllPackages(this)?.CleanUp(this);
	}

	/// <summary>
	/// Overriding this opts the block into status-check registration in BlockStateChanged.
	/// </summary>
	public virtual void CheckStatus(IStatusUpdate updater)
	{
		updater.FlagOkay(this);
	}

	/// <summary>
	/// Runs the matching before-hook, saves or loads every module property's system with both
	/// criteria, and after a load calls AfterLoad, which raises Loaded. A property whose system
	/// cannot be retrieved is logged and skipped.
	/// </summary>
	public void SaveLoad(SuperSaverBytesWithId ss, System.Version blockVersion = null)
	{
		if (ss.Writing)
		{
			BeforeSave();
		}
		else
		{
			BeforeLoad();
		}
		ProtoSystemStub allPackages = SetFinder.GetAllPackages(this);
		foreach (Prop ourModuleProperty in allPackages.OurModuleProperties)
		{
			PrototypeSystem system = ourModuleProperty.GetSystem(this);
			if (system != null)
			{
				if (ss.Writing)
				{
					system.Save(ss, SaveCriteria.Both);
				}
				else
				{
					system.Load(ss, SaveCriteria.Both, blockVersion);
				}
			}
			else
			{
				AdvLogger.LogError($"The system could not be retrieved from the module property object ({ourModuleProperty})");
			}
		}
		if (!ss.Writing)
		{
			AfterLoad(blockVersion);
		}
	}

	protected virtual void BeforeLoad()
	{
	}

	protected virtual void AfterLoad(System.Version blockVersion = null)
	{
		StateChanged(new BlockStateChange(BlockStateChangeType.Loaded));
	}

	protected virtual void BeforeSave()
	{
	}

	public virtual bool ReleaseLocked() => false;

	/// <summary>
	/// Null sorts before any block; otherwise blocks are ordered by grid position.
	/// </summary>
	public int CompareTo(Block other)
	{
		if (this == other)
		{
			return 0;
		}
		if (other == null)
		{
			return 1;
		}
		return LocalPosition.CompareTo(other.LocalPosition);
	}

	/// <summary>
	/// Marks each connection type allowed or refused according to the item's spread permissions,
	/// index by index.
	/// </summary>
	public virtual void TagFeelerConnectRules(IConnectionTypes feeler)
	{
		for (int i = 0; i < feeler.ConnectionTypeCount; i++)
		{
			if (item.Code.GroupConnectionInfo.SpreadToTypePermissions[i])
			{
				feeler.SetConnection(i);
			}
			else
			{
				feeler.SetNoConnection(i);
			}
		}
	}

	/// <summary>
	/// The connection point lies one size jump plus any extra jump along the block's own axis: a
	/// left jump of 1 with no extra gives the cell directly to the left.
	/// </summary>
	public virtual global::SeltaVel.Core.Types.Vector3i LeftConnectionPoint(int i, out int count)
	{
		count = 1;
		return LocalPosition - LocalRight * (item.SizeInfo.LeftJumpToNextBlock + item.Code.GroupConnectionInfo.ExtraLeftDownBackElementJumps.x);
	}

	public virtual global::SeltaVel.Core.Types.Vector3i RightConnectionPoint(int i, out int count)
	{
		count = 1;
		return LocalPosition + LocalRight * (item.SizeInfo.RightJumpToNextBlock + item.Code.GroupConnectionInfo.ExtraRightUpForwardElementJumps.x);
	}

	public virtual global::SeltaVel.Core.Types.Vector3i UpConnectionPoint(int i, out int count)
	{
		count = 1;
		return LocalPosition + LocalUp * (item.SizeInfo.UpJumpToNextBlock + item.Code.GroupConnectionInfo.ExtraRightUpForwardElementJumps.y);
	}

	public virtual global::SeltaVel.Core.Types.Vector3i DownConnectionPoint(int i, out int count)
	{
		count = 1;
		return LocalPosition - LocalUp * (item.SizeInfo.DownJumpToNextBlock + item.Code.GroupConnectionInfo.ExtraLeftDownBackElementJumps.y);
	}

	public virtual global::SeltaVel.Core.Types.Vector3i ForwardConnectionPoint(int i, out int count)
	{
		count = 1;
		return LocalPosition + LocalForward * (item.SizeInfo.ForwardJumpToNextBlock + item.Code.GroupConnectionInfo.ExtraRightUpForwardElementJumps.z);
	}

	public virtual global::SeltaVel.Core.Types.Vector3i BackConnectionPoint(int i, out int count)
	{
		count = 1;
		return LocalPosition - LocalForward * (item.SizeInfo.BackJumpToNextBlock + item.Code.GroupConnectionInfo.ExtraLeftDownBackElementJumps.z);
	}

	/// <summary>
	/// Pushes the AfterEverythingCall before any InitialCall. For each enabled direction it asks
	/// for that direction's connection points; the out count lets an override report several
	/// points. Only alive components of the same block group are queued.
	/// </summary>
	public virtual void SendOutAFeeler<TNode, TFeeler, TConnectedType>(IStack<ICall<TNode, TFeeler, TConnectedType>> stack, TFeeler feeler) where TNode : class, INode where TFeeler : GenericFeeler<TNode> where TConnectedType : ConnectedTypeInfo, new()
	{
		IAllConstructBlock constructableOrSubConstructable = GetConstructableOrSubConstructable();
		feeler.propagatingBlock = this;
		stack.AddToStack(new AfterEverythingCall<TNode, TFeeler, TConnectedType>(feeler));
		if (item.Code.GroupConnectionInfo.SendDirections.Forwards)
		{
			int forwardPointCount = 1;
			for (int i = 0; i < forwardPointCount; i++)
			{
				global::SeltaVel.Core.Types.Vector3i connectionPoint = ForwardConnectionPoint(i, out forwardPointCount);
				BlockComponent<TNode, TFeeler, TConnectedType> connectedComponent = constructableOrSubConstructable.AllBasicsRestricted.GetAliveTypeInItemGroupViaLocalPosition<BlockComponent<TNode, TFeeler, TConnectedType>>(connectionPoint, GetBlockType());
				if (connectedComponent != null)
				{
					stack.AddToStack(new InitialCall<TNode, TFeeler, TConnectedType>(this, connectedComponent, feeler, global::SeltaVel.Core.Types.Vector3i.forward, LocalForward, connectionPoint));
				}
			}
		}
		if (item.Code.GroupConnectionInfo.SendDirections.Back)
		{
			int backPointCount = 1;
			for (int j = 0; j < backPointCount; j++)
			{
				global::SeltaVel.Core.Types.Vector3i connectionPoint = BackConnectionPoint(j, out backPointCount);
				BlockComponent<TNode, TFeeler, TConnectedType> connectedComponent = constructableOrSubConstructable.AllBasicsRestricted.GetAliveTypeInItemGroupViaLocalPosition<BlockComponent<TNode, TFeeler, TConnectedType>>(connectionPoint, GetBlockType());
				if (connectedComponent != null)
				{
					stack.AddToStack(new InitialCall<TNode, TFeeler, TConnectedType>(this, connectedComponent, feeler, global::SeltaVel.Core.Types.Vector3i.back, -LocalForward, connectionPoint));
				}
			}
		}
		if (item.Code.GroupConnectionInfo.SendDirections.Up)
		{
			int upPointCount = 1;
			for (int k = 0; k < upPointCount; k++)
			{
				global::SeltaVel.Core.Types.Vector3i connectionPoint = UpConnectionPoint(k, out upPointCount);
				BlockComponent<TNode, TFeeler, TConnectedType> connectedComponent = constructableOrSubConstructable.AllBasicsRestricted.GetAliveTypeInItemGroupViaLocalPosition<BlockComponent<TNode, TFeeler, TConnectedType>>(connectionPoint, GetBlockType());
				if (connectedComponent != null)
				{
					stack.AddToStack(new InitialCall<TNode, TFeeler, TConnectedType>(this, connectedComponent, feeler, global::SeltaVel.Core.Types.Vector3i.up, LocalUp, connectionPoint));
				}
			}
		}
		if (item.Code.GroupConnectionInfo.SendDirections.Down)
		{
			int downPointCount = 1;
			for (int l = 0; l < downPointCount; l++)
			{
				global::SeltaVel.Core.Types.Vector3i connectionPoint = DownConnectionPoint(l, out downPointCount);
				BlockComponent<TNode, TFeeler, TConnectedType> connectedComponent = constructableOrSubConstructable.AllBasicsRestricted.GetAliveTypeInItemGroupViaLocalPosition<BlockComponent<TNode, TFeeler, TConnectedType>>(connectionPoint, GetBlockType());
				if (connectedComponent != null)
				{
					stack.AddToStack(new InitialCall<TNode, TFeeler, TConnectedType>(this, connectedComponent, feeler, global::SeltaVel.Core.Types.Vector3i.down, -LocalUp, connectionPoint));
				}
			}
		}
		if (item.Code.GroupConnectionInfo.SendDirections.Right)
		{
			int rightPointCount = 1;
			for (int m = 0; m < rightPointCount; m++)
			{
				global::SeltaVel.Core.Types.Vector3i connectionPoint = RightConnectionPoint(m, out rightPointCount);
				BlockComponent<TNode, TFeeler, TConnectedType> connectedComponent = constructableOrSubConstructable.AllBasicsRestricted.GetAliveTypeInItemGroupViaLocalPosition<BlockComponent<TNode, TFeeler, TConnectedType>>(connectionPoint, GetBlockType());
				if (connectedComponent != null)
				{
					stack.AddToStack(new InitialCall<TNode, TFeeler, TConnectedType>(this, connectedComponent, feeler, global::SeltaVel.Core.Types.Vector3i.right, LocalRight, connectionPoint));
				}
			}
		}
		if (!item.Code.GroupConnectionInfo.SendDirections.Left)
		{
			return;
		}
		int leftPointCount = 1;
		for (int n = 0; n < leftPointCount; n++)
		{
			global::SeltaVel.Core.Types.Vector3i connectionPoint = LeftConnectionPoint(n, out leftPointCount);
			BlockComponent<TNode, TFeeler, TConnectedType> connectedComponent = constructableOrSubConstructable.AllBasicsRestricted.GetAliveTypeInItemGroupViaLocalPosition<BlockComponent<TNode, TFeeler, TConnectedType>>(connectionPoint, GetBlockType());
			if (connectedComponent != null)
			{
				stack.AddToStack(new InitialCall<TNode, TFeeler, TConnectedType>(this, connectedComponent, feeler, global::SeltaVel.Core.Types.Vector3i.left, -LocalRight, connectionPoint));
			}
		}
	}

	[Obsolete("Multiplayer sync now performed automatically on block data packets", true)]
	public virtual void StuffChangedSyncIt()
	{
	}

	/// <summary>
	/// Carries a block and its damage description from the damage thread to the main thread.
	/// </summary>
	public class KillBlockCallback : CallbackWithObject<Block, IDamageDescription>
	{
		public KillBlockCallback(Block obj)
			: base(obj)
		{
		}

		protected override void ApplyTo(Block obj, IDamageDescription toApply)
		{
			obj.MainThreadHealthIsZeroSoKill(toApply);
		}
	}

	/// <summary>
	/// Captures the reward target, force, position, material and enemy health when created; Execute
	/// pays it out, and does nothing when there is no reward target.
	/// </summary>
	public class PickUp
	{
		public Force Force;

		public float Material;

		private readonly float _healthOfEnemy;

		public SeltaVel.Ftd.DamageLogging.IDamageLogger Reward;

		public Vector3d UniversalPosition;

		public PickUp(SeltaVel.Ftd.DamageLogging.IDamageLogger reward, Force force, Vector3d universalPosition, float material, float healthOfEnemy)
		{
			this.Reward = reward;
			this.Force = force;
			this.UniversalPosition = universalPosition;
			this.Material = material;
			this._healthOfEnemy = healthOfEnemy;
		}

		public void Execute()
		{
			Reward?.GiveResource(Material, _healthOfEnemy, Force, UniversalPosition);
		}
	}
}
