// Stand-in for Unity's physics: every Collider is an axis-aligned box (its object's position and scale, or a
// BoxCollider's center and size). Raycast, OverlapSphere and CheckSphere test those boxes with layer masks;
// Contacts sends trigger and collision messages when boxes start or stop overlapping. A moving solid box pushes a dynamic Rigidbody out of its way (no other forces).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		static int made;
		/// <summary>The order colliders were made in: it orders each touching pair, so that messages go out the same way every run.</summary>
		internal readonly int id = ++made;
		public bool isTrigger;
		protected virtual Bounds Local => new Bounds(Vector3.zero, Vector3.one);
		/// <summary>The world box: the local box at its place, scaled, and turned by the object's nearest quarter turn
		/// about the vertical (a unit that turns freely keeps its box; a building turned by 90 degrees turns its box).</summary>
		public Bounds bounds
		{
			get
			{
				Bounds l = Local;
				Vector3 size = Vector3.Scale(l.size, transform.lossyScale);
				size = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z));
				if (Mathf.RoundToInt(transform.eulerAngles.y / 90) % 2 == 1) size = new Vector3(size.z, size.y, size.x);
				return new Bounds(transform.TransformPoint(l.center), size);
			}
		}
		internal bool Live => !destroyed && !gameObject.destroyed && !gameObject.isPrefab && gameObject.activeInHierarchy;
		internal bool Moves => GetComponentInParent<Rigidbody>() != null || this is CharacterController;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		protected override Bounds Local => new Bounds(center, size);
	}

	public class CharacterController : Collider
	{
		protected override Bounds Local => new Bounds(Vector3.zero, new Vector3(1, 2, 1));
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public void MovePosition(Vector3 p) => transform.position = p;
		public void MoveRotation(Quaternion q) => transform.rotation = q;
		public void Sleep() => velocity = Vector3.zero;
		public bool IsSleeping() => velocity == Vector3.zero;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static readonly bool[,] ignored = new bool[32, 32];
		/// <summary>The project's layer collision matrix: layers that never touch.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignored[layer1, layer2] = ignore; ignored[layer2, layer1] = ignore; }
		static IEnumerable<Collider> All(int mask) => Host.objects.Where(g => (mask & (1 << g.layer)) != 0)
			.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live);

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in All(layerMask))
				if (c.bounds.IntersectRay(ray, out float d) && d <= maxDistance && d < hit.distance)
					hit = new RaycastHit { distance = d, point = ray.GetPoint(d), collider = c };
			return hit.collider != null;
		}
		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers);

		public static Collider[] OverlapSphere(Vector3 p, float radius, int layerMask) =>
			All(layerMask).Where(c => c.bounds.SqrDistance(p) <= radius * radius).ToArray();
		public static Collider[] OverlapSphere(Vector3 p, float radius) => OverlapSphere(p, radius, DefaultRaycastLayers);
		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
		{
			Bounds box = new Bounds(center, halfExtents * 2);
			return All(layerMask).Where(c => c.bounds.Intersects(box)).ToArray();
		}
		public static bool CheckSphere(Vector3 p, float radius, int layerMask) => All(layerMask).Any(c => c.bounds.SqrDistance(p) <= radius * radius);
		public static bool CheckSphere(Vector3 p, float radius) => CheckSphere(p, radius, DefaultRaycastLayers);

		/// <summary>Boxes that start or stop overlapping: OnTriggerEnter/Exit where a trigger is involved,
		/// OnCollisionEnter for two solid boxes of which one has a Rigidbody or CharacterController.</summary>
		internal static HashSet<(Collider, Collider)> Contacts(HashSet<(Collider, Collider)> previous)
		{
			List<Collider> all = All(~0).ToList();
			var now = new HashSet<(Collider, Collider)>();
			var boxes = all.Select(c => (c, b: c.bounds)).OrderBy(x => x.b.min.x).ToList();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count && boxes[j].b.min.x <= boxes[i].b.max.x; j++)
				{
					Collider a = boxes[i].c, b = boxes[j].c;
					if (a.gameObject == b.gameObject || ignored[a.gameObject.layer, b.gameObject.layer] || !boxes[i].b.Intersects(boxes[j].b)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !a.Moves && !b.Moves) continue;
					now.Add(a.id < b.id ? (a, b) : (b, a));
				}
			foreach (var (a, b) in now.Where(p => !previous.Contains(p)).ToList())
			{
				if (a.isTrigger || b.isTrigger) { Tell(a, "OnTriggerEnter", b); Tell(b, "OnTriggerEnter", a); }
				else { Tell(a, "OnCollisionEnter", new Collision { collider = b }); Tell(b, "OnCollisionEnter", new Collision { collider = a }); }
			}
			foreach (var (a, b) in previous.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)).ToList())
			{
				if (a.Live) Tell(a, "OnTriggerExit", b);
				if (b.Live) Tell(b, "OnTriggerExit", a);
			}
			var pushed = new HashSet<Rigidbody>();
			foreach (var (a, b) in now.Where(p => !p.Item1.isTrigger && !p.Item2.isTrigger && p.Item1.Live && p.Item2.Live))
			{
				Push(a, b, pushed);
				Push(b, a, pushed);
			}
			foreach (Rigidbody rb in moving.Where(r => !pushed.Contains(r))) rb.velocity = Vector3.zero;
			moving = pushed;
			return now;
		}

		static HashSet<Rigidbody> moving = new HashSet<Rigidbody>();
		internal static void Reset() => moving = new HashSet<Rigidbody>();

		/// <summary>A dynamic body (a Rigidbody that is not kinematic) that a moving solid box (one with a Rigidbody or
		/// CharacterController) overlaps is pushed out of it the shorter way across the ground; its velocity shows the push.</summary>
		static void Push(Collider body, Collider mover, HashSet<Rigidbody> pushed)
		{
			Rigidbody rb = body.GetComponentInParent<Rigidbody>();
			if (rb == null || rb.isKinematic || !mover.Moves || mover.GetComponentInParent<Rigidbody>() == rb) return;
			Bounds a = body.bounds, m = mover.bounds;
			float ox = Mathf.Min(a.max.x, m.max.x) - Mathf.Max(a.min.x, m.min.x), oz = Mathf.Min(a.max.z, m.max.z) - Mathf.Max(a.min.z, m.min.z);
			if (ox <= 0 || oz <= 0) return;
			Vector3 d = ox < oz ? new Vector3(a.center.x >= m.center.x ? ox : -ox, 0, 0) : new Vector3(0, 0, a.center.z >= m.center.z ? oz : -oz);
			rb.transform.position += d;
			rb.velocity = d / Mathf.Max(Time.deltaTime, 0.0001f);
			pushed.Add(rb);
		}

		static void Tell(Collider c, string message, object other)
		{
			if (!c.Live || other is Collider o && !o.Live) return;
			Host.StartScripts(c.gameObject);
			Host.Send(c.gameObject, message, other);
		}
	}
}
