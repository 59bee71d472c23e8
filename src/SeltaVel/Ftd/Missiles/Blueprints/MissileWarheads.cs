using SeltaVel.Ftd.Missiles.Components;

namespace SeltaVel.Ftd.Missiles.Blueprints
{
	/// <summary>
	/// The damage a missile design carries, read from its blueprint's parts each time it is asked,
	/// so it follows later changes to the design. Damage from a load grows with the volume of that
	/// load and with the size's efficiency modifier, as fuel does.
	/// </summary>
	public class MissileWarheads
	{
		private readonly MissileBlueprint _blueprint;

		public MissileWarheads(MissileBlueprint blueprint)
		{
			_blueprint = blueprint;
		}

		/// <summary>
		/// Blast damage of the HE load, less the explosive warheads that feed a shaped charge head.
		/// </summary>
		public float ExplosiveDamage => MissileConstants.BaseExplosiveDamage * _blueprint.Size.EfficiencyModifier * (_blueprint.GetLoadVolume(MissileLoad.HE) - GetHeatVolume());

		public float ExplosiveRadius => ExplosiveRadiusFor(ExplosiveDamage);

		public float EMPDamage => MissileConstants.BaseEmpDamage * _blueprint.Size.EfficiencyModifier * _blueprint.GetLoadVolume(MissileLoad.EMP);

		/// <summary>
		/// Total fragment damage: each frag warhead adds the same base damage, as the explosion
		/// handler deals it.
		/// </summary>
		public float FragmentDamageSum => MissileConstants.BaseFragDamage * _blueprint.Size.EfficiencyModifier * _blueprint.GetComponentCount(enumMissileComponentType.FragWarhead);

		public int FragmentCount => (FragmentDamageSum > 0f) ? (int)PayloadDerivedValues.GetFragmentCount(FragmentDamageSum) : 0;

		/// <summary>
		/// Damage of one fragment; the total is split evenly between the fragments.
		/// </summary>
		public float FragmentDamage => (FragmentCount > 0) ? (FragmentDamageSum / FragmentCount) : 0f;

		/// <summary>
		/// The cone of the frag warheads, averaged over them as the explosion handler does.
		/// </summary>
		public float FragmentAngle
		{
			get
			{
				int count = 0;
				float sum = 0f;
				foreach (MissileComponent component in _blueprint.Components)
				{
					if (component is MissileFragWarhead fragWarhead)
					{
						count++;
						sum += fragWarhead.ConeAngle;
					}
				}
				return (count == 0) ? 0f : (sum / count);
			}
		}

		/// <summary>
		/// Impact damage per metre per second of speed; grows with the missile's volume and is
		/// multiplied by each thumper head.
		/// </summary>
		public float ThumpPerMs => MissileConstants.BaseThumpPerMs * _blueprint.Size.VolumeModifier * (1f + MissileConstants.ThumperHeadThumpBonus * _blueprint.GetComponentCount(enumMissileComponentType.ThumperHead));

		public float ThumpAP => MissileConstants.BaseThumpAP * ((_blueprint.GetComponentCount(enumMissileComponentType.ThumperHead) > 0) ? MissileConstants.ThumperHeadAPMultiplier : 1f);

		public bool IsInterceptor => Interceptor != null;

		public float InterceptorRange => IsInterceptor ? Interceptor.Range : 0f;

		public float InterceptorMaxDamage => IsInterceptor ? Interceptor.MaxDamage : 0f;

		private MissileInterceptor Interceptor => _blueprint.Components.Find((MissileComponent I) => I is MissileInterceptor) as MissileInterceptor;

		public float ExplosiveRadiusFor(float damage)
		{
			return PayloadDerivedValues.GetExplosionRadius(damage);
		}

		/// <summary>
		/// Where along the missile a load goes off, as a length fraction from the tail (0) to the
		/// nose (1): the average of the slot centres of the parts carrying that load.
		/// </summary>
		public float GetExplosionPosition(MissileLoad load)
		{
			int count = _blueprint.Components.Count;
			int found = 0;
			float sum = 0f;
			for (int i = 0; i < count; i++)
			{
				if (_blueprint.Components[i].LoadType == load)
				{
					found++;
					sum += (i + 0.5f) / count;
				}
			}
			return (found == 0) ? 1f : (sum / found);
		}

		/// <summary>
		/// Damage of the explosive warheads joined to a shaped charge head, which goes into its
		/// penetrating jet instead of the blast.
		/// </summary>
		public float GetHeatFragDamageSum()
		{
			return MissileConstants.BaseExplosiveDamage * _blueprint.Size.EfficiencyModifier * GetHeatVolume();
		}

		/// <summary>
		/// Penetration factor of the shaped charge head, or 0 when there is none.
		/// </summary>
		public float GetShapedChargePenFactor()
		{
			MissileShapedChargeHead head = _blueprint.Components.Find((MissileComponent I) => I is MissileShapedChargeHead) as MissileShapedChargeHead;
			return (head == null) ? 0f : head.PenetrationFactor;
		}

		/// <summary>
		/// Damage one missile can deal, used to rate launchers: blast, fragments, jet and EMP, or
		/// the interceptor's damage for an interceptor.
		/// </summary>
		public float GetFirePower()
		{
			if (IsInterceptor)
			{
				return InterceptorMaxDamage;
			}
			return ExplosiveDamage + FragmentDamageSum + GetHeatFragDamageSum() + EMPDamage;
		}

		/// <summary>
		/// Number of explosive warheads in an unbroken row directly behind a shaped charge head
		/// (the tail is slot 0, so behind means lower slots).
		/// </summary>
		private float GetHeatVolume()
		{
			float volume = 0f;
			for (int i = 0; i < _blueprint.Components.Count; i++)
			{
				if (!(_blueprint.Components[i] is MissileShapedChargeHead))
				{
					continue;
				}
				for (int j = i - 1; j >= 0 && _blueprint.Components[j] is MissileExplosiveWarhead; j--)
				{
					volume += 1f;
				}
			}
			return volume;
		}
	}
}
