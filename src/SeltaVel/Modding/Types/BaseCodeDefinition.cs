/*
 * Holds a class name and a VariableEditor of named numeric variables, makes copies of them, and
 * draws immediate-mode editor rows for them. GuiEditor assigns each editor call's return value
 * back to ClassName and to each variable's Name and Value, so it has to run on every GUI pass for
 * edits to take effect. Labels and tooltips come from a shared localisation file, with English
 * fallbacks.
 */
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Modding.Types
{
	public class BaseCodeDefinition
	{
		public BaseCodeDefinition()
		{
			// Starts with an empty class name and an empty variable editor, so GuiEditor can loop
			// over Variables without a null check.
			this.ClassName = "";
			this.Variables = new VariableEditor();
		}

		/// <summary>
		/// The class name string is reused, and Variables is copied through its own Copy; a null
		/// Variables stays null in the copy. ViewTheseOptions is not carried over, so it starts
		/// false.
		/// </summary>
		public BaseCodeDefinition Copy()
		{
			return new BaseCodeDefinition
			{
				ClassName = this.ClassName,
				Variables = this.Variables?.Copy()
			};
		}

		public virtual void GuiEditor()
		{
			this.ClassName = MapEditorGuiCommon.StringEditor(BaseCodeDefinition._locFile.Get("Input_Class", "Class name"), this.ClassName, new ToolTip(BaseCodeDefinition._locFile.Get("Input_Class_Tip", "The name of the C# class you want to add to this block"), 200f));
			for (int i = 0; i < this.Variables.VariableCount; i++)
			{
				VariableDefinition variableDefinition = this.Variables.Variables[i];
				// The row label uses the Id, and the value label on the next line reads the Name
				// assigned here, so a rename shows in that label on the same pass.
				variableDefinition.Name = MapEditorGuiCommon.StringEditor(BaseCodeDefinition._locFile.Format("Input_VariableId", "Variable ID {0}", variableDefinition.Id), variableDefinition.Name, new ToolTip(BaseCodeDefinition._locFile.Get("Input_VariableId_Tip", "Edit the name of this variable. It can be retrieved in the code using this name- or the ID."), 200f));
				variableDefinition.Value = MapEditorGuiCommon.EditAttribute(BaseCodeDefinition._locFile.Format("Input_Value", "Value for {0}", variableDefinition.Name), variableDefinition.Value, (StringToNumConversion s) => s.ReturnIfSuccess(0f), new ToolTip(BaseCodeDefinition._locFile.Get("Input_Value_Tip", "Set to 0 for false and 1 for true.  Integers and floats are also accepted."), 200f));
			}
			if (MapEditorGuiCommon.NewButton(BaseCodeDefinition._locFile.Get("Button_AddNewVariable", "Add new variable"), new ToolTip(BaseCodeDefinition._locFile.Get("Button_AddNewVariable_Tip", "Add a variable that you can edit here and retrieve in the code"), 200f)))
			{
				// The new variable raises VariableCount, so its row appears from the next pass
				// onward.
				this.Variables.AddVariable();
			}
		}

		public bool ViewTheseOptions { get; set; }

		public VariableEditor Variables { get; set; }

		public string ClassName { get; set; }

		/// <summary>
		/// Static, so every instance shares one localisation file.
		/// </summary>
		public static ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("Modding_Types_BaseCodeDefinition");
	}
}
