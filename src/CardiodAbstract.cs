/*
 * Samples a distance for directions around a construct's local centre of mass, with the distance
 * itself computed by a subclass, and turns each sample into a world point. OnGui labels fourteen
 * fixed directions with their rounded distance in metres wherever they land on screen. DrawCardiod
 * joins samples taken every AngularStep degrees into three rings: azimuth sweep at zero elevation,
 * elevation sweep at azimuth 0, and elevation sweep at azimuth 90. C must be set by the subclass
 * before either is called.
 */
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;
using UnityEngine;
using SeltaVel.ScriptableObjects;
using SeltaVel.Core;
using SeltaVel.Core.Drawing;

public abstract class CardiodAbstract : ICardiodView
{
    protected MainConstruct C;
    public int AngularStep = 10;
    protected Color Color = Color.red;

    public void OnGui(SO_HUD _s)
    {
        _GuiSample(_s, 0f, 0f);
        _GuiSample(_s, 90f, 0f);
        _GuiSample(_s, 180f, 0f);
        _GuiSample(_s, 270f, 0f);
        _GuiSample(_s, 0f, 90f);
        _GuiSample(_s, 0f, -90f);
        _GuiSample(_s, 0f, 45f);
        _GuiSample(_s, 90f, 45f);
        _GuiSample(_s, 180f, 45f);
        _GuiSample(_s, 270f, 45f);
        _GuiSample(_s, 0f, -45f);
        _GuiSample(_s, 90f, -45f);
        _GuiSample(_s, 180f, -45f);
        _GuiSample(_s, 270f, -45f);
    }

    private void _GuiSample(SO_HUD _s, float az, float el)
    {
        Vector3 samplePosition = default(Vector3);
        // Rounding applies only to the label text; the sample position itself is not rounded.
        float roundedDistance = Mathf.Round(GetForLocalDirectionAndReturnGlobalPosition(az, el, out samplePosition));
        bool onScreen;
        Vector2 xY = SeltaVel.Core.Constants.Get.CamData.CameraTransformer.GameToScreen(samplePosition, out onScreen, true);
        if (onScreen)
        {
            GUI.Label(new Rect(xY.x, xY.y, 100f, 30f), roundedDistance.ToString() + "m", _s.rotationCommands);
        }
    }

    private float GetForLocalDirectionAndReturnGlobalPosition(float azimuth, float elevation, out Vector3 globalPosition)
    {
        Vector3 LCOM = C.PartPhysicsRestricted.TotalMassInterface.LCOM;
        // The rotated forward vector is negated, so azimuth 0 and elevation 0 give local minus
        // forward; the subclass receives this vector in local and in global form.
        Vector3 v = -(Quaternion.Euler(elevation, azimuth, 0f) * Vector3.forward);
        float distance = ActuallyPerformCalculation(v, C.SafeLocalDirectionToGlobalDirection(v));
        // Negating v again puts the point on the rotated forward side: azimuth 0, elevation 0 and
        // distance 50 place it 50 units along local forward from LCOM.
        Vector3 localPosition = LCOM + -v * distance;
        globalPosition = C.AllBasicsRestricted.LocalToGlobal(localPosition);
        return distance;
    }

    protected abstract Vector3 LimitGlobalPosition(Vector3 GP);

    protected abstract float ActuallyPerformCalculation(Vector3 localDirection, Vector3 globalDirection);

    public virtual void DrawCardiod()
    {
        Vector3 previousPosition = Vector3.zero;
        // The bound 360 + AngularStep repeats the starting direction so the ring closes; with step
        // 10 this gives 37 samples, 0 through 360.
        for (int i = 0; i < 360 + AngularStep; i += AngularStep)
        {
            Vector3 samplePosition = default(Vector3);
            GetForLocalDirectionAndReturnGlobalPosition(i, 0f, out samplePosition);
            // A zero previous position marks the first sample of a ring, so no segment is drawn
            // until a second point exists.
            if (previousPosition != Vector3.zero)
            {
                VectorLines.i.Current.Line(previousPosition, samplePosition, Color, 3f);
            }
            previousPosition = samplePosition;
        }
        previousPosition = Vector3.zero;
        for (int j = 0; j < 360 + AngularStep; j += AngularStep)
        {
            Vector3 samplePosition = default(Vector3);
            GetForLocalDirectionAndReturnGlobalPosition(0f, j, out samplePosition);
            if (previousPosition != Vector3.zero)
            {
                VectorLines.i.Current.Line(previousPosition, samplePosition, Color, 2f);
            }
            previousPosition = samplePosition;
        }
        previousPosition = Vector3.zero;
        for (int k = 0; k < 360 + AngularStep; k += AngularStep)
        {
            Vector3 samplePosition = default(Vector3);
            GetForLocalDirectionAndReturnGlobalPosition(90f, k, out samplePosition);
            if (previousPosition != Vector3.zero)
            {
                VectorLines.i.Current.Line(previousPosition, samplePosition, Color, 2f);
            }
            previousPosition = samplePosition;
        }
    }
}
