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

using SeltaVel.Ftd.Steam;

/// <summary>
/// Adds nothing to ConnectedTypeInfo; any boiler connection is described only by the inherited Node
/// and SenderConnectionType fields and its runtime type.
/// </summary>
public class SteamBoilerConnectedTypeInfo : ConnectedTypeInfo
{
  
}
