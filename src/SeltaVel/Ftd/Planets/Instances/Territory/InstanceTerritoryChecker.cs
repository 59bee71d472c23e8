/*
 * Checks territory content. Check returns an error holder containing one error when more than half
 * of the counted board sections have a current owner that differs from their historic owner.
 */
using SeltaVel.Core.Faults.ContentChecking;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Planets.World;

namespace SeltaVel.Ftd.Planets.Instances.Territory
{
    public static class InstanceTerritoryChecker
    {
        public static ILocFile _locFile;
        static InstanceTerritoryChecker()
        {
            // Loaded once by the static constructor and shared by every check.
            _locFile = Loc.GetFile("Planets_Instances_Territory_InstanceTerritoryChecker");
        }
        
        public static ErrorReturnHolder Check()
        {
            var e = new ErrorReturnHolder();

            FractionHistoricDifferent(e);

            return e;
        }

        private static void FractionHistoricDifferent(ErrorReturnHolder e)
        {
            var same = 0.0f;
            var different = 0.0f;

            WorldSpecification.i.BoardLayout.AllBoardsFn(MBS =>
            {
                // A section counts as different whenever its two owners differ. It counts as the
                // same only when both owners match and are a valid owner, so sections unowned on
                // both counts are left out.
                if (MBS.FactionOwnedBy != MBS.FactionHistoricallyOwnedBy)
                {
                    different += 1.0f;
                }
                else
                {
                    if (MBS.FactionOwnedBy.AppearsValid )
                        same += 1.0f;
                }
            });

            // For example, 6 different and 4 same gives 0.6, which adds the error. With no counted
            // sections the ratio is 0/0, which is NaN, so the comparison is false and no error is
            // added.
            if (different / (same + different) > 0.5f)
            {
                e.AddError(new ErrorReturn
                {
                    Description = _locFile.Get("Error_DifferentOwner",
                            "A large proportion of your faction territory has a different owner compared to historic owner. That can mess up the campaign. A button exists on the GUI to correct this problem, or you can do it manually.",
                            true
                        )
                });
            }
        }
    }
}
