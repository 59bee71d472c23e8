/*
 * Stimulus keys with explicit values from 1 to 14, numbered apart from declaration order.
 */
using System;

[Serializable]
public enum enumStimulusACBValues
{
   G = 2,
   H = 4,
   I = 7,
   J = 6,
   K = 8,
   L = 10,
   O = 9,
   T = 1,
   U = 5,
   Y = 3,
   Up = 11,
   Down = 12,
   Left = 13,
   Right = 14
}
