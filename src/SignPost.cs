/*
 * A sign post block that keeps its text in SignData and shows it on a carried text mesh, wrapped
 * to a set width. Text set from code or from the editor that Secondary opens is cut to maxLength
 * and written to the data. The change action registered in MakeTextMesh then re-wraps it for
 * display. The block joins its construct's text-block list and the main construct's sign post
 * store as its state changes.
 */
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Constants;
using SeltaVel.Ui.Displayer;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;

public class SignPost : BlockWithText
{
    public static ILocFile _locFile = Loc.GetFile("Decor_SignPost");

    public SignData Data { get; set;} = new SignData(1);

    private TextMesh _textMesh;
    private float _xOffset = -0.454f;
    public int maxLength = 75;
    private GUIStyle _style;
    private float _lineWidth = 750;

    public override bool StillSavingStringsLikeThis => false;

    public override void ItemSet()
    {
        base.ItemSet();
        // Per-item variables override the defaults for the character limit, wrap width and mesh x
        // offset.
        this.maxLength = item.Code.Variables.GetInt("characters", 75);
        this._lineWidth = item.Code.Variables.GetInt("line width", 750);
        this._xOffset = item.Code.Variables.GetFloat("x offset", -0.454f);
    }

    public override void BlockStart()
    {
        base.BlockStart();
        // The mesh and the measuring GUIStyle are only created outside unit tests.
        if (!SeltaVel.Core.Constants.Get.IsUnitTesting)
        {
            MakeTextMesh();
        }
    }

    private void MakeTextMesh()
    {
        TextMesh textMesh = CarryThisWithUs(R_Blocks.SignPostSign.InstantiateACopy(this.GameWorldPosition, this.GameWorldRotation, new Vector3(_xOffset, 0.5f, -0.061f), Quaternion.identity)).ObjectItself.GetComponent<TextMesh>();
        this._textMesh = textMesh;
        // The initial text is shown as stored; wrapping applies only to changes that come through
        // the action set below.
        this._textMesh.text = (string)this.Data.Text;
        this._textMesh.characterSize = 0.012f;
        // The style copies the mesh's font, style and size, so CalcSize measures characters in
        // that font.
        this._style = new GUIStyle
        {
            font = this._textMesh.font,
            fontStyle = this._textMesh.fontStyle,
            fontSize = this._textMesh.fontSize
        };
        ((Var<string>)this.Data.Text).SetChangeAction(delegate (string s, string sold, ChangeFunctionCallType type)
        {
            this._textMesh.text = this.AlterTextForDisplay(s);
        });
    }
    public override string SetText(string newText)
    {
        // Cuts to maxLength, so 80 characters with the default 75 keep the first 75, then returns
        // what the data holds.
        if (newText.Length > maxLength) {
            newText = newText.Substring(0, maxLength);
        };
        this.Data.Text.Us = newText;
        return this.Data.Text.Us;
    }
    public override string GetText()
    {
        return this.Data.Text.Us;
    }

    private string AlterTextForDisplay(string newText)
    {
        if (newText.Length > maxLength) {
            newText = newText.Substring(0, maxLength);
        };

        List<string> newLines = new List<string>();
        float widthOfLine = 0.0f; int startOfLine = 0;
        for (int i = 0; i < newText.Length; i++) {
            float widthOfChar = GetCharWidth(newText[i]);
            // Greedy wrap by summed character widths: with a width of 750 and characters 100 wide,
            // seven fit (700) and the eighth starts a new line.
            if (widthOfLine + widthOfChar > _lineWidth)
            {
                newLines.Add(newText.Substring(startOfLine, i-startOfLine));
                startOfLine = i;  widthOfLine = 0.0f;
                if (newText[i] == ' ') {
                    startOfLine++; // skip white space between the lines
                }
            }
            widthOfLine += widthOfChar;
        }
        // The last partial line is added after the loop, so empty text yields a single empty line.
        newLines.Add(newText.Substring(startOfLine, newText.Length - startOfLine));
        return string.Join("\n", newLines);
    }

    protected float GetCharWidth(char c)
    {
        // Each character is measured on its own, in the units that _lineWidth is compared against.
        return _style.CalcSize(new GUIContent(c.ToString())).x;
    }
    
    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Sign post", true), _locFile.Get("SpecialDescription", "A sign post for displaying text", true));
        tip.SetSpecial_Interaction(_locFile.Get("Return_PressQToEdit"  , "Press <<Q>> to edit text", true));
        
    }

    public override void Secondary(Transform T)
    {
        // The editor reads the current text and writes back through SetText, so edits get the same
        // cut; CharacterCount passes the limit to the editor.
        new TextEditorUi(new TextEdit(this, () => this.Data.Text.Us, delegate (string s)
        {
            (this).SetText(s);
        })
        {
             EditorName=_locFile.Get("EditorName_SignPostText", "Sign post text", true),
            CharacterCount=this.maxLength
        }).ActivateGui(GuiActivateType.Focus);

    }

    public override void SetParameters1(Vector4 v)
    {
        // Only the w component is used, as the block's id.
        this.IdSet.Id.Us = (int)v.w;
    }
    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        // Text-block list membership follows initiation and permanent removal on the construct or
        // sub-construct holding the block; sign post store membership below follows availability
        // to the main construct.
        bool initiated = change.InitiatedOrInitiatedInUnrepairedState_OnlyCalledOnce;
        if (initiated)
        {
            GetConstructableOrSubConstructable().iBlocksWithText.BlocksWithText.Add(this);
        }
        else if (change.IsPermanentlyRemovedOrConstructDestroyed)
        {
            GetConstructableOrSubConstructable().iBlocksWithText.BlocksWithText.Remove(this);
        }
        if (change.IsAvailableToConstruct)
        {
            this.MainConstruct.iBlockTypeStorage.SignPostStore.Add(this);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            this.MainConstruct.iBlockTypeStorage.SignPostStore.Remove(this);
        }

    }

}

/// <summary>
/// Prototype data holding the sign text as a VarString with the default "Sign post".
/// </summary>
public class SignData: PrototypeSystem
{
    [LocalVariableScraped(0, "###Decor_SignPost.Attribute_Text", "The text", "The text")]
    public VarString Text { get; set; } = new VarString("Sign post", 500);

    public SignData(uint uniqueId) : base(uniqueId)
    {
    }
}
