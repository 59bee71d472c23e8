using System;
using System.Collections.Generic;

namespace Assets.Scripts.Persistence
{
    /// <summary>
    /// Turns the item ids saved in a file into the runtime ids of this session, through the Guids
    /// the file saved with them.
    /// </summary>
    public class Translator
    {
        /// <summary>
        /// The map from saved id to runtime id. A Guid that guidToRuntimeId cannot find (it gives a
        /// negative id) maps to fallbackRuntimeId; a saved id missing from the dictionary throws a
        /// key error when looked up.
        /// </summary>
        public Func<int, int> GetTranslator(Dictionary<int, Guid> itemDictionary, int fallbackRuntimeId, Func<Guid, int> guidToRuntimeId)
        {
            Dictionary<int, int> lookup = new Dictionary<int, int>();
            foreach (KeyValuePair<int, Guid> entry in itemDictionary)
            {
                int runtimeId = guidToRuntimeId(entry.Value);
                lookup.Add(entry.Key, runtimeId < 0 ? fallbackRuntimeId : runtimeId);
            }
            return i => lookup[i];
        }
    }
}
