// Stand-ins for the rest of the engine that the scripts touch: Debug, PlayerPrefs (kept in a file under
// Application.persistentDataPath, which the environment variable GAME_DATA_DIR sets), Resources (the shipped
// Resources/ folder; blank placeholders for missing art and sound, null for prefabs), Input (nothing pressed),
// Screen, Application, assets, camera, audio, physics holders, attributes, the phone (AndroidJava*) and WWW (no network).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool quiet = Environment.GetEnvironmentVariable("GAME_QUIET") == "1";
		public static void Log(object m) { if (!quiet) Console.WriteLine(m); }
		public static void LogWarning(object m) { if (!quiet) Console.WriteLine("warning: " + m); }
		public static void LogError(object m) => Console.Error.WriteLine("error: " + m);
		public static void LogException(Exception e) => Console.Error.WriteLine(e);
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return values;
			}
		}
		public static void SetInt(string key, int value) => Values[key] = value.ToString();
		public static void SetFloat(string key, float value) => Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
		public static void SetString(string key, string value) => Values[key] = value;
		public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : def;
		public static float GetFloat(string key, float def = 0) => Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : def;
		public static string GetString(string key, string def = "") => Values.TryGetValue(key, out string v) ? v : def;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) => Values.Remove(key);
		public static void DeleteAll() => Values.Clear();
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			// Only Save writes the file, so keys set without a later Save are lost when the
			// process ends, unlike Unity, which also saves on quit.
			File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value ?? "")));
		}
		/// <summary>Forgets what is in memory, so that the next read loads the saved file (a new start).</summary>
		public static void Reload() => values = null;
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
		public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
	}

	public class Texture : Object { public int width = 1, height = 1; }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Nothing is decoded: this only reports whether data is non-empty and keeps the old width
		/// and height, unlike Unity, which resizes the texture to the loaded image.
		/// </summary>
		public bool LoadImage(byte[] data) => data != null && data.Length > 0;
	}
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
	}
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = 2000;
		public Material() { }
		/// <summary>
		/// renderQueue is not copied and stays 2000, unlike Unity, where the copy takes every
		/// property of the source material.
		/// </summary>
		public Material(Material m) { color = m.color; mainTexture = m.mainTexture; }
	}
	public class Shader : Object { }
	public class AudioClip : Object { public float length; }
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}

	public static class Resources
	{
		/// <summary>The folder that holds Resources/ (the program's own folder unless GAME_RESOURCES says otherwise).</summary>
		public static string root = Environment.GetEnvironmentVariable("GAME_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources");

		static TextAsset LoadText(string path)
		{
			foreach (string ext in new[] { ".json", ".txt" })
			{
				string file = Path.Combine(root, path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
		public static Object Load(string path) => (Object)LoadText(path) ?? new AudioClip { name = Path.GetFileName(path) };
		/// <summary>Prefabs are not written; the tests may put a blank one at a path here.</summary>
		public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static Object Load(string path, Type type)
		{
			if (type == typeof(TextAsset)) return LoadText(path);
			if (type == typeof(GameObject) || type == typeof(Object)) return prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
			Object placeholder = (Object)Activator.CreateInstance(type, true);
			placeholder.name = Path.GetFileName(path);
			return placeholder;
		}
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static void UnloadUnusedAssets() { }
	}

	public enum KeyCode { None = 0, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119, X = 120, Mouse0 = 323 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	// No player's hand here: nothing is ever pressed.
	public static class Input
	{
		public static bool GetKey(KeyCode k) => false;
		public static bool GetKeyDown(KeyCode k) => false;
		public static bool GetKeyUp(KeyCode k) => false;
		public static bool GetMouseButton(int b) => false;
		public static bool GetMouseButtonDown(int b) => false;
		public static bool GetMouseButtonUp(int b) => false;
		public static float GetAxis(string axis) => 0;
		public static Vector3 mousePosition => Vector3.zero;
		public static int touchCount => 0;
		public static Touch[] touches => new Touch[0];
		public static Touch GetTouch(int i) => throw new ArgumentOutOfRangeException(nameof(i), "no touch");
		public static bool multiTouchEnabled { get; set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 1136;
		public static Resolution currentResolution => new Resolution { width = width, height = height };
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
		public static int sleepTimeout;
		public static float dpi = 320;
	}
	public static class SleepTimeout { public const int NeverSleep = -1; }

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath => Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Path.GetTempPath(), "archery-game");
		public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
		public static bool isFocused => true;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static int targetFrameRate = 60;
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static string version => "1.0";
		public static void OpenURL(string url) { }
		/// <summary>
		/// Does nothing here; the program keeps running, unlike Unity, where the player closes.
		/// </summary>
		public static void Quit() { }
	}

	public static class Handheld { public static void Vibrate() { } }

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f, farClipPlane = 1000;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor;
		public CameraClearFlags clearFlags;
		/// <summary>
		/// With no camera tagged MainCamera this falls back to any camera, unlike Unity, which
		/// returns null.
		/// </summary>
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera") ?? FindObjectOfType<Camera>();
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return l.z == 0 ? new Vector3(Screen.width / 2f, Screen.height / 2f, 0) : new Vector3(Screen.width / 2f + l.x * f / l.z, Screen.height / 2f + l.y * f / l.z, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return transform.TransformPoint(new Vector3((p.x - Screen.width / 2f) * p.z / f, (p.y - Screen.height / 2f) * p.z / f, p.z));
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 at = ScreenToWorldPoint(new Vector3(p.x, p.y, 1));
			return new Ray(transform.position, at - transform.position);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) => origin + direction * d;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		/// <summary>
		/// material and sharedMaterial are one field here; in Unity the material getter first makes
		/// a copy for this renderer.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials = new Material[0];
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
	public class MeshFilter : Component { public Mesh mesh = new Mesh(); public Mesh sharedMesh { get { return mesh; } set { mesh = value; } } }
	public class LineRenderer : Renderer
	{
		public int positionCount;
		public void SetPosition(int i, Vector3 p) { }
	}
	public class TrailRenderer : Renderer { public float time; public void Clear() { } }
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
	public class Animator : Behaviour
	{
		public float speed = 1;
		public void Play(string state) { }
		public void SetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
		public void SetInteger(string name, int value) { }
		public void SetFloat(string name, float value) { }
	}
	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Both Play overloads leave isPlaying false, so code waiting for an animation to end never
		/// waits, unlike Unity, where it stays true while the clip plays.
		/// </summary>
		public bool Play() { isPlaying = false; return true; }
		public bool Play(string clip) { isPlaying = false; return true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioListener : Behaviour { public static float volume = 1; }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake;
		public float volume = 1, pitch = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// A muted source reports not playing here; in Unity mute only silences it and isPlaying is
		/// still true.
		/// </summary>
		public void Play() { isPlaying = clip != null && !mute; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	// Physics: plain holders of their values; nothing collides by itself here.
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic, detectCollisions = true;
		public float mass = 1, drag, angularDrag;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
		/// <summary>
		/// Velocity changes at once, not at the next physics step, and Acceleration is divided by
		/// mass like Force, unlike Unity, where it ignores mass. For example, f = (0, 10, 0), mass
		/// 2 and fixedDeltaTime 0.02 add (0, 0.1, 0).
		/// </summary>
		public void AddForce(Vector3 f, ForceMode mode) { velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? f / (mode == ForceMode.Impulse ? mass : 1) : f * Time.fixedDeltaTime / mass; }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion q) { transform.rotation = q; }
		public void Sleep() { velocity = Vector3.zero; }
	}
	/// <summary>
	/// Looks only on this object; Unity also finds a Rigidbody on a parent.
	/// </summary>
	public class Collider : Component { public bool enabled = true, isTrigger; public Rigidbody attachedRigidbody => GetComponent<Rigidbody>(); }
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
	public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }
	public class CapsuleCollider : Collider { public Vector3 center; public float radius = 0.5f, height = 2; }
	public class MeshCollider : Collider { public Mesh sharedMesh; }
	public struct ContactPoint { public Vector3 point, normal; public Collider thisCollider, otherCollider; }
	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public Rigidbody rigidbody;
		public Transform transform => gameObject?.transform;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Vector3 relativeVelocity;
	}
	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider?.transform;
	}
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static bool Raycast(Ray ray, out RaycastHit hit) { hit = default(RaycastHit); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { hit = default(RaycastHit); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { hit = default(RaycastHit); return false; }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => new RaycastHit[0];
		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }
	}
	/// <summary>
	/// NameToLayer answers 0 for any name, unlike Unity, which gives -1 for an unknown layer;
	/// GetMask is always 0, so every mask built from it selects nothing.
	/// </summary>
	public struct LayerMask { public int value; public static int NameToLayer(string name) => 0; public static int GetMask(params string[] names) => 0; }

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawSphere(Vector3 c, float r) { }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => "device";
		public static string deviceModel => "stand-in";
		public static string operatingSystem => Environment.OSVersion.ToString();
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string h) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float h = 8) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string n) { } }

	// The phone's Java side: calls do nothing; a static bool query answers false (no ad to show, nothing paid).
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string method, params object[] args) { }
		public T Call<T>(string method, params object[] args) => Answer<T>();
		public void CallStatic(string method, params object[] args) { }
		public T CallStatic<T>(string method, params object[] args) => Answer<T>();
		public T GetStatic<T>(string field) => Answer<T>();
		// A Java object asked for (the current activity, say) is another stand-in; any value is its default.
		static T Answer<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T);
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	// No network here: every request ends at once with an error.
	public class WWW : IEnumerator, IDisposable
	{
		public string url { get; }
		public WWW(string url) { this.url = url; }
		public WWW(string url, WWWForm form) : this(url) { }
		public bool isDone => true;
		public string error => "no network";
		public string text => "";
		public byte[] bytes => new byte[0];
		public Texture2D texture => new Texture2D(1, 1);
		public object Current => null;
		public bool MoveNext() => false;
		public void Reset() { }
		public void Dispose() { }
	}
	public class WWWForm
	{
		public void AddField(string name, string value) { }
		public void AddField(string name, int value) { }
	}
}
