/*
 * Holds one laser shot's energy, damage, AP and continuous flag. The constructor sets default
 * attenuation, and SetAttenuation can replace it. GetDamage then shrinks damage over the air and
 * water parts of a path. SetSmoke and SetShield rescale AP from the stored base AP.
 */
using SeltaVel.Core.Timing;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

public class LaserRequestReturn
{
    public static ILocFile _locFile;

	/// <summary>
	/// Width points as (energy, width): energy 0 gives 0.025 and energy 20 gives 0.3.
	/// </summary>
	private Vector2 startWidth = new Vector2(0f, 0.025f);

	private Vector2 endWidth = new Vector2(20f, 0.3f);

	private float _attenuationInAir;

	private float _attenuationInWater;
	
	/// <summary>
	/// Keeps the unmodified AP, so repeated smoke or shield updates scale from the base and do not
	/// compound.
	/// </summary>
	private float _baseAp;
	
	static LaserRequestReturn()
    {
        _locFile = Loc.GetFile("Laser_RequestReturn");
    }

    public bool Continuous { get; }

    public float Damage { get; set; }

    public float AP { get; set; }

    public bool WorthFiring => Damage > 0f;

	public float Energy;

	public float Range = 10000f;

    public float SmokeStrength = 0f;
    public float ShieldStrength = 0f;

    public void SetSmoke(float smokeAmount)
    {
        SmokeStrength = smokeAmount;
        UpdateAP();
    }

    public void SetShield(float shieldStrength)
    {
        ShieldStrength = shieldStrength;
        UpdateAP();
    }

    void UpdateAP()
    {
        // Smoke and shield strengths are summed into a single multiplier on the base AP.
        if (SmokeStrength != 0f || ShieldStrength != 0f) AP = _baseAp * LaserDamageHelper.APMultiplierForDefenseStrength(SmokeStrength + ShieldStrength);
    }

    public float Width
    {
        get
        {
            // Energy is clamped to the 0–20 span of the two points, so any energy above 20 gives
            // the width at 20.
            return Interp.TwoPoints(startWidth, endWidth, Mathf.Clamp(Energy, 0f, 20f));
        }
    }

    public LaserRequestReturn(float energy, float AP, bool continuous)
    {
        SetAttenuation(LaserConstants.BaseCombinerAttenuation);
        Energy = energy;
        // Damage starts equal to energy and may be changed later through its setter.
        Damage = energy;
        Continuous = continuous;
        _baseAp = AP;
        this.AP = AP;
    }

    public void SetAttenuation(float baseAttenuation)
    {
        // Both values are the fraction kept per 10 m, clamped at 0 so strong attenuation never
        // goes negative.
        _attenuationInAir =  Mathf.Max(0f, 1f -  baseAttenuation);
        _attenuationInWater = Mathf.Max(0f, 1f - (baseAttenuation * LaserConstants.WaterAttenuationMultiplier));
    }

    /// <summary>
    /// Below y = 0 counts as water. For example, with start y 10 and end y −10 over 40 m,
    /// direction.y is −0.5, so water is 20 m, air is 20 m, and damage is Damage × air² × water².
    /// </summary>
    public float GetDamage(Vector3 startPoint, Vector3 endPoint)
    {
        var offset = endPoint - startPoint;
        var length = Vector3.Distance(startPoint, endPoint);
        var direction = offset / length;
        var startY = startPoint.y;
        var endY = endPoint.y;
        var waterLength = 0f;
        // A path with both ends above the surface keeps waterLength at 0.
        if (startY <= 0f && endY <= 0f)
        {
            waterLength = length;
        }
        else if (startY > 0f && endY < 0f)
        {
            waterLength = Mathf.Abs(endY) / Mathf.Abs(direction.y);
        }
        else if (startY < 0f && endY > 0f)
        {
            waterLength = Mathf.Abs(startY) / Mathf.Abs(direction.y);
        }

        var airLength = length - waterLength;
        // The exponent is the distance divided by 10, matching the per-10 m transmission
        // fractions.
        return Damage * Mathf.Pow(_attenuationInAir, airLength / 10f) * Mathf.Pow(_attenuationInWater, waterLength / 10f);
    }

    public override string ToString()
    {
        if (Continuous)
        {
            // Shows 40 divided by the time scale cache as shots per second, or 40 when the scale
            // is not positive.
            var timeScaleCache = GameTimer.Instance.TimeScaleCache;
            return _locFile.Format("String_DamageRangeAPShots", "{0} Continuous Damage, with {1}m range and {2} AP ({3} shots per second)", Damage.R0(), Range.R0(), AP.R1(), Mathf.Round((timeScaleCache > 0f) ? (40f / timeScaleCache) : 40f));
        }

        return _locFile.Format("String_PulsedRangeAP", "{0} Pulsed Damage, with {1}m range and {2} AP ", Damage.R0(), Range.R0(), AP.R1());
    }
}
