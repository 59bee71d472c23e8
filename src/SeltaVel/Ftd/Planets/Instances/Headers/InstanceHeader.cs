using System;
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	/// <summary>
	/// Identity, texts, kind and rules of one scenario (instance) of a planet, saved with it. The
	/// campaign and mission parts always exist; which of them matters follows from Type. Whether a
	/// game is single player or multiplayer is read from the network state.
	/// </summary>
	[Serializable]
	public class InstanceHeader
	{
		public ObjectId Id { get; set; } = ObjectId.NoLinkage;

		/// <summary>
		/// Stays with the scenario through copies and saves; leaderboards are keyed on it.
		/// </summary>
		public Guid Guid { get; set; } = Guid.NewGuid();

		public LocalStringScraped Name { get; set; } = new LocalStringScraped("New instance");

		public LocalStringScraped Summary { get; set; } = new LocalStringScraped("");

		public List<HeaderAndParagraph> DescriptionParagraphs { get; set; } = new List<HeaderAndParagraph>();

		public InstanceType Type { get; set; } = InstanceType.None;

		public InstanceStatus Status { get; set; } = InstanceStatus.Visible;

		public InstanceConstants CommonSettings { get; set; } = new InstanceConstants();

		public InstanceHeader_Campaign CampaignHeader { get; set; } = new InstanceHeader_Campaign();

		public InstanceHeader_Mission MissionHeader { get; set; } = new InstanceHeader_Mission();

		public bool IsAnyCampaign => Type == InstanceType.Campaign;

		public bool IsSinglePlayerCampaign => IsAnyCampaign && Net.IsDisconnected;

		public bool IsMultiplayerCampaign => IsAnyCampaign && Net.IsConnected;

		/// <summary>
		/// A campaign run here rather than on a server we joined.
		/// </summary>
		public bool IsAnyCampaignAndImInCharge => IsAnyCampaign && !Net.IsClient;

		/// <summary>
		/// A campaign whose materials are capped and replenish.
		/// </summary>
		public bool IsCappedCampaign => IsAnyCampaign && CommonSettings.MaterialCapType == MaterialCapType.Replenish;

		public bool IsAdventure => Type == InstanceType.Adventure;

		public bool IsSingleplayerAdventure => IsAdventure && Net.IsDisconnected;

		public bool IsMultiplayerAdventure => IsAdventure && Net.IsConnected;

		public bool IsSinglePlayerMission => Type == InstanceType.Mission;

		public bool IsSinglePlayerDesigner => Type == InstanceType.Designer && Net.IsDisconnected;

		public bool IsCustomBattle => Type == InstanceType.CustomBattle;

		public bool IsDesignerOrCustomBattle => Type == InstanceType.Designer || Type == InstanceType.CustomBattle;

		public bool IsMultiplayerMap => Type == InstanceType.Multiplayer;

		public bool IsAnyMultiplayer => IsMultiplayerMap || Net.IsConnected;

		/// <summary>
		/// Freezing vehicles to build on them is a sandbox tool: designer, custom battle and the
		/// planet's blank default scenario (type None), where the tutorials build.
		/// </summary>
		public bool AreVehiclesFreezable()
		{
			return IsDesignerOrCustomBattle || Type == InstanceType.None;
		}

		public void SetType(InstanceType type)
		{
			Type = type;
		}

		/// <summary>
		/// The planet's own, unplayed definition of this scenario (found by type and id), or null
		/// when the planet has none.
		/// </summary>
		public InstanceSpecification RetrieveGoldenReference()
		{
			InstanceSpecifications byType = Planet.i.GetInstancesByType(Type);
			return byType?.GetInstance(Id);
		}

		/// <summary>
		/// Parts missing from older saves are made fresh; a campaign checks its difficulty.
		/// </summary>
		public void PostLoadInitiate(InstanceSpecification state, PostLoadInitiateType loadedState)
		{
			if (CampaignHeader == null)
			{
				CampaignHeader = new InstanceHeader_Campaign();
			}
			if (MissionHeader == null)
			{
				MissionHeader = new InstanceHeader_Mission();
			}
			if (DescriptionParagraphs == null)
			{
				DescriptionParagraphs = new List<HeaderAndParagraph>();
			}
			if (IsAnyCampaign)
			{
				CampaignHeader.PostLoadInitiate(state, loadedState);
			}
		}

		/// <summary>
		/// Takes the texts and visibility of the planet's current definition, so a saved game shows
		/// what the map writer has changed since. Settings and progress stay as saved.
		/// </summary>
		public void UpdateWithPotentialChangesToInstanceDefinition(InstanceHeader definition)
		{
			Name = new LocalStringScraped(definition.Name.ScrapableEnglish);
			Summary = new LocalStringScraped(definition.Summary.ScrapableEnglish);
			DescriptionParagraphs = new List<HeaderAndParagraph>(definition.DescriptionParagraphs);
			Status = definition.Status;
		}

		public InstanceHeader DeepCopy()
		{
			return new InstanceHeader
			{
				Id = Id,
				Guid = Guid,
				Name = new LocalStringScraped(Name.ScrapableEnglish),
				Summary = new LocalStringScraped(Summary.ScrapableEnglish),
				DescriptionParagraphs = DescriptionParagraphs.ConvertAll(p => new HeaderAndParagraph { Header = new LocalStringScraped(p.Header.ScrapableEnglish), Paragraph = new LocalStringScraped(p.Paragraph.ScrapableEnglish) }),
				Type = Type,
				Status = Status,
				CommonSettings = CommonSettings.DeepCopy(),
				CampaignHeader = CampaignHeader.DeepCopy(),
				MissionHeader = MissionHeader.DeepCopy()
			};
		}
	}
}
