/*
 * Pooled task that calls DetectMunitions on each detection component it is given. When P.Active is
 * set at start and at finish, it wraps the batch in the profiler's munition-warning timer.
 */
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Blocks.Ai;
using SeltaVel.Profiling;
using SeltaVel.Ftd.Detection.Datas;

public class MunitionDetectionJob : AbstractPooledTask<AiDetectionComponent>
{
    public MunitionDetectionJob(IThreadPooler pooler, int phase) : base(pooler, phase)
    {
    }

    protected override void OnStart()
    {
        if (!P.Active)
            return;
        AbstractModule<AiProfiler>.Instance.MunitionWarningFromDetection.Start();
    }

    protected override void PerformOnObject(ITimeStep dt, AiDetectionComponent warner)
    {
        warner.DetectMunitions();
    }

    protected override void OnFinish()
    {
        if (!P.Active)
            return;
        AbstractModule<AiProfiler>.Instance.MunitionWarningFromDetection.Finish(-1f);
    }
}
