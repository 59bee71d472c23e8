/*
 * Serialisable settings for a light fitting, exposed as UI controls: intensity and range sliders,
 * a colour and a shadow mode, each tagged with its own attribute id from 0 to 3.
 */
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;
using UnityEngine;

public class LightFittingData : PrototypeSystem
{
	public LightFittingData(uint uniqueId) : base(uniqueId)
	{
	}

	/// <summary>
	/// Defaults to 50 and is not tied to the Range slider's own limits of 0 to 500 here.
	/// </summary>
	public float MaxRange { get; set; } = 50f;

	/// <summary>
	/// Slider from 0 to 10 in steps of 0.1, starting at 1.
	/// </summary>
	[LocalSliderScraped(0U, "###Decor_LightFitting.Attribute_Intensity", "Intensity {0}", "The light intensity", 0f, 10f, 0.1f)]
	public Var<float> Intensity { get; set; } = new Var<float>(1f);

	[LocalSliderScraped(1U, "###Decor_LightFitting.Attribute_SetLightRange", "Set light range to {0}m", "The illumination range of the light", 0f, 500f, 1f)]
	public Var<float> Range { get; set; } = new Var<float>(10f);

	[LocalVariableScraped(2U, "###Decor_LightFitting.Attribute_Color", "The color", "The colour of the light")]
	public VarColor Color { get; set; } = new VarColor(UnityEngine.Color.white);

	[LocalVariableScraped(3U, "###Decor_LightFitting.Attribute_Shadows", "The shadows", "How the shadows are casted by this light (WARNING! When shadows are active each light will dramatically reduce the FPS)")]
	public Var<LightShadowsType> Shadows { get; set; } = new Var<LightShadowsType>(LightShadowsType.Off);

	public void SetRed(float r)
	{
	}

	public void SetBlue(float b)
	{
	}

	public void SetGreen(float g)
	{
	}
}
