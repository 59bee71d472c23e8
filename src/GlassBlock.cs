/*
 * Glass uses low-LOD rendering when its colour alpha exceeds 0.1, otherwise per its item setting.
 */
using UnityEngine;


public class GlassBlock : Block
{
	public override bool UseLowLodRender()
	{
		if (MainConstruct.ColorsRestricted.GetColor(color).a > 0.1f)
		{
			return true;
		}
		return item.ExtraSettings.UseALowLodRender;
	}
}
