// Stand-in for UnityEngine.SceneManagement: records which scene is active. Scenes themselves are not
// written; loading one drops the objects that DontDestroyOnLoad did not keep.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
		public float progress => isDone ? 1f : 0.9f;
		public int priority;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		public bool IsValid() => name != null;
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		static Scene active = new Scene { name = "Loading" };
		static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
		/// <summary>Every scene made active, in order (read by the start program and the tests).</summary>
		public static readonly List<string> history = new List<string>();

		public static Scene GetActiveScene() => active;
		public static void LoadScene(string name) => Activate(name);
		public static void LoadScene(string name, LoadSceneMode mode) => Activate(name);
		public static void LoadScene(int index) => Activate("scene" + index);
		public static AsyncOperation LoadSceneAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { scene = name };
			pending.Add(op);
			return op;
		}
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) => LoadSceneAsync(name);

		static void Activate(string name)
		{
			Engine.UnloadScene();
			active = new Scene { name = name, buildIndex = history.Count };
			history.Add(name);
		}

		// At the end of a frame, an asynchronous load whose activation is allowed becomes the active scene.
		internal static void ActivatePending()
		{
			foreach (AsyncOperation op in pending.ToArray())
				if (op.allowSceneActivation)
				{
					pending.Remove(op);
					Activate(op.scene);
					op.isDone = true;
				}
		}

		internal static void Reset()
		{
			pending.Clear();
			history.Clear();
			active = new Scene { name = "Loading" };
		}
	}
}
