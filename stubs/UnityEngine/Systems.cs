// Plain stand-in of the Unity engine (not Unity): time, input, scenes, PlayerPrefs in memory, random,
// logging, the orthographic camera, 2D and 3D hit tests, renderers, animation records, resources,
// and WWW, which records a request instead of sending it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeSinceLevelLoad { get { return EngineHost.time; } }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
		public static float dpi = 160f;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string n) { EngineHost.RequestLoad(n); }
		public static void OpenURL(string u) { EngineHost.OpenedURLs.Add(u); }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		static T Get<T>(string k, T d) { object v; return prefs.TryGetValue(k, out v) && v is T ? (T)v : d; }
		public static int GetInt(string k) { return Get(k, 0); }
		public static int GetInt(string k, int d) { return Get(k, d); }
		public static float GetFloat(string k) { return Get(k, 0f); }
		public static string GetString(string k) { return Get(k, string.Empty); }
		public static string GetString(string k, string d) { return Get(k, d); }
		public static void SetInt(string k, int v) { prefs[k] = v; }
		public static void SetFloat(string k, float v) { prefs[k] = v; }
		public static void SetString(string k, string v) { prefs[k] = v; }
		public static bool HasKey(string k) { return prefs.ContainsKey(k); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random(0);
		public static void InitState(int seed) { rng = new System.Random(seed); }
		/// <summary>min inclusive, max exclusive, as Unity's int overload.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object m) { Console.WriteLine(m); }
		public static void LogWarning(object m) { Console.WriteLine("[warning] " + m); }
		public static void LogError(object m) { EngineHost.Errors.Add(m + ""); Console.WriteLine("[error] " + m); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public static class Input
	{
		internal static bool down, held, up;
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int i) { return touches[i]; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
		public static bool GetMouseButton(int b) { return b == 0 && held; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
		internal static void EndFrame() { if(up) held = false; down = up = false; }
		internal static void Clear() { down = held = up = false; mousePosition = Vector3.zero; }
	}

	/// <summary>An orthographic camera: orthographicSize is half the screen height in world units.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public static Camera main
		{
			get
			{
				var go = EngineHost.objects.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() != null);
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
		float Unit { get { return 2f * orthographicSize / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * Unit, c.y + (p.y - Screen.height / 2f) * Unit, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			var c = transform.position;
			return new Vector3((w.x - c.x) / Unit + Screen.width / 2f, (w.y - c.y) / Unit + Screen.height / 2f, w.z - c.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1)); }
	}

	/// <summary>A box of the given size around the object's position.</summary>
	public class Collider2D : Behaviour
	{
		public Vector2 size = Vector2.one;
		internal bool Contains(Vector2 p)
		{
			var c = transform.position;
			return Math.Abs(p.x - c.x) <= size.x / 2 && Math.Abs(p.y - c.y) <= size.y / 2;
		}
	}

	/// <summary>A 3D box collider; a ray along the camera's axis hits it where its x/y box holds the ray's origin.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics2D
	{
		static IEnumerable<Collider2D> Active()
		{
			return EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed);
		}
		// Of several colliders at a point, the one nearest the camera (lowest z) is taken, the last made on a tie.
		static Collider2D Top(IEnumerable<Collider2D> cs)
		{
			return cs.Reverse().OrderBy(c => c.transform.position.z).FirstOrDefault();
		}
		public static Collider2D OverlapPoint(Vector2 p) { return Top(Active().Where(c => c.Contains(p)).ToList()); }

		/// <summary>A collider on the mask's layers holding the origin is hit at once; else the nearest one along the direction.</summary>
		public static RaycastHit2D Raycast(Vector2 o, Vector2 d, float dist, int mask)
		{
			var cs = Active().Where(c => (mask & (1 << c.gameObject.layer)) != 0).ToList();
			var hit = Top(cs.Where(c => c.Contains(o)));
			if(hit == null)
				hit = cs.Select(c => new { c, t = Along(c, o, d) }).Where(x => x.t >= 0 && x.t <= dist).OrderBy(x => x.t).Select(x => x.c).FirstOrDefault();
			return new RaycastHit2D { collider = hit };
		}
		// Where the ray first enters the box, or -1 when it misses it.
		static float Along(Collider2D c, Vector2 o, Vector2 d)
		{
			Vector2 p = c.transform.position;
			float enter = 0, leave = float.PositiveInfinity;
			foreach(var a in new[] { new[] { o.x, d.x, p.x, c.size.x / 2 }, new[] { o.y, d.y, p.y, c.size.y / 2 } })
			{
				if(a[1] == 0) { if(Math.Abs(a[0] - a[2]) > a[3]) return -1; continue; }
				float t1 = (a[2] - a[3] - a[0]) / a[1], t2 = (a[2] + a[3] - a[0]) / a[1];
				enter = Math.Max(enter, Math.Min(t1, t2));
				leave = Math.Min(leave, Math.Max(t1, t2));
			}
			return enter <= leave ? enter : -1;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float dist)
		{
			var c = EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>())
				.Where(x => x.enabled && !x.destroyed && Math.Abs(ray.origin.x - x.transform.position.x) <= x.size.x / 2 && Math.Abs(ray.origin.y - x.transform.position.y) <= x.size.y / 2)
				.OrderBy(x => x.transform.position.z).FirstOrDefault();
			hit = new RaycastHit { collider = c };
			return c != null;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public Bounds bounds;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = new Color(1, 1, 1, 1);
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer {}

	/// <summary>Missing art: a sprite is only its name.</summary>
	public class Sprite : Object
	{
		public Sprite(string n) { name = n; }
	}

	/// <summary>Records what was played; there are no clips and no animation events.</summary>
	public class Animation : Behaviour
	{
		public readonly List<string> played = new List<string>();
		public bool isPlaying;
		public bool Play() { return Play("default"); }
		public bool Play(string n) { played.Add(n); isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Linear between its keys, held flat outside them.</summary>
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public float Evaluate(float t)
		{
			if(keys.Length == 0) return 0;
			if(t <= keys[0].time) return keys[0].value;
			for(int i = 1; i < keys.Length; i++)
				if(t <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 a, Vector3 b) {}
		public static void DrawSphere(Vector3 c, float r) {}
	}

	/// <summary>Missing art: every path loads a blank placeholder prefab, kept out of the scene.</summary>
	public static class Resources
	{
		public static Object Load(string p)
		{
			var prefab = new GameObject(p);
			prefab.SetActive(false);
			EngineHost.objects.Remove(prefab);
			return prefab;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds, until;
		public WaitForSeconds(float s) { seconds = s; }
	}

	public class WWWForm
	{
		public readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string k, int v) { fields.Add(new KeyValuePair<string, string>(k, v.ToString())); }
		public void AddField(string k, string v, Encoding e) { fields.Add(new KeyValuePair<string, string>(k, v)); }
	}

	/// <summary>The network stand-in: a request is recorded in Requests and completes at once without leaving the machine.</summary>
	public class WWW : IDisposable
	{
		public static readonly List<WWW> Requests = new List<WWW>();
		public readonly string url;
		public readonly WWWForm form;
		public WWW(string u, WWWForm f) { url = u; form = f; Requests.Add(this); }
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
		public void Dispose() {}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute {}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public Type type; public RequireComponent(Type t) { type = t; } }
	public class ExecuteInEditMode : Attribute {}
	public class ContextMenu : Attribute { public ContextMenu(string name) {} }
	public abstract class PropertyAttribute : Attribute {}
}

namespace UnityEngine.SocialPlatforms
{
	// Empty in the stand-in: StartBtn.cs names the namespace and uses nothing of it.
	internal class Namespace {}
}
