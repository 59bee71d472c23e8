namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// One part of a player profile, kept in its own file inside the profile's folder.
	/// </summary>
	public interface IProfileModule
	{
		ModuleType ModuleType { get; }

		ModuleTypeSpecific ModuleTypeSpecific { get; }

		void Load(string profileFolder, bool newPlayer);

		void Save(string profileFolder);
	}
}
