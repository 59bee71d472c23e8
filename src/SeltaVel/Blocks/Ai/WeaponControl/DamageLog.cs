/*
 * Keeps four saved running totals for a weapon controller: material destroyed, ammunition spent,
 * energy spent and material lost. Summary turns the first three into a short efficiency line. The
 * totals start at zero, and Summary reads them afresh on each get without changing them.
 */
using System.Text;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

namespace SeltaVel.Blocks.Ai.WeaponControl
{
	public class DamageLog : PrototypeSystem
	{
		/// <summary>
		/// The number in each scraped attribute, 0 to 3 here, goes with a localisation key, a label
		/// format with {0} for the value, and a description.
		/// </summary>
		[VariableModifier(SaveModifier.Save, false, true)]
		[LocalVariableScraped(0u, "###AI_DamageLog.Attribute_MaterialValueDestroyed", "Material value destroyed {0}", "The total value of material destroyed.")]
		public Var<float> MaterialsDestroyed
		{
			get;
			set;
		} = new Var<float>(0f);

		[VariableModifier(SaveModifier.Save, false, true)]
		[LocalVariableScraped(1u, "###AI_DamageLog.Attribute_AmmoExpended", "Materials expended {0}", "The total materials used as ammunition.")]
		public Var<float> AmmoExpended
		{
			get;
			set;
		} = new Var<float>(0f);

		[VariableModifier(SaveModifier.Save, false, true)]
		[LocalVariableScraped(2u, "###AI_DamageLog.Attribute_EnergyExpended", "Energy expended {0}", "The total amount of battery energy used.")]
		public Var<float> EnergyExpended
		{
			get;
			set;
		} = new Var<float>(0f);

		[VariableModifier(SaveModifier.Save, false, true)]
		[LocalVariableScraped(3u, "###AI_DamageLog.Attribute_MaterialLost", "Material lost {0}", "The total amount of material we have had destroyed.")]
		public Var<float> MaterialLost
		{
			get;
			set;
		} = new Var<float>(0f);

		public string Summary
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				// Nothing is appended unless something was destroyed, so a fresh log gives an
				// empty string.
				if (this.MaterialsDestroyed > 0f)
				{
					// With ammo and energy both exactly zero, the destroyed total is reported as
					// is, and neither ratio below divides by zero.
					if (this.AmmoExpended == 0f && this.EnergyExpended == 0f)
					{
						stringBuilder.Append(DamageLog._locFile.Format("String_MaterialsDestroyed", "{0} mats destroyed without ammo or energy spend", new object[]
						{
							this.MaterialsDestroyed.Us.R1()
						}));
					}
					else
					{
						if (this.AmmoExpended > 0f)
						{
							stringBuilder.Append(DamageLog._locFile.Format("String_UnitOfAmmo", "{0} mats destroyed for each mat used as ammo. ", new object[]
							{
								(this.MaterialsDestroyed.Us / this.AmmoExpended.Us).R2()
							}));
						}
						if (this.EnergyExpended > 0f)
						{
							// Energy is counted in blocks of 100, so 500 destroyed for 1000 energy
							// gives 500 / (1000 / 100) = 50. A ratio line is left out for any
							// counter that is not positive.
							stringBuilder.Append(DamageLog._locFile.Format("String_ThousandUnitsOfEnergy", "{0} mats destroyed for every 100 units of energy. ", new object[]
							{
								(this.MaterialsDestroyed.Us / (this.EnergyExpended.Us / 100f)).R2()
							}));
						}
					}
				}
				return stringBuilder.ToString();
			}
		}

		public DamageLog(uint uniqueId) : base(uniqueId)
		{
		}

		static DamageLog()
		{
			DamageLog._locFile = Localisation.Loc.GetFile("AI_DamageLog");
		}

		public static ILocFile _locFile = null;
	}
}
