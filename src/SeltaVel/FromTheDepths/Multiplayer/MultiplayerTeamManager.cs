/*
 * Derives playable teams from the current game instance: factions with no controller. It also
 * builds a team-select drop-down whose item values are team indices, with -1 for no preference.
 * The drop-down is cached and rebuilt only when the instance reference changes.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Id;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ui.Layouts.DropDowns;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Multiplayer
{
	public class MultiplayerTeamManager
	{
		static MultiplayerTeamManager()
		{
			MultiplayerTeamManager._locFile = Loc.GetFile("Multiplayer_TeamManager");
		}

		/// <summary>
		/// Read live from MultiplayerManager.Instance.GameDetails, so it changes whenever
		/// GameDetails is replaced.
		/// </summary>
		public InstanceSpecification Instance
		{
			get
			{
				return MultiplayerManager.Instance.GameDetails.Instance;
			}
		}

		/// <summary>
		/// Only factions with controller None count as playable. PlayableTeams and this count are
		/// recomputed on each access.
		/// </summary>
		public int PlayableTeamCount
		{
			get
			{
				return this.Instance.Factions.Factions.Count((InstanceFaction t) => t.eController == FactionController.None);
			}
		}

		public List<ObjectId> PlayableTeams
		{
			get
			{
				return (from t in this.Instance.Factions.Factions
				where t.eController == FactionController.None
				select t.Id).ToList<ObjectId>();
			}
		}

		public ObjectId GetTeamByIndex(int index)
		{
			// Wraps the index, so with 2 teams index 5 maps to 1. If there are no playable teams,
			// the modulo throws DivideByZeroException.
			index %= this.PlayableTeamCount;
			return this.PlayableTeams[index];
		}

		public DropDownMenuAlt<int> GetTeamSelectDropDownMenu()
		{
			if (this.Instance == null)
			{
				return null;
			}
			// The rebuild is keyed on the instance reference, so a new InstanceSpecification
			// object triggers a rebuild even if its contents are unchanged.
			if (this._teamSelectDropDown == null || this._instanceSelectionMadeFor != this.Instance)
			{
				this._instanceSelectionMadeFor = this.Instance;
				this._teamSelectDropDown = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);
				List<DropDownMenuAltItem<int>> list = new List<DropDownMenuAltItem<int>>();
				// The -1 value matches the ">= 0" tests in AssignTeams, so choosing this entry
				// keeps the automatic assignment.
				list.Add(new DropDownMenuAltItem<int>
				{
					Name = MultiplayerTeamManager._locFile.Get("DropDown_NoPreference", "No Preference", true),
					ToolTip = MultiplayerTeamManager._locFile.Get("DropDown_NoPreference_Tip", "Go with the automatic selection", true),
					ObjectForAction = -1
				});
				for (int i = 0; i < this.PlayableTeamCount; i++)
				{
					FactionSpecificationFaction factionSpecificationFaction = this.GetTeamByIndex(i).FactionSpec();
					// Factions without a specification are skipped, but the value stays i, so
					// values still line up with GetTeamByIndex.
					if (factionSpecificationFaction != null)
					{
						list.Add(new DropDownMenuAltItem<int>
						{
							Name = factionSpecificationFaction.NameWithColorTags(),
							ToolTip = MultiplayerTeamManager._locFile.Format("DropDown_Name_Tip", "Select the {0}", new object[]
							{
								factionSpecificationFaction.NameWithColorTags()
							}),
							ObjectForAction = i
						});
					}
				}
				this._teamSelectDropDown.SetItems(list.ToArray());
			}
			return this._teamSelectDropDown;
		}

		private DropDownMenuAlt<int> _teamSelectDropDown = null;

		private InstanceSpecification _instanceSelectionMadeFor = null;

		public static ILocFile _locFile;
	}
}
