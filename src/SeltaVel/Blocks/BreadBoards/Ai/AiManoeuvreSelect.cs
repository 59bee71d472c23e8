/*
 * A breadboard block that selects one chosen manoeuvre in the AI pack while its single input is
 * non-zero, and reports 1 whenever that manoeuvre is the pack's selected one. ManoeuvreId holds
 * the choice, and uint.MaxValue stands for no choice. When an AI node is attached, OnAiSet fills
 * the editor's drop-down with every SHIP_MANOUEVRE routine in the pack. Because Run writes and
 * then reads the pack's shared SelectedManoeuvreId, several of these blocks can compete, and the
 * value written last remains.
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
	[LocalBoardComponentScraped("###Breadboards_AI_ManoeuvreSelect.Attribute_ManoeuvreSelector", "Manoeuvre selector", "Selects a manoeuvre to activate when the input is high")]
	public class AiManoeuvreSelect : AiBreadboardModule
	{
		public static ILocFile _locFile = Loc.GetFile("Breadboards_AI_ManoeuvreSelect");

		[LocalVariableScraped(0U, "###Breadboards_AI_ManoeuvreSelect.Attribute_ManoeuvreId", "Manoeuvre ID", "")]
		public Var<uint> ManoeuvreId { get; set; } = new Var<uint>(uint.MaxValue);

		public override Guid ComponentTypeId { get; } = new Guid("d6541ce9-354a-4ae4-a168-ed612c418ea7");

		public override string Description { get; } = _locFile.Get("String_InputIsHigh", "Sets a chosen manoeuvre as active when the input is high", true);

		public AiManoeuvreSelect()
		{
			// A SecurityException here is swallowed, which leaves _ddm null. PopulateSegment then
			// adds no editor control for the id.
			try
			{
				this._ddm = new DropDownMenuAlt<uint>(TextAnchor.MiddleCenter);
			}
			catch (System.Security.SecurityException)
			{

			}
			
			base.Width.AlterDefault(150f);
			// Creates the single input and single output that the Min/Max counts of 1 require.
			base.CreateInput(false);
			base.CreateOutput(false);
		}

		public override string DescribeInput(int i)
		{
			return _locFile.Get("Return_InputIsAbove0", "Switch that triggers the selection of the manoeuvre when input is above 0", true);
		}

		public override string DescribeOutput(int i)
		{
			return _locFile.Get("Return_ManoeuvreIsCurrentlyActive", "Returns 1 if the manoeuvre is currently active, 0 otherwise", true);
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
			// When inputs are latched and not ready, Run returns false and neither the pack nor
			// the output is touched.
			if (base.AllInputsReadyOrNotLatched)
			{
				// Negative inputs trigger too, since the test is only non-zero. Has stops an id
				// that is absent from the pack from ever being written as the selection.
				if (base.GetInputFloat(0) != 0f && base._ai.Master.Pack.Has(this.ManoeuvreId.Us))
				{
					base._ai.Master.Pack.SelectedManoeuvreId.Us = this.ManoeuvreId.Us;
				}
				// The output follows the pack's selection, whatever set it. With a stored id of 3,
				// the output is 1 while SelectedManoeuvreId is 3, even with the input at 0, and 0
				// once anything selects 5.
				base.AssignToOutputs<float>((float)((base._ai.Master.Pack.SelectedManoeuvreId.Us == this.ManoeuvreId.Us) ? 1 : 0));
				return true;
			}
			return false;
		}

		public override string GetString()
		{
			// An unset id shows "None" before the AI node is checked, so this label is also shown
			// when no AI node is attached.
			if (this.ManoeuvreId.Us == uint.MaxValue)
			{
				return _locFile.Get("Return_None", "None", true);
			}
			if (this._ai == null)
			{
				return _locFile.Get("Return_NoAi", "NO AI", true);
			}
			// "Missing" is returned when no package in the pack has the stored UniqueId, for
			// example after the manoeuvre has been removed.
			AiBaseAbstract aiBaseAbstract = this._ai.Master.Pack.Packages.FirstOrDefault((AiBaseAbstract t) => t.UniqueId == this.ManoeuvreId.Us);
			if (aiBaseAbstract == null)
			{
				return _locFile.Get("Return_Missing", "Missing", true);
			}
			return aiBaseAbstract.OurId.Name;
		}

		/// <summary>
		/// Builds a fresh list: first the "None" entry with uint.MaxValue, then one entry per
		/// SHIP_MANOUEVRE package in pack order, carrying its UniqueId and a tooltip naming its
		/// runtime type. This hook only runs with a non-null AI node.
		/// </summary>
		protected override void OnAiSet()
		{
			base.OnAiSet();
			System.Collections.Generic.List<DropDownMenuAltItem<uint>> options = new System.Collections.Generic.List<DropDownMenuAltItem<uint>>();
			options.Add(new DropDownMenuAltItem<uint>
			{
				Name = _locFile.Get("DropDown_None", "None", true),
				ToolTip = _locFile.Get("DropDown_None_Tip", "Unselect all manoeuvres, this will typically result in the vehicle returning to formation in the fleet", true),
				ObjectForAction = uint.MaxValue
			});
			foreach (AiBaseAbstract aiBaseAbstract in from t in this._ai.Master.Pack.Packages
			where t.RoutineType == AiRoutineType.SHIP_MANOUEVRE
			select t)
			{
				options.Add(new DropDownMenuAltItem<uint>
				{
					Name = aiBaseAbstract.OurId.Name,
					ObjectForAction = aiBaseAbstract.UniqueId,
					ToolTip = _locFile.Format("DropDown_AssignThisManoeuvre_Tip", "Assign this manoeuvre (type {0}) when triggered", new object[]
					{
						aiBaseAbstract.GetType().Name
					})
				});
			}
			// The whole item array is replaced each time an AI node is set.
			this._ddm.SetItems(options.ToArray());
		}

		public override void PopulateSegment(CircuitComponentEditorSegment segment, CircuitBoardDisplay displayer)
		{
			segment.Resize(1, 1);
			if (this._ddm != null)
			{
				// The predicate compares an item's id to ManoeuvreId, and the setter stores the
				// picked id on the block.
				segment.AddInterpretter<DropDown<AiManoeuvreSelect, uint>>(new DropDown<AiManoeuvreSelect, uint>(this, this._ddm, (AiManoeuvreSelect I, uint b) => I.ManoeuvreId == b, delegate(AiManoeuvreSelect I, uint b)
				{
					I.ManoeuvreId.Us = b;
				}));
			}
		}

		public override void PopulateStandardSegment(CircuitComponentStandardEditorSegment segment, CircuitBoardDisplay displayer)
		{
			base.PopulateStandardSegment(segment, displayer);
			// The width adjuster lets the 150 default width from the constructor be changed.
			base.CreateWidthAdjuster(segment);
		}

		private readonly DropDownMenuAlt<uint> _ddm;
	}
}
