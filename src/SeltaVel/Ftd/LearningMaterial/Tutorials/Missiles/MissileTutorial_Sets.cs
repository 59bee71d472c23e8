/*
 * Builds a fresh BuildInstructor for a missile-system tutorial and fills it with eight
 * InstructionSets, all bound to the same constructOfInterest. The first set has no message and
 * lays out a fixed base of 174 placements. Each of the other seven pairs one explanatory message
 * with the placements that message describes: controller, connectors, launch pads, gantries,
 * ejectors and two add-ons. Every placement is an Instruction built from a grid position, a Guid,
 * two perpendicular unit axis vectors and RotationCheckType.Uncalculated. Sets are appended to
 * buildInstructor.Sets in a fixed order. Nothing is stored between calls, so each call returns new
 * objects.
 */
using System;
using System.Linq;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials.Missiles
{
    /// <summary>
    /// Holds no fields; GetSets is its only member, so all tutorial data lives as literal values
    /// inside that one method rather than in tables or constants.
    /// </summary>
    public static class MissileTutorial_Sets
    {
		/// <summary>
		/// Builds the whole tutorial from scratch on every call. constructOfInterest is never read
		/// here; it is only handed unchanged to each InstructionSet constructor, so all eight sets
		/// share one reference. There is no null check on it, so the caller must supply whatever
		/// those constructors and later consumers require. Changing a layout means editing the
		/// literal positions below directly, because no loop, offset or constant ties related cells
		/// together.
		/// </summary>
		public static BuildInstructor GetSets(MainConstruct constructOfInterest)
		{
			// The result object. The only thing this method does with it is call Sets.Add eight
			// times, once per finished set, after that set's instructions are all added.
			BuildInstructor buildInstructor = new BuildInstructor();
			// The base set uses the one-argument constructor, so unlike every later set it carries
			// no message text. It is filled in column order from x=-6 to x=6. Within a column,
			// cells go by y layer, then by z. The one exception is the origin cell, which is added
			// first.
			InstructionSet platformSet = new InstructionSet(constructOfInterest);
			// The origin (0,0,0) is placed before everything else, so column x=0 below begins at
			// z=4 on y=0. Its Guid differs from the one shared by the rest of the z=0 row at y=0,
			// where x=-5..-1 and 1..5 all use 05475442. The same Guid returns only at (0,2,4),
			// (-1,2,6) and (1,2,6). The vectors (0,0,1) and (0,1,0) are the pair most cells in
			// this method use.
			platformSet.AddInstruction(new Instruction(new Vector3i(0, 0, 0), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// The x=-6 edge spans z=3..16 rather than z=0..16. On y=0 and y=1 the end cells at z=3
			// and z=16 share one Guid, with first vectors -z and +z, so the two ends face away
			// from each other. All of them take -x as the second vector, while the inner cells use
			// the default pair. The x=6 edge has the same layout, with +x as the second vector.
			platformSet.AddInstruction(new Instruction(new Vector3i(-6, 0, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
			// The inner cells of this edge step z by 4 (4, 8, 12). This matches the z=0, 4, 8, 12,
			// 16 rows used by columns x=-5..5. Changing the row spacing means editing every column
			// by hand.
			platformSet.AddInstruction(new Instruction(new Vector3i(-6, 0, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-6, 0, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-6, 0, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-6, 0, 16), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
			// The y=1 layer of the x=-6 edge repeats the y=0 layer exactly, with the same Guids,
			// vectors and z values; only y differs.
			platformSet.AddInstruction(new Instruction(new Vector3i(-6, 1, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-6, 1, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-6, 1, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-6, 1, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-6, 1, 16), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
			// At y=2 the x=-6 edge switches to other Guids. The z=3 end takes ae98ddb2, z=4..12
			// take 2ee817c1 and z=16 takes e2ea58d4. Their second vector is now +y instead of -x.
			// At x=6 the end Guids are the other way round (e2ea58d4 at z=3, ae98ddb2 at z=16),
			// and its z=4..12 cells use d077c2a4. An edit to one edge therefore cannot simply be
			// copied to the other.
			platformSet.AddInstruction(new Instruction(new Vector3i(-6, 2, 3), new Guid("ae98ddb2-901d-402b-8ab0-149b778acdb8"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-6, 2, 4), new Guid("2ee817c1-f2a3-407a-847d-b97ffb844e45"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-6, 2, 8), new Guid("2ee817c1-f2a3-407a-847d-b97ffb844e45"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-6, 2, 12), new Guid("2ee817c1-f2a3-407a-847d-b97ffb844e45"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Closes the x=-6 edge. This column has no y=3 cells.
			platformSet.AddInstruction(new Instruction(new Vector3i(-6, 2, 16), new Guid("e2ea58d4-ee32-432b-8086-29bf5675e5f7"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Column x=-5 starts the inner columns x=-5..5. In each of them, y=0 and y=1 hold the
			// five z rows 0, 4, 8, 12 and 16, all with the default vectors. For x=-5 and x=5 both
			// layers use 05475442 throughout. Columns x=-4..4 instead use 9411e401 at y=1 for z=4,
			// 8 and 12.
			platformSet.AddInstruction(new Instruction(new Vector3i(-5, 0, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-5, 0, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-5, 0, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-5, 0, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-5, 0, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Same five z rows one layer up, still on the common Guid because this is an outer
			// column.
			platformSet.AddInstruction(new Instruction(new Vector3i(-5, 1, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-5, 1, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-5, 1, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-5, 1, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-5, 1, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// In every column from x=-5 to x=5, y=2 holds a cell at z=3 with first vector -z and
			// one at z=16 with first vector +z, all with Guid 3296c67d. Together with the x=±6
			// edges at y=2, these give a closed ring at y=2 around z=3..16.
			platformSet.AddInstruction(new Instruction(new Vector3i(-5, 2, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// (-5,2,4) is one of only two cells with Guid 4dd5c902; the other is (4,2,4). Nothing
			// else is placed at y=2 in this column besides the z=3 and z=16 ring cells.
			platformSet.AddInstruction(new Instruction(new Vector3i(-5, 2, 4), new Guid("4dd5c902-6c7c-4e9a-a970-31fb67f44dd4"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// The z=16 ring cell for x=-5. Its first vector +z faces the opposite way to the z=3
			// cell of the same column.
			platformSet.AddInstruction(new Instruction(new Vector3i(-5, 2, 16), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Column x=-4 is the first of the inner band x=-4..4. In this band the y=0 layer keeps
			// the common Guid on all five rows.
			platformSet.AddInstruction(new Instruction(new Vector3i(-4, 0, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-4, 0, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-4, 0, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-4, 0, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-4, 0, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// At y=1 only the end rows z=0 and z=16 keep the common Guid. The three middle rows
			// switch to 9411e401, and every column from x=-4 to x=4 repeats that split.
			platformSet.AddInstruction(new Instruction(new Vector3i(-4, 1, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// The first of the three 9411e401 cells in this column, at z=4, 8 and 12. Across
			// x=-4..4 they make a 9-by-3 block at y=1.
			platformSet.AddInstruction(new Instruction(new Vector3i(-4, 1, 4), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-4, 1, 8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-4, 1, 12), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-4, 1, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Ring cells at z=3 and z=16. This column has nothing else at y=2.
			platformSet.AddInstruction(new Instruction(new Vector3i(-4, 2, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-4, 2, 16), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Column x=-3 repeats x=-4 cell for cell. There is no extra cell at y=2, so only the
			// ring cells appear there.
			platformSet.AddInstruction(new Instruction(new Vector3i(-3, 0, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-3, 0, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-3, 0, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-3, 0, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-3, 0, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-3, 1, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Middle y=1 rows again use 9411e401, matching every column from x=-4 to x=4.
			platformSet.AddInstruction(new Instruction(new Vector3i(-3, 1, 4), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-3, 1, 8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-3, 1, 12), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-3, 1, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Ring cells at z=3 and z=16 for x=-3. The layout and vectors are identical to those
			// of x=-4.
			platformSet.AddInstruction(new Instruction(new Vector3i(-3, 2, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-3, 2, 16), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Column x=-2 follows the same floor pattern at y=0 and y=1. It then adds two cells at
			// z=6 beyond the ring.
			platformSet.AddInstruction(new Instruction(new Vector3i(-2, 0, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-2, 0, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-2, 0, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-2, 0, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-2, 0, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-2, 1, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// The block of 9411e401 cells continues at y=1 for z=4, 8 and 12.
			platformSet.AddInstruction(new Instruction(new Vector3i(-2, 1, 4), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-2, 1, 8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-2, 1, 12), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-2, 1, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// The ring cell at z=3 for this column, added before the z=6 cell, so the insertion
			// order within the column stays by increasing z.
			platformSet.AddInstruction(new Instruction(new Vector3i(-2, 2, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// (-2,2,6) uses the common floor Guid but with first vector -x; its counterpart
			// (2,2,6) uses +x. Apart from the z=3 ring cells, the only base-set cells off the
			// 0/4/8/12/16 rows are eight cells at z=6. They sit at x=-2, -1, 1 and 2, on y=2 and
			// y=3.
			platformSet.AddInstruction(new Instruction(new Vector3i(-2, 2, 6), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// The z=16 ring cell, added between the two z=6 cells, because this column is ordered
			// by y layer before z.
			platformSet.AddInstruction(new Instruction(new Vector3i(-2, 2, 16), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// (-2,3,6) sits one step higher in y than (-2,2,6). It uses the ring Guid 3296c67d and
			// the same -x first vector, so both cells at x=-2 point away from x=0.
			platformSet.AddInstruction(new Instruction(new Vector3i(-2, 3, 6), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Column x=-1 has the same floor as the other inner columns, plus a pair of z=6 cells
			// at y=2 and y=3.
			platformSet.AddInstruction(new Instruction(new Vector3i(-1, 0, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-1, 0, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-1, 0, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-1, 0, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-1, 0, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-1, 1, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// These are the 9411e401 middle cells at y=1 for x=-1.
			platformSet.AddInstruction(new Instruction(new Vector3i(-1, 1, 4), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-1, 1, 8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-1, 1, 12), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-1, 1, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// The z=3 ring cell for x=-1, facing -z like every other ring cell at z=3.
			platformSet.AddInstruction(new Instruction(new Vector3i(-1, 2, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// (-1,2,6) shares the origin's Guid and the default vectors. So does (1,2,6), so the
			// two cells match across x=0.
			platformSet.AddInstruction(new Instruction(new Vector3i(-1, 2, 6), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(-1, 2, 16), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// (-1,3,6) has first vector +x, and (1,3,6) has -x, so this pair points toward x=0.
			// The y=3 cells at x=±2 point away from it.
			platformSet.AddInstruction(new Instruction(new Vector3i(-1, 3, 6), new Guid("bdafa446-f615-49cb-94f3-d7652dde6cec"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Column x=0 starts at z=4 on y=0 because its z=0 cell is the origin placed at the
			// very start of the set. The rest of the column follows the inner-band pattern.
			platformSet.AddInstruction(new Instruction(new Vector3i(0, 0, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(0, 0, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(0, 0, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(0, 0, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// At y=1 the z=0 cell does exist in this column, with the common Guid, because only
			// the y=0 origin was moved to the front.
			platformSet.AddInstruction(new Instruction(new Vector3i(0, 1, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Middle y=1 rows of column x=0. They are the centre of the 9411e401 block that runs
			// from x=-4 to x=4.
			platformSet.AddInstruction(new Instruction(new Vector3i(0, 1, 4), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(0, 1, 8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(0, 1, 12), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(0, 1, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// The ring cell at z=3 for x=0.
			platformSet.AddInstruction(new Instruction(new Vector3i(0, 2, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// (0,2,4) reuses the origin's Guid, and (0,3,4) sits one step higher in y with a Guid
			// used nowhere else in the set. Column x=0 has no z=6 cells; its extra cells sit at
			// z=4 instead.
			platformSet.AddInstruction(new Instruction(new Vector3i(0, 2, 4), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// The z=16 ring cell, added between the two z=4 extra cells, because cells are ordered
			// by y layer.
			platformSet.AddInstruction(new Instruction(new Vector3i(0, 2, 16), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// The only cell in the whole method that uses Guid 2e715d3f, and the only base-set
			// cell at y=3 outside the z=6 group.
			platformSet.AddInstruction(new Instruction(new Vector3i(0, 3, 4), new Guid("2e715d3f-349f-41e1-bd89-7f685939d5aa"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Column x=1 has the same floor, ring and z=6 layout as x=-1. Only the first vector of
			// its y=3 cell differs.
			platformSet.AddInstruction(new Instruction(new Vector3i(1, 0, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(1, 0, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(1, 0, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(1, 0, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(1, 0, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(1, 1, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Column x=1's share of the y=1 middle block, again using 9411e401 for z=4, 8 and 12.
			platformSet.AddInstruction(new Instruction(new Vector3i(1, 1, 4), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(1, 1, 8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(1, 1, 12), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(1, 1, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(1, 2, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// (1,2,6) matches (-1,2,6): same Guid, same default vectors, same y and z.
			platformSet.AddInstruction(new Instruction(new Vector3i(1, 2, 6), new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(1, 2, 16), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// First vector -x, the opposite of (-1,3,6), so the two y=3 cells at x=±1 face each
			// other across x=0.
			platformSet.AddInstruction(new Instruction(new Vector3i(1, 3, 6), new Guid("bdafa446-f615-49cb-94f3-d7652dde6cec"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Column x=2 has the same layout as x=-2, with its z=6 cells turned toward +x.
			platformSet.AddInstruction(new Instruction(new Vector3i(2, 0, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(2, 0, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(2, 0, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(2, 0, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(2, 0, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(2, 1, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Middle y=1 rows for x=2 again use the 9411e401 Guid.
			platformSet.AddInstruction(new Instruction(new Vector3i(2, 1, 4), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(2, 1, 8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(2, 1, 12), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(2, 1, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(2, 2, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// (2,2,6) uses the common floor Guid with first vector +x, the opposite direction to
			// (-2,2,6).
			platformSet.AddInstruction(new Instruction(new Vector3i(2, 2, 6), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(2, 2, 16), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// (2,3,6) sits one step higher in y, with the ring Guid and first vector +x, matching
			// (-2,3,6) with the sign of x flipped.
			platformSet.AddInstruction(new Instruction(new Vector3i(2, 3, 6), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Column x=3 matches x=-3: floor, middle y=1 block and ring cells only.
			platformSet.AddInstruction(new Instruction(new Vector3i(3, 0, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(3, 0, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(3, 0, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(3, 0, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(3, 0, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(3, 1, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Middle rows at y=1 for x=3.
			platformSet.AddInstruction(new Instruction(new Vector3i(3, 1, 4), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(3, 1, 8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(3, 1, 12), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(3, 1, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Ring cells at z=3 and z=16 for x=3.
			platformSet.AddInstruction(new Instruction(new Vector3i(3, 2, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(3, 2, 16), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Column x=4 is the last column of the inner band. After the usual floor and ring, it
			// has one extra cell at z=4.
			platformSet.AddInstruction(new Instruction(new Vector3i(4, 0, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(4, 0, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(4, 0, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(4, 0, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(4, 0, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(4, 1, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// The last 9411e401 cells. The block therefore covers x=-4..4 at y=1, z=4..12.
			platformSet.AddInstruction(new Instruction(new Vector3i(4, 1, 4), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(4, 1, 8), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(4, 1, 12), new Guid("9411e401-27da-4546-b805-3334f200f055"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(4, 1, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Ring cell at z=3 for x=4.
			platformSet.AddInstruction(new Instruction(new Vector3i(4, 2, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// The second and last cell with Guid 4dd5c902. The first is at (-5,2,4).
			platformSet.AddInstruction(new Instruction(new Vector3i(4, 2, 4), new Guid("4dd5c902-6c7c-4e9a-a970-31fb67f44dd4"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(4, 2, 16), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Column x=5 matches x=-5 at y=0 and y=1, keeping the common Guid on all five rows of
			// both layers.
			platformSet.AddInstruction(new Instruction(new Vector3i(5, 0, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(5, 0, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(5, 0, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(5, 0, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(5, 0, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// This outer column keeps the common Guid at y=1 for the middle rows too, unlike
			// columns x=-4..4.
			platformSet.AddInstruction(new Instruction(new Vector3i(5, 1, 0), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(5, 1, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(5, 1, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(5, 1, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(5, 1, 16), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// At y=2 this column holds only the two ring cells. Unlike x=-5, it has no z=4 cell.
			platformSet.AddInstruction(new Instruction(new Vector3i(5, 2, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(5, 2, 16), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// The x=6 edge repeats the x=-6 layout for y=0 and y=1. The end cells at z=3 and z=16
			// use Guid 3296c67d, the z=4..12 cells use the common Guid, and the second vector is
			// +x where x=-6 uses -x.
			platformSet.AddInstruction(new Instruction(new Vector3i(6, 0, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(6, 0, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(6, 0, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(6, 0, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(6, 0, 16), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));
			// The y=1 layer of the x=6 edge is the same as its y=0 layer.
			platformSet.AddInstruction(new Instruction(new Vector3i(6, 1, 3), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, -1), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(6, 1, 4), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(6, 1, 8), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(6, 1, 12), new Guid("05475442-0e52-4e0b-9fbb-2715f0e54f97"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(6, 1, 16), new Guid("3296c67d-6ace-44dd-8e86-335b9a90ad80"), new Vector3i(0, 0, 1), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));
			// The y=2 cells of the x=6 edge complete the ring. The end Guids here are the other
			// way round from those at x=-6, and z=4..12 use d077c2a4 instead of 2ee817c1.
			platformSet.AddInstruction(new Instruction(new Vector3i(6, 2, 3), new Guid("e2ea58d4-ee32-432b-8086-29bf5675e5f7"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(6, 2, 4), new Guid("d077c2a4-4578-4965-9318-c14bb7ac1bd6"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(6, 2, 8), new Guid("d077c2a4-4578-4965-9318-c14bb7ac1bd6"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			platformSet.AddInstruction(new Instruction(new Vector3i(6, 2, 12), new Guid("d077c2a4-4578-4965-9318-c14bb7ac1bd6"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// The last base-set cell, the far corner at x=6, y=2, z=16.
			platformSet.AddInstruction(new Instruction(new Vector3i(6, 2, 16), new Guid("ae98ddb2-901d-402b-8ab0-149b778acdb8"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// The base set is attached before any set with a message, so all seven message sets
			// come after it in the list.
			buildInstructor.Sets.Add(platformSet);
			// The controller set holds a single cell at (0,2,9), with the default vectors. The
			// later sets are placed around it: connectors continue from it along +z, and the two
			// add-ons sit on either side of it at x=-1 and x=1 on the same z=9 row.
			InstructionSet controllerSet = new InstructionSet(constructOfInterest, "The start of every missile system begins with the missile controller. Go ahead and place it first.");
			// Nothing in the base set occupies (0,2,9). At y=2 the base set only uses z=3, 4, 6
			// and 16 inside the x=±6 edges, so z=9 is free.
			controllerSet.AddInstruction(new Instruction(new Vector3i(0, 2, 9), new Guid("310a7a9a-8d4e-4365-a877-1a8e2bac2a81"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(controllerSet);
			// Three connector cells at (0,2,10), (0,2,11) and (0,2,12). They form a straight +z
			// run that starts one step past the controller. The count matches the three named in
			// the message.
			InstructionSet connectorSet = new InstructionSet(constructOfInterest, "Connectors will allow you to connect the launch pads to the system. For this setup we will only need three connectors in a line. Place them as shown.");
			// All three connectors share one Guid and the default vectors. Adding another would
			// take (0,2,13), which no set in this method uses.
			connectorSet.AddInstruction(new Instruction(new Vector3i(0, 2, 10), new Guid("154e5001-729c-4a9f-983b-342d3092a0f3"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			connectorSet.AddInstruction(new Instruction(new Vector3i(0, 2, 11), new Guid("154e5001-729c-4a9f-983b-342d3092a0f3"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			connectorSet.AddInstruction(new Instruction(new Vector3i(0, 2, 12), new Guid("154e5001-729c-4a9f-983b-342d3092a0f3"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(connectorSet);
			// Six launch-pad cells, one on each side of every connector: x=-1 and x=1 at y=2,
			// z=10..12. Their vectors are +y first and -z second, which is a different axis pair
			// from the controller and connectors.
			InstructionSet launchPadSet = new InstructionSet(constructOfInterest, "The launch pads are the beginning of the actual missiles to be launched by the missile system. There are three sizes to the launch pads you can use but for this tutorial we will use the medium launch pad.");
			// Each launch pad lies next to the connector with the same z, one step away in x.
			launchPadSet.AddInstruction(new Instruction(new Vector3i(-1, 2, 10), new Guid("bfb82ee6-345a-44a4-84e1-d6706cc8b29d"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			launchPadSet.AddInstruction(new Instruction(new Vector3i(-1, 2, 11), new Guid("bfb82ee6-345a-44a4-84e1-d6706cc8b29d"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			launchPadSet.AddInstruction(new Instruction(new Vector3i(-1, 2, 12), new Guid("bfb82ee6-345a-44a4-84e1-d6706cc8b29d"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			// The x=1 side repeats the x=-1 side with the same Guid and the same vectors. Unlike
			// the ejectors, nothing is flipped between the sides.
			launchPadSet.AddInstruction(new Instruction(new Vector3i(1, 2, 10), new Guid("bfb82ee6-345a-44a4-84e1-d6706cc8b29d"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			launchPadSet.AddInstruction(new Instruction(new Vector3i(1, 2, 11), new Guid("bfb82ee6-345a-44a4-84e1-d6706cc8b29d"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			launchPadSet.AddInstruction(new Instruction(new Vector3i(1, 2, 12), new Guid("bfb82ee6-345a-44a4-84e1-d6706cc8b29d"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(launchPadSet);
			// Twenty-four gantry cells form two blocks, each one cell wide, four tall in y and
			// three long in z. They sit at x=-1 and x=1, y=3..6, z=10..12, so each z column rises
			// from a y=2 launch pad. All of them use one Guid and the launch pads' +y/-z vectors,
			// and lengthening them means adding y=7 and above for every column.
			InstructionSet gantrySet = new InstructionSet(constructOfInterest, "Missile gantries will determine the length of your missile and can be as long as you wish. The longer your missile is the more modules you can fit onto it but going too long will reduce your missile's speed and turning potential.");
			// The x=-1 cells are listed by z and then by y, except (-1,6,12). That cell is
			// appended at the very end of the set, after all the x=1 cells, and the set still
			// covers all twelve cells on each side.
			gantrySet.AddInstruction(new Instruction(new Vector3i(-1, 3, 10), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(-1, 4, 10), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(-1, 5, 10), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(-1, 6, 10), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			// Second z column on the x=-1 side, y=3..6 at z=11.
			gantrySet.AddInstruction(new Instruction(new Vector3i(-1, 3, 11), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(-1, 4, 11), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(-1, 5, 11), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(-1, 6, 11), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			// Only y=3..5 are listed here for z=12 on the x=-1 side. Its y=6 cell comes last in
			// the set.
			gantrySet.AddInstruction(new Instruction(new Vector3i(-1, 3, 12), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(-1, 4, 12), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(-1, 5, 12), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			// The x=1 side lists all four y values for each of z=10, 11 and 12 in order.
			gantrySet.AddInstruction(new Instruction(new Vector3i(1, 3, 10), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(1, 4, 10), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(1, 5, 10), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(1, 6, 10), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(1, 3, 11), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(1, 4, 11), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(1, 5, 11), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(1, 6, 11), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(1, 3, 12), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(1, 4, 12), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(1, 5, 12), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			gantrySet.AddInstruction(new Instruction(new Vector3i(1, 6, 12), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			// (-1,6,12) completes the x=-1 block. Because it comes after the x=1 cells, the set's
			// insertion order does not follow the x, z, y pattern used elsewhere in this set.
			gantrySet.AddInstruction(new Instruction(new Vector3i(-1, 6, 12), new Guid("b1ef236a-9ecb-406c-b4f0-6ef0fbb50bd1"), new Vector3i(0, 1, 0), new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(gantrySet);
			// Six ejector cells at x=-2 and x=2, y=2, z=10..12, one next to each launch pad on the
			// side away from the connectors. The first vector is +y, as on the pads. The second
			// points away from x=0: -x on the x=-2 side and +x on the x=2 side.
			InstructionSet ejectorSet = new InstructionSet(constructOfInterest, "With the missiles now placed we will place ejectors to the launch pads. These aren't necessary but they help the missile clear the gantry at a faster pace. They can also be configured to eject the missile at certain angles if you aren't using a hatch.");
			// (-2,2,10) lies just beyond (-1,2,10) in x. It does not overlap the base-set cell at
			// (-2,2,6), which is at a different z.
			ejectorSet.AddInstruction(new Instruction(new Vector3i(-2, 2, 10), new Guid("86a6eb4b-cb64-4451-9dc5-94efff6b8ed6"), new Vector3i(0, 1, 0), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
			ejectorSet.AddInstruction(new Instruction(new Vector3i(-2, 2, 11), new Guid("86a6eb4b-cb64-4451-9dc5-94efff6b8ed6"), new Vector3i(0, 1, 0), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
			ejectorSet.AddInstruction(new Instruction(new Vector3i(-2, 2, 12), new Guid("86a6eb4b-cb64-4451-9dc5-94efff6b8ed6"), new Vector3i(0, 1, 0), new Vector3i(-1, 0, 0), RotationCheckType.Uncalculated));
			// The x=2 ejectors are the same as the x=-2 ones apart from position and the sign of
			// the second vector.
			ejectorSet.AddInstruction(new Instruction(new Vector3i(2, 2, 10), new Guid("86a6eb4b-cb64-4451-9dc5-94efff6b8ed6"), new Vector3i(0, 1, 0), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));
			ejectorSet.AddInstruction(new Instruction(new Vector3i(2, 2, 11), new Guid("86a6eb4b-cb64-4451-9dc5-94efff6b8ed6"), new Vector3i(0, 1, 0), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));
			ejectorSet.AddInstruction(new Instruction(new Vector3i(2, 2, 12), new Guid("86a6eb4b-cb64-4451-9dc5-94efff6b8ed6"), new Vector3i(0, 1, 0), new Vector3i(1, 0, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(ejectorSet);
			// The IFF set has one cell at (-1,2,9). It sits next to the controller in x and one
			// step before the x=-1 launch pads in z.
			InstructionSet iffSet = new InstructionSet(constructOfInterest, "The Identify Friend-or-Foe Add-On, or the IFF Add-On, is essential for any offensive missiles in a fleet-on-fleet combat. They will keep the missiles from locking onto friendly craft. You only need one per system so don't forget it!");
			// Default vectors, matching the controller and connectors.
			iffSet.AddInstruction(new Instruction(new Vector3i(-1, 2, 9), new Guid("4aa8cfcb-7aeb-430b-9726-f8bb8d8f4124"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(iffSet);
			// The staggered-fire set has one cell at (1,2,9), the x=1 counterpart of the IFF cell.
			// With it, the z=9 row at y=2 is filled from x=-1 to x=1.
			InstructionSet staggeredFireSet = new InstructionSet(constructOfInterest, "If you are firing multiple missiles you probably don't want them firing all at once. The Staggered Fire Add-On allows you to set a delay between launching missiles so they can be scatterd out over time.");
			// Like the IFF cell, it uses default vectors and a Guid that appears only once in the
			// method.
			staggeredFireSet.AddInstruction(new Instruction(new Vector3i(1, 2, 9), new Guid("d30acc39-3742-47bd-82de-f5e1b9af565d"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(staggeredFireSet);
			// The instructor receives eight sets here, in insertion order: base, controller,
			// connectors, launch pads, gantries, ejectors, IFF and staggered fire. Reordering the
			// Add calls above changes that order.
			return buildInstructor;
		}
    }
}
