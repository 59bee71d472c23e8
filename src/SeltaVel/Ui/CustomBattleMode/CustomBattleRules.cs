/*
 * Holds the settings of a custom battle's rules and runs them each step. The rules fall into three
 * groups: a general time limit, four disqualification rules that charge penalty points to
 * constructs outside altitude, distance or speed limits, and three clean-up rules whose thresholds
 * govern despawning damaged vehicles. Run passes the time step and battle state to the general
 * rules and then the disqualification rules in array order, and each rule skips itself unless it
 * is Enabled. The clean-up rules are not in AllRules, so Run does not call them; here they carry
 * only their values and toggles.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Modes.CustomBattleMode;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Ui.CustomBattleMode
{
	public class CustomBattleRules
	{
		/// <summary>
		/// Ends the battle once the elapsed battle time passes the limit, which ranges from 1
		/// second to a day and defaults to 300 seconds. Unqualified _locFile in these nested rules
		/// resolves to the static field inherited from the base class, not to
		/// CustomBattleRules._locFile, because inherited members are found before those of the
		/// enclosing type.
		/// </summary>
		private class TimeLimitRule : FRule
		{
			public override string Name => _locFile.Get("String_TimeLimit", "Time limit", true);

			public override float Min => 1f;

			public override float Max => 86400f;

			public override float Increment => 1f;

			public override float Initial => 300f;

			public override string Unit => FRule._locFile.Get("Unit_S", "s", true);

			protected override void RunInternal(ITimeStep dt, CustomBattleModeState state)
			{
				// The comparison is strict, so with a 300 s limit the battle finishes on the first
				// step past 300 s.
				if (state.BatteTime > Value)
				{
					state.BattleFinished();
				}
			}
		}

		private class MaxAltitudeRule : ConstructFDRule
		{
			public override string Name => _locFile.Get("String_MaximumAltitude", "Maximum altitude", true);

			public override float Min => -10000f;

			public override float Max => 10000f;

			public override string Unit => FDRule._locFile.Get("Unit_M", "m", true);

			/// <summary>
			/// The comparison is strict, so a construct exactly at the limit does not break the
			/// rule.
			/// </summary>
			protected override bool BreaksRule(CustomBattleVehicle vehicle, CustomBattleModeState state)
			{
				return vehicle.Construct.SafeAltitude > Value;
			}
		}

		private class MinAltitudeRule : ConstructFDRule
		{
			public override string Name => _locFile.Get("String_MinimumAltitude", "Minimum altitude", true);

			public override float Min => -10000f;

			public override float Max => 10000f;

			public override string Unit => FDRule._locFile.Get("Unit_M", "m", true);

			protected override bool BreaksRule(CustomBattleVehicle vehicle, CustomBattleModeState state)
			{
				// A construct exactly at the floor is still within the rule; only going below it
				// counts.
				return vehicle.Construct.SafeAltitude < Value;
			}
		}

		private class MaxDistanceRule : ConstructFDRule
		{
			public override string Name => _locFile.Get("String_MaximumDistance", "Maximum distance", true);

			public override float Min => 0f;

			public override float Max => 10000f;

			public override string Unit => FDRule._locFile.Get("Unit_M", "m", true);

			/// <summary>
			/// A construct breaks the rule only when it is at least Value metres horizontally from
			/// its nearest enemy and is not moving towards it. With no vehicles on any other team,
			/// it never breaks the rule.
			/// </summary>
			protected override bool BreaksRule(CustomBattleVehicle vehicle, CustomBattleModeState state)
			{
				Vector3 position = vehicle.Position;
				CustomBattleVehicle nearestEnemy = null;
				float nearestDistance = float.PositiveInfinity;
				foreach (CustomBattleTeam team in state.Teams)
				{
					if (team == vehicle.Team)
					{
						continue;
					}
					foreach (CustomBattleVehicle existingVehicle in team.ExistingVehicles)
					{
						float distance = HorizontalDistance(position, existingVehicle.Position);
						if (distance < nearestDistance)
						{
							nearestEnemy = existingVehicle;
							nearestDistance = distance;
						}
					}
				}
				if (nearestEnemy == null)
				{
					return false;
				}
				if (nearestDistance < Value)
				{
					return false;
				}
				// A positive dot product means the velocity has a component towards the enemy.
				// Example: with a 1000 m limit and the enemy 1500 m due east, a velocity pointing
				// west gives a negative dot, so the rule is broken; a stationary construct gives 0
				// and breaks it too.
				if (Vector3.Dot(nearestEnemy.Position - position, vehicle.Velocity) > 0f)
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// Drops the vertical component so height differences do not count; an offset of (3,
			/// 50, 4) gives 5.
			/// </summary>
			private float HorizontalDistance(Vector3 v, Vector3 w)
			{
				Vector3 offset = v - w;
				offset.y = 0f;
				return offset.magnitude;
			}
		}

		private class MaxSpeedRule : ConstructFDRule
		{
			public override string Name => _locFile.Get("String_MaximumSpeed", "Maximum speed", true);

			public override float Min => 0f;

			public override float Max => 10000f;

			public override string Unit => FDRule._locFile.Get("Unit_MS", "m/s", true);

			protected override bool BreaksRule(CustomBattleVehicle vehicle, CustomBattleModeState state)
			{
				// Compares the speed, which is the length of the velocity, so direction does not
				// matter.
				return vehicle.Velocity.magnitude > Value;
			}
		}

		/// <summary>
		/// Value is a health fraction from 0 to 1 that the player sees as a percentage, so 0.55
		/// appears as 55%. Unlike the base rule, this rule starts enabled.
		/// </summary>
		private class TooDamagedRule : Rule<float>
		{
			public override string Name => _locFile.Get("String_TooDamaged", "Too damaged", true);

			public override float Initial => 0.55f;

			public TooDamagedRule()
			{
				base.Enabled = true;
			}

			/// <summary>
			/// Replaces the base interpretters rather than adding to them: its own toggle stands in
			/// for the generic Use toggle. The bar converts between the percent shown and the
			/// stored fraction, so a slider value of 40 stores 0.4.
			/// </summary>
			public override void AddInterpretters(ScreenSegmentTable table)
			{
				table.AddInterpretter(SubjectiveToggle<IRule>.Quick(this, _locFile.Get("Toggle_DespawnDamagedConstructs", "Despawn damaged constructs", true), new ToolTip(_locFile.Get("Toggle_DespawnDamagedConstructs_Tip", "If enabled, vehicles that are too damaged will be removed after a few seconds", true)), delegate(IRule rules, bool b)
				{
					base.Enabled = b;
				}, (IRule rules) => base.Enabled));
				table.AddInterpretter(SubjectiveFloatClampedWithBar<Rule<float>>.Quick(this, 0f, 100f, 1f, M.m((Rule<float> r) => r.Value * 100f), _locFile.Get("Bar_DestroyConstructsBelow%Health", "Destroy constructs below {0}% health", true), delegate(Rule<float> r, float f)
				{
					r.Value = f / 100f;
				}, new ToolTip(_locFile.Get("Bar_DestroyConstructsBelow%Health_Tip", "Set the health threshold for removing vehicles", true))));
			}
		}

		private class DamagedAndSinkingRule : Rule<float>
		{
			public override string Name => _locFile.Get("String_DamagedAndSinking", "Damaged and sinking", true);

			/// <summary>
			/// The default of 0.8 is shown on the bar as 80%.
			/// </summary>
			public override float Initial => 0.8f;

			public DamagedAndSinkingRule()
			{
				base.Enabled = true;
			}

			public override void AddInterpretters(ScreenSegmentTable table)
			{
				table.AddInterpretter(SubjectiveToggle<IRule>.Quick(this, _locFile.Get("Toggle_DespawnDamagedAndSinkingConstructs", "Despawn damaged and sinking constructs", true), new ToolTip(_locFile.Get("Toggle_DespawnDamagedAndSinkingConstructs_Tip", "If enabled, vehicles that are too damaged and sinking will be removed after a few seconds", true)), delegate(IRule rules, bool b)
				{
					base.Enabled = b;
				}, (IRule rules) => base.Enabled));
				table.AddInterpretter(SubjectiveFloatClampedWithBar<Rule<float>>.Quick(this, 0f, 100f, 1f, M.m((Rule<float> r) => r.Value * 100f), _locFile.Get("Bar_DestroySinkingConstructsBelow%", "Destroy sinking constructs below {0}% health", true), delegate(Rule<float> r, float f)
				{
					r.Value = f / 100f;
				}, new ToolTip(_locFile.Get("Bar_DestroySinkingConstructsBelow%_Tip", "Set the health threshold for removing vehicles", true))));
			}
		}

		/// <summary>
		/// Unlike the two health rules, Value is in seconds and is stored unscaled, from 0 to 100
		/// on the bar.
		/// </summary>
		private class SustainedByRepairsRule : Rule<float>
		{
			public override string Name => _locFile.Get("String_SustainedByRepairs", "Sustained by repairs", true);

			public override float Initial => 100f;

			public SustainedByRepairsRule()
			{
				base.Enabled = true;
			}

			public override void AddInterpretters(ScreenSegmentTable table)
			{
				table.AddInterpretter(SubjectiveToggle<IRule>.Quick(this, _locFile.Get("Toggle_RepairsSustainConstructs", "Repairs sustain constructs", true), new ToolTip(_locFile.Get("Toggle_RepairsSustainConstructs_Tip", "If enabled, damaged constructs never despawn if they are being repaired", true)), delegate(IRule rules, bool b)
				{
					base.Enabled = b;
				}, (IRule rules) => base.Enabled));
				table.AddInterpretter(SubjectiveFloatClampedWithBar<Rule<float>>.Quick(this, 0f, 100f, 1f, M.m((Rule<float> r) => r.Value), _locFile.Get("Bar_SustainForSeconds", "Sustain for {0} seconds", true), delegate(Rule<float> r, float f)
				{
					r.Value = f;
				}, new ToolTip(_locFile.Get("Bar_SustainForSeconds_Tip", "Set how long a construct is sustained after being repaired", true))));
			}
		}

		public enum PenaltyPointsCountType
		{
			PerTeam,
			PerForce
		}

		public static ILocFile _locFile;

		public IRule[] GeneralRules;

		public IDisqualificationRule[] DisqualificationRules;

		public IRule[] CleanUpRules;

		public PenaltyPointsCountType PointsCountType = PenaltyPointsCountType.PerForce;

		public bool DisqualificationRulesEnabled = true;

		/// <summary>
		/// This is the threshold for TryDisqualify; at the default rate of 1 point per second, a
		/// force that keeps offending passes 30 just after 30 seconds.
		/// </summary>
		public float PenaltyPointsBeforeDisqualified = 30f;

		public FRule TimeLimit = new TimeLimitRule();

		public FDRule MaxAlittude = new MaxAltitudeRule();

		public FDRule MinAltitude = new MinAltitudeRule();

		public FDRule MaxDistance = new MaxDistanceRule();

		public FDRule MaxSpeed = new MaxSpeedRule();

		public Rule<float> TooDamaged = new TooDamagedRule();

		public Rule<float> DamagedAndSinking = new DamagedAndSinkingRule();

		public Rule<float> SustainedByRepairs = new SustainedByRepairsRule();

		/// <summary>
		/// The concatenation is lazy and reads the arrays only when enumerated, so replacing either
		/// array later changes what Run iterates.
		/// </summary>
		[JsonIgnore]
		public IEnumerable<IRule> AllRules => GeneralRules.Concat(DisqualificationRules);

		static CustomBattleRules()
		{
			_locFile = Loc.GetFile("CustomBattles_Rules");
		}

		/// <summary>
		/// Field initializers have already created the named rules, so the arrays hold those same
		/// instances, and editing a rule through either path changes the one object.
		/// </summary>
		public CustomBattleRules()
		{
			GeneralRules = new IRule[1] { TimeLimit };
			DisqualificationRules = new IDisqualificationRule[4] { MaxAlittude, MinAltitude, MaxDistance, MaxSpeed };
			CleanUpRules = new IRule[3] { TooDamaged, DamagedAndSinking, SustainedByRepairs };
		}

		public void Run(ITimeStep dt, CustomBattleModeState state)
		{
			foreach (IRule allRule in AllRules)
			{
				allRule.Run(dt, state);
			}
		}
	}
}
