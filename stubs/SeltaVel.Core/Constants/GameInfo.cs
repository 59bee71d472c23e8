// Replacement for the framework's game information held by Get.Game (name, version, build), written from its callers.
using System;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Core.Constants
{
	public class GameInfo
	{
		public string GameName { get; set; } = "";

		public int Major { get; private set; }
		public int Minor { get; private set; }
		public int Sub { get; private set; }
		public int Build { get; private set; }

		/// <summary>The version of the framework the game is built on.</summary>
		public Version FrameworkVersion { get; private set; } = new Version(0, 0, 0);

		public void SetVersion(int major, int minor, int sub, int frameworkMajor, int frameworkMinor, int frameworkSub)
		{
			Major = major;
			Minor = minor;
			Sub = sub;
			FrameworkVersion = new Version(frameworkMajor, frameworkMinor, frameworkSub);
		}

		public void SetBuild(int build)
		{
			Build = build;
		}

		public string VersionString => Major + "." + Minor + "." + Sub;

		public string VersionStringWithBuild => VersionString + "." + Build;

		public Version GetAsVersionObject()
		{
			return new Version(Major, Minor, Sub, Build);
		}

		public V GetAsVObject()
		{
			return new V(Major, Minor, Sub);
		}

		public V GetAsVObjectWithoutBuildNumber()
		{
			return new V(Major, Minor, Sub);
		}
	}
}
