/*
 * Base for blocks with text: subclasses supply get and set, and on start an unset id gets a new
 * block index from the main construct.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using UnityEngine;
public abstract class BlockWithText : Block, IBlockWithText
{
    public abstract string SetText(string str);
    public abstract string GetText();

    public override void BlockStart()
    {
        base.BlockStart();
        if (base.IdSet.Id.IsUnset)
        {
            base.IdSet.Id.ControlSyncType(((MainConstruct)this.MainConstruct).GetNewBlockIndex(), ChangeResponseType.NoAction);
        }
    }

    public virtual bool StillSavingStringsLikeThis => true;
}
