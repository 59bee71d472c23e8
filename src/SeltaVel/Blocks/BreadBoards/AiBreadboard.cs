/*
 * An AI-capable breadboard block that owns a circuit Board and runs it each time step for its
 * construct. The static constructor adds four AI component types to the shared
 * BoardTypes.FtdAiBreadboard list, so when ComponentStart builds the board's palette from the
 * standard and AI lists, the AI types are already there. StateChanged adds the block to the
 * construct's BreadboardAndPidModule or removes it from there. The nested sequenced task calls
 * RunBoard per block, which hands the construct and AI node to each package before running the
 * board.
 */
using System.Collections.Generic;
using SeltaVel.Ai;
using SeltaVel.Blocks.BreadBoards.Ai;
using SeltaVel.Common.Circuits;
using SeltaVel.Common.Circuits.Ui;
using SeltaVel.Common.Controls;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using ComponentType = SeltaVel.Common.Circuits.BoardTypes.ComponentType;

namespace SeltaVel.Blocks.BreadBoards
{
	/// <summary>
	/// Ai bread board block
	/// </summary>
	public class AiBreadboard : AIComponent
	{
		public static ILocFile _locFile = Loc.GetFile("Breadboards_AI_Breadboard");

		public Board Board { get; set; } = new Board(3000u);
		
		public AiBreadboard()
		{

		}

		public override void ComponentStart()
		{
			// A new list per instance, filled by copying, so no board's palette edits the shared
			// BoardTypes lists.
			Board.AvailableComponentTypes = new List<ComponentType>();
			Board.AvailableComponentTypes.AddRange(BoardTypes.FtdBreadboard);
			Board.AvailableComponentTypes.AddRange(BoardTypes.FtdAiBreadboard);
		}

		/// <summary>
		/// Base handling runs first, then the board editor opens as a pop-up on this block's Board.
		/// </summary>
		public override void Secondary(Transform T)
		{
			base.Secondary(T);

			FullCircuitUi fullCircuitUi = new FullCircuitUi(Board);
			fullCircuitUi.ActivateGui(GuiActivateType.PopUp);
		}

		/// <summary>
		/// A static constructor runs before any instance exists, so these additions always come
		/// before ComponentStart.
		/// </summary>
		static AiBreadboard()
		{
			BoardTypes.FtdAiBreadboard.Add(new ComponentType(typeof(AiTargetInfo)));
			BoardTypes.FtdAiBreadboard.Add(new ComponentType(typeof(AiBehaviourSelect)));
			BoardTypes.FtdAiBreadboard.Add(new ComponentType(typeof(AiManoeuvreSelect)));
			BoardTypes.FtdAiBreadboard.Add(new ComponentType(typeof(AiSteeringpointInput)));
		}
		
		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			
			if (change.IsAvailableToConstruct)
			{
				MainConstruct.BreadboardAndPidModule.Add(this);
			}
			else if (change.IsLostToConstructOrConstructLost)
			{
				MainConstruct.BreadboardAndPidModule.Remove(this);
			}
		}

		public class AiBreadboardSequencedTask: AbstractSequencedParallelTask<AiBreadboard>
		{
			protected override void PerformOnObject(ITimeStep dt, AiBreadboard obj)
			{
				obj.RunBoard(dt);
			}
		}
		
		private void RunBoard(ITimeStep obj)
		{
			// The construct is handed out again on every step, so packages added in the editor
			// since the last step get it before Board.Run.
			foreach (var pack in Board.Packages)
			{
				// Only one of the two plain module kinds is set, but the AI checks below are
				// separate ifs, so one package can receive both calls.
				if (pack is BreadboardModule module)
				{
					module.SetConstruct((MainConstruct)GetConstructable());
				}
				else if (pack is BreadboardModuleInput input)
				{
					input.SetConstruct((MainConstruct)GetConstructable());
				}
				
				if (pack is AiBreadboardModule aiModule)
				{
					aiModule.SetAiAndConstruct(Node, (MainConstruct)GetConstructable());
				}
				if (pack is AiBreadboardModuleInput aiInput)
				{
					aiInput.SetAiAndConstruct(Node, (MainConstruct)GetConstructable());
				}
			}
			
			// When not linked up, packages still get their construct but the board does not run.
			if (LinkedUp)
				Board.Run();
		}

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			
			tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "AI Bread board"), 
				_locFile.Get("SpecialDescription", "Create control logic for your vehicle and AI- using Mainframe specific information.")));

			tip.SetSpecial(UniqueTipType.Special3, new ProTipSegment_TextAdjustableRight(500,
				_locFile.Get("Tip_PressQToOpen","Press <<Q>> to open the Breadboard editor")));
		}

		protected override int ConnectionType => (int) BreadboardBlockType.Standard;
	}
}
