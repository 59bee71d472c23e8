/*
 * Stores an on/off state as one persisted 0 to 1 fraction. On and Off are thresholds on that
 * fraction, and setting either one writes exactly 0 or 1.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

public class OnOffData : PrototypeSystem
{
	public static ILocFile _locFile = Loc.GetFile("Blocks_OnOffData");

	[LocalVariableScraped(0u, "###Blocks_OnOffData.Attribute_OnOff", "On off", "Is enabled?")]
	public Var01 Fraction { get; set; } = new Var01(1f);


	public OnOffData(uint uniqueId)
		: base(uniqueId)
	{
	}

	public bool On
	{
		get
		{
			// On needs a value above 0.9 and Off needs one below 0.1. A value such as 0.5 is
			// neither.
			return Fraction.GetValue() > 0.9f;
		}
		set
		{
			if (value)
			{
				Fraction.Us = 1f;
			}
			else
			{
				Fraction.Us = 0f;
			}
		}
	}

	public bool Off
	{
		get
		{
			return Fraction.Us < 0.1f;
		}
		set
		{
			// Setting Off to false is the same as setting On to true.
			if (value)
			{
				Fraction.Us = 0f;
			}
			else
			{
				Fraction.Us = 1f;
			}
		}
	}
}
