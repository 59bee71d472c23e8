/*
 * Draws a strategic-map command panel for a selection of forces using Unity's immediate-mode
 * GUILayout, with one row of buttons per group of actions. Callers fill the selection with
 * AddForce and empty it with ClearForces, then call DisplayPanel on every GUI pass. DisplayPanel
 * first rebuilds the list of AI nodes from the selected forces, because the AI mode buttons read
 * that list. Every button goes through DisplayButtonNew with two tri-state summaries, built by
 * GetApplicability or a sibling: one decides whether the button shows and how tall it is, the
 * other tints it by how many forces already have that setting. A click runs an optional list
 * action once and an optional per-force action for each selected force, and most of these forward
 * the change to sync singletons such as FleetForceChangeSync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SeltaVel.Ai;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Ftd;
using SeltaVel.Ftd.Constructs.Modules.Main.Docking;
using SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation;
using SeltaVel.Ftd.Game.Retrofit;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using UnityEngine;
using AiUiBuilder = SeltaVel.Ai.AiUiBuilder;
using GuiAbstractBase = SeltaVel.Ui.Displayer.Types.GuiAbstractBase;
using GuiDisplayer = SeltaVel.Ui.Displayer.GuiDisplayer;
using ILocFile = SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile;
using MGraphicOptions_Ftd = SeltaVel.PlayerProfiles.MGraphicOptions_Ftd;
using ProfileManager = SeltaVel.PlayerProfiles.ProfileManager;
using Strings = SeltaVel.Core.Help.Strings;
using Ftd.Planets.Factions.Players;

namespace SeltaVel.FromTheDepths.Planets.Map
{
	/// <summary>
	/// Button states are not cached: every draw recomputes them from the live forces and AI nodes,
	/// so a setting changed elsewhere shows up on the next GUI pass.
	/// </summary>
	public class ForceButtonPanel
	{
		/// <summary>
		/// Localisation file shared by all panels and loaded once by the static constructor; each
		/// Get or Format call passes a key together with English text.
		/// </summary>
		public static ILocFile _locFile;

		/// <summary>
		/// The current selection, walked by every button action; AddForce keeps it free of
		/// duplicates, which would otherwise apply a change twice to the same force.
		/// </summary>
		public List<Force> _forces = new List<Force>();

		/// <summary>
		/// AI nodes taken from the selected forces' mainframe blocks, rebuilt by GatherAI at the
		/// start of each DisplayPanel call; the firing and movement buttons read and change only
		/// these nodes.
		/// </summary>
		private List<AiNode> _AI = new List<AiNode>();

		/// <summary>
		/// Horizontal gap in pixels between button groups in the modes row.
		/// </summary>
		private float Spacing = 10f;

		/// <summary>
		/// Tri-state summary of a predicate over a set: All when every item passes (an empty set
		/// also gives All), None when no item passes, Some for a mix. It is used both to show or
		/// hide a button and to tint it.
		/// </summary>
		private enum Applicability
		{
			All,
			None,
			Some
		}

		/// <summary>
		/// Predicate type taken by CheckState.
		/// </summary>
		private delegate bool ForceStateChecker(Force f);

		/// <summary>
		/// List action called once per click with the whole selection; used for toggles that must
		/// decide from the selection as a whole.
		/// </summary>
		private delegate void AllForceFunction(List<Force> f);

		/// <summary>
		/// Per-force action that DisplayButtonNew calls once for each selected force, in list
		/// order.
		/// </summary>
		private delegate void SingleForceFunction(Force f);

		public delegate void Fn();

		public int ForceCount
		{
			get
			{
				return this._forces.Count;
			}
		}

		public int AICount
		{
			get
			{
				return this._AI.Count;
			}
		}

		/// <summary>
		/// Empties the selection only; _AI keeps its old nodes until the next DisplayPanel call
		/// rebuilds it.
		/// </summary>
		public void ClearForces()
		{
			this._forces.Clear();
		}

		/// <summary>
		/// Runs once before the type is first used, so _locFile is ready before any panel draws.
		/// </summary>
		static ForceButtonPanel()
		{
			_locFile = Loc.GetFile("Maps_Editors_ForceButtons");
		}

		/// <summary>
		/// A linear Contains check keeps each force at most once, so adding the same force again
		/// does nothing.
		/// </summary>
		public void AddForce(Force f)
		{
			if ((!this._forces.Contains(f)))
			{
				this._forces.Add(f);
			}
		}

		/// <summary>
		/// Draws the whole panel inside a fixed 1600 by 1600 area at (x, y). With an empty
		/// selection it returns before drawing anything, so the helpers below always run with at
		/// least one force.
		/// </summary>
		public void DisplayPanel(float x, float y)
		{
			if (ForceCount == 0)
			{
				return;
			}
			// Must run before DisplayModes, which reads AICount and the node list. Rebuilding on
			// every call keeps _AI in step with forces that were added, removed, or gained or lost
			// mainframes.
			GatherAI();
			GUILayout.BeginArea(new Rect(x, y, 1600f, 1600f));
			GUILayout.BeginVertical(new GUILayoutOption[]
			{

			});
			DisplayModes();
			DisplayOther();
			DisplayMisc();
			// The resource view flag picks between the expanded supply layout and a lone toggle.
			// Both branches draw the same COMMODITIES_MAP toggle; only its tint differs.
			var options = ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>();
			if (options.ViewSpecialResourceView)
			{
				GUILayout.BeginHorizontal(new GUILayoutOption[]
				{

				});
				// currentState All tints the toggle green while the resource view is open.
				// fnSingle is an empty delegate, so the toggle flips once per click rather than
				// once per force.
				DisplayButtonNew(Applicability.All, Applicability.All, FtdUiDefs.COMMODITIES_MAP, delegate (List<Force> f)
				{
					options.ToggleResourceView();
				}, delegate (Force f)
				{ }, 1f, 1f, null);
				// The supply mode buttons share the toggle's row; the material and energy rows and
				// the chain index row follow below it.
				PutInTheSupplyModeButtons();
				GUILayout.EndHorizontal();
				DisplayResource();
				DisplayChainIndexButtons();
			}
			else
			{
				GUILayout.BeginHorizontal(new GUILayoutOption[]
				{
				});
				// currentState None leaves the toggle white while the view is closed.
				DisplayButtonNew(Applicability.All, Applicability.None, FtdUiDefs.COMMODITIES_MAP, delegate (List<Force> f)
				{
					options.ToggleResourceView();
				}, delegate (Force f)
				{ }, 1f, 1f, null);
				GUILayout.EndHorizontal();
			}
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Draws six buttons that set supply chain index 0 to 5. Each one shows only when at least
		/// one selected force has supply type Cargo or Creator and lacks the ResourceIsSeparate
		/// flag, and its tint reflects how many forces already sit at that index. With defScale 0.6
		/// each button is 0.8 × 0.6 = 0.48 wide and high, or 0.36 high when only some forces
		/// qualify.
		/// </summary>
		private void DisplayChainIndexButtons()
		{
			var defScale = 0.6f;
			GUILayout.BeginHorizontal(new GUILayoutOption[]
				{

				});
			// The list action is empty and the index change happens per force. DisplayButtonNew
			// walks the whole selection, so a click sets the index on every selected force,
			// including any that failed the visibility predicate.
			DisplayButtonNew(GetApplicability(_forces, delegate (Force t)
			{
				return (((t.ZENLELIX.SupplyType == SupplyType.Cargo) || (t.ZENLELIX.SupplyType == SupplyType.Creator)) && !t.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate));
			}), GetApplicability(_forces, (Force t) => t.ZENLELIX.SupplyChainIndex == 0), FtdUiDefs.HIERARCHY_0, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyChainIndex(f, 0);
			}, defScale, defScale, null);
			DisplayButtonNew(GetApplicability(_forces, delegate (Force t)
			{
				return ((t.ZENLELIX.SupplyType == SupplyType.Cargo) || (t.ZENLELIX.SupplyType == SupplyType.Creator)) && !t.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate);
			}), GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.SupplyChainIndex == 1;
			}), FtdUiDefs.HIERARCHY_1, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyChainIndex(f, 1);
			}, defScale, defScale, null);
			DisplayButtonNew(GetApplicability(_forces, delegate (Force t)
			{
				return ((t.ZENLELIX.SupplyType == SupplyType.Cargo) || (t.ZENLELIX.SupplyType == SupplyType.Creator)) && !t.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate);
			}), GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.SupplyChainIndex == 2;
			}), FtdUiDefs.HIERARCHY_2, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyChainIndex(f, 2);
			}, defScale, defScale, null);
			DisplayButtonNew(GetApplicability(_forces, delegate (Force t)
			{
				return ((t.ZENLELIX.SupplyType == SupplyType.Cargo) || (t.ZENLELIX.SupplyType == SupplyType.Creator)) && !t.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate);
			}), GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.SupplyChainIndex == 3;
			}), FtdUiDefs.HIERARCHY_3, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyChainIndex(f, 3);
			}, defScale, defScale, null);
			DisplayButtonNew(GetApplicability(_forces, delegate (Force t)
			{
				return ((t.ZENLELIX.SupplyType == SupplyType.Cargo) || (t.ZENLELIX.SupplyType == SupplyType.Creator)) && !t.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate);
			}), GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.SupplyChainIndex == 4;
			}), FtdUiDefs.HIERARCHY_4, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyChainIndex(f, 4);
			}, defScale, defScale, null);
			DisplayButtonNew(GetApplicability(_forces, delegate (Force t)
				{
					return ((t.ZENLELIX.SupplyType == SupplyType.Cargo) || (t.ZENLELIX.SupplyType == SupplyType.Creator)) && !t.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate);
				}), GetApplicability(_forces, (Force t) => t.ZENLELIX.SupplyChainIndex == 5), FtdUiDefs.HIERARCHY_5, delegate (List<Force> f)
				{
				}, delegate (Force f)
				{
					FleetForceChangeSync.Instance.ChangeSupplyChainIndex(f, 5);
				}, defScale, defScale, null);
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Draws the four supply type buttons and, outside battle, three gift buttons. Creator,
		/// Cargo and User share the visibility summary a, so they appear when any selected force
		/// lacks ResourceIsSeparate. Each button's tint reflects how many forces already use that
		/// type.
		/// </summary>
		private void PutInTheSupplyModeButtons()
		{
			var a = GetApplicability(_forces, delegate (Force t)
			{
				return !t.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate);
			});
			var defScale = 1f;
			GUILayout.BeginHorizontal(new GUILayoutOption[]
			{});
			DisplayButtonNew(a, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.SupplyType == SupplyType.Creator;
			}), FtdUiDefs.SUPPLY_CREATOR, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyType(f, SupplyType.Creator);
			}, defScale, defScale, null);
			DisplayButtonNew(a, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.SupplyType == SupplyType.Cargo;
			}), FtdUiDefs.SUPPLY_CARGO, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyType(f, SupplyType.Cargo);
			}, defScale, defScale, null);
			DisplayButtonNew(a, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.SupplyType == SupplyType.User;
			}), FtdUiDefs.SUPPLY_USER, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyType(f, SupplyType.User);
			}, defScale, defScale, null);
			// Visibility is fixed at All, so Off appears for every selection, even one where all
			// forces carry ResourceIsSeparate.
			DisplayButtonNew(Applicability.All, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.SupplyType == SupplyType.Off;
			}), FtdUiDefs.SUPPLY_Off, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyType(f, SupplyType.Off);
			}, defScale, defScale, null);
			GUILayout.Space(10f);
			// The gift buttons are drawn only while BattleOrchestrator.Battling is false.
			if (!BattleOrchestrator.Battling)
			{
				// Shown when any selected force's fleet reports CanIBuildBlocks. The state
				// predicate always returns false, so the summary is None and the button stays
				// white. A click calls Gift with the button's amount for each selected force.
				DisplayButtonNew(GetApplicability(_forces, (Force t) => t.Fleet.CanIBuildBlocks()), GetApplicability(_forces, delegate (Force t)
				{
					return false;
				}), FtdUiDefs.Gift1k, delegate (List<Force> f)
				{
				}, delegate (Force f)
				{
					FleetForceChangeSync.Instance.Gift(f, 1000f);
				}, defScale, defScale, null);
				DisplayButtonNew(GetApplicability(_forces, delegate (Force t)
				{
					return t.Fleet.CanIBuildBlocks();
				}), GetApplicability(_forces, delegate (Force t)
				{
					return false;
				}), FtdUiDefs.Gift10k, delegate (List<Force> f)
				{
				}, delegate (Force f)
				{
					FleetForceChangeSync.Instance.Gift(f, 10000f);
				}, defScale, defScale, null);
				DisplayButtonNew(GetApplicability(_forces, delegate (Force t)
				{
					return t.Fleet.CanIBuildBlocks();
				}), GetApplicability(_forces, delegate (Force t)
				{
					return false;
				}), FtdUiDefs.Gift100k, delegate (List<Force> f)
				{
				}, delegate (Force f)
				{
					FleetForceChangeSync.Instance.Gift(f, 100000f);
				}, defScale, defScale, null);
			}
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Draws two rows of ten buttons, material procurement first and energy procurement second,
		/// with rowGap = 30 × 0.2 = 6 pixels above, between and below them. All twenty share one
		/// visibility summary and appear when any selected force lacks ResourceIsSeparate. The
		/// percent buttons use a fifth of defScale for width, about 0.8 × 0.6666667 / 5 ≈ 0.107,
		/// against ≈ 0.533 for the others; all of them are ≈ 0.533 high.
		/// </summary>
		private void DisplayResource()
		{
			var applicability = GetApplicability(_forces, delegate (Force t)
			{
				return !t.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate);
			});
			var rowGap = 30f * 0.2f;
			var defScale = 0.6666667f;
			GUILayout.Space(rowGap);
			GUILayout.BeginHorizontal(new GUILayoutOption[]
			{

			});
			// The tint shows how many forces already use this material level. A click writes
			// MaterialProcurement through ChangeSupplyZenlelixValue on every selected force.
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.MaterialProcurement == ResourceProcurement.Empty;
			}), FtdUiDefs.MATERIAL_EMPTY, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.MaterialProcurement, ResourceProcurement.Empty);
			}, defScale, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.MaterialProcurement == ResourceProcurement.OnePercent;
			}), FtdUiDefs.ONE_PERCENT, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				// The ONE_PERCENT, FIVE_PERCENT and TEN_PERCENT defs are drawn again in the energy
				// row. DisplayButtonNew sets their tint and size on each draw, so the material
				// row's state does not carry over into the energy row.
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.MaterialProcurement, ResourceProcurement.OnePercent);
			}, defScale / 5f, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.MaterialProcurement == ResourceProcurement.FivePercent;
			}), FtdUiDefs.FIVE_PERCENT, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.MaterialProcurement, ResourceProcurement.FivePercent);
			}, defScale / 5f, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.MaterialProcurement == ResourceProcurement.TenPercent;
			}), FtdUiDefs.TEN_PERCENT, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.MaterialProcurement, ResourceProcurement.TenPercent);
			}, defScale / 5f, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.MaterialProcurement == ResourceProcurement.Minimal;
			}), FtdUiDefs.MATERIAL_MINIMUM, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.MaterialProcurement, ResourceProcurement.Minimal);
			}, defScale, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.MaterialProcurement == ResourceProcurement.Low;
			}), FtdUiDefs.MATERIAL_LOW, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.MaterialProcurement, ResourceProcurement.Low);
			}, defScale, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.MaterialProcurement == ResourceProcurement.Medium;
			}), FtdUiDefs.MATERIAL_MEDIUM, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.MaterialProcurement, ResourceProcurement.Medium);
			}, defScale, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.MaterialProcurement == ResourceProcurement.High;
			}), FtdUiDefs.MATERIAL_HIGH, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.MaterialProcurement, ResourceProcurement.High);
			}, defScale, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.MaterialProcurement == ResourceProcurement.SuperHigh;
			}), FtdUiDefs.MATERIAL_SUPERHIGH, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.MaterialProcurement, ResourceProcurement.SuperHigh);
			}, defScale, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.MaterialProcurement == ResourceProcurement.Full;
			}), FtdUiDefs.MATERIAL_FULL, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.MaterialProcurement, ResourceProcurement.Full);
			}, defScale, defScale, null);
			GUILayout.EndHorizontal();
			GUILayout.Space(rowGap);
			GUILayout.BeginHorizontal(new GUILayoutOption[]
			{
				});
			// Same layout as the material row, but these buttons read and write EnergyProcurement.
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.EnergyProcurement == ResourceProcurement.Empty;
			}), FtdUiDefs.ENERGY_EMPTY, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.EnergyProcurement, ResourceProcurement.Empty);
			}, defScale, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.EnergyProcurement == ResourceProcurement.OnePercent;
			}), FtdUiDefs.ONE_PERCENT, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.EnergyProcurement, ResourceProcurement.OnePercent);
			}, defScale / 5f, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.EnergyProcurement == ResourceProcurement.FivePercent;
			}), FtdUiDefs.FIVE_PERCENT, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.EnergyProcurement, ResourceProcurement.FivePercent);
			}, defScale / 5f, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.EnergyProcurement == ResourceProcurement.TenPercent;
			}), FtdUiDefs.TEN_PERCENT, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.EnergyProcurement, ResourceProcurement.TenPercent);
			}, defScale / 5f, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.EnergyProcurement == ResourceProcurement.Minimal;
			}), FtdUiDefs.ENERGY_MINIMUM, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.EnergyProcurement, ResourceProcurement.Minimal);
			}, defScale, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.EnergyProcurement == ResourceProcurement.Low;
			}), FtdUiDefs.ENERGY_LOW, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.EnergyProcurement, ResourceProcurement.Low);
			}, defScale, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.EnergyProcurement == ResourceProcurement.Medium;
			}), FtdUiDefs.ENERGY_MEDIUM, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.EnergyProcurement, ResourceProcurement.Medium);
			}, defScale, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.EnergyProcurement == ResourceProcurement.High;
			}), FtdUiDefs.ENERGY_HIGH, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.EnergyProcurement, ResourceProcurement.High);
			}, defScale, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.EnergyProcurement == ResourceProcurement.SuperHigh;
			}), FtdUiDefs.ENERGY_SUPERHIGH, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.EnergyProcurement, ResourceProcurement.SuperHigh);
			}, defScale, defScale, null);
			DisplayButtonNew(applicability, GetApplicability(_forces, delegate (Force t)
			{
				return t.ZENLELIX.EnergyProcurement == ResourceProcurement.Full;
			}), FtdUiDefs.ENERGY_FULL, delegate (List<Force> f)
			{
			}, delegate (Force f)
			{
				FleetForceChangeSync.Instance.ChangeSupplyZenlelixValue(f, enumConstructableSpecialInfo.EnergyProcurement, ResourceProcurement.Full);
			}, defScale, defScale, null);
			GUILayout.EndHorizontal();
			GUILayout.Space(rowGap);
		}

		/// <summary>
		/// Clears and refills _AI from each selected force. Forces whose C is null or does not
		/// report Exists are skipped, and so are null entries in the mainframe store. A force with
		/// two mainframes contributes two nodes, so the AI mode summaries count mainframes rather
		/// than forces.
		/// </summary>
		private void GatherAI()
		{
			_AI.Clear();
			foreach (var force in _forces)
			{
				if ((force.C == null) || (!force.C.Exists))
				{
					continue;
				}
				foreach (var block in force.C.iBlockTypeStorage.MainframeStore.Blocks)
				{
					if ((block != null))
					{
						_AI.Add(block.Node);
					}
				}
			}
		}

		/// <summary>
		/// Draws firing and movement mode buttons for the gathered AI nodes, then travel
		/// restriction and speed buttons for the selected vehicles. The AI buttons are skipped when
		/// no node was gathered, and the vehicle buttons when no selected force is a vehicle.
		/// </summary>
		private void DisplayModes()
		{
			GUILayout.BeginHorizontal(new GUILayoutOption[]
			{});
			if (AICount != 0)
			{
				// Clears the selected flag on all six AI mode defs before they are drawn, so their
				// look here comes from the tint that DisplayButtonNew sets.
				FtdUiDefs._firingIsOff.SetSelected(false);
				FtdUiDefs._firingIsOn.SetSelected(false);
				FtdUiDefs._movementOff.SetSelected(false);
				FtdUiDefs._movementAuto.SetSelected(false);
				FtdUiDefs._movementPatrol.SetSelected(false);
				FtdUiDefs._movementFleet.SetSelected(false);
				// fnSingle is null, so ChangeAIWeaponMode runs once over all AI nodes instead of
				// once per force.
				DisplayButtonNew(HasAiFiringMode(FiringType.Off), IsAiFiringMode(FiringType.Off), FtdUiDefs._firingIsOff,
					delegate(List<Force> fList) { ChangeAIWeaponMode(FiringType.Off); }, null);
				DisplayButtonNew(HasAiFiringMode(FiringType.On), IsAiFiringMode(FiringType.On), FtdUiDefs._firingIsOn,
					delegate(List<Force> fList) { ChangeAIWeaponMode(FiringType.On); }, null);
				GUILayout.Space(Spacing);
				// HasAiMode decides visibility and IsAIMode sets the tint. For example, with three
				// nodes of which two are in Patrol, IsAIMode(Patrol) returns Some and the Patrol
				// button turns cyan.
				DisplayButtonNew(HasAiMode(MovementType.Off), IsAIMode(MovementType.Off), FtdUiDefs._movementOff,
					delegate(List<Force> fList) { ChangeAIMode(MovementType.Off); }, null);
				DisplayButtonNew(HasAiMode(MovementType.Autonomous), IsAIMode(MovementType.Autonomous), FtdUiDefs._movementAuto,
					delegate(List<Force> fList) { ChangeAIMode(MovementType.Autonomous); }, null);
				DisplayButtonNew(HasAiMode(MovementType.Patrol), IsAIMode(MovementType.Patrol), FtdUiDefs._movementPatrol,
					delegate(List<Force> fList) { ChangeAIMode(MovementType.Patrol); }, null);
				// Fleet movement is offered only while no battle is active.
				if (!BattleOrchestrator.Active)
				{
					DisplayButtonNew(HasAiMode(MovementType.Fleet), IsAIMode(MovementType.Fleet), FtdUiDefs._movementFleet,
						delegate(List<Force> fList) { ChangeAIMode(MovementType.Fleet); }, null);
				}
				GUILayout.Space(Spacing);
			}
			// Vehicles only. The travel and speed summaries are computed over this filtered list,
			// so non-vehicle forces do not affect the tint.
			var l = _forces.Where(delegate(Force t) { return t.GetConstructableType() == enumConstructableTypes.vehicle; }).ToList();
			if (l.Count > 0)
			{
				// Visibility is fixed at All and the state comes from vehicles only. The click
				// still goes through DisplayButtonNew, which calls ChangeTravelMode for every
				// force in _forces.
				DisplayButtonNew(Applicability.All, GetApplicability(l, delegate(Force t) { return t.ZENLELIX.TravelRestrictions == ForceTravelRestrictions.Water; }),
					FtdUiDefs.FORCE_WATER_MODE, null, delegate (Force t) { FleetForceChangeSync.Instance.ChangeTravelMode(t, ForceTravelRestrictions.Water); });
				DisplayButtonNew(Applicability.All, GetApplicability(l, delegate(Force t) { return t.ZENLELIX.TravelRestrictions == ForceTravelRestrictions.AllTerrain; }),
					FtdUiDefs.FORCE_ALLTERRAIN_MODE, null, delegate (Force t) { FleetForceChangeSync.Instance.ChangeTravelMode(t, ForceTravelRestrictions.AllTerrain); });
				DisplayButtonNew(Applicability.All, GetApplicability(l, delegate(Force t) { return t.ZENLELIX.TravelRestrictions == ForceTravelRestrictions.Land; }),
					FtdUiDefs.FORCE_LAND_MODE, null, delegate (Force t) { FleetForceChangeSync.Instance.ChangeTravelMode(t, ForceTravelRestrictions.Land); });
				DisplayButtonNew(Applicability.All, GetApplicability(l, delegate(Force t) { return t.ZENLELIX.TravelRestrictions == ForceTravelRestrictions.Air; }),
					FtdUiDefs.FORCE_AIR_MODE, null, delegate (Force t) { FleetForceChangeSync.Instance.ChangeTravelMode(t, ForceTravelRestrictions.Air); });
			}
			if (l.Count > 0)
			{
				GUILayout.Space(Spacing);
				// Cruise speed appears when any vehicle reports CruiseSpeedValid, and is drawn at
				// 0.75 height when only some do.
				DisplayButtonNew(
					GetApplicability(l,
						delegate(Force t) { return (t.GetConstructableType() == enumConstructableTypes.vehicle) && t.ZENLELIX.CruiseSpeedValid; }),
					GetApplicability(l, delegate(Force t) { return t.ZENLELIX.SpeedSetting == SpeedSetting.CruiseSpeed; }), FtdUiDefs.CruiseSpeed, null,
					delegate (Force t) { FleetForceChangeSync.Instance.SpeedSetting(t, SpeedSetting.CruiseSpeed); });
				// Every force in l is a vehicle, so this summary is always All and Top Speed
				// always shows at full height whenever l is non-empty.
				DisplayButtonNew(GetApplicability(l, delegate(Force t) { return t.GetConstructableType() == enumConstructableTypes.vehicle; }),
					GetApplicability(l, delegate(Force t) { return t.ZENLELIX.SpeedSetting == SpeedSetting.TopSpeed; }), FtdUiDefs.TopSpeed, null,
					delegate (Force t) { FleetForceChangeSync.Instance.SpeedSetting(t, SpeedSetting.TopSpeed); });
			}
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Draws play, pull, merge, split, warp, build and flagship buttons. Most groups need at
		/// least one selected force that is not a drone, and several need exactly one selected
		/// force.
		/// </summary>
		private void DisplayOther()
		{
			if (ForceCount == 0)
			{
				return;
			}
			GUILayout.BeginHorizontal(new GUILayoutOption[]
			{});
			if (_forces.Any(delegate(Force t) { return !t.MothershipAndDrone.IsDrone; }))
			{
				// Play appears when any force may be played, and its tint reflects how many are
				// out of play. Because the button also appears for a mixed selection, the
				// per-force action checks CanIPlayForce again so only permitted forces are played.
				DisplayButtonNew(CheckState(f => { return ForceManager.Instance.CanIPlayForce(f) == enumForcePlayPermission.OK; }),
					CheckState(f => { return !f.IsInPlay; }), FtdUiDefs.PLAY_FORCE, delegate
					{
					},
					delegate(Force f)
					{
						if (ForceManager.Instance.CanIPlayForce(f) == enumForcePlayPermission.OK)
						{
							ForcePlayingAndPulling.PlayForce(f, PlayPullRequestSource.Player);
						}
					});
				// Priority change appears for forces whose play permission is canChangePriority. A
				// click calls SpawnOrderChange with 0 for every selected force, without checking
				// each force again.
				DisplayButtonNew(
					CheckState(f => { return ForceManager.Instance.CanIPlayForce(f) == enumForcePlayPermission.canChangePriority; }),
					CheckState(f => { return !f.IsInPlay; }), FtdUiDefs.INCREASE_PRIORITY, delegate
					{
					},
					delegate(Force f) { BattleOrchestratorSync.Instance.SpawnOrderChange(f, 0); });
				// Pull and withdraw both call PullForce. They differ only in which CanIPullForce
				// result, OK or withdraw, gates the button and the per-force call.
				DisplayButtonNew(CheckState(f => { return ForceManager.Instance.CanIPullForce(f) == enumForcePullPermission.OK; }),
					CheckState(f => { return f.IsInPlay; }), FtdUiDefs.PULL_FORCE, delegate
					{
					},
					delegate(Force f)
					{
						if (ForceManager.Instance.CanIPullForce(f) == enumForcePullPermission.OK)
						{
							ForcePlayingAndPulling.PullForce(f, PlayPullRequestSource.Player);
						}
					});
				DisplayButtonNew(CheckState(f => { return ForceManager.Instance.CanIPullForce(f) == enumForcePullPermission.withdraw; }),
					CheckState(f => { return f.IsInPlay; }), FtdUiDefs.WITHDRAW, delegate
					{
					},
					delegate(Force f)
					{
						if (ForceManager.Instance.CanIPullForce(f) == enumForcePullPermission.withdraw)
						{
							ForcePlayingAndPulling.PullForce(f, PlayPullRequestSource.Player);
						}
					});
			}
			if (_forces.Any(delegate(Force t) { return !t.MothershipAndDrone.IsDrone; }))
			{
				// Merging needs at least two forces. FleetHelper's verdict picks the normal merge
				// def or the one for mixed movement types, and any other result hides the button.
				// The merge runs once over the whole list.
				if (ForceCount > 1)
				{
					var enumFleetMergeRequestReturn = FleetHelper.CanSelectedForcesMergeToNewFleet(_forces);
					if (enumFleetMergeRequestReturn == global::enumFleetMergeRequestReturn.OK)
					{
						DisplayButtonNew(Applicability.All, Applicability.None, FtdUiDefs.MERGE_FORCES, delegate (List<Force> f)
							{
								FleetDistributionChangeSync.Instance.MergeAllForcesIntoANewFleet(f);
							}, delegate (Force f)
							{ });
					}
					else if (enumFleetMergeRequestReturn == global::enumFleetMergeRequestReturn.MixedMovementTypes)
					{
						DisplayButtonNew(
							Applicability.All, Applicability.None, FtdUiDefs.MERGE_FORCES_WITH_STRUCTURES, delegate (List<Force> f)
							{
								FleetDistributionChangeSync.Instance.MergeAllForcesIntoANewFleet(f);
							}, delegate (Force f)
							{ });
					}
				}
			}
			if (_forces.Any(delegate(Force t) { return !t.MothershipAndDrone.IsDrone; }))
			{
				if (!BattleOrchestrator.Active)
				{
					// Split appears outside battle when any selected force reports
					// IsOnlyNonDroneForceInFleet as false. A click calls
					// MoveForceIntoNewFleetAndTakeDrones for every selected force.
					DisplayButtonNew(CheckState(delegate(Force f) { return !f.IsOnlyNonDroneForceInFleet(); }), Applicability.None, FtdUiDefs.SPLIT_FORCES,
						delegate
						{
						},
						delegate(Force f) { FleetDistributionChangeSync.Instance.MoveForceIntoNewFleetAndTakeDrones(f); });
				}
			}
			if (ForceCount == 1)
			{
				// Warp needs exactly one force, so f[0] is that force. Its warp options are
				// checked again when the button is clicked.
				DisplayButtonNew(GetApplicability(_forces, (Force f) => f.GetWarpOptions() != enumWarpOptions.none), Applicability.None, FtdUiDefs.WARP_TO_FORCE,
					delegate(List<Force> f)
					{
						if (f[0].GetWarpOptions() != enumWarpOptions.none)
						{
							StrategicAndTacticalActions.TeleportToForce(f[0]);
						}
					}, delegate
					{
					});
			}
			if (ForceCount == 1)
			{
				// Build is offered for a single force only when the instance enables build mode
				// and the tutorial allows Build. During battle the force must be included and not
				// withdrawn, during the setup phase build is never offered, and otherwise the
				// force must lack ResourceIsSeparate and must not be a blueprint.
				if (InstanceSpecification.i.Header.CommonSettings.BuildModeRules == BuildModeRules.Enabled)
				{
					if (TutorialSettings.AvailabilityOf.This(Operation.Build))
					{
						DisplayButtonNew(
							GetApplicability(_forces, delegate(Force f)
							{
								if (BattleOrchestrator.Battling)
								{
									return f.BattleInfo.IncludedInBattle && !f.BattleInfo.Withdrawn;
								}
								if (BattleOrchestrator.SetupPhase)
								{
									return false;
								}
								return !f.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate)
										&& (f.State != enumForceState.Blueprint);
							}), Applicability.None, FtdUiDefs._build, delegate(List<Force> f)
							{
								StrategicAndTacticalActions.BuildOnThisForce(f[0]);
							}, delegate
							{
							});
					}
				}
			}
			// Make Flagship appears outside battle for a single non-drone force that is not
			// already flagship and whose fleet type is moving.
			if (!BattleOrchestrator.Active)
			{
				if (_forces.Any(delegate(Force t) { return !t.MothershipAndDrone.IsDrone; }))
				{
					if (ForceCount == 1 && !_forces[0].IsFlagship)
					{
						if (_forces[0].Fleet.GetFleetType() == enumFleetType.moving)
						{
							DisplayButtonNew(Applicability.All, Applicability.None, FtdUiDefs.MAKE_FLAGSHIP, delegate(List<Force> f)
							{
								f[0].MakeFlagship();
							}, delegate
							{
							});
						}
					}
				}
			}
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Draws repair, rename, duplicate, retrofit, scrap, AI editor, docking and fuel buttons.
		/// Single-force actions copy the force or fleet into a local before building the delegate,
		/// so a popup callback that fires later still targets that object even if the selection has
		/// changed or been cleared.
		/// </summary>
		private void DisplayMisc()
		{
			GUILayout.BeginHorizontal(new GUILayoutOption[]
			{});
			// Begin repairs always shows and turns green when every force is repairing. Its
			// tooltip, from GetRepairCostToolTip, lists the material each force needs.
			DisplayButtonNew(Applicability.All,
				GetApplicability(_forces, delegate(Force ff) { return ff.ZENLELIX.RepairMode == RepairMode.Repairing; }), FtdUiDefs.BEGIN_REPAIRS, delegate
				{
				}, delegate (Force f)
				{ FleetForceChangeSync.Instance.InvokeOutOfPlayRepairs(f); }, 1f, 1f, GetRepairCostToolTip());
			// End repairs appears only when at least one force is repairing, and turns green when
			// every force's repair mode is Off.
			DisplayButtonNew(GetApplicability(_forces, delegate(Force ff) { return ff.ZENLELIX.RepairMode == RepairMode.Repairing; }),
				GetApplicability(_forces, delegate(Force ff) { return ff.ZENLELIX.RepairMode == RepairMode.Off; }), FtdUiDefs.END_REPAIRS, delegate
				{
				}, delegate (Force f)
				{ FleetForceChangeSync.Instance.StopOutOfPlayRepairs(f); }, 1f, 1f, null);
			if (ForceCount == 1)
			{
				var forceForLambda = _forces[0];
				// Opens a text popup prefilled with the current name and sets
				// CleanStringFilenameNoFullStop as its CleanAction. The rename is sent only when
				// the callback's b is true.
				DisplayButtonNew(Applicability.All, Applicability.None, FtdUiDefs.FORCE_NAME, delegate (List<Force> f)
				{
					GuiPopUp.Instance.Add(new PopupTextInput(_locFile.Get("Popup_RenameForce", "Rename Force", true), _locFile.Format("Popup_RenameForce_Tip", "Rename {0}", forceForLambda.Name), forceForLambda.Name,
						_locFile.Get("Popup_RenameForce_Desc", "Force name:", true), delegate(string s, bool b)
						{
							if (b)
							{
								FleetForceChangeSync.Instance.Rename(forceForLambda, s);
							}
						})
					{
						CleanAction = Strings.CleanStringFilenameNoFullStop
					});
				}, delegate (Force f)
				{ });
			}
			// Fleet rename requires every selected force to be in one fleet, so _forces[0].Fleet
			// stands for all of them.
			if (FleetHelper.AreAllForcesInSameFleet(_forces))
			{
				var fleetForLambda = _forces[0].Fleet;
				DisplayButtonNew(Applicability.All, Applicability.None, FtdUiDefs.FLEET_NAME, delegate (List<Force> f)
				{
					GuiPopUp.Instance.Add(new PopupTextInput(_locFile.Get("Popup_RenameFleet", "Rename Fleet", true), _locFile.Format("Popup_RenameFleet_Tip", "Rename {0}", fleetForLambda.Name), fleetForLambda.Name,
						_locFile.Get("Popup_RenameFleet_Desc", "Fleet name:", true), delegate(string s, bool b)
						{
							if (b)
							{
								FleetForceChangeSync.Instance.Rename(fleetForLambda, s);
							}
						})
					{
						CleanAction = Strings.CleanStringFilenameNoFullStop
					});
				}, delegate (Force f)
				{ });
			}
			if (!BattleOrchestrator.Active)
			{
				if (ForceManager.Instance.GameTypeSupportsPlayPull())
				{
					// Duplicate appears outside battle when the game type supports play and pull,
					// and requests one duplicate per selected force.
					DisplayButtonNew(Applicability.All, Applicability.None, FtdUiDefs.DUPLICATE_FORCE, delegate
					{
					},
						delegate(Force f) { FleetForceChangeSync.Instance.RequestForceDuplication(f); });
				}
			}
			if (InstanceSpecification.i.Header.CommonSettings.BuildModeRules == BuildModeRules.Enabled)
			{
				if (!BattleOrchestrator.Active)
				{
					if (TutorialSettings.AvailabilityOf.This(Operation.Retrofit))
					{
						// The full retrofit UI is offered for a single force whose C is null or
						// not scrapping, and which lacks ResourceIsSeparate.
						if (ForceCount == 1)
						{
							var forceForLambda = _forces[0];
							if ((forceForLambda.C == null) || (!forceForLambda.C.IsScrapping))
							{
								if (!forceForLambda.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate))
								{
									DisplayButtonNew(Applicability.All, Applicability.None, FtdUiDefs.RETROFIT, delegate (List<Force> f)
										{
											new RetrofitUi(new RetrofitOptions(forceForLambda)).ActivateGui(GuiActivateType.LargeDefaults);
										},
										delegate (Force f)
										{ });
								}
							}
						}
						// Quick retrofit appears only when no selected force is scrapping or
						// carries ResourceIsSeparate; CheckForUplift then runs for each force.
						if (!_forces.Any(
							t => ((t.C != null) && t.C.IsScrapping) || t.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate)))
						{
							DisplayButtonNew(Applicability.All, Applicability.None, FtdUiDefs.RETROFIT_QUICK, delegate (List<Force> f)
							{
							},
								delegate(Force f) { RetrofitWizard.CheckForUplift(f); });
						}
					}
				}
			}
			if (ForceCount == 1)
			{
				var forceForLambda = _forces[0];
				// The scrap options apply to a single non-blueprint force whose C is null or not
				// in the scrapping state.
				if (forceForLambda.State != enumForceState.Blueprint)
				{
					if ((forceForLambda.C == null) || (forceForLambda.C.State != enumConstructableState.scrapping))
					{
						if (ForceManager.Instance.GameTypeSupportsPlayPull())
						{
							if (TutorialSettings.AvailabilityOf.This(Operation.BuildListScrap))
							{
								if (!forceForLambda.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate))
								{
									// Recycle asks for confirmation, then scraps by state: InPlay
									// and OutOfPlay use different sync calls, both passing the
									// force's FactionId, and any other state does nothing.
									DisplayButtonNew(Applicability.All, Applicability.None, FtdUiDefs.RECYCLE_FORCE, delegate (List<Force> f)
										{
											GuiPopUp.Instance.Add(new PopupConfirmation("",
												_locFile.Format("Popup_DeadBlueprint", "Are you sure you want to scrap {0} and return it to a dead blueprint?", forceForLambda.Name), delegate(bool b)
												{
													if (b)
													{
														if (forceForLambda.State == enumForceState.InPlay)
														{
															ForceScrappingSync.Instance.ScrapInPlayAndMakeDeadBlueprint(forceForLambda,
																forceForLambda.FactionId);
														}
														else if (forceForLambda.State == enumForceState.OutOfPlay)
														{
															ForceScrappingSync.Instance.ScrapOutOfPlayAndMakeDeadBlueprint(forceForLambda,
																forceForLambda.FactionId);
														}
													}
												}, "Yes", "No"));
										},
										delegate(Force f) { });
								}
							}
						}
						if (TutorialSettings.AvailabilityOf.This(Operation.BuildListScrap))
						{
							if (!forceForLambda.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate))
							{
								// Kill uses the same confirmation and state dispatch as recycle,
								// but calls the complete-destroy variants, which take only the
								// force.
								DisplayButtonNew(Applicability.All, Applicability.None, FtdUiDefs.KILL_FORCE, delegate (List<Force> f)
									{
										GuiPopUp.Instance.Add(new PopupConfirmation("",
											_locFile.Format("Popup_ScrapAndDestroy", "Are you sure you want to scrap {0} and destroy it completely?", forceForLambda.Name), delegate(bool b)
											{
												if (b)
												{
													if (forceForLambda.State == enumForceState.InPlay)
													{
														ForceScrappingSync.Instance.ScrapInPlayAndCompletelyDestroy(forceForLambda);
													}
													else if (forceForLambda.State == enumForceState.OutOfPlay)
													{
														ForceScrappingSync.Instance.ScrapOutOfPlayAndCompletelyDestroy(forceForLambda);
													}
												}
											}, "Yes", "No"));
									},
									delegate(Force f) { });
							}
						}
					}
				}
				// A blueprint force gets a wipe button instead, which destroys the dead blueprint
				// after confirmation.
				if (forceForLambda.State == enumForceState.Blueprint)
				{
					if (TutorialSettings.AvailabilityOf.This(Operation.BuildListScrap))
					{
						if (!forceForLambda.ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate))
						{
							DisplayButtonNew(Applicability.All, Applicability.None, FtdUiDefs.KILL_FORCE_BLUEPRINT, delegate (List<Force> f)
								{
									GuiPopUp.Instance.Add(new PopupConfirmation("",
										_locFile.Format("Popup_PermanentlyWipeBlueprint", "Are you sure you want to permanently wipe blueprint {0}?", forceForLambda.Name), delegate(bool b)
										{
											if (b)
											{
												FleetForceChangeSync.Instance.DestroyDeadBlueprint(forceForLambda);
											}
										}, "Yes", "No"));
								},
								delegate(Force f) { });
						}
					}
				}
			}
			// Edit AI appears when any force has at least one AI node. It collects nodes from all
			// selected forces in order and opens at most four editors; with six nodes, k runs from
			// 0 to 3. The windows are spread across the screen whenever more than one node was
			// found, even if only some of them were opened.
			DisplayButtonNew(
				GetApplicability(_forces,
					delegate(Force t) { return (t.C != null) && t.C.Exists && (t.C.NodeSets.AiNodes.NodeCount > 0); }), Applicability.None,
				FtdUiDefs.EDIT_AI, delegate(List<Force> f)
				{
					var l = f.Where((Force t) => t.C != null).SelectMany((Force tt) => tt.C.NodeSets.AiNodes.Nodes).ToList();
					if (l.Count > 0)
					{
						for (var k = 0; k < Math.Min(4, l.Count); k++)
						{
							AiUiBuilder.LaunchUi(l[k], GuiActivateType.Stack,
								_locFile.Format("String_Ai", "AI of {0} on {1}", l[k].Name, l[k].C.Main.GetForce().Name));
						}
						if (l.Count > 1)
						{
							GuiDisplayer.GetSingleton().EvenOutUisAcrossTheScreen();
						}
					}
				}, delegate (Force f)
				{ });
			// Dock appears when any force is the target of a tractor beam, and its tint reflects
			// how many are being tractored.
			DisplayButtonNew(
				GetApplicability(_forces,
					delegate(Force t) { return (t.C != null) && t.C.DockingRestricted.AmITargetOfBeam(); }),
				GetApplicability(_forces,
					delegate(Force t) { return (t.C != null) && t.C.DockingRestricted.AmIBeingTractored(); }),
				FtdUiDefs._dock,
				delegate(List<Force> list)
				{
					// If any beam target is being tractored, the click turns the beam off on all
					// targets; otherwise it turns it on. For example, with two targets of which
					// one is tractored, isTractored is true and both get SetOnOff(false).
					var isTractored = list.Any(tt => tt.C != null && tt.C.DockingRestricted.AmIBeingTractored());

					foreach (var mainConstruct in list.Where(tt => tt.C != null && tt.C.DockingRestricted.AmITargetOfBeam()).Select(t => t.C))
					{
						mainConstruct.Docking.TractorBeamTargettingUs.SetOnOff(!isTractored);
					}
				},
				delegate(Force f)
				{ });
			// Fuel production appears when any force's CommodityProductionPerSecond is above zero.
			// It uses the same rule as docking (if any force is on, all are turned off, otherwise
			// all are turned on), applied in the list action to every selected force; fnSingle is
			// null, so each force changes once.
			DisplayButtonNew(GetApplicability(_forces,
					delegate(Force t) { return t.ZENLELIX.CommodityProductionPerSecond > 0f; }),
				GetApplicability(_forces,
					delegate(Force t) { return t.ZENLELIX.FuelProductionOnOff; }), FtdUiDefs.EnableFuelProduction,
				list =>
				{
					var isEnabled = list.Any(t => t.ZENLELIX.FuelProductionOnOff);
					list.ForEach(t => FleetForceChangeSync.Instance.ChangeFuelProcessingOnOff(t, !isEnabled));
				}, null);
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Builds the repair button's tooltip, 400 wide. A single force gets one sentence with its
		/// missing material or a full-health note. Several forces get a header plus one line each,
		/// showing "none" when RepairNeeded is zero. The material amounts are coloured with the
		/// material resource colour.
		/// </summary>
		private ToolTip GetRepairCostToolTip()
		{
			if (_forces.Count == 1)
			{
				var force = _forces[0];
				var needed = RepairNeeded(force);
				if (needed > 0)
				{
					var getsRepaired = Strings.ColorThisString(_locFile.Format("Tip_RepairneededMaterial", "{0} material", needed), ResourceParameters.GetColor(enumResourceType.material));
					return new ToolTip(_locFile.Format("Tip_RepairneededMaterial_Tip", "Start repairs on the selected vehicle. Needs repair bots or nearby (1km) repair tentacles.\n{0}: {1} needed to repair", force.Name, getsRepaired), 400f);
				}
				return new ToolTip(_locFile.Get("Tip_HasFullHealth", "Start repairs on the selected vehicle. Needs repair bots or nearby (1km) repair tentacles. The selected vehicle already has full health.", true), 400f);
			}
			var d = new StringBuilder(_locFile.Get("Tip_NearbyRepairTentacles", "Start repairs on selected vehicles. Needs repair bots or nearby (1km) repair tentacles. Repair costs are:\n", true));
			foreach (var selectedForce in _forces)
			{
				var materialNeeded = RepairNeeded(selectedForce);
				if (materialNeeded > 0)
				{
					var text = Strings.ColorThisString(_locFile.Format("String_Material2", "{0} material", materialNeeded), ResourceParameters.GetColor(enumResourceType.material));
					d.AppendLine(_locFile.Format("Tip_NeededToRepair", "{0}: {1} needed to repair", selectedForce.Name, text));
				}
				else
				{
					d.AppendLine(_locFile.Format("Tip_None", "{0}: <i>none</i>", selectedForce.Name));
				}
			}
			return new ToolTip(d.ToString(), 400f);
		}

		/// <summary>
		/// Material still missing is the cost including sub-objects minus the cost of alive
		/// sub-objects, for example 5000 − 4200 = 800. A null or non-existing force gives 0, which
		/// the tooltip shows as full health or "none".
		/// </summary>
		private int RepairNeeded(Force f)
		{
			if (f == null || !f.Exists)
			{
				return 0;
			}
			var repairCost = f.Source.GetResourceCost(ValueQueryType.IncludeSubObjects).Material;
			var aliveCost = f.Source.GetResourceCost(ValueQueryType.AliveSub).Material;
			repairCost -= aliveCost;
			// The difference goes through Rounding.R0, and the cast to int then drops any
			// remaining fraction.
			repairCost = Rounding.R0(repairCost);
			return (int) repairCost;
		}

		/// <summary>
		/// Same tri-state rule as GetApplicability, but fixed to _forces and taking a
		/// ForceStateChecker; an empty selection gives All.
		/// </summary>
		private Applicability CheckState(ForceStateChecker fn)
		{
			var all = true;
			var none = true;
			foreach (var f in _forces)
			{
				if (fn.Invoke(f))
				{
					none = false;
				}
				else
				{
					all = false;
				}
			}
			return all ? Applicability.All : none ? Applicability.None : Applicability.Some;
		}

		/// <summary>
		/// Shared routine for every button. available None hides the button. Otherwise currentState
		/// picks the tint (All green, Some cyan, None white), the size is 0.8 times each modifier,
		/// and available Some cuts the height by a quarter. For example, with both modifiers at 1
		/// and available Some, the button is 0.8 wide and 0.6 high.
		/// </summary>
		private void DisplayButtonNew(Applicability available, Applicability currentState, UiDef def, AllForceFunction fnAll,
			SingleForceFunction fnSingle, float widthModifier = 1f, float heightModifier = 1f, ToolTip tipOverride = null)
		{
			if (available == Applicability.None)
			{
				return;
			}
			if (currentState == Applicability.All)
			{
				def.ForegroundTint = Color.green;
			}
			else if (currentState == Applicability.Some)
			{
				def.ForegroundTint = Color.cyan;
			}
			else
			{
				def.ForegroundTint = Color.white;
			}
			def.Width = 0.8f * widthModifier;
			def.Height = 0.8f * heightModifier;
			def.HeightOverride = -1;
			def.WidthOverride = -1;
			if (available == Applicability.Some)
			{
				def.Height *= 0.75f;
			}
			// On any input other than None, the list action runs once with the whole selection,
			// then the per-force action runs for each force; either one may be null.
			var inputType = def.DisplayButton(tipOverride);
			if (inputType != InputType.None)
			{
				fnAll?.Invoke(_forces);
				if (fnSingle != null)
				{
					foreach (var f in _forces)
					{
						fnSingle(f);
					}
				}
			}
			// Restores the defaults afterwards because the UiDef objects come from FtdUiDefs, and
			// some of them, such as ONE_PERCENT, are drawn more than once per pass.
			def.Width = 1f;
			def.Height = 1f;
			def.ForegroundTint = Color.white;
		}

		/// <summary>
		/// Sets the movement mode on each gathered node's governing block, then plays a single AI
		/// voice line. Its travel restriction is picked by SelectOneRestriction from a list holding
		/// one entry per node.
		/// </summary>
		private void ChangeAIMode(MovementType mode)
		{
			foreach (var node in _AI)
			{
				node.GoverningBlock.SetMovementMode(mode);
			}
			AiSoundPlayer.PlayAiVoice(ForceHelper.SelectOneRestriction(_AI.Select(t => t.MainConstruct.GetForce().TravelRestrictions).ToList()), mode);
		}

		/// <summary>
		/// Writes the firing type to each node's master through its governing block. A voice line
		/// plays only for Off and On; any other firing type changes silently.
		/// </summary>
		private void ChangeAIWeaponMode(FiringType mode)
		{
			foreach (var node in _AI)
			{
				node.GoverningBlock.Node.Master.FiringType = mode;
			}
			if (mode == FiringType.Off)
			{
				AiSoundPlayer.PlayAiVoice(ForceHelper.SelectOneRestriction(_AI.Select(t => t.MainConstruct.GetForce().TravelRestrictions).ToList()),
					enumCommanderActivity.off);
			}
			else if (mode == FiringType.On)
			{
				AiSoundPlayer.PlayAiVoice(ForceHelper.SelectOneRestriction(_AI.Select(t => t.MainConstruct.GetForce().TravelRestrictions).ToList()),
					enumCommanderActivity.on);
			}
		}

		/// <summary>
		/// Folds a predicate over a list into All, None or Some. Both flags start true, so an empty
		/// list gives All. For example, three forces returning true, false and true clear both
		/// flags, giving Some.
		/// </summary>
		private Applicability GetApplicability<T>(List<T> things, Func<T, bool> fnHas)
		{
			var all = true;
			var none = true;
			foreach (var thing in things)
			{
				var has = fnHas(thing);
				if (has)
				{
					none = false;
				}
				if (!has)
				{
					all = false;
				}
			}
			return all ? Applicability.All : none ? Applicability.None : Applicability.Some;
		}

		/// <summary>
		/// Tri-state of IsInMode over _AI; this sets a movement button's tint, and an empty _AI
		/// gives All.
		/// </summary>
		private Applicability IsAIMode(MovementType mode)
		{
			var all = true;
			var none = true;
			foreach (var node in _AI)
			{
				var inMode = node.IsInMode(mode);
				if (inMode)
				{
					none = false;
				}
				if (!inMode)
				{
					all = false;
				}
			}
			return all ? Applicability.All : none ? Applicability.None : Applicability.Some;
		}

		/// <summary>
		/// Same rule using HasMode; this decides whether a movement button is shown at all.
		/// </summary>
		private Applicability HasAiMode(MovementType mode)
		{
			var all = true;
			var none = true;
			foreach (var node in _AI)
			{
				var hasMode = node.HasMode(mode);
				if (hasMode)
				{
					none = false;
				}
				if (!hasMode)
				{
					all = false;
				}
			}
			return all ? Applicability.All : none ? Applicability.None : Applicability.Some;
		}

		/// <summary>
		/// Compares each node's Master.FiringType with mode to set the firing button's tint; with
		/// no nodes the result is All, but the firing buttons are drawn only when AICount is
		/// non-zero.
		/// </summary>
		private Applicability IsAiFiringMode(FiringType mode)
		{
			var all = true;
			var none = true;
			foreach (var node in _AI)
			{
				var inFiringMode = node.Master.FiringType == mode;
				if (inFiringMode)
				{
					none = false;
				}
				if (!inFiringMode)
				{
					all = false;
				}
			}
			return all ? Applicability.All : none ? Applicability.None : Applicability.Some;
		}

		/// <summary>
		/// hasFiringMode is always true here. The result is All whenever _AI is non-empty, and also All
		/// when it is empty, because both flags start true. Firing buttons are therefore never
		/// hidden by this check.
		/// </summary>
		private Applicability HasAiFiringMode(FiringType mode)
		{
			var all = true;
			var none = true;
			foreach (var node in _AI)
			{
				var hasFiringMode = true;
				if (hasFiringMode)
				{
					none = false;
				}
				if (!hasFiringMode)
				{
					all = false;
				}
			}
			return all ? Applicability.All : none ? Applicability.None : Applicability.Some;
		}
	}
}
