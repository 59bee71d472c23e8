/*
 * Drives a telescoping piston block that slides its sub-construct along a configurable direction
 * toward a target extension. In game, BlockStart spawns a base part and a set of middle parts,
 * then sizes the responder's range from them. Each AssessResponse step moves the stored extension
 * toward the responder's control value, limited by velocity and an overlap check. It then queues
 * SetPistonExtension and SetSubs on the main thread to reposition the sub-construct and parts.
 * Controls, drives, saved extra info and the UI all write the target through SetExtension or the
 * governed value. PistonParams holds the shared persistent state.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Modding;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Threading;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Consoles;
using SeltaVel.Core.Widgets;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Modding.Types;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Core.Constants;
using SeltaVel.Common.Controls;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Common.CarriedObjects;

public class TelescopicPiston : BlockWithControlAndGovernedVariable
{
    /// <summary>
    /// Middle sections in spawn order. Their count fixes the maximum extension and the spacing of
    /// each section in SetSubs.
    /// </summary>
    private readonly List<ICarriedObjectReference> _middleObjects = new List<ICarriedObjectReference>();
    public PistonParams Parameters { get; set; } = new PistonParams(1);
    /// <summary>
    /// Loaded once for all pistons by the static constructor and used for every tooltip, tech-info
    /// and UI string.
    /// </summary>
    public static ILocFile? _locFile;
    private ICarriedObjectReference? _baseObject;
    private Mesh? _baseMesh;

    static TelescopicPiston()
    {
        _locFile = Loc.GetFile("Subobjects_Piston");
    }

    public override void BlockStart()
    {
        base.BlockStart();

        if (item.SubObjects.SubObjects.Count == 0) AdvLogger.LogWarning("There are no SubObjects for piston '" + item.ComponentId.Name + "'");
        if (Constants.Get.IsInGame)
        {
            SpawnObjects();
        }

        // Keeps the responder's governed-value lock in step with the IsLocked parameter whenever
        // the parameter changes.
        Parameters.IsLocked.SetChangeAction((newLocked, oldLocked, type) => SetLocked(newLocked, oldLocked, type), false, false);

        // Starts the base part on the block's own colour. FinalOptionalInitialisationStage later
        // hands this value to SetColor.
        Parameters.BasePartColor.Us = color;
    }

    private void SpawnObjects()
    {
        // Sub-object 0 is always treated as the base. Its mesh is kept so
        // ReapplyColorForMovingParts can paint it separately.
        _baseObject = CarryThisWithUs(0, LevelOfDetail.High);
        _baseMesh = _baseObject.ObjectItself.GetComponent<MeshFilter>().mesh;

        int virtualMiddleObjectCount = item.Code.Variables.GetInt("NbVirtualPistonsParts", 0);
        if (virtualMiddleObjectCount > 0)
        {
            // Real sub-objects are used only when there are more of them than the virtual count,
            // because index 0 is the base. Otherwise the middle parts are generated.
            if (item.SubObjects.SubObjects.Count > virtualMiddleObjectCount)
            {
                for (int i = 0; i < virtualMiddleObjectCount; i++) _middleObjects.Add(CarryThisWithUs(i + 1, LevelOfDetail.High));
            }
            else
            {
                var scale = Vector3.one;
                // The total widening is split evenly across the parts. With a coefficient of 0.2
                // and 4 parts, each step is 0.05, so the x and z scales become 1.05, 1.10, 1.15
                // and 1.20, and y stays 1.
                float scaleIteration = item.Code.Variables.GetFloat("MaxMinCylinderCoef", 0.2f) / virtualMiddleObjectCount;
                Mesh? mesh = null;
                Material? mat = null;
                // The generated parts reuse the mesh and material of sub-object 1 when it exists.
                // Otherwise they use the chunk mesh with the block's own material. A lookup that
                // fails leaves mesh or material null.
                if (item.SubObjects.SubObjects.Count > 1)
                {
                    ObjectDefinition? subObject = Configured.i.Objects.Find(item.SubObjects.SubObjects[1].ObjectReference.Reference, out var objectFound);
                    if (objectFound)
                    {
                        MeshDefinition? meshDefinition = Configured.i.Meshes.Find(subObject.MeshReference.Reference, out var meshFound);
                        if (meshFound) mesh = meshDefinition.SafeMesh.GetMesh();
                        var materialDefinition = Configured.i.Materials.Find(subObject.MaterialReference.Reference, out var materialFound);
                        if (materialFound) mat = materialDefinition.Material;
                    }
                }
                else
                {
                    var haaa = ChunkStuff.Mesh.GetMesh();
                    mesh = haaa;
                    var materialDefinition = Configured.i.Materials.Find(item.MaterialReference, out var found);
                    if (found) mat = materialDefinition.Material;
                }

                for (int i = 0; i < virtualMiddleObjectCount; i++)
                {
                    var part = CarryEmptyWithUs(LevelOfDetail.Low, "Unnamed");
                    var filt = part.ObjectItself.gameObject.GetComponent<MeshFilter>();
                    if (null == filt) filt = part.ObjectItself.gameObject.AddComponent<MeshFilter>();
                    var rend = part.ObjectItself.gameObject.GetComponent<MeshRenderer>();
                    if (null == rend) rend = part.ObjectItself.gameObject.AddComponent<MeshRenderer>();

                    filt.mesh = mesh;
                    rend.sharedMaterial = mat;
                    // Scale is incremented before the first SetScale, so even the first generated
                    // part is wider than the base. Vector3 is a struct, so each part gets the
                    // value current at that iteration.
                    scale.x += scaleIteration;
                    scale.z += scaleIteration;
                    part.SetScale(scale);
                    _middleObjects.Add(part);
                }
            }
        }

        // The responder's range is set only after the middle parts exist, because CalcMaxExtension
        // depends on their count.
        Responder._min = 0;
        Responder._max = CalcMaxExtension();

        SetPistonExtension();
    }

    public override void FinalOptionalInitialisationStage()
    {
        base.FinalOptionalInitialisationStage();

        SetColor(Parameters.BasePartColor);
    }

    protected override void AfterLoad(System.Version blockVersion = null)
    {
        base.AfterLoad(blockVersion);

        // Reapplies the loaded extension so the sub-construct's position matches the saved state.
        SetPistonExtension();
    }

    private void SetLocked(bool newLocked, bool oldLocked, ChangeFunctionCallType type)
    {
        Responder.GovernedValue.Locked = newLocked;
    }

    protected override void AssessResponse(ISectorTimeStep dt, float f)
    {
        if (IsAlive)
        {
            // Moves only while the control value and the actual extension differ. Otherwise it
            // just refreshes the part positions below.
            if (!Mathf.Approximately(Responder.ControlValueNow, Parameters.CurrentExtensionPosition))
            {
                float translation = 0;
                // Steps by at most velocity times delta time without overshooting. With velocity
                // 1, dt 0.02, target 0.5 and current 0.49, the step is min(0.02, 0.01) = 0.01.
                if (Responder.ControlValueNow > Parameters.CurrentExtensionPosition) translation = Mathf.Min(Parameters.ExtensionVelocity * dt.DeltaTime, Responder.ControlValueNow - Parameters.CurrentExtensionPosition);
                else translation = Mathf.Max(-Parameters.ExtensionVelocity * dt.DeltaTime, Responder.ControlValueNow - Parameters.CurrentExtensionPosition);

                // The stored position changes only when the overlap check allows the shifted
                // sub-construct. Otherwise the piston holds its position this step.
                if (CheckIfPistonCanMove(translation))
                {
                    Parameters.CurrentExtensionPosition.Us += translation;
                    SetPistonExtension();
                }
            }
            
            // Dispatched on every living step, whether or not the piston moved, so the part
            // positions always follow the current extension.
            GameEvents.Callbacks.DispatchToMainThread(SetSubs);
        }
    }

    [MainThread("Needs to be called from the main thread- so is dispatched")]
    private void SetSubs()
    {
        // The base sits at the full extension opposite the extension direction. Middle section i
        // sits at fraction (i+1)/(count+1) of it. With 3 sections and extension 8, those are 2, 4
        // and 6.
        _baseObject.SetLocalPosition(-Parameters.ExtensionDirection.Us * Parameters.CurrentExtensionPosition);
        for (int i = 0; i < _middleObjects.Count; i++)
        {
            _middleObjects[i].SetLocalPosition(-Parameters.ExtensionDirection.Us * (Parameters.CurrentExtensionPosition * (i + 1) / (_middleObjects.Count + 1)));
        }
    }

    /// <summary>
    /// Works out what we need to do to blocks
    /// </summary>
    /// <param name="change"></param>
    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        // Blocks becoming available
        if (change.IsAvailableToConstruct)
        {
            // Adds the piston to the construct's piston store when the block becomes available,
            // and removes it when it is lost.
            MainConstruct.iBlockTypeStorage.PistonsStore.Add(this);
        }
        // Blocks becoming lost
        else if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.iBlockTypeStorage.PistonsStore.Remove(this);
        }
    }

    private float CalcMaxExtension()
    {
        // Each middle section adds one block height of travel. With 3 sections and a height of 2,
        // the maximum is 8. The total length is then (count+2) times the height, which matches the
        // tooltip text.
        return (_middleObjects.Count + 1) * item.SizeInfo.Dimensions.y;
    }

    public void SetExtensionPercent(float extensionPercent)
    {
        // The argument is a fraction of full travel. For example, 0.5 with a maximum of 8 sets the
        // target to 4.
        SetExtension(extensionPercent * CalcMaxExtension());
    }

    public void SetExtension(float extension)
    {
        // Every target passes through this clamp, so the float.MaxValue used by drives lands on
        // the maximum extension.
        extension = Mathf.Clamp(extension, 0f, CalcMaxExtension());
        Responder.GovernedValue.Us = extension;
    }

    public bool CheckIfPistonCanMove(float translation)
    {
        // A zero step reports no movement. This spares the physics overlap test and the reposition
        // when already at target.
        if (Mathf.Approximately(translation, 0)) return false;
        return StaticPhysics.CheckOverlap(SubConstruct.Parent, (SubConstruct)SubConstruct, Parameters.ExtensionDirection.Us * translation);
    }

    private void SetPistonExtension()
    {
        // Explicitly testing IsUnitTesting here as Physics has not been initialised.
        if (!Constants.Get.IsUnitTesting)
        {
            // A non-finite extension is reset to 0 before use, so the sub-construct is never
            // placed at NaN or infinity.
            if (float.IsInfinity(Parameters.CurrentExtensionPosition.Us) || float.IsNaN(Parameters.CurrentExtensionPosition.Us)) Parameters.CurrentExtensionPosition.Us = 0;

            GameEvents.Callbacks.DispatchToMainThread(() =>
            {
                // The position is rebuilt from the spawned position each time rather than offset
                // incrementally. The extension is rotated by the sub-construct's local rotation,
                // so the offset is along the direction as seen in its rotated frame.
                SubConstruct.GameObject.MainThreadLocalPosition = SubConstruct.SpawnedLocalPosition + SubConstruct.myTransform.localRotation * (Parameters.ExtensionDirection.Us * Parameters.CurrentExtensionPosition);
            });
        }
    }

    private void Stop()
    {
        // Holds the piston where it is by making its current extension the target.
        SetExtension(Parameters.CurrentExtensionPosition);
    }

    protected override void RunControl(StimulusDirection direction)
    {
        // Steps from the actual extension, not from the previous target. With velocity 1 and a
        // fixed delta of 0.02 at extension 3, a Down input targets 2.98.
        if (StimulusDirection.Down == direction) SetExtension(Parameters.CurrentExtensionPosition - Parameters.ExtensionVelocity * GameTimer.Instance.FixedDeltaTimeCache);
        else if (StimulusDirection.Up == direction) SetExtension(Parameters.CurrentExtensionPosition + Parameters.ExtensionVelocity * GameTimer.Instance.FixedDeltaTimeCache);
    }

    protected override void RunControlFromDrive(StimulusDirection stimDirection, float driveValue)
    {
        if (StimulusDirection.None != stimDirection)
        {
            // Multiplying by +1 for Up and -1 for Down turns the drive into a signed request. A
            // positive result fully extends, a negative one fully retracts, and zero leaves the
            // target unchanged.
            if ((driveValue) * ((StimulusDirection.Up == stimDirection) ? 1 : -1) > 0) SetExtension(float.MaxValue);
            else if ((driveValue) * ((StimulusDirection.Up == stimDirection) ? 1 : -1) < 0) SetExtension(0);
        }
    }

    public override void SetExtraInfo(ExtraInfoArrayReadPackage infosPackage)
    {
        base.SetExtraInfo(infosPackage);

        int numberOfElements = 0;

        // Values are read strictly in order inside the section marked by this delimiter. Each
        // count threshold assumes every earlier group has already been consumed.
        if (infosPackage.FindDelimiterAndSpoolToIt(DelimiterType.ThreetyNine))
        {
            numberOfElements = infosPackage.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.ThreetyNine);
            if (numberOfElements >= 3)
            {
                // The first three floats are consumed so the reader is positioned at the next
                // group.
                Vector3 piston = new Vector3(infosPackage.GetNextFloat(), infosPackage.GetNextFloat(), infosPackage.GetNextFloat());
            }

            if (numberOfElements >= 6)
            {
                Vector3 atStart = new Vector3(infosPackage.GetNextFloat(), infosPackage.GetNextFloat(), infosPackage.GetNextFloat());
                // Only the y component of each stored vector is taken as an extension, for both
                // the target and the current position.
                Responder.GovernedValue.Us = atStart.y;
            }

            if (numberOfElements >= 7)
            {
                Parameters.IsLocked.Us = infosPackage.GetNextBool();
            }

            if (numberOfElements >= 10)
            {
                Vector3 curPistExt = new Vector3(infosPackage.GetNextFloat(), infosPackage.GetNextFloat(), infosPackage.GetNextFloat());
                Parameters.CurrentExtensionPosition.Us = curPistExt.y;
                SetPistonExtension();
            }

            if (numberOfElements >= 11)
            {
                // The colour index is read last, and only when at least 11 elements are present.
                Parameters.BasePartColor.Us = infosPackage.GetNextInt();
                SetColor(Parameters.BasePartColor.Us);
            }
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        const int characterCount = 500;

        // The multiplier is count+2 because the maximum extension adds count+1 heights to the
        // original length.
        tip.SetSpecial(UniqueTipType.Block, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Piston"), _locFile.Format("SpecialDescription", "A piston that can extend up to {0} times its initial length ({1}m)", (_middleObjects.Count + 2).ToString(), item.SizeInfo.Dimensions.y.ToString())));
        var section = tip.Add<ProTipSegment_LinesOfText>(new ProTipSegment_LinesOfText(characterCount), Position.NotSet);

        section.AddExtraLine(_locFile.Format("Tip_CurrentExtension", "Current extension: {0}m", new object[] { Parameters.CurrentExtensionPosition.Us.ToString("0.00") }));

        // A locked piston always shows as locked. Otherwise motion is reported only when the
        // target is more than half the velocity away. With velocity 1 and extension 2, a target of
        // 2.6 shows Extending and 2.3 shows nothing.
        if (Parameters.IsLocked) section.AddExtraLine(_locFile.Get("Tip_Locked", "<!Locked!!>"));

        else if (Responder.ControlValueNow > (float)Parameters.CurrentExtensionPosition + (float)Parameters.ExtensionVelocity / 2) section.AddExtraLine(_locFile.Get("Tip_Extending", "Extending"));
        else if (Responder.ControlValueNow < (float)Parameters.CurrentExtensionPosition - (float)Parameters.ExtensionVelocity / 2) section.AddExtraLine(_locFile.Get("Tip_Retracting", "Retracting"));
    }

    public override BlockTechInfo GetTechInfo()
    {
        BlockTechInfo info = new BlockTechInfo();
        var statement = _locFile.Format("TechInfo_ExtendUp", "Can extend up to {0} times its initial length ({1}m)", (_middleObjects.Count + 2).ToString(), item.SizeInfo.Dimensions.y.ToString());
        return info.AddStatement(statement);
    }

    public override void SetColor(int colorIndex)
    {
        Parameters.BasePartColor.Us = colorIndex;
        // The chosen index is kept only for the base part, while the rest of the block is painted
        // with colour 0.
        base.SetColor(0);
    }

    public override void ReapplyColorForMovingParts()
    {
        if (Constants.Get.IsInGame)
        {
            // Temporarily swaps the block colour to the stored base-part colour so GetColor yields
            // it for the base mesh. It then restores 0 to match SetColor.
            color = Parameters.BasePartColor.Us;
            PaintMesh(_baseMesh, GetColor(DontDisplayIf.CLEAR));
            color = 0;
        }
    }

    public override void Secondary(Transform T)
    {
        var uid = new ResponderUi(this, MainConstruct.SettingsRestricted, _locFile.Get("WindowTitle", "Extending Piston Control"));

        uid.RespondingModule.Add(new NamedItem<IRespondingModule>(Responder, _locFile.Get("Header_PistonExtensionResponse", "Piston Extension Response")));
        uid.ControlModule.Add(new NamedItem<AdvStimuliiModule>(Control, _locFile.Get("Header_PistonAdv", "Piston Adv. Controller Options")));

        uid.AddExtraBuilder((window) =>
        {
            window.AllScreens[0].CreateHeader(_locFile.Get("Header_PistonExtension", "Piston Extension (meters)"), new ToolTip(_locFile.Get("Header_PistonExtension_Tip", "Adjust extension of the piston in metres"), 200), InsertPosition.NewLineInPlace);

            var table = window.AllScreens[0].CreateTableSegment(1, 3);
            table.SqueezeTable = false;

            // The slider's range comes from the responder's _min and _max set in SpawnObjects.
            table.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(
                M.m<AdvRespondingModuleVariableGoverner>(I => I._min),
                M.m<AdvRespondingModuleVariableGoverner>(I => I._max),
                M.m<AdvRespondingModuleVariableGoverner>(I => I.GovernedValue.Us),
                M.m<AdvRespondingModuleVariableGoverner>(0.01f),
                M.m<AdvRespondingModuleVariableGoverner>(0f),
                Responder,
                M.m<AdvRespondingModuleVariableGoverner>(I => _locFile.Format("Option_RestingExtension", "Resting <<extension>> {0}m, current <<output>> {1}m", Rounding.R3(I.GovernedValue), Rounding.R3(I.ControlValueNow))),
                (I, f) =>
                {
                    // The lock is lifted only for this write and then restored, so a UI edit still
                    // changes the target of a locked piston.
                    var locked = I.GovernedValue.Locked;
                    I.GovernedValue.Locked = false;
                    I.GovernedValue.Us = f;
                    I.GovernedValue.Locked = locked;
                },
                (I, f) => _locFile.Format("Option_RestingExtension_Change", "Set extension from {0}m to {1}m", I.GovernedValue, f),
                M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RestingExtension_Tip", "Set the extension (0 = none, 1 == 1m)"), 200)),
                "extension"
            ));

            // Edits IsLocked directly, which triggers the change action registered in BlockStart.
            table.AddInterpretter(new SubjectiveToggle<Var<Boolean>>(Quick.Toggle<PistonParams>(Parameters, I => "IsLocked")));
            table.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<Var<float>>(Quick.SliderFromMiddle<PistonParams>(Parameters, I => "ExtensionVelocity")));
        });

        uid.ActivateGui(GuiActivateType.Duplicate);
    }
}




/// <summary>
/// Persistent piston settings, each tagged with a fixed index and localisation key.
/// ExtensionDirection defaults to +y, matching the use of the block's y dimension as section
/// length. ExtensionVelocity is clamped to 0.1–2 m/s with a default of 1.
/// </summary>
public class PistonParams : PrototypeSystem
{
    [LocalVariableScraped(0, "###Subobjects_Piston.Attribute_Position", "The position", "")]
    public Var<float> CurrentExtensionPosition { get; set; } = new Var<float>(0);

    [LocalVariableScraped(1, "###Subobjects_Piston.Attribute_ExtensionDirection", "Extension direction", "")]
    public Var<Vector3> ExtensionDirection { get; set; } = new Var<Vector3>(new Vector3(0, 1, 0));

    [LocalVariableScraped(2, "###Subobjects_Piston.Attribute_LockMovement", "Lock movement", "When locked the piston will stop moving and changes to the resting extension distance will be stopped.")]
    public Var<Boolean> IsLocked { get; set; } = new Var<Boolean>(false);

    [LocalVariableScraped(3, "###Subobjects_Piston.Attribute_BasePartColor", "base part color", "")]
    public Var<int> BasePartColor { get; set; } = new Var<int>(0);



    [LocalSliderScraped(4, "###Subobjects_Piston.Attribute_ExtensionVelocity", "Extension velocity {0} m/s", "The rate at which the piston extension changes", 0.1f, 2f, 0.05f, 1f)]
    public VarFloatClamp ExtensionVelocity { get; set; } = new VarFloatClamp(1f, 0.1f, 2f);

    public PistonParams(uint uniqueId) : base(uniqueId)
    {
    }
}
