/*
 * Joins an adventure name with a map code in a " <[...]>" tag, and recovers the Guid from such
 * strings or from bare Guid text; matching and name stripping both depend on that recovery.
 */
using System;
using SeltaVel.Core.Help;

public static class AdventureNaming
{
    /// <summary>
    /// Example: "Voyage" and "abc" give "Voyage &lt;[abc]&gt;"; neither part is checked.
    /// </summary>
    public static string AdventureNameGenerator(string adventureName, string specialMapCode)
    {
        return adventureName + " <[" + specialMapCode + "]>";
    }

    /// <summary>
    /// A bare Guid string succeeds at once. Otherwise both bracket helpers must succeed and the
    /// square-bracket contents must parse. On failure guid is a fresh random Guid, not Guid.Empty.
    /// </summary>
    public static bool SpecialMapCodeToGuidString(string specialMapCode, out Guid guid)
    {
        if (Guid.TryParse(specialMapCode, out guid))
        {
            return true;
        }
        else
        {
            string mapCode;
            if (Strings.ContentsOfTriangleBrackets(specialMapCode, out mapCode))
            {
                string guidString;
                if (Strings.ContentsOfSquareBrackets(specialMapCode, out guidString))
                {
                    if (Guid.TryParse(guidString, out guid))
                    {
                        return true;
                    }
                }
            }
            guid = Guid.NewGuid();
            return false;
        }
    }

    /// <summary>
    /// True only when both strings yield a Guid and the two are equal.
    /// </summary>
    public static bool IsAMatch(string headerName, string specialMapCode)
    {
        Guid headerGuid;
        if (SpecialMapCodeToGuidString(headerName, out headerGuid))
        {
            Guid mapCodeGuid;
            if (SpecialMapCodeToGuidString(specialMapCode, out mapCodeGuid))
            {
                return headerGuid == mapCodeGuid;
            }
        }
        return false;
    }

    public static string GetTheNameFromTheFullString(string specialMapCode)
    {
        Guid original;
        if (SpecialMapCodeToGuidString(specialMapCode, out original))
        {
            // The spaced form is removed first so that the separator goes too. A bare Guid input
            // parses but contains no tag, so it comes back unchanged.
            specialMapCode = specialMapCode.Replace(string.Format(" <[{0}]>", original), "");
            specialMapCode = specialMapCode.Replace(string.Format("<[{0}]>", original), "");
            return specialMapCode;
        }
        else
        {
            return specialMapCode;
        }
    }
}
