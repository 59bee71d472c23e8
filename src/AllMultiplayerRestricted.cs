/*
 * Declares the block-sync requests a multiplayer module offers to restricted callers.
 * RPCRequest_SyncroniseBlock is overloaded on many fixed argument shapes; each starts with the
 * Block and is followed by bool, int, float, Quaternion, NetworkViewID, string or byte[] values.
 * Overload resolution picks the shape at compile time from the static types of the arguments.
 * Separately named requests cover renaming and destroying a block, and Linked exposes one flag.
 */
using SeltaVel.Modding;
using UnityEngine;

public interface AllMultiplayerRestricted : IRestrictedModuleInterface
{
	/// <summary>
	/// Takes only the Block. It has the same parameter list as
	/// RPCRequest_DestroyBlockAndRemoveFromBlueprint, so only the method name tells the two apart.
	/// </summary>
	void RPCRequest_SyncroniseBlock(Block b);

	void RPCRequest_SyncroniseBlock(Block b, bool b1);

	void RPCRequest_SyncroniseBlock(Block b, float f1);

	/// <summary>
	/// An int argument binds here exactly, and a float argument cannot narrow to int. So (b, 5)
	/// picks this overload and (b, 5f) picks the single-float one.
	/// </summary>
	void RPCRequest_SyncroniseBlock(Block b, int i1);

	void RPCRequest_SyncroniseBlock(Block b, float f1, float f2);

	void RPCRequest_SyncroniseBlock(Block b, int i1, int i2, int i3, int i4, int i5, int i6);

	void RPCRequest_SyncroniseBlock(Block b, int i1, int i2, int i3, float f1, float f2, float f3, float f4);

	void RPCRequest_SyncroniseBlock(Block b, bool b1, bool b2, int i1, float f1, float f2, float f3, float f4, float f5, float f6);

	void RPCRequest_SyncroniseBlock(Block b, bool b1, int i1, int i2, int i3, float f1);

	/// <summary>
	/// Adding a (Block, float, int) overload beside this one would make a call like (b, 1, 1)
	/// ambiguous, because each candidate would need one int-to-float conversion.
	/// </summary>
	void RPCRequest_SyncroniseBlock(Block b, int i1, float f1);

	void RPCRequest_SyncroniseBlock(Block b, float f1, float f2, float f3, float f4);

	/// <summary>
	/// For (b, 1, 2f, 3f, 4f) this overload wins over the four-float one, because the first
	/// argument matches int exactly instead of needing an int-to-float conversion.
	/// </summary>
	void RPCRequest_SyncroniseBlock(Block b, int i1, float f1, float f2, float f3);

	void RPCRequest_SyncroniseBlock(Block b, int i1, float f1, float f2, float f3, float f4, float f5, float f6);

	void RPCRequest_SyncroniseBlock(Block b, NetworkViewID NVID, int i1, int i2, int i3);

	void RPCRequest_SyncroniseBlock(Block b, int i1, float f1, float f2, float f3, float f4, float f5);

	/// <summary>
	/// Named apart from the (Block, string) sync overload, which has the same parameter types, so
	/// only the name selects the rename request.
	/// </summary>
	void RPCRequest_SyncroniseBlockName(Block B, string BlockName);

	void RPCRequest_SyncroniseBlock(Block b, string text);

	void RPCRequest_SyncroniseBlock(Block b, int i1, NetworkViewID NVID);

	void RPCRequest_SyncroniseBlock(Block b, NetworkViewID NVID);

	void RPCRequest_SyncroniseBlock(Block b, bool b1, NetworkViewID NVID);

	void RPCRequest_SyncroniseBlock(Block b, float f1, float f2, float f3, float f4, float f5, float f6);

	void RPCRequest_SyncroniseBlock(Block b, float f1, float f2, float f3, float f4, float f5, float f6, float f7);

	void RPCRequest_SyncroniseBlock(Block b, float f1, float f2, float f3, float f4, float f5, float f6, float f7, float f8);

	void RPCRequest_SyncroniseBlock(Block b, bool b1, float f1, float f2, float f3, float f4, float f5, float f6, float f7);

	void RPCRequest_SyncroniseBlock(Block b, bool b1, float f1, float f2, float f3, float f4, float f5, float f6, float f7, float f8);

	void RPCRequest_SyncroniseBlock(Block b, bool b1, int i1, float f1, float f2, float f3, float f4, float f5, float f6);

	void RPCRequest_SyncroniseBlock(Block b, bool b1, int i1, float f1, float f2, float f3, float f4, float f5);

	void RPCRequest_SyncroniseBlock(Block b, bool b1, int i1, float f1, float f2, float f3, float f4, float f5, float f6, float f7, float f8);

	void RPCRequest_SyncroniseBlock(Block b, int i1, int i2, float f1, float f2, float f3, float f4);

	void RPCRequest_SyncroniseBlock(Block b, float f1, float f2, float f3, float f4, float f5);

	void RPCRequest_SyncroniseBlock(Block b, int i1, float f1, float f2, float f3, float f4);

	void RPCRequest_SyncroniseBlock(Block b, bool b1, int i1, float f1, float f2, float f3, float f4);

	void RPCRequest_SyncroniseBlock(Block b, int i1, int i2, int i3, float f1);

	void RPCRequest_SyncroniseBlock(Block b, int i1, int i2, int i3, int i4);

	void RPCRequest_SyncroniseBlock(Block b, bool b1, bool b2, bool b3, bool b4, bool b5, bool b6, float f1, float f2, float f3, float f4, float f5, float f6);

	void RPCRequest_SyncroniseBlock(Block b, float f1, float f2, float f3, float f4, float f5, float f6, float f7, float f8, float f9, float f10, float f11, float f12, float f13);

	void RPCRequest_SyncroniseBlock(Block b, bool b1, int i1);

	void RPCRequest_SyncroniseBlock(Block b, bool b1, bool b2, bool b3, bool b4);

	void RPCRequest_SyncroniseBlock(Block b, bool b1, bool b2, bool b3, int i1, float f1, float f2, float f3, float f4, float f5, float f6, float f7, float f8);

	void RPCRequest_SyncroniseBlock(Block b, int i1, int i2, int i3, int i4, Quaternion v41, Quaternion v42, Quaternion v43, Quaternion v44, Quaternion v45, float f1);

	void RPCRequest_SyncroniseBlock(Block b, byte[] bytes);

	void RPCRequest_SyncroniseBlock(Block b, bool b1, bool b2, bool b3, float f1, float f2, float f3);

	void RPCRequest_DestroyBlockAndRemoveFromBlueprint(Block b);

	bool Linked { get; }
}
