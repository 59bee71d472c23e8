using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Ftd.Planets.World.Weather;
using SeltaVel.FromTheDepths.Planets.Map;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.World.Areas
{
	/// <summary>
	/// A model that holds and controls map areas.  Only really here for serialisation really, and to keep
	/// similar structure with other head elements.
	/// </summary>
	public class WorldSpecificationAreas
	{
		/// <summary>
		/// The list of areas that can be found in the world
		/// </summary>
		public List<MapArea> Areas { get; private set; }
		
		/// <summary>
		/// A shortcut to return the number of map areas in the specification
		/// </summary>
		[JsonIgnore ]
		public int AreaCount
		{
			get
			{
				return this.Areas.Count;
			}
		}

		/// <summary>
		/// The MapArea that will be returned if there are no defined areas for a planet, or a get id function turns up null.  Ensures at least 
		/// something will be there.
		/// </summary>
		[JsonIgnore ]
		public MapArea FallBack = new MapArea("Unclaimed area", "Currently undiscovered and unnamed");

		/// <summary>
		/// Constructor - initalises the list
		/// </summary>
		public WorldSpecificationAreas()
		{
			this.Areas = new List<MapArea>();
		}

		/// <summary>
		/// Once the model has been loaded, serialiser will call this method.  It removes null areas, re-links the
		/// weather subscriptions of each area to the weathers in the specification, and calculates the centres of mass.
		/// </summary>
		public void PostLoadInitiate(WorldSpecificationBoardLayout boardLayout, WorldSpecificationWeather weather)
		{
			// Serialised lists can hold null entries, and these are dropped before the relinking
			// below.
			Areas = Areas.Where(T => T != null).ToList();
			// Each subscription's id is replaced by the live weather id, or by NoLinkage when no
			// weather matches.
			Areas.ForEach(T => T.Weathers.ForEach(_t => _t.SettingId = weather.GetId(_t.SettingId)));
			CalculateCentreOfMasses(boardLayout);
		}

		/// <summary>
		/// Calculates the estimated centre of mass of each area, based on the locations of all of its board sections.
		/// </summary>
		public void CalculateCentreOfMasses(WorldSpecificationBoardLayout boardLayout)
		{
			// Each area runs its own map pass and selects board sections whose AreaId equals the
			// area's list index. This relies on ids matching indices, which AddArea and RemoveArea
			// maintain.
			for (int index = 0; index < this.AreaCount; ++index)
			{
				this.Areas[index].BoardSectionCount = 0;
				this.Areas[index].CentreOfMass = new Vector2(0.0f, 0.0f);
				new MapAssessment()
				{
					OkayToProcessFn = (MapAssessment.DOkayToProcessFn)(MBS => MBS.AreaId != null && MBS.AreaId.Id == index),
					FoundFn = (MapAssessment.DFound)(MBS =>
					{
						// The sums accumulate here and are divided in FinishedFn. For example,
						// sections at (2,4) and (4,6) give a centre of (3,5).
						this.Areas[index].CentreOfMass += MBS.BoardSectionCoords.ToVector2();
						++this.Areas[index].BoardSectionCount;
					}),
					FinishedFn = (MapAssessment.DFinished)(() =>
					{
						if (this.Areas[index].BoardSectionCount > 0)
							this.Areas[index].CentreOfMass /= (float)this.Areas[index].BoardSectionCount;
						else
							this.Areas[index].CentreOfMass = new Vector2(-1f, -1f);
					})
				}.Regenerate(boardLayout);
			}
		}

		/// <summary>
		/// Searchs the list of areas for one with a given id, or returns none linkage
		/// </summary>
		public ObjectId GetId(ObjectId id)
		{
			if (id != null && id.AppearsValid)
			{
				// This matches by the numeric Id only, so different ObjectId instances with the
				// same number are treated as the same area.
				MapArea mapArea = Enumerable.FirstOrDefault<MapArea>((IEnumerable<MapArea>)this.Areas, (Func<MapArea, bool>)(f => f.Id.Id == id.Id));
				return mapArea != null ? mapArea.Id : ObjectId.NoLinkage;
			}
			return ObjectId.NoLinkage;
		}

		/// <summary>
		/// Returns the MapArea with the given Id, or null when there is none.
		/// </summary>
		public MapArea GetArea(ObjectId o)
		{
			if (o == null)
				return (MapArea)null;
			for (int index = 0; index < this.Areas.Count; ++index)
			{
				// This uses ObjectId equality, unlike GetId, which compares the numeric Id.
				if (this.Areas[index].Id == o)
					return this.Areas[index];
			}
			return (MapArea)null;
		}

		/// <summary>
		/// Adds a new area, and returns it.
		/// </summary>
		public MapArea AddArea(MapArea newArea)
		{
			// The new area gets the next index as its id, and the reindex then restores the rule
			// that each id equals its position.
			newArea.InsertIntoWorldSpecification(this.Areas.Count);
			this.Areas.Add(newArea);
			ObjectListFn.RemoveNullsAndReindex<MapArea>(this.Areas, (Func<MapArea, int>)(T => T.Id.Id), (Action<MapArea, int>)((T, i) => T.Id.Id = i));
			return newArea;
		}

		/// <summary>
		/// Removes a map area as long as its in the specification
		/// </summary>
		public void RemoveArea(MapArea area)
		{
			if (this.Areas.Contains(area))
			{
				// The removed area's id is set to -1 before reindexing, and the areas after it
				// shift down by one. Any board section data keyed by the old index is not changed
				// here.
				area.Id.Id = -1;
				this.Areas.Remove(area);
				ObjectListFn.RemoveNullsAndReindex<MapArea>(this.Areas, (Func<MapArea, int>)(T => T.Id.Id), (Action<MapArea, int>)((T, i) => T.Id.Id = i));
			}
			else
				AdvLogger.LogError("Area you tried to remove does not exist in the world specification", (LogOptions) 26);
		}
	}
}
