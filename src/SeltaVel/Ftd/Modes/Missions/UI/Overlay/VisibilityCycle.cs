/*
 * Computes a pulsing white colour whose alpha stays zero for most of a sine cycle.
 */
namespace SeltaVel.Ftd.Modes.Missions.UI.Overlay
{
    using UnityEngine;

    public class VisibilityCycle
    {
        public void Calculate(float someMeasureOfTime)
        {
            float X = 4.0f;
            float Y = 10.0f;

            this.Alpha = Mathf.Sin(someMeasureOfTime / X);
            // With X of 4 and Y of 10, alpha is max(0, (sin(t/4) − 0.9) × 10): a sine of 0.95
            // gives 0.5, 1 gives 1, and 0.9 or less gives 0.
            this.Alpha = (-(Y - 1.0f) / Y + this.Alpha) * Y;
            this.Alpha = Mathf.Max(this.Alpha, 0.0f);
            this.Color = new Color(1.0f, 1.0f, 1.0f, this.Alpha);
            this.LowAlphaColor = new Color(1.0f, 1.0f, 1.0f, this.Alpha * 0.5f);
        }

        public Color Color = Color.white;

        public float Alpha = 1.0f;

        public Color LowAlphaColor = Color.white;
    }
}
