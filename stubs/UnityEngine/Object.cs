// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour, with the object tree, components, Instantiate and Destroy working for real (no Unity source).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal string _name = "";
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o._destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Destroyed at the end of the frame, or t seconds later.</summary>
		public static void Destroy(Object obj, float t = 0f) { Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null, true); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
		{
			return Cloner.Clone(original, parent, instantiateInWorldSpace);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _active = true;
		internal bool _asset;
		readonly Transform _transform;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			_name = name;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			Engine.s_roots.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy
		{
			get { return _active && !_destroyed && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (_active == value) return;
			_active = value;
			if (activeInHierarchy) Engine.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = Engine.CreateComponent(this, type);
			Engine.AwakeIfReady(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in _components) if (!c._destroyed && c is T) return (T)(object)c;
			return default(T);
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in _components) if (!c._destroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go._transform._children) Collect(child.gameObject, includeInactive, list);
		}

		/// <summary>An active object by name, or by path "parent/child" matched from its end.</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy || go._asset) continue;
				Transform t = go._transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.name == path[i]) { t = t._parent; i--; }
				if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
			}
			return null;
		}

		public void SendMessage(string methodName, object value = null) { Engine.SendMessage(this, methodName, value); }
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

		/// <summary>Called on the copy after Instantiate copied the fields, to rebuild what is not copied.</summary>
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool _awoken;
		[NonSerialized] internal bool _started;
		[NonSerialized] internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine, null);
			_coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) throw new ArgumentException("Coroutine '" + methodName + "' couldn't be started on " + GetType().Name);
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			Coroutine c = new Coroutine(this, routine, methodName);
			_coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null) return;
			routine._done = true;
			_coroutines.Remove(routine);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in _coroutines.ToArray()) if (c._method == methodName) StopCoroutine(c);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour _owner;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal readonly string _method;
		internal bool _done;
		internal readonly int _frame = Engine.frameCount;
		float _wait_until = -1f;
		Coroutine _wait_for;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			_owner = owner;
			_stack.Push(routine);
			_method = method;
		}

		/// <summary>Runs the routine up to its next yield, unless it still waits.</summary>
		internal void Step()
		{
			if (_done) return;
			if (_wait_until >= 0f && Time.time < _wait_until - 1e-4f) return;
			if (_wait_for != null && !_wait_for._done) return;
			_wait_until = -1f;
			_wait_for = null;
			while (_stack.Count > 0)
			{
				IEnumerator top = _stack.Peek();
				if (!top.MoveNext()) { _stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { _stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) _wait_until = Time.time + ((WaitForSeconds)y)._seconds;
				else if (y is Coroutine) _wait_for = (Coroutine)y;
				return;
			}
			_done = true;
			_owner._coroutines.Remove(this);
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
