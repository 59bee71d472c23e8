// Stand-in for the engine's SceneManager, written from its callers: records the scene asked for; scenes are not written, so none is built.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		private static readonly List<Scene> s_Requested = new List<Scene>();
		private static Scene s_Active = new Scene("", 0);

		public static Scene ActiveScene
		{
			get
			{
				return s_Active;
			}
		}

		public static List<Scene> RequestedScenes
		{
			get
			{
				return new List<Scene>(s_Requested);
			}
		}

		public static int sceneCount
		{
			get
			{
				return 1;
			}
		}

		public static Scene GetActiveScene()
		{
			return s_Active;
		}

		public static bool SetActiveScene(Scene scene)
		{
			s_Active = scene;
			return true;
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Scene s = new Scene(sceneName, -1);
			s_Requested.Add(s);
			if (mode == LoadSceneMode.Single)
			{
				s_Active = s;
			}
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			Scene s = new Scene("Scene " + sceneBuildIndex, sceneBuildIndex);
			s_Requested.Add(s);
			if (mode == LoadSceneMode.Single)
			{
				s_Active = s;
			}
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
			return new AsyncOperation();
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			LoadScene(sceneName, mode);
			return new AsyncOperation();
		}
	}
}
