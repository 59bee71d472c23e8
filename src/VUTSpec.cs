/*
 * Plain data for one vehicle under test: its blueprint and file, its spawn altitude choice, and
 * the formation offsets that VUTManager writes and VUT reads when spawning.
 */
using Assets.Scripts.Persistence;
using UnityEngine;

public class VUTSpec
{
    public BlueprintFile File
    {
        get;
        set;
    }

    public Blueprint Blueprint
    {
        get;
        set;
    }

    public enumTestSpawnAltitde SpawnAltitude
    {
        get;
        set;
    }

    public Vector3 PositionOffset
    {
        get;
        set;
    }

    public Quaternion RotationOffset
    {
        get;
        set;
    }
}
