/*
 * Pairs a block with a position in main construct coordinates; as a struct it is copied on
 * assignment, so editing a copy leaves the original unchanged.
 */
using UnityEngine;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Modding;
using SeltaVel.Core.Unity;
using SeltaVel.Core.Timing;

public struct ProjectedBlock
{
    public Block theBlock;
    public Vector3 mainConstructCoordinates;

    public ProjectedBlock(Block InitBlock, Vector3 InitMainConstructCoordinates)
    {
        mainConstructCoordinates = InitMainConstructCoordinates;
        theBlock = InitBlock;
    }
}
