/*
 * Gathers the configured build guide definitions when constructed, so GuidesUi can list them as
 * buttons.
 */
#region

using System.Collections.Generic;
using SeltaVel.Modding;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using SeltaVel.Modding.Types.BuildGuides;

#endregion

namespace SeltaVel.Ftd.LearningMaterial.Guides
{
    public class AllGuides
    {
        public readonly List<BuildGuideDefinition> AllTheGuides;

        public AllGuides()
        {
            AllTheGuides = Configured.i.BuildGuides.Components;
        }
    }
}
