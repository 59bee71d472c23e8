/*
 * Holds a construct's 32-slot colour palette and its per-index camouflage flags. The constructor
 * fills fixed, random and empty slots, caps every alpha at 0.99, and hooks both flag lists so that
 * any change redraws chunks. SetColor, SetColors and SetFleetColors write the palette. SetColor
 * and SetFleetColors reapply colours to the construct only when a slot really changed, and
 * SetColor also syncs the change over the network.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Modding;
using UnityEngine;

[ConstructModule(typeof(IColors), typeof(IColorsRestricted))]
public class ConstructableColors : MainConstructModule, IColors, IColorsRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
	public ConstructableColors(MainConstruct C) : base(C)
	{
		this.Colors = new Color[32];
		this.Colors[0] = new Color(0f, 0f, 0f, 0f);
		this.Colors[1] = new Color(1f, 0f, 0f, 0.5f);
		this.Colors[2] = new Color(0f, 1f, 0f, 0.5f);
		this.Colors[3] = new Color(0f, 0f, 1f, 0.5f);
		this.Colors[4] = new Color(0.1f, 0.1f, 0.1f, 0.5f);
		this.Colors[5] = new Color(0.3f, 0.3f, 0.3f, 0.5f);
		this.Colors[6] = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		this.Colors[7] = new Color(1f, 1f, 1f, 0.1f);
		this.Colors[8] = new Color(1f, 1f, 1f, 0.5f);
		this.Colors[9] = new Color(1f, 1f, 1f, 1f);
		this.Colors[10] = Color.yellow;
		this.Colors[11] = Color.cyan;
		this.Colors[12] = Color.magenta;
		// Slots 13 to 26 take random colours from the shared static generator, so each new
		// construct gets a different set.
		this.Colors[13] = this.RndColor();
		this.Colors[14] = this.RndColor();
		this.Colors[15] = this.RndColor();
		this.Colors[16] = this.RndColor();
		this.Colors[17] = this.RndColor();
		this.Colors[18] = this.RndColor();
		this.Colors[19] = this.RndColor();
		this.Colors[20] = this.RndColor();
		this.Colors[21] = this.RndColor();
		this.Colors[22] = this.RndColor();
		this.Colors[23] = this.RndColor();
		this.Colors[24] = this.RndColor();
		this.Colors[25] = this.RndColor();
		this.Colors[26] = this.RndColor();
		// Slots 27 to 31 start as fully transparent black, and SetFleetColors later fills slots 28
		// to 31 from faction colours.
		this.Colors[27] = new Color(0f, 0f, 0f, 0f);
		this.Colors[28] = new Color(0f, 0f, 0f, 0f);
		this.Colors[29] = new Color(0f, 0f, 0f, 0f);
		this.Colors[30] = new Color(0f, 0f, 0f, 0f);
		this.Colors[31] = new Color(0f, 0f, 0f, 0f);
		// Alpha is capped at 0.99 in every slot, so an input alpha of 1 is stored as 0.99.
		for (int i = 0; i < 32; i++)
		{
			this.Colors[i].a = Mathf.Min(this.Colors[i].a, 0.99f);
		}
		this.Colors[0].r = SeltaVel.Core.Help.Colors.EncodeColourChanel(this.Colors[0].r, 3);
		// Both lists share one handler, so editing either list triggers a chunk redraw.
		this.Data.ColorsWithCamoDisabled.SetChangeAction(new Action<List<int>, List<int>, ChangeFunctionCallType>(this.OnCamoFlagsChanged), false, false);
		this.Data.ColorsWherePaintIsNotOverCamo.SetChangeAction(new Action<List<int>, List<int>, ChangeFunctionCallType>(this.OnCamoFlagsChanged), false, false);
	}

	public Color[] Colors { get; private set; }

	public ColorsData Data { get; set; } = new ColorsData(1U);

	private void OnCamoFlagsChanged(List<int> newList, List<int> oldList, ChangeFunctionCallType changeType)
	{
		this._construct.ChunksNeedRedrawn();
	}

	/// <summary>
	/// NextDouble is below 1, so scaling by 0.989 keeps a random alpha under the 0.99 cap.
	/// </summary>
	private Color RndColor() => new Color((float)ConstructableColors._rng.NextDouble(), (float)ConstructableColors._rng.NextDouble(), (float)ConstructableColors._rng.NextDouble(), (float)(ConstructableColors._rng.NextDouble() * 0.989));
	
	public void SetupColors()
	{
	}

	protected override void CleanUp(CleanUpPhase phase)
	{
	}

	/// <summary>
	/// Copies at most 32 entries: extra entries in a longer array are ignored, and a shorter array
	/// leaves the higher slots untouched. It does not reapply colours itself.
	/// </summary>
	public void SetColors(Color[] newColors, bool noRFlagData = false)
	{
		for (int i = 0; i < Mathf.Min(32, newColors.Length); i++)
		{
			this.Colors[i] = newColors[i];
			this.Colors[i].a = Mathf.Min(this.Colors[i].a, 0.99f);
			if (noRFlagData)
			{
				this.Colors[i].r = SeltaVel.Core.Help.Colors.EncodeColourChanel(this.Colors[i].r, 3);
			}
		}
	}

	public void SetColor(Color color, int index, bool sync = true)
	{
		// Out-of-range indices are ignored without any effect, and both comparisons are evaluated
		// because this is the non-short-circuit operator.
		if (index < 0 | 32 <= index)
		{
			return;
		}
		if (this.Colors[index] != color)
		{
			this.Colors[index] = color;
			this._construct.ReapplyAllColours();
			// The RPC is sent only in a networked session and only when the caller asks for sync.
			if ((Net.IsServer || Net.IsClient) && sync)
			{
				this._construct.MainMultiplayer.RPCRequest_SetColor(color, index);
			}
		}
	}

	/// <summary>
	/// Returns 0 when the index is in the camo-disabled list, which takes precedence; 2 when it is
	/// only in the paint-not-over-camo list; and 1 otherwise.
	/// </summary>
	public int GetCamoFlagFor(int color)
	{
		if (this.Data.ColorsWithCamoDisabled.Us.Contains(color))
		{
			return 0;
		}
		return (!this.Data.ColorsWherePaintIsNotOverCamo.Us.Contains(color)) ? 1 : 2;
	}

	public void ReApplyColorIndex(int i)
	{
	}

	Color IColorsRestricted.GetColor(int i)
	{
		// Clamping keeps lookups in range, so index -5 reads slot 0 and index 40 reads slot 31.
		i = Mathf.Clamp(i, 0, 31);
		return this.Colors[i];
	}

	/// <summary>
	/// Fleet colour 0 goes to slot 31, 1 to slot 30, 2 to slot 29 and 3 to slot 28. Colours are
	/// reapplied once, and only if at least one slot differed.
	/// </summary>
	public void SetFleetColors(Color[] fleetColors)
	{
		bool anyChanged = false;
		if (this.Colors[31] != fleetColors[0])
		{
			this.Colors[31] = fleetColors[0];
			anyChanged = true;
		}
		if (this.Colors[30] != fleetColors[1])
		{
			this.Colors[30] = fleetColors[1];
			anyChanged = true;
		}
		if (this.Colors[29] != fleetColors[2])
		{
			this.Colors[29] = fleetColors[2];
			anyChanged = true;
		}
		if (this.Colors[28] != fleetColors[3])
		{
			this.Colors[28] = fleetColors[3];
			anyChanged = true;
		}
		if (anyChanged)
		{
			this._construct.ReapplyAllColours();
		}
	}

	public override ulong UniqueSetId { get => 17234UL; }

	private static readonly System.Random _rng = new System.Random();
}
