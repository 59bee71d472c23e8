/*
 * Builds a timed queue of firing steps for qualification test units and releases them one at a
 * time as game time advances. The pattern helpers for missiles, cannon and lasers append
 * configured QualFiringPattern entries to the public list, usually several steps followed by a
 * pause. Pop is polled with the current time and takes the head only after the previous step's
 * duration has passed, recording it as the current pattern. DescriptionAndTimeToGo reads the same
 * timing fields that Pop updates, to show the active step and its remaining seconds.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class QualFiringPatternManager
{
	/// <summary>
	/// Acts as a first-in, first-out queue: helpers append to the end and Pop removes from index 0.
	/// </summary>
	public List<QualFiringPattern> list = new List<QualFiringPattern>();
	/// <summary>
	/// Starts as an empty pattern rather than null, so DescriptionAndTimeToGo has something to read
	/// before the first Pop.
	/// </summary>
	public QualFiringPattern CurrentFiringPattern = new QualFiringPattern();

	/// <summary>
	/// Time after which Pop may release the next step. It starts at 0, so the first Pop at any
	/// positive time releases at once.
	/// </summary>
	private float _nextPopTime;
	/// <summary>
	/// Time of the most recent Pop call; subtracting it from _nextPopTime gives the remaining time
	/// shown.
	/// </summary>
	private float _lastTestTime;

	/// <summary>
	/// Shared by all instances and loaded once in the static constructor, before any pattern text
	/// is formatted.
	/// </summary>
	public static ILocFile _locFile;
	static QualFiringPatternManager()
	{
		_locFile = Loc.GetFile("Qualification_QualFiringPatternManager");
	}

	/// <summary>
	/// Inaccuracy used by the cannon and laser helpers: rapid variants get 3, sniper and howitzer
	/// variants 1, and rapid sniper 2.
	/// </summary>
	private float _rapidCannonAccuracy = 3f;
	private float _howitzerCannonAccuracy = 1f;
	private float _rapidLaserAccuracy = 3f;
	private float _sniperLaserAccuracy = 1f;
	private float _rapidSniperLaserAccuracy = 2f;

	/// <summary>
	/// Projectile speeds for the rapid and howitzer cannon helpers; SustainedCannonFire_Rapid sets
	/// its own local velocity instead.
	/// </summary>
	private float _rapidCannonVelocity = 90f;
	private float _howitzerCannonVelocity = 140f;

	public QualFiringPattern Pop(float time)
	{
		// Recorded even when the queue is empty, so the remaining time shown keeps counting down.
		_lastTestTime = time;

		if (list.Count == 0)
			return null;

		QualFiringPattern qualFiringPattern = null;
		// The test is strictly greater. Example: a step with Duration 5 popped at t=10 sets
		// _nextPopTime to 15, so the next step comes on the first call with time above 15. Calls
		// before that return null, leaving the current pattern in place.
		if (_lastTestTime > _nextPopTime)
		{
			qualFiringPattern = list[0];
			list.RemoveAt(0);

			_nextPopTime = _lastTestTime + qualFiringPattern.Duration;
			// CurrentFiringPattern keeps the last released step even after the queue empties.
			CurrentFiringPattern = qualFiringPattern;
		}
		return qualFiringPattern;
	}

	public string DescriptionAndTimeToGo()
	{
		string text = "";
		if (CurrentFiringPattern != null)
		{
			text = CurrentFiringPattern.Description;
			// Example: popped at 10 with Duration 5 and last polled at 12, this gives 3 and a
			// formatted seconds suffix is appended. After the deadline only the description is
			// shown.
			var timeToGo = _nextPopTime - _lastTestTime;
			if (timeToGo > 0f)
				text += _locFile.Format("String_RemainingTime", "({0}s)", new object[]
				{
					Rounding.R0(timeToGo)
				});
		}
		return text;
	}

	/// <summary>
	/// Queues a step flagged InactiveDuringThisPeriod whose Duration only holds back the next
	/// queued step.
	/// </summary>
	public void Pause(float duration, string description = "Waiting...")
	{
		list.Add(new QualFiringPattern
		{
			Duration = duration,
			InactiveDuringThisPeriod = true,
			Description = description
		});
	}

	/// <summary>
	/// Appends four steps in order: a six-missile vertical barrage, a six-missile horizontal
	/// barrage, sustained fire every 4×speedFactor seconds for 20×speedFactor, then a reload. With
	/// speedFactor 0.5 the cycle lasts 5+5+10+5 = 25 seconds.
	/// </summary>
	public void MX_MantisPattern(int index, float speedFactor)
	{
		StimultaneousFireVertical(10f * speedFactor, 6, enumDefaultMissiles.IR_5, _locFile.Format("String_MantisVerticalLaunchBarrage", "Mantis Pattern #{0}: vertical launch barrage", new object[]
		{
			index
		}));
		StimultaneousFire(10f * speedFactor, 6, enumDefaultMissiles.IR_3, _locFile.Format("String_MantisHorizontalLaunchBarrage", "Mantis Pattern #{0}: horizontal launch barrage", new object[]
		{
			index
		}));
		SustainedFire(20f * speedFactor, 4f * speedFactor, enumDefaultMissiles.IR_4, _locFile.Format("String_MantisSustainedFire", "Mantis Pattern #{0}: Sustained fire", new object[]
		{
			index
		}));
		Pause(10f * speedFactor, _locFile.Format("String_MantisReloadingBattery", "Mantis Pattern #{0}: Reloading battery", new object[]
		{
			index
		}));
	}

	/// <summary>
	/// Runs a horizontal four-missile barrage followed by sustained fire, twice, then reloads. The
	/// total is (4+8+4+8+20)×speedFactor, which is 44 seconds at speedFactor 1.
	/// </summary>
	public void MX_RipplePattern(int index, float speedFactor)
	{
		StimultaneousFire(4f * speedFactor, 4, enumDefaultMissiles.IR_3, _locFile.Format("String_RippleHorizontalLaunchBarrage", "Ripple Pattern #{0}: horizontal launch barrage", new object[]
		{
			index
		}));
		SustainedFire(8f * speedFactor, 2f * speedFactor, enumDefaultMissiles.IR_4, _locFile.Format("String_RippleSustainedFire", "Ripple Pattern #{0}: Sustained fire", new object[]
		{
			index
		}));
		StimultaneousFire(4f * speedFactor, 4, enumDefaultMissiles.IR_3, _locFile.Format("String_RippleHorizontalLaunchBarrage", "Ripple Pattern #{0}: horizontal launch barrage", new object[]
		{
			index
		}));
		SustainedFire(8f * speedFactor, 2f * speedFactor, enumDefaultMissiles.IR_4, _locFile.Format("String_RippleSustainedFire", "Ripple Pattern #{0}: Sustained fire", new object[]
		{
			index
		}));
		Pause(20f * speedFactor, _locFile.Format("String_RippleReloadingBattery", "Ripple Pattern #{0}: Reloading battery", new object[]
		{
			index
		}));
	}

	/// <summary>
	/// Three releases that grow in size and spread: 4, 6 and 8 missiles at inaccuracy 30, 45 and
	/// 60. Each lasts 6×speedFactor, followed by a 10×speedFactor reload.
	/// </summary>
	public void MX_PorcupinePattern(int index, float speedFactor)
	{
		list.Add(new QualFiringPattern
		{
			Duration = 6f * speedFactor,
			InitalFirings = 4,
			Inaccuracy = 30f,
			MissileType = enumDefaultMissiles.IR_3,
			Description = _locFile.Format("Porcupline_FirstRelease", "Porcupline Pattern #{0}: First release", new object[]
			{
				index
			})
		});
		list.Add(new QualFiringPattern
		{
			Duration = 6f * speedFactor,
			InitalFirings = 6,
			Inaccuracy = 45f,
			MissileType = enumDefaultMissiles.IR_3,
			Description = _locFile.Format("String_PorcuplineSecondRelease", "Porcupline Pattern #{0}: Second release", new object[]
			{
				index
			})
		});
		list.Add(new QualFiringPattern
		{
			Duration = 6f * speedFactor,
			InitalFirings = 8,
			Inaccuracy = 60f,
			MissileType = enumDefaultMissiles.IR_3,
			Description = _locFile.Format("String_PorcuplineThirdRelease", "Porcupline Pattern #{0}: Third release", new object[]
			{
				index
			})
		});
		Pause(10f * speedFactor, _locFile.Format("String_PorcuplineReloadingBattery", "Porcupline Pattern #{0}: Reloading battery", new object[]
		{
			index
		}));
	}

	/// <summary>
	/// Sets InitalFirings to 1 and no FirePeriod, the reverse of SustainedFire, which sets
	/// FirePeriod and no InitalFirings.
	/// </summary>
	public void SingleFire(float duration, enumDefaultMissiles type, string description = "Single fire")
	{
		list.Add(new QualFiringPattern
		{
			Duration = duration,
			MissileType = type,
			InitalFirings = 1,
			Description = description
		});
	}

	public void SustainedFire(float duration, float period, enumDefaultMissiles type, string description = "Sustained fire")
	{
		list.Add(new QualFiringPattern
		{
			Duration = duration,
			MissileType = type,
			FirePeriod = period,
			Description = description
		});
	}

	/// <summary>
	/// Every barrage uses a fixed inaccuracy of 10; the vertical variant below differs only by
	/// setting Vertical.
	/// </summary>
	public void StimultaneousFire(float duration, int fireCount, enumDefaultMissiles type, string description = "Multi-launch")
	{
		var inaccuracy = 10f;
		list.Add(new QualFiringPattern
		{
			Duration = duration,
			MissileType = type,
			InitalFirings = fireCount,
			Inaccuracy = inaccuracy,
			Description = description
		});
	}

	public void StimultaneousFireVertical(float duration, int fireCount, enumDefaultMissiles type, string description = "Vertical Multi-launch")
	{
		var inaccuracy = 10f;
		list.Add(new QualFiringPattern
		{
			Duration = duration,
			MissileType = type,
			InitalFirings = fireCount,
			Vertical = true,
			Inaccuracy = inaccuracy,
			Description = description
		});
	}

	/// <summary>
	/// expToAPRatio moves time between armour-piercing and explosive steps: AP steps last 10/ratio
	/// and explosive steps 10×ratio. With ratio 2 the AP steps run 5 s each and the explosive ones
	/// 20 s, plus a fixed 4 s reload. The ratio must be positive, since 0 makes the AP durations
	/// infinite.
	/// </summary>
	public void Cannon_BreakthroughPattern(int index, float expToAPRatio)
	{
		SustainedCannonFire_Rapid(10f / expToAPRatio, 500f, 5f, _locFile.Format("String_BreakthroughAPRapidfire", "Breakthrough Pattern #{0}: AP Rapidfire", new object[]
		{
			index
		}));
		SustainedCannonFire_Howitzer(10f / expToAPRatio, 1000f, 10f, _locFile.Format("String_BreakthroughAPHowitzer", "Breakthrough Pattern #{0}: AP Howitzer", new object[]
		{
			index
		}));
		SustainedCannonFireExplosive_Rapid(10f * expToAPRatio, 300f, 3f, _locFile.Format("String_BreakthroughExpRapidfire", "Breakthrough Pattern #{0}: Exp. Rapidfire", new object[]
		{
			index
		}));
		SustainedCannonFireExplosive_Howitzer(10f * expToAPRatio, 1000f, 5f, _locFile.Format("String_BreakthroughExpHowitzer", "Breakthrough Pattern #{0}: Exp. Howitzer", new object[]
		{
			index
		}));
		Pause(4f, _locFile.Format("String_BreakthroughReloading", "Breakthrough Pattern #{0}: Reloading...", new object[]
		{
			index
		}));
	}

	/// <summary>
	/// Two explosive armour-piercing steps of 10×durationFactor each; the reload stays at 4 s
	/// whatever the factor.
	/// </summary>
	public void Cannon_OblitoratorPattern(int index, float durationFactor)
	{
		SustainedCannonFireExplosiveAP_Rapid(10f * durationFactor, 700f, 3f, _locFile.Format("String_OblitoratorExpAPRapidfire", "Oblitorator Pattern #{0} Exp.AP. Rapidfire", new object[]
		{
			index
		}));
		SustainedCannonFireExplosiveAP_Howitzer(10f * durationFactor, 1500f, 5f, _locFile.Format("String_OblitoratorExpAPHowitzer", "Oblitorator Pattern #{0} Exp.AP. Howitzer", new object[]
		{
			index
		}));
		Pause(4f, _locFile.Format("String_OblitoratorReloading", "Oblitorator Pattern #{0}: Reloading...", new object[]
		{
			index
		}));
	}

	/// <summary>
	/// Three shell blasts of 10, 15 and 20 rounds with the same damage, AP, spread and velocity,
	/// each lasting 6×durationFactor, then a fixed 4 s reload.
	/// </summary>
	public void Cannon_VolleyPattern(int index, float durationFactor)
	{
		list.Add(new QualFiringPattern
		{
			Duration = 6f * durationFactor,
			KineticDamage = 2000f,
			ArmourPiercing = 8f,
			InitalFirings = 10,
			Inaccuracy = 15f,
			Velocity = 100f,
			Description = _locFile.Format("String_VolleyShellBlast1", "Volley Pattern #{0}: Shell blast 1", new object[]
            {
                index
            })
		});
		list.Add(new QualFiringPattern
		{
			Duration = 6f * durationFactor,
			KineticDamage = 2000f,
			ArmourPiercing = 8f,
			InitalFirings = 15,
			Inaccuracy = 15f,
			Velocity = 100f,
			Description = _locFile.Format("String_VolleyShellBlast2", "Volley Pattern #{0}: Shell blast 2", new object[]
            {
                index
            })
		});
		list.Add(new QualFiringPattern
		{
			Duration = 6f * durationFactor,
			KineticDamage = 2000f,
			ArmourPiercing = 8f,
			InitalFirings = 20,
			Inaccuracy = 15f,
			Velocity = 100f,
			Description = _locFile.Format("String_VolleyShellBlast3", "Volley Pattern #{0}: Shell blast 3", new object[]
            {
                index
            })
		});
		Pause(4f, _locFile.Format("String_VolleyReloading", "Volley Pattern #{0}: Reloading...", new object[]
		{
			index
		}));
	}

	/// <summary>
	/// Fully parameterised cannon step. The rapid and howitzer helpers below fix period, velocity
	/// and inaccuracy themselves.
	/// </summary>
	public void SustainedCannonFire(float duration, float firePeriod, float kinetic, float AP, float velocity, float inaccuracy, string description = "Sustained AP rounds")
	{
		list.Add(new QualFiringPattern
		{
			Duration = duration,
			FirePeriod = firePeriod,
			KineticDamage = kinetic,
			ArmourPiercing = AP,
			Velocity = velocity,
			Inaccuracy = inaccuracy,
			Description = description
		});
	}

	public void SustainedCannonFire_Rapid(float duration, float kinetic, float AP, string description = "Sustained Rapid AP rounds")
	{
		// A period of 0.25 fires four rounds a second. The velocity is a local 90 rather than
		// _rapidCannonVelocity, which holds the same value.
		var velocity = 90f;
		var firePeriod = 0.25f;
		list.Add(new QualFiringPattern
		{
			Duration = duration,
			FirePeriod = firePeriod,
			KineticDamage = kinetic,
			ArmourPiercing = AP,
			Velocity = velocity,
			Inaccuracy = _rapidCannonAccuracy,
			Description = description
		});
	}

	/// <summary>
	/// Explosive rounds keep a fixed 150 kinetic damage and 1.5 AP, so callers choose only
	/// explosive damage and radius.
	/// </summary>
	public void SustainedCannonFireExplosive_Rapid(float duration, float explosiveDamage, float explosiveRadius, string description = "Sustained Rapid Explosive Rounds")
	{
		var kinetic = 150f;
		var arnourPiercing = 1.5f;
		var firePeriod = 0.25f;
		list.Add(new QualFiringPattern
		{
			Duration = duration,
			FirePeriod = firePeriod,
			KineticDamage = kinetic,
			ArmourPiercing = arnourPiercing,
			Velocity = _rapidCannonVelocity,
			Inaccuracy = _rapidCannonAccuracy,
			ExplosiveDamage = explosiveDamage,
			ExplosiveRadius = explosiveRadius,
			Description = description
		});
	}

	public void SustainedCannonFireExplosive_Howitzer(float duration, float explosiveDamage, float explosiveRadius, string description = "Explosive Howitzer Rounds")
	{
		var kinetic = 150f;
		var arnourPiercing = 1.5f;
		// A howitzer period of 4 means one round every four seconds, so a 10 s step fires only a
		// handful of shells.
		var firePeriod = 4f;
		list.Add(new QualFiringPattern
		{
			Duration = duration,
			FirePeriod = firePeriod,
			KineticDamage = kinetic,
			ArmourPiercing = arnourPiercing,
			Velocity = _howitzerCannonVelocity,
			Inaccuracy = _howitzerCannonAccuracy,
			ExplosiveDamage = explosiveDamage,
			ExplosiveRadius = explosiveRadius,
			Description = description
		});
	}

	public void SustainedCannonFire_Howitzer(float duration, float kineticDamage, float AP, string description = "AP Howitzer Rounds")
	{
		var firePeriod = 4f;
		list.Add(new QualFiringPattern
		{
			Duration = duration,
			FirePeriod = firePeriod,
			KineticDamage = kineticDamage,
			ArmourPiercing = AP,
			Velocity = _howitzerCannonVelocity,
			Inaccuracy = _howitzerCannonAccuracy,
			Description = description
		});
	}

	/// <summary>
	/// Same as the explosive rapid helper except for AP 6 instead of 1.5.
	/// </summary>
	public void SustainedCannonFireExplosiveAP_Rapid(float duration, float explosiveDamage, float explosiveRadius, string description = "Sustained Rapid Explosive Rounds")
	{
		var kinetic = 150f;
		var arnourPiercing = 6f;
		var firePeriod = 0.25f;
		list.Add(new QualFiringPattern
		{
			Duration = duration,
			FirePeriod = firePeriod,
			KineticDamage = kinetic,
			ArmourPiercing = arnourPiercing,
			Velocity = _rapidCannonVelocity,
			Inaccuracy = _rapidCannonAccuracy,
			ExplosiveDamage = explosiveDamage,
			ExplosiveRadius = explosiveRadius,
			Description = description
		});
	}

	/// <summary>
	/// Explosive howitzer variant with AP 10 instead of 1.5.
	/// </summary>
	public void SustainedCannonFireExplosiveAP_Howitzer(float duration, float explosiveDamage, float explosiveRadius, string description = "Explosive Howitzer Rounds")
	{
		var kinetic = 150f;
		var arnourPiercing = 10f;
		var firePeriod = 4f;
		list.Add(new QualFiringPattern
		{
			Duration = duration,
			FirePeriod = firePeriod,
			KineticDamage = kinetic,
			ArmourPiercing = arnourPiercing,
			Velocity = _howitzerCannonVelocity,
			Inaccuracy = _howitzerCannonAccuracy,
			ExplosiveDamage = explosiveDamage,
			ExplosiveRadius = explosiveRadius,
			Description = description
		});
	}

	/// <summary>
	/// Uses fixed durations, unlike the other patterns: 20 s rapid, 10 s sniper, 5 s rapid sniper,
	/// then a 5 s recharge, all at AP 4.
	/// </summary>
	public void LAS_LancerPattern(int index)
	{
		SustainedLaserFire_Rapid(20f, 250f, 4f, _locFile.Format("String_LancerRapid", "Lancer Pattern #{0}: RAPID", new object[]
		{
			index
		}));
		SustainedLaserFire_Sniper(10f, 750f, 4f, _locFile.Format("String_LancerSniper", "Lancer Pattern #{0}: SNIPER ", new object[]
		{
			index
		}));
		SustainedLaserFire_RapidSniper(5f, 500f, 4f, _locFile.Format("String_LancerRapidSniper", "Lancer Pattern #{0}: RAPID SNIPER", new object[]
		{
			index
		}));
		Pause(5f, _locFile.Format("String_LancerRecharging", "Lancer Pattern #{0}: Recharging...", new object[]
		{
			index
		}));
	}

	/// <summary>
	/// Three laser blasts of 10, 15 and 20 shots whose inaccuracy widens from 2 to 4 to 6. No
	/// Velocity is set, unlike the cannon volley.
	/// </summary>
	public void LAS_StarburstPattern(int index, float durationFactor)
	{
		list.Add(new QualFiringPattern
		{
			Duration = 6f * durationFactor,
			KineticDamage = 1000f,
			ArmourPiercing = 8f,
			InitalFirings = 10,
			Inaccuracy = 2f,
			Description = _locFile.Format("String_StarburstLasBlast1", "Starburst Pattern #{0}: Las blast 1", new object[]
            {
                index
            })
		});
		list.Add(new QualFiringPattern
		{
			Duration = 6f * durationFactor,
			KineticDamage = 1000f,
			ArmourPiercing = 8f,
			InitalFirings = 15,
			Inaccuracy = 4f,
			Description = _locFile.Format("String_StarburstLasBlast2", "Starburst Pattern #{0}: Las blast 2", new object[]
            {
                index
            })
		});
		list.Add(new QualFiringPattern
		{
			Duration = 6f * durationFactor,
			KineticDamage = 1000f,
			ArmourPiercing = 8f,
			InitalFirings = 20,
			Inaccuracy = 6f,
			Description = _locFile.Format("String_StarburstLasBlast3", "Starburst Pattern #{0}: Las blast 3", new object[]
            {
                index
            })
		});
		Pause(4f, _locFile.Format("String_StarburstRecharging", "Starburst Pattern #{0}: Recharging...", new object[]
		{
			index
		}));
	}

	/// <summary>
	/// One 60 s rapid-sniper step followed by a 5 s recharge.
	/// </summary>
	public void LAS_BelugaPattern(int index)
	{
		SustainedLaserFire_RapidSniper(60f, 1000f, 6f, _locFile.Format("String_BelugaRapidSniper", "Beluga Pattern #{0}: RAPID SNIPER", new object[]
		{
			index
		}));
		Pause(5f, _locFile.Format("String_BelugaRecharging", "Beluga Pattern #{0}: Recharging...", new object[]
		{
			index
		}));
	}

	public void SustainedLaserFire_Rapid(float duration, float kineticDamage, float AP, string description = "Rapid fire Laser Fire")
	{
		// A period of 0.125 gives eight shots a second; the rapid-sniper helper uses the same
		// period with tighter inaccuracy.
		var firePeriod = 0.125f;
		list.Add(new QualFiringPattern
		{
			Duration = duration,
			FirePeriod = firePeriod,
			KineticDamage = kineticDamage,
			ArmourPiercing = AP,
			Inaccuracy = _rapidLaserAccuracy,
			Description = description
		});
	}

	public void SustainedLaserFire_RapidSniper(float duration, float kineticDamage, float AP, string description = "Rapid fire Laser Sniper Fire")
	{
		var firePeriod = 0.125f;
		list.Add(new QualFiringPattern
		{
			Duration = duration,
			FirePeriod = firePeriod,
			KineticDamage = kineticDamage,
			ArmourPiercing = AP,
			Inaccuracy = _rapidSniperLaserAccuracy,
			Description = description
		});
	}

	public void SustainedLaserFire_Sniper(float duration, float kineticDamage, float AP, string description = "Laser Sniper Fire")
	{
		// The sniper fires once a second with the tightest laser inaccuracy.
		var firePeriod = 1f;
		list.Add(new QualFiringPattern
		{
			Duration = duration,
			FirePeriod = firePeriod,
			KineticDamage = kineticDamage,
			ArmourPiercing = AP,
			Inaccuracy = _sniperLaserAccuracy,
			Description = description
		});
	}
}
