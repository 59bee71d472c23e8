using System;

namespace SeltaVel.Dlcs
{
	/// <summary>
	///  	To avoid us needing to append more flags in the future we accept all values after 1 as being valid.
	///  	That is to say, anime pack and float headed avatars won't have seperate flags. 
	///  	if any combination of 1 is true then all bits become true.
	/// </summary>
	[Flags]
	public enum DlcName
	{
		// These bits are important and are serialized into the saveable state.
		// DO NOT EDIT they without updating the save and load model.

		/// <summary>
		/// No content or DLC has the 'none' bit set
		/// </summary>
		None = 0,
		
		/// <summary>
		/// Sets or queries if the human/female body models are in use
		/// </summary>
		Humans = 1,

		/// <summary>
		/// Sets or queries if the anime heads are in use
		/// </summary>
		Anime = 2,

		/// <summary>
		/// No content or DLC has this bit set yet.
		/// </summary>
		Animations = 4, 

		/// <summary>
		/// Sets or queries if adventure music is currently play as the background music.
		/// </summary>
		Sounds = 8, 

		/// <summary>
		/// Special combination value used in Boot.MacrosLevelable.cs
		/// </summary>
		AnyCharacterPack = Humans | Anime
	}
}
