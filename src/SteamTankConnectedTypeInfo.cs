/*
 * Empty ConnectedTypeInfo subclass; an instance holds just the inherited Node and
 * SenderConnectionType, and its class is its only distinguishing feature.
 */
using UnityEngine;
using SeltaVel.Core.Id;
using SeltaVel.Effects;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Avatar.Control;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Layouts.DropDowns;
using Newtonsoft.Json;
using SeltaVel.Modding;

using SeltaVel.Ftd.Steam;

public class SteamTankConnectedTypeInfo : ConnectedTypeInfo
{
    
}
