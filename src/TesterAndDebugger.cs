/*
 * Developer tools for testing. RunUpdate polls debug hotkeys: F3 forces garbage collection and
 * logs it, and F7 runs the save-transfer test. It is not called by the empty Update, so it only
 * works if something else calls it each frame. The other methods probe terrain height under the
 * camera's aim, test a single ray against a fixed cuboid placed at the player's root transform,
 * and time ten thousand such tests.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Intersections;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Pooling;
using SeltaVel.Effects.Pools.Impacts;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Multiplayer.Saves;
using SeltaVel.Ftd.Terrain;
using UnityEngine;

public class TesterAndDebugger : MonoBehaviour
{
    public void Update()
    {
    }

    public void RunUpdate()
    {
        if (Input.GetKeyDown(KeyCode.F3))
        {
            Aux.CallGc();
            AdvLogger.LogInfo("Called the GC by pressing F3.");
        }

        if (Input.GetKeyDown(KeyCode.F7))
        {
            TransferSaves.Test();
        }
    }

    public void ProbeTerrainHeight()
    {
        // Returns quietly when there is no camera manager.
        if (!(CameraManager.GetSingleton() != null)) 
            return;
        var transform = CameraManager.GetSingleton().foregroundCamera.transform;
        RaycastHit hitInfo;
        // Only hits within 1000 units along the camera's forward ray count.
        if (!Physics.Raycast(transform.position, transform.forward, out hitInfo, 1000f)) 
            return;
        var terrainAtGamePosition = StaticTerrainAltitude.AltitudeForGameWorldPositionInMainFrame(hitInfo.point);
        // Keeps the hit's x and z but takes its height from the terrain altitude lookup, so the
        // effect shows where terrain data puts the ground and not where the collider was hit.
        var pos = new Vector3(hitInfo.point.x, terrainAtGamePosition, hitInfo.point.z);
        Pooler.GetPool<MetalHitPool>().ActivateHere(pos, Quaternion.identity);
        // Draws a vertical line from height zero up to the probed point.
        Debug.DrawRay(new Vector3(pos.x, 0f, pos.z), pos - new Vector3(pos.x, 0f, pos.z));
    }

    public void CheckLineCuboidIntersect()
    {
        var cuboidIntersection = new RayCuboidIntersection();
        var transform = CameraManager.GetSingleton().foregroundCamera.transform;
        var rootTransform = ClientInterface.GetInterface().Get_I_All_Movement().GetRootTransform();
        // The cuboid spans (-0.5,-0.5,-0.5) to (0.5,10,2) in the root's local space, and the ray
        // is tested over 20 units from the camera.
        var hit = cuboidIntersection.CheckIntersection(new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, 10f, 2f), rootTransform.position, rootTransform.rotation, transform.position, transform.forward, 20f, true);
        if (hit)
            AdvLogger.LogEvent("hit");
        else
            AdvLogger.LogEvent("missed");
    }

    public void TimeLineCuboidIntersection()
    {
        var startTime = Time.realtimeSinceStartup;
        var cuboidMinExtents = new Vector3(-0.5f, -0.5f, -0.5f);
        var cuboidMaxExtents = new Vector3(0.5f, 10f, 2f);
        var cuboidPosition = new Vector3(1f, 4f, 6f);
        var cuboidRotation = Quaternion.Euler(0.0f, 50f, 30f);
        var vectorIn = new Vector3(100f, 3f, 1f);
        var direction = new Vector3(0.0f, 0.0f, 1f);
        var cuboidIntersection = new RayCuboidIntersection();
        // Uses fixed inputs so that timings from different runs can be compared.
        for (var index = 0; index < 10000; ++index)
        {
            cuboidIntersection.CheckIntersection(cuboidMinExtents, cuboidMaxExtents, cuboidPosition, cuboidRotation, vectorIn, direction, 20f, true);
        }
        var elapsed = Time.realtimeSinceStartup - startTime;
        // The third value is total milliseconds times 40. Example: 0.005 s elapsed logs 5ms and
        // 200ms per second of play.
        AdvLogger.LogInfo(string.Format("{0}ms for {1} line cuboid intersections. This is {2}ms per second of play if called every fixed update.", (elapsed * 1000f), 10000, elapsed * 1000f * 40f), LogOptions.None);
    }
}
