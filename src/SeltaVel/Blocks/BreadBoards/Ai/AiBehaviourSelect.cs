/*
 * A breadboard block that makes one chosen behaviour the active one in the AI pack while its
 * single input is non-zero, and outputs 1 whenever that behaviour is the pack's selected one. The
 * chosen id is kept in BehaviourId, where uint.MaxValue means nothing is chosen. The editor sets
 * that id through a drop-down, and OnAiSet rebuilds the drop-down's items from the pack's
 * behavioural routines each time an AI node is attached. Run both writes and reads the pack's
 * shared selection, so when several of these blocks fire, the one that runs last decides.
 */
using System;
using System.Linq;
using SeltaVel.Ai;
using SeltaVel.Ai.Modules;
using SeltaVel.Common.Circuits;
using SeltaVel.Common.Circuits.Ui;
using SeltaVel.Common.Circuits.Ui.Segments;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts.DropDowns;
using UnityEngine;

namespace SeltaVel.Blocks.BreadBoards.Ai
{
	[LocalBoardComponentScraped("###Breadboards_AI_BehaviourSelect.Attribute_BehaviourSelector", "Behaviour selector", "Selects a behaviour to activate when the input is high")]
	public class AiBehaviourSelect : AiBreadboardModule
	{
		public static ILocFile _locFile = Loc.GetFile("Breadboards_AI_BehaviourSelect");

		[LocalVariableScraped(0U, "###Breadboards_AI_BehaviourSelect.Attribute_BehaviourId", "Behaviour ID", "")]
		public Var<uint> BehaviourId { get; set; } = new Var<uint>(uint.MaxValue);

		public override Guid ComponentTypeId { get; } = new Guid("b8f2f509-459a-4754-bcc6-5d223594c832");

		public override string Description { get; } = _locFile.Get("String_InputIsHigh", "Sets a chosen behaviour as active when the input is high", true);

		public AiBehaviourSelect()
		{
			// If building the menu throws SecurityException, the exception is swallowed and _ddm
			// stays null, so PopulateSegment adds no drop-down and the id can't be picked in the
			// editor.
			try
			{
				this._ddm = new DropDownMenuAlt<uint>(TextAnchor.MiddleCenter);
			}
			catch (System.Security.SecurityException)
			{

			}
			
			base.Width.AlterDefault(150f);
			// One input and one output are created, which matches the fixed count of 1 that the
			// Min/Max properties below report.
			base.CreateInput(false);
			base.CreateOutput(false);
		}

		public override string DescribeInput(int i)
		{
			return _locFile.Get("Return_InputIsAbove0", "Switch that triggers the selection of the behaviour when input is above 0", true);
		}

		public override string DescribeOutput(int i)
		{
			return _locFile.Get("Return_BehaviourIsCurrentlyActive", "Returns 1 if the behaviour is currently active, 0 otherwise", true);
		}

		public override string DescribeOutputLink(int index)
		{
			return _locFile.Get("Return_1IfActive", "1 if active, 0 otherwise", true);
		}

		public override int MaxInputs
		{
			get
			{
				return 1;
			}
		}

		public override int MinInputs
		{
			get
			{
				return 1;
			}
		}

		public override int MaxOutputs
		{
			get
			{
				return 1;
			}
		}

		public override int MinOutputs
		{
			get
			{
				return 1;
			}
		}

		public override bool Run()
		{
			// If inputs are not ready and are latched, Run returns false and leaves both the pack
			// and the output unchanged.
			if (base.AllInputsReadyOrNotLatched)
			{
				// Any non-zero input triggers, so -1 works as well as 1. The Has check means a
				// stored id whose behaviour is no longer in the pack is never written as the
				// selection.
				if (base.GetInputFloat(0) != 0f && base._ai.Master.Pack.Has(this.BehaviourId.Us))
				{
					base._ai.Master.Pack.SelectedBehaviourId.Us = this.BehaviourId.Us;
				}
				// The output reflects the pack's current selection, not this run's input. With a
				// stored id of 7, if anything has set the selection to 7 the output is 1 even when
				// the input is 0; if the selection is 9 the output is 0.
				base.AssignToOutputs<float>((float)((base._ai.Master.Pack.SelectedBehaviourId.Us == this.BehaviourId.Us) ? 1 : 0));
				return true;
			}
			return false;
		}

		public override string GetString()
		{
			// The "None" check comes before the AI check, so an unconfigured block shows "None"
			// even when no AI node is attached.
			if (this.BehaviourId.Us == uint.MaxValue)
			{
				return _locFile.Get("Return_None", "None", true);
			}
			if (this._ai == null)
			{
				return _locFile.Get("Return_NoAi", "NO AI", true);
			}
			// Looks the stored id up by UniqueId. "Missing" covers an id that was saved on the
			// block but has since left the pack.
			AiBaseAbstract aiBaseAbstract = this._ai.Master.Pack.Packages.FirstOrDefault((AiBaseAbstract t) => t.UniqueId == this.BehaviourId.Us);
			if (aiBaseAbstract == null)
			{
				return _locFile.Get("Return_Missing", "Missing", true);
			}
			return aiBaseAbstract.OurId.Name;
		}

		/// <summary>
		/// The list always starts with the "None" item (uint.MaxValue), followed by each
		/// BEHAVIOURAL package in pack order, keyed by its UniqueId. Routines of other types are
		/// left out. This hook is only called with a non-null AI node, so _ai.Master is used here
		/// without a check.
		/// </summary>
		protected override void OnAiSet()
		{
			base.OnAiSet();
			System.Collections.Generic.List<DropDownMenuAltItem<uint>> list = new System.Collections.Generic.List<DropDownMenuAltItem<uint>>();
			list.Add(new DropDownMenuAltItem<uint>
			{
				Name = _locFile.Get("DropDown_None", "None", true),
				ToolTip = _locFile.Get("DropDown_None_Tip", "Unselect all behaviours, this will typically result in the vehicle returning to formation in the fleet", true),
				ObjectForAction = uint.MaxValue
			});
			foreach (AiBaseAbstract aiBaseAbstract in from t in this._ai.Master.Pack.Packages
			where t.RoutineType == AiRoutineType.BEHAVIOURAL
			select t)
			{
				list.Add(new DropDownMenuAltItem<uint>
				{
					Name = aiBaseAbstract.OurId.Name,
					ObjectForAction = aiBaseAbstract.UniqueId,
					ToolTip = _locFile.Format("DropDown_Assign_Tip", "Assign this behaviour (type {0}) when triggered", new object[]
					{
						aiBaseAbstract.GetType().Name
					})
				});
			}
			// SetItems receives the whole array, so a list built for an earlier AI node is not
			// added to.
			this._ddm.SetItems(list.ToArray());
		}

		public override void PopulateSegment(CircuitComponentEditorSegment segment, CircuitBoardDisplay displayer)
		{
			segment.Resize(1, 1);
			if (this._ddm != null)
			{
				// The interpreter gets a predicate that matches an item's id against the stored
				// BehaviourId, and a setter that writes the picked id back to the block.
				segment.AddInterpretter<DropDown<AiBehaviourSelect, uint>>(new DropDown<AiBehaviourSelect, uint>(this, this._ddm, (AiBehaviourSelect I, uint b) => I.BehaviourId == b, delegate(AiBehaviourSelect I, uint b)
				{
					I.BehaviourId.Us = b;
				}));
			}
		}

		public override void PopulateStandardSegment(CircuitComponentStandardEditorSegment segment, CircuitBoardDisplay displayer)
		{
			base.PopulateStandardSegment(segment, displayer);
			// Adds a width adjuster on top of the base controls, so the 150 default set in the
			// constructor can be changed.
			base.CreateWidthAdjuster(segment);
		}

		/// <summary>
		/// Null when the constructor's SecurityException path was taken.
		/// </summary>
		private readonly DropDownMenuAlt<uint> _ddm;
	}
}
