/*
 * Connection record that adds an AIFailsafe reference to the inherited node and connection type;
 * the failsafe stays null until something assigns it.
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


public class AiConnectedTypeInfo : ConnectedTypeInfo
{
    public AIFailsafe failsafe = null;
}
