using Assets.Scripts.Persistence;

namespace SeltaVel.Ftd.Persistence.PlanetFileSaving
{
	/// <summary>
	/// Opens or saves a planet file in a numbered slot for a given save type; opening returns a
	/// bool.
	/// </summary>
	public interface IPlanetFileSaveLoad
	{
		bool OpenSaveSlot(PlanetFile file, int i, SaveFileType type);
		void SaveToSlot(PlanetFile file, int i, SaveFileType type, string saveName);
	}
}
