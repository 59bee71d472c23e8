/*
 * Picks the "prefab2+" asset from the shared cybergirl bundle via this suffix.
 */
namespace SeltaVel.Ftd.Avatar.Models.Cybergirls;

public class Cybergirl02p : CybergirlModel
{
    public override string Suffix => "2+";
}
