/*
 * Looks up save headers by name and writes one, for a save name, to a file path.
 */
namespace SeltaVel.Ftd.Modes.Campaign.Saving.Headers
{
    public interface ISaveHeaderInterpretter
    {
        bool TryGet( string name, out SaveHeader header );

        void WriteFile( string filePath, string saveName );
    }
}
