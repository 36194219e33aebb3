// Stand-in for the Unity engine: cameras, physics, rendering, GUI and audio, in their plainest form.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Plain projection: looks along +z from its position with the screen's centre on that axis; a
	/// pixel is 2 * orthographicSize / Screen.height world units and screen z is the depth.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public bool isOrthoGraphic;
		public float orthographicSize = 5;
		float m_aspect = -1;

		public float aspect {
			get { return m_aspect > 0 ? m_aspect : (float)Screen.width / Screen.height; }
			set { m_aspect = value; }
		}

		public static Camera[] allCameras {
			get { return Host.All<Camera>().Where(c => c.enabled).ToArray(); }
		}

		/// <summary>
		/// Unity takes the first enabled camera tagged MainCamera; this stub takes the first
		/// enabled one, whatever its tag.
		/// </summary>
		public static Camera main { get { return allCameras.FirstOrDefault(); } }

		float Unit { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(d.x / Unit + Screen.width / 2f, d.y / Unit + Screen.height / 2f, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.position + new Vector3((p.x - Screen.width / 2f) * Unit, (p.y - Screen.height / 2f) * Unit, p.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1));
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public enum ForceMode { Force = 0, VelocityChange = 2 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		internal Vector3 force;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.VelocityChange)
				velocity += force;
			else
				this.force += force;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>An axis-aligned box centred on its transform.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Overlaps(BoxCollider o)
		{
			Vector3 d = transform.position - o.transform.position;
			return Math.Abs(d.x) < (size.x + o.size.x) / 2 && Math.Abs(d.y) < (size.y + o.size.y) / 2 && Math.Abs(d.z) < (size.z + o.size.z) / 2;
		}

		/// <summary>The distance along the ray where it enters the box, or -1 where it misses.</summary>
		internal float Enter(Ray ray)
		{
			float near = 0, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] c = { transform.position.x, transform.position.y, transform.position.z }, s = { size.x, size.y, size.z };
			for (int i = 0; i < 3; i++)
			{
				float lo = c[i] - s[i] / 2, hi = c[i] + s[i] / 2;
				if (d[i] == 0)
				{
					if (o[i] < lo || o[i] > hi)
						return -1;
					continue;
				}
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public static class Physics
	{
		static IEnumerable<BoxCollider> Boxes { get { return Host.All<BoxCollider>().Where(b => b.enabled); } }

		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { collider = Boxes.Where(b => b.Enter(ray) >= 0).OrderBy(b => b.Enter(ray)).FirstOrDefault() };
			return hit.collider != null;
		}

		static readonly HashSet<(BoxCollider, BoxCollider)> s_touching = new HashSet<(BoxCollider, BoxCollider)>();

		/// <summary>Moves each rigidbody by its velocity, then tells both objects of each new overlap.</summary>
		internal static void Step()
		{
			foreach (Rigidbody body in Host.All<Rigidbody>().ToList())
			{
				// No gravity, drag or contact response is applied here, unlike Unity, where a
				// rigidbody falls by default and is pushed out of other colliders.
				body.velocity += body.force * (Time.fixedDeltaTime / body.mass);
				body.force = Vector3.zero;
				body.transform.position += body.velocity * Time.fixedDeltaTime;
				BoxCollider own = body.GetComponent<BoxCollider>();
				if (own == null)
					continue;
				foreach (BoxCollider other in Boxes.Where(b => b != own).ToList())
				{
					// One pair whichever of the two moves, so two rigidbodies meet once.
					var pair = own.GetHashCode() < other.GetHashCode() ? (own, other) : (other, own);
					if (!own.Overlaps(other))
						s_touching.Remove(pair);
					else if (s_touching.Add(pair))
					{
						other.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = own.gameObject });
						own.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = other.gameObject });
					}
				}
			}
		}

		internal static void Reset() { s_touching.Clear(); }
	}

	public static class Physics2D
	{
		/// <summary>
		/// The direction is ignored here, unlike Unity, which casts along it: the stub returns the
		/// first enabled box that contains the origin point.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return new RaycastHit2D { collider = Host.All<BoxCollider2D>().FirstOrDefault(b => b.enabled
				&& Math.Abs(origin.x - b.transform.position.x) <= b.size.x / 2 && Math.Abs(origin.y - b.transform.position.y) <= b.size.y / 2) };
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Texture2D : Object
	{
		readonly Color[] m_pixels;
		readonly int m_width;

		public Texture2D(int width, int height) { m_width = width; m_pixels = new Color[width * height]; }

		public void SetPixel(int x, int y, Color color) { m_pixels[y * m_width + x] = color; }
		/// <summary>
		/// Unity's GetPixel clamps or repeats coordinates outside the texture by its wrap mode;
		/// here they index the array directly.
		/// </summary>
		public Color GetPixel(int x, int y) { return m_pixels[y * m_width + x]; }
		public void Apply() { }
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>Nothing is drawn here: there is no renderer.</summary>
	public static class GUI
	{
		public static int depth;
		public static void Label(Rect position, Texture2D image, GUIStyle style) { }
	}

	public enum EventType { Layout, Repaint }

	/// <summary>The GUI event that OnGUI is called for; the host sends a layout and a repaint each frame.</summary>
	public class Event
	{
		public static Event current = new Event();
		public EventType type;
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Unity plays nothing without a clip and clears isPlaying when the sound ends; here
		/// isPlaying turns true and stays so.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
		public static bool pause;
	}
}
