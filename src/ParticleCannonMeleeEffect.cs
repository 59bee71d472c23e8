/*
 * Draws a melee beam with a main line renderer and a secondary renderer that follows the same
 * points with a jitter. It also holds a core particle system and a light. Awake requires child
 * objects named "SecondaryEffect", "Core" and "Light". UpdateRenderPoints replaces both lines'
 * points on each call, and Clear empties them.
 */
using UnityEngine;

public class ParticleCannonMeleeEffect : MonoBehaviour
{
    public LineRenderer _lineRenderer;

    public LineRenderer _secondaryEffectRenderer;

    public ParticleSystem _fireEffects;

    public Light _light;

    public Color m_BaseColor = new Color(1f, 1f, 1f, 1f);

    private bool terminatesAtTarget = false;

    public void Awake()
    {
        _lineRenderer = GetComponent<LineRenderer>();
        // Both renderers use local space, so every point they receive must be relative to this
        // transform.
        _lineRenderer.useWorldSpace = false;
        _lineRenderer.numCapVertices = 5;

        _secondaryEffectRenderer = transform.Find("SecondaryEffect").GetComponent<LineRenderer>();
        _secondaryEffectRenderer.useWorldSpace = false;
        _secondaryEffectRenderer.numCapVertices = 5;

        // AddKey places keys by time, so adding them out of order is fine. The width is 0.05 at
        // both ends and 1 from 10% to 90% of the line, which tapers the tips.
        var beamWidthCurve = new AnimationCurve();
        var beamWidth = 0.05f;
        beamWidthCurve.AddKey(0f, beamWidth);
        beamWidthCurve.AddKey(1f, beamWidth);
        beamWidthCurve.AddKey(0.1f, 1);
        beamWidthCurve.AddKey(0.9f, 1);

        // The secondary line is 0.05 at the ends and peaks at 1.2 at 5% and 95%. It dips to 0.8
        // between 20% and 80%.
        var buildupCurve = new AnimationCurve();
        buildupCurve.AddKey(0f, beamWidth);
        buildupCurve.AddKey(1, beamWidth);
        buildupCurve.AddKey(0.05f, 1.2f);
        buildupCurve.AddKey(0.95f, 1.2f);
        buildupCurve.AddKey(0.2f, 0.8f);
        buildupCurve.AddKey(0.8f, 0.8f);

        _lineRenderer.widthCurve = beamWidthCurve;
        _secondaryEffectRenderer.widthCurve = buildupCurve;

        // This must follow the lookup of both renderers, because it writes to both of them.
        SetActiveColors(true, m_BaseColor);

        _fireEffects = transform.Find("Core").GetComponent<ParticleSystem>();
        _light = transform.Find("Light").GetComponent<Light>();
    }
    
    /// <summary>
    /// Both lines are cut to indexOfTermination points, and the last kept point is moved to the
    /// target. With 10, indices 0 to 9 remain and index 9 becomes the target. The value must be at
    /// least 1.
    /// </summary>
    protected virtual void TerminateAtPoint(Vector3 gameWorldPosition, int indexOfTermination)
    {
        _lineRenderer.positionCount = indexOfTermination;
        _secondaryEffectRenderer.positionCount = indexOfTermination;

        // The world position is converted to local space to match useWorldSpace being false.
        _lineRenderer.SetPosition(indexOfTermination - 1, transform.InverseTransformPoint(gameWorldPosition));
        _secondaryEffectRenderer.SetPosition(indexOfTermination - 1, transform.InverseTransformPoint(gameWorldPosition));
        terminatesAtTarget = true;

        _lineRenderer.startWidth = 1f;
        _lineRenderer.endWidth = 1f;
    }

  
    // Update is called once per frame
    public void Update()
    {
        
    }

    public void UpdateRenderPoints(Vector3[] curvePoints)
    {
        _lineRenderer.positionCount = curvePoints.Length;
        _lineRenderer.SetPositions(curvePoints);

        Vector3[] Wiggly = new Vector3[curvePoints.Length];

        for (int i = 0; i < curvePoints.Length; i++)
        {
            Wiggly[i] = curvePoints[i];

            // Indices 0 to 2 and the last point are not offset, so the secondary line stays
            // attached at both ends. With 10 points, indices 3 to 8 move by up to 0.4 on each
            // axis, oscillating faster at higher indices and as time passes.
            if(i > 2 && i< curvePoints.Length - 1)
            {
                Wiggly[i].x += .4f * Mathf.Sin(i* Time.time*.05f);
                Wiggly[i].z += .4f * Mathf.Sin(i * Time.time * .02f);
                Wiggly[i].y += .4f * Mathf.Cos(i * Time.time * .01f);
            }
           
        }

        _secondaryEffectRenderer.positionCount = Wiggly.Length;
        _secondaryEffectRenderer.SetPositions(Wiggly);
    }

    public void Clear()
    {
        // Each renderer that is not set is skipped.
        if (_lineRenderer != null)
        {
            _lineRenderer.positionCount = 0;
        }

        if (_secondaryEffectRenderer != null)
        {
            _secondaryEffectRenderer.positionCount = 0;
        }
    }

    public void SetActiveColors(bool nowActive, Color activeColor)
    {
        // Alpha is forced to 1, so a color with zero alpha still draws. An inactive beam is drawn
        // green at 0.2 width, with the secondary line hidden.
        activeColor.a = 1f;
        Color color = nowActive ? activeColor : Color.green;
        _lineRenderer.startColor = color;
        _lineRenderer.endColor = color;
        _secondaryEffectRenderer.startColor = color;
        _secondaryEffectRenderer.endColor = color;
        float beamWidth = nowActive ? 1f : 0.2f;
        _lineRenderer.widthMultiplier = beamWidth;
        _secondaryEffectRenderer.widthMultiplier = beamWidth;
        _secondaryEffectRenderer.enabled = nowActive;
    }
}
