/*
 * Runs Unity's network connection test and turns its status into localised text and the
 * UseNatActual choice. StartTest clears the old results and forces a new test. Update then polls
 * every frame while the test runs. An Undetermined status keeps the test going. Any other status
 * ends it and writes the final status and the NAT advice.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Host
{
	/// <summary>
	/// Tests once per session whether this machine can host directly or needs NAT punchthrough,
	/// polling the network connection test each frame until it gives a result. The host menu shows
	/// the status, the result and the NAT advice, and hosting reads UseNatActual.
	/// </summary>
	public class TestConnection : MonoBehaviour
	{
		public static ILocFile _locFile = Loc.GetFile("Multiplayer_TestConnection");

		private static TestConnection _instance;

		public string testStatus = "";

		public string testMessage = "";

		public string shouldEnableNatMessage = "";

		public bool doneTesting;

		private bool _testing;

		/// <summary>
		/// Whether hosting should use NAT punchthrough, as the test found.
		/// </summary>
		public bool UseNatActual { get; private set; }

		public static TestConnection Instance
		{
			get
			{
				// Created on first use on a GameObject that survives scene loads, so the results
				// stay after a menu changes scene.
				if (_instance == null)
				{
					GameObject gameObject = new GameObject("TestConnection");
					Object.DontDestroyOnLoad(gameObject);
					_instance = gameObject.AddComponent<TestConnection>();
				}
				return _instance;
			}
		}

		public void StartTest()
		{
			// The old result and advice are cleared first, so the menu shows no stale values while
			// the new test runs.
			doneTesting = false;
			_testing = true;
			testStatus = _locFile.Get("Status_Testing", "Testing network connection capabilities.");
			testMessage = _locFile.Get("Message_InProgress", "Test in progress");
			shouldEnableNatMessage = "";
			// Passing true makes Unity run the test again instead of giving back a result it
			// already has.
			Poll(true);
		}

		public void Update()
		{
			// Once a result is in, Update does nothing until StartTest is called again.
			if (_testing)
			{
				Poll(false);
			}
		}

		private void Poll(bool forceTest)
		{
			ConnectionTesterStatus status = Network.TestConnection(forceTest);
			switch (status)
			{
				case ConnectionTesterStatus.Undetermined:
					testMessage = _locFile.Get("Message_Undetermined", "Undetermined NAT capabilities");
					// Returning here skips the finishing steps below, so _testing stays true and
					// the next frame polls again.
					return;
				case ConnectionTesterStatus.Error:
					testMessage = _locFile.Get("Message_Error", "Problem determining NAT capabilities");
					UseNatActual = false;
					break;
				case ConnectionTesterStatus.PublicIPIsConnectable:
					testMessage = _locFile.Get("Message_PublicIPIsConnectable", "Directly connectable public IP address.");
					UseNatActual = false;
					break;
				case ConnectionTesterStatus.PublicIPPortBlocked:
					testMessage = _locFile.Get("Message_PublicIPPortBlocked", "Non-connectable public IP address (port blocked), running a server is impossible.");
					UseNatActual = false;
					break;
				case ConnectionTesterStatus.PublicIPNoServerStarted:
					testMessage = _locFile.Get("Message_PublicIPNoServerStarted", "Public IP address but server not initialized, it must be started to check server accessibility.");
					UseNatActual = false;
					break;
				case ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted:
				case ConnectionTesterStatus.LimitedNATPunchthroughSymmetric:
					testMessage = _locFile.Get("Message_LimitedNATPunchthrough", "Limited NAT punchthrough capabilities. Cannot connect to all types of NAT servers. Running a server is ill advised as not everyone can connect.");
					UseNatActual = true;
					break;
				case ConnectionTesterStatus.NATpunchthroughFullCone:
				case ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone:
					testMessage = _locFile.Get("Message_NATpunchthrough", "NAT punchthrough capable. Can connect to all servers and receive connections from all clients.");
					UseNatActual = true;
					break;
			}
			// Every status except Undetermined reaches this point. A status not listed above also
			// ends the test, and UseNatActual keeps its previous value.
			_testing = false;
			doneTesting = true;
			testStatus = _locFile.Get("Status_Done", "Done testing");
			// The advice is shown only when punchthrough is chosen and is empty otherwise.
			shouldEnableNatMessage = UseNatActual ? _locFile.Get("Message_ShouldEnableNat", "When starting a server the NAT punchthrough feature should be enabled") : "";
		}
	}
}
