/*
 * Draws one fleet's segment of a screen-wide strength bar, placed after the allowance already
 * drawn and sized by its share of the total allowance. The segment is filled by the fraction in
 * play, and thin strips for cost beyond the allowance stack below it, or above it when upside
 * down.
 */
using SeltaVel.Core.Help;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Layouts;
using UnityEngine;

public class FleetStrengthBar
{
	public string Name { get; set; }

	public Color Color { get; set; }

	public float Allowance { get; set; }

	public float InPlay { get; set; }

	public float Total { get; set; }

	SO_FleetStrengthBarView _s = null;

	public FleetStrengthBar()
	{
		Name = "";

		_s = LazyLoader.FleetStrengthBarView.Get();
	}

	public void GuiEntry(float allowanceUseSoFar, float totalAllowance, float downBy, float inByBothSides, bool upsideDown)
	{
		// A zero total would divide by zero in every width below.
		if (totalAllowance == 0) return;
		if (upsideDown) downBy = Screen.height - downBy - _s.MainBarHeight;

		GUIBar gb = new GUIBar();

		float widthFactor = Screen.width - inByBothSides * 2;

		// Draw the main bar that represents our allowance.
		Rect scaler = new Rect(inByBothSides + allowanceUseSoFar / totalAllowance * widthFactor, downBy, Allowance / totalAllowance * widthFactor, _s.MainBarHeight);
		gb.DrawBarTxt(scaler, Mathf.Clamp01(InPlay / Allowance), $"{Name}[{((Allowance / 1000).R1())}K]", _s.STYLE_On, _s.STYLE_Off, Color);

		// Draw any extra bars that represent being over our allowance.
		if (Total <= Allowance) return;

		float extraCost = Total - Allowance;

		for (int i = 0; i < 10; i++)   // cap at ten bars for sanity
		{
			// Each strip is at most one allowance wide: with Allowance 1000 and Total 2500, strips
			// of 1000 and 500 are drawn, then extraCost reaches -500 and the loop stops.
			scaler = new Rect(inByBothSides + allowanceUseSoFar / totalAllowance * widthFactor, downBy + (_s.MainBarHeight * (upsideDown ? 0 : 1) + (i + (upsideDown? 1: 0)) * _s.SecondaryBarHeight)*(upsideDown?-1: 1), Mathf.Min(extraCost, Allowance) / totalAllowance * widthFactor, _s.SecondaryBarHeight);
			GUI.Box(scaler, "", _s.STYLE_Off);
			extraCost -= Allowance;
			if (extraCost < 0) break;
		}
	}

}
