/*
 * Holds the instances of a single InstanceType, stamping that type onto each instance as it is
 * added and passing creation and post-load set-up on to each instance.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Instances.Headers;
using Newtonsoft.Json;

#endregion

namespace SeltaVel.Ftd.Planets.Instances
{
    public class InstanceSpecifications
    {
        public List<InstanceSpecification> Instances { get; set; }
        public InstanceType Type { get; set; }

        /// <summary>
        /// Derived from the list and excluded from JSON, so only Instances and Type are saved.
        /// </summary>
        [JsonIgnore]
        public int InstanceCount
        {
            get { return Instances.Count; }
        }

        public InstanceSpecifications(InstanceType type)
        {
            Type = type;
            Instances = new List<InstanceSpecification>();
        }

        public InstanceSpecification AddInstance(InstanceSpecification newInstance)
        {
            // The header type is set before insertion, so the instance matches the list that holds
            // it. Each addition also gets a freshly constructed ObjectId(true).
            newInstance.Header.Type = Type;
            Instances.Add(newInstance);
            newInstance.InsertIntoSpecification(new ObjectId(true), Type);
            return newInstance;
        }

        public void RemoveInstance(InstanceSpecification instanceToRemove)
        {
            Instances.Remove(instanceToRemove);
        }

        public void FirstCreationInitiate(Planet planet)
        {
            var instance = AddInstance(new InstanceSpecification());
            instance.GenerateBlankInstance(planet);
        }

        public void PostLoadInitiate(Planet planet)
        {
            Instances
                .ForEach(I =>
                    I.PostLoadInitiate(planet, PostLoadInitiateType.DeserializedData));
        }

        public InstanceSpecification GetInstance(ObjectId id)
        {
            // Returns null when no header has this id; if ids are shared, only the first match is
            // returned.
            return Instances.FirstOrDefault(t => t.Header.Id == id);
        }
    }
}
