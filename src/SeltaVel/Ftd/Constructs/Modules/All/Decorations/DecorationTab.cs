/*
 * Builds a console tab for editing one Decoration: bars for position, scale and orientation, a
 * searchable mesh picker, and buttons to delete, copy and paste. Each bar reads through a getter
 * lambda and writes through a setter lambda on the focused decoration, so edits go straight to it.
 * GetMeshes supplies the picker's candidates, Filter narrows them by the typed text, and Select
 * stores the pick. Deleting reports back through the window's governing UI cast to IDecorationUi.
 * The copy and paste keys do the same as the buttons.
 */
namespace SeltaVel.Ftd.Constructs.Modules.All.Decorations
{
	using SeltaVel.Core;
	using SeltaVel.Core.Help;
	using SeltaVel.Core.Serialisation.Parameters.Prototypes;
	using SeltaVel.Localisation;
	using SeltaVel.Localisation.Runtime.FileManagers.Files;
	using SeltaVel.Modding;
	using SeltaVel.Modding.Containers;
	using SeltaVel.Modding.Types;
	using SeltaVel.PlayerProfiles;
	using SeltaVel.Ui.Consoles;
	using SeltaVel.Ui.Consoles.Getters;
	using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
	using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
	using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
	using SeltaVel.Ui.Consoles.Segments;
	using SeltaVel.Ui.Tips;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	
	public class DecorationTab : SuperScreen<Decoration>	
	{
		/// <summary>
		/// Fetched once from the profile manager in the constructor, then polled on every late
		/// update for the copy and paste keys.
		/// </summary>
		private FtdKeyMap _keys;
		
		/// <summary>
		/// Filled once by the static constructor and shared by all tabs; each Get call passes
		/// English fallback text along with the key.
		/// </summary>
		public static ILocFile _locFile;
		
		/// <summary>
		/// An index below zero, the default, keeps the base name; a non-negative index names the
		/// tab after it, so index 3 gives the tab name "3" with the tooltip "Edit decoration 3".
		/// </summary>
		public DecorationTab(ConsoleWindow window, Decoration focus, int index = -1) : base(window, focus)
		{
			this._keys = ProfileManager.Instance.GetModule<FtdKeyMap>();
			if (index >= 0)
			{
				base.Name = new Content(index.ToString(), new ToolTip($"Edit decoration {index}", 200f));
			}
		}
		
		
		static DecorationTab()
		{
			_locFile = Loc.GetFile("Decor_Decorations_Decoration");
		}
		
		public override void OnGui()
		{
			base.OnGui();
			// Runs on every GUI pass, after the base has drawn the tab.
			this._focus.LocateMeshContour();
		}
		
		public override void LateUpdateWhenActive()
		{
			// Both keys need Control held and are checked independently; copy is tested first, so
			// if both fire in one frame, the paste sees the settings just copied.
			if (this._keys.IsKey(KeyInputsFtd.Copy, KeyInputEventType.Pressed, ModifierAllows.ControlOn))
			{
				this._focus.Copy();
			}
			if (this._keys.IsKey(KeyInputsFtd.Paste, KeyInputEventType.Pressed, ModifierAllows.ControlOn))
			{
				this._focus.Paste();
			}
			// The base update runs only after the key handling.
			base.LateUpdateWhenActive();
		}
		
		public override void Build()
		{
			base.CreateHeader(_locFile.Get("Header_AdjustPosition", "Adjust position, scale and orientation", true), new ToolTip(_locFile.Get("Header_AdjustPosition_Tip", "Adjusts the position, scale and orientatation of the mesh that will be rendered", true), 200f), InsertPosition.CurrentCursor);
			
			ScreenSegmentStandard adjustSegment = base.CreateStandardSegment(InsertPosition.CurrentCursor);
			
			// Each axis gets its own bar whose getter and setter touch only one component of
			// Positioning, so the three position bars never affect each other.
			var leftRightBar = adjustSegment.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Decoration>.Quick(
				_focus, -10f, 10f, 0.05f, 0f,
				M.m<Decoration>((Decoration I) => I.Positioning.x),
				_locFile.Get("Bar_LeftRightPositioning", "Left right positioning {0}", true),
				(Decoration I, float f) => I.Positioning.x = f,
				new ToolTip(_locFile.Get("Bar_LeftRightPositioning_Tip", "Adjust the left right positioning of the mesh", true), 200f)));
			
			var upDownBar = adjustSegment.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Decoration>.Quick(
				_focus, -10f, 10f, 0.05f, 0f,
				M.m<Decoration>((Decoration I) => I.Positioning.y),
				_locFile.Get("Bar_UpDownPositioning", "Up down positioning {0}", true),
				(Decoration I, float f) => I.Positioning.y = f,
				new ToolTip(_locFile.Get("Bar_UpDownPositioning_Tip", "Adjust the up down positioning of the mesh", true), 200f)));
			
			var forwardBackwardBar = adjustSegment.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Decoration>.Quick(
				_focus, -10f, 10f, 0.05f, 0f,
				M.m<Decoration>((Decoration I) => I.Positioning.z),
				_locFile.Get("Bar_ForwardBackwardPositioning", "Forward backward positioning {0}", true),
				(Decoration I, float f) => I.Positioning.z = f,
				new ToolTip(_locFile.Get("Bar_ForwardBackwardPositioning_Tip", "Adjust the forward backward positioning of the mesh", true), 200f)));
			
			// Rounding is switched off on the text box of every one of the nine bars, so values
			// typed in are not forced to a rounded figure.
			leftRightBar.TextBox.ForceRounding = false;
			upDownBar.TextBox.ForceRounding = false;
			forwardBackwardBar.TextBox.ForceRounding = false;
			
			// The scale bars pass 0.05, 10, 0.05 and 1 where the position bars pass -10, 10, 0.05
			// and 0, and they write to Scaling instead of Positioning.
			var leftRightScaleBar = adjustSegment.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Decoration>.Quick(
				_focus, 0.05f, 10f, 0.05f, 1f,
				M.m<Decoration>((Decoration I) => I.Scaling.x),
				_locFile.Get("Bar_LeftRightScaling", "Left right scaling {0}", true),
				(Decoration I, float f) => I.Scaling.x = f,
				new ToolTip(_locFile.Get("Bar_LeftRightScaling_Tip", "Adjust the left right scaling of the mesh", true), 200f)));
			
			var upDownScaleBar = adjustSegment.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Decoration>.Quick(
				_focus, 0.05f, 10f, 0.05f, 1f,
				M.m<Decoration>((Decoration I) => I.Scaling.y),
				_locFile.Get("Bar_UpDownScaling", "Up down scaling {0}", true),
				(Decoration I, float f) => I.Scaling.y = f,
				new ToolTip(_locFile.Get("Bar_UpDownScaling_Tip", "Adjust the up down scaling of the mesh", true), 200f)));
			
			var forwardBackwardScaleBar = adjustSegment.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Decoration>.Quick(
				_focus, 0.05f, 10f, 0.05f, 1f,
				M.m<Decoration>((Decoration I) => I.Scaling.z),
				_locFile.Get("Bar_ForwardBackwardScaling", "Forward backward scaling {0}", true),
				(Decoration I, float f) => I.Scaling.z = f,
				new ToolTip(_locFile.Get("Bar_ForwardBackwardScaling_Tip", "Adjust the forward backward scaling of the mesh", true), 200f)));
			
			leftRightScaleBar.TextBox.ForceRounding = false;
			upDownScaleBar.TextBox.ForceRounding = false;
			forwardBackwardScaleBar.TextBox.ForceRounding = false;
			
			// The getter passes the stored angle through Angles.FixRot180To180 and Rounding.R1
			// before it is shown, while the setter stores the bar value unchanged.
			var yawBar = adjustSegment.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Decoration>.Quick(
				_focus, -180f, 180f, 0.1f, 0f,
				M.m<Decoration>((Decoration I) => Rounding.R1(Angles.FixRot180To180(I.Orientation.y))),
				_locFile.Get("Bar_Yaw", "Yaw {0}", true),
				(Decoration I, float f) => I.Orientation.y = f,
				new ToolTip(_locFile.Get("Bar_Yaw_Tip", "Adjust the yaw of the mesh", true), 200f)));
			
			// Pitch is negated in both directions and limited to -90 to 90: a bar value of 30
			// stores Orientation.x as -30, and the getter negates it back to 30.
			var pitchBar = adjustSegment.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Decoration>.Quick(
				_focus, -90f, 90f, 0.1f, 0f,
				M.m<Decoration>((Decoration I) => -Rounding.R1(Angles.FixRot180To180(I.Orientation.x))),
				_locFile.Get("Bar_Pitch", "Pitch {0}", true),
				(Decoration I, float f) => I.Orientation.x = -f,
				new ToolTip(_locFile.Get("Bar_Pitch_Tip", "Adjust the pitch of the mesh", true), 200f)));
			
			var rollBar = adjustSegment.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Decoration>.Quick(
				_focus, -180f, 180f, 0.1f, 0f,
				M.m<Decoration>((Decoration I) => Rounding.R1(Angles.FixRot180To180(I.Orientation.z))),
				_locFile.Get("Bar_Roll", "Roll {0}", true),
				(Decoration I, float f) => I.Orientation.z = f,
				new ToolTip(_locFile.Get("Bar_Roll_Tip", "Adjust the roll of the mesh", true), 200f)));
			
			yawBar.TextBox.ForceRounding = false;
			pitchBar.TextBox.ForceRounding = false;
			rollBar.TextBox.ForceRounding = false;
			
			adjustSegment.AddInterpretter(Quick.SliderInt<Decoration>(
				_focus, (Decoration I) => "Color", (Func<float, string>)null));
			
			base.CreateHeader(_locFile.Get("Header_Pick", "Pick a mesh", true), new ToolTip(_locFile.Get("Header_Pick_Tip", "Pick a mesh to render", true), 200f), InsertPosition.CurrentCursor);
			
			ScreenSegmentStandard meshSegment = base.CreateStandardSegment(InsertPosition.CurrentCursor);
			// Wraps GetMeshes as the searcher's source of candidates for the focused decoration.
			var vsat = new VSAT<List<ModComponentAbstract>, Decoration>(new Func<Decoration, List<ModComponentAbstract>>(this.GetMeshes));
			
			// The searcher takes, in order, its label, tooltip, candidate source, Filter, a
			// display-name function, a per-entry tooltip and Select as the pick handler.
			var searcher = new Searcher<Decoration, ModComponentAbstract>(
				this._focus,
				M.m<Decoration>(_locFile.Get("Button_Filter", "Filter:", true)),
				M.m<Decoration>(new ToolTip(_locFile.Get("Button_Filter_Tip", "Select a mesh to use", true), 200f)),
				vsat,
				new Func<ModComponentAbstract, string, bool>(this.Filter),
				M.m<ModComponentAbstract>((Func<ModComponentAbstract, string>)((ModComponentAbstract I) => {
					// Item definitions are tried first, then object definitions; any other
					// component falls back to ToString.
					var invItem = I as InventoryItemBaseClass;
					if (invItem != null) 
					{ 
						return invItem.DisplayName.ToString(); 
                    }
					else 
                    {
						var objectDefinition = I as ObjectDefinition;
						if (objectDefinition != null) 
						{ 
							return objectDefinition.DisplayName.ToString(); 
                        }
						else 
						{ 
							return I.ToString(); 
                        }
                    }
                })),
				M.m<ModComponentAbstract>((Func<ModComponentAbstract, IToolTip>)((ModComponentAbstract I) => new ToolTip(I.Description.ToString(), 200f))),
				new Action<Decoration, ModComponentAbstract>(this.Select), 
				Array.Empty<string>());
			
			meshSegment.AddInterpretter(searcher);
			
			base.CreateSpace(0);
			
			ScreenSegmentStandardHorizontal screenSegmentStandardHorizontal = base.CreateStandardHorizontalSegment();
			screenSegmentStandardHorizontal.SpaceBelow = 30f;
			
			screenSegmentStandardHorizontal.AddInterpretter(SubjectiveButton<Decoration>.Quick(
				_focus, 
				_locFile.Get("Button_DeleteDecoration", "Delete decoration", true),
				new ToolTip(_locFile.Get("Button_DeleteDecoration_Tip", "Permanently delete this decoration", true), 200f),
				(Decoration I) => 
				{
					// The decoration is deleted before the governing UI is told; that UI is
					// reached with an "as" cast to IDecorationUi.
					I.Delete();
					(base.Window._governingUi as IDecorationUi).DecorationDeleted(this);
				}
			));
			
			screenSegmentStandardHorizontal.AddInterpretter(SubjectiveButton<Decoration>.Quick(
				this._focus, 
				_locFile.Get("Button_Copy", "Copy", true),
				new ToolTip(_locFile.Get("Button_Copy_Tip", "Copy the settings of this decoration", true), 200f),
				(Decoration I) => I.Copy()
			));
			
			var subjectiveButton = screenSegmentStandardHorizontal.AddInterpretter(SubjectiveButton<Decoration>.Quick(
				this._focus, 
				_locFile.Get("Button_Paste", "Paste", true),
				new ToolTip(_locFile.Get("Button_Paste_Tip", "Paste the settings of this decoration", true), 200f),
				(Decoration I) => I.Paste()
			));
			
			// The paste button fades while CopyPaster reports nothing ready to paste for a
			// Decoration.
			subjectiveButton.FadeOut = M.m<Decoration>((Decoration I) => 
				!CopyPaster.ReadyToPaste<Decoration>(I)
			);
			
			base.CreateSpace(0);
			// The movement controls go at the bottom of this tab, after a spacer, built from the
			// focus's manager and the focus itself.
			new DecorationMovement(this._focus.OurManager, this._focus).AddMovementScreen(this);
		}
		
		/// <summary>
		/// Item definitions come first, then object definitions; only entries whose MeshReference
		/// is a valid reference are kept, and each call builds a new list.
		/// </summary>
		private List<ModComponentAbstract> GetMeshes(Decoration mim)
		{
			List<ItemDefinition> items = Configured.i.Get<ModificationComponentContainerItem>().Components;
			List<ObjectDefinition> objects = Configured.i.Objects.Components;
			
			return items.Where(delegate (ItemDefinition t)
			{
				return t.MeshReference.IsValidReference;
			}).Cast<ModComponentAbstract>().Concat(objects.Where(delegate (ObjectDefinition t)
			{
				return t.MeshReference.IsValidReference;
			})).ToList<ModComponentAbstract>();
		}
		
		/// <summary>
		/// The filter is a case-insensitive substring test on the name, then the runtime id, then
		/// the Guid; the first hit returns true. An empty filter matches every entry, since
		/// Contains of an empty string is true.
		/// </summary>
		private bool Filter(ModComponentAbstract md, string filter)
		{
			filter = filter.ToLower();
			
			if (md.ToString().ToLower().Contains(filter))
			{
				return true;
			}
			else if (md.ComponentId.RuntimeId.ToString().ToLower().Contains(filter))
            {
                return true;
            }
            else
            {
                return md.ComponentId.Guid.ToString().ToLower().Contains(filter);
            }
        }
		
		private void Select(Decoration mim, ModComponentAbstract selected)
		{
			// Only the chosen component's Guid is stored; position, scale and orientation stay as
			// they were.
			mim.MeshGuid.Us = selected.ComponentId.Guid;
		}
	}
}
