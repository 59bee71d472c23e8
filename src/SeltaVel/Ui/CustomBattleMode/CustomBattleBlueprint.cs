/*
 * Refers to a blueprint by file name or file, then lazily loads and caches the file, the parsed
 * blueprint, the vehicle list, the material cost and the block count. Setting FileName clears
 * File, setting File clears Blueprint, and setting Blueprint clears the three derived caches, so
 * each change invalidates everything downstream of it. The JSON-ignored members are all rebuilt on
 * demand from the file name and location flag.
 */
using System;
using System.Linq;
using Assets.Scripts.Persistence;
using SeltaVel.Core.FilesAndFolders;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Ui.CustomBattleMode
{
	[Serializable]
	public class CustomBattleBlueprint
	{
		/// <summary>
		/// NaN marks the cost as not yet computed.
		/// </summary>
		private float _materialCost = float.NaN;

		/// <summary>
		/// 0 marks the count as not yet computed, so a blueprint with no blocks is recounted on
		/// each read.
		/// </summary>
		private int _blockCount = 0;

		public string _fileName;

		private BlueprintFile _file;

		private global::Blueprint _blueprint;

		private CustomBattleSetupVehicle[] _vehicles;

		public bool IsInFtd = true;

		public float SpawnAngle = 0f;

		public float SpawnAltitude = 0f;

		[JsonIgnore]
		public Vector3 GLobalPosition;

		[JsonIgnore]
		public Quaternion GLobalRotation;

		public string FileName
		{
			get
			{
				return _fileName;
			}
			set
			{
				if (_fileName != value)
				{
					_fileName = value;
					File = null;
				}
			}
		}

		[JsonIgnore]
		public BlueprintFile File
		{
			get
			{
				if (_file == null && FileName != null)
				{
					if (IsInFtd)
					{
						// When IsInFtd is set, the name plus a .blueprint extension is looked up
						// in the game's combined blueprint folder; otherwise FileName is used as a
						// filesystem path.
						_file = GameFolders.GetCombinedBlueprintFolder(false).GetFile(FileName + ".blueprint", false);
					}
					else
					{
						_file = new BlueprintFile(new FilesystemFileSource(FileName, false), true);
					}
					// A missing file leaves _file null, so the next read tries the lookup again.
					if (!_file.Exists)
					{
						_file = null;
					}
				}
				return _file;
			}
			set
			{
				if (_file != value)
				{
					_file = value;
					Blueprint = null;
				}
			}
		}

		[JsonIgnore]
		public global::Blueprint Blueprint
		{
			get
			{
				if (_blueprint == null && File != null)
				{
					_blueprint = File.Load(true);
				}
				return _blueprint;
			}
			set
			{
				_blueprint = value;
				_vehicles = null;
				_materialCost = float.NaN;
				_blockCount = 0;
			}
		}

		[JsonIgnore]
		public System.Collections.Generic.IEnumerable<CustomBattleSetupVehicle> Vehicles
		{
			get
			{
				if (_vehicles == null && Blueprint != null)
				{
					// The root blueprint comes first, followed by each entry of SCs whose
					// IsSubConstructable() is false; for example, a root with three SCs, one of
					// them sub-constructable, yields three vehicles.
					_vehicles = System.Linq.Enumerable.ToArray<CustomBattleSetupVehicle>(System.Linq.Enumerable.Select(System.Linq.Enumerable.Concat(new global::Blueprint[1] { Blueprint }, Blueprint.SCs.FindAll(bp => !bp.IsSubConstructable())), (global::Blueprint bp) => new CustomBattleSetupVehicle(bp)));
				}
				// Without a blueprint there are no vehicles, so callers can count and list them.
				return _vehicles ?? System.Linq.Enumerable.Empty<CustomBattleSetupVehicle>();
			}
		}

		[JsonIgnore]
		public int VehicleCount => System.Linq.Enumerable.Count(Vehicles);

		[JsonIgnore]
		public float MaterialCost
		{
			get
			{
				if (float.IsNaN(_materialCost))
				{
					// Without a blueprint the cost stays NaN, so the next read retries it.
					_materialCost = Blueprint?.CalculateResourceCost(ValueQueryType.SubsAndDrones).Material ?? float.NaN;
				}
				return _materialCost;
			}
		}

		[JsonIgnore]
		public int BlockCount
		{
			get
			{
				if (_blockCount == 0 && Blueprint != null)
				{
					_blockCount = Blueprint.CalculateTotalBlockCount();
				}
				return _blockCount;
			}
		}

		[JsonIgnore]
		public string Name => Blueprint?.blueprintName;

		public CustomBattleBlueprint(BlueprintFile file)
		{
			File = file;
		}

		public CustomBattleBlueprint(string fileName, bool isInFtd = true)
		{
			IsInFtd = isInFtd;
			FileName = fileName;
		}

		public CustomBattleBlueprint()
		{
		}
	}
}
