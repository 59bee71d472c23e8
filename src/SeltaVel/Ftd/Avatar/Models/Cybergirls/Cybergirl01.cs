/*
 * Picks the "prefab1" asset from the shared cybergirl bundle via this suffix.
 */
namespace SeltaVel.Ftd.Avatar.Models.Cybergirls;

public class Cybergirl01 : CybergirlModel
{
    public override string Suffix => "1";
}
