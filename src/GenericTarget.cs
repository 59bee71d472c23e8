/*
 * Pairs a target with an aim point and its acquisition time; Age counts game time since
 * construction, and IsValid calls fnIsValid, which must be assigned first.
 */
using System;
using SeltaVel.Core.Timing;

public class GenericTarget<T, Taim> where T : class where Taim : class
{
	private float _acquisitionTime;

	public T Target
	{
		get;
		private set;
	}

	public Taim Aimpoint
	{
		get;
		private set;
	}

	public float Age => GameTimer.Instance.TimeCache - _acquisitionTime;

	public Func<T, Taim, bool> fnIsValid
	{
		get;
		set;
	}

	public bool IsValid => fnIsValid(Target, Aimpoint);

	public GenericTarget(T target, Taim aimpoint)
	{
		Target = target;
		Aimpoint = aimpoint;
		_acquisitionTime = GameTimer.Instance.TimeCache;
	}
}
