using UnityEngine;
using SeltaVel.Core.Attributes.Documentation;
using SeltaVel.Core.Debug;
using SeltaVel.Core.FactionObjJson;
using SeltaVel.Core.Id;
using SeltaVel.Core.Localisation;
using SeltaVel.Effects;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Avatar.Control;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui;
using SeltaVel.Ui.Displayer2;
using SeltaVel.Ui.Displayer2.Types;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Layouts.Splicing.SimpleTypes;
using SeltaVel.Ui.Layouts.Templates;
using Newtonsoft.Json;
using SeltaVel.Ui.Advisor;
using SeltaVel.Ui.Advisor.Types;
using SeltaVel.Ftd.Avatar.RemoteControl;
using SeltaVel.Modding;
using SeltaVel.Ftd.Avatar.SeatControlling.Modules;

/// <summary>
/// Base for every connection record. Node starts null and SenderConnectionType starts at zero until
/// a sender fills them in.
/// </summary>
public abstract class ConnectedTypeInfo
{
    public INode Node = null; //node that sent that particular connection type
    public int SenderConnectionType = 0;

    /// <summary>
    /// An ordinary method, not a constructor, since its name differs from the class name; its body
    /// is empty.
    /// </summary>
    public void ConnectedInfoType()
    {

    }
}
