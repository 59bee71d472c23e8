/*
 * Governing block of a control surface. Control input and responses produce a target in -1..1,
 * which a linear lerp approaches over a time that grows with attached weight. Each response step
 * applies a force along GameWorldUp, scaled by forward speed, flap deflection and the node's
 * summed force-per-speed, at the node's weighted centre. It owns the combined mesh that components
 * fill during a feeler pass, finishes it in AfterSendingOutFeelers, and turns it around the axis
 * offset in each late update. StateChanged registers the block with the node set, the store and
 * the scheduler, and unregisters it again; Secondary opens the response editor.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Common.Forces;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Returns.Colors;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Core.Widgets;
using SeltaVel.Core.Widgets.Lerping;
using SeltaVel.Ftd.Constructs.Modules.All.Decorations;
using SeltaVel.Ftd.Constructs.Modules.Main;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using System;
using UnityEngine;

public class ControlSurfacePivot : BlockWithControlAndGovernedVariable, IGoverningBlock<ControlSurfaceNode>, IGoverningBlock, IBlock, IAlive, IFlagState, IBlockWithNode<ControlSurfaceNode>
{
	public static ILocFile _locFile;

	public ControlSurfaceData Data { get; set; } = new ControlSurfaceData(974u);


	public new ControlSurfaceNode Node { get; set; }

	public INode NodeInterface => Node;

	public IMeshMaker FullControlSurfaceMesh { get; private set; }

	private MeshInfo _meshInfo;

	private ITicker _controlSurfaceColorTicker = new Ticker_RealTime(1f);

	private readonly ILerpController _lerpController = new LinearLerpController(1f);

	public float ForcePerSpeed { get; private set; } = 0.4f;


	private float _lerpBaseCoef = 0f;

	private float _TimeToAddForAnAdditionalBlock = 0.05f;

	private float _NbBlocksBeforeWeightSlowDown = 25f;

	private ICarriedObjectReference _pivot;

	/// <summary>
	/// Starts outside the -1..1 lerp range, so the first non-zero deflection always computes the
	/// force multiplier.
	/// </summary>
	private float _angle = -1000f;

	private float _forceMultiplier = 0f;

	private const float FORCE_MULTIPLIER_COEF = 40f;

	static ControlSurfacePivot()
	{
		_locFile = Loc.GetFile("ControlSurface_Pivot");
	}

	public override void ItemSet()
	{
		base.ItemSet();
		// Scaled by occupied cells, as in the component blocks, so the node total sums per-cell
		// values.
		ForcePerSpeed = item.Code.Variables.GetFloat("ForcePerSpeed", ForcePerSpeed) * (float)item.SizeInfo.ArrayPositionsUsed;
		_TimeToAddForAnAdditionalBlock = item.Code.Variables.GetFloat("TimeToAddForAnAdditionalBlock", _TimeToAddForAnAdditionalBlock);
		_NbBlocksBeforeWeightSlowDown = item.Code.Variables.GetFloat("NbBlocksBeforeWeightSlowDown", _NbBlocksBeforeWeightSlowDown);
		// Extra lerp seconds per unit of weight. Example: 0.05 s per block and a weight of 10 give
		// 0.005.
		_lerpBaseCoef = _TimeToAddForAnAdditionalBlock / (float)item.Weight;
	}

	public override void BlockStart()
	{
		base.BlockStart();
		_meshInfo = new MeshInfo(item.MaterialReference.Reference, MainConstruct.ChunkControlsRestricted)
		{
			Mesh = ChunkStuff.Mesh,
			Color = new ColorReturnBlock(this),
			TimeOutDelay = 1.1f,
			ObjToRender = this
		};
		// Carried object whose position and visibility the two change actions below keep in step
		// with Data.
		_pivot = CarryThisWithUs(0, LevelOfDetail.Maximum);
		Data.AxisOffset.SetChangeAction(delegate(float current, float old, ChangeFunctionCallType type)
		{
			_pivot.SetLocalPosition(new Vector3(0f, 0f, current));
		}, true, false);
		Data.ShowPivot.SetChangeAction(delegate(bool current, bool old, ChangeFunctionCallType type)
		{
			_pivot.SetActive(current);
		}, true, false);
		// The mesh maker is only created in game; otherwise FullControlSurfaceMesh stays null,
		// which is why the later uses check for null.
		if (Get.IsInGame)
		{
			InGameInit();
		}
	}

	private void InGameInit()
	{
		FullControlSurfaceMesh = CreateMeshMakerWithOurMaterial(LevelOfDetail.Minimum);
		FullControlSurfaceMesh.MeshTransform.name = "Control Surface";
	}

	public override bool BlocksPropulsion(Block B)
	{
		return Vector3i.Collinear(LocalUp, B.LocalForward);
	}

	public void AfterSendingOutFeelers()
	{
		if (FullControlSurfaceMesh != null)
		{
			// The pivot's own mesh sits at zero offset because the combined mesh is built in the
			// pivot's frame.
			_meshInfo.SetAdjPosAndRotToZero();
			FullControlSurfaceMesh.Add(_meshInfo);
			FullControlSurfaceMesh.RemoveOld();
			FullControlSurfaceMesh.UpdateIfNeeded();
		}
		// 0.15 s base, plus time for the weight beyond NbBlocksBeforeWeightSlowDown copies of this
		// block. Example: weight 10, threshold 25 and a coefficient of 0.005 with a total of 300
		// give 0.15 + 0.005*50 = 0.4 s.
		_lerpController.LerpTime = 0.15f + _lerpBaseCoef * Mathf.Max(Node.TotalWeight - _NbBlocksBeforeWeightSlowDown * (float)item.Weight, 0f);
	}

	protected override void RunControl(StimulusDirection stimDirection)
	{
		if (stimDirection == StimulusDirection.Down)
		{
			// Down requests -1 and Up requests +1 on the responder's instant request.
			Responder.InstantRequest.AddRequest(-1f, PropulsionRequestType.ControlSurface);
		}
		else if (stimDirection == StimulusDirection.Up)
		{
			Responder.InstantRequest.AddRequest(1f, PropulsionRequestType.ControlSurface);
		}
	}

	protected override void AssessResponse(ISectorTimeStep dt, float f)
	{
		// Clamped so the lerp target never leaves -1..1.
		_lerpController.AimFor(Mathf.Clamp(f, -1f, 1f));
		RunControlSurface(dt);
	}

	private void RunControlSurface(ISectorTimeStep dt)
	{
		_lerpController.Update(dt.DeltaTime);
		float current = _lerpController.Current;
		// A deflection within 0.0001 of zero applies no force at all.
		if (!(Mathf.Abs(current) <= 0.0001f))
		{
			if (current != _angle)
			{
				// sin(current*90°)*40, recomputed only when the deflection changes. A deflection
				// of 1 gives 40; 0.5 gives about 28.3.
				_forceMultiplier = Mathf.Sin((float)Math.PI / 180f * (2f * current * 45f)) * FORCE_MULTIPLIER_COEF;
				_angle = current;
			}
			// Signed velocity along GameWorldForwards, so moving backwards reverses the force.
			float forwardSpeed = ((IAllConstructBlock)base.MainConstruct).PartPhysicsRestricted.iVelocities.VelocityInParticularDirection(GameWorldForwards);
			// The force point is the node's weighted local centre, converted to global space.
			base.MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire().Initialise(GameWorldUp * forwardSpeed * _forceMultiplier * base.MainConstruct.PlatformPhysicsRestricted.AltitudeThrustModifier * Node.ForcePerSpeed, GetConstructableOrSubConstructable().SafeLocalToGlobal(Node.LocalPositionToApplyForceTo), enumForceType.SimpleThruster));
		}
	}

	private void LateVisualise()
	{
		// The flap turns by -current*45° about local x, so full deflection is 45°.
		Quaternion flapRotation = QuaternionSafe.AngleAxis((0f - _lerpController.Current) * 45f, Vector3.right);
		// Turns the origin around a point at the axis offset along z, so the flap swings about
		// that offset axis.
		Vector3 localPosition = Angles.RotatePointAroundPivot(Vector3.zero, new Vector3(0f, 0f, Data.AxisOffset), flapRotation);
		FullControlSurfaceMesh.MeshTransform.localPosition = localPosition;
		FullControlSurfaceMesh.MeshTransform.localRotation = flapRotation;
	}

	public void UpdateColor(ITimeStep dt)
	{
		// Colour checks run at most once per real-time second, through the ticker.
		if (FullControlSurfaceMesh != null && _controlSurfaceColorTicker.CheckAndReset())
		{
			FullControlSurfaceMesh.CheckForColorChanges();
			FullControlSurfaceMesh.UpdateIfNeeded();
		}
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		// Joins the node set, the block store and the fixed and late updates only while the block
		// is available to the construct.
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<ControlSurfaceNodeSet>().AddSender(this);
			MainConstruct.iBlockTypeStorage.ControlSurfacePivotStore.Add(this);
			MainConstruct.SchedulerRestricted.RegisterForFixedUpdate(UpdateColor);
			MainConstruct.SchedulerRestricted.RegisterForLateUpdate(LateVisualise);
		}
		if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<ControlSurfaceNodeSet>().RemoveSender(this);
			MainConstruct.iBlockTypeStorage.ControlSurfacePivotStore.Remove(this);
			MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate(UpdateColor);
			MainConstruct.SchedulerRestricted.UnregisterForLateUpdate(LateVisualise);
			// The mesh is only disabled here. It is cleared only on permanent removal or
			// destruction below.
			FullControlSurfaceMesh?.TemporarilyDisable();
		}
		if (change.IsPermanentlyRemovedOrConstructDestroyed)
		{
			FullControlSurfaceMesh?.ClearAllMeshesOut();
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		BuildCommonTooltip(tip);
	}

	public void BuildCommonTooltip(ProTip tip)
	{
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Control surface", true), _locFile.Get("SpecialDescription", "A buildable control surface", true));
		tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToInteract", "Press <<Q>> to interact with the control surface", true));
		// Shows the current lerp duration, which depends on the weight gathered in the last feeler
		// pass.
		tip.Add(new ProTipSegment_Text(500, _locFile.Format("Tip_0ToMaxTime", "Time to go from 0 to 1: <<{0}>>s", Rounding.R1(_lerpController.LerpTime))), Position.Footer);
	}

	public override void CheckStatus(IStatusUpdate updater)
	{
		base.CheckStatus(updater);
		if (!Responder.HasAnything())
		{
			updater.FlagWarning(this, _locFile.Get("Tip_NotConfigured", "<!Response not configured, please configure!>", true));
		}
	}

	public override void Secondary(Transform T)
	{
		// The editor shows the responder and control modules, plus an extra section that the
		// builder below adds to the first screen.
		ResponderUi responderUi = new ResponderUi(this, MainConstruct.SettingsRestricted, _locFile.Get("WindowTitle", "Custom control surface Editor", true));
		responderUi.RespondingModule.Add(new NamedItem<IRespondingModule>(Responder, _locFile.Get("Section_CustomControlSurfaceResponse", "Custom control surface Response", true)));
		responderUi.ControlModule.Add(new NamedItem<AdvStimuliiModule>(Control, _locFile.Get("Section_CustomControlSurfaceAdvOptions", "Custom Control surface Adv. Controller Options", true)));
		responderUi.AddExtraBuilder(delegate(ConsoleWindow window)
		{
			window.AllScreens[0].CreateHeader(_locFile.Get("Section_CustomControlSurfaceSetting", "Custom control surface setting", true), new ToolTip(_locFile.Get("Section_CustomControlSurfaceSetting_Tip", "Adjust the custom control surface setting from -1 (down force) to 1 (up force).", true), 200f), InsertPosition.EndOfLine);
			ScreenSegmentNewlineWhenYouWantIt screenSegmentNewlineWhenYouWantIt = window.AllScreens[0].CreateNewLineWhenYouWantItSegment();
			// The axis offset slider and the pivot toggle are bound to the Data properties by
			// name.
			screenSegmentNewlineWhenYouWantIt.AddInterpretter(Quick.SliderFromMiddle(Data, (ControlSurfaceData x) => "AxisOffset", null));
			screenSegmentNewlineWhenYouWantIt.AddInterpretter(Quick.Toggle(Data, (ControlSurfaceData x) => "ShowPivot"));
			screenSegmentNewlineWhenYouWantIt.NewLine();
			// Slider from -1 to 1 in steps of 0.05, centred on 0. It shows the governed resting
			// value and the current control value, and writes into the governed value.
			screenSegmentNewlineWhenYouWantIt.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(
				M.m<AdvRespondingModuleVariableGoverner>(-1f),
				M.m<AdvRespondingModuleVariableGoverner>(1f),
				M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => (float)(Var<float>)I.GovernedValue),
				M.m<AdvRespondingModuleVariableGoverner>(0.05f),
				M.m<AdvRespondingModuleVariableGoverner>(0f),
				Responder,
				M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_RestingCurrent", "Resting <<custom control surface>> {0}, current <<custom control surface>> {1}", Rounding.R3((float)(Var<float>)I.GovernedValue), Rounding.R3(I.ControlValueNow))),
				delegate(AdvRespondingModuleVariableGoverner I, float f)
				{
					((Var<float>)I.GovernedValue).Us = f;
				},
				(AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_RestingCurrent_Change", "Set custom control surface from {0} to {1}", I.GovernedValue, f),
				M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RestingCurrent_Tip", "Set the custom control surface (-1 = down force) (1 = up force)", true), 200f)),
				new string[] { "custom control surface" }));
		});
		responderUi.ActivateGui(GuiActivateType.Stack);
	}
}
