/*
 * Sets a sound's volume every frame from the construct returned by the client interface's
 * selector. The sound is louder the lower that construct's centre of mass sits and the more live
 * blocks it has. It is silent when there is no interface or the construct is not a live vehicle or
 * fortress. The target goes through a lerped value before it reaches Volume.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Maths;
using SeltaVel.Effects.BasicSounds;
using SeltaVel.Ftd.Avatar;
using UnityEngine;

public class BoatNoises : BasicNoise
{
	protected LerpedFloat _volume = new LerpedFloat { LerpStrength = 0.1f };

	private void Update()
	{
		I_All_cInterface clientInterface = ClientInterface.GetInterface();
		if (clientInterface == null)
		{
			_volume.Value = 0f;
		}
		else
		{
			MainConstruct mainConstruct = clientInterface.Get_I_All_ConstructableSelector().Get_CloseC_in();
			if (mainConstruct != null && mainConstruct.Exists && (mainConstruct.GetConstructableType() == enumConstructableTypes.vehicle || mainConstruct.GetConstructableType() == enumConstructableTypes.fortress))
			{
				// A centre-of-mass height of 0 gives 1 and a height of 10 or more gives 0, so a
				// height of 5 gives 0.5.
				float volumeFactor = Interp.TwoPointsClamped(0f, 10f, 1f, 0f, mainConstruct.PartPhysicsRestricted.TotalMassInterface.GCOM.y);
				// Ten or fewer alive blocks mute the sound and 1000 or more give full volume, so
				// 505 blocks halves the height factor.
				volumeFactor *= Interp.TwoPointsClamped(10f, 1000f, 0f, 1f, mainConstruct.AllBasicsRestricted.GetNumberAliveBlocks());
				_volume.Value = volumeFactor;
			}
			else
			{
				_volume.Value = 0f;
			}
		}
		Volume = _volume.Value;
	}

	public override bool UseSoundPitchMaintainer => true;

	protected override void SetClip()
	{
	}
}
