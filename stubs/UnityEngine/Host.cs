// Plain stand-in of the Unity engine (not Unity): the host's side. EngineHost plays the Unity player:
// it registers scene builders, loads scenes, steps frames on a simulated clock, sets the input and
// sends the application pause.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool building;
		internal static int frame;
		internal static float time;
		static string pendingLevel;
		static GameObject mouseTarget;

		/// <summary>URLs handed to Application.OpenURL, in order.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		/// <summary>Exceptions thrown by scripts; Unity logs them and goes on, and so does the host.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Errors logged through Debug.LogError (a SendMessage without receiver among them).</summary>
		public static readonly List<string> Errors = new List<string>();

		public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

		/// <summary>Empties the engine: no objects, time 0, no input, empty PlayerPrefs and logs, seed 0.</summary>
		public static void Reset()
		{
			foreach(var go in objects.ToList()) go.DestroyNow();
			objects.Clear(); coroutines.Clear(); destroyQueue.Clear(); builders.Clear();
			OpenedURLs.Clear(); Exceptions.Clear(); Errors.Clear(); WWW.Requests.Clear();
			PlayerPrefs.prefs.Clear();
			Input.Clear(); Input.acceleration = Vector3.zero; Input.touches = new Touch[0];
			// The screen is fixed at 640 by 960 at 160 dpi, so DeviceInfo's ratios come out 1. The
			// Unity player reports the device's own values.
			Screen.width = 640; Screen.height = 960; Screen.dpi = 160f;
			// The seed is reset to 0, so every run draws the same numbers. Unity seeds differently
			// on each run.
			Random.InitState(0);
			time = 0; frame = 0; pendingLevel = null; mouseTarget = null;
			Application.loadedLevelName = string.Empty;
		}

		/// <summary>Loads a scene at once, as the player loads the first one.</summary>
		public static void LoadScene(string name)
		{
			foreach(var go in objects.Where(g => !g.persistent).ToList()) go.DestroyNow();
			foreach(var co in coroutines) co.lastFrame = 0;
			Application.loadedLevelName = name;
			time = 0; frame = 0; pendingLevel = null;
			var before = new HashSet<GameObject>(objects);
			Action builder;
			if(builders.TryGetValue(name, out builder))
			{
				building = true;
				try { builder(); } finally { building = false; }
			}
			foreach(var go in objects.Where(g => !before.Contains(g)).ToList())
				if(go.activeInHierarchy) foreach(var c in go.components.ToList()) Wake(c);
		}

		/// <summary>One frame: input messages, Start, Update, coroutines, LateUpdate, then the end of frame.</summary>
		public static void Step(float dt = 1f / 60f)
		{
			// Time advances by a fixed dt per frame, not by real elapsed time as in Unity, and
			// stays 0 on the first frame after a load.
			if(frame > 0) time += dt;
			frame++;
			MouseMessages();
			foreach(var b in Behaviours()) if(!b.started && b.awoken) { b.started = true; var r = Call(b, "Start"); if(r is IEnumerator e) ((MonoBehaviour)b).StartCoroutine(e); }
			foreach(var b in Behaviours()) if(b.started) Call(b, "Update");
			foreach(var co in coroutines.ToList()) if(!co.done && co.lastFrame < frame && Ready(co)) { co.lastFrame = frame; Advance(co); }
			coroutines.RemoveAll(c => c.done);
			foreach(var b in Behaviours()) if(b.started) Call(b, "LateUpdate");
			foreach(var d in destroyQueue.Where(d => d.Value <= time).ToList()) { destroyQueue.Remove(d); d.Key.DestroyNow(); }
			Input.EndFrame();
			// A level requested during a frame loads only at the end of that frame, after the
			// input reset.
			if(pendingLevel != null) LoadScene(pendingLevel);
		}

		/// <summary>Steps frames until the given simulated seconds have passed.</summary>
		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for(float t = 0; t < seconds - 1e-5f; t += dt) Step(dt);
		}

		/// <summary>Sets the mouse for the next frame: its screen position and the button's down, held and up states.</summary>
		public static void SetMouse(Vector3 screenPosition, bool down = false, bool held = false, bool up = false)
		{
			Input.mousePosition = screenPosition;
			Input.down = down; Input.held = held || down; Input.up = up;
		}
		public static void SetTouches(params Touch[] touches) { Input.touches = touches; }
		public static void SetAcceleration(Vector3 a) { Input.acceleration = a; }

		/// <summary>Sends OnApplicationPause to every active script, as the player does on leaving or returning.</summary>
		public static void ApplicationPause(bool pause)
		{
			foreach(var b in Behaviours()) Call(b, "OnApplicationPause", pause);
		}

		public static void Seed(int seed) { Random.InitState(seed); }

		internal static void RequestLoad(string name) { pendingLevel = name; }

		static List<Behaviour> Behaviours()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled && !b.destroyed).ToList();
		}

		internal static void Wake(Component c)
		{
			var b = c as Behaviour;
			if(b == null || b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
			if(b.enabled && !b.destroyed) Call(b, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			foreach(var c in go.components.ToList())
				if(c is Behaviour b && !b.awoken) Wake(b);
				else if(c is Behaviour e && e.enabled) Call(e, "OnEnable");
			foreach(Transform t in go.transform.children.ToList()) if(t.gameObject.activeInHierarchy) Activate(t.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach(var c in go.components.ToList())
				if(c is MonoBehaviour mb) { mb.StopAll(); if(mb.awoken && mb.enabled) Call(mb, "OnDisable"); }
			foreach(Transform t in go.transform.children.ToList()) if(t.gameObject.activeSelf) Deactivate(t.gameObject);
		}

		internal static MethodInfo FindMethod(Type type, string name, int args = 0)
		{
			string key = type.FullName + "." + name + args;
			MethodInfo mi;
			// Lookups are cached by type, name and argument count, misses included, and the first
			// method with that count is taken whatever its parameter types.
			if(methods.TryGetValue(key, out mi)) return mi;
			for(var t = type; t != null && mi == null; t = t.BaseType)
				mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
			return methods[key] = mi;
		}

		internal static object Call(Component c, string name, params object[] args)
		{
			var mi = FindMethod(c.GetType(), name, args.Length);
			if(mi == null) return null;
			try { return mi.Invoke(c, args.Length == 0 ? null : args); }
			catch(TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine("[exception] " + e);
		}

		static bool Ready(Coroutine co)
		{
			var w = co.waitingOn;
			if(w == null) return true;
			if(w is WaitForSeconds ws) return time >= ws.until;
			if(w is Coroutine inner) return inner.done;
			return true;
		}

		internal static void Advance(Coroutine co)
		{
			if(co.owner.destroyed) { co.done = true; return; }
			try
			{
				while(co.stack.Count > 0)
				{
					var it = co.stack.Peek();
					if(!it.MoveNext()) { co.stack.Pop(); if(co.done) return; continue; }
					if(co.done) return;
					var y = it.Current;
					if(y is IEnumerator nested) { co.stack.Push(nested); continue; }
					if(y is WaitForSeconds ws) ws.until = time + ws.seconds;
					if(y is Coroutine inner && inner.done) continue;
					co.waitingOn = y;
					return;
				}
			}
			catch(Exception e) { Report(e); }
			co.done = true;
		}

		static void MouseMessages()
		{
			if(Input.down)
			{
				mouseTarget = null;
				var cam = Camera.main;
				if(cam != null)
				{
					var p = cam.ScreenToWorldPoint(Input.mousePosition);
					var hit = Physics2D.OverlapPoint(p);
					if(hit != null) mouseTarget = hit.gameObject;
					else { RaycastHit h; if(Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out h, Mathf.Infinity)) mouseTarget = h.transform.gameObject; }
				}
				Send(mouseTarget, "OnMouseDown");
			}
			else if(Input.held && mouseTarget != null) Send(mouseTarget, "OnMouseDrag");
			if(Input.up && mouseTarget != null) { Send(mouseTarget, "OnMouseUp"); mouseTarget = null; }
		}

		static void Send(GameObject go, string m)
		{
			if(go == null || !go.activeInHierarchy) return;
			foreach(var b in go.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList()) Call(b, m);
		}
	}
}
