/*
 * Build as seen by input: mode checks, toggles and key handlers that return a bool, movement,
 * orientation and item selection keys, stepping between constructs, and construct getters.
 */
using SeltaVel.Core.Help;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_cInput_cBuild
	{
		void ToggleDetectionView();

		bool IsActive();

		bool IsInactive();

		bool IsActiveInventory();

		bool Toggle();

		bool ToggleInventory();

		bool SwapBlock();

		bool LockRotation();

		bool ShrinkBlocks();

		bool ToggleView();

		bool PlaceMirror();

		void PlaceMirrorCentral();

		bool RequestFill();

		/// <summary>
		/// TabHeld and ShiftHeld take the current held state and still return a bool to the caller.
		/// </summary>
		bool TabHeld(bool b);

		bool ShiftHeld(bool b);

		void ToggleFreeze();

		void PreviousC();

		void NextC();

		/// <summary>
		/// upDownAxis is passed as an int, apart from the Vector3 direction.
		/// </summary>
		void MovementKeyPressed(int upDownAxis, UnityEngine.Vector3 directionVector);

		void OrientationKeyPressed(UnityEngine.Vector3 directionVector);

		void ItemSelectionKeyPressed(int i);

		void ForceDisplayToggle();

		MainConstruct GetCC();

		AllConstruct GetC();

		void SendItemMouseInfoToHud();
	}
}
