/*
 * Models a door block whose open or closed state lives only in Data.IsClosed. Open, Close and the
 * Secondary toggle just write that flag, and the Immediate handler registered in BlockStart reacts
 * to changes of it. The handler turns the mesh and, when the block sits on a Vehicle, marks each
 * of the block's positions filled or freed in the vehicle's PumpsRestricted. Pathfinding, water
 * tightness and the tooltip read the same flag, combined with IsAlive where it matters.
 */
using SeltaVel.Modding;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;
using UnityEngine;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Maths;
using SeltaVel.Localisation;


namespace SeltaVel.Blocks.DecorativeBlocks
{
    public class StandardDoor : Block, IDoor
    {
        /// <summary>
        /// Loaded once in the static constructor and shared by every door for tooltip text.
        /// </summary>
        public static ILocFile _locFile;
        public DoorData Data { get; set; } = new DoorData(0u);

        static StandardDoor()
        {
            _locFile = Loc.GetFile("Decor_Door");
        }

        public override void BlockStart()
        {
            base.BlockStart();
            // Without this registration, Open and Close would change the flag but the mesh pose
            // and the pump positions would not follow it.
            Data.IsClosed.SetChangeAction(Immediate, true, false);
        }

        public void Open()
        {
            Data.IsClosed.Us = false;
        }

        public void Close()
        {
            Data.IsClosed.Us = true;
        }

        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            tip.SetSpecial_Name(_locFile.Get("SpecialName", "Standard door", true), _locFile.Get("SpecialDescription", "A door that you can open or close", true));
            // The prompt offers the opposite action: an open door asks to close, a closed one asks
            // to open.
            if (!(bool)Data.IsClosed)
            {
                tip.SetSpecial_Interaction(_locFile.Get("Return_PressQToClose", "Press <<Q>> to close", true));
            }
            else
            {
                tip.SetSpecial_Interaction(_locFile.Get("Return_PressQToOpen", "Press <<Q>> to open", true));
            }
        }

        public override void Secondary(Transform T)
        {
            if (Data.IsClosed) Open(); else Close();
        }

        public override bool IsPathfindable()
        {
            // A destroyed door never blocks pathing; a living door blocks it only while closed.
            return !IsAlive || !Data.IsClosed;
        }

        public override bool IsWaterTight()
        {
            // The mirror of IsPathfindable: only a living, closed door seals water, and a dead
            // door never does.
            return IsAlive && Data.IsClosed;
        }

        private void Immediate(bool b, bool bold, Core.Serialisation.Parameters.Prototypes.ChangeFunctionCallType type)
        {
            // Null when the owning constructable is not a Vehicle; then only the mesh pose
            // changes.
            Vehicle vehicle = GetConstructableOrSubConstructable() as Vehicle;
            if (b)
            {
                // The closed pose adds no rotation; the open pose below uses the same (-0.5, -0.5,
                // 0) offset with a -90 degree turn about Y.
                ChunkStuff.SetMeshLocalOffsetAndAdditionalLocalRotation(new Vector3(-0.5f, -0.5f, 0f), QuaternionExtensions.Euler(0f, 0f, 0f), true);
                if (vehicle != null)
                {
                    int positionCount = 1;
                    // GetPosition can raise positionCount through its ref parameter, so the loop runs over
                    // every position it reports.
                    for (int i = 0; i < positionCount; i++)
                    {
                        vehicle.PumpsRestricted.PositionFilled(this, GetPosition(i, ref positionCount));
                    }
                }
            }
            else
            {
                ChunkStuff.SetMeshLocalOffsetAndAdditionalLocalRotation(new Vector3(-0.5f, -0.5f, 0f), QuaternionExtensions.Euler(0f, -90f, 0f), true);
                if (vehicle != null)
                {
                    int positionCount = 1;
                    for (int i = 0; i < positionCount; i++)
                    {
                        // Freeing passes only the position, while filling also passes the door
                        // itself.
                        vehicle.PumpsRestricted.PositionFreed(GetPosition(i, ref positionCount));
                    }
                }
            }
        }
    }
}
