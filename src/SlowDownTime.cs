/*
 * A timed slow-down request. WhatSpeed returns a slow factor, where 1 is normal speed and larger
 * values are slower, as a function of elapsed time divided by duration: it moves between 1 and
 * slowDownRatio up to minimumSpeedFractionStart, holds slowDownRatio until
 * minimumSpeedFractionEnd, then moves back toward 1. It returns 1 once the duration has passed, or
 * once the watched Transform has been destroyed. GameSpeedManager takes the largest value across
 * requests and removes requests that report 1.
 */
using System.Diagnostics.Contracts;
using SeltaVel.Core;
using SeltaVel.Core.Attributes;
using SeltaVel.Core.Cameras;
using SeltaVel.Core.Help;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Unity;
using SeltaVel.Effects.Regulation;
using SeltaVel.GridCasts;
using SeltaVel.Modding.Types;
using UnityEngine;
using Random = UnityEngine.Random;
public class SlowDownTime
{
	public float duration = 1f;
	public float slowDownRatio = 2f;
	public float timeStarted;
	public float minimumSpeedFractionStart;
	public float minimumSpeedFractionEnd;
	public bool waitingForDestroy;
	public Transform endsOnDestroyOf;
	public SlowDownTime(float duration, float slowDownRatio, float minimumSpeedFractionStart, float minimumSpeedFractionEnd)
	{
		this.duration = duration;
		this.slowDownRatio = slowDownRatio;
		// Backdated by 0.01 so elapsed time is already positive on the first WhatSpeed call.
		this.timeStarted = GameTimer.Instance.TimeCache - 0.01f;
		this.minimumSpeedFractionEnd = minimumSpeedFractionEnd;
		this.minimumSpeedFractionStart = minimumSpeedFractionStart;
	}
	public SlowDownTime(float duration, float slowDownRatio, float minimumSpeedFractionStart, float minimumSpeedFractionEnd, Transform endsOnDestroyOf)
	{
		this.duration = duration;
		this.slowDownRatio = slowDownRatio;
		this.endsOnDestroyOf = endsOnDestroyOf;
		this.waitingForDestroy = true;
		this.timeStarted = GameTimer.Instance.TimeCache - 0.01f;
		this.minimumSpeedFractionEnd = minimumSpeedFractionEnd;
		this.minimumSpeedFractionStart = minimumSpeedFractionStart;
	}
	public float WhatSpeed()
	{
		float speedNow;
		// Unity's overloaded bool check is false for a destroyed Transform, so the request ends as
		// soon as its object is gone.
		if (this.waitingForDestroy && !this.endsOnDestroyOf)
		{
			speedNow = 1f;
		}
		else
		{
			// For example, with duration 2, start 0.1 and end 0.4, at 0.5 seconds the fraction is
			// 0.25, which gives the held ratio. At 1 second the fraction is 0.5, which is past the
			// end fraction, so the return section applies.
			var timeAfterNow = ( GameTimer.Instance.TimeCache - this.timeStarted) / this.duration;
			if (timeAfterNow >= 1f)
			{
				speedNow = 1f;
			} else if (timeAfterNow < this.minimumSpeedFractionStart)
			{
				speedNow = Interp.TwoPoints(new Vector2(0f, 1f), new Vector2(this.minimumSpeedFractionStart, this.slowDownRatio), 
					timeAfterNow);
			} else if (timeAfterNow > this.minimumSpeedFractionEnd)
			{
				speedNow = Interp.TwoPoints(new Vector2(this.minimumSpeedFractionEnd, this.slowDownRatio), new Vector2(1f, 1f),
					timeAfterNow);
			} else {
				speedNow = this.slowDownRatio;
			}
		}
		return speedNow;
	}
}
