/*
 * Places a mesh chosen by GUID on a construct, tethered to the block at a construct-local grid
 * point, with its own scale, offset, Euler rotation and palette color index. Initialise must run
 * first: it stores the construct that the other members read and registers change actions. After
 * that, vector edits push the transform into ChunkStuff, a color edit requests a redraw, a mesh
 * GUID edit rebinds the chunk mesh and material, and a tether edit asks the construct's decoration
 * manager to move it. Colors follow the tethered block's health, and a MeshInfo built from the
 * mesh and material is cached until one of these edits drops it.
 */
using System;
using SeltaVel.Blocks.Decorative;
using SeltaVel.Common.ChangeEvents;
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.Localisation.Widgets;
using UnityEngine;
using SeltaVel.Core.ChangeControl;
using Marker = SeltaVel.Ftd.Avatar.Build.Marker;

namespace SeltaVel.Ftd.Constructs.Modules.All.Decorations
{
    /// <summary>
    /// Renders through ChunkStuff as an IRenderableInChunk; both constructors create that
    /// ChunkStuff, so it exists before Initialise, but most other members need the construct stored
    /// there.
    /// </summary>
    public class Decoration : PrototypeSystem, IRenderableInChunk
    {
        public Decoration() : base(0)
        {
            ChunkStuff = new BlockChunkStuff(this);
        }

        public Decoration(uint header) : base(header)
        {
            ChunkStuff = new BlockChunkStuff(this);
        }

        /// <summary>
        /// Null until Initialise; GetBlock, OurManager, the color lookups and the mesh code all
        /// dereference it, and NotInitialised reports this state.
        /// </summary>
        AllConstruct _constructAssociatedTo;
        /// <summary>
        /// Cache of the block at TetherPoint; GetBlock refills it when it is null or deleted, and a
        /// tether move clears it.
        /// </summary>
        Block _ourBlock = null;

        [LocalVariableScraped(0, "###Decor_Decorations_Decoration.Attribute_MeshGuid", "The mesh GUID", "The GUID of the mesh")]
        public Var<Guid> MeshGuid { get; set; } = new Var<Guid>(new Guid("75ffb576-34c6-4dae-87a6-0f45d6482070"));

        [LocalVariableScraped(1, "###Decor_Decorations_Decoration.Attribute_Scaling", "Scaling", "The scaling of the model")]
        public VarVector3 Scaling { get; set; } = new VarVector3(UnityEngine.Vector3.one);

        [LocalVariableScraped(2, "###Decor_Decorations_Decoration.Attribute_Positioning", "Positioning", "The positioning of the model")]
        public VarVector3 Positioning { get; set; } = new VarVector3(UnityEngine.Vector3.zero);

        [LocalVariableScraped(3, "###Decor_Decorations_Decoration.Attribute_EulerAngles", "Euler angles", "The orientation of the model")]
        public VarVector3 Orientation { get; set; } = new VarVector3(UnityEngine.Vector3.zero);

        /// <summary>
        /// Index into the construct's restricted color palette, clamped to 0 through 32.
        /// </summary>
        [LocalIntSliderScraped(4, "###Decor_Decorations_Decoration.Attribute_Color", "Color", "The color to use", 0, 32)]
        public VarIntClamp Color { get; set; } = new VarIntClamp(0,0,32);

        /// <summary>
        /// Construct-local grid point of the block this decoration hangs from; hidden from the
        /// user, and routed through TetherPointMoved once Initialise has registered that action.
        /// </summary>
        [SeltaVel.Core.Widgets.VariableModifier(SeltaVel.Core.Widgets.SaveModifier.hiddenFromUser)]
        [SeltaVel.Core.Widgets.Variable(5)]
        public Var<Vector3i> TetherPoint { get; set; } = new Var<Vector3i>(Vector3i.zero);

        public bool NeedsRendering { get; set; } = true;

        /// <summary>
        /// Built by GetMeshInfo and cleared together by MeshInfoWillNeedToBeReissued.
        /// </summary>
        MeshInfo _meshInfo = null;
        MeshMakerPart _meshPart = null;

        /// <summary>
        /// Returns the cached block, or looks one up again at TetherPoint when the cache is empty
        /// or deleted; false when no block sits there, which GetColor and TriggerRelink treat as
        /// untethered.
        /// </summary>
        public bool GetBlock(out Block block)
        {
            if (_ourBlock == null || _ourBlock.IsDeleted)
            {
                _ourBlock = _constructAssociatedTo.AllBasics.GetBlockViaLocalPosition(TetherPoint);
            }

            if (_ourBlock != null)
            {
                block = _ourBlock;
                return true;
            }

            block = null;
            return false;
        }

        /// <summary>
        /// Shared change action for Scaling, Positioning and Orientation: the new transform goes to
        /// ChunkStuff, and the cached MeshInfo is dropped because it holds the scale taken when it
        /// was built.
        /// </summary>
        void OnVector3Change(UnityEngine.Vector3 arg1, UnityEngine.Vector3 arg2, ChangeFunctionCallType arg3)
        {
            Changed();
            MeshInfoWillNeedToBeReissued();
        }

        /// <summary>
        /// Orientation is read as Euler angles in degrees, as Quaternion.Euler expects.
        /// </summary>
        public UnityEngine.Quaternion OrientationQuaternion => UnityEngine.Quaternion.Euler(Orientation);

        public SeltaVel.Constructs.Blocks.Parts.BlockChunkStuff ChunkStuff { get; }

        public AllConstructDecorations OurManager => (AllConstructDecorations)_constructAssociatedTo.Decorations;

        /// <summary>
        /// Order matters: the construct is stored first because every later step reaches it, and
        /// the tether point is set before its change action exists, so the first assignment does
        /// not ask the manager to shift anything. The vector and color actions are registered
        /// before Changed pushes the starting transform.
        /// </summary>
        public void Initialise(AllConstruct construct, Vector3i tetherPoint)
        {
            _constructAssociatedTo = construct;
            TetherPoint.Us = tetherPoint;

            ChunkStuff.CalculateCMTransforms(UnityEngine.Vector3.zero);

            Scaling.SetChangeAction(OnVector3Change);
            Positioning.SetChangeAction(OnVector3Change);
            Orientation.SetChangeAction(OnVector3Change);
            Color.SetChangeAction(OnColourChange);

            Changed();

            MeshGuid.SetChangeAction(SetMesh, true);

            TetherPoint.SetChangeAction(TetherPointMoved);
        }

        /// <summary>
        /// Tells the manager the decoration moved from oldPoint to newPoint, then forgets the
        /// cached block so the next GetBlock finds the one at the new point before the redraw and
        /// transform refresh.
        /// </summary>
        void TetherPointMoved(Vector3i newPoint, Vector3i oldPoint, ChangeFunctionCallType arg3)
        {
            OurManager.ShiftTheDecoration(this, newPoint, oldPoint);

            _ourBlock = null;
            Redraw();
            Changed();
        }

        /// <summary>
        /// Only the color changed, so a redraw suffices and the mesh and transform are left alone.
        /// </summary>
        void OnColourChange(int newColor, int arg2, ChangeFunctionCallType arg3)
        {
            Redraw();
        }

        /// <summary>
        /// Black stands for nothing to show: both when the allBlocksMarked flag is set and
        /// ChunkStuff renders elsewhere, and when the tethered block is dead.
        /// </summary>
        public UnityEngine.Color GetColor(DontDisplayIf dontDisplayIf)
        {
            if (dontDisplayIf.HasAFlagNoGarbage(DontDisplayIf.allBlocksMarked) && ChunkStuff.RenderingElsewhere)
            {
                return UnityEngine.Color.black;
            }

            //first get the health
            if (GetBlock(out Block block))
            {
                if(!block.IsAlive)
                {
                    return UnityEngine.Color.black;
                }

                float healthFraction = block.GetHealthFraction();

                //first actually get the color, and mix it with the material id
                var color = _constructAssociatedTo.Main.ColorsRestricted.GetColor(Color.Us);

                // The material flag is decoded from the red channel before health scaling changes
                // it, so damage does not alter the decoded material.
                var mat = SeltaVel.Core.Help.Colors.DecodeFlag(color.r);

                //adjust by the health
                if (healthFraction < 1)
                {
                    color.r *= healthFraction;
                    color.g *= healthFraction;
                    color.b *= healthFraction;

                    float multiplier = Mathf.Max(healthFraction, 0.2f);
                    color.a += (1 - multiplier);
                    color.a = Mathf.Min(color.a, 0.99f);
                }

                float lightFactor = Interp.TwoPointsClamped(1, 0.6f, 0, 1, healthFraction);

                var toReturn = Colors.CleanUpColorBeforePassingOut(color, lightFactor, 0, mat, _constructAssociatedTo.Main.ColorsRestricted.GetCamoFlagFor(Color.Us));

                return toReturn;
            }
            else
            {
                // An untethered decoration uses the palette color with no health adjustment.
                var color = _constructAssociatedTo.Main.ColorsRestricted.GetColor(Color.Us);
                int mat = SeltaVel.Core.Help.Colors.DecodeFlag(color.r);

                var toReturn = Colors.CleanUpColorBeforePassingOut(color, 0, 3, mat, _constructAssociatedTo.Main.ColorsRestricted.GetCamoFlagFor(Color.Us));

                return toReturn;
            }
        }

        /// <summary>
        /// The weight, drag, structural, room, surface, importance and cost views all show
        /// decorations as black; only the mimic view shows the real color, and it ignores its flag
        /// argument and passes mimicBlocks instead.
        /// </summary>
        public UnityEngine.Color GetColorBasedOnWeight(DontDisplayIf dontDisplayIf)
        {
            return UnityEngine.Color.black;
        }

        public UnityEngine.Color GetColorBasedOnDrag(DontDisplayIf dontDisplayIf)
        {
            return UnityEngine.Color.black;
        }

        public UnityEngine.Color GetColorBasedOnStructural(DontDisplayIf dontDisplayIf)
        {
            return UnityEngine.Color.black;
        }

        public UnityEngine.Color GetColorBasedOnRoom(DontDisplayIf dontDisplayIf)
        {
            return UnityEngine.Color.black;
        }

        public UnityEngine.Color GetColorBasedOnSurface(DontDisplayIf dontDisplayIf)
        {
            return UnityEngine.Color.black;
        }

        public UnityEngine.Color GetColorBasedOnImportance(DontDisplayIf dontDisplayIf)
        {
            return UnityEngine.Color.black;
        }

        public UnityEngine.Color GetColorBasedOnMimic(DontDisplayIf dontDisplayIf)
        {
            return GetColor(DontDisplayIf.mimicBlocks);
        }

        public UnityEngine.Color GetColorBasedOnCost(DontDisplayIf dontDisplayIf)
        {
            return UnityEngine.Color.black;
        }

        /// <summary>
        /// The chunk places this renderable at the tether point with no rotation; the decoration's
        /// own offset, rotation and scale reach it through ChunkStuff in Changed.
        /// </summary>
        UnityEngine.Vector3 IRenderableInChunk.LocalPosition => TetherPoint.Us;
        UnityEngine.Quaternion IRenderableInChunk.LocalRotation => UnityEngine.Quaternion.identity;

        public bool NotInitialised => _constructAssociatedTo == null;

        /// <summary>
        /// Copies the current scale, offset and rotation into ChunkStuff and asks for a redraw as a
        /// moved block; it runs after every transform or tether change.
        /// </summary>
        public void Changed()
        {
            ChunkStuff.CMScale = Scaling;

            ChunkStuff.SetMeshLocalOffsetAndAdditionalLocalRotation(Positioning, OrientationQuaternion, false);

            ChunkStuff.RequestRedrawOfBlockInDifferentPositionOrOrientation();
        }

        /// <summary>
        /// Resolves MeshGuid to an item, the item to a material runtime id, and that id to a
        /// configured material; returns false if any step fails.
        /// </summary>
        public bool GetMaterialDefinition(out MaterialDefinition materialDefinition)
        {
            if (MimicHelp.TryGetItemOrObject(MeshGuid, out var item))
            {
                if (MimicHelp.TryGetMaterialReferenceId(item, out int refId))
                {
                    materialDefinition = Configured.i.Materials.FindUsingTheRuntimeId(refId, out bool found);
                    return found;
                }
            }

            materialDefinition = null;
            return false;
        }

        /// <summary>
        /// Drops the cached MeshInfo before anything else, so even an unresolvable GUID leaves no
        /// stale info; if the item, mesh or material id cannot be found, the chunk keeps its
        /// previous mesh.
        /// </summary>
        void SetMesh(Guid guid, Guid oldGuid, ChangeFunctionCallType type)
        {
            MeshInfoWillNeedToBeReissued();

            if (!MimicHelp.TryGetItemOrObject(guid, out var item))
            {
                return;
            }
            if (MimicHelp.TryGetMesh(item, out var mesh))
            {
                if (MimicHelp.TryGetMaterialReferenceId(item, out int refId))
                {
                    // With no CM the decoration is not yet in a chunk, so the else branch sets the
                    // mesh and then adds it as a new renderable.
                    if (ChunkStuff.CM != null)
                    {
                        //if the material id is the same, we can just swap the CM out
                        if (ChunkStuff.CM.Type == refId)
                        {
                            ChunkStuff.SetMesh(mesh.SafeMesh, false);
                        }
                        else
                        {
                            //first we set the mesh, so the chunk knows what the new bounds for this block is
                            ChunkStuff.SetMesh(mesh.SafeMesh, false);
                            //next we notify the chunk about the change to the material, moving this renderable and its neighbours to another chunk
                            _constructAssociatedTo.Chunks.BlockChangedChunkType(this, refId);
                        }
                    }
                    else
                    {
                        ChunkStuff.SetMesh(mesh.SafeMesh, false);
                        _constructAssociatedTo.Chunks.RenderableAdded(this);
                    }
                }
            }
        }

        /// <summary>
        /// Converts the tether point and an identity rotation to world space and hands them, with
        /// ChunkStuff, to MimicHelp.LocateMeshContour.
        /// </summary>
        public void LocateMeshContour()
        {
            var position = _constructAssociatedTo.SafeLocalToGlobal(TetherPoint.Us);
            var rotation = _constructAssociatedTo.SafeLocalRotationToGlobalRotation(UnityEngine.Quaternion.identity);

            MimicHelp.LocateMeshContour(_constructAssociatedTo, ChunkStuff, position, rotation);
        }

        /// <summary>
        /// Unregisters from the construct, stops rendering and leaves the chunk; dropping the
        /// MeshInfo then flags the tethered block's node for recalculation through TriggerRelink.
        /// </summary>
        public void Delete()
        {
            _constructAssociatedTo.Decorations.DeleteDecoration(this);

            NeedsRendering = false;

            ChunkStuff?.CM?.RemoveBlock(this);

            MeshInfoWillNeedToBeReissued();
        }

        /// <summary>
        /// UniqueId is held at zero only while CopyPaster runs and is then restored, so this
        /// decoration ends with its own id whatever CopyPaster reads or writes; a success or
        /// failure sound reports the outcome.
        /// </summary>
        public void Paste()
        {
            if (CopyPaster.ReadyToPaste(this))
            {
                uint id = UniqueId;
                UniqueId = 0;
                CopyPaster.Paste(this);
                UniqueId = id;
                GUISoundManager.GetSingleton().PlaySuccess();
            }
            else
            {
                GUISoundManager.GetSingleton().PlayFailure();
            }
        }

        /// <summary>
        /// Applies the same zero-and-restore of UniqueId around CopyPaster.Copy as Paste does.
        /// </summary>
        public void Copy()
        {
            uint id = UniqueId;
            UniqueId = 0;
            CopyPaster.Copy(this);
            UniqueId = id;
            GUISoundManager.GetSingleton().PlaySuccess();
        }

        /// <summary>
        /// Requests only a color or visibility update, unlike Changed, which requests a redraw for
        /// a moved block.
        /// </summary>
        public void Redraw()
        {
            ChunkStuff.RequestChunkColorOrVisibilityChange();
        }

        /// <summary>
        /// Mirrors across the local x = 0 plane by negating the x offset and the y and z Euler
        /// angles: offset (2,1,0) with angles (10,30,45) becomes (-2,1,0) with (10,-30,-45).
        /// </summary>
        public void Flip()
        {
            //mirror the position
            Positioning.x *= -1;

            //mirror the orientation
            Orientation.y *= -1;
            Orientation.z *= -1;
            
            // When the mesh GUID names a known item, it is replaced by the GUID of that item's
            // mirrored counterpart; otherwise the mesh is left as it is.
            if (Configured.i.Get<ModificationComponentContainerItem>().Find(MeshGuid, out ItemDefinition item))
                MeshGuid.Us = cBuild.GetSingleton().MirrorItem(item, Marker.MirrorPlane.forwardup).ComponentId.Guid;
        }

        /// <summary>
        /// Built lazily and cached until MeshInfoWillNeedToBeReissued clears it. Null while the
        /// mesh's material is unknown.
        /// </summary>
        public SeltaVel.Core.Unity.MeshMaking.MeshInfo GetMeshInfo()
        {
            // Mesh and AdjScale are copied at build time, so a later scale or mesh change must
            // reissue the info, as OnVector3Change and SetMesh do.
            if (_meshInfo == null)
            {
                if (!GetMaterialDefinition(out MaterialDefinition mat))
                {
                    return null;
                }

                // Each MeshInfo gets a fresh MeshMakerPart so that reissuing can mark the old part
                // deleted.
                _meshPart = new MeshMakerPart(_constructAssociatedTo, ChunkStuff);
                
                _meshInfo = new MeshInfo(mat.ComponentId, _constructAssociatedTo.Main.ChunkControlsRestricted)
                {
                    Mesh = ChunkStuff.Mesh,
                    Color = new ColorReturnDecoration(this),
                    TimeOutDelay = 1.1f,
                    ObjToRender = _meshPart,
                    AdjScale = Scaling.Us
                };
            }

            return _meshInfo;
        }

        /// <summary>
        /// Clears the cache and sets IsNotDeleted to false on the old part, then asks the tethered
        /// block to relink.
        /// </summary>
        void MeshInfoWillNeedToBeReissued()
        {
            _meshInfo = null;

            if (_meshPart != null)
            {
                _meshPart.IsNotDeleted = false;
                _meshPart = null;
            }

            TriggerRelink();
        }

        /// <summary>
        /// Acts only on a tethered BlockComponentBase that has a node: the node is flagged for full
        /// recalculation and the construct is told its state changed; in every other case nothing
        /// happens.
        /// </summary>
        void TriggerRelink()
        {
            if (GetBlock(out Block block))
            {
                if(block is BlockComponentBase blockComponentBase)
                {
                    if (blockComponentBase.node != null)
                    {
                        //request a full recalculation
                        blockComponentBase.node.RecalculationNeeded = true;
                        _constructAssociatedTo.Updates.ChangeMade(ChangeType.stateChanged, blockComponentBase.GetBlockType());
                    }
                }
            }
        }
    }
}
