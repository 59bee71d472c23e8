/*
 * Base class for blocks that join a missile controller's network. Its tooltip title names the
 * block and shows whether it is linked and, if it is, the id of the governing controller.
 */
using UnityEngine;
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

/// <summary>
/// Base class for blocks that connect to a missile controller.
/// </summary>
public abstract class MissileBlockComponent : BlockComponent<MissileNode, MissileFeeler, MissileConnectedTypeInfo>
{
    public static ILocFile _locFile;
    //!=============================================================================================
    //! Methods
    //!=============================================================================================

    protected override void AppendToolTip(ProTip tip)
    {
        // A linked block appends its controller's id to its own name, so blocks on different
        // controllers can be told apart.
        if (!LinkedUp)
        {
            tip.Add(Position.Name, new ProTipSegment_TitleSubTitle(Name, _locFile.Get("Tip_NotConnected","<color=red>Not connected</color> to Missile controller")));
        }
        else
            tip.Add(Position.Name, new ProTipSegment_TitleSubTitle(Name + Node.GoverningBlock.GetIdForName(false), _locFile.Get("Tip_Connected", "Connected to Missile controller")));
    }

    static MissileBlockComponent()
    {
        _locFile = Loc.GetFile("Missile_Block_Component");
    }
}
