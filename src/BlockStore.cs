/*
 * Holds the blocks of one type in a list. The list is kept in priority order when the type
 * implements IOrderedBlock. Callers can read and write block properties by number through
 * registered getter and setter delegates. Add and Remove take LOCK and skip blocks that are
 * already present or absent; the index-based readers and writers do not lock. A negative block
 * index makes a setter apply to every block. Out-of-range block or property indices are ignored by
 * setters and make getters return false, 0 or a zero vector.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Types;


public class BlockStore< T > : IBlockStore where T : Block {
    /// <summary>
    /// Set once in the constructor from whether T implements IOrderedBlock; it decides whether Add
    /// appends or does a sorted insert.
    /// </summary>
    public readonly bool HasPriority = false;
    /// <summary>
    /// Guards only Add and Remove (and so ReorderForPriority); indexed access and the logic methods
    /// read Blocks without it.
    /// </summary>
    public readonly object LOCK = new object();
    public int Count { get { return Blocks.Count; } }
    
    /// <summary>
    /// Public, so code adding here directly skips both the duplicate check and the priority
    /// ordering done by Add.
    /// </summary>
    public List< T > Blocks = new List< T >();

    /// <summary>
    /// A delegate's position in its list is the property index used by the Get/Set logic methods;
    /// getter and setter lists are indexed independently.
    /// </summary>
    public List< Func< T, bool > > fnGetBoolLogicList = new List< Func< T, bool > >();
    public List< Action< T, bool > > fnSetBoolLogicList = new List< Action< T, bool > >();

    public List< Func< T, float > > fnGetFloatLogicList = new List< Func< T, float > >();
    public List< Action< T, float > > fnSetFloatLogicList = new List< Action< T, float > >();

    public List< Func< T, int > > fnGetIntLogicList = new List< Func< T, int > >();
    public List< Action< T, int > > fnSetIntLogicList = new List< Action< T, int > >();

    public BlockStore() { HasPriority = typeof( IOrderedBlock ).IsAssignableFrom( typeof( T ) ); }

    public T this[ int i ] { get { return Blocks[ i ]; } }

    /// <summary>
    /// A separate copy, so iterating it is not affected by later Add or Remove calls on the store.
    /// </summary>
    public List< T > CopyToList() { return new List< T >( Blocks ); }

    public override string ToString() {
        // Blocks is null after CleanUp, and Count would then throw, so null is checked first.
        return Blocks == null ? "Cleaned out" : $"{Count} {typeof( T ).Name}";
    }

    public void Add( T newBlock ) {
        lock ( LOCK ) {
            // A duplicate add is ignored, which keeps each block at most once.
            if ( Blocks.Contains( newBlock ) ) return;
            if ( !HasPriority )
                Blocks.Add( newBlock );
            else {
                // The scan starts from the end and inserts after the last block whose priority is
                // less than or equal to the new one. For example, priorities [1,2,2,5] with a new
                // 2 stop at index 2 and insert at 3, giving [1,2,2,2,5]; equal priorities keep
                // arrival order.
                int priority = ( ( IOrderedBlock ) newBlock ).Priority;

                //Always at the end.
                for ( int i = Blocks.Count - 1; i >= 0; i-- )
                    if ( ( ( IOrderedBlock ) Blocks[ i ] ).Priority <= priority ) {
                        Blocks.Insert( i + 1, newBlock );
                        return;
                    }

                // Reached when the list is empty or every stored priority is higher, so the new
                // block goes first.
                Blocks.Insert( 0, newBlock );
            }
        }
    }

    public void Remove( T oldBlock ) {
        lock ( LOCK ) {
            if ( Blocks.Contains( oldBlock ) ) Blocks.Remove( oldBlock );
        }
    }

    /// <summary>
    /// Remove then Add reruns the sorted insert with the block's current Priority. Without
    /// priority, the block moves to the end.
    /// </summary>
    public void ReorderForPriority( T block ) {
        Remove( block );
        Add( block );
    }

    public T FindById( int id ) {
        // Linear search on IdSet.Id.Us; returns the first match, or null if none matches.
        for ( int i = 0; i < Blocks.Count; i++ ) if ( Blocks[ i ].IdSet.Id.Us == id ) return Blocks[ i ];
        return null;
    }

    /// <summary>
    /// Returns null so the owner can assign the result and drop the store, as BlockStorageSpecific
    /// does.
    /// </summary>
    public BlockStore< T > CleanUp() {
        Blocks.Clear();
        Blocks.TrimExcess();
        Blocks = null;

        fnGetBoolLogicList.Clear();
        fnSetBoolLogicList.Clear();
        fnGetFloatLogicList.Clear();
        fnSetFloatLogicList.Clear();
        fnGetIntLogicList.Clear();
        fnSetIntLogicList.Clear();

        return null;
    }

    /// <summary>
    /// The short overloads use property index 0.
    /// </summary>
    public void SetBoolLogic( int index, bool b ) { SetBoolLogic( index, 0, b ); }

    /// <summary>
    /// A negative index sets the property on every block; an index at or beyond Count does nothing.
    /// </summary>
    public void SetBoolLogic( int index, int propertyIndex1, bool value1 ) {
        if ( index < 0 )
            foreach ( T block in Blocks ) SetBoolLogic( block, propertyIndex1, value1 );
        else if ( Count > index ) {
            T block = Blocks[ index ];
            SetBoolLogic( block, propertyIndex1, value1 );
        }
    }

    /// <summary>
    /// Properties are set in argument order on each block, so if both indices are equal, value2
    /// ends up stored.
    /// </summary>
    public void SetBoolLogic( int index, int propertyIndex1, bool value1, int propertyIndex2, bool value2 ) {
        if ( index < 0 )
            foreach ( T block in Blocks ) {
                SetBoolLogic( block, propertyIndex1, value1 );
                SetBoolLogic( block, propertyIndex2, value2 );
            }
        else if ( Count > index ) {
            T block = Blocks[ index ];
            SetBoolLogic( block, propertyIndex1, value1 );
            SetBoolLogic( block, propertyIndex2, value2 );
        }
    }

    public void SetBoolLogic( int index, int propertyIndex1, bool value1, int propertyIndex2, bool value2, int propertyIndex3, bool value3 ) {
        if ( index < 0 )
            foreach ( T block in Blocks ) {
                SetBoolLogic( block, propertyIndex1, value1 );
                SetBoolLogic( block, propertyIndex2, value2 );
                SetBoolLogic( block, propertyIndex3, value3 );
            } 
        else if ( Count > index ) {
            T block = Blocks[ index ];
            SetBoolLogic( block, propertyIndex1, value1 );
            SetBoolLogic( block, propertyIndex2, value2 );
            SetBoolLogic( block, propertyIndex3, value3 );
        }
    }

    /// <summary>
    /// A property index with no registered setter is ignored.
    /// </summary>
    private void SetBoolLogic( T B, int propertyIndex, bool value ) {
        if ( propertyIndex >= 0 && propertyIndex < fnSetBoolLogicList.Count ) fnSetBoolLogicList[ propertyIndex ]( B, value );
    }

    public bool GetBoolLogic( int i ) { return GetBoolLogic( i, 0 ); }

    /// <summary>
    /// An out-of-range block index, like an unregistered property, reads as false.
    /// </summary>
    public bool GetBoolLogic( int i, int propertyIndex ) {
        if ( i >= 0 && Count > i ) {
            T b = Blocks[ i ];
            return GetBoolLogic( b, propertyIndex );
        }
        return false;
    }

    private bool GetBoolLogic( T b, int propertyIndex ) {
        return propertyIndex >= 0 && propertyIndex < fnGetBoolLogicList.Count ? fnGetBoolLogicList[ propertyIndex ]( b ) : false;
    }

    public void SetFloatLogic( int index, float b ) { SetFloatLogic( index, 0, b ); }

    public void SetFloatLogic( int index, int propertyIndex1, float value1 ) {
        if ( index < 0 )
            foreach ( T block in Blocks ) SetFloatLogic( block, propertyIndex1, value1 );
        else if ( Count > index ) {
            T block = Blocks[ index ];
            SetFloatLogic( block, propertyIndex1, value1 );
        }
    }

    public void SetFloatLogic( int index, int propertyIndex1, float value1, int propertyIndex2, float value2 ) {
        if ( index < 0 )
            foreach ( T block in Blocks ) {
                SetFloatLogic( block, propertyIndex1, value1 );
                SetFloatLogic( block, propertyIndex2, value2 );
            }
        else if ( Count > index ) {
            T block = Blocks[ index ];
            SetFloatLogic( block, propertyIndex1, value1 );
            SetFloatLogic( block, propertyIndex2, value2 );
        }
    }

    public void SetFloatLogic( int index, int propertyIndex1, float value1, int propertyIndex2, float value2, int propertyIndex3, float value3 ) {
        if ( index < 0 )
            foreach ( T block in Blocks ) {
                SetFloatLogic( block, propertyIndex1, value1 );
                SetFloatLogic( block, propertyIndex2, value2 );
                SetFloatLogic( block, propertyIndex3, value3 );
            }
        else if ( Count > index ) {
            T block = Blocks[ index ];
            SetFloatLogic( block, propertyIndex1, value1 );
            SetFloatLogic( block, propertyIndex2, value2 );
            SetFloatLogic( block, propertyIndex3, value3 );
        }
    }

    private void SetFloatLogic( T B, int propertyIndex, float value ) {
        // NaN values are dropped, so the property keeps its previous value.
        if ( !float.IsNaN( value ) && propertyIndex >= 0 && propertyIndex < fnSetFloatLogicList.Count ) fnSetFloatLogicList[ propertyIndex ]( B, value );
    }

    public float GetFloatLogic( int i ) { return GetFloatLogic( i, 0 ); }

    public float GetFloatLogic( int i, int propertyIndex ) {
        if ( i >= 0 && Count > i ) {
            T b = Blocks[ i ];
            return GetFloatLogic( b, propertyIndex );
        }
        return 0;
    }

    private float GetFloatLogic( T b, int propertyIndex ) {
        // An unregistered property returns 0, the same as an out-of-range block, so the two cases
        // look alike to the caller.
        return propertyIndex >= 0 && propertyIndex < fnGetFloatLogicList.Count ? fnGetFloatLogicList[ propertyIndex ]( b ) : 0;
    }

    public void SetIntLogic( int index, int b ) { SetIntLogic( index, 0, b ); }
    public void SetIntLogic( int index, int propertyIndex1, int value1 ) {
        if ( index < 0 )
            foreach ( T block in Blocks ) SetIntLogic( block, propertyIndex1, value1 );
        else if ( Count > index ) {
            T block = Blocks[ index ];
            SetIntLogic( block, propertyIndex1, value1 );
        }
    }

    public void SetIntLogic( int index, int propertyIndex1, int value1, int propertyIndex2, int value2 ) {
        if ( index < 0 )
            foreach ( T block in Blocks ) {
                SetIntLogic( block, propertyIndex1, value1 );
                SetIntLogic( block, propertyIndex2, value2 );
            }
        else if ( Count > index ) {
            T block = Blocks[ index ];
            SetIntLogic( block, propertyIndex1, value1 );
            SetIntLogic( block, propertyIndex2, value2 );
        }
    }
    public void SetIntLogic( int index, int propertyIndex1, int value1, int propertyIndex2, int value2, int propertyIndex3, int value3 ) {
        if ( index < 0 )
            foreach ( T block in Blocks ) {
                SetIntLogic( block, propertyIndex1, value1 );
                SetIntLogic( block, propertyIndex2, value2 );
                SetIntLogic( block, propertyIndex3, value3 );
            }
        else if ( Count > index ) {
            T block = Blocks[ index ];
            SetIntLogic( block, propertyIndex1, value1 );
            SetIntLogic( block, propertyIndex2, value2 );
            SetIntLogic( block, propertyIndex3, value3 );
        }
    }
    /// <summary>
    /// Like the bool and float setters, but with no value filter.
    /// </summary>
    private void SetIntLogic( T B, int propertyIndex, int value ) {
        if ( propertyIndex >= 0 && propertyIndex < fnSetIntLogicList.Count ) fnSetIntLogicList[ propertyIndex ]( B, value );
    }

    public int GetIntLogic( int i ) { return GetIntLogic( i, 0 ); }

    public int GetIntLogic( int i, int propertyIndex ) {
        if ( i >= 0 && Count > i ) {
            T b = Blocks[ i ];
            return GetIntLogic( b, propertyIndex );
        }
        return 0;
    }

    private int GetIntLogic( T b, int propertyIndex ) {
        return propertyIndex >= 0 && propertyIndex < fnGetIntLogicList.Count ? fnGetIntLogicList[ propertyIndex ]( b ) : 0;
    }

    public Vector3i GetLocalPosition( int i ) {
        // An out-of-range index yields Vector3i.zero rather than an error.
        return i >= 0 && Count > i ? Blocks[ i ].LocalPosition : Vector3i.zero;
    }

    public Block GetBlockAsBlock( int i ) { return i >= 0 && Count > i ? Blocks[ i ] : null; }

    /// <summary>
    /// Typed counterpart of GetBlockAsBlock; it returns null when out of range.
    /// </summary>
    public T GetBlock( int i ) { return i >= 0 && Count > i ? Blocks[ i ] : null; }

    /// <summary>
    /// Wraps a non-negative index around Count, e.g. Count 3 and i 7 give Blocks[1]; an empty store
    /// gives null.
    /// </summary>
    public T GetWithMod( int i ) {
        if ( Count > 0 ) {
            i %= Count;
            return Blocks[ i ];
        }
        return null;
    }

    /// <summary>
    /// A change that neither makes the block available nor loses it leaves the store unchanged.
    /// </summary>
    public void AddRemove( IBlockStateChange change, T block ) {
        if ( change.IsAvailableToConstruct )
            Add( block );
        else if ( change.IsLostToConstructOrConstructLost ) Remove( block );
    }
}
