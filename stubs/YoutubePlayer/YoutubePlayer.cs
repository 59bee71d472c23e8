// Stand-in for the YoutubePlayer asset's player component, written from its callers: it keeps the address it is given and
// plays it on its video player, which (with no network here) shows nothing.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;

public class YoutubePlayer : MonoBehaviour
{
	private static readonly Regex VideoIdPattern = new Regex(@"(?:youtube\.com/(?:watch\?(?:.*&)?v=|embed/|v/|shorts/)|youtu\.be/)([A-Za-z0-9_-]{11})");

	public string youtubeUrl;
	public VideoPlayer videoPlayer;
	public UnityEvent OnVideoFinished = new UnityEvent();

	public float currentVideoDuration
	{
		get
		{
			return Player().time >= 0 ? (float)Player().time : 0f;
		}
	}

	public float totalVideoDuration
	{
		get
		{
			float rate = Player().frameRate;
			return rate > 0f ? Player().frameCount / rate : 0f;
		}
	}

	/// <summary>
	/// Finds the 11-character video id in a watch, short or embed address and gives the plain watch address.
	/// </summary>
	public static bool TryNormalizeYoutubeUrl(string url, out string normalizedUrl)
	{
		normalizedUrl = null;
		if (string.IsNullOrEmpty(url))
		{
			return false;
		}
		Match match = VideoIdPattern.Match(url);
		if (!match.Success)
		{
			return false;
		}
		normalizedUrl = "https://youtube.com/watch?v=" + match.Groups[1].Value;
		return true;
	}

	public void Play(string url)
	{
		string normalizedUrl;
		youtubeUrl = TryNormalizeYoutubeUrl(url, out normalizedUrl) ? normalizedUrl : url;
		Play();
	}

	public void Play()
	{
		Player().Play();
	}

	public void Pause()
	{
		Player().Pause();
	}

	public void Stop()
	{
		Player().Stop();
	}

	public void Seek(float time)
	{
		Player().time = time;
	}

	private VideoPlayer Player()
	{
		if (videoPlayer == null)
		{
			videoPlayer = GetComponent<VideoPlayer>() ?? gameObject.AddComponent<VideoPlayer>();
		}
		return videoPlayer;
	}
}
