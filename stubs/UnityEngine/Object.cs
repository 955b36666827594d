// Plain stand-in of the Unity engine (not Unity): objects, components, the life cycle and coroutines,
// with the Unity semantics that the game's scripts rest on. EngineHost (Host.cs) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if(an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object o) { Destroy(o, 0f); }
		public static void Destroy(Object o, float t) { if((object)o != null) EngineHost.destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.timeSinceLevelLoad + t)); }
		public static void DestroyImmediate(Object o) { if((object)o != null) o.DestroyNow(); }
		public static void DontDestroyOnLoad(Object o) { var go = o as GameObject ?? (o as Component)?.gameObject; if(go != null) go.persistent = true; }
		internal virtual void DestroyNow() { destroyed = true; }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach(var go in EngineHost.objects.ToList())
				if(go.activeInHierarchy)
					foreach(var c in go.components)
						if(c is T t && !c.destroyed) return t;
			return null;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var src = original as GameObject;
			// Only the root's components are copied, field by field, and no children are made.
			// Unity copies the whole hierarchy; here a non-GameObject original fails at src.name.
			var go = new GameObject(src.name + "(Clone)");
			go.tag = src.tag; go.layer = src.layer;
			go.transform.position = position;
			go.transform.localRotation = rotation;
			foreach(var c in src.components.Where(c => !(c is Transform)))
				go.Attach(c.Clone(), true);
			return go;
		}

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		internal bool persistent;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string n)
		{
			name = n;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			EngineHost.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if(active == value) return;
			bool was = activeInHierarchy;
			active = value;
			bool now = activeInHierarchy;
			if(!was && now) EngineHost.Activate(this);
			if(was && !now) EngineHost.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach(RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if(GetComponent(rc.type) == null) AddComponent(rc.type);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c, !EngineHost.building);
			return c;
		}
		internal void Attach(Component c, bool wake)
		{
			c.go = this;
			components.Add(c);
			if(wake && activeInHierarchy) EngineHost.Wake(c);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t) { return components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c)); }

		public static GameObject Find(string n)
		{
			// With a path, only the last name is matched and the parents are ignored, unlike
			// Unity, which follows the path.
			if(n.Contains("/")) n = n.Substring(n.LastIndexOf('/') + 1);
			return EngineHost.objects.FirstOrDefault(g => g.name == n && g.activeInHierarchy);
		}
		public static GameObject FindGameObjectWithTag(string t) { return EngineHost.objects.FirstOrDefault(g => g.tag == t && g.activeInHierarchy); }

		public void SendMessage(string m)
		{
			bool found = false;
			foreach(var c in components.ToList())
			{
				var mi = EngineHost.FindMethod(c.GetType(), m);
				if(mi == null || !(c is Behaviour)) continue;
				found = true;
				var r = mi.Invoke(c, null);
				if(r is IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e);
			}
			if(!found) Debug.LogError("SendMessage " + m + " has no receiver!");
		}

		internal override void DestroyNow()
		{
			if(destroyed) return;
			if(activeInHierarchy) EngineHost.Deactivate(this);
			foreach(Transform child in transform.children.ToList()) child.gameObject.DestroyNow();
			foreach(var c in components.ToList()) { EngineHost.Call(c, "OnDestroy"); c.destroyed = true; }
			destroyed = true;
			if(transform.parent != null) transform.parent.children.Remove(transform);
			EngineHost.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		internal Component Clone() { var c = (Component)MemberwiseClone(); c.destroyed = false; return c; }
		internal override void DestroyNow()
		{
			if(destroyed) return;
			if(this is MonoBehaviour mb) mb.StopAll();
			EngineHost.Call(this, "OnDestroy");
			destroyed = true;
			go.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool awoken, started;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if(_enabled == value) return;
				_enabled = value;
				if(awoken && go != null && go.activeInHierarchy) EngineHost.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal object waitingOn;
		internal int lastFrame;
		public bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, lastFrame = EngineHost.frame };
			co.stack.Push(routine);
			coroutines.Add(co);
			EngineHost.coroutines.Add(co);
			EngineHost.Advance(co);
			return co;
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var mi = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine((IEnumerator)mi.Invoke(this, new[] { value }));
		}

		internal void StopAll()
		{
			foreach(var co in coroutines) co.done = true;
			coroutines.Clear();
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if(_parent != null) _parent.children.Remove(this);
				_parent = value;
				if(value != null) value.children.Add(this);
			}
		}
		public Vector3 position
		{
			// World position is the parent's position plus localPosition, ignoring the parent's
			// rotation and scale, which Unity applies. A parent at (10, 0, 0) scaled by 2 puts a
			// child at local (1, 0, 0) at (11, 0, 0) here, not (12, 0, 0).
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		/// <summary>
		/// Enumerates a copy of the children, so a loop may reparent or destroy them without
		/// breaking.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}
}
