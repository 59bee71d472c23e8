/*
 * Declares per-position dry and in-water queries, calls that record a local grid position being
 * filled by a block or freed, and a Simple or Recalc fill result.
 */
using SeltaVel.Core.Types;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Water
{
    public enum FillResult
    {
        Simple,
        Recalc
    }
    
    public interface IWaterRestricted : IRestrictedModuleInterface
    {
        bool IsDry(Vector3i localPosition);

        bool IsInWater(Vector3i localPosition);

        void PositionFilled(Block B, Vector3i LP);

        void PositionFreed(Vector3i LP);
    }
}
