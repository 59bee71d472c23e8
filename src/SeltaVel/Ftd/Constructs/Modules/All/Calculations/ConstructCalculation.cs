/*
 * Construct module that owns a CalcData record and exposes its boolean. It also finds the ammo
 * controller for a local block position. That lookup first checks for a controller at exactly that
 * position, then falls back to the nearest stored one.
 */
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using SeltaVel.Common.Modules;

namespace SeltaVel.Ftd.Constructs.Modules.All.Calculations
{
	[ConstructModule(typeof(ICalculation), typeof(ICalculationRestricted))]
	public class ConstructCalculation : AllConstructModule, ICalculation
	{

		public CalcData Data { get; set; } = new CalcData(0);

		public ConstructCalculation(AllConstruct C) : base(C)
		{
		}

        public override ulong UniqueSetId => 11863;

		protected override void CleanUp(SeltaVel.Common.Modules.CleanUpPhase phase)
		{
		}

		public bool TestBool
		{
			get
			{
				return Data.TestBool;
			}
			set
			{
				// The setter writes through the variable's Us value, so the Var instance held by
				// Data stays the same object.
				Data.TestBool.Us = value;
			}
		}
		
		public AdvAmmoController GetClosestAmmoController(Vector3i LP)
		{
			Block blockViaLocalPosition = this._construct.AllBasicsRestricted.GetBlockViaLocalPosition(LP);
			// A block at the position that is not an ammo controller falls through to the
			// nearest-controller search.
			bool isAmmoController = blockViaLocalPosition != null && blockViaLocalPosition as AdvAmmoController != null;
			AdvAmmoController result;
			if (isAmmoController)
			{
				result = (blockViaLocalPosition as AdvAmmoController);
			}
			else
			{
				float sqrDistance = 0f;
				// Starting at infinity means the first stored controller is always taken. A
				// construct with none returns null, and on equal distances the earlier controller
				// is kept.
				float closestSqrDistance = float.PositiveInfinity;
				AdvAmmoController closest = null;
				foreach (AdvAmmoController ac in this._construct.iBlockTypeStorageSpecific.AmmoControllerStore.Blocks)
				{
					// Squared distance keeps the same ordering as true distance without a square
					// root, e.g. offsets (1,0,0) and (0,2,0) give 1 and 4.
					sqrDistance = (ac.LocalPosition - LP).sqrMagnitude;
					bool isCloser = sqrDistance < closestSqrDistance;
					if (isCloser)
					{
						closestSqrDistance = sqrDistance;
						closest = ac;
					}
				}
				result = closest;
			}
			return result;
		}

	}
}
