/*
 * Save flattens a blueprint into SlotData and ComponentData records and writes them as indented
 * JSON, replacing the slot's file. Load reads that JSON back and rebuilds the blueprint at the
 * size the caller passes. Component types and the load type are stored as integer ids, and
 * parameters as plain floats in index order, so a value's position is all that ties it to its
 * setting. Both methods take the path from SlotFile, so they agree on where each slot lives.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Ftd.Missiles.Ui;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Blueprints
{
	/// <summary>
	/// The missile editor's save slots: each slot keeps one missile design (name, launch settings,
	/// and each component's type, parameters and smoke colour) in a JSON file of its own. The
	/// folder ("Missile Slots" under the game's folder) and file names are chosen here.
	/// </summary>
	public static class MissileBlueprintPersistence
	{
		private class SlotData
		{
			public string Name;
			public float WarheadArmTime;
			public float GuidanceDelay;
			public float PreLockThrust;
			public int LoadType;
			public List<ComponentData> Components = new List<ComponentData>();
		}

		private class ComponentData
		{
			public int Type;
			public List<float> Parameters = new List<float>();
			public float[] SmokeColor;
		}

		private static FileInfo SlotFile(int slot)
		{
			DirectoryInfo folder = new DirectoryInfo(Path.Combine(Get.PermanentPaths.RootDir().FullName, "Missile Slots"));
			// The slot number goes into the name unchecked, e.g. slot 3 gives "slot3.json".
			return new FileInfo(Path.Combine(folder.FullName, "slot" + slot + ".json"));
		}

		public static void Save(int slot, MissileBlueprint blueprint)
		{
			SlotData data = new SlotData
			{
				Name = blueprint.Name,
				WarheadArmTime = blueprint.WarheadArmTime,
				GuidanceDelay = blueprint.GuidanceDelay,
				PreLockThrust = blueprint.PreLockThrust,
				LoadType = blueprint.LoadType.Id
			};
			foreach (MissileComponent component in blueprint.Components)
			{
				ComponentData componentData = new ComponentData { Type = (int)component.componentType };
				// Only the values are kept, by position; no parameter names are written.
				for (int i = 0; i < component.parameters.Count; i++)
				{
					componentData.Parameters.Add(component.parameters[i].Value);
				}
				Color smoke = component.parameters.SmokeColor.Us;
				componentData.SmokeColor = new[] { smoke.r, smoke.g, smoke.b, smoke.a };
				data.Components.Add(componentData);
			}
			FileInfo file = SlotFile(slot);
			// Creates the folder on the first save and does nothing when it already exists.
			Directory.CreateDirectory(file.DirectoryName);
			File.WriteAllText(file.FullName, JsonConvert.SerializeObject(data, Formatting.Indented));
		}

		/// <summary>The design in the slot, built at the given size; null for an empty or unreadable slot.</summary>
		public static MissileBlueprint Load(int slot, MissileSize size)
		{
			FileInfo file = SlotFile(slot);
			if (!file.Exists)
			{
				return null;
			}
			SlotData data;
			try
			{
				// Only malformed JSON becomes null here; other exceptions from reading the file
				// reach the caller.
				data = JsonConvert.DeserializeObject<SlotData>(File.ReadAllText(file.FullName));
			}
			catch (JsonException)
			{
				return null;
			}
			// A file holding just the JSON literal null deserialises to null.
			if (data == null)
			{
				return null;
			}
			MissileBlueprint blueprint = new MissileBlueprint(size)
			{
				Name = data.Name ?? MissileBlueprint.DefaultName,
				WarheadArmTime = data.WarheadArmTime,
				GuidanceDelay = data.GuidanceDelay,
				PreLockThrust = data.PreLockThrust
			};
			// An unknown load id leaves the LoadType the constructor gave.
			if (MissileLoad.AvailableLoads.TryGetValue(data.LoadType, out MissileLoad load))
			{
				blueprint.LoadType = load;
			}
			foreach (ComponentData componentData in data.Components)
			{
				MissileComponent component = R_Missiles.GetNewMissileComponent((enumMissileComponentType)componentData.Type, size, new UIParameterBag(0u));
				// Copies only as many values as both sides have, e.g. 5 saved against 3 current
				// parameters sets the first 3, while missing ones keep the new component's
				// defaults.
				for (int i = 0; i < componentData.Parameters.Count && i < component.parameters.Count; i++)
				{
					component.SetParameterValue(i, componentData.Parameters[i]);
				}
				// A colour array of any length other than four is ignored.
				if (componentData.SmokeColor != null && componentData.SmokeColor.Length == 4)
				{
					Color smoke = new Color(componentData.SmokeColor[0], componentData.SmokeColor[1], componentData.SmokeColor[2], componentData.SmokeColor[3]);
					component.parameters.SmokeColor.ControlSyncType(smoke, ChangeResponseType.LocalChangeRemote);
				}
				blueprint.Components.Add(component);
			}
			return blueprint;
		}
	}
}
