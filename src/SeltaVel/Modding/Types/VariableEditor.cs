/*
 * Keeps a list of named float variables and reads them by case-insensitive name as a float, a
 * rounded int or a bool, falling back to a caller-given default. AddVariable assigns each new id
 * one above the current maximum, and Copy copies every entry into a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SeltaVel.Modding.Types
{
    public class VariableEditor
    {
        public List<VariableDefinition> Variables { get; set; }

        public int VariableCount => Variables.Count;

        public VariableEditor()
        {
            Variables = new List<VariableDefinition>();
        }

        public VariableEditor Copy()
        {
            return new VariableEditor
            {
                Variables = new List<VariableDefinition>(Variables.Select(x => x.Copy()))
            };
        }

        public VariableDefinition AddVariable()
        {
            int nextId = 0;
            if (Variables.Count > 0)
            {
                // Ids come from the maximum rather than the count, so after id 1 is removed from
                // {0,1,2} the next id is 3 and does not collide with a current entry.
                nextId = Variables.Max(t => t.Id) + 1;
            }

            Variables.Add(new VariableDefinition
            {
                Id = nextId,
                Value = 0f,
                Name = "New variable"
            });
            return Variables.Last();
        }

        public float GetFloat(string name, float returnThisIfNotFound = 0f)
        {
            // Both sides are lowercased, so "Speed" matches "speed". When names are duplicated,
            // the first entry in list order wins.
            var variable = Variables.FirstOrDefault(t => t.Name.ToLowerInvariant() == name.ToLowerInvariant());

            if (variable != null)
                return variable.Value;

            return returnThisIfNotFound;
        }

        public int GetInt(string name, int returnThisIfNotFound = 0)
        {
            var variable = Variables.FirstOrDefault(t => t.Name.ToLowerInvariant() == name.ToLowerInvariant());

            // Mathf.RoundToInt sends halves to the even integer, so 2.5 gives 2 and 3.5 gives 4.
            if (variable != null)
                return Mathf.RoundToInt(variable.Value);

            return returnThisIfNotFound;
        }

        public bool GetBool(string name, bool returnThisIfNotFound = false)
        {
            var variable = Variables.FirstOrDefault(t => t.Name.ToLowerInvariant() == name.ToLowerInvariant());

            if (variable != null)
                return variable.ValueBool;

            return returnThisIfNotFound;
        }
    }
}
