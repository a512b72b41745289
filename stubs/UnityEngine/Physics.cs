// Stand-in for Unity's physics: plain boxes and rays, no solver. A body moves by its velocity, falls
// under gravity and rests on solid boxes; triggers and first contacts send their messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>A box on its object: center and size in the object's scaled space.</summary>
	public class Collider : Component {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		internal Vector3 min { get { return transform.position + Vector3.Scale(center - size * 0.5f, transform.localScale); } }
		internal Vector3 max { get { return transform.position + Vector3.Scale(center + size * 0.5f, transform.localScale); } }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
		/// <summary>A force over one physics step of 0.02 s on a mass of 1.</summary>
		public void AddForce(Vector3 force) { velocity += force * 0.02f; }
	}

	public class Collision {
		public Collider collider;
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public static class Physics {
		const float Gravity = 9.81f, Skin = 1e-4f;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(), inside = new HashSet<(Collider, Collider)>();

		internal static void Clear() { touching.Clear(); inside.Clear(); }

		static List<Collider> Colliders() { return Engine.Live().Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToList(); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
		}

		/// <summary>The nearest box the ray enters within the distance, triggers included; a box the ray starts inside is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default(RaycastHit);
			var dir = direction.normalized;
			foreach (var c in Colliders()) {
				Vector3 lo = c.min, hi = c.max;
				float enter = 0, exit = float.MaxValue;
				bool within = true;
				for (int i = 0; i < 3; i++) {
					within &= origin[i] > lo[i] && origin[i] < hi[i];
					if (dir[i] == 0) {
						if (origin[i] < lo[i] || origin[i] > hi[i]) exit = -1;
						continue;
					}
					float a = (lo[i] - origin[i]) / dir[i], b = (hi[i] - origin[i]) / dir[i];
					enter = Math.Max(enter, Math.Min(a, b));
					exit = Math.Min(exit, Math.Max(a, b));
				}
				if (!within && enter <= exit && enter <= maxDistance && (hitInfo.collider == null || enter < hitInfo.distance))
					hitInfo = new RaycastHit { collider = c, distance = enter };
			}
			return hitInfo.collider != null;
		}

		static bool Overlap(Collider a, Collider b) {
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			for (int i = 0; i < 3; i++)
				if (amin[i] >= bmax[i] - Skin || bmin[i] >= amax[i] - Skin) return false;
			return true;
		}

		/// <summary>Moves every body axis by axis, stopping it flush against solid boxes that have no body;
		/// a body put inside one (a drag does that) is lifted onto its top.</summary>
		internal static void Step(float dt) {
			var colliders = Colliders();
			var touchingNow = new HashSet<(Collider, Collider)>();
			var insideNow = new HashSet<(Collider, Collider)>();
			foreach (var body in Engine.Live().Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null).ToList()) {
				if (body.useGravity) body.velocity += Vector3.down * (Gravity * dt);
				var box = body.collider;
				void Stop(int axis, float by, Collider solid) {
					var p = body.transform.position;
					p[axis] += by;
					body.transform.position = p;
					var v = body.velocity;
					v[axis] = 0;
					body.velocity = v;
					touchingNow.Add((box, solid));
					if (!touching.Contains((box, solid))) {
						Engine.Send(body.gameObject, "OnCollisionEnter", new Collision { collider = solid });
						Engine.Send(solid.gameObject, "OnCollisionEnter", new Collision { collider = box });
					}
				}
				IEnumerable<Collider> Solids() { return colliders.Where(c => !c.isTrigger && c.rigidbody == null && Overlap(box, c)).ToList(); }
				bool solidBox = box != null && !box.isTrigger;
				if (solidBox) foreach (var solid in Solids()) Stop(1, solid.max.y - box.min.y, solid);
				for (int axis = 0; axis < 3; axis++) {
					float v = body.velocity[axis];
					if (v == 0) continue;
					var p = body.transform.position;
					p[axis] += v * dt;
					body.transform.position = p;
					if (solidBox) foreach (var solid in Solids()) Stop(axis, v > 0 ? solid.min[axis] - box.max[axis] : solid.max[axis] - box.min[axis], solid);
				}
				if (box == null) continue;
				foreach (var trigger in colliders.Where(c => c.isTrigger && c != box && Overlap(box, c))) {
					insideNow.Add((box, trigger));
					if (!inside.Contains((box, trigger))) {
						Engine.Send(body.gameObject, "OnTriggerEnter", trigger);
						Engine.Send(trigger.gameObject, "OnTriggerEnter", box);
					}
				}
			}
			touching = touchingNow;
			inside = insideNow;
		}
	}
}
