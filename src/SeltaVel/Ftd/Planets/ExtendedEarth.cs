/*
 * Keeps a large flat object just below the sea bed, centred on the camera in x and z, and resizes
 * it depending on whether a map or lobby menu is open. Awake publishes the instance, Start sets
 * the height once, and Update repeats the height, follows the camera and picks the scale every
 * frame.
 */
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Ftd.Multiplayer.Lobby;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;
using NewLobby = SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;

namespace SeltaVel.Ftd.Planets
{
	public class ExtendedEarth : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake, so the last instance to wake is the one held here.
		/// </summary>
		public static ExtendedEarth Instance;

		public void Awake()
		{
			Instance = this;
		}

		public void Start()
		{
			Vector3 position = transform.position;
			position.y = WorldSpecification.i.BoardLayout.SeaBed - 0.25f;
			transform.position = position;
		}

		public void Update()
		{
			Vector3 position = CameraManager.GetSingleton().Position;
			position.y = WorldSpecification.i.BoardLayout.SeaBed - 0.25f;
			transform.position = position;
			// The null-conditional chain gives null when there is no last lobby or its Ui is null,
			// and null == true is false, so the in-game scale is used.
			if (((GuiAbstractBase)WorldMap.Instance).MenuActive || NewLobby.TheLobby.LastLobby?.Ui?.MenuActive == true)
			{
				SetScale(ExtendedEarthScale.Map);
			}
			else
			{
				SetScale(ExtendedEarthScale.InGame);
			}
		}

		public void SetScale(ExtendedEarthScale newScale)
		{
			if (newScale == ExtendedEarthScale.InGame)
			{
				// Only the horizontal axes are stretched; with the 0.25 drop below the sea bed
				// this gives a wide, thin layer.
				transform.localScale = new Vector3(8500f, 1f, 8500f);
			}
			else
			{
				transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
	}
}
