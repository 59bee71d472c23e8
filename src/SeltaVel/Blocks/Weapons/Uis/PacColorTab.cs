/*
 * Builds a console tab where a particle cannon's beam color is set. Build forces the stored color
 * fully opaque, then fills a table segment with RGB adjusters from ColorBuilder, a blank cell and
 * a 60-pixel-high preview that reads the color from the cannon through a lambda.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Weapons.Uis
{
    public class PacColorTab : SuperScreen<ParticleCannon>
    {
        public static ILocFile _locFile = Loc.GetFile("Weapons_PacColorTab");
        
        public PacColorTab(ConsoleWindow window, ParticleCannon focus) : base(window, focus)
        {

        }

        public override Content Name => new Content(_locFile.Get("Tab_ParticleCannon", "Beam color"),  new ToolTip(_locFile.Get("Tab_ParticleCannonColor_Tip", "Change the color of the particle beam here")), "pac");

        public override void Build()
        {
             CreateHeader(_locFile.Get("Header_CustomiseParticleColours", "Customise particle beam color"), new ToolTip(_locFile.Get("Header_CustomiseParticleColours_Tip", "Customise particle beam color using the three sliders below.")));

            // Alpha is set to 1 before the sliders bind to the color, since the header promises
            // only three sliders and no control here changes alpha.
            _focus.ParticleData.Color.SetAlpha(1f);

            ScreenSegmentTable workingSegment = CreateTableSegment(1, 6);
            ColorBuilder colourBuilder = new ColorBuilder(workingSegment);

            workingSegment.SqueezeTable = false;

            // The adjusters edit the cannon's own ParticleData.Color.
            colourBuilder.RgbAdjust(_focus.ParticleData.Color, false);
            
            // A blank interpretter sits between the sliders and the preview.
            workingSegment.AddInterpretter(new Empty());
            // The preview takes its color from a lambda on the cannon instead of a stored copy, so
            // it follows slider edits; PrescribedHeight fixes it at 60 pixels tall.
            workingSegment.AddInterpretter(new SubjectiveColorDisplay<ParticleCannon>(_focus, M.m<ParticleCannon>(_locFile.Get("Popup_ColorPreview", "Color preview")), M.m<ParticleCannon>(new ToolTip(_locFile.Get("Popup_ColorPreview_Tip", "The color of the particles"))), M.m<ParticleCannon>(I => I.ParticleData.Color)){ PrescribedHeight = new PixelSizing(60f, Dimension.Height)});
         }
    }
}
