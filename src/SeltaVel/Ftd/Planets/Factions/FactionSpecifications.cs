/*
 * Holds the per-faction data that stays fixed for a planet specification, together with the
 * lookups, list ordering and removal that work on it. FactionSpecifications keeps the ordered list
 * of factions. Its lookups match by ObjectId and fall back to a default value when nothing
 * matches. After loading, PostLoadInitiate drops null entries and then runs each faction's own
 * PostLoadInitiate. That step binds the faction's sub-collections to its Id and rebuilds the
 * runtime override colours and emblems. Those overrides can change only when the faction's
 * instance permits FlagAndFleetColors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Serialisation;
using SeltaVel.Ftd.Planets.Factions.Art;
using SeltaVel.Ftd.Planets.Factions.Corporations;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Factions.GenericFleets;
using SeltaVel.Ftd.Planets.Factions.SpecialFleets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using UnityEngine;
using Newtonsoft.Json;


namespace SeltaVel.Ftd.Planets.Factions
{
	/// <summary>
	/// Everything that is static for a faction given the planetary specification
	/// </summary>
	public class FactionSpecifications
	{
		/// <summary>
		/// List order matters, because MakeDefault moves a faction to index 0.
		/// </summary>
		public List<FactionSpecificationFaction> Factions { get; set; }
		[JsonIgnore] public int FactionCount => Factions.Count;

		[JsonIgnore] public static FactionSpecifications i;

		public static ILocFile _locFile = Loc.GetFile("Factions_FactionSpecifications");

		public FactionSpecifications()
		{
			Factions = new List<FactionSpecificationFaction>();
		}

		/// <summary>
		/// This only reorders a faction that is already present, and any other faction is ignored.
		/// The remaining factions keep their relative order.
		/// </summary>
		public void MakeDefault( FactionSpecificationFaction newDefaultFaction )
		{
			if (Factions.Contains( newDefaultFaction ))
			{
				Factions.Remove( newDefaultFaction );
				Factions.Insert( 0, newDefaultFaction );
			}
		}
		
		/// <summary>
		/// Null entries are removed first so that the per-faction pass never runs on a null.
		/// </summary>
		public void PostLoadInitiate()
		{
			Factions = Factions.Where( F => F != null ).ToList();

			Factions.ForEach( F => F.PostLoadInitiate() );
		}
		
		public FactionSpecificationFaction GetFactionByIndex( int i )
		{
			// An index above the range is clamped to the last entry. For example, with 3 factions
			// an index of 7 returns Factions[2].
			return Factions[Mathf.Min( i, Factions.Count - 1 )];
		}

		/// <summary>
		/// This returns the stored faction's own Id object whose numeric Id matches, not the
		/// argument. A null, invalid or unknown id yields NoLinkage.
		/// </summary>
		public ObjectId GetId( ObjectId id )
		{
			if ( id != null && id.AppearsValid )
			{
				FactionSpecificationFaction F = Factions.FirstOrDefault ( F1 => F1.Id.Id == id.Id );

				return F?.Id ?? ObjectId.NoLinkage;
			}

			return ObjectId.NoLinkage;
		}


		/// <summary>
		/// The raw int is wrapped in an ObjectId and resolved through GetId, so an int with no
		/// matching faction gives NoLinkage.
		/// </summary>
		public ObjectId PostRPCIntToId( int i )
		{
			return GetId( new ObjectId ( i ) );
		}



		/// <summary>
		/// This is a linear scan in list order that returns the first faction whose Id equals o
		/// under ObjectId's == operator. It returns null if none does.
		/// </summary>
		public FactionSpecificationFaction GetFaction( ObjectId o )
		{
			if ( o == null )
				return null;

			foreach ( FactionSpecificationFaction F in Factions )
			{
				if ( F.Id == o )
					return F;
			}

			return null;
		}

		/// <summary>
		/// When o matches no faction, including when it is null, the localised "Unclaimed salvage"
		/// text is returned.
		/// </summary>
		public string GetName( ObjectId o )
		{
			return GetFactionAttribute ( o, f => f.Name, _locFile.Get("String_UnclaimedSalvage", "Unclaimed salvage")  );
		}

		public Color GetColor( ObjectId o )
		{
			return GetFactionAttribute ( o, f => f.Color, Color.white );
		}

		public Color GetContrastingColor( ObjectId o )
		{
			return GetFactionAttribute ( o, f => f.ContrastingColor, Color.white  );
		}

		/// <summary>
		/// This is the shared lookup behind GetName, GetColor and GetContrastingColor. fnGet runs
		/// only when a faction is found, and otherwise nullReturn comes back unchanged.
		/// </summary>
		public T GetFactionAttribute<T>( ObjectId o, Func<FactionSpecificationFaction, T> fnGet, T nullReturn )
		{

			FactionSpecificationFaction F = GetFaction(o);

			return F != null ? fnGet ( F ) : nullReturn;
		}

		/// <summary>
		/// The faction is removed from the list, then its state is dropped from every planet
		/// instance, then its relationship entries are dropped. A faction not in the list causes an
		/// ApplicationException.
		/// </summary>
		public void RemoveFaction( FactionSpecificationFaction factionToRemove )
		{
			if ( Factions.Contains ( factionToRemove ) )
			{
				Factions.Remove ( factionToRemove );

				// Remove from all the instances of this planet
				Planet.i.ModifyAllInstances ( I => I.Factions.RemoveFactionState ( factionToRemove.Id ) );

				// The finally step runs whether or not relationship removal throws. Either way it
				// sets the removed faction's Id.Id to -1, so id lookups no longer match it, and
				// any ArgumentException still reaches the caller.
				try
				{
                    // Cause them all to drop the removed factions relationship to all current factions
				    Planet.i.ModifyAllInstances(I => I.Factions.Relationships.RemoveEntry(factionToRemove.Id));
				}
				catch ( ArgumentException e )
				{
					throw e;
				}
				finally 
				{
					// make sure its messed up
					factionToRemove.Id.Id = -1;
				}

			}
			else
			{
				throw new ApplicationException("Faction Specification does not exist in the Planet Spec, so could not be removed.");
			}
		}


		/// <summary>
		/// Results come in faction list order and then in each faction's design order. This is a
		/// new list, which is empty when nothing matches.
		/// </summary>
		public List<WorldSpecificationFactionDesign> GetMatchingDesigns( Func<WorldSpecificationFactionDesign, bool> fnMatcher )
		{

			List<WorldSpecificationFactionDesign> designs = new List<WorldSpecificationFactionDesign>();

			Factions.ForEach(
				F => F.Designs.Designs.ForEach(
					D =>
					{
						if ( fnMatcher ( D ) )
						{
							designs.Add ( D );
						}
					} ) );

			return designs;
		}
	}

	/// <summary>
	/// A data set that is static for a factions given a planetary specification and is related to that faction
	/// </summary>
	public class FactionSpecificationFaction
	{
		public string Name { get; set; }
		public string AbreviatedName { get; set; }

		public Color Color { get; set; }
		public Color ContrastingColor { get; set; }

		/// <summary>
		/// These are the four base fleet colours, and overrides never write to them.
		/// ResetFleetColorsAndArt copies them into OverridenFleetColors.
		/// </summary>
		public Color[] FleetColors { get; set; }

		public ObjectId Id { get; set; }

		/// <summary>
		/// There are twelve relationship labels from +5 down to -5, with Plus0 and Minus0 kept
		/// separate. The constructor fills them with localised defaults.
		/// </summary>
		public string RelationshipPlus5 { get; set; }
		public string RelationshipPlus4 { get; set; }
		public string RelationshipPlus3 { get; set; }
		public string RelationshipPlus2 { get; set; }
		public string RelationshipPlus1 { get; set; }
		public string RelationshipPlus0 { get; set; }
		public string RelationshipMinus0 { get; set; }
		public string RelationshipMinus1 { get; set; }
		public string RelationshipMinus2 { get; set; }
		public string RelationshipMinus3 { get; set; }
		public string RelationshipMinus4 { get; set; }
		public string RelationshipMinus5 { get; set; }

		public float DifficultyWeighting { get; set; }

		public LocalStringScraped Description { get; set; } = new LocalStringScraped( "" );
		public LocalStringScraped StoryMissionArcDescription { get; set; } = new LocalStringScraped( "" );

		public string SongHashTags { get; set; } = "";

		public WorldSpecificationFactionDesigns Designs { get; set; }
		public WorldSpecificationFactionSpecialFleets SpecialFleets { get; set; }
		public WorldSpecificationFactionCorporations Corporations { get; set; }
		public WorldSpecificationFactionGenericFleets GenericFleets { get; set; }
		public FactionSpecificationFactionArt Art { get; set; }

		/// <summary>
		/// These are resolved from the current InstanceSpecification by Id on every access. They
		/// are not stored or serialised.
		/// </summary>
		[JsonIgnore] public InstanceFactionFleets InstanceFleets => InstanceSpecification.i.Factions.GetFaction( Id ).Fleets;
		[JsonIgnore] public InstanceFactionPlayers InstancePlayers => InstanceSpecification.i.Factions.GetFaction( Id ).Players;
		[JsonIgnore] public InstanceFaction InstanceOfFaction => InstanceSpecification.i.Factions.GetFaction( Id );

		public static ILocFile _locFile;
		/// <summary>
		/// The static constructor loads the localisation file before any instance constructor reads
		/// _locFile.
		/// </summary>
		static FactionSpecificationFaction()
		{
			_locFile = Loc.GetFile("Factions_FactionSpecificationFaction");
		}


        /// <summary>
        /// This is a runtime-only copy of FleetColors that OverrideFleetColors writes into.
        /// ResetFleetColorsAndArt rebuilds it.
        /// </summary>
        [JsonIgnore] public Color[] OverridenFleetColors { get; set; }

		/// <summary>
		/// Designs, SpecialFleets, Corporations, GenericFleets and Art stay null here. They are set
		/// by deserialisation or by InsertIntoWorldSpecification, and PostLoadInitiate needs them
		/// to be set.
		/// </summary>
		public FactionSpecificationFaction()
		{
			Name = "";
			AbreviatedName = "";
			FleetColors = new[] { Color.white, Color.white, Color.white, Color.white };
			Color = Color.white;
			ContrastingColor = Color.black;

			// Plus5 and Plus4 share the same localisation key, so by default they read the same.
			RelationshipPlus5 = _locFile.Get("String_AlliedToEnd", "Allied to the end");
			RelationshipPlus4 = _locFile.Get("String_AlliedToEnd", "Allied to the end");
			RelationshipPlus3 = _locFile.Get("String_Allied", "Allied");
			RelationshipPlus2 = _locFile.Get("String_Friendly", "Friendly");
			RelationshipPlus1 = _locFile.Get("String_Suspicious", "Suspicious");
			RelationshipPlus0 = _locFile.Get("String_BrinkOfWar", "On the brink of war");
			RelationshipMinus0 =_locFile.Get("String_Skirmishing", "Skirmishing");
			RelationshipMinus1 = _locFile.Get("String_SeekingReprisal", "Seeking reprisal");
			RelationshipMinus2 = _locFile.Get("String_SeekingLand", "Seeking land");
			RelationshipMinus3 = _locFile.Get("String_War", "At war");
			RelationshipMinus4 = _locFile.Get("String_Hatred", "Hatred");
			RelationshipMinus5 = _locFile.Get("String_PureHatred", "Pure hatred");

		    DifficultyWeighting = 1;
        }

		/// <summary>
		/// This creates empty sub-collections bound to newId and replaces any that already exist.
		/// </summary>
		public void InsertIntoWorldSpecification( ObjectId newId )
		{
			this.Id = newId;

			Designs = new WorldSpecificationFactionDesigns ( Id );
			SpecialFleets = new WorldSpecificationFactionSpecialFleets ( Id );
			Corporations = new WorldSpecificationFactionCorporations ( Id );
			GenericFleets = new WorldSpecificationFactionGenericFleets ( Id );
			Art = new FactionSpecificationFactionArt ();

		}

		/// <summary>
		/// Sub-collections receive the Id before colours are reset. Each stored fleet colour's
		/// alpha is then capped at 0.99, so 1.0 becomes 0.99. The override copy made just before
		/// keeps the alpha it had until the next reset.
		/// </summary>
		public void PostLoadInitiate()
		{
			Corporations.PostLoadInitiate ( Id );
			Designs.PostLoadInitiate ( this, Id );
			SpecialFleets.PostLoadInitiate ( this, Id );
			GenericFleets.PostLoadInitiate ( Id );
			ResetFleetColorsAndArt ();

			for ( int i = 0; i < FleetColors.Length; i++ )
			{
				FleetColors[i].a = Mathf.Min ( FleetColors[i].a, 0.99f );
			}
		}

		/// <summary>
		/// Each base colour is copied into a fresh four-slot array, which discards earlier colour
		/// overrides. The emblems are then restored as well.
		/// </summary>
		public void ResetFleetColorsAndArt ()
		{
			OverridenFleetColors = new Color[4];
			for ( int i = 0; i < FleetColors.Length; ++i )
			{
				OverridenFleetColors[i] = FleetColors[i];
			}

		    ResetArt();
		}

		/// <summary>
		/// This returns true when either emblem had to be set back to its base texture, so the
		/// result tells whether the displayed art changed.
		/// </summary>
		public bool ResetArt ()
		{
		    bool artChanged = false;

            if ( Art.EmblemLarge != Art.OverridenEmblemLarge )
		    {
		        Art.OverridenEmblemLarge = Art.EmblemLarge;
                artChanged = true;

            }

            if ( Art.EmblemSmall != Art.OverridenEmblemSmall )
		    {
		        Art.OverridenEmblemSmall = Art.EmblemSmall;
                artChanged = true;
		    }

		    return artChanged;
		}

		/// <summary>
		/// Nothing happens unless the instance faction allows FlagAndFleetColors, and a missing
		/// instance faction counts as not allowed. At most four colours are copied, so passing two
		/// replaces slots 0 and 1 and keeps slots 2 and 3.
		/// </summary>
		public void OverrideFleetColors ( Color[] colors )
		{
			bool allowOverrides = InstanceSpecification.i.Factions.GetFaction ( Id )?.AllowableOverrides == FactionOverrides.FlagAndFleetColors;
			if ( !allowOverrides ) 
			return;

			for(int i = 0; i < Mathf.Min(4, colors.Length); i++)
			{
				OverridenFleetColors[i] = colors[i];
			}
		}

		/// <summary>
		/// This uses the same FlagAndFleetColors gate as OverrideFleetColors. Null textures are
		/// assigned like any other value, and the method returns true if either emblem differed
		/// from its current override.
		/// </summary>
		public bool OverrideArt ( Texture2D small, Texture2D large )
		{
			bool changedArt = false;

			bool allowOverrides = InstanceSpecification.i.Factions.GetFaction ( Id )?.AllowableOverrides == FactionOverrides.FlagAndFleetColors;
			if ( !allowOverrides )
				return changedArt;
			
			if ( large != Art.OverridenEmblemLarge )
				{
					Art.OverridenEmblemLarge = large;
					changedArt = true;
				}

				if ( small != Art.OverridenEmblemSmall )
				{
					Art.OverridenEmblemSmall = small;
					changedArt = true;
				}	
			

			return changedArt;
		}

		/// <summary>
		/// This wraps the name in a rich-text color tag that uses the hex form of Color.
		/// </summary>
		public string NameWithColorTags ()
		{
			return "<color=" + Strings.ColorToHex ( Color ) + ">" + Name + "</color>";
		}

	}
}
