// Replacement for the framework's SaveModifier (when and where a setting is saved or sent), written from its callers.
using System;

namespace SeltaVel.Core.Widgets
{
	[Flags]
	public enum SaveModifier
	{
		None = 0,
		Save = 1,
		SaveWithAutoSave = 2,
		Network = 4,
		ReadNetwork = 8,
		OnlySaveIfNotIsNeedsNetworking = 16,
		Var = 32,
		Prototype = 64,
		Changed = 128,
		CloudException = 256,
		NoSave = 512,
		hiddenFromUser = 1024
	}
}
