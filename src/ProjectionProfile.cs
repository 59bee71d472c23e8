/*
 * Profiling module with one timer, BlockProjection, which the projection update starts and
 * finishes while profiling is active.
 */
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

public class ProjectionProfile : AbstractModule<ProjectionProfile>
{
  public IProfile BlockProjection { get; private set; }

  public override void OnAdd(IProfileCollection collection) => this.BlockProjection = (IProfile) new BasicProfile(collection, "Block Projection (main thread)");
}
