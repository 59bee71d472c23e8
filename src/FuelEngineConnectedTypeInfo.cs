/*
 * Connection record subclass with no members of its own, so an instance carries only the inherited
 * node and connection type.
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

public class FuelEngineConnectedTypeInfo : ConnectedTypeInfo
{

}
