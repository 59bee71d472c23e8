/*
 * Builds and drives the console window for SubObjectEditor. BuildInterface lays out an
 * introduction, the editor's file tree and a table of type-swap buttons. It adds buttons to resave
 * the selected sub-object or save the one being built on, and each section shows only while its
 * condition holds. While the window is active, UpdateWhenActive draws a clickable green ring at
 * each sub-construct of the construct every frame. Clicking a ring opens the save pop-up for that
 * sub-construct, and the window closes itself once the construct is gone or destroyed.
 */
using System.Collections.Generic;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.TreeSelection;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build
{
	public class SubObjectUi : ConsoleUi<SubObjectEditor>
	{
		public static ILocFile _locFile = Loc.GetFile("Avatar_Build_SubObjectUI");

		public SubObjectUi(SubObjectEditor focus) : base(focus)
		{

		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow consoleWindow = this.NewWindow(0, _locFile.Get("WindowTitle", "Subobject loader and saver", true), new ScaledRectangle(10f, 10f, 500f, 780f));
			consoleWindow.DisplayTextPrompt = false;

			ScreenSegmentStandard standardSegment = consoleWindow.Screen.CreateStandardSegment(InsertPosition.TopOfGui);
			standardSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_MiddleMouseButton", "Welcome to the turret/spinner load and save interface. In the browser below you'll find your saved turrets and spinners. To save a turret or spinner click the green circles that are displayed. You can rotate the camera by holding E or the middle mouse button. Once you've selected a turret / spinner you'll be able to change the type using this UI.", true)));
			ScreenSegmentTreeViewPopUp segmentTreeViewPopUp = consoleWindow.Screen.AddSegment(new ScreenSegmentTreeViewPopUp(consoleWindow.Screen, _focus.Tree), InsertPosition.TopOfGui);
			segmentTreeViewPopUp.SpaceAbove = 20f;
			segmentTreeViewPopUp.SpaceBelow = 20f;

			consoleWindow.Screen.CreateSpace();

			var tableSegment = consoleWindow.Screen.CreateTableSegment(2, 10);
			// Shown only while a valid sub-object is loaded, because the swap buttons and their
			// colour rule read TheSubObject.Blueprint.
			tableSegment.SetConditionalDisplay(HasValidSubObject);
			tableSegment.SqueezeTable = false;
			tableSegment.SpaceBelow = 20f;

			var containerItem = Configured.i.Get<ModificationComponentContainerItem>();

			foreach (SubObjectz.SubObjectType subObjectType in SubObjectz.AllSubObjectsTypes)
			{
				var constructItemDefinition = containerItem.FindUsingTheRuntimeId(subObjectType.SubConstructablePartRunTimeId, out bool foundConstructItemDefinition);
				var blockItemDefinition = containerItem.FindUsingTheRuntimeId(subObjectType.BlockPartRunTimeId, out bool foundBlockItemDefinition);

				// A type gets a button only when both its sub-construct part and its block part
				// resolve to item definitions; a type missing either is skipped.
				if (foundBlockItemDefinition && foundConstructItemDefinition)
				{
					var button = tableSegment.AddInterpretter(SubjectiveButton<SubObjectEditor>.Quick(_focus, constructItemDefinition.ComponentId.Name, new ToolTip(_locFile.Get("Button_SwapToPart_Tip", "Swap to this part", true), 200f), delegate (SubObjectEditor I)
					{
						// The definitions are declared inside the loop, so each button swaps to
						// its own pair.
						I.UpdateTo(constructItemDefinition, blockItemDefinition);
					}));
	
					// Green marks the type whose runtime id matches the loaded blueprint's
					// ItemNumber, and every other type is white.
					button.TextColor = M.m<SubObjectEditor>((SubObjectEditor I) => I.TheSubObject.Blueprint.ItemNumber == constructItemDefinition.ComponentId.RuntimeId ? Color.green : Color.white);
				}
			}

			var saveSegment = consoleWindow.Screen.CreateStandardSegment(InsertPosition.TopOfGui);
            saveSegment.SpaceBelow = 20f;
            saveSegment.SpaceAbove = 20f;

			saveSegment.SetConditionalDisplay(CanResaveSubObject);

            saveSegment.AddInterpretter(SubjectiveButton<SubObjectEditor>.Quick(_focus, _locFile.Get("Button_ResaveSelectedSubobject", "Resave selected sub-object", true), new ToolTip(_locFile.Get("Button_ResaveSelectedSubobject_Tip", "Resave the sub-object you are currently building with. This allows you to permanently change it's base type or save it under a different name", true), 200f), delegate (SubObjectEditor I)
			{
				I.ResaveSelected();
			}));

			var currentSaveButton = consoleWindow.Screen.CreateStandardSegment(InsertPosition.TopOfGui);
			currentSaveButton.SpaceBelow = 20f;
            currentSaveButton.SpaceAbove = 20f;

			currentSaveButton.AddInterpretter(SubjectiveButton<SubObjectEditor>.Quick(_focus, _locFile.Get("Button_CurrentlyBuildingOn", "Save the sub-object you are currently building on", true), new ToolTip(_locFile.Get("Button_CurrentlyBuildingOn_Tip", "Save the sub-object you are currently building on", true), 200f), delegate (SubObjectEditor I)
			{
				I.SaveThisOne(I.SubConstructBeingBuiltOn);
			}));

            // Hidden while building on the main construct, because SubConstructBeingBuiltOn is
            // then null.
            currentSaveButton.SetConditionalDisplay(IsBuildingOnSubConstruct);

			return consoleWindow;
		}

        public override void UpdateWhenActive(ITimeStep t)
        {
            if (_focus.Construct == null || _focus.Construct.Destroyed)
            {
                // Closing here stops the per-frame drawing against a construct that no longer
                // exists.
                DeactivateGui();
                return;
            }

            var drawV = VectorLines.i.Current;

            // Refilled from scratch each frame, so sub-constructs added or removed since the last
            // frame are picked up.
            var a = new List<SubConstruct>();

            _focus.Construct.AllBasics.GetSubConstructsBelowUs(a);

            for (int index = 0; index < a.Count; index++)
            {
	            SubConstruct sc = a[index];

                // The ring's normal follows the sub-construct's up axis, so the ring turns with
                // it.
                drawV.Circle(sc.MainThreadPosition, 1f, Color.green, sc.MainThreadRotation*Vector3.up, 2f, 20);

                // sc is declared inside the loop, so each click handler saves its own
                // sub-construct rather than the last one in the list. Labels count by list
                // position, starting at sc0.
                drawV.AddUiFeedbackForTheLastPlot(_locFile.Format("String_Sc", "sc{0}", index), null, delegate
                {
                    GUISoundManager.GetSingleton().PlayBeep();
                    _focus.SaveThisOne(sc);
                }, null, new ToolTip(_locFile.Format("String_Sc_Tip", "Left click to save this sub-construct (<<{0}>>)", sc.SubConstructName), 200f), sc.MainThreadPosition);
            }
        }

		private bool HasValidSubObject()
		{
			return _focus.TheSubObject != null && _focus.TheSubObject.IsValid;
		}

		private bool CanResaveSubObject()
		{
			return _focus.TheSubObject != null && _focus.TheSubObject.IsValid;
		}

		private bool IsBuildingOnSubConstruct()
		{
			// A destroyed sub-construct hides the save button even while the editor still holds
			// its reference.
			return _focus.SubConstructBeingBuiltOn != null && !_focus.SubConstructBeingBuiltOn.Destroyed;
		}
    }
}
