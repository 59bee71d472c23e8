/*
 * Defines a block that is configured and detonated through a console. Its secondary action opens
 * BoomBlockUi. Boom zeroes the block's health, separates it and creates an explosion at its world
 * position, using the power and radius held in Data. SetExtraInfo restores those two values from
 * saved extra info. Tooltip text comes from a localisation file loaded once in the static
 * constructor.
 */
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;


namespace SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion
{
	public class BoomBlock : Block
	{
		static BoomBlock()
		{
			_locFile = Loc.GetFile("Modules_StandardExplosions_BoomBlock");
		}

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			tip.SetSpecial_Name(_locFile.Get("SpecialName", "Boom block", true), _locFile.Get("SpecialDescription", "Be careful, explosions can be dangerous...", true));
			tip.SetSpecial_Interaction(_locFile.Get("Return_PressQToConfigure", "<Press <<Q>>> to configure the explosion, and detonate the block", true));
		}

		public override void Secondary(Transform T)
		{
			new BoomBlockUi(this).ActivateGui(GuiActivateType.Drag);
		}

		public void Boom()
		{
			// The order is health to zero first, then separation, then an explosion centred on the
			// position the block still reports.
			currentHealth = 0f;
			SeparateBlock(MainConstruct.GunnerReward, true, false);
			ExplosionCreator.Explosion(GetConstructableOrSubConstructable(), new ExplosionDamageDescription(MainConstruct.GunnerReward, Data.ExplosionPower, Data.ExplosionRadius, GameWorldPosition, true, true));
		}

		public override void SetExtraInfo(ExtraInfoArrayReadPackage InfosPackage)
		{
			base.SetExtraInfo(InfosPackage);
			int elementCount = 0;

			// Values are read only after a delimiter. One element sets power alone, two set power
			// and radius, and none leaves both unchanged.
			if (InfosPackage.FindDelimiterAndSpoolToIt())
			{
				elementCount = InfosPackage.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot();

				if (elementCount >= 1)
				{
					Data.ExplosionPower.Us = InfosPackage.GetNextInt();
				}

				if (elementCount >= 2)
				{
					Data.ExplosionRadius.Us = InfosPackage.GetNextInt();
				}
			}
		}

		public static ILocFile _locFile;

		/// <summary>
		/// Each block gets its own BoomData with id 1; power and radius both start at 0.
		/// </summary>
		public BoomData Data { get; set; } = new BoomData(1u);
	}
}
