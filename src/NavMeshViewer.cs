/*
 * A debug overlay that, on each GUI pass, finds the pathfinding grid node under this object. It
 * then labels each node in a 60 by 60 block around it from the first up-to-date nav solution
 * referencing that node. The label shows that solution's distance modifier and the whole seconds
 * remaining until its Eta.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using static SeltaVel.Core.UniverseRepresentation.UniMath;
using SeltaVel.Pathfinding.Agents;
using SeltaVel.Pathfinding.Grids;
using UnityEngine;

public class NavMeshViewer : MonoBehaviour
{
	public void OnGUI()
	{
		PathfindingFrameData data = PathfindingGridManager.Instance.GetData(null);
		PathfindingGridNode node = data.GetNode(MainFrame.FramePositionToUniversalPosition(base.transform.position).ToSingle());
		int totalGridX = node.TotalGridX;
		int totalGridY = node.TotalGridY;
		int range = 30;
		// Runs from 30 below to 29 above the centre on each axis, giving 60 columns by 60 rows.
		for (int i = totalGridX - range; i < totalGridX + range; i++)
		{
			for (int j = totalGridY - range; j < totalGridY + range; j++)
			{
				PathfindingGridNode gridNode = data.GetNode(i, j);
				Vector3d universalPosition = gridNode.UniversalPositionAtWaterLevel(null);
				Vector3 worldPos = MainFrame.UniversalPositionToFramePosition(universalPosition);
				Vector2 guiPosition = CameraManager.GetSingleton().WorldToGUI_DontNormaliseGuiCoords(worldPos);
				if (gridNode.NavSolutionReferences == null || gridNode.NavSolutionReferences.ReferenceCount <= 0)
				{
					continue;
				}
				for (int k = 0; k < gridNode.NavSolutionReferences.ReferenceCount; k++)
				{
					NavSolutionReference navSolutionReference = gridNode.NavSolutionReferences.AllReferences[k];
					NavSolution solution = navSolutionReference.Solution;
					if (!solution.OutOfDate)
					{
						// The seconds shown are Eta minus the current time, rounded, so an Eta
						// 12.6 seconds ahead shows 13s; the break labels only the first valid
						// solution.
						GUI.Label(new Rect(guiPosition.x, guiPosition.y, 100f, 20f), string.Format("{0} {1}s", Rounding.R3(navSolutionReference.GetModifierForDistance()), Mathf.Round(navSolutionReference.Eta - Time.time)));
						break;
					}
				}
			}
		}
	}
}
