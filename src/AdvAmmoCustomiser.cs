/*
 * Models an ammo-customiser block that carries up to four shell-module choices, each held in a
 * parameter stub with a module type and two tuning values, P1 and P2. The module getters turn a
 * stub's type into a ShellModule from the shared dictionary and fall back to the propellant casing
 * when the lookup fails. ComponentStart renders the block and then registers change handlers. When
 * a type changes, its stub's P1 and P2 are reset to the new module's defaults, the mesh is rebuilt
 * and the ammo node set is relinked. During feeler flow-down the block's ModuleCapacity is checked
 * against the shell module cap and then added to the feeler's running total.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Core.Widgets;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;

public class AdvAmmoCustomiser : AdvAmmoComponent
{
	/// <summary>
	/// Each stub holds a module Type plus P1 and P2; the four stubs are built with the constructor
	/// arguments 2u to 5u.
	/// </summary>
	public ShellModuleParamStub FirstModuleParams { get; } = new ShellModuleParamStub(2u);

	public ShellModuleParamStub SecondModuleParams { get; } = new ShellModuleParamStub(3u);

	public ShellModuleParamStub ThirdModuleParams { get; } = new ShellModuleParamStub(4u);

	public ShellModuleParamStub FourthModuleParams { get; } = new ShellModuleParamStub(5u);

	/// <summary>
	/// Set from the item's code variables in ItemSet, with a default of 2. RenderModules draws only
	/// for 1, 2 or 4, so any other value leaves the mesh unchanged.
	/// </summary>
	public int ModuleCapacity = 2;

	/// <summary>
	/// Loaded once by the static constructor; every Get call passes English fallback text along
	/// with its key.
	/// </summary>
	public static ILocFile _locFile;

	protected override int ConnectionType => 0;

	static AdvAmmoCustomiser()
	{
		_locFile = Loc.GetFile("APS_Customiser");
	}

	public ShellModule FirstModule
	{
		get
		{
			// The stub's stored type is cast to ShellModuleType. If the dictionary has no module
			// for it, the propellant casing is returned instead of null, and the other three
			// getters do the same.
			ShellModule module = ShellModuleDictionary.Instance.GetModule((ShellModuleType)FirstModuleParams.Type);
			if (module == null)
			{
				module = ShellModuleDictionary.Instance.GetModule(ShellModuleType.PropellantCasing);
			}
			return module;
		}
	}

	public ShellModule SecondModule
	{
		get
		{
			ShellModule module = ShellModuleDictionary.Instance.GetModule((ShellModuleType)SecondModuleParams.Type);
			if (module == null)
			{
				module = ShellModuleDictionary.Instance.GetModule(ShellModuleType.PropellantCasing);
			}
			return module;
		}
	}

	public ShellModule ThirdModule
	{
		get
		{
			ShellModule module = ShellModuleDictionary.Instance.GetModule((ShellModuleType)ThirdModuleParams.Type);
			if (module == null)
			{
				module = ShellModuleDictionary.Instance.GetModule(ShellModuleType.PropellantCasing);
			}
			return module;
		}
	}

	public ShellModule FourthModule
	{
		get
		{
			ShellModule module = ShellModuleDictionary.Instance.GetModule((ShellModuleType)FourthModuleParams.Type);
			if (module == null)
			{
				module = ShellModuleDictionary.Instance.GetModule(ShellModuleType.PropellantCasing);
			}
			return module;
		}
	}

	public override void ItemSet()
	{
		base.ItemSet();
		// Runs after base.ItemSet(), so the item's code variables are already available; a missing
		// "ModuleCapacity" entry gives 2.
		ModuleCapacity = item.Code.Variables.GetInt("ModuleCapacity", 2);
	}

	public override void ComponentStart()
	{
		// The chunk first gets an empty mesh; RenderModules replaces it only when the capacity
		// matches one of its layouts.
		ChunkStuff.SetMesh(new SafeMeshEmpty(), false);
		RenderModules();
		// The handlers are registered after the first render, so only type changes made from here
		// on reset parameters and trigger a re-render.
		FirstModuleParams.Type.SetChangeAction(ChangeFirstModule);
		SecondModuleParams.Type.SetChangeAction(ChangeSecondModule);
		ThirdModuleParams.Type.SetChangeAction(ChangeThirdModule);
		FourthModuleParams.Type.SetChangeAction(ChangeFourthModule);
	}

	/// <summary>
	/// Each handler ignores oldType and the call type and passes only the newly selected module to
	/// ChangeModule.
	/// </summary>
	private void ChangeFirstModule(ShellModuleType newType, ShellModuleType oldType, ChangeFunctionCallType type)
	{
		ShellModule module = ShellModuleDictionary.Instance.GetModule(newType);
		ChangeModule(FirstModuleParams, module);
	}

	private void ChangeSecondModule(ShellModuleType newType, ShellModuleType oldType, ChangeFunctionCallType type)
	{
		ShellModule module = ShellModuleDictionary.Instance.GetModule(newType);
		ChangeModule(SecondModuleParams, module);
	}

	private void ChangeThirdModule(ShellModuleType newType, ShellModuleType oldType, ChangeFunctionCallType type)
	{
		ShellModule module = ShellModuleDictionary.Instance.GetModule(newType);
		ChangeModule(ThirdModuleParams, module);
	}

	private void ChangeFourthModule(ShellModuleType newType, ShellModuleType oldType, ChangeFunctionCallType type)
	{
		ShellModule module = ShellModuleDictionary.Instance.GetModule(newType);
		ChangeModule(FourthModuleParams, module);
	}

	/// <summary>
	/// defaultModule is the newly selected module. Copying its default P1 and P2 stops the previous
	/// module's tuning values from carrying over. The relink only runs when the block is attached
	/// to a node.
	/// </summary>
	private void ChangeModule(ShellModuleParamStub stub, ShellModule defaultModule)
	{
		stub.P1.Us = defaultModule.DefaultParameters.P1;
		stub.P2.Us = defaultModule.DefaultParameters.P2;
		RenderModules();
		if (Node != null)
		{
			base.MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<AdvAmmoNodeSet>().ManualTriggerRelink();
		}
	}

	public void RenderModules()
	{
		// Module meshes are spaced 0.25 apart along z and centred on the block. Capacity 1 puts
		// one module at 0, capacity 2 uses -0.25 and 0.25, and capacity 4 uses -0.375, -0.125,
		// 0.125 and 0.375.
		SafeMeshChunk safeMeshChunk = new SafeMeshChunk();
		Vector3 moduleScale = new Vector3(1f, 1f, 1f);
		if (ModuleCapacity == 2)
		{
			List<CombinerInstance> meshParts = new List<CombinerInstance>(3);
			// Under unit testing the list stays empty, yet Combine and SetMesh still run, so the
			// chunk ends up with an empty combined mesh.
			if (!Get.IsUnitTesting)
			{
				// The block's own mesh comes first and is the only part tinted with GetColor();
				// module meshes are added without a colour.
				meshParts.Add(new CombinerInstance(item.GetSafeMesh(), Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one), GetColor()));
				meshParts.Add(new CombinerInstance(FirstModule.MeshLoader.Get(), Matrix4x4.TRS(new Vector3(0f, 0f, -0.25f), Quaternion.identity, moduleScale)));
				meshParts.Add(new CombinerInstance(SecondModule.MeshLoader.Get(), Matrix4x4.TRS(new Vector3(0f, 0f, 0.25f), Quaternion.identity, moduleScale)));
			}
			MeshCombiner.Combine(safeMeshChunk, meshParts);
			ChunkStuff.SetMesh(safeMeshChunk, true);
		}
		if (ModuleCapacity == 1)
		{
			List<CombinerInstance> meshParts = new List<CombinerInstance>(2);
			if (!Get.IsUnitTesting)
			{
				meshParts.Add(new CombinerInstance(item.GetSafeMesh(), Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one), GetColor()));
				meshParts.Add(new CombinerInstance(FirstModule.MeshLoader.Get(), Matrix4x4.TRS(new Vector3(0f, 0f, 0f), Quaternion.identity, moduleScale)));
			}
			MeshCombiner.Combine(safeMeshChunk, meshParts);
			ChunkStuff.SetMesh(safeMeshChunk, true);
		}
		if (ModuleCapacity == 4)
		{
			List<CombinerInstance> meshParts = new List<CombinerInstance>(5);
			if (!Get.IsUnitTesting)
			{
				meshParts.Add(new CombinerInstance(item.GetSafeMesh(), Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one), GetColor()));
				meshParts.Add(new CombinerInstance(FirstModule.MeshLoader.Get(), Matrix4x4.TRS(new Vector3(0f, 0f, -0.375f), Quaternion.identity, moduleScale)));
				meshParts.Add(new CombinerInstance(SecondModule.MeshLoader.Get(), Matrix4x4.TRS(new Vector3(0f, 0f, -0.125f), Quaternion.identity, moduleScale)));
				meshParts.Add(new CombinerInstance(ThirdModule.MeshLoader.Get(), Matrix4x4.TRS(new Vector3(0f, 0f, 0.125f), Quaternion.identity, moduleScale)));
				meshParts.Add(new CombinerInstance(FourthModule.MeshLoader.Get(), Matrix4x4.TRS(new Vector3(0f, 0f, 0.375f), Quaternion.identity, moduleScale)));
			}
			MeshCombiner.Combine(safeMeshChunk, meshParts);
			ChunkStuff.SetMesh(safeMeshChunk, true);
		}
	}

	public override void PrepForDelete()
	{
		// The chunk's mesh is destroyed before the base class runs its own delete preparation.
		ChunkStuff.Destroy();
		base.PrepForDelete();
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.None, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "APS ammo customiser"), _locFile.Get("SpecialDescription", "Extends the number of shell modules available to the ammo customiser")));
		// The node's tip and the adjust hint are added only once the block is linked up.
		if (LinkedUp)
		{
			Node.AppendTip(tip);
			tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToAdjust", "Press <<Q>> to adjust the shell module selection"));
		}
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_AnotherAmmoCustomiser", "Connect directly to an ammo controller or another ammo customiser.");
	}

	public override void Secondary(Transform T)
	{
		if (Node != null)
		{
			// Opens the customisation GUI for the node's governing block; with no node this does
			// nothing.
			AdvAmmoCustomisationGui.Instance.ActivateGui(Node.GoverningBlock, GuiActivateType.Stack);
		}
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_NumberOfAmmoModules", "Number of ammo modules"), ModuleCapacity);
	}

	/// <summary>
	/// Only the first two module types are set, from x and y; z and w are not read.
	/// </summary>
	public override void SetParameters1(Vector4 parameters)
	{
		FirstModuleParams.Type.Us = (ShellModuleType)parameters.x;
		SecondModuleParams.Type.Us = (ShellModuleType)parameters.y;
	}

	/// <summary>
	/// Unpacks P1 and P2 for the first two modules as x, y, z, w in that order.
	/// </summary>
	public override void SetParameters2(Vector4 p)
	{
		FirstModuleParams.P1.Us = p.x;
		FirstModuleParams.P2.Us = p.y;
		SecondModuleParams.P1.Us = p.z;
		SecondModuleParams.P2.Us = p.w;
	}

	protected override bool CheckAccessToFeeler(AdvAmmoFeeler feeler)
	{
		if (!base.CheckAccessToFeeler(feeler))
		{
			return false;
		}
		// The base check must pass first; then the combined total must fit the cap. For example, a
		// feeler already holding 2 plus this block's 4 gives 6, which must be ≤
		// ShellModuleCountCap.
		return feeler.ModuleCapacity + ModuleCapacity <= AdvCannonConstants.ShellModuleCountCap;
	}

	public override void FeelerFlowDown(AdvAmmoFeeler feeler)
	{
		// Adds this block's capacity to the feeler's running total and registers the block with
		// the node's custom shell model.
		feeler.ModuleCapacity += ModuleCapacity;
		Node.CustomShellModel.AddCustomiser(this);
	}
}
