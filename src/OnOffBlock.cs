/*
 * Holds an on/off switch for a block as a 0 to 1 fraction in OnOffData. The fraction can be set
 * from a parameter vector, from saved extra info, or by toggling it with the secondary action.
 */
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using UnityEngine;

public class OnOffBlock : Block
{
	public OnOffData OnOffData { get; set; } = new OnOffData(17341u);


	public override void SetParameters1(Vector4 parameters)
	{
		// Only the w component is read.
		OnOffData.Fraction.Us = parameters.w;
	}

	public override void Secondary(Transform T)
	{
		Toggle();
	}

	public void SetOnOff(bool onOff)
	{
		if (onOff)
		{
			// Writes only when not already on, so a fraction already above 0.9 is left as it is
			// and not forced to 1.
			if (!OnOffData.On)
			{
				OnOffData.On = true;
			}
		}
		else if (!OnOffData.Off)
		{
			OnOffData.Off = true;
		}
	}

	public void Toggle()
	{
		// Toggle keys off On alone, so a fraction between 0.1 and 0.9 counts as off and is
		// switched on.
		SetOnOff(!OnOffData.On);
	}

	public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
	{
		base.SetExtraInfo(v);
		v.FindDelimiterAndSpoolToIt();
		// The fraction is read only when at least one element follows the delimiter, so older data
		// without it keeps the current value.
		int elementCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot();
		if (elementCount >= 1)
		{
			OnOffData.Fraction.Us = v.GetNextFloat();
		}
	}
}
