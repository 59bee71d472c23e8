/*
 * Switches to qualification mode: the game type is set before the change; on awake a
 * QualificationMain component is created, the main coordinate frame moves to the planet's default
 * world position, a default instance is set up and resources become infinite; the qualification
 * GUI opens at start.
 */
using SeltaVel.Common.Modes;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.FromTheDepths.Game.UserInterfaces.Qualification;
using SeltaVel.Game;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Changing
{
	public class QualificationChangeSequence : ModeChangeSequence
	{
		public override void PriorToChange()
		{
			GAME_STATE.SetGameType(enumGameType.qualification);
		}

		public override void AwakeFromChange()
		{
			// This GameObject hosts the qualification's test manager, which sets up the screen.
			new GameObject().AddComponent<QualificationMain>();

			CoordFrameController.Instance.SetMainFrameUniverseCoords(SeltaVel.Ftd.Planets.Planet.i.File.Header.GetDefaultWorldPosition());
			SeltaVel.Ftd.Planets.Planet.i.SetupADefaultInstance();
			ResourceManager.SetResourcesInfinite();
		}

		public override void StartFromChange()
		{
			QualificationGUI.Instance.ActivateGui();
		}
	}
}
