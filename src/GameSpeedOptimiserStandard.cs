/*
 * The default speed optimiser: it returns the starting fixed step and the requested slow factor
 * unchanged, so frame rate never changes game speed or the physics step length.
 */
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

public class GameSpeedOptimiserStandard : IGameSpeedOptimiser
{
	public float GetFixedDeltaTimeToAimFor(float startingDeltaTime, float fps)
	{
		return startingDeltaTime;
	}

	public float GetGameSpeed(float gameSpeed, float fps)
	{
		return gameSpeed;
	}
}
