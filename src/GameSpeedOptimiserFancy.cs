/*
 * A speed optimiser that adapts to frame rate only in single player, where the peer is neither
 * server nor client. There the physics step is lengthened to at least one frame and the slow
 * factor raised to at least 40 / fps. For example, at 20 fps the step becomes 0.05 and the factor
 * becomes 2, halving game speed. Networked games get their inputs back unchanged.
 */
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Attributes;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.Effects.Regulation;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.GridCasts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.ScrollingMessages;
using UnityEngine;
using Object = UnityEngine.Object;

public class GameSpeedOptimiserFancy : IGameSpeedOptimiser
{
	public float GetFixedDeltaTimeToAimFor(float startingDeltaTime, float fps)
	{
		if (!Net.IsServer && !Net.IsClient)
		{
			return Mathf.Max(startingDeltaTime, 1f/fps);
		}
		
		return startingDeltaTime;
	}

	public float GetGameSpeed(float gameSpeed, float fps)
	{
		if (!Net.IsServer && !Net.IsClient)
		{
			return Mathf.Max(gameSpeed, 40f/fps);
		}
		
		return gameSpeed;
	}
}
