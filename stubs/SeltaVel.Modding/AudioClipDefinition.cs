// Replacement for the framework's AudioClipDefinition, written from its callers.
using Newtonsoft.Json;
using SeltaVel.Effects.SoundSystem;
using UnityEngine;

namespace SeltaVel.Modding
{
	/// <summary>
	/// A sound a mod adds, found by its component id or name. The engine clip itself is made at run
	/// time, not stored.
	/// </summary>
	public class AudioClipDefinition : ModComponentAbstract, IAudioClip
	{
		public string FileName { get; set; } = "";

		[JsonIgnore]
		public AudioClip AudioClip { get; set; }
	}
}
