/*
 * Lazily created singleton that draws material cost and affordability with Unity's immediate-mode
 * GUI. Textures and layout sizes come from a loaded asset in the private constructor. Strings come
 * from a localisation file loaded in the static constructor, which runs before any instance
 * exists; this matters because the _materialBar initializer reads that file. The affordability
 * methods ask how many times the player's team can pay the cost from resources around the camera,
 * and turn the text red when that is one or less.
 */
using SeltaVel.Core.Help;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.HudSystem;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class GUI_Resources
{
    public static ILocFile _locFile;

    public static GUI_Resources Instance
    {
        get
        {
            // Created on first access and reused afterwards.
            return GUI_Resources._instance ?? (GUI_Resources._instance = new GUI_Resources());
        }
    }

    private GUI_Resources()
    {
        this._s = LazyLoader.GUI_Resource.Get();
        this.metalT = R_UiTextures.MaterialCostBlue.Get();
        this.RmetalT = R_UiTextures.MaterialCostRed.Get();
        this._materialBar.AddElement(new UiTex<Vector2>(LazyLoader.HUD.Get().STYLE_MaterialIcon, Positioning.UnderParent));
    }

    public void ShowInPanel(int x, int y, float cost)
    {
        this.ShowInPanel(x, y, cost, "");
    }

    public void CostsAndAffordAtCameraPosition(int x, int y, float cost)
    {
        Rect screenRect = new Rect((float)x, (float)y, (float)this._s.bWidth, (float)this._s.bHeight);
        GUILayout.BeginArea(screenRect, "", GUI.skin.box);
        GUIStyle style = GUI.skin.GetStyle("resource");
        // The shared "resource" skin style is changed for this label, so its left padding is saved
        // here and restored after the area closes.
        int savedPaddingLeft = style.padding.left;
        style.padding.left = this._s.bPadding;
        style.normal.background = this.metalT;
        GUI.Label(this._s.bR_natural, Rounding.R0(cost).ToString(), style);
        // Resources are gathered for the game-world position of the main camera, so the result
        // depends on where the camera currently is.
        ResourceStoreGroup resourceStoreGroup = new ResourceStoreGroup().CalculateForGameWorldPosition(GAME_STATE.MyTeam, CameraManager.GetSingleton().Position, false);
        float affordCount = resourceStoreGroup.Afford(cost);
        string text = "";
        // An afford value of exactly 1 takes the red branch; only values above 1 show normally.
        if (affordCount > 1f)
        {
            text = _locFile.Format("String_Afford", "Afford: {0}", Rounding.R1(affordCount));
        }
        else
        {
            text = _locFile.Format("String_AffordRed", "<color=red> Afford: {0}</color>", Rounding.R1(affordCount));
        }
        GUI.Box(this._s.bR_afford, text);
        GUILayout.EndArea();
        style.padding.left = savedPaddingLeft;
    }

    public static string CostsAndAffordString(float cost)
    {
        ResourceStoreGroup resourceStoreGroup = new ResourceStoreGroup().CalculateForGameWorldPosition(GAME_STATE.MyTeam, CameraManager.GetSingleton().Position, false);
        float affordCount = resourceStoreGroup.Afford(cost);
        string result = "";
        if (affordCount > 1f)
        {
            result = _locFile.Format("String_Afford2", "{0}. Afford: {1}", Rounding.R0(cost), Rounding.R1(affordCount));
        }
        else
        {
            result = _locFile.Format("String_AffordRed2", "{0}. <color=red> Afford: {1}</color>", Rounding.R0(cost), Rounding.R1(affordCount));
        }
        return result;
    }

    public void ShowInPanel(int x, int y, float cost, string title)
    {
        Rect screenRect = new Rect((float)x, (float)y, 200f, 70f);
        // The title box sits 35 units above the 200 by 70 panel and is 30 tall, leaving a 5-unit
        // gap.
        if (title != "")
        {
            Rect position = screenRect;
            position.y -= 35f;
            position.height = 30f;
            GUI.Box(position, string.Format("<b>{0}</b>", title));
        }
        GUILayout.BeginArea(screenRect, "", GUI.skin.box);
        GUIStyle style = GUI.skin.GetStyle("resource");
        int savedPaddingLeft = style.padding.left;
        style.padding.left = this._s.aPadding;
        style.normal.background = this.metalT;
        GUI.Label(this._s.R_natural, Rounding.R0(cost).ToString(), style);
        style.padding.left = savedPaddingLeft;
        GUILayout.EndArea();
    }

    public void ShowOnMap(float nearby, float commodities)
    {
        // Nothing is drawn when both amounts are zero or negative.
        if (nearby > 0f || commodities > 0f)
        {
            Rect area = ConsoleStyles.Instance.GetRect(RectPosition.CenteredUnderBar, 300f, ConsoleStyles.Instance.HudKeyDimension + 10f);
            GUILayout.BeginArea(area);
            this._materialBar.Draw(new Vector2(nearby, commodities));
            GUILayout.EndArea();
        }
    }

    /// <summary>
    /// The bar's text shows the nearby amount, then a commodities line only when commodities are
    /// positive, with a separate text for an infinite value.
    /// </summary>
    private UiComposite<Vector2> _materialBar = new UiComposite<Vector2>("pmatz", new ToolTip(GUI_Resources._locFile.Get("Bar_Material_Tip", "The material available to the player.", true), 200f), new UiBar<Vector2>(M.m<Vector2>(delegate (Vector2 I)
    {
        float x = I.x;
        float y = I.y;
        var stringBuilder = new System.Text.StringBuilder(_locFile.Format("String_Nearby", "{0} nearby", x.ToLargeReadable()));
        if (y > 0f)
        {
            if (float.IsInfinity(y))
            {
                stringBuilder.Append(_locFile.Get("String_Infinite", "\n  <i>infinite commodities</i>", true));
            }
            else
            {
                stringBuilder.Append(_locFile.Format("String_Commodities", "\n  <i>{0} commodities</i>", y.ToLargeReadable()));
            }
        }
        return stringBuilder.ToString();
    })), M.m<Vector2>(1f))
    {
        SpaceForImage = true
    };

    private Texture2D metalT;

    private Texture2D RmetalT;

    private static GUI_Resources _instance = null;

    static GUI_Resources()
    {
        GUI_Resources._locFile = Loc.GetFile("LastCompilation_GUIResources");
    }

    private SO_GUI_Resources _s;
}
