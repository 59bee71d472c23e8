/*
 * Turns an APS barrel or mantlet block into stat modifiers, field-of-fire limits, decoration
 * meshes and mantlet paint for the firing piece it is linked to. ItemSet loads per-block values
 * from the item's variables. ComponentStart spawns the mantlet sub-mesh and builds the mesh info
 * that FeelerFlowDown later hands, along with decoration meshes, to the governing block's barrel
 * system. FeelerFlowDown also fills the four rotated limit vectors that the travel methods read,
 * so those methods see zero vectors before it runs. Mantlet recolouring is only flagged by most
 * paths and is applied later by a scheduled update that StateChanged registers and unregisters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Colors;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Constructs.Modules.All.Decorations;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Debug = UnityEngine.Debug;
using SeltaVel.Common.CarriedObjects;

public class AdvCannonBarrel : AdvCannonComponent, IBarrel
{
    /// <summary>
    /// Hides the base class's static of the same name, so members of this class look up keys in
    /// this file.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("APS_CannonBarrel");

    /*      STAT MODIFIERS  */
    public MantletData BarrelData { get; set; } = new MantletData(11u);
    /// <summary>
    /// Per-segment multipliers; the public properties below raise each one to the block's length
    /// (Dimensions.z), so the effect compounds per segment.
    /// </summary>
    public float _accuracyModifier = 1.0f;
    public float _speedModifier = 1.0f;
    public float _recoilModifier = 1.0f;
    public float _cooldownModifier = 1.0f;

    /// <summary>
    /// Field-of-fire limits in degrees, as shown in the tech info; the travel methods pair Low with
    /// diameter 1 and High with diameter 0.1.
    /// </summary>
    public float _azimuthTravelLow;
    public float _azimuthTravelHigh;
    public float _elevationPositiveTravelLow;
    public float _elevationPositiveTravelHigh;
    public float _elevationNegativeTravelLow;
    public float _elevationNegativeTravelHigh;

    /// <summary>
    /// Limit vectors with azimuth in x and elevation in y, filled in FeelerFlowDown; Min holds the
    /// Low limits and Max the High ones, while Neg and Pos hold the two elevation directions.
    /// </summary>
    private Vector3 rotatedMinNeg;
    private Vector3 rotatedMaxNeg;
    private Vector3 rotatedMinPos;
    private Vector3 rotatedMaxPos;

    /*      MANTLET BARREL STUFF     */

    private Mesh m_MantletMesh;

    private MeshInfo _meshInfo;

    /// <summary>
    /// Requests a mantlet repaint and is cleared only once UpdateColorIfNecessary has painted.
    /// </summary>
    protected bool _mustUpdateColor = false;

    /*      MISC STUFF      */

    protected override int ConnectionType
    {
        get { return 6; }
    }

    /// <summary>
    /// IsMantlet is decided here, so every later branch on it depends on ItemSet having run first.
    /// </summary>
    public override void ItemSet()
    {
        base.ItemSet();
        _accuracyModifier = item.Code.Variables.GetFloat("AccuracyModifier");
        _speedModifier = item.Code.Variables.GetFloat("SpeedModifier");
        _recoilModifier = item.Code.Variables.GetFloat("RecoilModifier");
        _cooldownModifier = item.Code.Variables.GetFloat("CooldownModifier");
        _azimuthTravelLow = item.Code.Variables.GetFloat("AzimuthTravelLow");
        _azimuthTravelHigh = item.Code.Variables.GetFloat("AzimuthTravelHigh");
        _elevationPositiveTravelLow = item.Code.Variables.GetFloat("ElevationPositiveTravelLow");
        _elevationPositiveTravelHigh = item.Code.Variables.GetFloat("ElevationPositiveTravelHigh");
        _elevationNegativeTravelLow = item.Code.Variables.GetFloat("ElevationNegativeTravelLow");
        _elevationNegativeTravelHigh = item.Code.Variables.GetFloat("ElevationNegativeTravelHigh");
        IsMantlet = item.Code.Variables.GetBool("IsMantlet");
    }

    public override void ComponentStart()
    {
        base.ComponentStart();

        // The sub-object is spawned only in game, so outside a game m_MantletMesh stays null and
        // mantlet painting is skipped.
        if (Constants.Get.IsInGame)
        {
            SpawnObject();
        }

        // ColorReturnBlock(this) ties the mesh colour to this block; FeelerFlowDown repositions
        // this mesh info and registers it.
        _meshInfo = new MeshInfo(item.MaterialReference.Reference, MainConstruct.ChunkControlsRestricted)
        {
            Mesh = ChunkStuff.Mesh,
            Color = new ColorReturnBlock(this),
            TimeOutDelay = 1.1f,
            ObjToRender = this
        };
    }

    private void SpawnObject()
    {
        // Only sub-object 0 is used; its MeshFilter mesh is the surface later recoloured with the
        // mantlet colour.
        if (item.SubObjects.SubObjectCount > 0)
        {
            var cObject =
                CarryThisWithUs(0, LevelOfDetail.MaterialsReady);
            m_MantletMesh = cObject.ObjectItself.GetComponent<MeshFilter>().mesh;
        }
    }

    protected override void AfterLoad(Version blockVersion = null)
    {
        base.AfterLoad(blockVersion);

        // This only requests painting; the scheduled update applies it.
        if (IsMantlet && m_MantletMesh != null && IsAlive)
        {
            PaintTheMantletItsChosenColor();
        }
    }

    public float AccuracyModifier
    {
        // Example: a modifier of 0.9 on a 3-long barrel gives 0.9^3 = 0.729, while a modifier of 1
        // gives 1 at any length.
        get { return Mathf.Pow(_accuracyModifier, item.SizeInfo.Dimensions.z); }
    }

    public float SpeedChange
    {
        get { return Mathf.Pow(_speedModifier, item.SizeInfo.Dimensions.z); }
    }

    public float RecoilModifier
    {
        get { return Mathf.Pow(_recoilModifier, item.SizeInfo.Dimensions.z); }
    }

    public float CooldownModifier
    {
        get { return Mathf.Pow(_cooldownModifier, item.SizeInfo.Dimensions.z); }
    }

    public float AzimuthNegativeTravel(float diameter)
    {
        // The two points pair diameter 1 with the Low limit and 0.1 with the High limit, matching
        // the "high -> low gauge" wording in the tech info; azimuth is read from the x components.
        return Interp.TwoPoints(new Vector2(1, rotatedMinNeg.x), new Vector2(0.1f, rotatedMaxNeg.x),
            diameter);
    }

    public float AzimuthPositiveTravel(float diameter)
    {
        return Interp.TwoPoints(new Vector2(1, rotatedMinPos.x), new Vector2(0.1f, rotatedMaxPos.x),
            diameter);
    }

    public float ElevationPositiveTravel(float diameter)
    {
        // Uses the same diameter pairing as the azimuth methods, but on the y components of the
        // Pos vectors.
        return Interp.TwoPoints(new Vector2(1, rotatedMinPos.y), new Vector2(0.1f, rotatedMaxPos.y),
            diameter);
    }

    public float ElevationNegativeTravel(float diameter)
    {
        return Interp.TwoPoints(new Vector2(1, rotatedMinNeg.y), new Vector2(0.1f, rotatedMaxNeg.y),
            diameter);
    }

    public bool IsMantlet { get; private set; }

    public override BlockTechInfo GetTechInfo()
    {
        // A high azimuth limit of zero or less selects the short sheet, which has no recoil row
        // and no field-of-fire rows.
        if (_azimuthTravelHigh > 0)
        {
            return new BlockTechInfo()
                .AddSpec(_locFile.Get("TechInfo_Inaccuracy", "Inaccuracy modifier"), AccuracyModifier)
                .AddSpec(_locFile.Get("TechInfo_Velocity", "Muzzle velocity change"),
                    Rounding.R2(SpeedChange))
                .AddSpec(_locFile.Get("TechInfo_Recoil", "Recoil modifier"), RecoilModifier)
                .AddSpec(_locFile.Get("TechInfo_Cooldown", "Cooldown modifier"),
                    CooldownModifier)
                .AddSpec(_locFile.Get("TechInfo_Azimuth", "Azimuth field of fire (high -> low gauge)"),
                    _locFile.Format("TechInfo_Azimuth_Value", "Between {0} and {1} degrees", _azimuthTravelLow,
                        _azimuthTravelHigh))
                .AddSpec(_locFile.Get("TechInfo_MaxElevation", "Max elevation field of fire (high -> low gauge)"),
                    _locFile.Format("TechInfo_MaxElevation_Value", "Between {0} and {1} degrees",
                        _elevationPositiveTravelLow, _elevationPositiveTravelHigh))
                .AddSpec(_locFile.Get("TechInfo_MinElevation", "Min elevation field of fire (high -> low gauge)"),
                    _locFile.Format("TechInfo_MinElevation_Value", "Between {0} and {1} degrees",
                        _elevationNegativeTravelLow, _elevationNegativeTravelHigh));
        }
        else
            return new BlockTechInfo()
                .AddSpec(_locFile.Get("TechInfo_LowAzimuth_Inaccuracy", "Inaccuracy modifier"), AccuracyModifier)
                .AddSpec(_locFile.Get("TechInfo_LowAzimuth_Velocity", "Muzzle velocity change"),
                    Rounding.R2(SpeedChange))
                .AddSpec(_locFile.Get("TechInfo_LowAzimuth_Cooldown", "Cooldown modifier"),
                    CooldownModifier);
    }

    public override void FeelerFlowDown(AdvCannonFeeler feeler)
    {
        // Places this block's mesh in the firing piece's local frame before registering it with
        // the barrel system.
        _meshInfo.SetAdjPosAndRotLocalFrame(feeler.MeshMakerLocalPosition, feeler.MeshMakerLocalRotation, true);
        Node.GoverningBlock.BarrelSystem.AddBarrel(this, _meshInfo);

        if (IsMantlet)
        {
            // length is passed by ref, so GetPosition can change the loop bound during the scan;
            // scanning starts with one position.
            var length = 1;
            for (var scanLength = 0; scanLength < length; ++scanLength)
            {
                var position = GetPosition(scanLength, ref length);

                List<Decoration> decorations;
                if (GetConstructableOrSubConstructable().DecorationsRestricted.GetDecorations(position, out decorations))
                {
                    foreach (var decoration in decorations)
                    {
                        var meshInfo = decoration.GetMeshInfo();
                        if (meshInfo == null) continue;
                        meshInfo.SetAdjPosAndRotLocalFrameWithOrientation(feeler.MeshMakerLocalPosition,
                            feeler.MeshMakerLocalRotation, true);
                        // Mantlet decorations go to the secondary system rather than the
                        // decoration list used by ordinary segments, which is the difference the
                        // tooltip warns about.
                        Node.GoverningBlock.BarrelSystem.AddToSecondarySystem(meshInfo);
                    }
                }
            }
        }
        else
        {
            // Checks each array position the segment occupies, one step along LocalForward at a
            // time; a 3-long segment checks LocalPosition and the positions 1 and 2 steps forward.
            for (int scanLength = 0;
                scanLength < ((IsMantlet) ? 1 : item.SizeInfo.ArrayPositionsUsed);
                ++scanLength)
            {
                List<Decoration> decorations;
                if (GetConstructableOrSubConstructable().DecorationsRestricted.GetDecorations(
                    LocalPosition + (LocalForward * scanLength), out decorations))
                {
                    foreach (var decoration in decorations)
                    {
                        var meshInfo = decoration.GetMeshInfo();
                        if (meshInfo == null) continue;
                        meshInfo.SetAdjPosAndRotLocalFrameWithOrientation(feeler.MeshMakerLocalPosition,
                            feeler.MeshMakerLocalRotation, true);
                        Node.GoverningBlock.BarrelSystem.AddDecorationMesh(meshInfo);
                    }
                }
            }
        }

        if (IsMantlet)
        {
            // Rotation of this block relative to the firing piece, used to map the azimuth and
            // elevation limits onto the mantlet's orientation.
            var cameraLocalRotation = Transforms.GlobalRotationToLocalRotation(GameWorldRotation,
                Node.GoverningBlock.GameWorldRotation);

            // Abs keeps the limits positive after rotation. A 90° roll about z turns (a, e, 0)
            // into (-e, a, 0), so x then holds the elevation limit and y the azimuth limit.
            rotatedMinNeg = Vectors.Abs(cameraLocalRotation * new Vector3(_azimuthTravelLow, _elevationNegativeTravelLow, 0));
            rotatedMaxNeg = Vectors.Abs(cameraLocalRotation * new Vector3(_azimuthTravelHigh, _elevationNegativeTravelHigh, 0));

            rotatedMinPos = Vectors.Abs(cameraLocalRotation * new Vector3(_azimuthTravelLow, _elevationPositiveTravelLow, 0));
            rotatedMaxPos = Vectors.Abs(cameraLocalRotation * new Vector3(_azimuthTravelHigh, _elevationPositiveTravelHigh, 0));

            // Rotating (1,1,1) shows which axes are flipped. A 180° turn about z gives (-1,-1,1),
            // so x and y fall below -0.5 and the Neg and Pos values swap for both azimuth and
            // elevation.
            var direction = cameraLocalRotation * Vector3.one;

            if (direction.x < -.5f)
            {
                Vectors.SwapElements(ref rotatedMinNeg, ref rotatedMinPos, 0);
                Vectors.SwapElements(ref rotatedMaxNeg, ref rotatedMaxPos, 0);
            }

            if (direction.y < -.5f)
            {
                Vectors.SwapElements(ref rotatedMinNeg, ref rotatedMinPos, 1);
                Vectors.SwapElements(ref rotatedMaxNeg, ref rotatedMaxPos, 1);
            }

            if (direction.z < -.5f)
            {
                Vectors.SwapElements(ref rotatedMinNeg, ref rotatedMinPos, 2);
                Vectors.SwapElements(ref rotatedMaxNeg, ref rotatedMaxPos, 2);
            }
        }
        else
        {
            // Ordinary segments use the limits unrotated.
            rotatedMinNeg = new Vector3(_azimuthTravelLow, _elevationNegativeTravelLow, 0);
            rotatedMaxNeg = new Vector3(_azimuthTravelHigh, _elevationNegativeTravelHigh, 0);
            rotatedMinPos = new Vector3(_azimuthTravelLow, _elevationPositiveTravelLow, 0);
            rotatedMaxPos = new Vector3(_azimuthTravelHigh, _elevationPositiveTravelHigh, 0);
        }
    }

    public override void SeeFeelerAfterAllConnections(AdvCannonFeeler Feeler)
    {
        base.SeeFeelerAfterAllConnections(Feeler);

        // Once all connections exist, a mantlet takes the first barrel colour.
        if (IsMantlet)
        {
            MantletPaint();
        }
    }

    protected override bool CheckAccessToFeeler(AdvCannonFeeler feeler)
    {
        if (IsMantlet)
        {
            // A mantlet links only to a firing piece whose barrel system has zero length at that
            // moment; otherwise access is refused.
            if (feeler.Node.GoverningBlock.BarrelSystem.BarrelLength != 0)
            {
                return false;
            }
        }

        return true;
    }

    public override void SetExtraInfo(ExtraInfoArrayReadPackage InfosPackage)
    {
        base.SetExtraInfo(InfosPackage);

        if (IsMantlet)
        {
            int MantletDataLength = 0;

            // The mantlet colour is the first element after the Prototype delimiter; with no
            // delimiter or no elements, the stored colour stays as it was.
            if (InfosPackage.FindDelimiterAndSpoolToIt(DelimiterType.Prototype))
            {
                MantletDataLength = InfosPackage.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Prototype);

                if (MantletDataLength >= 1)
                {
                    BarrelData.MantletColor.Us = InfosPackage.GetNextInt();
                }
            }
        }
    }

    public override void SetColor(int i)
    {
        if (!IsMantlet)
        {
            base.SetColor(i);
            return;
        }

        // The colour goes into the mantlet data rather than the block colour and then reaches the
        // mesh through the deferred repaint.
        BarrelData.MantletColor.ControlSyncType(i, ChangeResponseType.YouMustApplyAfterset);
        ReapplyColorForMovingParts();
    }

    public override void ReapplyColorForMovingParts()
    {
        if (!IsMantlet)
        {
            // A plain segment repaints the first mantlet found in its linked barrel system;
            // unlinked segments, or systems without a mantlet, do nothing.
            if (!LinkedUp)
                return;

            var mantlet =
                Node.GoverningBlock.BarrelSystem.GetBarrelList().FirstOrDefault(t => t.IsMantlet);

            if (mantlet == null)
                return;

            mantlet.MantletPaint();
            return;
        }

        PaintTheMantletItsChosenColor();
    }

    /// <summary>
    /// Only sets the flag; painting happens in the next scheduled UpdateColorIfNecessary.
    /// </summary>
    private void PaintTheMantletItsChosenColor() => _mustUpdateColor = true;

    private void RealPaintTheMantletItsChosenColor()
    {
        // The block colour is set to the mantlet colour only while painting, so that
        // GetColorWithoutHighlights reads it, and is then restored; the flag is cleared even when
        // there is no mesh.
        var temp = color;
        color = BarrelData.MantletColor.Us;

        if (m_MantletMesh != null)
        {
            PaintMesh(m_MantletMesh, GetColorWithoutHighlights(DontDisplayIf.Damaged));
        }

        color = temp;
        _mustUpdateColor = false;
    }

    public void MantletPaint()
    {
        if (!IsMantlet)
            return;

        if (!LinkedUp)
            return;

        // Calling base.SetColor skips this class's override, so the block colour becomes the first
        // barrel colour and MantletColor is left untouched.
        base.SetColor(Node.GoverningBlock.BarrelSystem.GetFirstBarrelColor());
    }

    public int GetColorIndex()
    {
        return color;
    }

    #region Rendering
    protected void UpdateColorIfNecessary(SeltaVel.Core.Timing.ITimeStep dt)
    {
        if (_mustUpdateColor) RealPaintTheMantletItsChosenColor();
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct)
        {
            // The update is registered when the block becomes available to its construct and
            // removed when the block or construct is lost, which bounds when pending repaints can
            // run.
            MainConstruct.SchedulerRestricted.RegisterForUpdate(UpdateColorIfNecessary);
            return;
        }

        if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.SchedulerRestricted.UnregisterForUpdate(UpdateColorIfNecessary);
        }
    }
    #endregion

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        // Appends the firing piece's id to the name when the block has a node.
        var name = Name + ((Node == null) ? "" : Node.GoverningBlock.GetIdForName(false));

        tip.SetSpecial(UniqueTipType.Script,
            new ProTipSegment_TitleSubTitle(name,
            IsMantlet ? _locFile.Get("Tip_Mantlet", "Mantlet component for the Advanced projectile system") : _locFile.Get("Tip_Barrel", "Barrel component for the Advanced projectile system")));

        if (LinkedUp)
        {
            Node.GoverningBlock.AddToTip(tip);
        }

        if(IsMantlet)
        {
            tip.Add(_locFile.Get("MantletDeco", "Decorations placed on mantlets behave differently to those attached to normal barrel segments."));
        }
    }

    public override string GetConnectionInstructions()
    {
        if (IsMantlet)
        {
            return _locFile.Get("Return_Connect", "Connect to the firing piece.");
        }

        return _locFile.Get("Return_Connect_Component", "Connect to a mantlet, APS firing piece or another barrel component.");
    }
}
