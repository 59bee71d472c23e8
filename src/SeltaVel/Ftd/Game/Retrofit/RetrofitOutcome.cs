/*
 * Possible outcomes of a retrofit attempt: none, non-identical types, revert or retrofit.
 */
namespace SeltaVel.Ftd.Game.Retrofit
{
    public enum RetrofitOutcome
    {
        None,
        NonIdenticalTypes,
        Revert,
        Retrofit
    }
}
