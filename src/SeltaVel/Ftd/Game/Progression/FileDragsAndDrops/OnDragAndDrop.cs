/*
 * Handles files dropped onto the game window by routing each path on its extension. A .blueprint
 * file is spawned as a vehicle, but only in the single-player designer. A .txt file opens in a log
 * viewer, and other extensions are ignored. The drop's screen point is carried through to
 * blueprint spawning, where it becomes a camera ray that sets where the vehicle appears and which
 * way it faces.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Constants;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Examples.Log;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Progression.FileDragsAndDrops
{
	public static class OnDragAndDrop
	{
		public static void Callback(DragDropCommand obj)
		{
			foreach (string path in obj.Files)
			{
				FileInfo fileInfo = new FileInfo(path);
				string extension = fileInfo.Extension;
				// The comparisons are exact and case-sensitive, so a file ending in .TXT or
				// .Blueprint falls through and is skipped.
				if (extension != null)
				{
					if (extension == ".blueprint")
					{
						OnDragAndDrop.TryBlueprint(fileInfo, obj.ScreenPoint);
						continue;
					}
					if (extension == ".txt")
					{
						OnDragAndDrop.TryLog(fileInfo);
						continue;
					}
				}
			}
		}

		private static void TryLog(FileInfo fileInfo)
		{
			// Each dropped text file gets its own log window, built from a one-file list and
			// focused straight away.
			new LogUi(new LogFinderList(new List<FileInfo>
			{
				fileInfo
			})).ActivateGui(GuiActivateType.ActivateAndFocus);
		}

		private static void TryBlueprint(FileInfo fileInfo, Vector2 objScreenPoint)
		{
			// Outside the single-player designer, a dropped blueprint does nothing at all.
			if (InstanceSpecification.i.Header.IsSinglePlayerDesigner)
			{
				// ScreenPointToRay measures y from the bottom of the screen, so y is flipped
				// against Screen.height. For example, y = 100 on a 1080-pixel-high screen becomes
				// 980.
				objScreenPoint.y = Screen.height - objScreenPoint.y;
				Ray ray = SeltaVel.Core.Constants.Get.CamData.Main.ScreenPointToRay(objScreenPoint);
				FilesystemFileSource fileSource = new FilesystemFileSource(fileInfo.FullName, false);
				BlueprintFile blueprintFile = new BlueprintFile(fileSource, true);
				Blueprint blueprint = blueprintFile.Load(true);
				// The spawn point is 100 units along the ray from the camera. The vehicle faces
				// back toward the camera, with roll and pitch removed so it sits level.
				Vector3 spawnPosition = ray.origin + ray.direction * 100f;
				Quaternion spawnRotation = Quaternion.LookRotation(-ray.direction);
				spawnRotation = spawnRotation.RemoveRollAndPitch();
				// The frame-relative spawn point is converted to a universal position through the
				// main planet frame before positioning.
				BlueprintPositioning blueprintPositioning = new BlueprintPositioning(PlanetList.MainFrame.FramePositionToUniversalPosition(spawnPosition), spawnRotation);
				// The blueprint spawns for the local team with IgnoreDamage and Creative set, and
				// its name is assigned to the force.
				new BlueprintInitialisation().Run(blueprintPositioning, new Blueprint2Construct(blueprint, SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative)
				{
					AssignNameToForce = true
				}, GAME_STATE.MyTeam);
			}
		}
	}
}
