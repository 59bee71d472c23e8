/*
 * Picks the "prefab3" asset from the shared cybergirl bundle via this suffix.
 */
namespace SeltaVel.Ftd.Avatar.Models.Cybergirls;

public class Cybergirl03 : CybergirlModel
{
    public override string Suffix => "3";
}
