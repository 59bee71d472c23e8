/*
 * The same ten letter keys as enumStimulusACBValues, but with other, gapped values from 7 to 25.
 */
using System;

[Serializable]
public enum enumStimulusOldACBValues
{
    G = 7,
    H = 8,
    I = 9,
    J = 10,
    K = 11,
    L = 12,
    O = 15,
    T = 20,
    U = 21,
    Y = 25
}
