/*
 * A pooled record pairing one detector with one target construct. Setup fills it and marks it in
 * use. Detect rolls the detection probability at most once per detection period and reports a hit
 * through the parameters object. Recycle clears its references and timer so the record can be
 * reused.
 */
using SeltaVel.Core.ObjectPooling.Concurrency.ReallySimple;
using SeltaVel.Core.Widgets;
using UnityEngine;

public class DetectionMaker : IReallySimpleRecycle
{
	private readonly GameTime _timeOfLastDetection = new GameTime();

	private DetectionParametersAndMaths _parameters;

	private IMainConstructBlock _us;

	private Vector3 _position;

	public Pdet ProbabilityOfDetection { get; set; } = new Pdet(1f);

	public IMainConstructBlock Them { get; private set; }

	public float DefenseStrength { get; set; } = 0f;

	public bool InUse = false;

	public void Setup(IMainConstructBlock us, DetectionParametersAndMaths parameters, IMainConstructBlock them, Pdet prob, Vector3 position, float defenseStrength)
	{
		InUse = true;
		_us = us;
		_parameters = parameters;
		Them = them;
		ProbabilityOfDetection = prob;
		_position = position;
		DefenseStrength = defenseStrength;
	}

	public void Detect(float processingFractionAvailable)
	{
		if (InUse)
		{
			// A processing shortfall stretches the period: 0.2 s at half processing becomes 0.4 s,
			// and a fraction of zero gives an infinite wait, so no detection happens.
			if (_timeOfLastDetection.Since > _parameters.BasicDetectionPeriod / processingFractionAvailable && !Them.Destroyed)
			{
				// The timer resets before the roll, so a failed roll still waits a full period.
				_timeOfLastDetection.Now();
				if (ProbabilityOfDetection.SeeIfDetected)
				{
					_parameters.ProvideADetectionOnThisConstruct(_us, Them, _position, DefenseStrength);
				}
			}
		}
	}

	public void Recycle(bool calledProperly = true)
	{
		InUse = false;
		Them = null;
		_us = null;
		_parameters = null;
		_timeOfLastDetection.Unset();
	}
}
