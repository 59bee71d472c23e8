/*
 * Identifies the instance a persistence record belongs to by its id and instance type.
 */
using System;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Instances.Headers;

namespace SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups
{
	public class InstancePersistenceHeader
	{
		public InstancePersistenceHeader(ObjectId id, InstanceType type)
		{
			this.Id = id;
			this.Type = type;
		}

		public ObjectId Id { get; set; }

		public InstanceType Type { get; set; }
	}
}
