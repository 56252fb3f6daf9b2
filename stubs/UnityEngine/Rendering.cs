// Stand-in for the Unity engine's cameras, renderers, lights, particles and 2D colliders. Nothing is drawn:
// sprites, materials and shaders are blank placeholders; colliders answer point queries for touch picking.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public Color backgroundColor = Color.black;

		/// <summary>The first active camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.AllObjects())
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy || go._asset) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		/// <summary>Orthographic: the screen's height spans twice orthographicSize around the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / unit + Screen.width / 2f, (w.y - c.y) / unit + Screen.height / 2f, w.z - c.z);
		}
	}

	public class Sprite : Object
	{
		public Sprite() { }
		public Sprite(string name) { _name = name; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new placeholder shader here, while Unity's Shader.Find returns null for
		/// a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { _name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;

		public Material() { }
		public Material(string name) { _name = name; }
		public Material(Shader shader) { this.shader = shader; _name = shader == null ? "" : shader.name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public Material sharedMaterial;
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public bool flipY;
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public float characterSize = 1f;
	}

	public class Light : Behaviour
	{
		public float spotAngle = 30f;
		public float intensity = 1f;
		public float range = 10f;
		public Color color = Color.white;
	}

	public static class RenderSettings
	{
		public static Color ambientEquatorColor = Color.black;
	}

	public class ParticleSystem : Component
	{
		bool _playing;
		bool _paused;

		public bool isPlaying { get { return _playing && !_paused; } }
		public void Play() { _playing = true; _paused = false; }
		public void Pause() { _paused = true; }
		public void Stop() { _playing = false; _paused = false; }
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		/// <summary>
		/// This base class always answers false, so only a BoxCollider2D is ever hit by a point
		/// query, while in Unity every collider shape tests its own geometry.
		/// </summary>
		public virtual bool OverlapPoint(Vector2 point) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		public override bool OverlapPoint(Vector2 point)
		{
			Vector3 center = transform.TransformPoint(offset);
			Vector3 s = transform.lossyScale;
			return System.Math.Abs(point.x - center.x) <= System.Math.Abs(size.x * s.x) / 2f
				&& System.Math.Abs(point.y - center.y) <= System.Math.Abs(size.y * s.y) / 2f;
		}
	}

	public static class Physics2D
	{
		/// <summary>The enabled colliders of active objects on a layer of the mask that hold the point.</summary>
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = -1)
		{
			List<Collider2D> hits = new List<Collider2D>();
			foreach (GameObject go in Engine.AllObjects())
			{
				if (go._asset || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Collider2D c in go.GetComponents<Collider2D>()) if (c.enabled && c.OverlapPoint(point)) hits.Add(c);
			}
			return hits.ToArray();
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1)
		{
			Collider2D[] hits = OverlapPointAll(point, layerMask);
			return hits.Length > 0 ? hits[0] : null;
		}
	}
}
