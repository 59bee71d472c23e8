/*
 * Collects up to 50 lines of HUD interaction text, plus an optional title and description, with a
 * timestamp taken at construction. Lines are added through the constructors or the chainable
 * AddExtraLine methods. GetString expands short colour markers into Unity rich text. Display draws
 * the title, the description and each non-empty line as centred GUILayout labels inside the HUD's
 * interaction rectangle.
 */
using SeltaVel.Blocks.StatesAndTriggers;

public class InteractionReturn {
    public string SpecialInteractionField { get; set; } = "";

    /// <summary>
    /// Only the constructors set the timestamp, so this is true for just 0.1 seconds after the
    /// object is created.
    /// </summary>
    public bool InformationIsCurrent => UnityEngine.Time.time - _timeStamp < 0.1f;

    public string SpecialNameField { get; set; }

    public string SpecialBasicDescriptionField { get; set; }

    public bool InfoOnly { get; set; }

    private int _count;

    private float _timeStamp = UnityEngine.Time.time;

    private Block m_AssociatedBlock;
    /// <summary>
    /// The capacity is fixed at 50. Lines added beyond that are silently dropped.
    /// </summary>
    public string[] _strings = new string[50];

    public enumInteractionReturnSource source = enumInteractionReturnSource.none;

    public InteractionReturn() {
        _count = 0;
        _timeStamp = UnityEngine.Time.time;
        SpecialNameField = "";
        SpecialBasicDescriptionField = "";
    }

    public InteractionReturn(params string[] newStrings) {
        // Passing more than 50 strings returns at once, with no lines stored. Null entries are
        // stored as empty strings.
        if(newStrings.Length > 50) return;
        for(int i = 0; i < newStrings.Length; i++) {
            _strings[i] = newStrings[i] ?? "";
        }
        _count = newStrings.Length;
        _timeStamp = UnityEngine.Time.time;
        SpecialNameField = "";
        SpecialBasicDescriptionField = "";
    }

    public InteractionReturn(string singleString) {
        // Unlike the other constructors, this one stores a null as it is. GetString then reads it
        // back as an empty string.
        _strings[0] = singleString;
        _count = 1;
        _timeStamp = UnityEngine.Time.time;
        SpecialNameField = "";
        SpecialBasicDescriptionField = "";
    }

    public void SetAssociatedBlock(Block B) {
		m_AssociatedBlock = B;
    }

    public int Count() {
        return _count;
    }

    public string GetString(int ii) {
        //THIS ONLY APPLIES TO HUD!
        string theString = _strings[ii] ?? "";
        // Each marker pair becomes a colour and style tag pair. For example, "<!Warning!>" becomes
        // "<color=red><b>Warning</b></color>", and "<&note&>" becomes "<color=grey>note</color>".
        theString = theString.Replace("<!", "<color=red><b>");
        theString = theString.Replace("!>", "</b></color>");
        theString = theString.Replace("<<", "<color=cyan><i>");
        theString = theString.Replace(">>", "</i></color>");
        theString = theString.Replace("<*", "<color=lime><b>");
        theString = theString.Replace("*>", "</b></color>");
        theString = theString.Replace("<&", "<color=grey>");
        theString = theString.Replace("&>", "</color>");
        return theString;
    }

    public InteractionReturn AddExtraLine(string newString) {
        // When the list is full the line is ignored, but this still returns the same instance so
        // chained calls keep working.
        if(_count >= 50) return this;
        _strings[_count++] = newString ?? "";
        return this;
    }

    public InteractionReturn AddExtraLineAtTop(string newString) {
        if(_count >= 50) return this;
        // Entries are copied from the last one backwards so that none is overwritten before it
        // moves. For example, [A, B] becomes [A, A, B], then slot 0 takes the new line.
        for(int i = _count - 1; i >= 0; i--) {
            _strings[i + 1] = _strings[i];
        }
        _strings[0] = newString ?? "";
        _count++;
        return this;
    }

    public void Display() {
        int entryCount = Count();
        // The area's top is fixed at 60 pixels. In the tutorial only its horizontal position
        // changes.
        int offset = 60;
        var hud = SeltaVel.FromTheDepths.Game.LazyLoader.HUD.Get();
        UnityEngine.Rect R_interaction = hud.R_interaction;
        R_interaction.y = offset;
        if(GAME_STATE.GetGameType() == enumGameType.tutorial) {
            R_interaction.x = hud.InteractionDuringTutorial;
        }
        UnityEngine.GUILayout.BeginArea(R_interaction);
        string idText = string.Empty;
        // An id suffix is added only when the block's item uses custom names. Spinners, turrets
        // and telescopic pistons show their subconstruct index, and other blocks show their IdSet
        // id. For example, a block named "Main" with id 3 gives " 'Main' Id: 3".
        if(m_AssociatedBlock != null && m_AssociatedBlock.item.ExtraSettings.UseCustomName) {
            idText = string.IsNullOrEmpty(m_AssociatedBlock.IdSet.Name) ? " Id: " : " '" + m_AssociatedBlock.IdSet.Name + "' Id: ";
            System.Type aType = m_AssociatedBlock.GetType();
            if(typeof(Spinners).IsAssignableFrom(aType) || typeof(Turrets).IsAssignableFrom(aType) || typeof(TelescopicPiston).IsAssignableFrom(aType)) {
                idText += m_AssociatedBlock.SubConstruct.PersistentSubConstructIndex.ToString();
            } else if(typeof(AdvAmmoController).IsAssignableFrom(aType)) {
                idText += ((AdvAmmoController)m_AssociatedBlock).IdSet.Id.ToString();
            } else {
                idText += m_AssociatedBlock.IdSet.Id.ToString();
            }
            // A single space makes the title row non-empty, so the id is shown even when no
            // special name was set.
            if(string.IsNullOrEmpty(SpecialNameField)) SpecialNameField = " ";
        }
        // Each row places flexible space on both sides, which centres its label within the area.
        if(SpecialNameField != "") {
            UnityEngine.GUILayout.BeginHorizontal();
            UnityEngine.GUILayout.FlexibleSpace();
            UnityEngine.GUILayout.Label($"<color=cyan><b>{(SpecialNameField + (string.IsNullOrEmpty(idText) ? "" : idText))}</b></color>", hud.interactionStyle);
            UnityEngine.GUILayout.FlexibleSpace();
            UnityEngine.GUILayout.EndHorizontal();
        }
        if(SpecialBasicDescriptionField != "") {
            UnityEngine.GUILayout.BeginHorizontal();
            UnityEngine.GUILayout.FlexibleSpace();
            UnityEngine.GUILayout.Label($"<size=14><i>{SpecialBasicDescriptionField}</i></size>", hud.interactionStyle);
            UnityEngine.GUILayout.FlexibleSpace();
            UnityEngine.GUILayout.EndHorizontal();
        }
        for(int i = 0; i < entryCount; i++) {
            // Lines that are empty after expansion are skipped, so they leave no blank rows.
            if(!string.IsNullOrEmpty(GetString(i))) {
                UnityEngine.GUILayout.BeginHorizontal();
                UnityEngine.GUILayout.FlexibleSpace();
                UnityEngine.GUILayout.Label(GetString(i), hud.interactionStyle);
                UnityEngine.GUILayout.FlexibleSpace();
                UnityEngine.GUILayout.EndHorizontal();
            }
        }
        UnityEngine.GUILayout.EndArea();
    }
}
