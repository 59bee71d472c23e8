/*
 * Registers a profile named "Firing Crams" when the module is added to a profile collection.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

public class CramProfile : AbstractModule<CramProfile>
{
    public IProfile Fire { get; private set; }

    public override void OnAdd(IProfileCollection collection)
    {
        Fire = new BasicProfile(collection, "Firing Crams");
    }
}
