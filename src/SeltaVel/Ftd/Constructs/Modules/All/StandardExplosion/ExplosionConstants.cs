namespace SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion
{
	/// <summary>
	/// Tuning of the cell-by-cell explosion (CustomExplosion). Nothing in the code fixes these
	/// numbers: MaxExplosionRadius is the radius of the code's own worked example (R = 10); all
	/// others are PLACEHOLDERS CHOSEN HERE as the neutral setting of each optional rule (no air
	/// bleed, so the distance falloff in ExplosionDamageDescription applies; no damage thresholds;
	/// no blast refund or extra loss; no boost or containment; flak treats armour like blast).
	/// </summary>
	public static class ExplosionConstants
	{
		public static AirBleed AirBleedType = AirBleed.Constant;

		/// <summary>Power exponent of the Formula air bleed (placeholder).</summary>
		public static float AirBleedPower = 1f;

		/// <summary>Radius exponent of the Formula air bleed (placeholder).</summary>
		public static float AirBleedRadius = 1f;

		/// <summary>Cells from the centre to the edge of the explosion grid.</summary>
		public static int MaxExplosionRadius = 10;

		/// <summary>Air bleed per empty cell: an amount (Constant) or a percent (Percent); 0 is none.</summary>
		public static float AirExplosionPowerReduction = 0f;

		/// <summary>Percent of the lost power given back when a damaged block survives.</summary>
		public static float NonDestroyedBlocksBlastPercent = 0f;

		/// <summary>Percent of the lost power given back when a block takes no damage.</summary>
		public static float NonDamagedBlocksBlastPercent = 0f;

		/// <summary>Percent of a block's health below which a hit does nothing; 0 is off.</summary>
		public static float DamagedThresholdPercent = 0f;

		/// <summary>Percent of a block's health from which a hit counts in full; 0 is off.</summary>
		public static float DamagedThresholdMaxDamage = 0f;

		/// <summary>Multiplier of the power spent on a destroyed block; 1 is no extra loss.</summary>
		public static float ExtraEnergyLostOnBlockDestroyed = 1f;

		/// <summary>Multiplier of every explosion's power.</summary>
		public static float ExplosionBoost = 1f;

		public static EnumContainmentType ContainmentType = EnumContainmentType.None;

		public static bool IsHitBlocksSeveralTimes = false;

		public static bool IsSortBlocksToDamage = false;

		/// <summary>Power applied to the armour factor for flak; 1 leaves it unchanged.</summary>
		public static float PowerToApplyToAC = 1f;
	}
}
