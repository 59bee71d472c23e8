using SeltaVel.Ui.Special.PopUps;
using UnityEngine;

// ReSharper disable once CheckNamespace
using SeltaVel.Core.Constants;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;

#pragma warning disable 1591

// ReSharper disable once CheckNamespace
public class GameStarter : MonoBehaviour
{
    public static ILocFile _locFile;

    static GameStarter()
    {
        _locFile = Loc.GetFile("Game_GameStarter");
    }

    private void Awake()
    {
        // This is set before LaunchGame, so the flag is already in place while launch runs.
        Get.IsDebugBuild = Debug.isDebugBuild;

        GameStarterCode.LaunchGame(transform, System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
            Application.streamingAssetsPath);
    }

    public void Start()
    {
        // Brand-new players skip both pop-ups, but the notice update after this block still runs
        // for everyone.
        if (!OmnipresentOptionsManager.Instance.Options.IsPlayerBrandNew())
        {
            if (OmnipresentOptionsManager.Instance.Options.IsThisVersionNew(new SeltaVel.Core.ChangeControl.V(2, 4, 0)))
            {
                GuiPopUp.Instance.Add(
                    new PopupInfo(
                        _locFile.Get("Popup_240", "2.4.0 update information"),
                        _locFile.Get("Popup_240_Tip",
                            "Welcome to FTD 2.4.0. Designs saved in this version will not be fully compatible with EARLIER versions. If you want to remain in the 2.3.1.15 build you'll find it as a beta branch in Steam.")));
            }

            // The two checks are independent, so one start can queue both pop-ups.
            if (OmnipresentOptionsManager.Instance.Options.IsThisVersionNew(new SeltaVel.Core.ChangeControl.V(2, 8, 5, 0)))
            {
                GuiPopUp.Instance.Add(
                    new PopupInfo(
                        _locFile.Get("Popup_2850", "2.8.5.0+ update information"),
                        _locFile.Get("Popup_2850_Tip",
                            "Welcome to FTD 2.8.5.0. Ammo and fuel have been removed and materials have taken their place. Ammo processors and oil processors have been depreciated in this v2.8.5.0. Any vehicle saved prior to v2.8.5.0 will have them automatically replaced with material storage containers upon loading. You'll find the old blocks in the decorations tab now. If you are not happy with this then do not overwrite your vehicle blueprint files in v2.8.5.0 and above.")));
            }
        }

        OmnipresentOptionsManager.Instance.UpdateNoticesMadePleaseSave(new SeltaVel.Core.ChangeControl.V(2, 8, 5, 0));
    }
}
