// Stand-in for Unity's built-in components: Camera, 2D colliders and rigidbody, renderers and sprites, Animator,
// audio, and UnityEngine.UI.Text. They hold state only; nothing is drawn or played.

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, main here ignores the MainCamera tag and returns the first enabled camera, and
	/// both point conversions project orthographically even when orthographic is false.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		/// <summary>The first enabled, active, live (non-prefab) camera.</summary>
		public static Camera main { get { return EngineDriver.MainCamera(); } }

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		internal static Vector3 Project(Vector3 world, Vector3 camPos, float size)
		{
			float halfH = size, halfW = size * Screen.width / Screen.height;
			return new Vector3((world.x - camPos.x) / (2 * halfW) * Screen.width + Screen.width / 2f,
				(world.y - camPos.y) / (2 * halfH) * Screen.height + Screen.height / 2f, world.z - camPos.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return Project(position, transform.position, orthographicSize); }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			float halfH = orthographicSize, halfW = orthographicSize * aspect;
			return new Vector3(cam.x + (position.x / Screen.width - 0.5f) * 2 * halfW,
				cam.y + (position.y / Screen.height - 0.5f) * 2 * halfH, position.z + cam.z);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal Vector2 Centre { get { Vector3 p = transform.position; return new Vector2(p.x + offset.x, p.y + offset.y); } }

		/// <summary>
		/// This ignores the transforms' rotation and scale, which Unity's 2D physics takes into
		/// account.
		/// </summary>
		internal static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D ca && b is CircleCollider2D cb)
				return (ca.Centre - cb.Centre).magnitude < ca.radius + cb.radius;
			if (a is BoxCollider2D ba && b is BoxCollider2D bb)
				return Mathf.Abs(ba.Centre.x - bb.Centre.x) < (ba.size.x + bb.size.x) / 2
					&& Mathf.Abs(ba.Centre.y - bb.Centre.y) < (ba.size.y + bb.size.y) / 2;
			if (a is CircleCollider2D c1 && b is BoxCollider2D b1) return CircleBox(c1, b1);
			if (a is BoxCollider2D b2 && b is CircleCollider2D c2) return CircleBox(c2, b2);
			return false;
		}

		static bool CircleBox(CircleCollider2D c, BoxCollider2D b)
		{
			Vector2 cc = c.Centre, bc = b.Centre;
			float nx = Mathf.Clamp(cc.x, bc.x - b.size.x / 2, bc.x + b.size.x / 2);
			float ny = Mathf.Clamp(cc.y, bc.y - b.size.y / 2, bc.y + b.size.y / 2);
			float dx = cc.x - nx, dy = cc.y - ny;
			return dx * dx + dy * dy < c.radius * c.radius;
		}
	}

	public sealed class CircleCollider2D : Collider2D { public float radius = 0.5f; }
	public sealed class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }

	public sealed class Rigidbody2D : Component
	{
		public bool isKinematic;
	}

	public class Renderer : Component
	{
		public int sortingOrder;
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class Sprite : Object
	{
		public Rect rect;
		/// <summary>[driver] A blank sprite of the given size.</summary>
		public Sprite(string name, float width, float height) { this.name = name; rect = new Rect(0, 0, width, height); }
	}

	public sealed class Animator : Behaviour
	{
		public float speed = 1;
		/// <summary>[driver] The state last passed to Play.</summary>
		public string currentState = "";

		public void Play(string stateName) { currentState = stateName; }
	}

	public sealed class AudioClip : Object
	{
		/// <summary>[driver] A silent clip.</summary>
		public AudioClip(string name) { this.name = name; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop, even with no clip or after a non-looping clip would
		/// have ended, whereas Unity's isPlaying turns false then.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}
