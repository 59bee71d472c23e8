/*
 * Shared base for the unit-selector tabs that pick a design for one force in the strategy screen.
 * It labels and vets candidate designs or blueprints against a minimum spend, derived from the
 * force's minimum fraction and the team's allowance. It sends the chosen design through the lobby
 * commands.
 */
using System.Text;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Lobby;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby.Strategy;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using UnityEngine;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Core.ConstructSpecialInfo;

namespace SeltaVel.Ftd.Multiplayer.Lobby.Strategy
{
	public abstract class BaseTab : SuperScreen<UnitSelector>
	{
		protected float ForceAltitude { get; }

		protected BaseTab(ConsoleWindow window, UnitSelector focus) : base(window, focus)
		{
			// Computed once: the force's slot in the fleet is moved to world space using the
			// fleet's position and rotation, and only its height is kept.
			this.ForceAltitude = (float)focus.Force.PositionInFleet.LocalToGlobal(focus.Fleet.Position, focus.Fleet.Rotation).y;
			this.wrongCostString = SeltaVel.Core.Help.Strings.ColorThisString(BaseTab._locFile.Get("String_TooCheap", "[Too cheap]", true), Color.red);
		}

		protected float MinimumSpend()
		{
			// Minimum fraction times the team's allowance, for example 0.25 × 10000 = 2500
			// resource points.
			return this._focus.Force.MinimumRPFractionalCost * this._focus.Lobby.Resources.CalculateAllowance(this._focus.StrategyTab.Data.MyInstanceFaction);
		}

		public float MyTeamsAllowance
		{
			get
			{
				return this._focus.Lobby.Resources.CalculateAllowance(this._focus.StrategyTab.Data.MyInstanceFaction);
			}
		}

		public void ChangeDesign(FactionObjectId id)
		{
			// Picking the same design twice in a row closes the GUI instead of sending the change
			// again.
			if (this._lastSent == id)
			{
				base.Window._governingUi.DeactivateGui(0);
				return;
			}
			this._lastSent = id;
			this._focus.Lobby.Commands.ChangeForceDesign(this._focus.Force, id);
		}

		public string NameForOption(WorldSpecificationFactionDesign design)
		{
			return this.NameForOption(design.Name, design.ZENLELIX, (float)design.ResourceCost.ConvertToResourcePointCost());
		}

		public string NameForOption(Blueprint blueprint)
		{
			return this.NameForOption(blueprint.blueprintName, blueprint.ZENLELIX, (float)blueprint.CalculateResourceCost(ValueQueryType.SubsAndDrones).ConvertToResourcePointCost());
		}

		public string NameForOption(string name, ConstructableSpecialInfo zenlelix, float cost)
		{
			this.sb.Clear();
			this.sb.Append(name);
			// The heartstone warning only applies under the standard requirement setting.
			if (MultiplayerManager.Instance.GameDetails.Instance.Header.CommonSettings.HeartStoneRequirement == HeartStoneRequirement.Standard && zenlelix.HeartStones == 0f)
			{
				this.sb.Append("<color=red>[no heartstone]</color>");
			}
			if (cost < this.MinimumSpend())
			{
				this.sb.Append(this.wrongCostString);
			}
			float myTeamsAllowance = this.MyTeamsAllowance;
			// An infinite allowance gives no meaningful share, so the percentage is left off;
			// otherwise a cost of 1500 against 10000 shows 15%.
			if (!float.IsInfinity(myTeamsAllowance))
			{
				float v = SeltaVel.Core.Help.Rounding.R0(cost / this.MyTeamsAllowance * 100f);
				this.sb.Append(string.Format("<i>[<color=cyan>{0}%</color> of mats]</i>", v));
			}
			return this.sb.ToString();
		}

		public bool IsOkay(WorldSpecificationFactionDesign design)
		{
			return this.IsOkay((float)design.ResourceCost.ConvertToResourcePointCost());
		}

		public bool IsOkay(Blueprint blueprint)
		{
			return this.IsOkay((float)blueprint.CalculateResourceCost(ValueQueryType.SubsAndDrones).ConvertToResourcePointCost());
		}

		private bool IsOkay(float resourceCost)
		{
			// A cost equal to the minimum passes, matching the strict less-than test that adds the
			// too-cheap tag.
			return resourceCost >= this.MinimumSpend();
		}

		public static ILocFile _locFile = Loc.GetFile("Multiplayer_UnitSelectorUI_BaseTab");

		/// <summary>
		/// Starts at (-1, -1), so the first selection of a different id is sent.
		/// </summary>
		private FactionObjectId _lastSent = new FactionObjectId(-1, -1);

		private StringBuilder sb = new StringBuilder();

		public string wrongCostString;
	}
}
