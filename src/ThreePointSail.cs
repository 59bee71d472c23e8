/*
 * Animates a sail's four bones to bend with a given force and sway over time; the bend's sign
 * follows which side of the sail the world wind comes from.
 */
using UnityEngine;

public class ThreePointSail : Sail {
    public Transform one;

    public Transform two;

    public Transform three;

    public Transform four;

    /// <summary>
    /// FindBones must run before SailForce, which writes to these transforms.
    /// </summary>
    public override void FindBones() {
        one = myTransform.Find("Armature/m1/m2/bat11");
        two = myTransform.Find("Armature/m1/m2/m3/bat21");
        three = myTransform.Find("Armature/m1/m2/m3/m4/bat31");
        four = myTransform.Find("Armature/m1/m2/m3/m4/m5/bat41");
    }

    public override void SailForce(float force) {
        float fullForce = 1f;
        float maxBend = 40f;
        // Force is normalised to 0–1 and mapped to at most 40° of bend; a force of 0.5 gives 20°,
        // so the roll swings about 90° by ±5°.
        float bend = Mathf.Clamp01(force / fullForce) * maxBend;
        if (myTransform.InverseTransformDirection(SeltaVel.Ftd.Planets.World.WorldSpecification.i.Physics.WindDirectionAndMagnitude).x >= 0f) {
            // Each bone's yaw sways ±10° with a one-second phase offset per bone, so the wave
            // moves along the sail; the last bone rolls around 45° instead of 90°.
            one.localRotation = Quaternion.Euler(bend, Mathf.Sin(Time.time + 0f) * 10f, 90f + Mathf.Cos(Time.time) * bend / 4f);
            two.localRotation = Quaternion.Euler(bend * 1f, Mathf.Sin(Time.time + 1f) * 10f, 90f + Mathf.Cos(Time.time + 0.5f) * bend / 4f);
            three.localRotation = Quaternion.Euler(bend * 1f, Mathf.Sin(Time.time + 2f) * 10f, 90f + Mathf.Cos(Time.time + 1f) * bend / 4f);
            four.localRotation = Quaternion.Euler(bend * 1f, Mathf.Sin(Time.time + 3f) * 10f, 45f + Mathf.Cos(Time.time + 1.5f) * bend / 4f);
        } else {
            one.localRotation = Quaternion.Euler(0f - bend, Mathf.Sin(Time.time + 0f) * 10f, 90f + Mathf.Cos(Time.time) * bend / 4f);
            two.localRotation = Quaternion.Euler((0f - bend) * 1f, Mathf.Sin(Time.time + 1f) * 10f, 90f + Mathf.Cos(Time.time + 0.5f) * bend / 4f);
            three.localRotation = Quaternion.Euler((0f - bend) * 1f, Mathf.Sin(Time.time + 2f) * 10f, 90f + Mathf.Cos(Time.time + 1f) * bend / 4f);
            four.localRotation = Quaternion.Euler((0f - bend) * 1f, Mathf.Sin(Time.time + 3f) * 10f, 45f + Mathf.Cos(Time.time + 1.5f) * bend / 4f);
        }
    }
}
