/*
 * Holds a three-part version number as public mutable static fields.
 */
using SeltaVel.Core.ChangeControl;
using UnityEngine;

public static class FtdVersion
{
    public static int Major = 3;

    public static int Minor = 2;

    public static int Subordinate = 5;
}
