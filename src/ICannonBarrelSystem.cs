/*
 * Contract for a set of cannon barrels. Barrels and decoration meshes are added along with their
 * MeshInfo, and a secondary system can be added and given meshes. ClearBeforeReAdd is called
 * before rebuilding. Fire takes the barrel to use, such as one from GetNextBarrelReady, plus a
 * cooldown time and a propellant volume, and returns a bool. Aim direction, traverse limits, and
 * speed, accuracy and recoil figures are exposed to the owner.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity.MeshMaking;
using UnityEngine;

public interface ICannonBarrelSystem
{
    int GetFirstBarrelColor();
    CannonBarrelSystem GetNextBarrelReady();
    void AddDecorationMesh(MeshInfo meshInfo);
    bool Fire(float cooldownTime, float volumePropellant, CannonBarrelSystem barrel);
    float ShellDiameter { get; set; }
    void AddBarrel(IBarrel barrel, MeshInfo meshInfo);
    int BarrelLength { get; }
    int BarrelCount { get; }
    void Destroyed();
    void AddASecondarySystem();
    void AddToSecondarySystem(MeshInfo meshInfo);
    Transform MultiBarrelMountingTransform { get; }
    Transform SecondarySystemTransform { get; }
    void ClearBeforeReAdd();
    void Updated();
    void LateUpdate(Vector3 worldUp);
    float GetLerpSpeed(ITimeStep dt);
    Vector3 AimDirection { get; set; }
    float GetBarrelAndShellScaleFactor();
    void UpdateBarrelSystemStats();
    /// <summary>
    /// Settable functions from one Quaternion to another, so the owner can supply how the local
    /// rotations of the secondary and multi-barrel systems are derived from an input rotation.
    /// </summary>
    Func<Quaternion, Quaternion> FnGetLocalRotationOfSecondarySystem { get; set; }
    Func<Quaternion, Quaternion> FnGetLocalRotationOfMultiSystem { get; set; }
    float SpeedModifier { get; }
    float AccuracyModifier { get; }
    float RecoilForceFactor { get; }
    float MaxAziNegativeTraverse { get; }
    float MaxAziPositiveTraverse { get; }
    float MaxEleNegativeTraverse { get; }
    float MaxElePositiveTraverse { get; }
    float GetMultiBarrelModifiedDiameter();

    /// <summary>
    /// Sets the number of other particle cannons this cannon has that are in cooldown.
    /// </summary>
    int Coolers { get; set; }
    List<IBarrel> GetBarrelList();
    void CheckBarrelColors();
    void RedrawBarrels();
    float RecoilCapacity();
    float RecoilRefresh();
}
