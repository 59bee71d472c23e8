/*
 * Turns a construct's painted blocks into C# source text that rebuilds tutorial instruction sets.
 * Blocks are grouped by colour index, and each non-empty group becomes one `set` declaration
 * followed by one `AddInstruction` line per block. GenerateAllFrom opens a separate brace scope
 * for each colour, so every group can declare its own `var set`. It writes the `Sets.Add` line
 * only when GenerateFrom returns true, which happens only after a declaration was written.
 * SortBlocks fixes the instruction order, and a text block named after the colour index supplies
 * the set's title.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SeltaVel.Blocks.Tutorials;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions.Sets
{
	public static class SetGenerator
	{
		public static string GenerateAllFrom(AllConstruct c)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("var instructor = new BuildInstructor();");
			// Colour indices 0 to 31. A colour adds `set` only when GenerateFrom declared it.
			// An empty colour emits no `set` declaration.
			for (int i = 0; i < 32; i++)
			{
				// Each colour gets its own scope, so that the repeated `var set` declarations do
				// not clash in the generated code.
				sb.AppendLine("{");
				if (GenerateFrom(sb,c,i))
					sb.AppendLine("instructor.Sets.Add(set);");
				sb.AppendLine("}");
			}

			return sb.ToString();
		}
		
		public static bool GenerateFrom(StringBuilder sb, AllConstruct c, int colorIndex)
		{
			// The title is the first text block whose name equals the colour number as text. For
			// example, colour 5 matches a text block named "5".
			TextBlock title = c.Main.BlockTypeStorage.TextBlocks.Blocks.FirstOrDefault(t => t.IdSet.Name.Us == colorIndex.ToString());
			
			// Text blocks are excluded so that a title block never becomes an instruction itself.
			var bl = c.AllBasics.AliveAndDead.Blocks.Where(t => t.color == colorIndex && !(t is TextBlock)).ToList();
			
			SortBlocks(bl);

			if (bl.Count > 0)
			{
				if (title != null)
				{
					if (string.IsNullOrEmpty(title.Data.Text0.Us))
					{
						sb.AppendLine($"var set = new InstructionSet(constructOfInterest,@\"{title.Data.GetSubTitle()}\");");
					}
					else
					{
						sb.AppendLine($"var set = new InstructionSet(constructOfInterest,\"{title.Data.Text0.Us}\",\"{title.Data.GetSubTitle()}\");");
					}
				}
				else
				{
					sb.AppendLine("var set = new InstructionSet(constructOfInterest);");
				}

				foreach (Block block in bl)
				{
					Vector3i lp = block.LocalPosition;
					Vector3i lf = block.LocalForward;
					Vector3i lu = block.LocalUp;

					string rotationCheckName = "Uncalculated";

					// The rotation check comes from the angle-bracket text in the block name. The
					// tests run in order and the first match wins, so text containing both "off"
					// and "up" gives Off. Without brackets, or with no match, the name stays
					// "Uncalculated".
					if (Strings.ContentsOfTriangleBrackets(block.IdSet.Name.Us,out var r))
					{
						if (r.Contains("off"))
						{
							rotationCheckName = $"{RotationCheckType.Off}";
						}
						else if (r.Contains("forw"))
						{
							rotationCheckName = $"{RotationCheckType.Forward}";
						}
						else if (r.Contains("up"))
						{
							rotationCheckName = $"{RotationCheckType.Up}";
						}
						else if (r.Contains("con"))
						{
							rotationCheckName = $"{RotationCheckType.ConnectionsOkay}";
						}
						else if (r.Contains("full"))
						{
							rotationCheckName = $"{RotationCheckType.ForwardAndUp}";
						}
					}
					
					sb.AppendLine($"set.AddInstruction(new Instruction(new Vector3i({lp.x},{lp.y},{lp.z}),new Guid(\"{block.item.ComponentId.Guid.ToString()}\"),new Vector3i({lf.x},{lf.y},{lf.z}),new Vector3i({lu.x},{lu.y},{lu.z}),RotationCheckType.{rotationCheckName})); // {block.item.ComponentId.Name}");
				}

				return true;
			}

			return false;
		}

		private static void SortBlocks(List<Block> applicableBlocks)
		{
			for (int i = 0; i < applicableBlocks.Count; i++)
			{
				var block = applicableBlocks[i];
				
				// Blocks without a numeric square-bracket key get 100 plus their list index. For
				// example, blocks A, B[5] and C get keys 100, 5 and 102 and sort to B, A, C.
				block.floodingHelper = 100 + i;

				if (Strings.ContentsOfSquareBrackets(block.IdSet.Name.Us, out string bracketContents))
				{
					if (int.TryParse(bracketContents, out int sortKey))
					{
						block.floodingHelper = sortKey;
					}
				}
			}
			
			applicableBlocks.Sort((x, y) => x.floodingHelper.CompareTo(y.floodingHelper));
		}
	}
}
