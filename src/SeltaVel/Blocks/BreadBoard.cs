/*
 * Holds a circuit Board inside a block, registers the block with its construct's
 * BreadboardAndPidModule while attached, and runs the board from a parallel sequenced task. The
 * static constructor fills the shared FtdBreadboard component list, and BlockStart makes that list
 * the board's available types. Each run first passes the current MainConstruct to every
 * BreadboardModule and BreadboardModuleInput on the board, then calls Board.Run. As a result,
 * those components read from or drive the construct that holds the block at that moment. Secondary
 * opens the full circuit editor on this board.
 */
using SeltaVel.Blocks.BreadBoards;
using SeltaVel.Common.Circuits;
using SeltaVel.Common.Circuits.ComponentTypes;
using SeltaVel.Common.Circuits.ComponentTypes.Inputs;
using SeltaVel.Common.Circuits.Ui;
using SeltaVel.Core;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;
using ComponentType = SeltaVel.Common.Circuits.BoardTypes.ComponentType;
namespace SeltaVel.Blocks
{
	public class BreadBoard : Block
	{
		public Board Board { get; set; } = new Board(3000U);
		public override void BlockStart()
		{
			// The board gets the list that the static constructor filled, so every component type
			// registered there can be placed on this board.
			this.Board.AvailableComponentTypes = BoardTypes.FtdBreadboard;
		}

		/// <summary>
		/// Runs once before any BreadBoard exists, so FtdBreadboard already holds these types when
		/// BlockStart assigns it. Because the list is static, these registrations reach every board
		/// that uses it.
		/// </summary>
		static BreadBoard()
		{
			BreadBoard._locFile = Loc.GetFile("Breadboards_Breadboard");
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(Multiply)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(Printer)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(Switch)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(Adder)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(ConstantInput)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(RandomInput)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(Pid)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(Clamp)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(Evaluator)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(Differencer)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(Accumulator)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(FuzzyThreshold)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(OneShot)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(DriveModule)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(PropulsionModule)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(AltitudeInput)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(SpeedInput)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(OrientationInput)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(TimeInput)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(ControlInput)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(ComplexControlInput)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(FlagshipInput)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(EventInput)));
			BoardTypes.FtdBreadboard.Add(new ComponentType(typeof(Playback)));
		}

		public BreadBoard()
		{
		}
		public override void Secondary(Transform T)
		{
			base.Secondary(T);
			// Opens the editor on this block's own Board, stacked over the current GUI.
			new FullCircuitUi(this.Board).ActivateGui(GuiActivateType.Stack);
		}

		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			// The return keeps an availability change from also reaching the removal branch.
			if (change.IsAvailableToConstruct)
			{
				base.MainConstruct.BreadboardAndPidModule.Add(this);
				return;
			}
			if (change.IsLostToConstructOrConstructLost)
			{
				base.MainConstruct.BreadboardAndPidModule.Remove(this);
			}
		}

		private void RunBoard(ITimeStep obj)
		{
			// The construct is handed over on every run rather than once, so modules follow the
			// construct that currently holds the block. Components of any other type are left
			// untouched.
			foreach (SeltaVel.Common.Circuits.Component component in this.Board.Packages)
			{
				BreadboardModule breadboardModule = component as BreadboardModule;
				if (breadboardModule != null)
				{
					// The explicit cast throws InvalidCastException if the constructable is not a
					// MainConstruct.
					breadboardModule.SetConstruct((MainConstruct)this.GetConstructable());
				}
				else
				{
					BreadboardModuleInput breadboardModuleInput = component as BreadboardModuleInput;
					if (breadboardModuleInput != null)
					{
						breadboardModuleInput.SetConstruct((MainConstruct)this.GetConstructable());
					}
				}
			}
			// Called only after every module has its construct, so module Run methods see a
			// current construct.
			this.Board.Run();
		}

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			tip.Add(new ProTipSegment_TitleSubTitle(BreadBoard._locFile.Get("SpecialName", "Bread board", true), BreadBoard._locFile.Get("SpecialDescription", "Create control logic for your vehicle", true)), Position.Middle);
			tip.InfoOnly = false;
		}

		/// <summary>
		/// Runs RunBoard for each BreadBoard given to the task; the timestep is passed along but
		/// RunBoard does not read it.
		/// </summary>
		public class BreadboardSequencedTask : AbstractSequencedParallelTask<BreadBoard>
		{
			protected override void PerformOnObject(ITimeStep dt, BreadBoard obj)
			{
				obj.RunBoard(dt);
			}
		}

		public static ILocFile _locFile;
	}
}
