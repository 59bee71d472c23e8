/*
 * Runs a teleport pad. While the pad is available to its construct, it is registered in a global
 * pad list and in the construct's avatar teleporter store. GetTeleporters fills TPs with the other
 * living pads on the player's team. The wrench-opened UI then uses the name array and index lookup
 * over TPs, and Teleport asks the client's movement interface to move the player to the chosen
 * pad.
 */
using System.Collections.Generic;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Avatar;
using UnityEngine;

using SeltaVel.Blocks;
using SeltaVel.Core.Attributes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;

public class TeleportPad : Block
{
    public new static ILocFile _locFile;
    public TeleportPad TPtempselected;
    public List<TeleportPad> TPs;

    public TeleportPad()
    {
        this.TPs = new List<TeleportPad>();
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        string s = TeleportPad._locFile.Format("SpecialName", "Teleport pad {0}", new object[] { this.IdSet.ParseName(false) });
        tip.SetSpecial_Name(s, TeleportPad._locFile.Get("SpecialDescription", "Allows teleportation between teleport pads", true));
        tip.SetSpecial_Interaction(TeleportPad._locFile.Get("Return_PressQToInteract", "Press <<Q>> to interact with the teleport pad", true));
    }

    public override void Secondary(UnityEngine.Transform T)
    {
        new TeleportPadUi(this).ActivateGui(GuiActivateType.ThroughWrench);
    }

    public void Teleport(TeleportPad TP)
    {
        I_All_cInterface clientInterface = ClientInterface.GetInterface();
        // Without a client interface the request is dropped.
        if (clientInterface != null)
        {
            clientInterface.Get_I_world_cMovement().RequestTeleport(TP);
        }
    }

    public void GetTeleporters()
    {
        // Clearing first keeps repeated calls from duplicating entries.
        TPs.Clear();
        int index = 0;
        int count = Objects.Instance.TeleportPads.Count;

        TeleportPad pad;

        for (; index < count; ++index)
        {
            pad = Objects.Instance.TeleportPads.Objects[index];
            // Skips this pad, dead pads and pads whose team differs from the player's.
            if ((Block)pad != (Block)this && pad.IsAlive && pad.GetTeam() == GAME_STATE.MyTeam)
                this.TPs.Add(pad);
        }
    }

    public int TeleporterToIndex(TeleportPad TP)
    {
        int count = this.TPs.Count;

        for (int index = 0; index < count; ++index)
        {
            if ((Block)TP == (Block)this.TPs[index])
                return index;
        }

        // Returns -1 when the pad is not in TPs, for example when it was not gathered by the last
        // GetTeleporters call.
        return -1;
    }

    public string[] TeleporterListToNameArray()
    {
        string[] names = new string[TPs.Count];
        float distance = 0.0f;

        for (int i = 0; i < TPs.Count; ++i)
        {
            TeleportPad tp = TPs[i];

            // Pads can die after GetTeleporters runs, and those show the destroyed text. names
            // keeps the same length and order as TPs, so indexes from TeleporterToIndex line up.
            if (tp != null && tp.IsAlive)
            {
                distance = Vector3.Distance(tp.GameWorldPosition, this.GameWorldPosition);
                // Each entry shows the pad name, its force's name and the distance from this pad,
                // rounded with Rounding.R0.
                names[i] = TeleportPad._locFile.Format("String_Getforce", "{0} on {1} ({2}m)", new object[] { tp.IdSet.ParseName(false), tp.MainConstruct.GetForce().Name, Rounding.R0((float)distance).ToString() });
            }
            else
                names[i] = TeleportPad._locFile.Get("String_Destroyed", "Destroyed!", true);
        }

        return names;
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if (change.IsAvailableToConstruct)
        {
            Objects.Instance.TeleportPads.Add(this);
            this.MainConstruct.iBlockTypeStorage.AvatarTeleporterStore.Add(this);
        }
        else
        {
            // A change that neither makes the pad available nor loses it leaves both registrations
            // as they are.
            if (!change.IsLostToConstructOrConstructLost)
                return;
            Objects.Instance.TeleportPads.Remove(this);
            this.MainConstruct.iBlockTypeStorage.AvatarTeleporterStore.Remove(this);
        }
    }

    static TeleportPad()
    {
        TeleportPad._locFile = Loc.GetFile("Misc_TeleportPad");
    }
}
