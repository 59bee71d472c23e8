/*
 * Finds a network view in the scene whose view ID text matches a formatted scene ID and level
 * prefix, storing the first match in foundView.
 */
using System;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

public class NetworkViewFinder : MonoBehaviour
{
	public static ILocFile _locFile;

	static NetworkViewFinder()
	{
		NetworkViewFinder._locFile = Loc.GetFile("LastCompilation_NetworkViewFinder");
	}

	public void FindViewID()
	{
		UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(NetworkView));
		// The target text comes from the localisation entry, so a match needs it to equal
		// NetworkViewID.ToString output exactly; with no match, foundView keeps its old value.
		string value = NetworkViewFinder._locFile.Format("String_LevelPrefix", "SceneID: {0} Level Prefix: {1}", new object[] { this.IDToLookFor, this.levelPrefixToLookFor });
		UnityEngine.Object[] array = objects;
		for (int i = 0; i < array.Length; i++)
		{
			string value2 = ((NetworkView)array[i]).viewID.ToString();
			if (value2 == value)
			{
				this.foundView = ((NetworkView)array[i]);
				break;
			}
		}
	}

	public int IDToLookFor;

	public int levelPrefixToLookFor;

	public NetworkView foundView;
}
