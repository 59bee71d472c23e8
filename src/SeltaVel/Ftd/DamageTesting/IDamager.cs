/*
 * Declares the axes, the idle and running states, a step that modifies a construct, and a timed
 * spawner used by damage testing.
 */
using UnityEngine;

namespace SeltaVel.Ftd.DamageTesting
{
    public enum Axis
    {
        Right,
        Up,
        Forward
    }

    public enum TestState
    {
        Idle,
        Running
    }

    public interface IUutModifier
    {
        AllConstruct Run(AllConstruct c);
    }

    public interface IDamager
    {
        float TriggerTime { get; set; }

        void Spawn();
    }
}
