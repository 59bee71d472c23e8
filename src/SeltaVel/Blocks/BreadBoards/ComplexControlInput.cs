/*
 * A breadboard input component that reports whether one chosen control stimulus is active on the
 * construct. Run reads the construct's AdvStimuliiRestricted for stimulusType, turns the result
 * into 1 or 0, caches it in _input and writes it to the component's single output. The cached
 * value feeds DescribeOutputLink and GetString, and the editor drop-down changes stimulusType.
 * GetInput dereferences _construct, so a construct must be assigned before Run;
 * AiBreadboard.RunBoard does this each step through SetConstruct.
 */
using System;
using SeltaVel.Common.Circuits;
using SeltaVel.Common.Circuits.Ui;
using SeltaVel.Common.Circuits.Ui.Segments;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Consoles.Interpretters.Simple;

namespace SeltaVel.Blocks.BreadBoards
{
	/// <summary>
	/// Port for the complex control in the breadboard
	/// </summary>
	[LocalBoardComponentScraped("###Breadboards_ComplexControlInput.Attribute_ComplexControl", "Complex Control", 
		"Outputs 1 if the selected key is pressed and 0 otherwise")]
	public class ComplexControlInput : BreadboardModuleInput
	{
		/// <summary>
		/// Loc file
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Breadboards_ComplexControlInput");

		[LocalVariableScraped(0u, "###Breadboards_ComplexControlInput.Attribute_DriveType", "Drive type", "")]
		public Var<enumStimulus> stimulusType { get; set; } = new Var<enumStimulus>(enumStimulus.Forward);

		public override string Description => _locFile.Format("String_KeyIsPressed", "Outputs 1 if the {0} key is pressed and 0 otherwise.", stimulusType.Us);

		/// <summary>
		/// Describes what each output port is. Currently uses the string from a button click to describe its
		/// function.
		/// </summary>
		public override string DescribeOutput(int i)
		{
			return _locFile.Format("Return_KeyIsOutput", "The {0} key is output here", stimulusType.Us);

		}
		
		public override string DescribeOutputLink(int index)
		{
			// An exact comparison works here because Run only ever stores 0f or 1f in _input.
			if (_input == 1f)
				return _locFile.Format("Return_KeyIsPressed2", "{0} key is pressed", stimulusType.Us);

			return _locFile.Format("Return_KeyIsNotPressed", "{0} key is not pressed", stimulusType.Us);
		}

		/// <summary>
		/// Starts at 0, so before the first Run the link reads "not pressed" and GetString shows
		/// "=0".
		/// </summary>
		private float _input = 0f;

		public override Guid ComponentTypeId => new Guid("8b3cfd67-d335-4198-9414-f892586d9224");

		public ComplexControlInput()
		{
			Width.AlterDefault(100f);

			// Only one output is created, so DescribeOutput can ignore its index.
			CreateOutput();
		}


		public override string GetString()
		{
			return $"{stimulusType.Us}={_input}";
		}
		
		public override bool Run()
		{
			_input = GetInput();
			AssignToOutputs(_input);
			return true;
		}
		
		private float GetInput()
		{
			return _construct.AdvStimuliiRestricted.GetLast(stimulusType.Us) ? 1f : 0f;
		}
		
		public override void PopulateSegment(CircuitComponentEditorSegment segment, CircuitBoardDisplay displayer)
		{
			segment.Resize(1, 1);
			// The predicate marks the entry that matches the current stimulusType, and the setter
			// writes the chosen value into stimulusType.Us.
			segment.AddInterpretter(new DropDown<ComplexControlInput, enumStimulus>(this,
				ModdingDropDownsFtd.DDM_ComplexControllerKey, (ComplexControlInput i, enumStimulus t) => (enumStimulus) i.stimulusType == t, delegate(ComplexControlInput I, enumStimulus t)
				{
					I.stimulusType.Us = t;
				}));
		}
		public override void PopulateStandardSegment(CircuitComponentStandardEditorSegment segment, CircuitBoardDisplay displayer)
		{
			base.PopulateStandardSegment(segment, displayer);

			CreateAddInputButton(segment, displayer);
		}
	}
}
