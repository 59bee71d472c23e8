/*
 * Saved poster settings: a URL that is empty by default, plus height and width that default to 1
 * and are clamped from 1 to 21. Each setting carries a localisation key, and the sizes also carry
 * a slider step of 0.1.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;

public class PosterData : PrototypeSystem
{
	[LocalVariableScraped(0u, "###Decor_PosterHolder.Attribute_Url", "Url", "")]
	public VarString Url { get; set; } = new VarString("", 500);


	[LocalSliderScraped(1u, "###Decor_PosterHolder.Attribute_PosterHeight", "Poster height {0}m", "Height", 1f, 21f, 0.1f)]
	public VarFloatClamp Height { get; set; } = new VarFloatClamp(1f, 1f, 21f);


	[LocalSliderScraped(2u, "###Decor_PosterHolder.Attribute_PosterWidth", "Poster width {0}m", "Width", 1f, 21f, 0.1f)]
	public VarFloatClamp Width { get; set; } = new VarFloatClamp(1f, 1f, 21f);

	public PosterData(uint uniqueId)
		: base(uniqueId)
	{
	}
}
