// Stand-in for the engine's SceneManager, written from its callers: the scenes of the build by name, each built by
// the action the program's start gives for it (scenes are not written). A load asked for is done at the start of the
// next frame: the objects of the scene before go (but those kept by DontDestroyOnLoad), then the scene is built.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		private static readonly List<string> s_Names = new List<string>();
		private static readonly List<Action> s_Builds = new List<Action>();
		private static Scene s_Active = new Scene("", 0);
		private static int s_Pending = -1;

		public static Scene ActiveScene
		{
			get
			{
				return s_Active;
			}
		}

		public static int sceneCount
		{
			get
			{
				return 1;
			}
		}

		/// <summary>Adds a scene to the build, after those added before it; the action makes what the scene holds.</summary>
		public static void EngineAddScene(string name, Action build)
		{
			s_Names.Add(name);
			s_Builds.Add(build);
		}

		/// <summary>Does the load asked for, if any: the engine's work at the start of a frame.</summary>
		public static void EngineLoadPending()
		{
			int index = s_Pending;
			if (index < 0)
			{
				return;
			}
			s_Pending = -1;
			foreach (GameObject go in GameObject.EngineAllInScene())
			{
				if (go.transform.parent == null && !go.EngineKeptOnLoad)
				{
					go.EngineDestroyNow();
				}
			}
			s_Active = new Scene(s_Names[index], index);
			Time.timeSinceLevelLoad = 0f;
			s_Builds[index]();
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
			LoadScene(s_Names.IndexOf(sceneName), mode);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= s_Names.Count)
			{
				Debug.LogError("Scene " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
				return;
			}
			s_Pending = sceneBuildIndex;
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
