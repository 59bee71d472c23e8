/*
 * Shield modes; none is 0, multipurpose is 2 and laserScatter is 3, leaving 1 unnamed.
 */
using System;

[Serializable]
public enum enumShieldType { none, multipurpose = 2, laserScatter }
