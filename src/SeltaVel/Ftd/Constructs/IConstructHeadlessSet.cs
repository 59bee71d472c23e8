using SeltaVel.Modding;

/// <summary>
/// Full view of the module holding the construct's node sets; everything callers use is in the
/// restricted view.
/// </summary>
public interface IConstructHeadlessSet : IConstructHeadlessSetRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
}
