/*
 * Unity behaviour that shows two splash images, then a loading screen, before loading the main
 * menu scene. The phase steps Company, Game, FadeInLoadScreen, Loading; IncrementStage advances
 * it, driven by key or click in Update and by the timer in FixedUpdate. OnGUI reads the same phase
 * and clock to choose the image and its fade. Once the phase is Loading, or splash screens are off
 * in boot settings, FixedUpdate loads the menu scene.
 */
using SeltaVel.Boot;
using SeltaVel.Boot.Settings;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.ImageFinder;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Resources;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreens : MonoBehaviour
{
	public static ILocFile _locFile;
	public Texture2D splash1Texture;
	public Texture2D splash2Texture;
	public Texture2D splash2TextureAlt;
	public Texture2D darkTexture;

	private float _clock;

	private readonly float splashTime = 3f;

	private readonly float fadeInTime = 1f;

	private readonly float fadeOutTime = 1.5f;

	private SplashScreens.Phase _currentScreen = SplashScreens.Phase.Company;

	public GUIStyle textStyle;

	public GUIStyle textStyleContent;

	private bool _useAlt;

	public void Awake()
	{
		// Caps the frame rate and forces normal time scale; Update keeps resetting the time scale
		// every frame.
		Application.targetFrameRate = 80;
		Time.timeScale = 1f;
		// Chooses which of the two second-screen textures to show, once per run.
		_useAlt = (Random.Range(0f, 1f) > 0.5f);
		GameStarterCode.InitialiseSplashScreenBasics(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), Application.streamingAssetsPath);
		_locFile = Loc.GetFile("Menu_MainMenu_SplashScreens");
		textStyleContent.normal.background = R_Ui.LoadingTextBar.Get();
		textStyleContent.border = new RectOffset(2, 2, 2, 2);
		Texture2D loadingImage;
		// Whatever darkTexture held is replaced: by the found image, or by null so OnGUI skips the
		// background.
		if (ImageFinder.GetImage("#loadingscreen", out loadingImage, false))
		{
			darkTexture = loadingImage;
		}
		else
		{
			darkTexture = null;
		}
	}

	public void Update()
	{
		Time.timeScale = 1f;
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.End) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Mouse0))
		{
			IncrementStage();
		}
	}

	/// <summary>
	/// Only the first two transitions reset the clock; Loading has no next phase, so further calls
	/// do nothing.
	/// </summary>
	private void IncrementStage()
	{
		if (_currentScreen == SplashScreens.Phase.Company)
		{
			_currentScreen = SplashScreens.Phase.Game;
			_clock = 0f;
			return;
		}
		if (_currentScreen == SplashScreens.Phase.Game)
		{
			_currentScreen = SplashScreens.Phase.FadeInLoadScreen;
			_clock = 0f;
			return;
		}
		if (_currentScreen == SplashScreens.Phase.FadeInLoadScreen)
		{
			_currentScreen = SplashScreens.Phase.Loading;
		}
	}


	public void FixedUpdate()
	{
		if (_currentScreen == SplashScreens.Phase.Loading || !BootSettings.SplashScreen)
		{
			SceneManager.LoadScene("Main menu", LoadSceneMode.Single);
			return;
		}
		_clock += Time.fixedDeltaTime;
		// Timed advance comes after 3 s on each splash, but after only 1 s on the fade-in phase:
		// Company at clock 3.02 moves to Game with the clock at 0.
		if ((_clock > splashTime || (_clock > fadeInTime && _currentScreen == SplashScreens.Phase.FadeInLoadScreen)))
		{
			IncrementStage();
		}
	}

	public void OnGUI()
	{
		float alpha = 1f;
		// Fades in over the first second, then fades out over the last 1.5 s of the 3 s splash,
		// except on loading phases: clock 2.25 is 0.75 into the fade-out, giving alpha 0.5.
		if (_clock <= fadeInTime)
		{
			alpha = Interp.TwoPointsClamped(0f, fadeInTime, 0f, 1f, _clock);
		}
		else if (_clock > splashTime - fadeOutTime && _currentScreen != SplashScreens.Phase.FadeInLoadScreen && (_currentScreen != SplashScreens.Phase.Loading))
		{
			float clock = _clock - (splashTime - fadeOutTime);
			alpha = Interp.TwoPointsClamped(0f, fadeOutTime, 1f, 0f, clock);
		}
		float screenHeight = Screen.height;
		float screenWidth = Screen.width;
		float imageHeight = screenHeight * 0.8f;
		float imageWidth = screenWidth * 0.9f;
		GUI.color = new Color(1f, 1f, 1f, alpha);
		// The image box covers 90% by 80% of the screen, centred: on 1920 by 1080 it is 1728 by
		// 864 at (96, 108).
		Rect rect = new Rect(screenWidth / 2f - imageWidth / 2f, screenHeight / 2f - imageHeight / 2f, imageWidth, imageHeight);
		if (_currentScreen == SplashScreens.Phase.Company)
		{
			GUI.DrawTexture(rect, splash1Texture, ScaleMode.ScaleToFit);
		}
		else if (_currentScreen == SplashScreens.Phase.Game)
		{
			// _useAlt true draws splash2Texture, false draws splash2TextureAlt.
			GUI.DrawTexture(rect, (_useAlt ? splash2Texture : splash2TextureAlt), ScaleMode.ScaleToFit);
		}
		else if ((_currentScreen == SplashScreens.Phase.FadeInLoadScreen ? true : _currentScreen == SplashScreens.Phase.Loading))
		{
			if (darkTexture != null)
			{
				GUI.DrawTexture(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), darkTexture, ScaleMode.ScaleToFit);
			}
			GUI.Label(new Rect(screenWidth / 2f - screenWidth * 0.2f, screenHeight * 0.8f, screenWidth * 0.4f, 50f), _locFile.Get("Label_LoadingAllContent", "FtD is now loading all content- this may take up to 20 seconds. Thank you for your patience.\n\t<i>Pressing keys may cause your OS to alert you to non-responsiveness so please don't do it.</i>"), textStyleContent);
		}
		// Reset so the version label below is drawn opaque regardless of the splash fade.
		GUI.color = Color.white;
		GUILayout.BeginArea(new Rect(screenWidth * 0.05f, screenHeight * 0.05f, screenWidth * 0.55f, screenHeight * 0.2f));
		GUILayout.Label(_locFile.Format("Label_Copyright", "From the Depths v{0}\nCopyright 2020 SeltaVel Limited. \nAll Rights Reserved.", new object[]
		{
			Get.Game.GetAsVersionObject()
		}), textStyle, new GUILayoutOption[0]);
		GUILayout.EndArea();
	}

	public enum Phase
	{
		Company,
		Game,
		FadeInLoadScreen,
		Loading
	}
}
