using UnityEngine;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// The player's look: the four colours of their fleet, four saved colour schemes that can be
	/// named and locked, and their own flag art.
	/// </summary>
	public abstract class MCustomisation_Abstract : ProfileModule<MCustomisation_Abstract.InternalData>
	{
		public const int FleetColorCount = 4;

		public const int SchemeCount = 4;

		public Color[] FleetColors
		{
			get { return Internal.FleetColors; }
		}

		public CustomisationFlags Flags
		{
			get { return Internal.Flags; }
		}

		/// <summary>
		/// Pushes the fleet colours and flag art to the player's faction.
		/// </summary>
		public abstract void UpdateFactionWithChanges();

		public void SetFleetColor(int index, Color color)
		{
			if (index < 0 || index >= FleetColors.Length)
			{
				return;
			}
			FleetColors[index] = color;
			UpdateFactionWithChanges();
		}

		public Color[] SavedFleetColors(int scheme)
		{
			return Internal.Schemes[scheme].Colors;
		}

		/// <summary>
		/// Stores the current fleet colours in a saved scheme.
		/// </summary>
		public void CacheOurColors(int scheme)
		{
			Color[] colors = Internal.Schemes[scheme].Colors;
			for (int i = 0; i < FleetColorCount; i++)
			{
				colors[i] = FleetColors[i];
			}
		}

		/// <summary>
		/// Makes a saved scheme the current fleet colours.
		/// </summary>
		public void ApplyTheCache(int scheme)
		{
			Color[] colors = Internal.Schemes[scheme].Colors;
			for (int i = 0; i < FleetColorCount; i++)
			{
				FleetColors[i] = colors[i];
			}
			UpdateFactionWithChanges();
		}

		public string GetName(int scheme)
		{
			return Internal.Schemes[scheme].Name;
		}

		public void SaveName(int scheme, string name)
		{
			Internal.Schemes[scheme].Name = name;
		}

		public bool isProtected(int scheme)
		{
			return Internal.Schemes[scheme].Protected;
		}

		public void setProtected(int scheme, bool locked)
		{
			Internal.Schemes[scheme].Protected = locked;
		}

		public override void PostLoad(LoadStatus loadStatus)
		{
			if (Internal.FleetColors == null || Internal.FleetColors.Length != FleetColorCount)
			{
				Internal.FleetColors = InternalData.WhiteColors();
			}
			if (Internal.Schemes == null || Internal.Schemes.Length != SchemeCount)
			{
				Internal.Schemes = InternalData.NewSchemes();
			}
			if (Internal.Flags == null)
			{
				Internal.Flags = new CustomisationFlags();
			}
			Internal.Flags.Refresh();
		}

		protected override string FilenameAndExtension => "profile.customisation";

		public class ColorScheme
		{
			public string Name = string.Empty;

			public bool Protected;

			public Color[] Colors = InternalData.WhiteColors();
		}

		public class InternalData
		{
			public Color[] FleetColors = WhiteColors();

			public ColorScheme[] Schemes = NewSchemes();

			public CustomisationFlags Flags = new CustomisationFlags();

			public static Color[] WhiteColors()
			{
				return new Color[] { Color.white, Color.white, Color.white, Color.white };
			}

			public static ColorScheme[] NewSchemes()
			{
				ColorScheme[] schemes = new ColorScheme[SchemeCount];
				for (int i = 0; i < SchemeCount; i++)
				{
					schemes[i] = new ColorScheme();
				}
				return schemes;
			}
		}
	}
}
