/*
 * Picks the "prefab5" asset from the shared cybergirl bundle via this suffix.
 */
namespace SeltaVel.Ftd.Avatar.Models.Cybergirls;

public class Cybergirl05 : CybergirlModel
{
    public override string Suffix => "5";
}
