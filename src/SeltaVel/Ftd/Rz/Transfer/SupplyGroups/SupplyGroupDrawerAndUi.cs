using SeltaVel.Core.Constants;
using SeltaVel.Core.Drawing;
using UnityEngine;

namespace SeltaVel.Ftd.Rz.Transfer.SupplyGroups
{
	/// <summary>
	/// Shows the player's supply groups: a line from each member to the group's centre (coloured
	/// while the member is exchanging, grey otherwise), and after each redistribution a label with
	/// the material each member gave or took, moving along its line over one interval.
	/// </summary>
	public class SupplyGroupDrawerAndUi
	{
		private static SupplyGroupDrawerAndUi _instance;

		public static SupplyGroupDrawerAndUi Instance => _instance ?? (_instance = new SupplyGroupDrawerAndUi());

		private static readonly Color InactiveColour = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		private static SupplyGroupManager Groups => SupplyGroupProcessingFtdSingleton.Instance.SupplyGroups;

		public void DrawLinesInUpdate(bool onMap)
		{
			Vector3 camera = Get.CamData.Position;
			Color active = ResourceParameters.GetColor(enumResourceType.material);
			foreach (SupplyGroup group in Groups.Groups)
			{
				if (group.Team != GAME_STATE.MyTeam)
				{
					continue;
				}
				foreach (SupplyForce force in group.SupplyForces)
				{
					Vector3 from = force.Force.GetGamePositionOfForce();
					Vector3 to = group.GameworldCom;
					bool visible = force.Force.IsVisible;
					if (ShouldIDraw.Ask(onMap, camera, ref from, visible) && ShouldIDraw.AskButIgnoreDistance(onMap, ref to, visible))
					{
						VectorLines.i.Current.Line(from, to, force.WorthTransfering() ? active : InactiveColour, 1f);
					}
				}
			}
		}

		public void GuiEntry(bool onMap)
		{
			// Fraction of the interval since the last redistribution; after it the labels go.
			float t = Groups.TimeOfLastRedistribution.Since / SupplyGroupManager.TimeBetweenRedistributions;
			if (t > 1f)
			{
				return;
			}
			Vector3 camera = Get.CamData.Position;
			foreach (SupplyGroup group in Groups.Groups)
			{
				if (group.Team != GAME_STATE.MyTeam)
				{
					continue;
				}
				foreach (SupplyForce force in group.SupplyForces)
				{
					if (!force.WorthTransfering())
					{
						continue;
					}
					// Givers' labels travel to the centre, takers' labels from it.
					Vector3 member = force.Force.GetGamePositionOfForce();
					Vector3 position = force.MaterialChange < 0.0 ? Vector3.Lerp(member, group.GameworldCom, t) : Vector3.Lerp(group.GameworldCom, member, t);
					if (!ShouldIDraw.Ask(onMap, camera, position, force.Force.IsVisible, out Vector2 screen))
					{
						continue;
					}
					string text = (force.MaterialChange > 0.0 ? "+" : "") + Mathf.RoundToInt((float)force.MaterialChange);
					GUI.Label(new Rect(screen.x - 30f, screen.y - 10f, 60f, 20f), text);
				}
			}
		}
	}
}
