/// <summary>
/// Block that answers false to the collision damage check and states in its tech info that it
/// neither gives nor receives it.
/// </summary>
public class RubberBlock : Block
{

    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
    static RubberBlock()
    {
        _locFile = SeltaVel.Localisation.Loc.GetFile("Blocks_RubberBlock");
    }
    public override bool ShallIApplyCollisionDamage()
    {
        return false;
    }

    public override BlockTechInfo GetTechInfo() => new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_NoCollisionDamage", "No collision damage is given or received by this material"));

}
