/*
 * Bundles a block reference with its Vector3i position, Quaternion rotation, alive flag and spawn
 * instructions.
 */
using SeltaVel.Core.Types;
using JetBrains.Annotations;
using UnityEngine;

public class UninitialisedBlock
{
    

    [CanBeNull]
    
    public Block B;
    public Vector3i LP;
    public Quaternion LR;

    public bool SpawnAlive;
    public Assets.Scripts.SpawnInstructions SpawnInstructions;

    public UninitialisedBlock(Block B, Vector3i LP, Quaternion LR, bool alive, Assets.Scripts.SpawnInstructions instructions)
    {
        this.B = B;
        this.LP = LP;
        this.LR = LR;
        SpawnAlive = alive;
        SpawnInstructions = instructions;
    }

    public void CleanUp()
    {
        // Drops the block reference; B is marked CanBeNull, so readers must check it.
        B = null;
    }
}
