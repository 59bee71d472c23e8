using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.DamageModels;

namespace SeltaVel.Blocks
{
	/// <summary>
	/// An April Fools' block: it blows up when its construct loses it (killed, separated or
	/// removed), unless it has been told not to, as the separator does when it moves the block to a
	/// new vehicle.
	/// </summary>
	public class AprilFirst : Block
	{
		// Placeholders: nothing in the tree gives this block's blast.
		private const float ExplosionDamage = 1000f;

		private const float ExplosionRadius = 3f;

		private bool _dontExplode;

		public void DontExplode()
		{
			_dontExplode = true;
		}

		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			if (change.IsLostToConstructable && !_dontExplode)
			{
				ExplosionCreator.Explosion(GetConstructableOrSubConstructable(), new ExplosionDamageDescription(MainConstruct.GunnerReward, ExplosionDamage, ExplosionRadius, GameWorldPosition, true, true));
			}
		}
	}
}
