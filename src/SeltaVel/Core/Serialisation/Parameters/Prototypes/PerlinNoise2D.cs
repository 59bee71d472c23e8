/*
 * Fills a seeded freq-by-freq table with random doubles in [0,1) and samples it by cosine-blending
 * four table cells. Indices wrap modulo Frequency, so the pattern tiles.
 */
using System;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public class PerlinNoise2D
    {

        readonly double[,] _noiseValues;
        public float Amplitude { get; }
        public int Frequency { get; }

        public PerlinNoise2D(int freq, float amp, int seed)
        {
            // Keeps the table between 1x1 and 512x512. A frequency of 0 would make every later modulo divide by
            // zero.
            freq = Mathf.Clamp(freq, 1, 512);

            // The same seed always gives the same table.
            System.Random rand = new System.Random(seed);
            _noiseValues = new double[freq, freq];

            Amplitude = amp;
            Frequency = freq;

            int x = 0;
            int y = 0;

            for (x = 0; x < freq; x++)
            {
                for (y = 0; y < freq; y++)
                {
                    _noiseValues[x, y] = rand.NextDouble();
                }
            }
        }


        /// <summary>
        /// The caller gives the corner indices and the fractions Px and Py in [0,1]. p blends along
        /// x on row _ya and q blends along x on row _yb, then the two are blended along y. Indices
        /// must not be negative, because C# % keeps the sign of its left operand.
        /// </summary>
        public double getInterpolatedPoint(int _xa, int _xb, int _ya, int _yb, double Px, double Py)
        {
            double p = interpolate(_noiseValues[_xa % Frequency, _ya % Frequency], _noiseValues[_xb % Frequency, _ya % Frequency], Px);
            double q = interpolate(_noiseValues[_xa % Frequency, _yb % Frequency], _noiseValues[_xb % Frequency, _yb % Frequency], Px);
            return interpolate(p, q, Py);
        }

        /// <summary>
        /// Cosine easing uses f = (1 - cos(πPx)) / 2. Px of 0 returns Pa and Px of 1 returns Pb.
        /// With Pa = 0.2, Pb = 0.6 and Px = 0.5, f is 0.5 and the result is 0.4. Px = 0.25 gives f
        /// ≈ 0.146.
        /// </summary>
        public double interpolate(double Pa, double Pb, double Px) //  _a   (x)---P---(_b)
        {
            var ft = Px * Mathf.PI;
            var f = (1 - Mathf.Cos((float)ft)) * 0.5f;
            return Pa * (1 - f) + Pb * f;
        }

    }
}
