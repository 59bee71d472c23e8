/*
 * Gives access to a collection of blocks by integer index, with Count giving how many there are.
 * Each element exposes bool, float and int logic values, its Block and its local grid position.
 */
using SeltaVel.Core.Types;
using SeltaVel.Blocks.Feet;
using SeltaVel.Core.Collections;
using SeltaVel.GridCasts.Interfaces;

public interface IBlockStore
{
    /// <summary>
    /// The overloads with only an index address one value per element. The overloads with
    /// propertyIndex address one of several values on that element, and the setters that take two
    /// or three index and value pairs apply all of them in one call.
    /// </summary>
    void SetBoolLogic( int i, bool b );
    bool GetBoolLogic( int i );
    bool GetBoolLogic( int i, int propertyIndex);
    void SetBoolLogic( int index, int propertyIndex1, bool value1);
    void SetBoolLogic( int index, int propertyIndex1, bool value1, int propertyIndex2, bool value2);
    void SetBoolLogic( int index, int propertyIndex1, bool value1, int propertyIndex2, bool value2, int propertyIndex3, bool value3);
    
    void SetFloatLogic(int i, float b);
    float GetFloatLogic( int i );
    float GetFloatLogic( int i, int propertyIndex );
    void SetFloatLogic( int index, int propertyIndex1, float value1 );
    void SetFloatLogic( int index, int propertyIndex1, float value1, int propertyIndex2, float value2 );
    void SetFloatLogic( int index, int propertyIndex1, float value1, int propertyIndex2, float value2, int propertyIndex3, float value3 );

    void SetIntLogic(int i, int b);
    int GetIntLogic( int i );
    int GetIntLogic( int i, int propertyIndex );
    void SetIntLogic( int index, int propertyIndex1, int value1 );
    void SetIntLogic( int index, int propertyIndex1, int value1, int propertyIndex2, int value2 );
    void SetIntLogic(int index, int propertyIndex1, int value1, int propertyIndex2, int value2, int propertyIndex3, int value3);


    Block GetBlockAsBlock(int i);

    Vector3i GetLocalPosition(int i);

    int Count { get; }
}
