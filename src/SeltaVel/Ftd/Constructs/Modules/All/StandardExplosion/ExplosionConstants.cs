namespace SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion
{
	/// <summary>
	/// Tuning of the cell-by-cell explosion (CustomExplosion). From the game's release notes: the
	/// air bleeding power defaults to 0.35 (2.4.8), and a hit taking less than 2% of a block's
	/// remaining health does nothing, less than 25% does reduced damage (2.8.0).
	/// MaxExplosionRadius is the radius of the code's own worked example (R = 10). All others are
	/// PLACEHOLDERS CHOSEN HERE as the neutral setting of each rule (no air bleed amount, so the
	/// distance falloff in ExplosionDamageDescription applies; no blast refund or extra loss; no
	/// boost or containment; flak treats armour like blast).
	/// </summary>
	public static class ExplosionConstants
	{
		public static AirBleed AirBleedType = AirBleed.Formula;

		/// <summary>Power exponent of the Formula air bleed.</summary>
		public static float AirBleedPower = 0.35f;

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

		/// <summary>Percent of a block's health below which a hit does nothing.</summary>
		public static float DamagedThresholdPercent = 2f;

		/// <summary>Percent of a block's health from which a hit counts in full.</summary>
		public static float DamagedThresholdMaxDamage = 25f;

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
