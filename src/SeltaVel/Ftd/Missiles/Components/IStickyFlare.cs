/*
 * A flare that is set up with a faction, lifetime and intensity, and that can either move freely
 * from a starting velocity or latch onto a block.
 */
using SeltaVel.Core.Id;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
    public interface IStickyFlare
    {
        void Setup(ObjectId factionId, float lifeTime, float intensity);

        void EnableFreeMovement(Vector3 startingVelocity);

        void LatchToThis(Block B, Vector3 gameWorldAttachPosition);

        Transform transform { get; }

        bool Exists { get; }
    }
}
