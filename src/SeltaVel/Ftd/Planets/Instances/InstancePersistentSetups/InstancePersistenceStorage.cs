using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Instances.Headers;
using Newtonsoft.Json;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Planets.Instances.PlayerStrengthAssessment;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups
{
	public class InstancePersistenceStorage  
	{
		public List<InstancePersistence> PersistentInfoStore { get; set; } = new List<InstancePersistence>();

		//Don't instantiate this data, allow it to be defaulted when deserialising. An empty json/xml class will not be deserialised, and so the values used will be defaulted instead.
		//For both json and xml, this is to be used where defaulted data is required, such as planets or data that if null would not be defaulted. Not for List<>, Dictionary<> etc.
		public InstancePersistenceStorage()
		{}


		public InstancePersistence GetPeristentInfo()
		{
			return GetPeristentInfo( InstanceSpecification.i.Header.Id, InstanceSpecification.i.Header.Type );
		}

		public bool IsCompleted( ObjectId id )
		{
			InstancePersistence persistent = PersistentInfoStore.FirstOrDefault( t => t.Header.Id == id );
			if ( persistent != null )
				return persistent.PriorPerformance.Completed;

			return false;
		}

		public InstancePriorPerformance GetPriorPerformanceIfCompleted( ObjectId id )
		{
			InstancePersistence persistent = PersistentInfoStore.FirstOrDefault( t => t.Header.Id == id );
			if ( persistent != null )
				return persistent.PriorPerformance;

			return new InstancePriorPerformance();
		}

		/// <summary>
		/// Creates the record on first request. In every case it rebuilds the record from the
		/// current specification.
		/// </summary>
		public InstancePersistence GetPeristentInfo( ObjectId id, InstanceType Type )
		{
			InstancePersistence persistent = PersistentInfoStore.FirstOrDefault( t => t.Header.Id == id ) ?? AddPersistentInfo( id, Type );
			InstanceSpecification spec = RetrieveInstanceSpecification( id, Type );
			persistent.BuildFromInstanceSpecification( spec );
			return persistent;
		}

		public InstanceWrapper GetPeristentInfoWithSpec()
		{
			return GetPeristentInfoWithSpec( InstanceSpecification.i.Header.Id, InstanceSpecification.i.Header.Type );
		}

		public InstanceWrapper GetPeristentInfoWithSpec( ObjectId id, InstanceType Type )
		{
			InstancePersistence persistence = GetPeristentInfo( id, Type );
			InstanceSpecification spec = RetrieveInstanceSpecification( id, Type );
			return new InstanceWrapper( spec, persistence );
		}

		public void WipeAll()
		{
			PersistentInfoStore.Clear();
		}

		public void WipeOne( ObjectId id )
		{
			PersistentInfoStore.RemoveAll( t => t.Header.Id == id );
		}

		/// <summary>
		/// Let this run once at the start of each campaign. It will ensure that data is culled appropriately.
		/// </summary>
		public void PostLoadInitiate( Planet planet )
		{
			CullOld( planet, InstanceType.Mission );
		}

		InstancePersistence AddPersistentInfo( ObjectId id, InstanceType type )
		{
			InstancePersistence toReturn = new InstancePersistence( id, type );
			PersistentInfoStore.Add( toReturn );
			InstanceSpecification spec = RetrieveInstanceSpecification( id, type );

			toReturn.BuildFromInstanceSpecification( spec );

			// set the player _resourceBought to the start mat
			InstanceFaction player = spec?.GetFirstActivePlayerFaction( true );
			// Records the player's starting material as already bought. It assumes an active
			// player faction exists.
			if ( spec != null )
				toReturn.PlayerSetup.ResourcesBought.Material = player.ResourceStore.Material.fQuantity;

			return toReturn;
		}

		void CullOld( Planet planet, InstanceType type )
		{
			InstanceSpecifications specs = planet.GetInstancesByType( type );

			int bef = PersistentInfoStore.Count;
			// Drops null records and records of this type whose instance no longer exists on the
			// planet.
			PersistentInfoStore.RemoveAll( t => t == null || ( specs != null && t.Header.Type == type && specs.GetInstance( t.Header.Id ) == null ) );
			int aft = PersistentInfoStore.Count;
			if ( aft != bef ) AdvLogger.LogInfo( String.Format("Removed {0} persistent info packets of type {1}", bef - aft, type.ToString()), LogOptions.None );
		}

		InstanceSpecification RetrieveInstanceSpecification( ObjectId id, InstanceType type )
		{
			InstanceSpecifications specs = Planet.i.GetInstancesByType( type );
			if ( specs != null )
			{
				InstanceSpecification toReturn = specs.GetInstance( id );

				if ( toReturn == null )
					AdvLogger.LogError( "Couldn't find the specification for the instance, when creating a persistent player store for it.", LogOptions.DisableStackTrace );

				return toReturn;
			}
			else
			{
				// Falls back to the current instance when the planet has no specifications of this
				// type.
				return InstanceSpecification.i;
			}
		}
	}
}
