/*
 * What an interceptor may target: all, missile or cram.
 */
namespace SeltaVel.Ftd.Missiles.Components
{
    public enum InterceptorTargetType
    {
        all,
        missile,
        cram
    }
}
