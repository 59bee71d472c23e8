/*
 * Declares the query side of a construct's block grid. It covers conversions between global and
 * local space, the bounds of used space and their per-axis limits, and lookups of blocks and
 * sub-constructs by local position. It also covers counts and volumes of alive and dead blocks,
 * with or without sub-constructs, and resource cost queries. Adding blocks is declared on
 * IAllBasics, which extends this interface.
 */
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Geometry;
using SeltaVel.Modding;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Ftd.Rz.Blueprints;

public interface IAllBasicsRestricted : IRestrictedModuleInterface
{
	float GetFractionAliveBlocksIncludingSubConstructables();

	Vector3i GlobalToLocalRounded(Vector3 v);

	Vector3 LocalToGlobal(Vector3 v);

	Vector3i GetMin();

	Vector3i GetMax();

	Vector3i GetSize();

	/// <summary>
	/// Paired with RemoveFromBounds. Both accept either a local position or a Block, so bounds can
	/// be updated when only a position is at hand.
	/// </summary>
	void AddToBounds(Vector3i LP);

	void AddToBounds(Block B);

	void RemoveFromBounds(Vector3i LP);

	void RemoveFromBounds(Block B);

	bool InBoundsGlobal(Vector3 globalPosition);

	bool InBoundsGlobalMargin(Vector3 globalPosition, int margin);

	Vector3 GetCentreOfUsedSpace();

	Vector3i MakeInBounds(Vector3i v);

	int sx { get; }

	int sy { get; }

	int sz { get; }

	bool InBounds(Vector3i AP, int margin);

	bool InBounds(int x, int y, int z);

	bool InBounds(Vector3i AP);

	int ArrayVolume();

	Vector3 GetSizeOfUsedSpace();

	BoundingBox GetBoundingBox();

	float GetActualLength();

	float GetActualWidth();

	float GetActualHeight();

	float GetActualMaxDimension();

	int minx_ { get; }

	int maxx_ { get; }

	int miny_ { get; }

	int maxy_ { get; }

	int minz_ { get; }

	int maxz_ { get; }

	float VolumeOfFullAliveBlocksUsed { get; }

	float VolumeAliveUsed { get; }

	bool Helper_ClearLineOfSightOutOfVehicle(Vector3i arrayPosition, Vector3i localForward, bool isVisible = false, bool isIR = false, bool isRadar = false, bool isSonar = false, bool isExhaust = false);

	Block GetAliveBlockInItemGroupViaLocalPosition(Vector3i AP, int i);

	/// <summary>
	/// The class constraint allows T to be an interface or class type and allows a null result;
	/// struct types are rejected at compile time.
	/// </summary>
	T GetAliveTypeInItemGroupViaLocalPosition<T>(Vector3i AP, int i) where T : class;

	Block GetBlockViaLocalPosition(Vector3i AP);

	/// <summary>
	/// These list methods fill a list the caller supplies instead of returning a new one, so the
	/// caller owns the list and can reuse it.
	/// </summary>
	void GetAllConstructsBelowUsAndIncludingUs(List<AllConstruct> listToPopulate);

	void GetSubConstructsBelowUs(List<SubConstruct> listToPopulate);

	void GetSubConstructsBelowUsAndIncludingUs(List<SubConstruct> listToPopulate);

	T GetTypeViaLocalPosition<T>(Vector3i AP) where T : class;

	Block GetAliveBlockViaLocalPosition(Vector3i AP);

	Block GetAliveBlockViaLocalPosition(int x, int y, int z);

	List<SubConstruct> SubConstructList { get; }

	List<SubConstruct> AllSubconstructsBelowUs { get; }

	Block GetBlockViaLocalPosition(int x, int y, int z);

	bool IsLocalPositionEmptyOrDeadOrIgnoringCollisions(Vector3i AP);

	SubConstruct GetSubConstructableViaLocalPosition(Vector3i AP);

	bool IsLocalPositionFreeToBuildIn(Vector3i AP);

	BlockList AliveAndDead { get; }

	BlockList Dead { get; }

	/// <summary>
	/// Callers that omit the optional arguments get allowNull false and maxDistance 100f.
	/// </summary>
	Block GetClosestBlockToGlobalPoint(Vector3 globalPosition, bool allowNull = false, float maxDistance = 100f);

	bool IsLocalPositionEmptyOrDead(Vector3i AP);

	bool IsLocalPositionEmptyOrDead(int x, int y, int z);

	/// <summary>
	/// A get-only indexer by x, y and z, so it reads blocks but cannot set them.
	/// </summary>
	Block this[int x, int y, int z] { get; }

	BlockStorageDictionary3D<Block> ElementStorage { get; }

	int GetNumberAliveBlocks();

	int GetNumberDeadBlocks();

	int GetNumberBlocks();

	bool IsDamaged();

	float GetFractionAliveBlocks();

	int GetNumberDeadBlocksIncludingSubConstructables();

	int GetNumberAliveBlocksIncludingSubConstructables();

	int GetNumberBlocksIncludingSubConstructables();

	float GetVolumeOfAloveBlocksIncludingSubConstructable();

	int GetVolumeOfFullAliveBlocksUsedIncludingSubConstructable();

	void BlockKilledButMaintainedInDesign(Block B);

	/// <summary>
	/// Takes an explicit destroyBlock flag, unlike BlockKilledButMaintainedInDesign, which takes
	/// only the block.
	/// </summary>
	void PermanentlyRemoveBlock(Block b, bool destroyBlock);

	/// <summary>
	/// Both cost queries take a ValueQueryType. GetResourceCost returns a ResourcePacket, while
	/// CalculateCost returns a PlatformResourceCost of float.
	/// </summary>
	ResourcePacket GetResourceCost(ValueQueryType queryType);

	PlatformResourceCost<float> CalculateCost(ValueQueryType queryType);

	void SubconstructRemoved(SubConstruct subConstruct);
}
