// The program's start: gives the engine what its scenes held (the boot menu, the splash screen, and the main menu's
// camera rig, network object and game-state root with its GameStarter), opens the first one and runs the engine
// stand-in's frame loop until the game quits.
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using SeltaVel.Core.ImageEffects;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Networking;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SeltaVel.Boot
{
	/// <summary>
	/// Usage: Game [BootScript.json | file.blueprint | file.txt] [--root FOLDER] [--frames N] [--master-server HOST]
	/// The first argument is read by BootHelper and GameCommandLineReader as in the engine build (a relative path is
	/// taken from the executable's folder; a .blueprint or .txt file is opened only when it is the sole argument).
	/// --root is the folder holding the engine's Data, Data/StreamingAssets and Persistent folders (default: the
	/// engine stand-in's folder beside the executable); --frames closes the game after that many frames;
	/// --master-server names the machine the game's master server and proxy are looked up at (instead of the game's own).
	/// Exit code: 0 when the game quit with its boot script done or without one, 1 when the boot script was cancelled
	/// by a failing or throwing step, 2 when the frame limit came first with steps left.
	/// </summary>
	public static class GameStart
	{
		public static int Main(string[] args)
		{
			string root = Application.RootFolder;
			int frameLimit = -1;
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--root")
				{
					root = args[++i];
				}
				else if (args[i] == "--master-server")
				{
					MasterServerSetup.ServerHost = MasterServerSetup.ProxyHost = args[++i];
				}
				else if (args[i] == "--frames")
				{
					frameLimit = int.Parse(args[++i], CultureInfo.InvariantCulture);
				}
			}
			Application.SetRootFolder(root);
			// The player's documents folder (GameStarter hands it to the game as its save folder) exists on any desktop;
			// .NET on Linux names it ($HOME/Documents) only when it exists, and an empty name sends the saves elsewhere.
			Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);

			// The player's avatar prefab: its art is not shipped, but the motor the avatar's movement looks up on it
			// (bMovement: GetInterface<I_Motor>) is the game's own behaviour, which no code adds. Its body stands on the
			// avatar's place (a chair seats that place 0.7 m below the seat), so its capsule's centre is 1 m up.
			GameObject avatarBase = Resources.Load<GameObject>("R_Avatars/AvatarBase");
			avatarBase.AddComponent<SeltaVel.Ftd.Avatar.Movement.CharacterMotorCarriedWithConstruct>();
			avatarBase.GetComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
			AddBootMenuPrefab();

			// The scenes of the build, by the names the game loads them by; the engine opens the first before the first
			// frame. The boot menu's Awake reads the boot script and goes on to the main menu when it turns the splash
			// screen off; its Play goes to the splash screen, which goes on to the main menu.
			SceneManager.EngineAddScene("BootMenu", BuildBootMenu);
			SceneManager.EngineAddScene("SplashScreen", BuildSplashScreen);
			SceneManager.EngineAddScene("Main menu", BuildMainMenu);
			SceneManager.LoadScene(0);
			SceneManager.EngineLoadPending();
			BootScript script = GameBootScriptManager.OurBootScript;

			// Frames last the real time they take, held to the game's target frame rate as the engine does.
			Stopwatch clock = Stopwatch.StartNew();
			double frameStart = 0.0;
			int frames = 0;
			while (!Application.IsQuitting && (frameLimit < 0 || frames < frameLimit))
			{
				double now = clock.Elapsed.TotalSeconds;
				FrameLoop.Step((float)(now - frameStart));
				frameStart = now;
				frames++;
				if (Application.targetFrameRate > 0)
				{
					TimeSpan rest = TimeSpan.FromSeconds(frameStart + 1.0 / Application.targetFrameRate - clock.Elapsed.TotalSeconds);
					if (rest > TimeSpan.Zero)
					{
						Thread.Sleep(rest);
					}
				}
			}
			if (!Application.IsQuitting)
			{
				// The frame limit closes the game as its exit button does.
				new GameEvents().__GameQuit();
				Application.Quit();
			}

			if (script == null)
			{
				return 0;
			}
			if (GameBootScriptManager.OurBootScript == null)
			{
				return 1;
			}
			return script.Instructions.Count == 0 ? 0 : 2;
		}

		/// <summary>The boot menu scene: a copy of the boot menu prefab, under the prefab's name.</summary>
		static void BuildBootMenu()
		{
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("BootMenu")).name = "BootMenu";
		}

		/// <summary>
		/// The boot menu prefab ("BootMenu", which the main menu's launcher copies too): the menu's object with its BootMenu
		/// and the parts its Start looks up by name (the buttons, the language drop-down with the three languages it
		/// offers, the feeds' scroll views). BootMenu is added once the object is a prefab, so it runs only in copies.
		/// </summary>
		static void AddBootMenuPrefab()
		{
			GameObject menu = new GameObject("BootMenu");
			Part(menu, "Panel/Scroll View").AddComponent<ScrollRect>();
			foreach (string feed in new[] { "Store", "News", "Workshop", "Bugs" })
			{
				Part(menu, "Panel/Scroll View/Viewport/Content/" + feed + "Scroll/Viewport/Content");
			}
			Part(menu, "Panel/Exit").AddComponent<Button>();
			Part(menu, "Panel/ClickNDrag");
			foreach (string button in new[] { "Play", "Twitter", "Facebook", "Discord", "Steam", "Wiki", "Reddit" })
			{
				Part(menu, "ButtonPanel/" + button).AddComponent<Button>();
			}
			Part(menu, "ButtonPanel/Language").AddComponent<Dropdown>().AddOptions(new List<string> { "English", "Russian", "Japanese" });
			Resources.EngineAddPrefab("BootMenu", menu);
			menu.AddComponent<SeltaVel.BootMenu.BootMenu>();
		}

		/// <summary>The UI object at the path under the root, made with the parents it lacks.</summary>
		static GameObject Part(GameObject root, string path)
		{
			Transform parent = root.transform;
			foreach (string name in path.Split('/'))
			{
				Transform child = parent.Find(name);
				if (child == null)
				{
					child = new GameObject(name, typeof(RectTransform)).transform;
					child.SetParent(parent, false);
				}
				parent = child;
			}
			return parent.gameObject;
		}

		/// <summary>The splash screen scene: its object with SplashScreens and the text styles the scene gave it.</summary>
		static void BuildSplashScreen()
		{
			GameObject splash = new GameObject("SplashScreen");
			splash.SetActive(false);
			SplashScreens screens = splash.AddComponent<SplashScreens>();
			screens.textStyle = new GUIStyle();
			screens.textStyleContent = new GUIStyle();
			splash.SetActive(true);
		}

		/// <summary>
		/// The main menu scene, where the game is played: the camera rig, the network object and the game-state root.
		/// GameStarter.Awake launches the game and takes the root's transform as GAMESTATE.T_GAMESTATE and its
		/// "TERRAIN" child as GAMESTATE.T_TERRAIN.
		/// </summary>
		static void BuildMainMenu()
		{
			// The objects of a main menu before (the launcher loads it again with the splash screen off) have gone, and the scene-change handlers they registered for the scene go with them.
			GameEvents.SceneChange.RemoveNonStatic();
			BuildCameraRig();
			BuildNetworkObject();
			GameObject gameState = new GameObject("GAMESTATE");
			new GameObject("TERRAIN").transform.SetParent(gameState.transform);
			gameState.AddComponent<GameStarter>();
			gameState.AddComponent<GAMESTATE>();
			// The scene's curves the adventure places its spawns by (EngineSplines.Instance).
			gameState.AddComponent<EngineSplines>();
		}

		/// <summary>
		/// The main menu scene's network object: its NetworkView carries the game's RPCs (InstantComs sends through it
		/// to FtdRpcs), and its Listener hands the engine's network messages on to the menus, lobby and chat.
		/// </summary>
		static void BuildNetworkObject()
		{
			GameObject network = new GameObject("Network");
			InstantComs.GetSingleton().View = network.AddComponent<NetworkView>();
			network.AddComponent<FtdRpcs>();
			network.AddComponent<Listener>();
		}

		/// <summary>
		/// The main menu scene's camera rig, woken before the game-state root (the launch reads the camera through
		/// Get.CamData, which CameraManager.Awake sets): the main camera with its CameraManager and the image effects,
		/// background camera and particle emitters that CameraManager looks up by type and name.
		/// </summary>
		static void BuildCameraRig()
		{
			GameObject rig = new GameObject("Main Camera");
			rig.SetActive(false);
			rig.tag = "MainCamera";
			CameraManager cameraManager = rig.AddComponent<CameraManager>();
			cameraManager.foregroundCamera = rig.AddComponent<Camera>();
			GameObject background = new GameObject("Background Camera");
			background.transform.SetParent(rig.transform);
			cameraManager.backgroundCamera = background.AddComponent<Camera>();
			rig.AddComponent<SunShafts>();
			rig.AddComponent<GlobalFog>();
			rig.AddComponent<BleedBehavior>();
			rig.AddComponent<BlurOptimized>();
			GameObject particles = new GameObject("particles");
			particles.transform.SetParent(rig.transform);
			foreach (string emitter in new[] { "Rain", "Mist", "Snow", "Snow Dust" })
			{
				GameObject child = new GameObject(emitter);
				child.transform.SetParent(particles.transform);
				child.AddComponent<ParticleSystem>();
			}
			GameObject bubbles = new GameObject("bubbles");
			bubbles.transform.SetParent(rig.transform);
			bubbles.AddComponent<ParticleSystem>();
			rig.SetActive(true);
			// The scene's demo camera (menus, custom battles): its Awake takes the rig into a container of its own.
			GameObject demo = new GameObject("Demo camera");
			demo.AddComponent<Rigidbody>();
			demo.AddComponent<SeltaVel.Effects.Cameras.MouseLook>();
			demo.AddComponent<DemoCamera>();
		}
	}
}
