/*
 * A shell rack model. It holds shells, with a settable count and a capacity, plus physical
 * containers, intakes, ejectors and a loaded shell. It moves shells down the rack, takes shells in
 * and loads them, and tracks a diameter and a next-load time.
 */
using System.Collections.Generic;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;

public interface IShellRackModel
{
	ShellModel LoadedShell { get; set; }

	string GetStateString();

	void ClearLoadedShell(bool registerTheDeletion);

	void MoveShellsDownRack();

	/// <summary>
	/// popIt chooses whether the returned shell is removed, whereas PeekNextShell takes no flag.
	/// </summary>
	ShellModel GetNextShell(bool popIt);

	ShellModel PeekNextShell();

	void ClearPhysicalContainers();

	int ShellCount { get; set; }

	int ShellCapacity { get; }

	int ContainerCount { get; }

	float LengthCapacity { get; }

	float LoadingTimeFactor { get; }

	float LengthLoadingTimeFactor { get; }

	float MaxRpm(ShellModel shell, bool checkIntakes = false);

	void AddPhysicalContainer(ShellRackPhysicalContainer container);

	/// <summary>
	/// Intake reports an AmmoIntakeErrorCode, whereas LoadShellIfPossible reports only a bool.
	/// </summary>
	AmmoIntakeErrorCode TakeShellIfPossible(ShellModel shell);

	bool LoadShellIfPossible();

	void ClearShells();

	List<AdvAmmoEjector> Ejectors { get; }

	List<AdvCannonAmmoIntake> Intakes { get; }

	List<ShellRackPhysicalContainer> Containers { get; }

	bool IsFiringPiece { get; }

	bool IsFull { get; }

	bool IsReadyToTakeShell();

	void SetDiameter(float diameter);

	float Diameter { get; }

	void RecheckShellCount();

	GameTimeUntil NextLoadTime { get; }

	bool ReadyToLoad { get; }

	ShellRackData Data { get; }

	float TotalShellMaterialCost();

	/// <summary>
	/// reloadType takes the value ReloadType.UseRefined and resourceStores takes null when the
	/// arguments are left out.
	/// </summary>
	bool LoadSavedShells(AdvCannonFiringPiece firingPiece, ReloadType reloadType = ReloadType.UseRefined, ResourceStoreCollection resourceStores = null);
}
