/*
 * Holds the sound block's five editable settings, each tagged with a distinct index from 0 to 4
 * and a localisation key under Decor_SoundBlock. SoundBlock reads Url, Volumes, RepeatTicker,
 * DopplerLevel and VolumeMultiplier from it.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Widgets;
using UnityEngine;

namespace SeltaVel.Blocks.SoundBlocks
{
	public class SoundBlockData : PrototypeSystem
	{
		[LocalVariableScraped(0U, "###Decor_SoundBlock.Attribute_Url", "The URL", "")]
		public VarString Url { get; set; } = new VarString("URL", 500);

		[LocalVariableScraped(1U, "###Decor_SoundBlock.Attribute_Volumes", "The volumes", "")]
		public VarVector2Pair Volumes { get; set; } = new VarVector2Pair(new Vector2(5f, 50f), 5f);

		[LocalVariableScraped(2U, "###Decor_SoundBlock.Attribute_RepeatingTicker", "The repeating ticker", "")]
		public VarFloatTicker RepeatTicker { get; set; } = new VarFloatTicker(5f);

		/// <summary>
		/// Both clamps are built with bounds 0 and 1, matching their slider ranges; doppler starts
		/// from 0.5 and the multiplier from 1.
		/// </summary>
		[LocalSliderScraped(3U, "###Decor_SoundBlock.Attribute_DopplerLevel", "Doppler level", "The doppler effect strength", 0f, 1f, 0.01f)]
		public VarFloatClamp DopplerLevel { get; set; } = new VarFloatClamp(0.5f, 0f, 1f, NoLimitMode.MultiplierOnly);

		[LocalSliderScraped(4U, "###Decor_SoundBlock.Attribute_VolumeMultiplier", "Volume multiplier {0}", "The volume will be multiplied by this number", 0f, 1f, 0.05f)]
		public VarFloatClamp VolumeMultiplier { get; set; } = new VarFloatClamp(1f, 0f, 1f, NoLimitMode.MultiplierOnly);

		public SoundBlockData(uint uniqueId) : base(uniqueId)
		{
		}
	}
}
