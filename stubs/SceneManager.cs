// Stands in for Unity's scene manager: the host registers scenes, and a load replaces the scene at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static int active = -1, pending = -1;

		/// <summary>The host's build settings: the next build index builds its objects with this.</summary>
		public static void AddScene(string name, Action build) => scenes.Add((name, build));

		public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
		public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);
		public static Scene GetActiveScene() => Get(active);

		static Scene Get(int index) => index < 0 ? default : new Scene { name = scenes[index].name, buildIndex = index };

		/// <summary>Every object of the old scene goes; the new one wakes once all of it is built.</summary>
		internal static void LoadPending()
		{
			if (pending < 0) return;
			active = pending;
			pending = -1;
			Host.Unload();
			Host.suspended++;
			try { scenes[active].build(); }
			finally { Host.suspended--; }
			Host.AwakeAll();
		}

		internal static void Reset()
		{
			scenes.Clear();
			active = pending = -1;
		}
	}
}
