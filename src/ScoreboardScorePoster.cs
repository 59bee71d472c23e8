/*
 * Posts a score to a Steam leaderboard named from the faction and mission numbers. The constructor
 * starts a coroutine; displayName is not passed on. The coroutine requests the board and polls
 * SteamWrapperAchievements each frame. It gives up on timeout, otherwise tries the upload, and
 * plays a success or failure sound based on the result.
 */
using System.Collections;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using UnityEngine;

public class ScoreboardScorePoster
{
	public ScoreboardScorePoster(string displayName, int score, int missionNo, int factionID)
	{
		CoroutineLaunch.StartThisCoroutine(PostScore_Steam(score, missionNo, factionID));
    }

	public IEnumerator PostScore_Steam(int score, int missionNo, int factionID)
	{
	    SteamWrapperAchievements swa = SteamWrapperAchievements.Instance;

		// For factionID 3 and missionNo 12 the board name is "F3M12".
		var leaderboardName = "F" + factionID + "M" + missionNo;
		Debug.Log("Requesting leaderboard name" + leaderboardName);
		swa.RequestLeaderboard(leaderboardName);

		float startTime = Time.time;
		while (true)
		{
			// Time out the request after 10 seconds
			if (Time.time - startTime > 10f)
			{
				Debug.Log("Post score timeout");
				yield break;
			}
			// Downloading or downloaded stops polling and moves on to the upload.
			if (swa.state == SteamWrapperAchievements.enumState.downloading || swa.state == SteamWrapperAchievements.enumState.downloaded)
			{
				break;
			}
			// Error or idle also stops polling and still continues to the upload attempt; only the
			// timeout returns with no upload.
			if (swa.state == SteamWrapperAchievements.enumState.error || swa.state == SteamWrapperAchievements.enumState.idle)
			{
				Debug.Log("Post score error or reset to idle");
				break;
			}
			// Yielding null waits one frame between state checks, so the timeout is measured
			// against Time.time across frames.
			yield return null;
		}

		if (swa.UploadLeaderboardResult(score, leaderboardName))
		{

			GUISoundManager.GetSingleton().PlaySuccess();
			Debug.Log("Post score success");
		}
		else
		{
			GUISoundManager.GetSingleton().PlayFailure();
			Debug.Log("Post score failure, at upload time");
		}

	    yield break;
	}
}
