/*
 * Keeps a growable collection of Block references that callers edit by index or value, prune of
 * entries that test false, sample at random under a predicate, and copy out.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;

public class BlockList
{


    public List<Block> Blocks { get; private set; }

    public int Count => Blocks.Count;

    public BlockList Clear()
    {
        Blocks.Clear();
        Blocks.TrimExcess();
        Blocks = null;
        return null;
    }


    public BlockList()
    {
        Blocks = new List<Block>();
    }

    public void Remove(Block B)
    {
        Blocks.Remove(B);
    }

    public void Add(Block B)
    {
        Blocks.Add(B);
    }

    public void Resize(int capacity)
    {
        // Capacity only grows; a smaller request leaves it unchanged.
        if (Blocks.Capacity< capacity)
        {
            Blocks.Capacity = capacity;
        }
    }

    /* Removes any null bloack*/
    public void Check()
    {
        for(int i = Blocks.Count, j = 0; j < i; j++)
        {
            if (!Blocks[j])
            {
                // Removal shifts the next block into index j, so j steps back to re-test it and i
                // shrinks with the count; for a, null, null, b both nulls go at index 1.
                Blocks.RemoveAt(j);
                j--;
                i--;
            }
        }
    }

    // Gets a block, at random
    public Block GetRandomBlock(Func<Block, bool> fnSelection)
    {
        if (Blocks.Count == 0)
        {
            return null;
        }
        Block block = null;
        // Draws at most 10 random indexes, repeats possible; if none passes fnSelection, the last
        // drawn block is returned anyway.
        for (int i = 0; i < 10; i++)
        {
            int index2 = Aux.Rnd.Next(0, Blocks.Count);
            block = Blocks[index2];
            if (fnSelection(block))
            {
                break;
            }
        }
        return block;
    }

    public List<Block> GetDeepCopyOfList()
    {
        return new List<Block>(Blocks);
    }

    public Block this[int key]
    {
        get
        {
            return Blocks[key];
        }
        set
        {
            Blocks[key] = value;
        }
    }

}
