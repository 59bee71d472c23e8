// Replacement for the framework's Get (the game-wide constants: paths, version, camera and input state), written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Constants
{
	public class Get
	{
		protected Get()
		{
		}

		/// <summary>True while unit tests run (no engine, no user interface).</summary>
		public static bool IsUnitTesting { get; set; }

		/// <summary>True when the game runs in its engine (its scene objects are real game objects), false under unit tests.</summary>
		public static bool IsInGame => !IsUnitTesting;

		public static bool IsDebugBuild { get; set; }

		public static GameInfo Game { get; } = new GameInfo();

		public static PermanentPaths PermanentPaths { get; private set; } = new PermanentPaths("", "");

		public static ProfilePaths ProfilePaths { get; private set; } = new ProfilePaths("", "Default");

		public static CameraData CamData { get; } = new CameraData();

		public static CameraData SecondCamData { get; } = new CameraData();

		public static UserInputState UserInput { get; } = new UserInputState();

		public static ClassTypes ClassTypes { get; } = new ClassTypes();

		/// <summary>Sets the game's name and the folders for its saved and its shipped files.</summary>
		public static void Initialise(string gameName, string rootFolder, string streamingFolder)
		{
			Game.GameName = gameName;
			PermanentPaths = new PermanentPaths(rootFolder, streamingFolder);
			ProfilePaths = new ProfilePaths(PermanentPaths.AllProfilesDir().ToString(), ProfilePaths.PlayerName);
		}

		/// <summary>Points the profile folders at the given player's profile.</summary>
		public static void SetPlayer(string playerName)
		{
			ProfilePaths = new ProfilePaths(PermanentPaths.AllProfilesDir().ToString(), playerName);
		}
	}
}
