/*
 * An abstract AI block that finds the weapons it controls and keeps a per-block damage log. Assess
 * checks the block and subconstruct next to it, and AssessSC walks down subconstruct trees,
 * passing each weapon it finds to the subclass's CheckAndAddWeapon. Subclasses also supply the aim
 * and fire steps. The block adds itself to the main construct's local weapon controller store when
 * it becomes available and removes itself when lost. Its priority value is kept in that store's
 * order by a change action set during final initialisation.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Ai;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Blocks.Ai.WeaponControl
{
	public abstract class AiWeaponControlBlock : AIComponent, IOrderedBlock
	{
		public WcData Data { get; set; } = new WcData(1u);

		public DamageLog DamageLog { get; set; } = new DamageLog(7310u);

		public LwcDamageLogger LwcsDamageLoger { get; protected set; }

		public List<ConstructableWeapon> CanAimList = new List<ConstructableWeapon>();

		/// <summary>
		/// The set of controlled weapons. AssessSC adds to it directly, and CheckStatus reports an
		/// error while it is empty.
		/// </summary>
		public ISimpleSafeCollection<ConstructableWeapon> Weapons = new SimpleSafeCollection<ConstructableWeapon>(16, true);

		protected GameTime LastFireTime = new GameTime();

		/// <summary>
		/// This is only set in SeeConnections.
		/// </summary>
		protected AIFailsafe failsafe;

		public static ILocFile _locFile;

		protected override int ConnectionType => -1;

		static AiWeaponControlBlock()
		{
			_locFile = Loc.GetFile("AI_WeaponControlBlock");
		}

		public override void ComponentStart()
		{
			base.ComponentStart();
			// The logger's three callbacks add the amounts they receive to our side of the
			// materials, ammo and energy tallies. PrepForDelete dereferences this logger, so it
			// must exist by then.
			LwcsDamageLoger = new LwcDamageLogger(delegate (float used)
			{
				DamageLog.MaterialsDestroyed.Us += used;
			}, delegate (float used)
			{
				DamageLog.AmmoExpended.Us += used;
			}, delegate (float used)
			{
				DamageLog.EnergyExpended.Us += used;
			});
		}

		public int Priority => (int)Data.Priority;

		public override void FinalOptionalInitialisationStage()
		{
			base.FinalOptionalInitialisationStage();
			// This guard keeps the change action from being registered a second time when
			// initialisation runs again.
			if (!Data.Priority.ChangeActionAlreadySet)
			{
				Data.Priority.SetChangeAction(delegate (int i, int iold, ChangeFunctionCallType type)
				{
					// The value int.MinValue is replaced by ten times the construct's stacking
					// level, so a stacking level of 2 gives priority 20. Any other value re-sorts
					// this controller in the store.
					if (i == int.MinValue)
					{
						Data.Priority.Us = ((AllConstruct)GetConstructableOrSubConstructable()).StackingLevel * 10;
					}
					else
					{
						MainConstruct.iBlockTypeStorage.LocalWeaponControllerStore.ReorderForPriority(this);
					}
				}, true, false);
			}
		}

		public abstract void GiveAllAimOrders();

		public abstract void FixedFire();

		protected virtual void Assess(Vector3i dir)
		{
			// This looks at the single cell offset by dir from this block and checks both the
			// block and the subconstruct there.
			Block blockViaLocalPosition = GetConstructableOrSubConstructable().AllBasicsRestricted.GetBlockViaLocalPosition(LocalPosition + dir);
			SubConstruct subConstructableViaLocalPosition = GetConstructableOrSubConstructable().AllBasicsRestricted.GetSubConstructableViaLocalPosition(LocalPosition + dir);
			AssessB(blockViaLocalPosition);
			AssessSC(subConstructableViaLocalPosition);
		}

		protected void AssessB(Block B)
		{
			// If the neighbour is the active block of this block's own subconstruct, the whole
			// subconstruct is assessed instead.
			if (SubConstruct != null && B == SubConstruct.ActiveBlock)
			{
				AssessSC((SubConstruct)(object)SubConstruct);
			}
			else
			{
				if (B && B.IsAlive && null != (B as ConstructableWeapon))
				{
					CheckAndAddWeapon(B as ConstructableWeapon);
				}
			}
		}

		protected void AssessSC(SubConstruct SC)
		{
			if (SC != null)
			{
				ConstructableWeapon constructableWeapon = SC.ActiveBlock as ConstructableWeapon;
				// The subconstruct's own active weapon goes straight into Weapons without
				// CheckAndAddWeapon. The Contains check stops it from being added twice. The walk
				// below still passes it to CheckAndAddWeapon.
				if (null != constructableWeapon && !Weapons.Contains(constructableWeapon))
				{
					Weapons.Add(constructableWeapon);
				}
				bool foundWeapons = false;
				List<SubConstruct> currentLevel = new List<SubConstruct>();
				List<SubConstruct> nextLevel = new List<SubConstruct>();
				currentLevel.Add(SC);
				// Breadth-first walk of the subconstruct tree, one level per pass. foundWeapons is
				// only checked between levels, so the walk always finishes the level where weapons
				// were first found and then stops descending.
				while (!foundWeapons && currentLevel.Count > 0)
				{
					nextLevel.Clear();
					foreach (SubConstruct subConstruct in currentLevel)
					{
						constructableWeapon = (subConstruct.ActiveBlock as ConstructableWeapon);
						if (null != constructableWeapon)
						{
							CheckAndAddWeapon(constructableWeapon);
						}
						// Any subconstruct at this level that has weapons of its own stops descent
						// after the current level.
						if (subConstruct.WeaponryRestricted.Weapons.Count > 0)
						{
							foundWeapons = true;
						}
						nextLevel.AddRange(subConstruct.AllBasicsRestricted.SubConstructList);
					}
					// Swapping the lists lets the old level's list be reused for the next level,
					// since it is cleared at the top of the next pass.
					List<SubConstruct> previousLevel = currentLevel;
					currentLevel = nextLevel;
					nextLevel = previousLevel;
				}
			}
		}

		protected abstract void CheckAndAddWeapon(ConstructableWeapon weapon);

		public abstract void ReAdd();

		public override void SeeConnections(AiConnectedTypeInfo connectedTypeInfo)
		{
			failsafe = connectedTypeInfo.failsafe;
		}

		public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
		{
			base.SetExtraInfo(v);
			// Priority is read only when a Group1 section exists and holds at least one element.
			// Otherwise the current priority is kept.
			if (v.FindDelimiterAndSpoolToIt(DelimiterType.Group1, false))
			{
				int elementCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Group1, false);
				if (elementCount >= 1)
				{
					Data.Priority.Us = v.GetNextInt();
				}
			}
		}

		public override void CheckStatus(IStatusUpdate updater)
		{
			base.CheckStatus(updater);
			if (Weapons.Count == 0)
			{
				updater.FlagError(this, _locFile.Get("Error_NoWeaponControlled", "No weapon controlled", true));
			}
			if (LinkedUp && Node.IsInFiringMode(FiringType.None))
			{
				// The name is wrapped in quotes with a trailing space so the message reads
				// "mainframe 'X' which". An empty name drops that part entirely.
				updater.FlagError(this, _locFile.Format("Error_ConnectedTo", "Connected to mainframe {0}which is turned off", (!string.IsNullOrEmpty((string)Node.GoverningBlock.IdSet.Name)) ? ("'" + (string)Node.GoverningBlock.IdSet.Name + "' ") : ""));
			}
		}

		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			// Controllers register with the main construct's store on becoming available and
			// deregister when lost, so the store holds only live controllers.
			if (change.IsAvailableToConstruct)
			{
				MainConstruct.iBlockTypeStorage.LocalWeaponControllerStore.Add(this);
			}
			else if (change.IsLostToConstructOrConstructLost)
			{
				MainConstruct.iBlockTypeStorage.LocalWeaponControllerStore.Remove(this);
			}
		}

		public override void PrepForDelete()
		{
			// The logger is disabled before the base teardown so that its callbacks stop adding to
			// DamageLog.
			LwcsDamageLoger.Disabled = true;
			base.PrepForDelete();
		}
	}
}
