/*
 * Makes a block take on the mesh and material of another item chosen by GUID, with its own offset,
 * scale and Euler rotation. MimicData holds these settings, and BlockStart hooks their change
 * callback to Changed, which pushes them to the chunk renderer. A separate MeshGuid callback,
 * SetMesh, swaps the mesh and, when needed, the chunk material. StateChanged keeps each mimic in
 * the construct's MimicStore so LocateMimicsInRange can outline nearby ones. Settings can also be
 * read from a packed extra-info array by SetExtraInfo, mirrored by Flip, or turned into a free
 * decoration by SwapToDecoration.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Consoles.Interpretters;
using System.Xml.Serialization;
using SeltaVel.Localisation;
using SeltaVel.Ui.Consoles;
using static SeltaVel.Ui.Consoles.Raw.ConsoleTemplates.Numbers;
using static SeltaVel.Ui.Consoles.Raw.ConsoleTemplates.Vectors;
using System.Runtime.CompilerServices;
using static SeltaVel.Ui.Consoles.Getters.M;
using static SeltaVel.Ui.Consoles.Raw.ConsoleTemplates;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Core.Serialisation.Parameters;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Modding;
using SeltaVel.Core.Serialisation;
using System.Security.Cryptography.X509Certificates;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Modding.Containers;
using System.Diagnostics.CodeAnalysis;
using SeltaVel.Constructs.Blocks.Parts;
using UnityEngine;
using SeltaVel.Ftd.Avatar.Build.Marker;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Consoles.Raw;
using static SeltaVel.Ui.Consoles.Raw.ConsoleTemplates.Misc;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Common.ChunkCreators.Chunks;
using UnityEngine.UI;
using item = SeltaVel.Ftd.Game.Pools.SingleBlockDamage;
using SeltaVel.Ftd.Game.Pools;
using M = SeltaVel.Ui.Consoles.Getters.M;
using SeltaVel.Ftd.Constructs.Modules.All.Decorations;
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Constructs;
using SeltaVel.Localisation.Widgets;

namespace SeltaVel.Blocks.Decorative
{
    public class Mimic : Block
    {
        /// <summary>
        /// Prototype id 1 for this block's settings; MovingLightData uses 2.
        /// </summary>
        public MimicData Data { get; set; } = new MimicData(1);
        /// <summary>
        /// Display name of the mimicked item, set by SetMesh and shown in the tooltip; it stays
        /// empty until a GUID resolves.
        /// </summary>
        public string ItemName { get; private set; } = "";

        /// <summary>
        /// Localisation file shared by all mimics, loaded once by the static constructor.
        /// </summary>
        public static ILocFile _locFile;
        static Mimic()
        {
            _locFile = Localisation.Loc.GetFile("Decor_Mimic");
        }
        public override void BlockStart()
        {
            base.BlockStart();
            // Any change to the settings reruns Changed, which reapplies scale, offset and
            // rotation to the rendered mesh.
            Data.SetChangeAction(Changed);
        }

        protected override void OnCreationOfSingleBlockDamage(item damage)
        {
            base.OnCreationOfSingleBlockDamage(damage);
            // The damage effect gets the current mesh bent by the same offset, rotation and scale,
            // so it matches what the player sees.
            damage.SetCustomMesh(MeshHelp.AdjustMesh(ChunkStuff.Mesh.GetMesh(), Data.Positioning.Us, Data.OrientationQuaternion, Data.Scaling.Us), ChunkStuff?.CM?.GetMaterial());
        }
        public override void StateChanged(IBlockStateChange change)
        {
            base.StateChanged(change);
            if (change.IsAvailableToConstruct)
            {
                // Registering here is what lets LocateMimicsInRange find this block, and the
                // matching Remove drops it from the store once it is lost.
                MainConstruct.iBlockTypeStorage.MimicStore.Add(this);
            }
            else if (change.IsLostToConstructOrConstructLost)
            {
                MainConstruct.iBlockTypeStorage.MimicStore.Remove(this);
            }
        }

        public override void FinalOptionalInitialisationStage()
        {
            base.FinalOptionalInitialisationStage();
            // The guard stops a second SetMesh registration if this stage runs again for the same
            // data.
            if (!Data.MeshGuid.ChangeActionAlreadySet)
            {
                Data.MeshGuid.SetChangeAction(SetMesh, true);
            }
        }

        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);

            // Details show unless HideTooltip is on and build mode is inactive; with no build
            // singleton the null comparison counts as not inactive, so they show.
            if (!Data.HideTooltip.Us || (cBuild.GetSingleton()?.buildMode) != enumBuildMode.inactive)
            {
                tip.Add(new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Mimic"), _locFile.Get("SpecialDescription", "Mimics the appearance of any other block")), Position.MiddleInformation);
                tip.Add(new ProTipSegment_Text(300, _locFile.Format("Tip_MimickedBlock", "Mimicked block: {0}", ItemName)), Position.MiddleInformation);
                tip.InfoOnly = false;
            }
            // Outside build mode the contour is not drawn.
            if ((cBuild.GetSingleton()?.buildMode) != enumBuildMode.inactive)
            {
                LocateMeshContour();
            }
        }

        public override void Secondary(Transform T)
        {

            new MimicUi(this).ActivateGui(SeltaVel.Ui.Displayer.GuiActivateType.ByPressing);
        }

        public void LocateMeshContour()
        {
            MimicHelp.LocateMeshContour(GetConstructableOrSubConstructable(), ChunkStuff, GameWorldPosition, GameWorldRotation);
        }

        public void Flip()
        {
            // Mirrors across the left-right plane by negating the x offset and the y and z Euler
            // angles, so orientation (10, 30, 45) becomes (10, -30, -45).
            Data.Positioning.x *= -1;
            Data.Orientation.y *= -1;
            Data.Orientation.z *= -1;
            // Only a GUID found in the item container is swapped for its mirrored counterpart;
            // otherwise the mesh GUID stays as it was.
            if (Configured.i.Get<ModificationComponentContainerItem>().Find(Data.MeshGuid, out ItemDefinition item))
                Data.MeshGuid.Us = cBuild.GetSingleton().MirrorItem(item, MirrorPlane.forwardup).ComponentId.Guid;
        }

        public static void LocateMimicsInRange(MainConstruct C, Vector3 globalPosition, float range = 2.1f)
        {
            // Outlines are drawn only while the construct shows the decoration view.
            if (C.ChunkControlsRestricted.GetSpecialView() != Common.ChunkCreators.SpecialBuildView.ShowDecoration)
            {
                return;
            }
            // Squared distances avoid a square root; the default range of 2.1 gives 4.41.
            float rangeSquared = range * range;

            foreach (Mimic M in C.iBlockTypeStorage.MimicStore.Blocks)
            {
                // Null entries in the store are skipped.
                if (M != null && (M.GameWorldPosition - globalPosition).sqrMagnitude < rangeSquared)
                {
                    M.LocateMeshContour();
                }
            }
        }

        /// <summary>
        /// Change callback for MeshGuid. A GUID matching no item or object returns early and leaves
        /// ItemName and the mesh untouched, and the mesh is replaced only when both a mesh and a
        /// material id are found.
        /// </summary>
        void SetMesh(Guid guid, Guid oldGuid, ChangeFunctionCallType type)
        {
            if (!MimicHelp.TryGetItemOrObject(guid, out ModComponentAbstract modComponentAbstract))
            {
                return;
            }

            ItemName = modComponentAbstract.ToString();
            if (MimicHelp.TryGetMesh(modComponentAbstract, out MeshDefinition meshDefinition))
            {
                if (MimicHelp.TryGetMaterialReferenceId(modComponentAbstract, out int materialId))
                {
                    if (ChunkStuff?.CM != null)
                    {
                        // With the same material type only the mesh changes; with a different type
                        // the construct's chunks are also given the new material id.
                        if (ChunkStuff.CM.Type == materialId)
                        {
                            ChunkStuff.SetMesh(meshDefinition.SafeMesh, false);
                        }
                        else
                        {
                            ChunkStuff.SetMesh(meshDefinition.SafeMesh, false);
                            (GetConstructableOrSubConstructable() as AllConstruct).Chunks.BlockChangedChunkType(this, materialId);
                        }
                    }
                    else
                    {
                        ChunkStuff.SetMesh(meshDefinition.SafeMesh, false);
                    }
                }
            }
        }

        public override bool GetMaterialDefinition(out MaterialDefinition materialDefinition)
        {
            // Reports the mimicked item's material when the GUID and its material id resolve, and
            // found tells whether the runtime id matched.
            if (MimicHelp.TryGetItemOrObject(Data.MeshGuid, out ModComponentAbstract modComponentAbstract) && MimicHelp.TryGetMaterialReferenceId(modComponentAbstract, out int testInt))
            {
                materialDefinition = Configured.i.Materials.FindUsingTheRuntimeId(testInt, out bool found);
                return found;
            }

            // Otherwise falls back to the material found through item.MaterialReference.
            return Configured.i.Materials.Find(item.MaterialReference, out materialDefinition);
        }

        void Changed()
        {
            // Applies scale, offset and rotation to the render data and asks for a redraw, once
            // for each settings change.
            ChunkStuff.CMScale = Data.Scaling;
            ChunkStuff.SetMeshLocalOffsetAndAdditionalLocalRotation(Data.Positioning, Data.OrientationQuaternion);
            ChunkStuff.RequestRedrawOfBlockInDifferentPositionOrOrientation();
        }

        public override void SetExtraInfo(ExtraInfoArrayReadPackage vSimple)
        {
            // Expects at least 13 elements after delimiter 1: four ints for the GUID, then nine
            // floats for position (indices 4-6), scale (7-9) and Euler angles (10-12). With 12 or
            // fewer elements, the data is left unchanged.
            FromDisk fromDisk = vSimple.Upgrade();
            fromDisk.FindDelimiterAndSpoolToIt(1);
            int elementCount = fromDisk.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(1);
            if (elementCount < 13)
            {
                return;
            }

            int[] ints = new int[]
            {
                fromDisk.GetNextInt(0),
                fromDisk.GetNextInt(1),
                fromDisk.GetNextInt(2),
                fromDisk.GetNextInt(3),
            };
            Data.Positioning.Us = new Vector3(fromDisk.GetNextFloat(4), fromDisk.GetNextFloat(5), fromDisk.GetNextFloat(6));
            Data.Scaling.Us = new Vector3(fromDisk.GetNextFloat(7), fromDisk.GetNextFloat(8), fromDisk.GetNextFloat(9));
            Data.Orientation.Us = new Vector3(fromDisk.GetNextFloat(10), fromDisk.GetNextFloat(11), fromDisk.GetNextFloat(12));
            Data.MeshGuid.Us = Core.Help.Conversions.IntsToGuid(ints);
        }

        public bool SwapToDecoration()
        {
            // Creates a free decoration at this block's local position; if none is made, the
            // method returns false and nothing changes.
            Decoration Decoration = GetConstructableOrSubConstructable().DecorationsRestricted.NewDecoration(LocalPosition, false);
            if (Decoration != null)
            {
                // An empty GUID is not copied, so the new decoration keeps its own default mesh.
                if (Data.MeshGuid.Us != System.Guid.Empty)
                {
                    Decoration.MeshGuid.Us = Data.MeshGuid.Us;
                }
                // Offset and rotation are stored relative to the block, so they are turned by its
                // LocalRotation into construct space, while scale is copied as it is.
                Decoration.Positioning.Us = LocalRotation * Data.Positioning.Us;
                Decoration.Scaling.Us = Data.Scaling.Us;
                Decoration.Orientation.Us = (LocalRotation * Data.OrientationQuaternion).eulerAngles;
                Decoration.Color.Us = color;
                // Only after the data is copied are connection rules deactivated and the block
                // separated; then the decoration's editor opens.
                MainConstruct.ConnectionRulesRestricted.RequestRuleDeactivation();
                SeparateBlock(null, false, false);
                new DecorationUi(Decoration).ActivateGui(SeltaVel.Ui.Displayer.GuiActivateType.ByTouchingTransform);
                return true;
            }
            return false;
        }
    }

    public class MimicData : PrototypeSystem
    {
        /// <summary>
        /// An empty GUID by default, so there is no mimicked mesh until one is chosen.
        /// </summary>
        [LocalVariableScrapedAttribute(0, "###Decor_Mimic.Attribute_MeshGuid", "The mesh GUID", "The GUID of the mesh")]
        public Var<System.Guid> MeshGuid { get; set; } = new Var<System.Guid>(System.Guid.Empty);

        /// <summary>
        /// Defaults of unit scale, zero offset and zero rotation draw the mesh unchanged.
        /// </summary>
        [LocalVariableScrapedAttribute(1, "###Decor_Mimic.Attribute_Scaling", "Scaling", "The scaling of the model")]
        public VarVector3 Scaling { get; set; } = new VarVector3(Vector3.one);

        [LocalVariableScrapedAttribute(2, "###Decor_Mimic.Attribute_Positioning", "Positioning", "The positioning of the model")]
        public VarVector3 Positioning { get; set; } = new VarVector3(Vector3.zero);

        [LocalVariableScrapedAttribute(3, "###Decor_Mimic.Attribute_EulerAngles", "Euler angles", "The orientation of the model")]
        public VarVector3 Orientation { get; set; } = new VarVector3(Vector3.zero);

        [LocalVariableScrapedAttribute(4, "###Decor_Mimic.Attribute_HideTooltip", "Hide tooltip", "Hide interaction tooltip if not in build mode")]
        public VarBool HideTooltip { get; set; } = new VarBool(false);

        public MimicData(uint uniqueId) : base(uniqueId) { }

        /// <summary>
        /// Turns the Euler angles, in degrees as Unity's Quaternion.Euler takes them, into the
        /// rotation used for rendering, damage meshes and decoration swaps.
        /// </summary>
        public Quaternion OrientationQuaternion => Quaternion.Euler(Orientation);
    }
}
