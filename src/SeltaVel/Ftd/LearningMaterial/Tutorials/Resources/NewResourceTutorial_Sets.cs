/*
 * Builds a fixed, scripted tutorial about resource blocks as a BuildInstructor holding thirteen
 * InstructionSets. Each set pairs a title and an explanatory paragraph with a hard-coded list of
 * Instructions. Each Instruction gives an integer position, a block Guid, two direction vectors
 * and a rotation check mode. Every set is bound to the same construct passed in, and the sets are
 * added to the instructor in the order they are built. The method keeps no state between calls, so
 * each call returns a new instructor with new sets.
 */
using System;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions;

	namespace SeltaVel.Ftd.LearningMaterial.Tutorials.Resources
{
	public static class NewResourceTutorial_Sets
	{
		/// <summary>
		/// The method reads constructOfInterest only to pass it to each InstructionSet constructor,
		/// so the coordinates below are not checked against it here. A null construct reaches every
		/// set unchanged.
		/// </summary>
		public static BuildInstructor GetSets(AllConstruct constructOfInterest)
		{
			// One instructor per call; the caller receives it with all thirteen sets already
			// filled.
			BuildInstructor buildInstructor = new BuildInstructor();
			// Each set takes the construct, a title and a body text, then gets its instructions
			// through AddInstruction. Only after that is it appended to Sets.
			InstructionSet instructionSet = new InstructionSet(constructOfInterest, "Keeping the Fortress afloat", "To get started, sky fortress turbines are required to keep the fortress in the air. If you lose all of them or if they run out of power the fortress will start crumbling apart. Let's place some more turbines to reduce the odds of this happening.");
			// In every Instruction in this method the fourth argument is (0,1,0) and the mode is
			// RotationCheckType.Uncalculated; only position, Guid and the third vector change. The
			// four positions here sit at y 4 with x at ±16 and z at ±3. The two at x -16 take
			// third vector (0,0,1) and the two at x 16 take (-1,0,0), so the pairs are not mirror
			// images in that vector.
			instructionSet.AddInstruction(new Instruction(new Vector3i(-16, 4, 3), new Guid("382a7650-2231-4867-96e4-8d97242a4741"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(-16, 4, -3), new Guid("382a7650-2231-4867-96e4-8d97242a4741"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(16, 4, 3), new Guid("382a7650-2231-4867-96e4-8d97242a4741"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet.AddInstruction(new Instruction(new Vector3i(16, 4, -3), new Guid("382a7650-2231-4867-96e4-8d97242a4741"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// Sets gets each set right after its last instruction, so the sets appear in Sets in
			// the order they are built here. Moving a block of lines reorders the tutorial.
			buildInstructor.Sets.Add(instructionSet);
			InstructionSet instructionSet2 = new InstructionSet(constructOfInterest, "Materials", "Materials are what make the world go around in From the Depths; they are used to build your craft, reload weapons and power engines. Let's add some more storage to this fortress near the back.");
			// Six positions, all at y 2, fill a two-by-three patch: x 21 then x 20, with z running
			// -29, -30, -31 and back. All share the Guid and third vector (0,0,-1).
			instructionSet2.AddInstruction(new Instruction(new Vector3i(21, 2, -29), new Guid("8746f5b3-e2a6-4067-95bc-9da3900690f8"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet2.AddInstruction(new Instruction(new Vector3i(21, 2, -30), new Guid("8746f5b3-e2a6-4067-95bc-9da3900690f8"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet2.AddInstruction(new Instruction(new Vector3i(21, 2, -31), new Guid("8746f5b3-e2a6-4067-95bc-9da3900690f8"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet2.AddInstruction(new Instruction(new Vector3i(20, 2, -31), new Guid("8746f5b3-e2a6-4067-95bc-9da3900690f8"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet2.AddInstruction(new Instruction(new Vector3i(20, 2, -30), new Guid("8746f5b3-e2a6-4067-95bc-9da3900690f8"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet2.AddInstruction(new Instruction(new Vector3i(20, 2, -29), new Guid("8746f5b3-e2a6-4067-95bc-9da3900690f8"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(instructionSet2);
			// The four positions in this set surround the cell (18,5,-36) without including it.
			InstructionSet instructionSet3 = new InstructionSet(constructOfInterest, "Gathering Resources", "Fortresses are known for their static behavior and are best kept in resource zones to gather materials. Let's place down some material gatherers to make use of the extra material storage we now have.");
			// The third vector points from each position toward that centre cell. (18,5,-35) is
			// one step in +z and gets (0,0,-1), and (19,5,-36) is one step in +x and gets
			// (-1,0,0). The next two follow the same pattern on the -z and -x sides.
			instructionSet3.AddInstruction(new Instruction(new Vector3i(18, 5, -35), new Guid("45886651-bb90-4ae9-9a8b-ad6658514f37"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet3.AddInstruction(new Instruction(new Vector3i(19, 5, -36), new Guid("45886651-bb90-4ae9-9a8b-ad6658514f37"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet3.AddInstruction(new Instruction(new Vector3i(18, 5, -37), new Guid("45886651-bb90-4ae9-9a8b-ad6658514f37"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet3.AddInstruction(new Instruction(new Vector3i(17, 5, -36), new Guid("45886651-bb90-4ae9-9a8b-ad6658514f37"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(instructionSet3);
			InstructionSet instructionSet4 = new InstructionSet(constructOfInterest, "Fuel access", "Fuel tanks are used by fuel engines and custom jet engines by allowing them to access materials to burn as fuel. Let's add some more fuel storage on this fortress.");
			// A straight row of four at x 15, y 2, with z stepping from -17 to -14. All use third
			// vector (-1,0,0).
			instructionSet4.AddInstruction(new Instruction(new Vector3i(15, 2, -17), new Guid("79015536-c137-4c87-a337-99dcf3deff81"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet4.AddInstruction(new Instruction(new Vector3i(15, 2, -16), new Guid("79015536-c137-4c87-a337-99dcf3deff81"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet4.AddInstruction(new Instruction(new Vector3i(15, 2, -15), new Guid("79015536-c137-4c87-a337-99dcf3deff81"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet4.AddInstruction(new Instruction(new Vector3i(15, 2, -14), new Guid("79015536-c137-4c87-a337-99dcf3deff81"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(instructionSet4);
			// This set has a single instruction. Its position (28,2,-15) is the point the next
			// five sets are arranged around on the y 2 layer.
			InstructionSet instructionSet5 = new InstructionSet(constructOfInterest, "Refining commodities", "Refineries are used to refine materials into globally accessible commodities. Commodities can be gifted to any force in your territory or neighbouring territories. Constructs need at least one million materials in storage in order to run the refinery, so it's quite an investment. There are also extra modules which will make the refinery more efficient at converting materials to commodities. Generally it's wise to make efficient refineries to make the most use of your materials! We'll be going over all the parts of a refinery in this tutorial. Let's start by placing the refinery itself first.");
			instructionSet5.AddInstruction(new Instruction(new Vector3i(28, 2, -15), new Guid("56b29112-55f3-4e0a-9279-f6437adb2847"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(instructionSet5);
			InstructionSet instructionSet6 = new InstructionSet(constructOfInterest, "Flare Stacks", "As refineries are in use they create dangerous gas; if the dangerous gas gets too high the refinery will take damage and explode! Flare stacks will mitigate the dangerous gas buildup. Let's place a few of those.");
			// The three positions share x 30 and span z -14 to -16, so the row is centred on the z
			// of -15 used in the previous set. The middle one takes third vector (1,0,0) and the
			// outer two take (0,0,-1).
			instructionSet6.AddInstruction(new Instruction(new Vector3i(30, 2, -14), new Guid("4d9a507f-84a3-456a-8b60-6d1bf48816ca"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet6.AddInstruction(new Instruction(new Vector3i(30, 2, -15), new Guid("4d9a507f-84a3-456a-8b60-6d1bf48816ca"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet6.AddInstruction(new Instruction(new Vector3i(30, 2, -16), new Guid("4d9a507f-84a3-456a-8b60-6d1bf48816ca"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(instructionSet6);
			// Like the refinery set, the three single-instruction sets that follow each use third
			// vector (1,0,0) at y 2.
			InstructionSet instructionSet7 = new InstructionSet(constructOfInterest, "Desalter", "The Desalter is the first piece used to make refineries more efficient at commodity creation. Only one desalter works per refinery system. ");
			// (25,2,-15) shares z -15 with the position in set five and lies three steps lower in
			// x.
			instructionSet7.AddInstruction(new Instruction(new Vector3i(25, 2, -15), new Guid("9f97c3df-a0a3-4fa4-8570-094a2e65d8aa"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(instructionSet7);
			InstructionSet instructionSet8 = new InstructionSet(constructOfInterest, "Coker", "The coker is another add-on for the refinery that moderately increases the efficiency of conversion. Unlike the desalter you can have as many cokers as you like.");
			// (25,2,-18) lies three steps lower in z than the previous set's position, at the same
			// x of 25.
			instructionSet8.AddInstruction(new Instruction(new Vector3i(25, 2, -18), new Guid("6bcaa132-06af-423a-9998-8f73161a2f73"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(instructionSet8);
			InstructionSet instructionSet9 = new InstructionSet(constructOfInterest, "Catalytic Cracker", "The catalytic cracker is the last module covered for the refinery. It increases the volume of materials processed into commodities. You may also have as many of these as you'd like on a refinery.");
			// (28,2,-18) completes a square with corners (25,-15), (28,-15), (25,-18) and (28,-18)
			// in x and z.
			instructionSet9.AddInstruction(new Instruction(new Vector3i(28, 2, -18), new Guid("1327d1ea-c923-44cf-85b0-eb9e1e272167"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(instructionSet9);
			// This set reuses the Guid from set six, so the same Guid appears in two separate
			// sets. The tutorial therefore asks for the same kind of placement twice, at different
			// stages.
			InstructionSet instructionSet10 = new InstructionSet(constructOfInterest, "More Flare Stacks!", "As modules are added onto the refinery the dangerous gas will build up faster. Attach more flare stacks to keep the dangerous gas under control.");
			// Three positions in a row at z -20, with x running 29, 28, 27. The first takes third
			// vector (1,0,0) and the other two take (0,0,-1), repeating the mixed pattern of set
			// six.
			instructionSet10.AddInstruction(new Instruction(new Vector3i(29, 2, -20), new Guid("4d9a507f-84a3-456a-8b60-6d1bf48816ca"), new Vector3i(1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet10.AddInstruction(new Instruction(new Vector3i(28, 2, -20), new Guid("4d9a507f-84a3-456a-8b60-6d1bf48816ca"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet10.AddInstruction(new Instruction(new Vector3i(27, 2, -20), new Guid("4d9a507f-84a3-456a-8b60-6d1bf48816ca"), new Vector3i(0, 0, -1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(instructionSet10);
			InstructionSet instructionSet11 = new InstructionSet(constructOfInterest, "Ammunition access", "What good are your cannon ships without ammo? Ammo barrels allow weapons to access materials for reloading. You normally need a lot of them for your larger craft. Let's place a few more ammo barrels onto this fortress.");
			// Eight positions form a two-high wall at z -24 covering x -6 to -9. The order runs
			// along y 2 from x -6 to -9, then steps up to y 3 and returns from -9 to -6. All share
			// third vector (-1,0,0).
			instructionSet11.AddInstruction(new Instruction(new Vector3i(-6, 2, -24), new Guid("31277649-04ec-45db-adfc-4a7d0a73686a"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet11.AddInstruction(new Instruction(new Vector3i(-7, 2, -24), new Guid("31277649-04ec-45db-adfc-4a7d0a73686a"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet11.AddInstruction(new Instruction(new Vector3i(-8, 2, -24), new Guid("31277649-04ec-45db-adfc-4a7d0a73686a"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet11.AddInstruction(new Instruction(new Vector3i(-9, 2, -24), new Guid("31277649-04ec-45db-adfc-4a7d0a73686a"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet11.AddInstruction(new Instruction(new Vector3i(-9, 3, -24), new Guid("31277649-04ec-45db-adfc-4a7d0a73686a"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet11.AddInstruction(new Instruction(new Vector3i(-8, 3, -24), new Guid("31277649-04ec-45db-adfc-4a7d0a73686a"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet11.AddInstruction(new Instruction(new Vector3i(-7, 3, -24), new Guid("31277649-04ec-45db-adfc-4a7d0a73686a"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet11.AddInstruction(new Instruction(new Vector3i(-6, 3, -24), new Guid("31277649-04ec-45db-adfc-4a7d0a73686a"), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(instructionSet11);
			InstructionSet instructionSet12 = new InstructionSet(constructOfInterest, "Energy", "Energy is a different type of resource that is stored in batteries which can be recharged in various ways. You can also convert energy to power by using an electric engine. For now let's just place a few more batteries for energy storage.");
			// Eight positions fill a two-by-two-by-two cube: x -16 and -17, y 2 and 3, z -20 and
			// -21. Every corner of that cube appears exactly once, and all use third vector
			// (0,0,1).
			instructionSet12.AddInstruction(new Instruction(new Vector3i(-16, 2, -21), new Guid("8600329a-4b2b-44c7-8e66-634b0d81ce3d"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet12.AddInstruction(new Instruction(new Vector3i(-17, 2, -21), new Guid("8600329a-4b2b-44c7-8e66-634b0d81ce3d"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet12.AddInstruction(new Instruction(new Vector3i(-17, 2, -20), new Guid("8600329a-4b2b-44c7-8e66-634b0d81ce3d"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet12.AddInstruction(new Instruction(new Vector3i(-16, 2, -20), new Guid("8600329a-4b2b-44c7-8e66-634b0d81ce3d"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet12.AddInstruction(new Instruction(new Vector3i(-16, 3, -20), new Guid("8600329a-4b2b-44c7-8e66-634b0d81ce3d"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet12.AddInstruction(new Instruction(new Vector3i(-17, 3, -20), new Guid("8600329a-4b2b-44c7-8e66-634b0d81ce3d"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet12.AddInstruction(new Instruction(new Vector3i(-17, 3, -21), new Guid("8600329a-4b2b-44c7-8e66-634b0d81ce3d"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet12.AddInstruction(new Instruction(new Vector3i(-16, 3, -21), new Guid("8600329a-4b2b-44c7-8e66-634b0d81ce3d"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(instructionSet12);
			InstructionSet instructionSet13 = new InstructionSet(constructOfInterest, "RTGs", "The Radioisotope Thermoelectric Generator, basically known as the RTG, is an expensive asset but it constantly provides free energy and stores it in batteries. Craft powered by RTGs and electric engines dont burn materials at all! Let's place a few.");
			// Six positions at y 2 cover x -16 and -17 against z -17 to -15. The order goes up z
			// along x -16, then back down along x -17. The sixth ends at (-17,2,-17), next to the
			// first.
			instructionSet13.AddInstruction(new Instruction(new Vector3i(-16, 2, -17), new Guid("063eb06e-57e0-43dd-b85e-90baed4f025c"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet13.AddInstruction(new Instruction(new Vector3i(-16, 2, -16), new Guid("063eb06e-57e0-43dd-b85e-90baed4f025c"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet13.AddInstruction(new Instruction(new Vector3i(-16, 2, -15), new Guid("063eb06e-57e0-43dd-b85e-90baed4f025c"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet13.AddInstruction(new Instruction(new Vector3i(-17, 2, -15), new Guid("063eb06e-57e0-43dd-b85e-90baed4f025c"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet13.AddInstruction(new Instruction(new Vector3i(-17, 2, -16), new Guid("063eb06e-57e0-43dd-b85e-90baed4f025c"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			instructionSet13.AddInstruction(new Instruction(new Vector3i(-17, 2, -17), new Guid("063eb06e-57e0-43dd-b85e-90baed4f025c"), new Vector3i(0, 0, 1), new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(instructionSet13);
			// The instructor is returned with exactly thirteen sets. Their instruction counts are
			// 4, 6, 4, 4, 1, 3, 1, 1, 1, 3, 8, 8 and 6.
			return buildInstructor;
		}
	}
}
