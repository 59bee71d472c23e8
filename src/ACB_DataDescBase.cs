/*
 * Stores the id, name, description and tooltip of an ACB description. Without a localisation key
 * the given texts are kept; with one, each text is looked up in the ACB loc file, passing the
 * given text along.
 */
using SeltaVel.Localisation;

/// <summary>
/// ACB data description base
/// </summary>
public abstract class ACB_DataDescBase
{
    public const string DESCRIPTION_KEY_POSTFIX = "_Description";
    public const string TOOLTIP_KEY_POSTFIX = "_ToolTip";
    public readonly int DataId = 0;

    public readonly string Name = string.Empty;

    public readonly string Description = string.Empty;

    public readonly string TooltipText = string.Empty;

    protected ACB_DataDescBase(int InitId, string InitName, string InitDescription, string InitTooltip, string LocalizationKey)
    {
        DataId = InitId;
        if (string.IsNullOrEmpty(LocalizationKey))
        {
            Name = InitName;
            Description = InitDescription;
            TooltipText = InitTooltip;
        }
        else
        {
            Name = ControlBlock._locFile.Get(LocalizationKey, InitName);
            // Key suffixes separate the texts: key 'Fire' reads 'Fire', 'Fire_Description' and
            // 'Fire_ToolTip'.
            Description = ControlBlock._locFile.Get(LocalizationKey + DESCRIPTION_KEY_POSTFIX, InitDescription);
            TooltipText = ControlBlock._locFile.Get(LocalizationKey + TOOLTIP_KEY_POSTFIX, InitTooltip);
        }
    }
}
