/*
 * Picks the "prefab6" asset from the shared cybergirl bundle via this suffix.
 */
namespace SeltaVel.Ftd.Avatar.Models.Cybergirls;

public class Cybergirl06 : CybergirlModel
{
    public override string Suffix => "6";
}
