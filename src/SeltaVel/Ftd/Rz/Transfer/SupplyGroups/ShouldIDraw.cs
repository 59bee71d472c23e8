/*
 * Decides whether a marker at a game position should be drawn: in map view by whether the position
 * lands on the GUI, otherwise by whether it lies within the squared marker draw distance of the
 * camera, and never when visible is false. The overloads differ only in what else they hand back:
 * a screen position, nothing, or the position rewritten into map space.
 */
using System.Runtime.CompilerServices;
using SeltaVel.Core.Constants;
using UnityEngine;

namespace SeltaVel.Ftd.Rz.Transfer.SupplyGroups
{
	public static class ShouldIDraw
	{
		public static bool Ask(bool onMap, Vector3 cam, Vector3 thing, bool visible, out Vector2 screenXy)
		{
			if (!visible)
			{
				screenXy = Vector2.zero;
				return false;
			}
			if (onMap)
			{
				bool onGui;
				screenXy = SeltaVel.FromTheDepths.Planets.Map.MapToWorld.GamePositionToGui(thing, out onGui);
				return onGui;
			}
			if ((cam - thing).sqrMagnitude < GameConstants.InGameDrawDistanceForMarkers_Squared)
			{
				bool onScreen;
				screenXy = Get.CamData.CameraTransformer.GameToScreen(thing, out onScreen, true);
				// Within range this returns true whatever GameToScreen reports through onScreen.
				return true;
			}
			screenXy = Vector2.zero;
			return false;
		}

		public static bool Ask(bool onMap, Vector3 cam, Vector3 thing, bool visible)
		{
			return visible && ((onMap && global::SeltaVel.FromTheDepths.Planets.Map.MapToWorld.IsGamePositionOnGui(thing, 0f)) || (!onMap && (cam - thing).sqrMagnitude < GameConstants.InGameDrawDistanceForMarkers_Squared));
		}

		public static bool Ask(bool onMap, Vector3 cam, ref Vector3 thing, bool visible)
		{
			if (!visible)
			{
				return false;
			}
			if (onMap)
			{
				// Visibility is tested before thing is overwritten, since afterwards it holds a
				// map-space position.
				bool onGui = global::SeltaVel.FromTheDepths.Planets.Map.MapToWorld.IsGamePositionOnGui(thing, 0f);
				thing = global::SeltaVel.FromTheDepths.Planets.Map.MapToWorld.GameToGameOnMap(thing);
				return onGui;
			}
			return (cam - thing).sqrMagnitude < GameConstants.InGameDrawDistanceForMarkers_Squared;
		}

		/// <summary>
		/// Returns visible in both views; only in map view is thing also rewritten.
		/// </summary>
		public static bool AskButIgnoreDistance(bool onMap, ref Vector3 thing, bool visible)
		{
			if (!visible)
			{
				return false;
			}
			if (onMap)
			{
				thing = global::SeltaVel.FromTheDepths.Planets.Map.MapToWorld.GameToGameOnMap(thing);
				return true;
			}
			return true;
		}
	}
}
