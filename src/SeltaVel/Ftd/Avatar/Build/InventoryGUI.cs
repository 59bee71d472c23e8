/*
 * Draws the build-mode inventory screen as an immediate-mode GUI singleton. It shows a scrolling
 * column of tabs on the left, a grid of item and prefab buttons, a paint colour bar along the
 * bottom and a 3D preview of the hovered item. Each OnGui pass first recomputes the grid layout in
 * Size, then draws the tabs, then either the tab's block grid or its variant view, then the colour
 * bar. Shared state is the selected item (currentItemSlot), the hovered item and the build
 * interface BM, which Activate sets and OnDeactivateGui clears; choosing an item pushes it to BM
 * and usually closes the screen. Hover is delayed one frame: buttons write mouseOverItemTmp while
 * drawing, and UpdateWhenActive copies it into mouseOverItem.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.Avatar.Build.Search;
using SeltaVel.Ftd.LearningMaterial.Guides;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.Modding.Types.BuildGuides;
using SeltaVel.PlayerProfiles;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.ObjViewer;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using UiSounds = SeltaVel.Core.UiSounds;

namespace SeltaVel.Ftd.Avatar.Build
{
	public class InventoryGUI: SingletonGui
	{
		public class TabStrings
		{
			public string TabName { get; set; }
		    public string TabDescrption { get; set; }
        }

		/// <summary>
		/// Every visible string is looked up by key in this file; it is static so the static
		/// DisplayInfoSigns can use it too.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Avatar_Build_InventoryGUI");
		/// <summary>
		/// Created on first access through Instance and reset to null in TearDown, so the next
		/// access builds a fresh screen.
		/// </summary>
		private static InventoryGUI _instance = null;
	    /// <summary>
	    /// The item that will be placed: set by the constructor, Activate, button clicks and
	    /// SetToItemNumber, and drawn with selectedButtonStyle.
	    /// </summary>
	    private InventoryItemBaseClass currentItemSlot;
	    /// <summary>
	    /// Build interface for the current session; non-null only between Activate and
	    /// OnDeactivateGui, and OnGui closes the screen if it is missing.
	    /// </summary>
	    public I_inventory_cBuild BM;
	    public SO_Inventory SO;
		private MBuild_Ftd _options;
		/// <summary>
		/// Left pixel edge of each grid column (vYPos holds the top of each row); Size rebuilds
		/// both every frame with SO.xPositions and SO.yPositions entries and hands them to
		/// ButtonCreator.
		/// </summary>
		private float[] vXPos = new float[10];
		private float[] vYPos = new float[6];

        /// <summary>
        /// Hover seen in the previous frame, read by the preview and the hotbar strip;
        /// mouseOverItemTmp is written while buttons draw and is only overwritten when another
        /// button reports hover, so the last hovered item persists.
        /// </summary>
        private InventoryItemBaseClass mouseOverItem = null;
		private InventoryItemBaseClass mouseOverItemTmp = null;
	    public InventoryTabSelection TabInfo = new InventoryTabSelection();
        private Vector2 _tabsScroll;
	    
        private BlockSearchDisplayer search = null;

	    private ReleaseHotControl _hotControlRelease = new ReleaseHotControl();
        private float _tooComplexClicked = -1f;


        /// <summary>
        /// Creates the singleton on first use; TearDown clears the field, so a later call creates a
        /// new instance.
        /// </summary>
        public static InventoryGUI Instance => _instance ?? (_instance = new InventoryGUI());

        /// <summary>
        /// Setup order matters: SO must be loaded before anything reads its styles, and
        /// ButtonCreator is created last because Size writes its position arrays on the first
        /// OnGui.
        /// </summary>
        private InventoryGUI()
        {
			_options = ProfileManager.Instance.GetModule<MBuild_Ftd>();
			freePaintMode = new UiDef(_locFile.Get("UI_Paint", "Paint"), Guid.Empty, new ToolTip(_locFile.Get("UI_Paint_Tip", "In painting mode you don't place or remove blocks you simply paint the selected color on to existing blocks"),200)) {Width=6, Height=1,ButtonText = _locFile.Get("UI_Paint_Desc", "Free paint")};
			freePaintMode.BackgroundType = UiBackground.Ribbon;

			var inventoryItemLink = Configured.i.Get<ModificationComponentContainerItem>();

            RegisterWithEvents();

		    SO = LazyLoader.Inventory.Get();

		    // Preselects the item named "Wood block" and opens its tab; if no such item exists,
		    // currentItemSlot stays null and TabInfo keeps its default tab.
		    ItemDefinition item = inventoryItemLink.Find("Wood block", out bool found);
		    if (found)
		    {
		        currentItemSlot = item;
		        TabInfo.SetTab(item.InventoryTabOrVariantId.Reference.Guid);
            }

		    // BM is still null at this point, so this call has no effect; the selection reaches
		    // the build interface later through Activate, clicks or SetToItemNumber.
		    UpdateCurrentItem();

            search = new BlockSearchDisplayer();

            ButtonCreator = new InventoryButton(SO);
        }


	    public InventoryItemBaseClass GetCurrentSelection() => currentItemSlot;

	    /// <summary>
	    /// Promotes the hover recorded during the last draw pass, so detail panels always use a
	    /// complete frame's result.
	    /// </summary>
	    public override void UpdateWhenActive(ITimeStep t)
	    {
		    mouseOverItem = mouseOverItemTmp;
	    }

		protected override void TearDown()
		{
			base.TearDown();

			_instance = null;
		}

        /// <summary>
        /// Recomputed every frame so a screen resize takes effect at once. Example at 1920x1080
        /// with n=5, nButton=40, TabsWidthRequired=200 and a 10x6 grid: gridStartX=210,
        /// xSep=(1920-5-210)/10=170, xSize=161; BottomBarHeight=80, BottomBarStarts=995,
        /// gridStartY=10, ySep=(995-10)/6=164, ySize=139.
        /// </summary>
        private void Size()
        {
			// Tab column width is measured from a fixed sample string in the selected-tab style,
			// so every tab gets the same width.
			SO.TabsWidthRequired = SO.STYLE_SelectedTab.CalcSize(new GUIContent("countermeasures thisp")).x;

			SO.BottomBarHeight = nButton*2;
			SO.BottomBarStarts = Screen.height - SO.BottomBarHeight - n;

			SO.InfoPanelWidth = Screen.width * 0.2f;

			SO.ChecklistHeight = nButton*4;

			// New arrays every frame; callers index them with item and guide grid positions, which
			// must stay below SO.xPositions and SO.yPositions.
			vXPos = new float[SO.xPositions];
			vYPos = new float[SO.yPositions];

		    SO.gridStartX = SO.TabsWidthRequired + 10;
		    SO.gridStartY = n * 2f;

		    // Integer casts truncate, so a few pixels may be left unused at the right and bottom
		    // edges.
		    SO.xSep = (int) ((Screen.width - n - SO.gridStartX)/SO.xPositions);
		    SO.ySep = (int) ((SO.BottomBarStarts - SO.gridStartY)/SO.yPositions);

		    SO.xSize = (int) (SO.xSep*0.95f);
		    SO.ySize = (int) (SO.ySep*0.85f);

		    for (var i = 0; i < vXPos.Length; i++)
			{
				vXPos[i] = SO.gridStartX + i * SO.xSep;
			}

		    for (var i = 0; i < vYPos.Length; i++)
		    {
			    vYPos[i] = SO.gridStartY + i * SO.ySep;
		    }

			ButtonCreator.vXPos = vXPos;
			ButtonCreator.vYPos = vYPos;
        }

		public override void SetGuiSettings()
		{
			GuiSettings.PausesPlay = true;
			GuiSettings.Use1280by800 = false;
		}

		public InventoryItemBaseClass GetMouseOverItem() => mouseOverItem;
		
		/// <summary>
		/// Returns true only when ActivateGui succeeds; only then is BM bound and the item BM is
		/// already building with adopted, otherwise the earlier selection is kept.
		/// </summary>
		public bool Activate(I_inventory_cBuild BM)
		{
			bool value = false;

			if (ActivateGui(GuiActivateType.Spawn))
			{
				this.BM = BM;

			    if (this.BM.BuildingWith.Item != null)
			    {
			        currentItemSlot = this.BM.BuildingWith.Item;
			    }

			    value = true;
            }

            return value;
		}

        /// <summary>
        /// Hands control back to normal building only if BM was in activeInventory mode; other
        /// modes are left alone. BM is then dropped and the preview closed.
        /// </summary>
        public override void OnDeactivateGui()
		{
			if (BM != null && BM.buildMode == enumBuildMode.activeInventory)
			{
				BM.buildMode = enumBuildMode.active;
			}

			BM = null;

			ObjViewer.GetSingleton().EndDisplay();
		}

		/// <summary>
		/// Stops the 3D preview while another GUI covers this screen.
		/// </summary>
		protected override void OnFallenIntoStack()
		{
			ObjViewer.GetSingleton().EndDisplay();
		}

		/// <summary>
		/// rec holds the preview's cell position (x, y) and its span in cells (z, w). Width is z
		/// cell widths plus z-1 separations; for z=2, xSize=161 and xSep=170 that gives 322+170=492
		/// pixels.
		/// </summary>
		private Rect GetBlockDisplayRect()
		{
		    var rec = TabInfo.GetDisplayRect(SO.xPositions,SO.yPositions);
			
			var rect =  new Rect(vXPos[rec.x],vYPos[rec.y],SO.xSize*rec.z + (SO.xSep * (rec.z - 1)),SO.ySize*rec.w + (SO.ySep * (rec.w - 1)));

		    return rect;
		}

		/// <summary>
		/// The button's tooltip is set to the tab name, so GUI.tooltip equal to name means this tab
		/// is hovered and its description is shown.
		/// </summary>
		private void DisplayTab(GUIStyle defaultStyle, string name, string description, Guid group, Complexity Complexity = Complexity.Simple)
		{
			bool isSelected = TabInfo.IsSelected(group);

		    if (GUILayout.Button(new GUIContent(name, null, name), isSelected ? SO.STYLE_SelectedTab : defaultStyle))
		    { 
                UiSounds.GUISoundManager.GetSingleton().PlayBeep();
				TabInfo.SetTab(group);
		    }

		    if (GUI.tooltip == name)
		    {
		        TipDisplayer.Instance.SetTip(new ToolTip(description, 200));
		    }


		    // During a tutorial step that targets this tab, the rectangle of the button just drawn
		    // is highlighted.
		    if (TutorialSettings.CheckThis.ThisGuid(group))
		    {
	            TutorialSettings.Highlight.ThisRect(GUILayoutUtility.GetLastRect());
		    }
        }

		/// <summary>
		/// Tabs are drawn in container order; DesiredOrder is only checked for the value 100, and
		/// the first such tab gets a flexible space before it, pushing it and the tabs after it
		/// away from the earlier ones. The subobject, prefab and back buttons follow, separated by
		/// flexible spaces.
		/// </summary>
		private void DisplayTabs()
		{
			GUILayout.BeginArea(new Rect((float)ConsoleStyles.Instance.BorderPixels, (float)ConsoleStyles.Instance.BorderPixels,( float) SO.TabsWidthRequired, (float)(Screen.height - ConsoleStyles.Instance.BorderPixels * 2)), _locFile.Get("Section_Tabs","Tabs"), SO.tabsPanel);

		    this._tabsScroll = GUILayout.BeginScrollView(this._tabsScroll);

		    bool again = false;

		    var tabs = Configured.i.Get<ModificationComponentContainerInventoryTab>();

		    foreach (InventoryTabDefinition tab in tabs.Components)
		    {
		        if (tab.ToBeDisplayed)
		        {
		            if (tab.DesiredOrder == 100)
		            {
		                if (!again)
		                {
		                    again = true;

		                    GUILayout.FlexibleSpace();
                        }
		            }

		            TabSpace(tab.ScreenSpacingBeforeTab);

		            DisplayTab(SO.tabs, tab.DisplayName.ToString(), tab.Description.ToString(),
		                tab.ComponentId.Guid, tab.Complexity);

		            TabSpace(tab.ScreenSpacingAfterTab);
		        }
		    }

            GUILayout.FlexibleSpace();

		    // Subobjects mode is offered only while BM has a construct that still exists.
		    if (BM.C != null && BM.C.Exists)
			{
				if (GUILayout.Button(new GUIContent(_locFile.Get("Button_SubobjectsMode", "Subobjects mode"), "subobjects"), SO.specialTabs))
				{
					UiSounds.GUISoundManager.GetSingleton().PlayBeep();

				    // The sub-object screen opens before this one closes, so the user moves
				    // straight from one to the other.
				    new SubObjectUi(new SubObjectEditor(BM.GetCC(), BM.GetC())).ActivateGui(GuiActivateType.Still);

					DeactivateGui();
				}
			    if (GUI.tooltip == "subobjects")
			    {
			        TipDisplayer.Instance.SetTip(new ToolTip(_locFile.Get("Tip_BringUp", "Bring up an interface to save and load turrets and spinners."), 200));
			    }
            }

		    GUILayout.FlexibleSpace();


            if (GUILayout.Button(new GUIContent(_locFile.Get("Button_PrefabMode","Prefab mode"), "prefabz"), SO.specialTabs))
			{
                UiSounds.GUISoundManager.GetSingleton().PlayBeep();
                // Passing null to SetLoadPrefab starts prefab mode with nothing loaded, and the
                // inventory closes.
                cBuild.GetSingleton().SetLoadPrefab(null);
				DeactivateGui();
			}
		    if (GUI.tooltip == "prefabz")
		    {
		        TipDisplayer.Instance.SetTip(new ToolTip(_locFile.Get("Tip_BeginPrefabMode","Close the inventory and begin prefab mode. This allows you to copy and paste (or save) chunks of your vehicle."), 200));
		    }



            GUILayout.FlexibleSpace();

			if (GUILayout.Button(_locFile.Get("Button_Back","BACK"), SO.exitTab))
			{
                UiSounds.GUISoundManager.GetSingleton().PlayBeep();
                DeactivateGui();
			}

            GUILayout.EndScrollView();
			GUILayout.EndArea();
		}



		/// <summary>
		/// amount is a fraction of screen height (0.02 on a 1080-pixel screen gives about 21.6
		/// pixels of space); -1 means flexible space; 0 and other negatives add nothing.
		/// </summary>
		private void TabSpace(float amount)
		{
		    if (amount > 0)
		    {
		        GUILayout.Space(Screen.height * amount);
            }
		    else if(amount == -1)
		    {
		        GUILayout.FlexibleSpace();
            }
		}

		/// <summary>
		/// Closes at once when BM or its construct is gone, because every panel below reads them.
		/// </summary>
		public override void OnGui()
		{
			if (BM == null || BM.C == null)
			{
				DeactivateGui();
				return;
			}


            _hotControlRelease.Run();


            // Size must run before any drawing, because the tabs and grid read the SO layout
            // values and position arrays it fills.
            Size();
            DisplayTabs();

			// Variant tabs show the chosen item's variants instead of the normal grid; both views
			// end with the preview.
			if (TabInfo.TabType != enumInventoryTabs.variant)
			{
				TabInfo.DrawCustomBackground(vXPos, vYPos, SO);

				DisplayBlockSelection();

				DisplayBlockDetails();
			}
		    else if (TabInfo.TabType == enumInventoryTabs.variant)
		    {
		        DisplayVariants();

		        DisplayBlockDetails();
            }

		    if (BM != null)
		    {
		        ColorBar();
		    }

		    // A right click over empty space, not over any GUI element, goes up one tab level.
		    if (GuiDisplayer.GetSingleton().EventWrapper.CheckMouse(MouseButton.Right, MousePressType.Test))
		    {
		        if (GuiDisplayBase.MouseOverGuiElement == MouseOverGuiElementStatus.NoElement)
		        {
		            TabInfo.UpOne();
                }
    		}
        }

		private float n => ConsoleStyles.Instance.BorderPixels;

		private float nButton => ConsoleStyles.Instance.HudKeyButtonDimension;

		/// <summary>
		/// Lays out colour swatches 0–18 on the first row and 19–31 on the second, followed by the
		/// free paint button, in the bottom bar between the grid start and the info panel.
		/// </summary>
		private void ColorBar()
		{
			var C_ = BM.GetCC();

			var position = new Rect(SO.gridStartX, SO.BottomBarStarts, Screen.width - SO.gridStartX - n - SO.InfoPanelWidth, (float) SO.BottomBarHeight);

			GUILayout.BeginArea(position);

			GUILayout.BeginHorizontal();

			for (int i = 0; i < 19; i++)
			{
				// Stops drawing immediately when a swatch click has closed the screen.
				if (_ColorButton(C_, i,(int) nButton))
					return;
			}
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();

			for (int i = 19; i < 32; i++)
			{
				if (_ColorButton(C_, i,(int) nButton))
					return;
			}

            freePaintMode.HeightOverride = (int) nButton;
		    freePaintMode.WidthOverride = (int) nButton*6;

            // A nearly transparent current colour (alpha below 0.05) is shown as white with alpha
            // 0.1 so the paint button stays visible; for example alpha 0.02 becomes 0.1.
            var color = C_.Colors.GetColor(BM._colorIndex);
		    if (color.a < 0.05f)
		    {
		        color.a = Math.Max(color.a, 0.1f);
		        color.r = 1f;
		        color.g = 1f;
		        color.b = 1f;
            }

		    freePaintMode.BackgroundTint = color;
		    // Text colour is chosen to contrast with the button tint.
		    freePaintMode.TextTint = Colors.ContrastColor(freePaintMode.BackgroundTint);

            // Any input on the button enters free paint mode and closes the inventory.
            if (freePaintMode.DisplayButton() != InputType.None)
            {
                BM.BeginFreePaint();
                UiSounds.GUISoundManager.GetSingleton().PlayBeep();
                DeactivateGui();
            }

            GUILayout.EndHorizontal();

			GUILayout.EndArea();
		}

	    private readonly UiDef freePaintMode;

		public InventoryButton ButtonCreator;

	    /// <summary>
	    /// Returns true only when a click closed the screen, telling ColorBar to stop drawing.
	    /// Indices 28 and up get the fleet colour tooltip. If the outline element is not found,
	    /// nothing is drawn and false is returned.
	    /// </summary>
	    private bool _ColorButton(MainConstruct C_, int ii, int height)
		{
		    string toolTip;

		    if (ii >= 28)
		    {
                toolTip = _locFile.Get("Tip_CommonSetOfColors","Fleet colors are part of your player profile and allow you to paint your fleet in a common set of colors that you can change whenever you like. Changing this color will update your fleet color profile.");
            }
		    else
		    {
		        toolTip = _locFile.Get("Tip_LeftClick","Left click to select, <color=cyan>right click to edit</color>");
            }

            // Fixed ids for the outline layer and the button functionality looked up in the UI
            // element definitions.
            Guid backgroundEffect = new Guid("2349b49b-74ba-4ba1-986d-ea0ce6db383e");
            Guid functionality = new Guid("d1d370f1-f5c8-47cc-9471-15274e4c474c");

            if (Configured.i.UiElements.Find(backgroundEffect, out UiElementDefinition outline))
            {
                UiDef button = new UiDef(_locFile.Format("UI_Brush","brush{0}",ii), functionality)
                {
                    WidthOverride = height,
                    HeightOverride = height,
                    Selected = BM._colorIndex == ii,
                };

                button.AddLayer(outline);

                // The swatch shows the ColorsRestricted colour at this index, while ColorBar tints
                // the paint button from Colors.
                button.ForegroundTint = C_.ColorsRestricted.GetColor(ii);

                switch (button.DisplayButton(new ToolTip(_locFile.Format("Button_Color","Color <color=cyan>{0}</color>. {1}",StaticConstruct.CItoSShort(ii),toolTip), 200)))
                {
                    case InputType.Left:
                        // Left-clicking the swatch that is already selected closes the screen;
                        // left-clicking another only selects it.
                        if (BM._colorIndex == ii)
                        {
                            DeactivateGui();
                            return true;
                        }

                        BM._colorIndex = ii;
                        break;
                    // A right click opens the colour editor for this index without changing the
                    // selection.
                    case InputType.Right:
                        var index = ii;

                        FtdColorHelp.BringUpColorEditor(C_,index);
                        break;
                }
		    }

		    return false;
		}

		/// <summary>
		/// Updates the selected subobject to display the passed in item, allowing you to change the appearance of turrets and spinners.
		/// </summary>
		public static void ChangeSelectedSubConstructableToTypeAndUpdate(SavedSubObject subObject, int SCIndex, int BIndex)
		{
			// Sets the blueprint's ItemNumber to SCIndex and its first block id to BIndex;
			// BlockIds must hold at least one entry or the index throws.
			Blueprint S = subObject.Blueprint;
			S.ItemNumber = SCIndex;
			S.BlockIds[0] = BIndex;
		}

		/// <summary>
		/// Previews the hovered item only when it is of Item type and the menu is active. With no
		/// hover the preview ends; hovering a prefab leaves any earlier preview as it was.
		/// </summary>
		private void DisplayBlockDetails()
		{
			if (mouseOverItem != null)
			{
				if (MenuActive)
				{
					if (mouseOverItem.GetInventoryObjectType() == InventoryObjectType.Item)
					{
						ItemDefinition vblockToDisplay = mouseOverItem as ItemDefinition;
						ObjViewer.GetSingleton().BeginDisplay(vblockToDisplay, GetBlockDisplayRect());
					}
				}
			}
			else
			{
				ObjViewer.GetSingleton().EndDisplay();
			}
		}

		/// <summary>
		/// Static so other screens can draw the same signs. Each sign whose page id matches is
		/// drawn rotated about its own anchor, and its tooltip key includes the sign's runtime id
		/// so every sign has a distinct hover key. The RotatedUi is disposed by the using block.
		/// </summary>
		public static void DisplayInfoSigns(Guid guidToDisplayOn)
		{
			SO_Inventory SO = LazyLoader.Inventory.Get();

			var InfoSignTypes = Configured.i.Get<ModificationComponentContainerInfoSign>();

			using (var rotUi = new RotatedUi(CameraManager.GetSingleton().CameraTransformer))
			{
				foreach (InfoSignDefinition infoSign in InfoSignTypes.Components)
				{
					if (infoSign.PageToDisplayOn.Reference.Guid == guidToDisplayOn)
					{
						Rect posUi = rotUi.RectChange(new Rect(infoSign.XPosition, infoSign.YPosition, 0, 0));
						rotUi.RotateGuiElement(posUi, infoSign.Rotation, () =>
						{
							Rect labelPosition = rotUi.RectChange(new Rect(infoSign.TopLeftX, infoSign.TopLeftY, infoSign.Width, infoSign.Height));

							GUI.Label(labelPosition, new GUIContent(infoSign.TextToDisplay, _locFile.Format("String_Infosign","infoSign{0}",infoSign.ComponentId.RuntimeId)), SO.STYLE_InfoSign);
							if (GUI.tooltip == _locFile.Format("String_Infosign","infoSign{0}",infoSign.ComponentId.RuntimeId))
							{
								TipDisplayer.Instance.SetTip(new ToolTip(infoSign.ToolTipText, 200));
							}

							return false;
						});
					}
				}
			}
		}

		/// <summary>
		/// With nothing selected there is no variant to show, so the view falls back to the blocks
		/// tab.
		/// </summary>
		private void DisplayVariants()
		{
			if (currentItemSlot == null)
			{
				TabInfo.TabType = enumInventoryTabs.blocks;
				return;
			}

			if (mouseOverItem == null)
			{
				mouseOverItem = currentItemSlot;
			}

			if (search != null)
			{
				if (BM != null)
				{
					search.DisplayOnUi(new Rect(Screen.width - n - SO.InfoPanelWidth, Screen.height - n - SO.ChecklistHeight, SO.InfoPanelWidth, SO.ChecklistHeight), BM.GetCC());
				}
			}

			// Info signs for this tab are drawn before the variant button; if TabInfo has no
			// variant item, nothing after that is drawn.
			DisplayInfoSigns(TabInfo.TabGuid);

			if (TabInfo.GetVariant(out InventoryItemBaseClass item) == false)
			{
				return;
			}

			// Style is the selected style for the current item; otherwise it depends on whether
			// the object type value is 0 (MultiChoice) or not (MultiChoicePrefab).
			var buttonPressed = ButtonCreator.Button(item, item == currentItemSlot ? SO.selectedButtonStyle : (int) item.GetInventoryObjectType() == 0 ? SO.STYLE_MultiChoice : SO.STYLE_MultiChoicePrefab, mouseOverItem == item, true, out bool mouseover);

			if (mouseover)
			{
				mouseOverItem = item;
			}

			// A result of 1 selects this item and closes the screen; 2 switches to the tab the
			// item belongs to.
			if (buttonPressed == 1)
			{
				UiSounds.GUISoundManager.GetSingleton().PlayBeep();
				currentItemSlot = item;
				UpdateCurrentItem();
				DeactivateGui();
			}

			if (buttonPressed == 2)
			{
				TabInfo.SetTab(item.InventoryTabOrVariantId.Reference.Guid);
				UiSounds.GUISoundManager.GetSingleton().PlayBeep();
			}
			else
			{
				var itemLink = Configured.i.Get<ModificationComponentContainerItem>();

				var prefabLink = Configured.i.Get<ModificationComponentContainerPrefab>();

				// An item or prefab counts as part of this tab when its tab id is the tab, its own
				// id is the tab, or its tab id names an item, found by runtime id, whose tab is
				// this tab. DisplayAnItemForSelection then applies its own check on the item's tab
				// id.
				foreach (ItemDefinition itemOrPrefab in itemLink.Components)
				{
					if (itemOrPrefab.DisplayOnInventory)
					{
						bool inTab = false;

						if (itemOrPrefab.InventoryTabOrVariantId.Reference.Guid == TabInfo.TabGuid)
						{
							inTab = true;
						}
						else if (itemOrPrefab.ComponentId.Guid == TabInfo.TabGuid)
						{
							inTab = true;
						}
						else
						{
							ItemDefinition extraItem = itemLink.FindUsingTheRuntimeId(itemOrPrefab.InventoryTabOrVariantId.Reference.RuntimeId, out bool found);
							if (found)
							{
								if (extraItem.InventoryTabOrVariantId.Reference.Guid == TabInfo.TabGuid)
								{
									inTab = true;
								}
							}
						}

						if (inTab)
						{
							DisplayAnItemForSelection(itemOrPrefab);
						}
					}
				}

				foreach (PrefabDefinition prefabDefinition in prefabLink.Components)
				{
					if (prefabDefinition.DisplayOnInventory)
					{
						bool inTab = false;

						if (prefabDefinition.InventoryTabOrVariantId.Reference.Guid == TabInfo.TabGuid)
						{
							inTab = true;
						}
						else if (prefabDefinition.ComponentId.Guid == TabInfo.TabGuid)
						{
							inTab = true;
						}
						else
						{
							ItemDefinition extraItem = itemLink.FindUsingTheRuntimeId(prefabDefinition.InventoryTabOrVariantId.Reference.RuntimeId, out bool found);
							if (found)
							{
								if (extraItem.InventoryTabOrVariantId.Reference.Guid == TabInfo.TabGuid)
								{
									inTab = true;
								}
							}
						}

						if (inTab)
						{
							DisplayAnItemForSelection(prefabDefinition);
						}
					}
				}

				if (mouseOverItem != null)
				{
					// The hotbar strip is drawn below the hovered item's cell at its grid
					// position, offset by one cell height.
					if (mouseOverItem.InventoryTabOrVariantId.Reference.Guid == TabInfo.TabGuid || mouseOverItem.ComponentId.Guid == TabInfo.TabGuid)
					{
						var ySize = (float) SO.ySize;

						var x = vXPos[mouseOverItem.InventoryXPosition];
						var y = (vYPos[mouseOverItem.InventoryYPosition]);
						DisplayMiniToolBarUnderSelection((int)x, (int)(y + ySize));

					}
				}
			}
		}

		/// <summary>
		/// Pulses between black and white: sin(t*4)*0.5+0.5 stays in 0..1 with a period of about
		/// 1.57 seconds; at t=0 it gives 0.5.
		/// </summary>
		private Color GetImportantButtonColor()
		{
			var brightness = (Mathf.Sin(Time.realtimeSinceStartup * 4f) * 0.5f + 0.5f);
			return new Color(brightness, brightness, brightness, 1f);
		}

		/// <summary>
		/// Every displayable item and prefab is offered, and DisplayAnItemForSelection drops those
		/// from other tabs. Then the tab's info signs, the hotbar strip under the hovered item and
		/// the build guide buttons are drawn.
		/// </summary>
		private void DisplayBlockSelection()
		{
			if (mouseOverItem == null)
			{
				mouseOverItem = currentItemSlot;
			}

			if (search != null)
			{
				if (BM != null)
				{
					search.DisplayOnUi(new Rect(Screen.width - n - SO.InfoPanelWidth, Screen.height - n - SO.ChecklistHeight, SO.InfoPanelWidth, SO.ChecklistHeight), BM.GetCC());
				}
			}

			var itemLink = Configured.i.Get<ModificationComponentContainerItem>();

			var prefabLink = Configured.i.Get<ModificationComponentContainerPrefab>();

			var tabLink = Configured.i.Get<ModificationComponentContainerInventoryTab>();

			for (int i = 0; i < itemLink.ComponentCount; i++)
			{
				if (itemLink.Components[i].DisplayOnInventory)
				{
					DisplayAnItemForSelection(itemLink.Components[i]);
				}
			}

			for (int i = 0; i < prefabLink.ComponentCount; i++)
			{
				if (prefabLink.Components[i].DisplayOnInventory)
				{
					DisplayAnItemForSelection(prefabLink.Components[i]);
				}
			}

			DisplayInfoSigns(TabInfo.TabGuid);

			if (mouseOverItem != null)
			{
				if (mouseOverItem.InventoryTabOrVariantId.Reference.Guid == TabInfo.TabGuid)
				{
				    var ySize = (float) SO.ySize;

				    var x = vXPos[mouseOverItem.InventoryXPosition];
                    var y = (vYPos[mouseOverItem.InventoryYPosition]);
				    DisplayMiniToolBarUnderSelection((int)x, (int)(y + ySize));
				    
                }
			}

		    // Guide buttons are inset 12 pixels on each side of their cell; with xSize=161 a guide
		    // button is 137 pixels wide.
		    var offset = 12;

		    // The pulsing tint applies to the guide buttons only and is reset to white at the end
		    // of the method.
		    GUI.backgroundColor = GetImportantButtonColor();

            // Build guides are offered only in single-player games that are not adventures, when
            // the tutorial allows the guidance book and a normal blocks tab is open.
            if (!Net.IsServer && !Net.IsClient && !InstanceSpecification.i.Header.IsAdventure)
            {
                if (TutorialSettings.AvailabilityOf.This(Operation.PressGuidanceBook))
                {
                    if (TabInfo.TabType == enumInventoryTabs.blocks)
                    {
                        InventoryTabDefinition tab = tabLink.Find(TabInfo.TabGuid, out bool found);
                        if (found)
                        {
                            foreach (var buildGuide in tab.BuildGuides.Guides)
                            {
                                if (GUI.Button(new Rect(vXPos[buildGuide.InventoryXPosition] + offset, vYPos[buildGuide.InventoryYPosition] + offset, SO.xSize - 2 * offset, SO.ySize - 2 * offset), new GUIContent(buildGuide.ButtonName, null, buildGuide.ButtonName), SO.STYLE_Locked))
                                {
                                    UiSounds.GUISoundManager.GetSingleton().PlayBeep();
                                    // Pressing a guide closes the inventory and forces build mode
                                    // to stop before the guide screen slides in; if the guide is
                                    // not found, build mode still stops.
                                    DeactivateGui();

                                    cBuild.GetSingleton().StopBuildMode(StopBuildModeType.GameHasForcedAStop, true);

                                    if (Configured.i.BuildGuides.Find(buildGuide.BuildGuideReference.Reference, out BuildGuideDefinition guideDefi))
                                    {
                                        new GuideUi(guideDefi).ActivateGui(GuiActivateType.SlideIn);
                                    }
                                }

                                if (GUI.tooltip == buildGuide.ButtonName)
                                {
                                    TipDisplayer.Instance.SetTip(buildGuide.Tooltip);
                                }
                            }
                        }
                    }
                }
            }

            GUI.backgroundColor = Color.white;
        }

		/// <summary>
		/// Returns null when the item has no valid icon reference or the texture is not found.
		/// </summary>
		private Texture2D TextureForItemIcon(InventoryItemBaseClass item)
		{
			Texture2D texture = null;

			if (item.IconReference.IsValidReference)
			{
				TextureDefinition ttexture = Configured.i.Textures.Find(item.IconReference, out bool found);

				if (found)
				{
					texture = ttexture.Texture.GetTexture();
				}
			}


			return texture;
		}

		/// <summary>
		/// Items from other tabs are skipped. Unlocked items that can be placed on BM.C are
		/// clickable, locked items use the locked style, and the rest use the unavailable style;
		/// the last two cannot be selected.
		/// </summary>
		private void DisplayAnItemForSelection(InventoryItemBaseClass item)
		{
			if (item == null || BM == null) return;

			if (!item.InventoryTabOrVariantId.IsValidReference) return;

			if (TabInfo.TabGuid != item.InventoryTabOrVariantId.Reference.Guid) return;

			var cool = true;
			if (item.Unlock != null)
			{
				var unlockCheck = item.Unlock.Check(5f);
				if (!unlockCheck.status)
				{
					cool = false;
				}
			}



			bool mouseover;

			// The non-short-circuit & evaluates CanYouPlaceOnThis even for locked items.
			if (item.CanYouPlaceOnThis(BM.C) & cool) // thats a way to turn off errors for locked blocks
			{
				var toggle = currentItemSlot == item;

				GUIStyle style = SO.STYLE_Available;

				if (toggle)
				{
					style = SO.selectedButtonStyle;
				}
				else
				{
					if (item.HasVariants)
					{
						if (item.GetInventoryObjectType() == InventoryObjectType.Item)
						{
							style = SO.STYLE_MultiChoice;
						}
						else
						{
							style = SO.STYLE_MultiChoicePrefab;
						}
					}
					else
					{
						if (item.GetInventoryObjectType() == InventoryObjectType.Item)
						{
							style = SO.STYLE_Available;
						}
						else
						{
							style = SO.STYLE_AvailablePrefab;
						}
					}
				}

				if (ButtonCreator.Button(item, style, mouseOverItem == item, false, out mouseover) == 1)
				{
					// An item without variants is chosen and the screen closes; an item with
					// variants is chosen and its own id is opened as the tab, showing its
					// variants.
					currentItemSlot = item;
					UpdateCurrentItem();
					if (!item.HasVariants)
						DeactivateGui();
					else
					{
						TabInfo.SetTab(item.ComponentId.Guid);
					}
				}

			}
			else if (!cool)
			{
				ButtonCreator.Button(item, SO.STYLE_Locked, false, false, out mouseover);
			}
			else
			{
				ButtonCreator.Button(item, SO.STYLE_Unavailable, false, false, out mouseover);
			}




			// Hover is recorded in the temporary field and only takes effect after the next
			// UpdateWhenActive.
			if (mouseover)
			{
				mouseOverItemTmp = item;
			}

		    if (TutorialSettings.CheckThis.ThisGuid(item.ComponentId.Guid))
		    {
                TutorialSettings.Highlight.ThisRect(ButtonCreator.LastRect);
		    }
        }

		/// <summary>
		/// Draws ten hotbar slots labelled (ii+1)%10, so slot index 9 shows "0". The slot already
		/// holding the hovered item is only marked; clicking any other slot calls
		/// ItemSelectionKeyPressed with its index. ToolbarItems must have at least ten entries.
		/// </summary>
		private void DisplayMiniToolBarUnderSelection(int x, int y)
		{
			var M = cBuild.GetSingleton();

			var BOptions = ProfileManager.Instance.GetModule<MBuildToolbar_Ftd>();

			if (M == null)
				return;

			// The strip is one cell wide and a tenth of a cell width tall.
			GUILayout.BeginArea(new Rect(x, y, SO.xSize, SO.xSize/ 10f));
			GUILayout.BeginHorizontal();

			for (int ii = 0; ii < 10; ii++)
			{
				if (BOptions.ToolbarItems[ii] == mouseOverItem)
				{
					GUILayout.Button(new GUIContent(((ii + 1) % 10).ToString(), "this"), SO.toolbarSmallThis);
					if (GUI.tooltip == "this")
					{
						TipDisplayer.Instance.SetTip(_locFile.Format("Tip_HotbarInThisSlot","{0} is already to your hotbar in this slot.",mouseOverItem.ComponentId.Name));
					}
				}
				else if (BOptions.ToolbarItems[ii] != null)
				{
					if (GUILayout.Button(new GUIContent(((ii + 1) % 10).ToString(), "tt" + ii), SO.toolbarSmallFull))
					{
						UiSounds.GUISoundManager.GetSingleton().PlayBeep();
						M.ItemSelectionKeyPressed(ii);
					}
					if (GUI.tooltip == "tt" + ii)
					{
						TipDisplayer.Instance.SetTip(new ToolTip(_locFile.Format("Tip_IsAssigned","{0} is assigned to your hotbar.",BOptions.ToolbarItems[ii].DisplayName), 200));
					}
				}
				else
				{
					if (GUILayout.Button(new GUIContent(((ii + 1) % 10).ToString(), "empty" + ii), SO.toolbarSmall))
					{
						UiSounds.GUISoundManager.GetSingleton().PlayBeep();
						M.ItemSelectionKeyPressed(ii);
					}
					if (GUI.tooltip == "empty" + ii)
					{
						TipDisplayer.Instance.SetTip(_locFile.Format("Tip_PlaceIn","This hotbar slot is currently free. Click to place {0} in it",mouseOverItem.DisplayName));
					}
				}
			}
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Points the inventory at item and returns true when its tab could be opened. Items with
		/// no usable tab of their own are found through their lateral mirror replacement, or
		/// failing that their vertical one; that item's tab is opened but the original item is
		/// selected. Uses the BM argument, not the field.
		/// </summary>
		public bool SetToItemNumber(InventoryItemBaseClass item, I_inventory_cBuild BM)
		{
			if (item.DisplayOnInventory && item.InventoryTabOrVariantId.IsValidReference)
			{
				if (TabInfo.SetTab(item.InventoryTabOrVariantId.Reference.Guid))
				{
					currentItemSlot = item;
					UpdateCurrentItem(BM);
					return true;
				}
			}
			else
			{
				if (item.GetInventoryObjectType() == InventoryObjectType.Item)
				{
					ItemDefinition itemDefi = item as ItemDefinition;

					ItemDefinition itemOther = null;

					if (!itemDefi.MirrorLaterialFlipReplacementReference.IsValidReference || !Configured.i.Get<ModificationComponentContainerItem>().Find(itemDefi.MirrorLaterialFlipReplacementReference.Reference.Guid, out itemOther))
					{
						if (itemDefi.MirrorVerticalFlipReplacementReference.IsValidReference)
						{
							Configured.i.Get<ModificationComponentContainerItem>().Find(itemDefi.MirrorVerticalFlipReplacementReference.Reference.Guid, out itemOther);
						}
					}

					if (itemOther != null)
					{
						if (TabInfo.SetTab(itemOther.InventoryTabOrVariantId.Reference.Guid))
						{
							currentItemSlot = item;
							UpdateCurrentItem(BM);
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Unknown names are ignored, and the result of the lookup-based overload is discarded.
		/// </summary>
		public void SetToItemNumber(string name, I_inventory_cBuild BM)
		{
			ItemDefinition item = Configured.i.Get<ModificationComponentContainerItem>().Find(name, out bool found);

			if (found)
			{
				SetToItemNumber(item, BM);
			}
		}

		/// <summary>
		/// Sends the selection, or null when there is none, to the bound build interface; it does
		/// nothing while no interface is bound.
		/// </summary>
		private void UpdateCurrentItem()
		{
			if (BM != null)
			{
				if (currentItemSlot != null)
				{
					BM.SetBlockToPlace(currentItemSlot);
				}
				else
				{
					BM.SetBlockToPlace(null);
				}
			}
		}

		/// <summary>
		/// Same as the field-based overload but for the given interface, and it also sets both
		/// hover fields to the selection so the preview and hotbar strip follow it right away.
		/// </summary>
		private void UpdateCurrentItem(I_inventory_cBuild BM)
		{
			if (BM != null)
			{
				if (currentItemSlot != null)
				{
					BM.SetBlockToPlace(currentItemSlot);
				}
				else
				{
					BM.SetBlockToPlace(null);
				}
				mouseOverItem = currentItemSlot;
				mouseOverItemTmp = currentItemSlot;
			}
		}
	}
}
