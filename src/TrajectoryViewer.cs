/*
 * Draws a predicted ballistic arc with a LineRenderer. Start creates the line object from a
 * prefab, parents it to this object and hides it. UpdateStatus shows the line, moves it to the
 * launch point and adds platform velocity to the launch velocity. UpdatePredictionLine then
 * samples vertexCount points under constant gravity. Update shows or hides the renderer with the
 * global GUI display flag.
 */
using SeltaVel.Ui.Displayer;
using UnityEngine;

public class TrajectoryViewer : MonoBehaviour
{
    public Transform myTransform;
    public LineRenderer predictionLine;
    public Transform spawnTarget;
    public int vertexCount = 50;

    public void Start()
    {
        spawnTarget = Instantiate(StaticInstantiables.trajectoryViewer.Get(), Vector3.zero, Quaternion.identity).transform;
        predictionLine = (LineRenderer)spawnTarget.GetComponent(typeof(LineRenderer));
        // Points are written in world coordinates, so the line does not follow the parent's
        // transform.
        predictionLine.useWorldSpace = true;
        spawnTarget.parent = transform;
        HideLine();
    }

    public void Update()
    {
        if (GuiDisplayBase.displayGUIs)
        {
            predictionLine.enabled = true;
        }
        else
        {
            predictionLine.enabled = false;
        }
    }

    public void HideLine()
    {
        if (spawnTarget && spawnTarget.gameObject.activeSelf)
        {
            spawnTarget.gameObject.SetActive(false);
        }
    }

    public void UpdateStatus(Vector3 direction, Vector3 position, float velocity, Vector3 platformVelocity)
    {
        if (!spawnTarget) return;
        if (!spawnTarget.gameObject.activeSelf)
        {
            spawnTarget.gameObject.SetActive(true);
        }
        spawnTarget.position = position;
        // Speed along the aim direction plus the platform's own velocity.
        var startingVelocity = direction * velocity + platformVelocity;
        UpdatePredictionLine(startingVelocity);
    }

    public void UpdatePredictionLine(Vector3 startingVelocity)
    {
        predictionLine.positionCount = vertexCount;
        var startingPosition = spawnTarget.position;
        // Gravity is read once at the launch height and used for the whole arc.
        var gravityForAltitude = StaticPhysics.GetGravityForAltitude(startingPosition.y);
        var point = new Vector3();
        for (var steps = 0; steps < vertexCount; ++steps)
        {
            // Integer division spreads 300 physics steps over the vertices. Example: 50 vertices,
            // vertex 10 gives 10*300/50 = 60 steps; the last vertex gives 294.
            point = GetTrajectoryPoint(startingPosition, startingVelocity, steps * 300 / vertexCount, gravityForAltitude);
            predictionLine.SetPosition(steps, point);
        }
    }

    public Vector3 GetTrajectoryPoint(Vector3 startingPosition, Vector3 initialVelocity, float steps, Vector3 gravity)
    {
        var fixedDeltaTime = Time.fixedDeltaTime;
        var time = steps * fixedDeltaTime;
        var displacement = initialVelocity * time;
        // Uses the closed form p + v t + g t²/2. Example: 60 steps with a fixed step of 0.02 s
        // gives t = 1.2 s.
        var newGravity = gravity * time * time / 2.0f;
        return startingPosition + displacement + newGravity;
    }
}
