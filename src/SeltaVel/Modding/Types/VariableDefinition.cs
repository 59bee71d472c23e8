/*
 * Holds one named numeric variable. Copy makes a separate instance, and ValueBool reads only
 * values above zero as true, so zero and negatives give false.
 */
using Newtonsoft.Json;

namespace SeltaVel.Modding.Types
{
    public class VariableDefinition
    {
        public VariableDefinition Copy()
        {
            return new VariableDefinition
            {
                Id = Id, Value = Value, Name = Name
            };
        }

        public int Id { get; set; }

        public float Value { get; set; }

        public string Name { get; set; }

        [JsonIgnore]
        public bool ValueBool => Value > 0;
    }
}
