/*
 * Keeps a rolling 40-sample history of the construct's alive-block fraction, logged from fixed
 * updates at most once per elapsed second, and reports how much health changed over a given number
 * of samples. It also accumulates a fleeing metric from horizontal velocity relative to a field
 * centre, which callers update, reset and read.
 */
using System;
using SeltaVel.Common.Modules;
using SeltaVel.Common.Scheduling;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Modding;
using UnityEngine;

[ConstructModule(typeof(ISuppression), typeof(ISuppressionRestricted))]
public class ConstructableSuppression : MainConstructModule, ISuppression, ISuppressionRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
	private float _healthNow;

	private float[] _healthHistory = new float[40];

	private int _currentIndex = 0;

	private GameTime _lastLoggedTime = new GameTime();
	
	public float FleeingMetric = 0f;

	//Ctor
	public ConstructableSuppression(MainConstruct construct) : base(construct)
	{
	}

	public override void LinkUpExternallyAfterBlocksInitialising()
	{
		base.LinkUpExternallyAfterBlocksInitialising();
		this._construct.Scheduler.RegisterForFixedUpdate(new Action<ISectorTimeStep>(this.RunFixed));
	}

	private void RunFixed(ISectorTimeStep obj)
	{
		this.HandleSupressionStuff();
	}

	private void HandleSupressionStuff()
	{
		float healthFraction = ((IAllBasicsRestricted)base._construct.AllBasics).GetFractionAliveBlocksIncludingSubConstructables();
		if (!this._lastLoggedTime.HasBeenSet())
		{
			// Before the first log, every slot is filled with the current fraction, so early
			// differences come out as zero instead of being measured against empty slots.
			for (int i = 0; i < this._healthHistory.Length; i++)
			{
				this._healthHistory[i] = healthFraction;
			}
		}
		if ((double)this._lastLoggedTime.Since > 1.0)
		{
			// _currentIndex always points to the next slot to write, and it wraps from 40 back to
			// 0.
			this._healthHistory[this._currentIndex++] = healthFraction;
			if (this._currentIndex >= this._healthHistory.Length)
			{
				this._currentIndex = 0;
			}
			this._lastLoggedTime.Now();
			this._healthNow = healthFraction;
		}
	}
	
	public float GetHealthDifference(int timeDifference)
	{
		if (!this._lastLoggedTime.HasBeenSet())
		{
			return 0f;
		}
		// The lag is clamped to 1 to 30 samples. For example, with _currentIndex at 3 and a lag of
		// 5, the index becomes -2 and wraps to 38.
		timeDifference = Mathf.Min(timeDifference, 30);
		timeDifference = Mathf.Max(1, timeDifference);
		int pastIndex = this._currentIndex - timeDifference;
		if (pastIndex < 0)
		{
			pastIndex += 40;
		}
		return this._healthNow - this._healthHistory[pastIndex];
	}

	protected override void CleanUp(CleanUpPhase phase)
	{
		if (phase == CleanUpPhase.Main)
		{
			this._construct.Scheduler.UnregisterForFixedUpdate(new Action<ISectorTimeStep>(this.RunFixed));
		}
	}

	public void UpdateFleeingMetric(float timeStep, Vector3 centreOfField)
	{
		Vector3 velocityVector = base._construct.PartPhysics.Velocities.VelocityVector;
		Vector3 safePosition = base._construct.SafePosition;
		Vector3 toField = centreOfField - safePosition;
		toField.y = 0f;
		velocityVector.y = 0f;
		float magnitude = velocityVector.magnitude;
		float towardField = Vector3.Dot(toField.normalized, velocityVector.normalized);
		// The 0.3 bias makes sideways motion count as approach. Moving straight away gives -0.7
		// and raises the metric by speed*0.7*dt. Moving perpendicular gives 0.3 and lowers it by
		// speed*0.6*dt. Moving straight toward is capped at 1 and lowers it by speed*2*dt.
		towardField = Mathf.Min(1f, towardField + 0.3f);
		if (towardField > 0f)
		{
			this.FleeingMetric -= magnitude * towardField * 2f * timeStep;
		}
		else
		{
			this.FleeingMetric += magnitude * -towardField * timeStep;
		}
		this.FleeingMetric = Clamping.Clamp(this.FleeingMetric, 0f, InstanceSpecification.i.Header.CommonSettings.ConstructableCleanUpSettings.FleeingCombatRange * 1.2f);
	}

	public void ResetFleeingMetric()
	{
		this.FleeingMetric = 0f;
	}

	public float GetFleeingMetric()
	{
		return this.FleeingMetric;
	}
}
