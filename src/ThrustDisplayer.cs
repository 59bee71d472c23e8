/*
 * Draws debug lines for the forces on one construct at a time. Display stores the construct and a
 * predicate. The single instance, created on first use, registers LateUpdate on a fixed-update
 * event. Each tick it draws; when the construct is null or destroyed, or the predicate returns
 * false, it clears both and stays idle until Display is called again. Drawing reads the
 * construct's force list under its lock, then adds the summed force, the torque and the per-axis
 * drag.
 */
using System.Linq;
using SeltaVel.Common.Forces;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Constructs.Modules.All.PartPhysics;
using SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics;
using UnityEngine;

public class ThrustDisplayer
{


    public static ThrustDisplayer Instance
    {
        // Created lazily on first access, which is also when the constructor registers with the
        // event, once.
        get { return _instance ?? (_instance = new ThrustDisplayer()); }
    }

    private MainConstruct C;
    
    private System.Func<MainConstruct, bool> _okayToDisplay;

    private ThrustDisplayer()
    {
        GameEvents.FixedUpdateEventThree.RegWithEvent(LateUpdate);
    }

    /// <summary>
    /// True while a construct is set; LateUpdate clears it when display should stop.
    /// </summary>
    public bool Displaying
    {
        get { return C != null; }
    }

    public void Display(MainConstruct C, System.Func<MainConstruct, bool> OkayToDisplay)
    {
        this.C = C;
        _okayToDisplay = OkayToDisplay;
    }

    public void LateUpdate(ITimeStep dt)
    {
        if (Displaying)
        {
            if (C != null && !C.Destroyed && _okayToDisplay(C))
            {
                DoStuff();
                
            }
            else
            {
                C = null;
                _okayToDisplay = null;
                
            }
        }
    }
    
    private static ThrustDisplayer _instance = null;

    private void DoStuff()
    {
        IVectorLineWrapper vectorLine = VectorLines.i.Current;
        
        // Holding the lock keeps the force list from changing while it is read.
        lock (C.PlatformPhysics.Forces.Lock)
        {
            
            // Only the first LastForceCount entries of LastForces are drawn.
            foreach (var force in C.PlatformPhysics.Forces.LastForces.Take(C.PlatformPhysics.Forces.LastForceCount))
            {
                Color color = Color.grey;

                bool includeMe = false;

                // Each listed force type gets its own colour; a type not listed leaves includeMe
                // false and is not drawn.
                switch (force.Type)
                {
                    case enumForceType.propulsion:
                        color = Color.white;
                        includeMe = true;
                        break;
                    case enumForceType.uninitialisedExternalImpulse:
                        color = Color.black;
                        includeMe = true;
                        break;
                    case enumForceType.constantThruster:
                        color = Color.yellow;
                        includeMe = true;
                        break;
                    case enumForceType.constantLifter:
                        color = Color.blue;
                        includeMe = true;
                        break;
                    case enumForceType.animator:
                        color = Color.magenta;
                        includeMe = true;
                        break;
                    case enumForceType.other:
                        color = Color.red;
                        includeMe = true;
                        break;
                    case enumForceType.gravity:
                        color = Color.gray;
                        includeMe = true;
                        break;
                    case enumForceType.localised:
                        includeMe = true;
                        color = Color.blue;
                        break;
                        
                }
                
                if (includeMe)
                {
                    Vector3 position = GetPosition(force);

                    // Each force is drawn from its global application point as a segment as long
                    // as the force vector.
                    vectorLine.Line(position, position + force.Force, color, 2, true);
                }
                
            }

        }
        


        // Total force in cyan and torque in red, both drawn from GCOM.
        vectorLine.Line(C.PartPhysics.TotalMassInterface.GCOM,
            C.PartPhysics.TotalMassInterface.GCOM + C.PlatformPhysics.Forces.CalculatedForce.Force, Color.cyan, 4, true);
        
        vectorLine.Line(C.PartPhysics.TotalMassInterface.GCOM,
            C.PartPhysics.TotalMassInterface.GCOM + C.PlatformPhysics.Forces.CalculatedForce.Torque, Color.red, 3, true);

        // Drag is drawn only while the global drag is non-zero: one grey segment per local axis,
        // from that axis's application point along its drag component, with both ends converted to
        // global space.
        if (C.PlatformPhysics.Forces.DragForce.GlobalDragForces != Vector3.zero)
        {

            var drags = C.PlatformPhysics.Forces.DragForce;
            
            vectorLine.Line(
                C.SafeLocalToGlobal(drags.LocalPositionOfZDragApplication),
                C.SafeLocalToGlobal(drags.LocalPositionOfZDragApplication +
                new Vector3(0f,0f,drags.LocalDragForces.z)), 
                Color.gray, 4, true);
            
            vectorLine.Line(
                C.SafeLocalToGlobal(drags.LocalPositionOfYDragApplication),
                C.SafeLocalToGlobal(drags.LocalPositionOfYDragApplication +
                new Vector3(0f,drags.LocalDragForces.y,0f)), 
                Color.gray, 4, true);

            vectorLine.Line(
                C.SafeLocalToGlobal(drags.LocalPositionOfXDragApplication),
                C.SafeLocalToGlobal(drags.LocalPositionOfXDragApplication +
                new Vector3(drags.LocalDragForces.x,0f,0f)), 
                Color.gray, 4, true);
            

        }

        
    }

    private Vector3 GetPosition(IVehicleForce force)
    {
        // Converts the force's position to global space using the construct's game object and
        // LCOM.
        return force.GetGlobalPosition(C.GameObject, C.PartPhysics.TotalMassInterface.LCOM);
    }
}
