/*
 * On a key press, captures a screenshot into the profile's screenshot folder, converting the PNG
 * Unity writes into a JPEG at quality 50. When the camera centre points at a construct, it also
 * copies that JPEG into an intel folder, per blueprint name for players or per faction design.
 * Capture, conversion and intel copying run as coroutines that poll for files over frames, so
 * TakeScreenshot returns before any image exists. The class also loads intel images through a
 * one-entry texture cache, draws them in IMGUI areas, and requests a short slow-down from
 * GameSpeedManager on each capture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Unity;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.GridCasts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Special.ScrollingMessages;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Object = System.Object;
using static SeltaVel.FromTheDepths.Game.LazyLoader;

public class ScreenshotTaker
{
	
	#region singleton
	
	public static ILocFile _locFile;

	static ScreenshotTaker()
	{
		_instance = null;
		_locFile = Loc.GetFile("Game_ScreenshotTaker");
	}

    /// <summary>
    /// Colons produced by this pattern are replaced with spaces in TakeScreenshot, because colons
    /// are not valid in Windows file names.
    /// </summary>
    public static string ScreenshotDateFormatCode = "yyyy-MM-dd_HH:mm:ss";
    
	private static ScreenshotTaker _instance;

	public static ScreenshotTaker Instance
	{
		get
		{
			return _instance ?? (_instance = new ScreenshotTaker());
		}
	}
	
	#endregion
    
    /// <summary>
    /// Holds the last screenshot's file name with a .jpg extension, relative to the screenshot
    /// folder.
    /// </summary>
    public string lastScreenshotDirectory = string.Empty;
    public List<string> ScreenshotFileNames = new List<string>();
    private ScreenshotTaker()
    {
        var keyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();
        { KeyPressEvents.ScreenShot.fnCondition = () => keyMap.IsKey(KeyInputsFtd.ScreenShot, KeyInputEventType.DownThisFrame, ModifierAllows.Either); }
        KeyPressEvents.ScreenShot.KeyPressed += TakeScreenshot;
        GetScreenshotFiles();
    }
    
    public void TakeScreenshot()
    {
        // Nothing is captured without a profile name.
        if (string.IsNullOrEmpty(ProfileManager.Instance.GetProfileName())) return;

        string pathToSaveTo = Constants.Get.ProfilePaths.ScreenshotDir().ToString();
        if (!Directory.Exists(pathToSaveTo))
        {
            Directory.CreateDirectory(pathToSaveTo);
        }
        string fileName = DateTime.Now.ToString(ScreenshotDateFormatCode);
        fileName = fileName.Replace(":"," ");
        lastScreenshotDirectory = fileName + ".jpg";
        PerformCapture(pathToSaveTo + lastScreenshotDirectory);
        // Asks for a 2-second slow-down reaching a factor of 4 (quarter speed), held between 10%
        // and 40% of the duration.
        GameSpeedManager.Instance.TimeSpeedChange(new SlowDownTime(2f,4f,0.1f,0.4f));
        GUISoundManager.GetSingleton().PlaySuccess();
        GetScreenshotFiles();

        // Clears the cache key so the next LoadInScreenshot call reads from disk.
        _lastLoadedPath = "";
        
        //look at the centre of the screen to see what construct you are looking at
        Force targetForce = FindCameraTarget();
        
        if (targetForce != null)
            CoroutineLaunch.StartThisCoroutine(SkipFrameAndSave(targetForce, pathToSaveTo + lastScreenshotDirectory));
    }

    /// <summary>
    /// Waits up to 200 frames for Convert to write the JPEG. The intel copy is skipped if the file
    /// never appears.
    /// </summary>
    public IEnumerator SkipFrameAndSave(Force force, string existingFilePath)
    {
        var hud = GuiDisplayBase.displayGUIs;
        GuiDisplayBase.displayGUIs = false;
        yield return null;
        GuiDisplayBase.displayGUIs = hud;
        for (int ii = 0; ii < 200; ii++)
        {
            if (File.Exists(existingFilePath))
            {
                break;
            }

            yield return null;
        }
        
        if (File.Exists(existingFilePath))
        {
            if (force != null)
            {
                // Constructs with a valid design id are saved as faction intel; the others are
                // saved under their blueprint name.
                if (force.Source.DesignIdValid)
                {
                    SaveScreenFaction(force.Source.DesignId, existingFilePath);
                }
                else
                {
                    SaveScreenPlayer(force.C.GetBlueprintName(), existingFilePath);
                }   
            }
        }
    }

    private void SaveScreenFaction(FactionObjectId Id, string existingImage)
    {
        string newScreenshotFile = FactionIntelPath(Id);
        bool overWritten = false;
        // Existence is checked before the copy, so the message can tell a new image from a
        // replaced one.
        if (File.Exists(newScreenshotFile))
        {
            overWritten = true;
        }

        if (File.Exists(existingImage))
        {
            File.Copy(existingImage, newScreenshotFile, true);
            var design = WorldSpecificationFactionDesigns.GetDesignOfFaction(Id);

            if (!overWritten)
            {
                ScrollingMessage.Instance.AddMessage(new ScrollMessage(_locFile.Format("String_IntelImageOf", "Captured an intel image of {0} ({1})", design.Name, design.Id.FactionId.FactionSpec().NameWithColorTags())));

            }
            else
            {
                ScrollingMessage.Instance.AddMessage(new ScrollMessage(_locFile.Format("String_NewIntelImageOf", "Captured a NEW intel image of {0} ({1}) (The original has been overwritten)", design.Name, design.Id.FactionId.FactionSpec().NameWithColorTags())));
            }
        }

        // Favourites are notified even when the source image was missing and nothing was copied.
        ProfileManager.Instance.GetModule<MFavourites_Ftd>().NewImageTakenOfFactionDesign(Id);
    }

    private void SaveScreenPlayer(string name, string existingImage)
    {
        string newScreenshotFile = PlayerIntelPath(name);
        bool overWritten = false;
        if (File.Exists(newScreenshotFile))
        {
            overWritten = true;
        }

        File.Copy(existingImage, newScreenshotFile, true);

        if (!overWritten)
        {
            ScrollingMessage.Instance.AddMessage(new ScrollMessage(_locFile.Format("String_IntelImageOf2", "Captured an intel image of {0}", name)));
        }
        else
        {
            ScrollingMessage.Instance.AddMessage(new ScrollMessage(_locFile.Format("String_NewIntelImageOf2", "Captured a NEW intel image of {0} (The original has been overwritten)", name)));
        }

        ProfileManager.Instance.GetModule<MFavourites_Ftd>().NewImageTakenOfBlueprint(name);
    }

    /// <summary>
    /// Creates the Player Intel folder as a side effect; the blueprint name is used verbatim as the
    /// file name.
    /// </summary>
    private string PlayerIntelPath(string name)
    {
        var str = Constants.Get.ProfilePaths.ScreenshotDir().Append("Player Intel" + Path.DirectorySeparatorChar).ToString();
        Directory.CreateDirectory(str);
        str = str + name + ".jpg";
        
        return str;
    }
    
    /// <summary>
    /// Builds the path Faction Intel/&lt;planet identifier&gt;/&lt;faction id&gt;_&lt;object
    /// id&gt;.jpg. It also creates the folder, so a lookup through HasFactionIntel creates it too.
    /// </summary>
    private string FactionIntelPath(FactionObjectId Id)
    {
        var str = Constants.Get.ProfilePaths.ScreenshotDir().Append(string.Format("Faction Intel{0}{1}{2}", Path.DirectorySeparatorChar, Planet.i.File.Header.PlanetIdentifier, Path.DirectorySeparatorChar)).ToString();
        Directory.CreateDirectory(str);
        str = str + Id.FactionId.Id + "_" + Id.ObjectId.Id + ".jpg";

        return str;
    }
    
    private Force FindCameraTarget()
    {
        Transform tr = CameraManager.GetSingleton().transform;
        // Casts 10000 units along the camera's forward direction through all constructables.
        // FinishedWithForNow runs on both return paths.
        GridCastReturn info = GridCasting.GridCastAllConstructables(new GridCastReturn(tr.position, tr.forward, 10000f, 1, true)
        { ReturnLightBlocks = true });
        if (info.HitSomething)
        {
            IMainConstructBlock mainConstructBlock = info.FirstHit.BlockHit.GetConstructable();
            if (mainConstructBlock != null)
            {
                info.FinishedWithForNow();
                return mainConstructBlock.GetForce();
            }
        }
        info.FinishedWithForNow();
        return null;
    }
    
    /// <summary>
    /// Replaces the list with the folder's files, or clears it when the folder does not exist.
    /// </summary>
    public void GetScreenshotFiles()
    {
        string pathToReadFrom = Constants.Get.ProfilePaths.ScreenshotDir().ToString();
        if(ES2.Exists(pathToReadFrom)) ScreenshotFileNames = ES2.GetFiles(pathToReadFrom).ToList();
        else ScreenshotFileNames.Clear();
        
    }

    public bool HasFactionIntel(FactionObjectId Id)
    {
        string path = FactionIntelPath(Id);
        return File.Exists(path);
    }

    /// <summary>
    /// When no image exists, found is false and the shared NoIntelImage placeholder is returned.
    /// </summary>
    public Texture2D GetFactionIntel(FactionObjectId Id, out bool found)
    {
        string path = FactionIntelPath(Id);
        if (File.Exists(path))
        {
            found = true;
            return LoadInScreenshot(path);
        }
        else
        {
            found = false;
            return EnemySpawner.Get().NoIntelImage;
        }
    }

    public Texture2D GetPlayerIntel(string name, out bool found)
    {
        string path = PlayerIntelPath(name);
        if (File.Exists(path))
        {
            found = true;
            return LoadInScreenshot(path);
        }
        else
        {
            found = false;
            return EnemySpawner.Get().NoIntelImage;
        }
    }

    private string _lastLoadedPath = "";
    private Texture2D _lastLoadedTexture = null;
    
    /// <summary>
    /// A single-entry cache: repeating the same path returns the same texture. The previous texture
    /// is destroyed only when it is wider than 450. Convert also loads its PNG through here, which
    /// replaces the cached entry.
    /// </summary>
    private Texture2D LoadInScreenshot(string path)
    {
        if (path == _lastLoadedPath)
        {
            return _lastLoadedTexture;
        }
        
        if(_lastLoadedTexture != null && _lastLoadedTexture.width > 450)            
            Texture2D.Destroy(_lastLoadedTexture);

        _lastLoadedTexture = SeltaVel.Core.Help.Aux.LoadJpg(path);
        _lastLoadedPath = path;
        return _lastLoadedTexture;
    }
    
    public void DisplayImage(Rect r, Texture2D t)
    {
        if (t == null)
        {
            return;
        }
        
        GUILayout.BeginArea(r, EnemySpawner.Get().STYLE_ImageBoarder);
        // After BeginArea the rect is in area-local coordinates, so the image is drawn with a
        // 5-pixel inset on each side.
        r.x = 5f;
        r.y = 5f;
        r.width -= 10f;
        r.height -= 10f;
        GUI.DrawTexture(r, t);
        GUILayout.EndArea();
    }

    /// <summary>
    /// Returns true only on the frame the button is clicked. A null texture draws nothing and
    /// returns false. The tip is shown while GUI.tooltip matches the given identifier.
    /// </summary>
    public bool DisplayImageButton(Rect r, Texture2D t, string toolTipIdentifier, ToolTip tip)
    {
        bool result = false;
        if (t != null)
        {
            GUILayout.BeginArea(r, EnemySpawner.Get().STYLE_ImageBoarder);
            r.x = 5f;
            r.y = 5f;
            r.width -= 10f;
            r.height -= 10f;
            if (GUI.Button(r, new GUIContent("", t, toolTipIdentifier)))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                result = true;
            }

            if (GUI.tooltip == toolTipIdentifier)
            {
                TipDisplayer.Instance.SetTip(tip);
            }

            GUILayout.EndArea();
        }
        
        return result;
    }

    private void PerformCapture(string pathToSaveTo)
    {
        // Unity writes the PNG at the end of the frame, so Convert has to poll for it.
        ScreenCapture.CaptureScreenshot(pathToSaveTo.Replace(".jpg", ".png"));
        CoroutineLaunch.StartThisCoroutine(Convert(pathToSaveTo));
    }

    /// <summary>
    /// Polls for up to 100 frames. Once the PNG exists it is encoded as a JPEG at quality 50 under
    /// the .jpg path and the PNG is deleted; if the PNG never appears, no JPEG is written.
    /// </summary>
    private IEnumerator Convert(string pathToSaveTo)
    {
        var pngPath = pathToSaveTo.Replace(".jpg", ".png");
        for (int ii = 0; ii < 100; ii++)
        {
            if (File.Exists(pngPath))
            {
                var image = LoadInScreenshot(pngPath);
                var jpg = image.EncodeToJPG(50);
                File.WriteAllBytes(pathToSaveTo, jpg);
                File.Delete(pngPath);
                    
                break;
            }
            yield return null;
        }
    }
}
