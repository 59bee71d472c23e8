/*
 * Picks the "prefab4" asset from the shared cybergirl bundle via this suffix.
 */
namespace SeltaVel.Ftd.Avatar.Models.Cybergirls;

public class Cybergirl04 : CybergirlModel
{
    public override string Suffix => "4";
}
