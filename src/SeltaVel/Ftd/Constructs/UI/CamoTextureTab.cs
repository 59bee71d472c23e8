/*
 * Builds a console tab where each camouflage material of one construct gets a texture reference
 * and a size value. Build first adds an explanation section. It then adds four headed sections,
 * for alloy, metal, heavy armour and wings, each with a text input and a slider bound to members
 * of the construct's CustomMapData. Every title, tooltip and text is read from one localisation
 * file by key, with an English text passed alongside each key.
 */
using SeltaVel.Core;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Constructs.UI
{
    /// <summary>
    /// Shown as one of the tabs that ConstructableInfoUi places in its construct information
    /// window.
    /// </summary>
    public class CamoTextureTab : SuperScreen<ConstructInfo>
    {
        /// <summary>
        /// Loaded once by the static constructor and shared by every instance; all titles, headers
        /// and texts on this tab are read from it by key.
        /// </summary>
        public static ILocFile _locFile;
        
        static CamoTextureTab()
        {
            _locFile = Loc.GetFile("Constructs_UI_CamoTextureTab");
        }
        
        /// <summary>
        /// Sets only the tab title and its tooltip; the controls themselves are created later, by
        /// Build.
        /// </summary>
        public CamoTextureTab(ConsoleWindow window, ConstructInfo focus)
            : base(window, focus)
        {
            Name = new Content(_locFile.Get("WindowTitle", "Camouflage textures"),
                (IToolTip) new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("WindowTitle_Tip", "Set up camouflage textures for your vehicle")));
        }

        /// <summary>
        /// Each header is paired with the segment created straight after it. The three later
        /// headers are cast to ScreenSegmentAbstract so that SpaceAbove can be set to 30, which
        /// separates each section from the one above it.
        /// </summary>
        public override void Build()
        {
            CreateHeader(_locFile.Get("Header_CamouflageExplanation", "Camouflage explanation"),
                (IToolTip) new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Header_CamouflageExplanation_Tip", "Learn about the system and how to configure your camouflage textures")));
            ScreenSegmentStandard explanationSegment = CreateStandardSegment();
            // Format puts the player imagery directory path, taken from Constants, in place of
            // {0}, so the text shows the actual folder where hashtag files such as #woodland.jpg
            // go.
            explanationSegment.AddInterpretter<StringDisplay>(StringDisplay.Quick(_locFile.Format("Display_DefineACamouflageTexture", "For alloy, metal and heavy armour you can define a camouflage texture. You can reference a URL or use the 'hashtag system' to pick a texture. Add images with your own hash tag file names (e.g. #woodland.jpg) to {0} to use your own. You may need to restart the game for these files to be recognised.", Constants.Get.PermanentPaths.PlayerImageryDir().ToString())));
            // A plain Get with no placeholders; the \n escapes split the camo list into lines, and
            // the <i> tag is passed through as part of the text.
            explanationSegment.AddInterpretter<StringDisplay>(StringDisplay.Quick(_locFile.Get("Display_HashtagSelectableCamos", "We've added some hashtag selectable camos for you:\n#Camo (pick one of 96 random camos)\n#Camo[1-96] (specifically reference a camo file by index)\n#CamoArctic (pick one of 6 arctic camos)\n#CamoArctic[1-6] (select the arctic camo you want by index)\n<i>as for arctic but use...</i>\n#CamoDesert (14)\n#CamoDigital (15)\n#CamoForest (16)\n#CamoMisc (14)\n#CamoNaval (8)\n#CamoNight (3)\n#CamoRed (2)\n#CamoTiger (21)")));
            
            (CreateHeader(_locFile.Get("Header_LightWeightAlloy", "Light weight alloy"),
                (IToolTip) new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Header_LightWeightAlloy_Tip", "Configure your alloy"))) as ScreenSegmentAbstract).SpaceAbove = 30f;
            ScreenSegmentStandard alloySegment = CreateStandardSegment();
            // Data is reached through an as cast, so ChunkControls must be a
            // MainConstructableMeshMerger, or reading .Data throws NullReferenceException. The
            // lambda only returns the compile-time string "Alloy" from nameof and never reads t,
            // so Quick.TextInput receives the member name to bind.
            alloySegment.AddInterpretter<TextInput<Var<string>>>(Quick.TextInput((_focus.Construct.ChunkControls as MainConstructableMeshMerger).Data, (CustomMapData t) => nameof(t.Alloy)));
            // Same object and nameof pattern, here yielding "AlloySize" for the slider; each
            // section below repeats this pair with its own texture and size members.
            alloySegment.AddInterpretter<SubjectiveFloatClampedWithNub<Var<float>>>(Quick.SliderNub((_focus.Construct.ChunkControls as MainConstructableMeshMerger).Data, (CustomMapData t) => nameof(t.AlloySize)));
            
            (CreateHeader(_locFile.Get("Header_Metal", "Metal"),
                (IToolTip) new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Header_Metal_Tip", "Configure your metal"))) as ScreenSegmentAbstract).SpaceAbove = 30f;
            ScreenSegmentStandard metalSegment = CreateStandardSegment();
            metalSegment.AddInterpretter<TextInput<Var<string>>>(Quick.TextInput((_focus.Construct.ChunkControls as MainConstructableMeshMerger).Data, (CustomMapData t) => nameof(t.Metal)));
            metalSegment.AddInterpretter<SubjectiveFloatClampedWithNub<Var<float>>>(Quick.SliderNub((_focus.Construct.ChunkControls as MainConstructableMeshMerger).Data, (CustomMapData t) => nameof(t.MetalSize)));
            
            (CreateHeader(_locFile.Get("Header_HeavyArmour", "Heavy armour"),
                (IToolTip) new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Header_HeavyArmour_Tip", "Configure your heavy armour"))) as ScreenSegmentAbstract).SpaceAbove = 30f;
            ScreenSegmentStandard heavyArmourSegment = CreateStandardSegment();
            heavyArmourSegment.AddInterpretter<TextInput<Var<string>>>(Quick.TextInput((_focus.Construct.ChunkControls as MainConstructableMeshMerger).Data, (CustomMapData t) => nameof(t.HeavyArmour)));
            heavyArmourSegment.AddInterpretter<SubjectiveFloatClampedWithNub<Var<float>>>(Quick.SliderNub((_focus.Construct.ChunkControls as MainConstructableMeshMerger).Data, (CustomMapData t) => nameof(t.HeavyArmourSize)));

            (CreateHeader(_locFile.Get("Header_WingsArmour", "Wings armour"),
                (IToolTip) new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Header_WingsArmour_Tip", "Configure your wings armour"))) as ScreenSegmentAbstract).SpaceAbove = 30f;
            ScreenSegmentStandard wingSegment = CreateStandardSegment();
            wingSegment.AddInterpretter<TextInput<Var<string>>>(Quick.TextInput((_focus.Construct.ChunkControls as MainConstructableMeshMerger).Data, (CustomMapData t) => nameof(t.Wing)));
            wingSegment.AddInterpretter<SubjectiveFloatClampedWithNub<Var<float>>>(Quick.SliderNub((_focus.Construct.ChunkControls as MainConstructableMeshMerger).Data, (CustomMapData t) => nameof(t.WingSize)));
        }
    }
}
