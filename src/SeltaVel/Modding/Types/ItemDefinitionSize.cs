/*
 * Describes how far an item's block extends from its origin cell in each direction, and derives
 * its cell count, volume, centre, step sizes and bounds from those extents. SizePos and SizeNeg
 * are the stored inputs. ArrayPositionsUsed and LocalCenter are only brought in line with them by
 * SizeChangedRecalculate, which GuiEditor calls after writing back edited extents. GetPosition
 * maps a cell index to a grid position under a rotation, GetJump picks the step to the next
 * placement along a local axis, and GetAABB builds a box from the rotated extents. Properties
 * computed on the fly are marked JsonIgnore, so they are left out of JSON output.
 */
using System.Collections.Generic;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Modding;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Layouts;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Modding.Types
{
    public class ItemDefinitionSize
    {
        public bool ViewTheseOptions { get; set; }

        /// <summary>
        /// Cells beyond the origin toward right (x), up (y) and forward (z), as labelled in
        /// GuiEditor; 0 on an axis adds nothing on that side.
        /// </summary>
        public Vector3i SizePos { get; set; }
        
        /// <summary>
        /// Cells beyond the origin toward left (x), down (y) and back (z); 0 adds nothing on that
        /// side.
        /// </summary>
        public Vector3i SizeNeg { get; set; }
        
        public float VolumeFactor { get; set; }
        
        public float VolumeBuoyancyExtraFactor { get; set; }
        
        /// <summary>
        /// Not updated when the extents are set directly; only SizeChangedRecalculate recomputes
        /// it.
        /// </summary>
        public int ArrayPositionsUsed { get; set; }

        public Vector3 LocalCenter { get; set; }

        [JsonIgnore]
        public float Volume
        {
            // Six cells with a factor of 0.5 give a volume of 3.
            get { return (float) this.ArrayPositionsUsed*this.VolumeFactor; }
        }

        [JsonIgnore]
        public float BuoyancyVolume
        {
            // Six cells with factor 0.5 and extra factor 2 give 6 for buoyancy, while Volume stays
            // 3.
            get { return (float) this.ArrayPositionsUsed*this.VolumeFactor*this.VolumeBuoyancyExtraFactor; }
        }

        [JsonIgnore]
        public int ForwardJumpToNextBlock
        {
            // Distance from the origin cell to the first free cell past the forward face:
            // SizePos.z of 2 gives 3. The other five jumps follow the same rule on their own axis.
            get { return this.SizePos.z + 1; }
        }

        [JsonIgnore]
        public int RightJumpToNextBlock
        {
            get { return this.SizePos.x + 1; }
        }

        [JsonIgnore]
        public int UpJumpToNextBlock
        {
            get { return this.SizePos.y + 1; }
        }

        [JsonIgnore]
        public int BackJumpToNextBlock
        {
            get { return this.SizeNeg.z + 1; }
        }

        [JsonIgnore]
        public int LeftJumpToNextBlock
        {
            get { return this.SizeNeg.x + 1; }
        }

        [JsonIgnore]
        public int DownJumpToNextBlock
        {
            get { return this.SizeNeg.y + 1; }
        }

        /// <summary>
        /// These defaults describe a single cell, and they match what SizeChangedRecalculate would
        /// produce from zero extents.
        /// </summary>
        public ItemDefinitionSize()
        {
            this.SizePos = Vector3i.zero;
            this.SizeNeg = Vector3i.zero;
            this.VolumeFactor = 1f;
            this.ArrayPositionsUsed = 1;
            this.LocalCenter = Vector3.zero;
            this.VolumeBuoyancyExtraFactor = 1f;
        }

        /// <summary>
        /// Like the other Copy methods, this assigns each property by hand, so new properties must
        /// be added here.
        /// </summary>
        public ItemDefinitionSize Copy()
        {
            return new ItemDefinitionSize
            {
                ViewTheseOptions = this.ViewTheseOptions,
                SizePos = this.SizePos,
                SizeNeg = this.SizeNeg,
                VolumeFactor = this.VolumeFactor,
                VolumeBuoyancyExtraFactor = this.VolumeBuoyancyExtraFactor,
                ArrayPositionsUsed = this.ArrayPositionsUsed,
                LocalCenter = this.LocalCenter
            };
        }

        [JsonIgnore]
        public Vector3i Dimensions
        {
            // Cells per axis: 1 to the right plus 2 to the left gives 4 cells wide.
            get { return this.SizePos + this.SizeNeg + 1; }
        }

        /// <summary>
        /// Draws the editor rows for this size and writes each edit straight back. Factors change
        /// in steps of 0.05 and are clamped to 0 to 10. Extents change in steps of 1, are clamped
        /// to 0 to 10, and are truncated to int.
        /// </summary>
        public void GuiEditor()
        {
            
            MapEditorGuiCommon.EditAttributePlusMinus(ItemDefinitionSize._locFile.Get("Option_VolumeFactor", "Volume factor"), this.VolumeFactor, 2, (float t) => t -= 0.05f, (float t) => t += 0.05f, (StringToNumConversion s) => s.ReturnIfSuccess(1f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
            {
                this.VolumeFactor = t;
            }, new ToolTip(ItemDefinitionSize._locFile.Get("Option_VolumeFactor_Tip", "Change the volume factor- the volume of the block is used for buoyancy calculations and for calculating the total volume of the vehicle."), 200f), false);
            MapEditorGuiCommon.EditAttributePlusMinus(ItemDefinitionSize._locFile.Get("Option_BuoyancyVolumeExtraFactor", "Buoyancy Volume extra factor"), this.VolumeBuoyancyExtraFactor, 2, (float t) => t -= 0.05f, (float t) => t += 0.05f, (StringToNumConversion s) => s.ReturnIfSuccess(1f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
            {
                this.VolumeBuoyancyExtraFactor = t;
            }, new ToolTip(ItemDefinitionSize._locFile.Get("Option_BuoyancyVolumeExtraFactor_Tip", "An EXTRA multiplier for the buoyancy calculation"), 200f), false);
            // Volume and the cell count are read here before this pass's extent edits are applied
            // and recalculated, so they reflect the previous values until the next pass.
            MapEditorGuiCommon.DisplayAttribute(ItemDefinitionSize._locFile.Get("Option_Volume", "Volume"), this.Volume, new ToolTip(ItemDefinitionSize._locFile.Get("Option_Volume_Tip", "The volume is the product of the size definition and the volume factor"), 200f));
            MapEditorGuiCommon.DisplayAttribute(ItemDefinitionSize._locFile.Get("Option_ArrayElements", "Used array elements"), this.ArrayPositionsUsed, new ToolTip(ItemDefinitionSize._locFile.Get("Option_ArrayElements_Tip", "The number of array elements in the voxel vehicle this block takes up."), 200f));

            // The three callbacks set components on this local copy, and the whole vector is
            // written back to SizePos once all three rows have run.
            Vector3i sizePos = this.SizePos;
            MapEditorGuiCommon.EditAttributePlusMinus(ItemDefinitionSize._locFile.Get("Option_ExtentToRight", "Extent to right"), sizePos.x, 0, (float t) => t -= 1f, (float t) => t += 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
            {
                sizePos.x = (int)t;
            }, new ToolTip(ItemDefinitionSize._locFile.Get("Option_ExtentToRight_Tip", "0 for a single block"), 200f), false);
            MapEditorGuiCommon.EditAttributePlusMinus(ItemDefinitionSize._locFile.Get("Option_ExtentUpwards", "Extent upwards"), sizePos.y, 0, (float t) => t -= 1f, (float t) => t += 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
            {
                sizePos.y = (int)t;
            }, new ToolTip(ItemDefinitionSize._locFile.Get("Option_ExtentUpwards_Tip", "0 for a single block"), 200f), false);
            MapEditorGuiCommon.EditAttributePlusMinus(ItemDefinitionSize._locFile.Get("Option_ExtentForwards", "Extent forwards"), sizePos.z, 0, (float t) => t -= 1f, (float t) => t += 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
            {
                sizePos.z = (int)t;
            }, new ToolTip(ItemDefinitionSize._locFile.Get("Option_ExtentForwards_Tip", "0 for a single block"), 200f), false);
            this.SizePos = sizePos;
            // The same local is reused for the negative extents, after SizePos has already been
            // stored.
            sizePos = this.SizeNeg;
            MapEditorGuiCommon.EditAttributePlusMinus(ItemDefinitionSize._locFile.Get("Option_ExtentToLeft", "Extent to left"), sizePos.x, 0, (float t) => t -= 1f, (float t) => t += 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
            {
                sizePos.x = (int)t;
            }, new ToolTip(ItemDefinitionSize._locFile.Get("Option_ExtentToLeft_Tip", "0 for a single block"), 200f), false);
            MapEditorGuiCommon.EditAttributePlusMinus(ItemDefinitionSize._locFile.Get("Option_ExtentDown", "Extent down"), sizePos.y, 0, (float t) => t -= 1f, (float t) => t += 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
            {
                sizePos.y = (int)t;
            }, new ToolTip(ItemDefinitionSize._locFile.Get("Option_ExtentDown_Tip", "0 for a single block"), 200f), false);
            MapEditorGuiCommon.EditAttributePlusMinus(ItemDefinitionSize._locFile.Get("Option_ExtentBackwards", "Extent backwards"), sizePos.z, 0, (float t) => t -= 1f, (float t) => t += 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
            {
                sizePos.z = (int)t;
            }, new ToolTip(ItemDefinitionSize._locFile.Get("Option_ExtentBackwards_Tip", "0 for a single block"), 200f), false);
            this.SizeNeg = sizePos;
            // Recalculating before the centre rows means they show values for the extents just
            // written.
            this.SizeChangedRecalculate();
            MapEditorGuiCommon.DisplayAttribute(ItemDefinitionSize._locFile.Get("Option_LocalCenterRightleft", "Local center RightLeft"), this.LocalCenter.x, new ToolTip(ItemDefinitionSize._locFile.Get("Option_LocalCenterRightleft_Tip", "Automatically generated local right left coordinates of the centre of the block compared to its origin"), 200f));
            MapEditorGuiCommon.DisplayAttribute(ItemDefinitionSize._locFile.Get("Option_LocalCenterUpdown", "Local center UpDown"), this.LocalCenter.y, new ToolTip(ItemDefinitionSize._locFile.Get("Option_LocalCenterUpdown_Tip", "Automatically generated local up down coordinates of the centre of the block compared to its origin"), 200f));
            MapEditorGuiCommon.DisplayAttribute(ItemDefinitionSize._locFile.Get("Option_LocalCenterForwardback", "Local center ForwardBack"), this.LocalCenter.z, new ToolTip(ItemDefinitionSize._locFile.Get("Option_LocalCenterForwardback_Tip", "Automatically generated local forward back coordinates of the centre of the block compared to its origin"), 200f));
        }

        /// <summary>
        /// SizePos (1,0,2) and SizeNeg (0,0,1) give 2*1*4 = 8 cells and a centre of (0.5,0,0.5):
        /// half the difference of the extents, measured from the origin cell.
        /// </summary>
        public void SizeChangedRecalculate()
        {
            var x = this.SizePos.x + this.SizeNeg.x + 1;
            var y = this.SizePos.y + this.SizeNeg.y + 1;
            var z = this.SizePos.z + this.SizeNeg.z + 1;
            this.ArrayPositionsUsed = x*y*z;
            this.LocalCenter = (Vector3)(this.SizePos - this.SizeNeg) / 2f;
        }

        public float GetStepSizeAfterPlacement(int axisIndex)
        {
            return this.Dimensions[axisIndex];
        }

        /// <summary>
        /// Single-cell blocks return AP for any index. Otherwise the index is decoded with z
        /// varying fastest, then y, then x, and shifted by SizeNeg so it is relative to the origin.
        /// It is then laid along the rotated right, up and forward axes.
        /// </summary>
        public Vector3i GetPosition(int ii, Vector3i AP, Quaternion LR)
        {
            if (this.ArrayPositionsUsed > 1)
            {
                var up = (Vector3i)(LR * Vector3.up);
                var right = (Vector3i)(LR * Vector3.right);
                var forward = (Vector3i)(LR * Vector3.forward);
                var dimensions = this.Dimensions;
                // The components come out as (z, y, x). With dimensions (2,1,3), index 4 gives
                // (1,0,1) before the swap below.
                var offset = new Vector3i(ii % dimensions.z, ii / dimensions.z % dimensions.y, ii / (dimensions.y * dimensions.z));
                offset = new Vector3i(offset.z, offset.y, offset.x);
                // With SizeNeg (0,0,1), the offset (1,0,1) becomes (1,0,0) relative to the origin
                // cell.
                offset -= this.SizeNeg;
                var position = AP + up * offset.y + right * offset.x + forward * offset.z;
                return position;
            }
            return AP;
        }

        /// <summary>
        /// Only the six unit axis directions have their own jump. Any other vector, such as a
        /// diagonal or zero, returns 1.
        /// </summary>
        public int GetJump(Vector3i localDirection)
        {
            if (localDirection == Vector3i.forward)
            {
                return this.ForwardJumpToNextBlock;
            }
            if (localDirection == Vector3i.back)
            {
                return this.BackJumpToNextBlock;
            }
            if (localDirection == Vector3i.right)
            {
                return this.RightJumpToNextBlock;
            }
            if (localDirection == Vector3i.left)
            {
                return this.LeftJumpToNextBlock;
            }
            if (localDirection == Vector3i.up)
            {
                return this.UpJumpToNextBlock;
            }
            return localDirection == Vector3i.down ? this.DownJumpToNextBlock : 1;
        }

        /// <summary>
        /// The box is built from only the two opposite corners after rotation. With identity
        /// rotation, SizeNeg (1,0,0) and SizePos (2,0,0) at the origin, it spans x from -1 to 2.
        /// </summary>
        public AABB GetAABB(Vector3 pos, Quaternion rot)
        {
            var negativeCorner = pos - (Vector3)(rot * this.SizeNeg);
            var positiveCorner = pos + (Vector3)(rot * this.SizePos);
            return AABB.BuildFromVector3List(new List<Vector3>
            {
                negativeCorner,
                positiveCorner
            });
        }

        /// <summary>
        /// Shared by every instance of the class and assigned once by the static constructor.
        /// </summary>
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
        static ItemDefinitionSize()
        {
            _locFile = Loc.GetFile("Modding_Types_ItemDefinition_Size");
        }
    }
}
