/*
 * Gathers display data for one main construct: its cost, force and special info, which are taken
 * once at construction, a throttled maximum module temperature, and whether any block on it or its
 * subconstructs ignores the face-connection restriction. RemoveConnectionProtection clears that
 * flag on every such block and resets the recorded answer, while two properties gate scuttling and
 * retrofitting on team and settings.
 */
using System.Linq;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Constructs.Connections;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Rz.Blueprints;
using SeltaVel.PlayerProfiles;
using UnityEngine;
using SeltaVel.Core.ConstructSpecialInfo;
using SeltaVel.Ftd.Planets.Instances.Headers;

namespace SeltaVel.Ftd.Constructs.UI
{
	public class ConstructInfo
	{
		/// <summary>
		/// Last computed maximum, returned unchanged between refreshes in GetMaxTemperature.
		/// </summary>
		private float _maxHeat;

		public MainConstruct Construct { get; }

		public PlatformResourceCost<float> Costs { get; }

		public ConstructableSpecialInfo ZENLELIX { get; }

		public Force Force { get; }

		public bool AllowScutlingOptions
		{
			get
			{
				return this.Construct.GetTeam() == GAME_STATE.MyTeam && ProfileManager.Instance.GetModule<MGameplay_Ftd>().AllowBuiltInModification;
			}
		}

		public bool AllowRetrofitting
		{
			get
			{
				// Retrofitting also needs build mode enabled and a force whose resources are not
				// kept separate.
				return this.Construct.GetTeam() == GAME_STATE.MyTeam && InstanceSpecification.i.Header.CommonSettings.BuildModeRules == BuildModeRules.Enabled && !this.Construct.GetForce().ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate);
			}
		}

		private RealTime _heatCalcTime = new RealTime();

		private bool? _hasConnectionProtection = new bool?(false);

		public ConstructInfo(MainConstruct construct)
		{
			this.Construct = construct;
			// Computed once, including sub-objects, so later changes to the construct do not
			// update it.
			this.Costs = this.Construct.AllBasics.CalculateCost(ValueQueryType.IncludeSubObjects);
			this.ZENLELIX = construct.GetForce().ZENLELIX;
			this.Force = construct.GetForce();
		}

		public float GetMaxTemperature()
		{
			// Recomputes only when more than 0.05 has passed since the last refresh; other calls
			// return the stored value.
			if (this._heatCalcTime.Since > 0.05f)
			{
				this._heatCalcTime.Now();
				float b = 0f;
				if (this.Construct.HotObjects.Modules.Count > 0)
				{
					b = this.Construct.HotObjects.Modules.Max((IHotObject t) => t.Temperature);
				}
				// Floored at 0.001, so with no hot modules, or with all temperatures at or below
				// it, the result is 0.001; temperatures 20 and 45 give 45.
				this._maxHeat = Mathf.Max(b, 0.001f);
			}
			return this._maxHeat;
		}

		public bool HasConnectionProtection()
		{
			if (this._hasConnectionProtection.HasValue)
			{
				// Scans the main construct's blocks first, then each subconstruct's, stopping at
				// the first block with the flag set.
				foreach (Block block in this.Construct.AllBasics.AliveAndDead.Blocks)
				{
					if (block.IdSet.IgnoreFacesRestriction.Us)
					{
						this._hasConnectionProtection = new bool?(true);
						return true;
					}
				}
				foreach (SubConstruct subConstruct in this.Construct.AllBasics.AllSubconstructsBelowUs)
				{
					foreach (Block block2 in subConstruct.AllBasics.AliveAndDead.Blocks)
					{
						if (block2.IdSet.IgnoreFacesRestriction.Us)
						{
							this._hasConnectionProtection = new bool?(true);
							return true;
						}
					}
				}
				this._hasConnectionProtection = new bool?(false);
				return false;
			}
			return this._hasConnectionProtection.Value;
		}

		public void RemoveConnectionProtection()
		{
			// Rule deactivation is requested before the flags are cleared on every block, dead
			// ones included.
			this.Construct.ConnectionRules.RequestRuleDeactivation();
			foreach (Block block in this.Construct.AllBasics.AliveAndDead.Blocks)
			{
				block.IdSet.IgnoreFacesRestriction.Us = false;
			}
			this.Construct.Damage.DoDamageCalcs = true;
			foreach (SubConstruct subConstruct in this.Construct.AllBasics.AllSubconstructsBelowUs)
			{
				foreach (Block block2 in subConstruct.AllBasics.AliveAndDead.Blocks)
				{
					block2.IdSet.IgnoreFacesRestriction.Us = false;
				}
				this.Construct.Damage.DoDamageCalcs = true;
			}
			this._hasConnectionProtection = new bool?(false);
		}
	}
}
