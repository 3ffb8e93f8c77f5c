// Stands in for the Unity engine, which can't run here: only the members that the scripts call,
// plus the host's few calls (Engine, new GameObject, AddComponent, Animation.AddClip). Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(float due, Action run)> timers = new List<(float, Action)>();
		public static string[] scenes = { };
		public static Action<string> build;

		// One frame of the given length; `release` is the key the player lets go of in it.
		public static void Frame(float seconds, KeyCode? release = null)
		{
			Input.up = release;
			Time.smoothDeltaTime = seconds * Time.timeScale;
			Time.timeSinceLevelLoad += Time.smoothDeltaTime;
			Run("Start");
			Run("Update");
			foreach (var t in timers.Where(t => t.due <= Time.timeSinceLevelLoad).ToList())
			{
				timers.Remove(t);
				t.run();
			}
			Run("LateUpdate");
			Input.up = null;
		}

		static void Run(string method)
		{
			foreach (GameObject o in objects.ToArray())
			{
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
				{
					if (o.activeInHierarchy && b.enabled && b.started == (method != "Start"))
					{
						b.started = true;
						b.Call(method);
					}
				}
			}
		}
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// Only a null check here; Unity's bool conversion also gives false for a destroyed object.
		/// </summary>
		public static implicit operator bool(Object o) => o != null;
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal object Call(string method, params object[] args) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

		public void Invoke(string method, float seconds) => Engine.timers.Add((Time.timeSinceLevelLoad + seconds, () => Call(method)));

		public void StartCoroutine(string method) => Step((IEnumerator)Call(method));

		void Step(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				Engine.timers.Add((Time.timeSinceLevelLoad + ((routine.Current as WaitForSeconds)?.seconds ?? 0), () => Step(routine)));
			}
		}

		public static void print(object message) => Console.WriteLine(message);
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Only sets the flag; Unity also calls OnEnable or OnDisable on the object's scripts.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			(c as MonoBehaviour)?.Call("Awake");
			return c;
		}

		/// <summary>
		/// A method no script has is skipped silently; Unity by default reports an error when no
		/// receiver is found.
		/// </summary>
		public void SendMessage(string method, object value)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
			{
				b.Call(method, value);
			}
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = N.Quaternion.Identity;
		public Transform parent;
		public Vector3 eulerAngles => rotation.eulerAngles;

		/// <summary>
		/// Matches only direct children by exact name; Unity's Find also accepts a slash-separated
		/// path.
		/// </summary>
		public Transform Find(string name) => Engine.objects.FirstOrDefault(o => o.transform.parent == this && o.name == name)?.transform;

		public void Rotate(float x, float y, float z) => rotation = rotation.q * Quaternion.Euler(x, y, z).q;
	}

	public struct Vector3
	{
		internal N.Vector3 v;
		public float x => v.X;
		public float y => v.Y;
		public float z => v.Z;
		public static Vector3 zero => default;
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 back => new Vector3(0, 0, -1);

		public Vector3(float x, float y, float z) { v = new N.Vector3(x, y, z); }

		public static implicit operator Vector3(N.Vector3 v) => new Vector3 { v = v };
		public static Vector3 operator +(Vector3 a, Vector3 b) => a.v + b.v;
		public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a.v, b.v);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Quaternion
	{
		const float Rad = MathF.PI / 180;
		internal N.Quaternion q;

		public static implicit operator Quaternion(N.Quaternion q) => new Quaternion { q = q };
		public static Vector3 operator *(Quaternion r, Vector3 p) => N.Vector3.Transform(p.v, r.q);

		public static Quaternion Euler(float x, float y, float z) => N.Quaternion.CreateFromYawPitchRoll(y * Rad, x * Rad, z * Rad);

		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			N.Vector3 a = N.Vector3.Normalize(from.v), b = N.Vector3.Normalize(to.v);
			float d = N.Vector3.Dot(a, b);
			if (d < -0.9999f)
			{
				return N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(N.Vector3.Cross(a, MathF.Abs(a.X) < 0.9f ? N.Vector3.UnitX : N.Vector3.UnitY)), MathF.PI);
			}
			return N.Quaternion.Normalize(new N.Quaternion(N.Vector3.Cross(a, b), 1 + d));
		}

		// Z, then X, then Y, as Euler builds them; each in 0-360.
		public Vector3 eulerAngles => new Vector3(
			Deg(MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1))),
			Deg(MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y))),
			Deg(MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z))));

		static float Deg(float r) => (r / Rad + 360) % 360;
	}

	public struct Matrix4x4
	{
		N.Matrix4x4 m;

		public static Matrix4x4 TRS(Vector3 p, Quaternion r, Vector3 s) => new Matrix4x4 { m = N.Matrix4x4.CreateScale(s.v) * N.Matrix4x4.CreateFromQuaternion(r.q) * N.Matrix4x4.CreateTranslation(p.v) };

		public Matrix4x4 inverse
		{
			get
			{
				N.Matrix4x4.Invert(m, out N.Matrix4x4 i);
				return new Matrix4x4 { m = i };
			}
		}

		public Vector3 MultiplyVector(Vector3 v) => N.Vector3.TransformNormal(v.v, m);
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => MathF.Max(min, MathF.Min(value, max));
	}

	public static class Time
	{
		/// <summary>
		/// smoothDeltaTime is exactly the last frame's scaled length here, without the smoothing
		/// Unity applies.
		/// </summary>
		public static float timeScale = 1, smoothDeltaTime, timeSinceLevelLoad;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		internal static KeyCode? up;
		public static Vector3 acceleration = Vector3.back;

		public static bool GetKeyUp(KeyCode key) => up == key;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menu) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) => values.GetValueOrDefault(key) as int? ?? 0;
		public static string GetString(string key) => values.GetValueOrDefault(key) as string ?? "";
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		/// <summary>
		/// Nothing is written to disk; values last only for this process, unlike Unity, which
		/// persists them.
		/// </summary>
		public static void Save() { }
	}

	public static class Application
	{
		public static string loadedLevelName { get; private set; } = "";

		public static void LoadLevel(int index) => LoadLevel(Engine.scenes[index]);

		public static void LoadLevel(string name)
		{
			Engine.objects.Clear();
			Engine.timers.Clear();
			loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			Engine.build?.Invoke(name);
		}
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum AndroidActivityIndicatorStyle { Large }

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() => Console.WriteLine("Handheld: loading spinner");
	}

	public static class Resources
	{
		/// <summary>
		/// Looks for a png in a Resources folder next to the program and returns a bare named
		/// texture, or null when the file is absent; Unity loads the asset from the built project.
		/// </summary>
		public static Object Load(string name) => File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", name + ".png")) ? new Texture2D { name = name } : null;
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public void SetTexture(string name, Texture value) => textures[name] = value;
		public Texture GetTexture(string name) => textures.GetValueOrDefault(name);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials;
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component { }

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Rigidbody : Component
	{
		public bool freezeRotation;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, float> lengths = new Dictionary<string, float>();
		string clip;
		float end;

		public void AddClip(string name, float seconds) => lengths[name] = seconds;

		public void Play(string name)
		{
			clip = name;
			end = Time.timeSinceLevelLoad + lengths[name];
		}

		public bool IsPlaying(string name) => clip == name && Time.timeSinceLevelLoad < end;
	}
}

namespace UnityEngine.UI
{
	public class Slider : Behaviour
	{
		public float value;
	}

	public class Text : Behaviour
	{
		public string text;
	}
}
