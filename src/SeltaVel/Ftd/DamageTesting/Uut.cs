/*
 * Builds the test construct by passing it through each modifier in order, each getting the
 * previous result. Health stats are taken after Spawn and again at End.
 */
using System.Collections.Generic;

namespace SeltaVel.Ftd.DamageTesting
{
    public class Uut
    {
        private MainConstruct Construct;
        private UutStats StatsBefore;
        private UutStats StatsAfter;

        public List<IUutModifier> Modifiers = new List<IUutModifier>();
        
        public void Spawn()
        {
            // The chain starts from null, so the first modifier receives null. A result that is
            // not a MainConstruct becomes null after the cast.
            Construct = null;
            AllConstruct c = Construct;

            for (int i = 0; i < Modifiers.Count; i++)
            {
                c = Modifiers[i].Run(c);
            }
            Construct = c as MainConstruct;
            
            StatsBefore = new UutStats(Construct);
        }

        public T AddModifier<T>(T newModifier) where T : IUutModifier
        {
            Modifiers.Add(newModifier);
            return newModifier;
        }

        internal void End()
        {
            StatsAfter = new UutStats(Construct);
        }
    }
}
