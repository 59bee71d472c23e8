/*
 * Abstract base for connection records: it holds the node that sent the connection and an integer
 * connection type, which start as null and zero.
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

public abstract class ConnectedTypeInfo
{
    public INode Node = null; //node that sent that particular connection type
    public int SenderConnectionType = 0;

    /// <summary>
    /// Has a void return type, so this is an ordinary method rather than a constructor; its body is
    /// empty and calling it changes nothing.
    /// </summary>
    public void ConnectedInfoType()
    {

    }
}
