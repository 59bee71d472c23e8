/*
 * Profiler module holding one basic profile, labelled "ACB Processing", which is created when the
 * module is added to a profile collection.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

public class AcbProfiler : AbstractModule<AcbProfiler>
{
    public IProfile AcbProcessing { get; private set; }

    public override void OnAdd(IProfileCollection collection)
    {
        AcbProcessing = new BasicProfile(collection, "ACB Processing");
    }
}
