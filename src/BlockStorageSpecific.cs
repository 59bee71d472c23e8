/*
 * Holds one construct's block catalogue and a set of typed block stores, and is registered under
 * two interfaces through the ConstructModule attribute. The stores are created with the module.
 * The catalogue is created in LinkUpExternallyPriorToBlocksInitialising, so it exists before
 * blocks initialise and register in it. Only the Destruction cleanup phase empties these members.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Logger;
using SeltaVel.Modding;


[ConstructModule( typeof( IBlockTypeStorageSpecific ), typeof( IBlockToConstructBlockTypeStorageSpecific ) )]
public class BlockStorageSpecific : AllConstructModule, IBlockTypeStorageSpecific {
    public IBlockCatalgoue EntireBlockCatalogue { get; private set; }

    public ClassWithList< I_blockNeedingPaintAndSize > BlocksNeedingPaintingAndSizing { get; private set; } = new ClassWithList< I_blockNeedingPaintAndSize >();

    public BlockStore< Block > HelibladeStore { get; private set; } = new BlockStore< Block >();

    public BlockStore< SailBlock > SailStore { get; private set; } = new BlockStore< SailBlock >();

    public BlockStore< LaserTransceiver > LaserTransceiverStore { get; private set; } = new BlockStore< LaserTransceiver >();

    public BlockStore< AdvAmmoController > AmmoControllerStore { get; private set; } = new BlockStore< AdvAmmoController >();

    public BlockStore< BigRudder > RudderSegments { get; private set; } = new BlockStore< BigRudder >();


    public BlockStorageSpecific( AllConstruct construct ) : base( construct ) {}
    
    public override void LinkUpExternallyPriorToBlocksInitialising() { EntireBlockCatalogue = new BlockCatalogue(); }

    protected override void CleanUp( CleanUpPhase phase ) {
        // Other cleanup phases return early, so the stores and catalogue stay in place until
        // destruction.
        if ( phase != CleanUpPhase.Destruction ) return;

        // CleanUp returns null here, so each assignment both empties the member and clears the
        // property.
        EntireBlockCatalogue              = EntireBlockCatalogue.CleanUp();
        BlocksNeedingPaintingAndSizing = BlocksNeedingPaintingAndSizing.CleanUp();
        HelibladeStore                 = HelibladeStore.CleanUp();
        SailStore                      = SailStore.CleanUp();
        LaserTransceiverStore          = LaserTransceiverStore.CleanUp();
        AmmoControllerStore            = AmmoControllerStore.CleanUp();
        RudderSegments.CleanUp();
    }
}
