// Stand-in for the Unity engine: the plain physics step (bodies, ground contact on mesh tops, triggers).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Run once per fixed step after FixedUpdate:
	/// - every live Rigidbody takes its waiting forces and gravity, and moves (frozen axes neither
	///   move nor keep velocity);
	/// - a body whose lowest point (the bottom of its own sphere and box colliders, or its position
	///   without any) comes down onto the top surface of a MeshCollider's mesh on another layer is held
	///   there: lifted back onto the surface, and the part of its velocity into the surface removed.
	///   OnCollisionEnter(Collision) is sent when the contact starts and OnCollisionExit when the
	///   body is more than a small gap above the surface again, to the body's object and the
	///   collider's;
	/// - a trigger (SphereCollider or BoxCollider with isTrigger) that a body's collider starts to
	///   overlap gets OnTriggerEnter(Collider), and so does the body's collider (each with the other).
	/// </summary>
	internal static class PhysicsWorld
	{
		// The bottom touches when within EnterGap above the surface; the contact ends past ExitGap.
		const float EnterGap = 0.01f;
		const float ExitGap = 0.05f;

		static readonly HashSet<Pair> contacts = new HashSet<Pair>();
		static readonly HashSet<Pair> overlaps = new HashSet<Pair>();
		static readonly ConditionalWeakTable<MeshCollider, Surface> surfaces = new ConditionalWeakTable<MeshCollider, Surface>();

		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = Live<Rigidbody>();
			List<MeshCollider> meshes = Live<MeshCollider>();
			meshes.RemoveAll(m => !m.enabled || m.sharedMesh == null);
			var messages = new List<Action>();

			foreach (Rigidbody body in bodies)
			{
				Foot before = FootOf(body);
				Move(body, dt);
				Foot after = FootOf(body);
				foreach (MeshCollider mesh in meshes)
					Touch(body, mesh, before, after, messages);
			}

			ForgetContacts(bodies, meshes);
			FindTriggers(bodies, messages);

			foreach (Action send in messages)
				send();
		}

		/// <summary>
		/// Gravity back to its start and every contact forgotten (Host.Reset).
		/// </summary>
		internal static void Reset()
		{
			Physics.gravity = Physics.DefaultGravity;
			contacts.Clear();
			overlaps.Clear();
		}

		static List<T> Live<T>() where T : Component
		{
			return Object.LiveComponents<T>();
		}

		static void Move(Rigidbody body, float dt)
		{
			Vector3 v = body.velocity + body.pendingVelocityChange + body.pendingAcceleration * dt;
			body.pendingVelocityChange = Vector3.zero;
			body.pendingAcceleration = Vector3.zero;
			v += Physics.gravity * dt;

			RigidbodyConstraints c = body.constraints;
			if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			body.velocity = v;

			if (v != Vector3.zero)
				body.transform.position = body.transform.position + v * dt;
		}

		// ---- ground contact ----

		struct Foot
		{
			public Vector3 point;   // lowest point of the body
			public float depth;     // how far its shape reaches either side in z
			public Collider collider;
		}

		static Foot FootOf(Rigidbody body)
		{
			var foot = new Foot { point = body.transform.position };
			bool found = false;
			foreach (Collider col in body.GetComponentsInChildren<Collider>())
			{
				if (!col.enabled || col.isTrigger || col.attachedRigidbody != body)
					continue;
				Shape s = Shape.Of(col);
				if (s == null)
					continue;
				Vector3 low = s.Lowest();
				if (!found || low.y < foot.point.y)
				{
					foot.point = low;
					foot.depth = s.ExtentAlong(Vector3.forward);
					foot.collider = col;
					found = true;
				}
			}
			return foot;
		}

		static void Touch(Rigidbody body, MeshCollider mesh, Foot before, Foot after, List<Action> messages)
		{
			if (mesh.gameObject.layer == body.gameObject.layer || mesh.attachedRigidbody == body)
				return;

			var pair = new Pair(body, mesh);
			bool wasTouching = contacts.Contains(pair);
			Surface surface = SurfaceOf(mesh);

			// The highest surface under the foot that the body could have come down on or slid onto.
			Vector3 moved = after.point - before.point;
			float reach = Mathf.Max(before.point.y, after.point.y) + 0.1f
				+ 2f * Mathf.Sqrt(moved.x * moved.x + moved.z * moved.z) + Mathf.Abs(moved.y);
			float height;
			Vector3 normal;
			bool under = surface.HeightAt(after.point, after.depth, reach, out height, out normal);

			bool touching = under && after.point.y <= height + (wasTouching ? ExitGap : EnterGap);
			if (touching)
			{
				if (after.point.y < height && (body.constraints & RigidbodyConstraints.FreezePositionY) == 0)
					body.transform.position = body.transform.position + new Vector3(0f, height - after.point.y, 0f);
				Vector3 v = body.velocity;
				float into = Vector3.Dot(v, normal);
				if (into < 0f)
					body.velocity = v - normal * into;
			}

			if (touching == wasTouching)
				return;
			string message = touching ? "OnCollisionEnter" : "OnCollisionExit";
			if (touching)
				contacts.Add(pair);
			else
				contacts.Remove(pair);
			var toBody = new Collision(mesh, mesh.attachedRigidbody);
			var toMesh = new Collision(after.collider, body);
			GameObject bodyObject = body.gameObject, meshObject = mesh.gameObject;
			messages.Add(() => Send(bodyObject, message, toBody));
			if (meshObject != bodyObject)
				messages.Add(() => Send(meshObject, message, toMesh));
		}

		// Contacts whose body or collider is gone (destroyed, inactive, disabled) end without a message.
		static void ForgetContacts(List<Rigidbody> bodies, List<MeshCollider> meshes)
		{
			var liveBodies = new HashSet<Component>(bodies, ReferenceComparer.Instance);
			var liveMeshes = new HashSet<Component>(meshes, ReferenceComparer.Instance);
			contacts.RemoveWhere(p => !liveBodies.Contains(p.a) || !liveMeshes.Contains(p.b));
		}

		static Surface SurfaceOf(MeshCollider mesh)
		{
			Surface s = surfaces.GetValue(mesh, m => new Surface());
			s.Update(mesh);
			return s;
		}

		/// <summary>
		/// The triangles of a collider's mesh in world space, remade when the mesh or its transform
		/// changes.
		/// </summary>
		sealed class Surface
		{
			Vector3[] vertexKey;
			int[] triangleKey;
			Vector3 o, ex, ey, ez;
			Vector3[] world = new Vector3[0];
			int[] tris = new int[0];
			float zMin, zMax;

			public void Update(MeshCollider col)
			{
				Mesh mesh = col.sharedMesh;
				Transform t = col.transform;
				Vector3 no = t.TransformPoint(Vector3.zero);
				Vector3 nx = t.TransformPoint(Vector3.right);
				Vector3 ny = t.TransformPoint(Vector3.up);
				Vector3 nz = t.TransformPoint(Vector3.forward);
				if (ReferenceEquals(vertexKey, mesh.VertexData) && ReferenceEquals(triangleKey, mesh.TriangleData)
					&& no == o && nx == ex && ny == ey && nz == ez)
					return;
				vertexKey = mesh.VertexData;
				triangleKey = mesh.TriangleData;
				o = no; ex = nx; ey = ny; ez = nz;

				world = new Vector3[vertexKey.Length];
				zMin = float.MaxValue;
				zMax = float.MinValue;
				for (int i = 0; i < world.Length; i++)
				{
					Vector3 p = vertexKey[i];
					world[i] = no + (nx - no) * p.x + (ny - no) * p.y + (nz - no) * p.z;
					zMin = Mathf.Min(zMin, world[i].z);
					zMax = Mathf.Max(zMax, world[i].z);
				}
				tris = triangleKey;
			}

			/// <summary>
			/// The highest point of the mesh at the foot's x (and z, kept within the mesh's depth when
			/// the body's shape reaches it) that is not above reach.
			/// </summary>
			public bool HeightAt(Vector3 foot, float depth, float reach, out float height, out Vector3 normal)
			{
				height = 0f;
				normal = Vector3.up;
				if (world.Length == 0 || foot.z + depth < zMin || foot.z - depth > zMax)
					return false;
				float x = foot.x, z = Mathf.Clamp(foot.z, zMin, zMax);
				bool found = false;
				for (int i = 0; i + 2 < tris.Length; i += 3)
				{
					Vector3 a = world[tris[i]], b = world[tris[i + 1]], c = world[tris[i + 2]];
					if (x < Mathf.Min(a.x, Mathf.Min(b.x, c.x)) - 1e-4f || x > Mathf.Max(a.x, Mathf.Max(b.x, c.x)) + 1e-4f)
						continue;
					float d = (b.z - c.z) * (a.x - c.x) + (c.x - b.x) * (a.z - c.z);
					if (Mathf.Abs(d) < 1e-8f)
						continue;   // upright face: no top to stand on
					float l1 = ((b.z - c.z) * (x - c.x) + (c.x - b.x) * (z - c.z)) / d;
					float l2 = ((c.z - a.z) * (x - c.x) + (a.x - c.x) * (z - c.z)) / d;
					float l3 = 1f - l1 - l2;
					const float eps = -1e-4f;
					if (l1 < eps || l2 < eps || l3 < eps)
						continue;
					float y = l1 * a.y + l2 * b.y + l3 * c.y;
					if (y > reach || (found && y <= height))
						continue;
					Vector3 n = Vector3.Cross(b - a, c - a).normalized;
					if (n.y < 0f)
						n = -n;
					height = y;
					normal = n;
					found = true;
				}
				return found;
			}
		}

		// ---- triggers ----

		static void FindTriggers(List<Rigidbody> bodies, List<Action> messages)
		{
			var triggers = new List<Shape>();
			foreach (Collider col in Live<Collider>())
			{
				if (!col.enabled || !col.isTrigger)
					continue;
				Shape s = Shape.Of(col);
				if (s != null)
					triggers.Add(s);
			}

			var bodyShapes = new List<Shape>();
			foreach (Rigidbody body in bodies)
			{
				foreach (Collider col in body.GetComponentsInChildren<Collider>())
				{
					if (!col.enabled || col.isTrigger || col.attachedRigidbody != body)
						continue;
					Shape s = Shape.Of(col);
					if (s != null)
						bodyShapes.Add(s);
				}
			}

			var now = new HashSet<Pair>();
			foreach (Shape trigger in triggers)
			{
				Rigidbody triggerBody = trigger.collider.attachedRigidbody;
				foreach (Shape shape in bodyShapes)
				{
					if (triggerBody != null && triggerBody == shape.collider.attachedRigidbody)
						continue;
					if (!trigger.Overlaps(shape))
						continue;
					var pair = new Pair(trigger.collider, shape.collider);
					now.Add(pair);
					if (overlaps.Contains(pair))
						continue;
					Collider t = trigger.collider, other = shape.collider;
					messages.Add(() => SendTrigger(t, other));
					messages.Add(() => SendTrigger(other, t));
				}
			}
			overlaps.Clear();
			overlaps.UnionWith(now);
		}

		// To the collider's object, and to its body's object when that is another one.
		static void SendTrigger(Collider to, Collider other)
		{
			if (to == null)
				return;
			GameObject go = to.gameObject;
			Send(go, "OnTriggerEnter", other);
			Rigidbody body = to.attachedRigidbody;
			if (body != null && body.gameObject != go)
				Send(body.gameObject, "OnTriggerEnter", other);
		}

		static void Send(GameObject go, string message, object value)
		{
			if (go != null)
				go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// A sphere or a box (centre, three half-axes) in world space.
		/// </summary>
		sealed class Shape
		{
			public Collider collider;
			public Vector3 center;
			public float radius;       // spheres
			public Vector3[] axes;     // boxes: half-size along each of the box's own axes

			public static Shape Of(Collider col)
			{
				Transform t = col.transform;
				SphereCollider sphere = col as SphereCollider;
				if (sphere != null)
				{
					Vector3 c = t.TransformPoint(sphere.center);
					float scale = Mathf.Max((t.TransformPoint(sphere.center + Vector3.right) - c).magnitude,
						Mathf.Max((t.TransformPoint(sphere.center + Vector3.up) - c).magnitude,
							(t.TransformPoint(sphere.center + Vector3.forward) - c).magnitude));
					return new Shape { collider = col, center = c, radius = sphere.radius * scale };
				}
				BoxCollider box = col as BoxCollider;
				if (box != null)
				{
					Vector3 c = t.TransformPoint(box.center);
					Vector3 h = box.size * 0.5f;
					return new Shape
					{
						collider = col,
						center = c,
						axes = new[]
						{
							t.TransformPoint(box.center + new Vector3(h.x, 0f, 0f)) - c,
							t.TransformPoint(box.center + new Vector3(0f, h.y, 0f)) - c,
							t.TransformPoint(box.center + new Vector3(0f, 0f, h.z)) - c,
						},
					};
				}
				return null;
			}

			// How far the shape reaches from its centre along a unit direction.
			public float ExtentAlong(Vector3 dir)
			{
				if (axes == null)
					return radius;
				return Mathf.Abs(Vector3.Dot(axes[0], dir)) + Mathf.Abs(Vector3.Dot(axes[1], dir)) + Mathf.Abs(Vector3.Dot(axes[2], dir));
			}

			// The lowest point; for a box resting flat, the middle of its bottom face.
			public Vector3 Lowest()
			{
				if (axes == null)
					return center - new Vector3(0f, radius, 0f);
				Vector3 p = center;
				foreach (Vector3 a in axes)
				{
					if (a.y > 1e-5f)
						p -= a;
					else if (a.y < -1e-5f)
						p += a;
				}
				return p;
			}

			Vector3 Closest(Vector3 point)
			{
				if (axes == null)
				{
					Vector3 d = point - center;
					return d.magnitude <= radius ? point : center + d.normalized * radius;
				}
				Vector3 p = center;
				foreach (Vector3 a in axes)
				{
					float len = a.magnitude;
					if (len < 1e-8f)
						continue;
					Vector3 u = a / len;
					p += u * Mathf.Clamp(Vector3.Dot(point - center, u), -len, len);
				}
				return p;
			}

			public bool Overlaps(Shape other)
			{
				if (axes == null && other.axes == null)
					return (center - other.center).magnitude <= radius + other.radius;
				if (axes == null)
					return (other.Closest(center) - center).magnitude <= radius;
				if (other.axes == null)
					return (Closest(other.center) - other.center).magnitude <= other.radius;

				// Two boxes: apart when some axis (a face normal or an edge cross) separates them.
				var tests = new List<Vector3>();
				foreach (Vector3 a in axes) tests.Add(a);
				foreach (Vector3 b in other.axes) tests.Add(b);
				foreach (Vector3 a in axes)
					foreach (Vector3 b in other.axes)
						tests.Add(Vector3.Cross(a, b));
				Vector3 between = other.center - center;
				foreach (Vector3 test in tests)
				{
					if (test.sqrMagnitude < 1e-10f)
						continue;
					Vector3 u = test.normalized;
					if (Mathf.Abs(Vector3.Dot(between, u)) > ExtentAlong(u) + other.ExtentAlong(u))
						return false;
				}
				return true;
			}
		}

		struct Pair : IEquatable<Pair>
		{
			public readonly Component a, b;

			public Pair(Component a, Component b)
			{
				this.a = a;
				this.b = b;
			}

			public bool Equals(Pair other)
			{
				return ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b);
			}

			public override bool Equals(object obj)
			{
				return obj is Pair && Equals((Pair)obj);
			}

			public override int GetHashCode()
			{
				return RuntimeHelpers.GetHashCode(a) * 31 + RuntimeHelpers.GetHashCode(b);
			}
		}

		sealed class ReferenceComparer : IEqualityComparer<Component>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();

			public bool Equals(Component x, Component y)
			{
				return ReferenceEquals(x, y);
			}

			public int GetHashCode(Component obj)
			{
				return RuntimeHelpers.GetHashCode(obj);
			}
		}
	}
}
