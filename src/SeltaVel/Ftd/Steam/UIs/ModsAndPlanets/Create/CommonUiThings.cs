/*
 * Builds the localised status text that the upload screens show under File info, appending it to a
 * StringBuilder the caller supplies so the caller can add more lines afterwards. Both methods
 * branch the same way. When content exists, they report where it will be taken from and then
 * whether a preview image will be uploaded, filling in the expected image path when the image is
 * missing. Otherwise they append a red notice. The new-item variant speaks of creating content,
 * while the replacement variant speaks of replacing it and keeping the original image.
 */
using System.Text;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;


namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Create
{
    public static class CommonUiThings
    {
        //  ------------------------------
        
        public static ILocFile _locFile;

        //  ------------------------------
               
        static CommonUiThings()
        {
            // Loaded once, before either method first runs, and shared by both methods.
            _locFile = Loc.GetFile("Modding_Create_CommonUIThings");
        }

        //  ------------------------------

        public static void GetFileInfoNew(StringBuilder sb, bool replacementExists, bool imageExists, string filePath, string imagePath)
        {
            if(replacementExists)
            {
                sb.Append(_locFile.Format("String_WorkshopItemContent", "Workshop item content will be created with the content at {0}.", filePath));

                // The image messages begin with a space, so they run on from the path sentence on
                // the same line.
                if(imageExists)
                {
                    sb.Append(_locFile.Get("String_PreviewImageExists", " <color=cyan>Preview image exists and will be uploaded</color>", true));
                }
                else
                {
                    sb.Append(_locFile.Format("String_Is1MbInSize", " <color=red>Preview image does not exist or is >1 mb in size. Preview image should be placed here {0}.</color>", imagePath));
                }
            }
            else
            {
                // The planet upload tab always passes true for replacementExists, so it never
                // reaches this branch.
                sb.Append(_locFile.Get("String_ShouldNotSee", "<color=red>Should not see this</color>", true));
            }
        }

        public static void GetFileInfoReplacement(StringBuilder sb, bool replacementExists, bool imageExists, string filePath, string imagePath)
        {
            if(replacementExists)
            {
                sb.Append(_locFile.Format("String_WorkshopItemContents", "Workshop item contents will be replaced with the content at {0}.", filePath));

                if(imageExists)
                {
                    sb.Append(_locFile.Get("String_PreviewImageExists2", " <color=cyan>Preview image exists and will be uploaded to replace the original</color>", true));
                }
                else
                {
                    sb.Append(_locFile.Format("String_Is1MbInSize2", " <color=red>Preview image does not exist or is >1 mb in size. The original preview image will be kept. Preview image should be placed here {0}.</color>", imagePath));
                }
            }
            else
            {
                sb.Append(_locFile.Get("String_NoReplacementDataSelectedFiles", "<color=red>No replacement data selected- files will not be modified.</color>", true));
            }
        }
    }
}
