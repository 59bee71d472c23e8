using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Modding.Types;

namespace SeltaVel.Modding.Shapes
{
	/// <summary>
	/// Preset size, volume and drag geometry of the structural shapes. The shape is read from its
	/// BlockGeometry name: a family, then "aXb" (b is the length in metres, a the shorter slope of a
	/// transition or offset), then an optional Left/Right/Front/Back. Costs and masses are not set.
	/// </summary>
	public class ShapePresets
	{
		private static readonly Regex ShapeName = new Regex("^([A-Za-z]+?)(\\d)X(\\d)([A-Za-z]*)$");

		/// <summary>
		/// The share of its 1 x 1 x length box that each family fills. Left/Right mirrors fill the same.
		/// </summary>
		private static readonly Dictionary<string, float> BoxFraction = new Dictionary<string, float>
		{
			{ "square", 1f },
			{ "slope", 0.5f },
			{ "HalfSquareCornered", 0.5f },			// a beam cut diagonally from opposite corners
			{ "SlopeOffsetFrom", 0.5f },			// a slope sheared sideways keeps a slope's volume
			{ "SlopeWedge", 0.5f },					// two sides sloping to the centre: a triangle of base 1 and height 1
			{ "SquareCorner", 1f / 3f },			// a pyramid on a 1 x 1 square
			{ "SquareBackSlopeCornerFrom", 1f / 3f },	// a pyramid on its 1 x 1 square back
			{ "TriangleCorner", 1f / 6f },			// a pyramid on a right triangle of legs 1
			{ "InvertedSlope", 5f / 6f },			// the beam less a triangle-based corner piece
			{ "SquareRounded", (float)Math.PI / 4f }	// taken as a round pole: the rounding of the art is not in the tree
		};

		public void ApplyPreset(BlockGeometry geometry, ReferenceToComponentId meshReference, ItemDefinitionDrag drag, out Vector3i sizePos, out Vector3i sizeNeg, out float volumeFactor, out string name)
		{
			// The preset meshes are art that is not in the tree, so the mesh reference is left as it
			// is. No preset names a class or a name suffix: callers keep their own when this is null.
			name = null;
			// Generated duplicates are found again by their drag geometry (ItemToCopy.GetExistingDuplicator).
			// The face drag factors depend on the mesh, so they stay at the plain-cube values.
			drag.Geometry = geometry;
			int length = 1;
			float fraction = 1f;
			Match match = ShapeName.Match(geometry.ToString());
			// Structural, Custom, inUse and AdaptiveBuildBlock carry no size: one full cell.
			if (match.Success)
			{
				string family = match.Groups[1].Value;
				int from = int.Parse(match.Groups[2].Value);
				length = int.Parse(match.Groups[3].Value);
				string side = match.Groups[4].Value;
				if (family == "square")
				{
					// square1X1..1X3 are the 2m..4m beams (GenerateStructuralDuplicates); the 1m cube is the base block.
					length++;
				}
				if (family == "SlopeTransition")
				{
					// One side is a 'length' slope, the other a 'from' slope ending at the high back; the
					// ruled surface between them gives the mean of the two side areas.
					fraction = (from + length) / (4f * length);
				}
				else if (family == "InverseTransition")
				{
					// As above, but the 'from' slope starts from the tip, full height behind it.
					fraction = (3f * length - from) / (4f * length);
				}
				else if (side == "Front" || side == "Back")
				{
					// Placeholder: the shape of a wedge's front and back pieces is art that is not in the tree.
					fraction = 0.5f;
				}
				else
				{
					fraction = BoxFraction[family];
				}
			}
			// The length runs forward from the origin cell, as a block's forward extent is SizePos.z.
			sizePos = new Vector3i(0, 0, length - 1);
			sizeNeg = Vector3i.zero;
			volumeFactor = fraction * length;
		}
	}
}
