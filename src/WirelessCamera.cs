/*
 * A camera block whose view is streamed to remote displays and which can be spotted by detectors.
 * ActivateCameraRecording adds a displayer to a set and registers the pair with SecondCamManager,
 * which returns the render texture to show. StopRecording reverses both steps, and the camera is
 * active while at least one displayer remains. StateChanged adds and removes the block from the
 * construct's camera and retroreflector stores. It also drops the camera from the manager when the
 * block is permanently removed. Zoom, name and stabilisation are restored from extra info.
 */
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Ui;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.Blocks.Ai.DetectionComponents;



    /// <summary>
    /// Sort of like a camera on a stick with an configurable zoom.
    /// </summary>
public class WirelessCamera : Block, IRetroReflectable, ICameraBlock
{
    public static ILocFile _locFile = Loc.GetFile("Detection_WirelessCamera");

    /// <summary>
    /// Holds zoom (default 1, range 0.8 to 20) and roll stabilisation (default 0, range 0 to 90
    /// degrees).
    /// </summary>
    public WirelessCamData Data {get;set;} = new WirelessCamData(0);

    public float ZoomLevel { get { return Data.ZoomLevel.Us; } }



    /// <summary>
    /// The set ignores duplicates, so one displayer that activates twice counts once toward
    /// IsActive.
    /// </summary>
    public RenderTexture ActivateCameraRecording(ICameraDisplayer theDisplayer)
    {
        _allDisplayers.Add(theDisplayer);

        return SecondCamManager.I.Add(this, theDisplayer);
    }

    public void StopRecording(ICameraDisplayer theDisplayer)
    {
        _allDisplayers.Remove(theDisplayer);

        SecondCamManager.I.Remove(this, theDisplayer);
    }

    public DetectionFieldOfRegard GetFieldOfRegardInfo()
    {
        // The field of regard is a fixed 90 by 90 degree square projection from the block's world
        // pose. It does not depend on ZoomLevel.
        var retN =
        new DetectionFieldOfRegard(this.GameWorldPosition, this.GameWorldRotation, DetectionType.Visual_Camera, DetectionFieldOfRegardType.SquareProjection)
        {
            HorizontalFieldAngle = 90,
            VerticalFieldAngle = 90
        };


        return retN;

    }

    protected HashSet<ICameraDisplayer> _allDisplayers = new HashSet<ICameraDisplayer>();
    public bool IsActive { get { return _allDisplayers.Count > 0;} }

    public bool IsDetectorAbovewater()
    {
        // A height of exactly zero counts as not above water.
        return AltitudeAboveWaves > 0;
    }

    public override void ItemSet()
    {
        base.ItemSet();

        IdSet.Name.AlterDefault("Wireless Camera");
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct)
        {
            MainConstruct.iBlockTypeStorage.WirelessCameraStore.Add(this);
            MainConstruct.iBlockTypeStorage.RetrorelectableParts.Add(this);
        }
        else
        {
            if (change.IsLostToConstructOrConstructLost)
            {
                MainConstruct.iBlockTypeStorage.WirelessCameraStore.Remove(this);
                MainConstruct.iBlockTypeStorage.RetrorelectableParts.Remove(this);
            }
        }

        // This is checked separately from the branches above. A permanent removal both drops the
        // stores and releases every displayer from the manager.
        if (change.IsPermanentlyRemovedOrConstructDestroyed)
        {
            SecondCamManager.I.RemoveCamera(this);
            _allDisplayers.Clear();
        }
    }

    public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
    {
        base.SetExtraInfo(v);
        // Unlike the laser warner, this reads zoom and name without checking the element count
        // first.
        v.FindDelimiterAndSpoolToIt(DelimiterType.Int2);
        int numberOfDelimitedElementsOrThereAreNoDelimiters =
            v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Int2);

        Data.ZoomLevel.Us = v.GetNextFloat();

        string storedName = v.GetNextString();
        IdSet.Name.Us = storedName;
        // Stabilisation is read only when the section has more elements than the name's length
        // plus two. Data that ends after the name leaves StabilisationLevel at its current value.
        if (numberOfDelimitedElementsOrThereAreNoDelimiters > storedName.Length + 2)
            Data.StabilisationLevel.Us = v.GetNextFloat();
    }

    protected override void AppendToolTip(ProTip tip)
    {

        base.AppendToolTip(tip);

        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Wireless Camera"), _locFile.Get("SpecialDescription", "Allows remote viewing for the player"));
        tip.SetSpecial_Interaction(_locFile.Get("Return_PressQToConfig", "Press <<Q>> to configure camera"));
    }

    public override void Secondary(Transform T)
    {
            new WirelessCameraUi(this).ActivateGui();
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_NotPerformAiDetection", "DOES NOT PERFORM AI DETECTION OF ENEMY VEHICLES"));
    }
}
public class WirelessCamData : PrototypeSystem
{
    /// <summary>
    /// Zoom is inversely proportional to field of view, so a value of 2 gives half the field of the
    /// value 1.
    /// </summary>
    [LocalSliderScraped(0u, "###Detection_WirelessCamera.Attribute_ZoomLevel", "Zoom level {0}",
        "Inversely proportional to the field of view", 0.8f, 20f, 0.05f)]
    public VarFloatClamp ZoomLevel { get; set; } = new VarFloatClamp(1, 0.8f, 20f,NoLimitMode.NotAllowedFullyClamped);

    [LocalSliderScraped(1u, "###Detection_WirelessCamera.Attribute_StabilisationLevel", "Stabilisation level {0}°",
        "The degrees of roll that we will remove.", 0, 90f, 0.5f)]
    public VarFloatClamp StabilisationLevel { get; set; } = new VarFloatClamp(0f, 0f, 90f, NoLimitMode.NotAllowedFullyClamped);

    public WirelessCamData(uint uniqueId) : base(uniqueId)
    {
    }
}
