/*
 * Reads a saved construct from ES2 storage into a Blueprint, key by key. Each key is the
 * construct's path plus a field suffix. LoadConstructableToBlueprintObject builds the tagged path
 * and the item id translator. LoadConstructablePieceByPieceToBlueprint fills the fields, gives
 * defaults for optional keys, then calls itself for each subconstruct stored under "SC" plus its
 * index.
 */
using System;
using SeltaVel.PlayerProfiles;
using System.Linq;
using SeltaVel.Core.JsonPlus.Converters;
using UnityEngine;
using SeltaVel.Core.ConstructSpecialInfo;

public class Es2LoadCode
{
	public static Blueprint LoadConstructableToBlueprintObject(string path, int index = 0)
	{
		var translator = CLoad.GetItemIdTranslator(path);
		var blueprint = new Blueprint(new CreatorDetails());
		// Example: index 0 reads keys under path + "?tag=C0".
		LoadConstructablePieceByPieceToBlueprint(blueprint, path + "?tag=C" + index, translator);
		return blueprint;
	}

	public static void LoadConstructablePieceByPieceToBlueprint(Blueprint BP, string path, Func<int, int> translator)
	{
		// Without the item key nothing is read and the blueprint stays as constructed.
		if (!ES2.Exists(path + "I"))
		{
			return;
		}

		// The translator remaps stored item ids; when it is null the raw ids are kept.
		if (translator != null)
			BP.ItemNumber = translator(ES2.Load<int>(path + "I"));
		else
			BP.ItemNumber = ES2.Load<int>(path + "I");
		BP.LocalPosition = ES2.Load<Vector3>(path + "LP");
		BP.LocalRotation = ES2.Load<Quaternion>(path + "LR");
		BP.PersistentSubObjectIndex = ES2.Load<int>(path + "PSOID");
		BP.PersistentBlockIndex = ES2.Load<int>(path + "BLOCKOID");
		if (ES2.Exists(path + "FID"))
		{
			BP.ForceId = ES2.Load<int>(path + "FID");
		}

		if (ES2.Exists(path + "v"))
		{
			BP.GameVersion = ES2.Load<string>(path + "v");
		}
		else
		{
			BP.GameVersion = "NA";
		}

		if (ES2.Exists(path + "tbc"))
		{
			BP.TotalBlockCount = ES2.Load<int>(path + "tbc");
		}

		if (translator != null)
			BP.BlockIds = ES2.LoadArray<int>(path + "BI").Select(translator).ToArray();
		else
			BP.BlockIds = ES2.LoadArray<int>(path + "BI");
		BP.BLP = ES2.LoadArray<Vector3>(path + "BLP");
		BP.SetBLR(ES2.LoadArray<Quaternion>(path + "BLR"));
		BP.BP1 = ES2.LoadArray<Vector4>(path + "BP1");
		BP.BP2 = ES2.LoadArray<Vector4>(path + "BP2");
		if (ES2.Exists(path + "S"))
		{
			BP.BlockStringData = ES2.LoadArray<string>(path + "S");
			BP.BlockStringDataIds = ES2.LoadArray<int>(path + "SID");
		}
		else
		{
			BP.BlockStringData = new string[0];
			BP.BlockStringDataIds = new int[0];
		}

		if (ES2.Exists(path + "COL"))
			BP.COL = ES2.LoadArray<Color>(path + "COL");
		else
			BP.COL = new Color[32];
		if (ES2.Exists(path + "BCI"))
			BP.BCI = ES2.LoadArray<int>(path + "BCI");
		else
			BP.BCI = new int[BP.BlockIds.Length];
		if (ES2.Exists(path + "ZENLELIX"))
		{
			BP.ZENLELIX = new ConstructableSpecialInfo(ES2.LoadArray<float>(path + "ZENLELIX"));
		}

		if (ES2.Exists(path + "BEI"))
			BP.BEI = ES2.LoadArray<double>(path + "BEI");
		else
			BP.BEI = new double[0];
		BP.BlockState = new DeadState[BP.BlockCount];
		if (ES2.Exists(path + "LA"))
		{
			// The stored alive count is capped at the block count, for example 120 with 100 blocks
			// gives 100. The first AliveCount entries are then marked Alive.
			BP.AliveCount = Math.Min(ES2.Load<int>(path + "LA"), BP.BlockCount);
			for (int o = 0; o < BP.AliveCount; o++)
			{
				BP.BlockState[o] = DeadState.Alive;
			}
		}
		else
		{
			BP.AliveCount = BP.BlockCount;
		}

		if (ES2.Exists(path + "blueprintName"))
		{
			BP.blueprintName = ES2.Load<string>(path + "blueprintName");
		}
		else
		{
			BP.blueprintName = "Unnamed blueprint";
		}

		if (ES2.Exists(path + "blueprintVersion"))
		{
			BP.blueprintVersion = ES2.Load<int>(path + "blueprintVersion");
		}

		if (ES2.Exists(path + "designChanged"))
		{
			BP.designChanged = ES2.Load<bool>(path + "designChanged");
		}

		var subConstructIndex = 0;
		// Only a main construct reads subconstructs, so subconstructs are not searched for nested
		// ones.
		if (!BP.IsSubConstructable())
		{
			// When no count is stored, up to 100 subconstructs are tried.
			var subConstructCount = 100;
			if (ES2.Exists(path + "count"))
			{
				subConstructCount = ES2.Load<int>(path + "count");
			}

			subConstructIndex = 0;
			// Tries up to count + 3 indices and stops at the first missing "SC{n}I" key. With
			// count 2, indices 0 to 4 are tried until one is missing.
			while (subConstructIndex < subConstructCount + 3)
			{
				var subConstructPath = path + "SC" + subConstructIndex + "I";
				if (!ES2.Exists(subConstructPath))
				{
					break;
				}

				var subConstructBlueprint = BP.AddSubConstructable(new CreatorDetails());
				LoadConstructablePieceByPieceToBlueprint(subConstructBlueprint, path + "SC" + subConstructIndex, translator);
				subConstructIndex++;
			}
		}
	}
}
