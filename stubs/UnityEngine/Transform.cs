// Stand-in for the Unity engine's Transform: a 2D-game tree of local positions and scales (no rotation is used).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int index) { return _children[index]; }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 world = position;
			Vector3 scale = lossyScale;
			if (_parent != null) _parent._children.Remove(this);
			else Engine.s_roots.Remove(gameObject);
			_parent = p;
			if (p != null) p._children.Add(this);
			else Engine.s_roots.Add(gameObject);
			if (worldPositionStays)
			{
				position = world;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (p != null && p.gameObject._asset) Engine.MarkAsset(gameObject);
			if (gameObject.activeInHierarchy) Engine.AwakeTree(gameObject);
		}

		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return InverseTransformVector(p - position); }
		public Vector3 InverseTransformVector(Vector3 v)
		{
			Vector3 s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		/// <summary>A child by name or by path "a/b/c", inactive ones included.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t._children) if (!c._destroyed && c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }
	}
}
