/*
 * Base feeler that a node sends through its network. It records the node, the line it travels on
 * and the block passing it on. Building one calls the node's AboutToStartLinkage and then issues a
 * new ID.
 */
using SeltaVel.Core.Types;
using System.Threading;
using UnityEngine;

public abstract class GenericFeeler<TNode> : ConnectionTypes where TNode : INode
{
    public Vector3i ArrayPoint { get; set; }

    protected static int GetNextId()
    {
        // The counter is static for each TNode, so each node type numbers its feelers separately,
        // starting from 1.
        GenericFeeler<TNode>.IdCounter = Interlocked.Increment(ref GenericFeeler<TNode>.IdCounter);
        return GenericFeeler<TNode>.IdCounter;
    }

    public int ID { get;}

    public Quaternion GoverningBlockLocalRotation = Quaternion.identity;

    public Vector3i ArrayDirection;

    public Vector3i LocalInDirection;

    public TNode Node;

    protected GenericFeeler(TNode sender)
    {
        this.Node = sender;
        this.Node.AboutToStartLinkage();
        this.ID = GenericFeeler<TNode>.GetNextId();
    }

    public bool IsNewerThan(double idToCompare)
    {
        // A gap above 4e9 counts as counter wraparound: with idToCompare 2147483647 and ID
        // -2147483648 the gap is about 4.29e9, so this ID counts as newer.
        return (double)this.ID > idToCompare || idToCompare - (double)this.ID > 4000000000.0;
    }

    public Block propagatingBlock;

    private static int IdCounter = 0;
}
