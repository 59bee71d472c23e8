/*
 * Keeps lists of placed blocks per item type, built once from the configured component container
 * and then filled as blocks are added and removed. For each item, the runtime-id array and the
 * guid dictionary hold the same list object, so a block added through AddBlock shows up under both
 * keys. Class names get lists of their own, and every item sharing a class name feeds one list. A
 * lookup for an unknown guid or class name, or an out-of-range runtime id, returns a fresh empty
 * list that is not stored, so adding to it does not change the catalogue.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;


//This caches block listings up pretty darn fast. 
public class BlockCatalogue : IBlockCatalgoue {
    /// <summary>
    /// Indexed by ComponentId.RuntimeId and sized from the container's ComponentCount.
    /// </summary>
    private List< Block >[]             BlockLists            = null;
    private Dictionary< Guid, List< Block > > BlockListDictionary   = new Dictionary< Guid, List< Block > >();
    private Dictionary< string, List< Block > > BlockListPerClassName = new Dictionary< string, List<Block>>();
    
    /// <summary>
    /// Returns null so a caller can write field = catalogue.CleanUp() and drop its reference in one
    /// statement.
    /// </summary>
    public BlockCatalogue CleanUp() {
        foreach ( List<Block> blockList in BlockLists )
            blockList.Clear();
        // An empty array makes every later runtime-id lookup fall into the out-of-range branch and
        // get an empty list.
        BlockLists = new List<Block>[0];

        BlockListDictionary.Clear();
        BlockListPerClassName.Clear();
        return null;
    }

    public BlockCatalogue() {
        ModificationComponentContainerItem blocks = Configured.i.Get< ModificationComponentContainerItem >();
        BlockLists = new List< Block >[ blocks.ComponentCount ];

        foreach ( ItemDefinition item in blocks.Components ) {
            List< Block > blockList = new List< Block >();
            // Only the first item to claim a runtime id or guid keeps that slot; blockList is the
            // same object stored under both keys.
            if ( BlockLists[ item.ComponentId.RuntimeId ] == null )
                BlockLists[ item.ComponentId.RuntimeId ] = blockList;
            if ( !BlockListDictionary.ContainsKey( item.ComponentId.Guid ) )
                BlockListDictionary.Add( item.ComponentId.Guid, blockList );
            // A class name already present keeps its first list, so items with the same class name
            // share it.
            if ( !BlockListPerClassName.ContainsKey( item.Code.ClassName ) )
                BlockListPerClassName.Add( item.Code.ClassName, new List< Block >() );
        }
    }


    public void AddBlock( Block B ) {
        // Blocks whose item lacks CreateListOfTheseBlocks are not tracked, so lookups for their
        // type stay empty.
        if ( B.item.ExtraSettings.CreateListOfTheseBlocks ) {
            // One Add covers both runtime-id and guid lookups because both keys hold this list.
            BlockLists[ B.item.ComponentId.RuntimeId ].Add( B );
            BlockListPerClassName[ B.item.Code.ClassName ].Add( B );
        }
    }

    public void RemoveBlock( Block B ) {
        if ( B.item.ExtraSettings.CreateListOfTheseBlocks ) {
            BlockLists[ B.item.ComponentId.RuntimeId ].Remove( B );
            BlockListPerClassName[ B.item.Code.ClassName ].Remove( B );
        }
    }

    public List< Block > GetBlockListingByRuntimeIdIfWeKnowIt( int runtimeId ) {
        // For example, -1 or any id at or above BlockLists.Length gives a new empty list instead
        // of an index error.
        return runtimeId >= 0 && runtimeId < BlockLists.Length ? BlockLists[ runtimeId ] : new List< Block >();
    }

    public List< Block > GetBlockListingByItemGuid( Guid guid ) {
        List< Block > blockList;
        if ( BlockListDictionary.TryGetValue( guid, out blockList ) ) return blockList;

        blockList = new List< Block >();
        return blockList;
    }
    
    public List<Block> GetBlockListingByClassName( string ClassName ) {
        List<Block> blockList;
        if ( BlockListPerClassName.TryGetValue( ClassName, out blockList ) ) 
            return blockList;

        blockList = new List< Block >();
        return blockList;
    }
    
    public List< Block > GetBlockListingByComponentId( ComponentId id ) {
        return GetBlockListingByRuntimeIdIfWeKnowIt( id.RuntimeId );
    }
}
