/*
 * Holds personality settings in a Packet, a PrototypeSystem with two string values, and attaches a
 * change callback to its Tracks value at construction. Options groups an integer and a float range
 * that defaults from 0 to positive infinity.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Personality
{
    public partial class MainConstructPersonalities
    {
        /// <summary>
        /// Created with unique id 1 before the constructor body runs, so Data already exists when
        /// the change action is attached.
        /// </summary>
        private Packet Data { get; set; } = new Packet(1);
        
        public MainConstructPersonalities()
        {
            Data.Tracks.SetChangeAction(OnChangeOfTracks);
        }

        /// <summary>
        /// Called when Tracks changes. Nothing reads the personality's tracks, so there is nothing
        /// to bring up to date.
        /// </summary>
        private void OnChangeOfTracks()
        {
        }
    }
	public class Packet : PrototypeSystem
	{
		public VarString Tracks { get; set; } = new VarString("", 128);
		public VarString A { get; set; } = new VarString("", 64);
        
		public Packet(uint uniqueId) :base(uniqueId)
        {
		}
	}
    
    public class Options
    {
        public Var<int> ListeningFor { get; set; } = new Var<int>(0);
        public Var<float> MinA { get; set; } = new Var<float>(0);
        /// <summary>
        /// Positive infinity as the default upper bound.
        /// </summary>
        public Var<float> MaxA { get; set; } = new Var<float>(float.PositiveInfinity);
    }
}
