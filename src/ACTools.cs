/*
 * Static helpers for control blocks. They read letter-value pairs from parentheses in an object's
 * description, check whether any AI mainframe on a construct has a target, and measure an angle
 * between two directions.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using SeltaVel.Modding.Types.Helpful;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using UnityEngine;
using SeltaVel.Ftd.BasicResources.Resources.Distribution;

/// <summary>
/// Tools for the Automatic Control Blocks
/// </summary>
public static class ACTools
{
    /// <summary>
    /// Get the name of an object containing variables in parenthesis
    /// </summary>
    public static string GetStringWithVariables(this SubObjectReference TheSubObject, out string SubObjectName)
    {
        string subObjectDescription = "";
        ObjectDefinition objectDefinition = Configured.i.Objects.Find(TheSubObject.ObjectReference.Reference, out bool result);
        if (result)
        {
            subObjectDescription = objectDefinition.Description.ToString();
            SubObjectName = objectDefinition.ComponentId.Name;
        }
        else
        {
            subObjectDescription = "Not Found";
            SubObjectName = "Not Found";
        }
        // The description is returned only when it contains '(' and so can hold variables;
        // otherwise the component name is, which is 'Not Found' when the lookup fails.
        if (subObjectDescription.Contains("(")) return subObjectDescription;
        return SubObjectName;
    }

    /// <summary>
    /// Get summary of variables present in the weapon's name
    /// </summary>
    /// <param name="StringWithVariables"></param>
    /// <returns></returns>
    public static Dictionary<char, float> GetVariables(string StringWithVariables)
    {
        Dictionary<char, float> summary = new Dictionary<char, float>();

        // Only the first parenthesised group is read; text without parentheses logs a warning and
        // returns an empty summary.
        Match m = Regex.Match(StringWithVariables, @"\(([^)]*)\)");
        if (!m.Groups[0].Success)
        {
            AdvLogger.LogWarning("Failed to extract arguments from name \"" + StringWithVariables + "\"", LogOptions.None);
            return summary;
        }
        string[] args = m.Groups[1].Value.Split(',');
        // Empty parentheses split into one empty argument and so give an empty summary. Example:
        // 'Gun(a=1.5,b=2)' gives a→1.5 and b→2.
        if (args[0].Length > 0)
        {
            for (int i = 0; i < args.Length; i++)
            {
                string[] data = args[i].Split('=');
                // The key is the first character before '=' and the value is parsed with the
                // invariant culture, so '.' is the decimal mark; a repeated letter makes Add
                // throw.
                summary.Add(data[0][0], float.Parse(data[1], CultureInfo.InvariantCulture));
            }
        }
        return summary;
    }

    /// <summary>
    /// Return wether the main construct has detected an enemy
    /// </summary>
    public static bool IsEnemyDetected(this IMainConstructBlock TheMainConstruct)
    {
        foreach (AIMainframe ai in TheMainConstruct.iBlockTypeStorage.MainframeStore.Blocks)
        {
            if (ai.Node != null)
            {
                foreach (TargetObject target in ai.Node.targetManager.GetPrioritisedTargetList())
                {
                    // Returns on the first non-null target of any mainframe that has a node.
                    if (target != null && !target.IsNull())
                        return true;
                }
            }
        }
        return false;
    }

    public static float Elevation(Vector3 dir1, Vector3 dir2)
    {
        // Each angle lies in the y–z plane and x is ignored; DeltaAngle gives the signed shortest
        // difference. Example: (0,1,0) is 0°, (0,0,1) is 90°, so the result is 90.
        float dir1y = Mathf.Atan2(dir1.z, dir1.y) * Mathf.Rad2Deg;
        float dir2y = Mathf.Atan2(dir2.z, dir2.y) * Mathf.Rad2Deg;
        return Mathf.DeltaAngle(dir1y, dir2y);
    }
}
