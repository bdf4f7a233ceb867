// Stand-in for the Unity engine: input, time, assets, sound, physics, rendering, UI and scenes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> held = new HashSet<string>();
		public static HashSet<string> down = new HashSet<string>();

		/// <summary>
		/// Values come back exactly as set, with no smoothing, and an unknown axis gives 0, where
		/// Unity reports an error for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName ?? "");
		public static bool GetButton(string buttonName) => held.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
	}

	public static class Time
	{
		/// <summary>
		/// A fixed, writable frame time; Unity measures deltaTime each frame and it cannot be set.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset)
		{
			(asset as GameObject)?.leave();
			assets[path] = asset;
		}

		public static Object Load(string path) => assets.GetValueOrDefault(path);

		public static Object GetBuiltinResource(Type type, string path)
		{
			Object resource = (Object)Activator.CreateInstance(type);
			resource.name = path;
			return resource;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();

		public static void SetString(string key, string value) => values[key] = value;
		public static string GetString(string key) => values.GetValueOrDefault(key, "");
	}

	public static class Application
	{
		public static void OpenURL(string url) => Console.WriteLine("Opening URL " + url + " (no browser here)");
	}

	public class AudioClip : Object
	{
		public float length;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float time, volume = 1, spatialBlend;
		public bool loop;
		bool playing;

		public bool isPlaying => playing && clip != null && (loop || time < clip.length);

		public void Play()
		{
			playing = true;
			time = 0;
		}

		public void Stop() => playing = false;

		void Update()
		{
			if (isPlaying)
			{
				time += Time.deltaTime;
			}
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Sprite : Object
	{
	}

	public class Font : Object
	{
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Any active camera counts, while Unity picks an enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault();
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
	}

	public class Collision
	{
		public Collider collider;
	}

	public enum ForceMode
	{
		Force,
		Acceleration,
		Impulse
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity, angularVelocity;
		Vector3 pending_velocity, pending_spin;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => pending_velocity += change(force, mode);
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => pending_spin += change(torque, mode);

		/// <summary>
		/// Only velocities change: nothing moves the transform and there is no gravity, unlike
		/// Unity's physics.
		/// </summary>
		internal void step()
		{
			velocity += pending_velocity;
			angularVelocity += pending_spin;
			pending_velocity = pending_spin = Vector3.zero;
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			if (away.magnitude < explosionRadius)
			{
				AddForce(away.normalized * (explosionForce * (1 - away.magnitude / explosionRadius)));
			}
		}

		Vector3 change(Vector3 force, ForceMode mode) => mode switch
		{
			ForceMode.Acceleration => force * Time.deltaTime,
			ForceMode.Impulse => force * (1 / mass),
			_ => force * (Time.deltaTime / mass)
		};
	}

	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public string sortingLayerName;
		public int sortingOrder;
	}

	public enum RenderMode
	{
		ScreenSpaceOverlay,
		ScreenSpaceCamera,
		WorldSpace
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public enum HorizontalWrapMode
	{
		Wrap,
		Overflow
	}

	public enum VerticalWrapMode
	{
		Truncate,
		Overflow
	}
}

namespace UnityEngine.UI
{
	public class CanvasScaler : Behaviour
	{
		public float scaleFactor, dynamicPixelsPerUnit, referencePixelsPerUnit;
	}

	public class GraphicRaycaster : Behaviour
	{
	}

	[RequireComponent(typeof(RectTransform))]
	public class Text : Behaviour
	{
		public string text;
		public Font font;
		public int fontSize;
		public Color color;
		public TextAnchor alignment;
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		static Scene active;

		public static void LoadScene(string sceneName)
		{
			// The old scene is dropped at once, while Unity finishes a scene load in the next
			// frame.
			GameObject.scene.Clear();
			active.name = sceneName;
		}

		public static Scene GetActiveScene() => active;
	}
}
